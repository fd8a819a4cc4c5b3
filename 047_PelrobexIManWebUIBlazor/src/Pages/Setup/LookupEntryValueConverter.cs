using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public static partial class LookupEntryValueConverter
    {
        // Get value by key id and control value type
        public static T? GetValue<T>(LookupKeyDto lookupEntry, ControlValueType controlValueType, int keyId)
        {
            // The target property is chosen by key id and control value type, then read by
            // reflection; an unknown name or a null value throws.
            string propertyName = GetPropertyName(keyId, controlValueType);
            var valueObject = (VariantObject)typeof(LookupKeyDto).GetProperty(propertyName).GetValue(lookupEntry);
            return Converter.ConvertTo<T>(valueObject!.Value);
        }

        // Set value by key id and control value type
        public static void SetValue<T>(LookupKeyDto lookupEntry, ControlValueType controlValueType, int keyId, T value)
        {
            string propertyName = GetPropertyName(keyId, controlValueType);
            // The value is wrapped in a new VariantObject, replacing whatever the property held.
            var valueObject = new VariantObject(value);
            typeof(LookupKeyDto).GetProperty(propertyName).SetValue(lookupEntry, valueObject);
        }
    
        // Key1Min..Key6Max for a key's minimum or maximum; ResultValue for the entry's value
        private static string GetPropertyName(int keyId, ControlValueType controlValueType) => controlValueType switch
        {
            ControlValueType.Minimum => $"Key{keyId}Min",
            ControlValueType.Maximum => $"Key{keyId}Max",
            _ => nameof(LookupKeyDto.ResultValue)
        };
    }
}

namespace Pelrobex.Resources
{
    using System;
    using System.ComponentModel;
    using System.Resources;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    public class LocalisedEnumConverter : EnumConverter
    {
        Type _enumType;
        ResourceManager resourceManager;
        Dictionary<string, string> _lookupResource;
        public LocalisedEnumConverter(Type type, ResourceManager resourceManager)
            : base(type)
        {
            _enumType = type;
            this.resourceManager = resourceManager;
            _lookupResource = new Dictionary<string, string>();
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (null != value)
                {
                    // Keys take the form "DataSetResultProgress_Queued", so a resource table must
                    // use the enum type name, an underscore and the member name.
                    string resourceName = _enumType.Name + "_" + ((Enum)value).ToString();
                    string resourceValue;
                    if (!_lookupResource.TryGetValue(resourceName, out resourceValue))
                    {
                        // A missing key yields null, and that null is cached too, so each name is
                        // looked up once.
                        resourceValue = resourceManager.GetString(resourceName);
                        _lookupResource.Add(resourceName, resourceValue);
                    }

                    // Without a translation, the plain member name is shown.
                    return resourceValue ?? ((Enum)value).ToString();
                }

                // A null value shows as empty text rather than throwing.
                return string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

using Pelrobex.Data.Model.Lookups;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Handles bidirectional conversion between LookupEntryDto string fields and typed C# values.
/// Used in lookup table display and edit operations.
/// </summary>
public static class LookupTableValueConverter
{
    /// <summary>
    /// Retrieves a stored value from the specified field and converts it to the target type T.
    /// </summary>
    public static T? GetFieldValue<T>(LookupEntryDto entry, int fieldIndex)
    {
        // Only fields 1 to 20 exist; a null entry or an out-of-range index yields default(T)
        // rather than throwing.
        if (entry is null || fieldIndex < 1 || fieldIndex > 20)
        {
            return default;
        }

        // Formats the index to two digits, so 3 maps to property "Fld03" and 12 to "Fld12".
        string propertyName = $"Fld{fieldIndex:00}";
        var propertyInfo = typeof(LookupEntryDto).GetProperty(propertyName);

        var value = propertyInfo?.GetValue(entry);

        if (value is null)
        {
            return default;
        }

        // A missing property or a null stored value returns default before conversion is
        // attempted.
        return Converter.ConvertTo<T>(value);
    }

    /// <summary>
    /// Converts a typed C# value of type T to its string representation and stores it in the specified field.
    /// Safe for all primitive types since they all have proper ToString() methods.
    /// </summary>
    public static void SetFieldValue<T>(LookupEntryDto entry, int fieldIndex, T value)
    {
        // Invalid input is ignored silently, matching GetFieldValue.
        if (entry is null || fieldIndex < 1 || fieldIndex > 20)
        {
            return;
        }

        string propertyName = $"Fld{fieldIndex:00}";
        var propertyInfo = typeof(LookupEntryDto).GetProperty(propertyName);
        // A null value is stored as an empty string, never as null.
        string stringValue = value?.ToString() ?? string.Empty;

        if (propertyInfo is null)
        {
            return;
        }

        propertyInfo.SetValue(entry, stringValue);
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor;

/// <summary>
/// Drop-down options of an enum: each member with its display text, taken from the enum's type converter
/// (the localised names of Pelrobex.Resources) where it has one, else the member name.
/// </summary>
public static class EnumFormatHelper
{
    public static List<EnumOption<TEnum>> GetEnumOptions<TEnum>() where TEnum : struct, Enum
    {
        var converter = TypeDescriptor.GetConverter(typeof(TEnum));
        return Enum.GetValues<TEnum>()
            .Distinct()
            .Select(value => new EnumOption<TEnum>(value, Label(converter, value)))
            .ToList();
    }

    private static string Label<TEnum>(TypeConverter converter, TEnum value) where TEnum : struct, Enum
    {
        try
        {
            return converter.ConvertToString(value) ?? value.ToString();
        }
        catch (Exception)
        {
            return value.ToString();
        }
    }
}

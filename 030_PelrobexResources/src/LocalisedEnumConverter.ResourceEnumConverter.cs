/*
 * Converts enum values to and from display text held in a resource manager. Each value's resource
 * key is the enum type name, an underscore and the member name. ConvertTo caches each looked-up
 * text for the life of the converter and falls back to the member name when no resource exists.
 * ConvertFrom reverses this by testing every member's text, and the static helpers reach whichever
 * converter TypeDescriptor finds for the type.
 */
namespace Pelrobex.Resources
{
    using System;
    using System.ComponentModel;
    using System.Resources;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    public class ResourceEnumConverter : EnumConverter
    {
        Type _enumType;
        ResourceManager resourceManager;
        /// <summary>
        /// Resource name to text; null texts are cached too, so a missing resource is requested
        /// only once.
        /// </summary>
        Dictionary<string, string> _lookupResource;
        public ResourceEnumConverter(Type type, ResourceManager resourceManager)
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
                    // For DataSetResultProgress.Queued the key is "DataSetResultProgress_Queued";
                    // the culture argument plays no part in the key or lookup.
                    string resourceName = _enumType.Name + "_" + ((Enum)value).ToString();
                    string resourceValue;
                    // One converter serves every thread of its enum type, so the cache is locked.
                    lock (_lookupResource)
                    if (!_lookupResource.TryGetValue(resourceName, out resourceValue))
                    {
                        resourceValue = resourceManager.GetString(resourceName);
                        _lookupResource.Add(resourceName, resourceValue);
                    }

                    // With no resource text, Queued displays as "Queued".
                    return resourceValue ?? ((Enum)value).ToString();
                }

                // A null value converts to an empty string rather than failing.
                return string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (Enum member in Enum.GetValues(_enumType))
                {
                    // Matches the same text ConvertTo produces, ignoring case; the first member in
                    // declaration order wins, and unmatched or non-string input falls to the base
                    // EnumConverter.
                    if (string.Equals(ConvertToString(context, culture, member), text, StringComparison.OrdinalIgnoreCase))
                        return member;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>The display text of an enum value, through the converter its type names.</summary>
        public static string ConvertToString(Enum value)
        {
            // Resource text appears only for enum types whose registered converter is this one.
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value);
        }

        /// <summary>The enum value whose display text (or member name) is <paramref name="description"/>.</summary>
        public static Enum ConvertDescriptionToEnum(Type enumType, string description)
        {
            return (Enum)TypeDescriptor.GetConverter(enumType).ConvertFrom(description);
        }

        /// <summary>Every value of an enum with its display text, in declaration order.</summary>
        public static List<KeyValuePair<Enum, string>> GetValues(Type enumType)
        {
            List<KeyValuePair<Enum, string>> values = new List<KeyValuePair<Enum, string>>();
            foreach (Enum member in Enum.GetValues(enumType))
                values.Add(new KeyValuePair<Enum, string>(member, ConvertToString(member)));
            return values;
        }
    }
}

using System;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// The display text of an enum value, through the resource converter its type names.
        /// </summary>
        public static string ConvertToString(this Enum value)
        {
            return ResourceEnumConverter.ConvertToString(value);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Pure value-based type inference used by the detection engines. Keeping it JSON/XML-library free
    /// makes the behaviours straightforward to unit test and keeps the per-format engines focused on
    /// walking structure.
    /// </summary>
    public static class SchemaTypeInference
    {
        private const NumberStyles INTEGER_STYLE = NumberStyles.AllowLeadingSign;

        private const NumberStyles DECIMAL_STYLE = NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign;

        /// <summary>
        /// Infers the data type value (e.g. "string", "integer") from a sample of values. Values with a leading
        /// zero force string; mixed integer and decimal values widen to decimal; anything unparseable falls back
        /// to string. Blank / whitespace-only values are ignored.
        /// </summary>
        public static string Infer(IEnumerable<string> values)
        {
            bool hasValue = false;
            bool allBoolean = true;
            bool allInteger = true;
            bool allDecimal = true;
            bool allDateTime = true;
            string value;

            foreach (string candidate in values)
            {
                if (string.IsNullOrWhiteSpace(candidate))
                    continue;

                value = candidate.Trim();
                hasValue = true;

                // A leading zero, as in codes such as "007", ends inference at once as string,
                // whatever the other values are.
                if (HasLeadingZero(value))
                    return "string";

                bool isDecimal = decimal.TryParse(value, DECIMAL_STYLE, CultureInfo.InvariantCulture, out _);
                // bool.TryParse accepts only true or false, ignoring case.
                allBoolean = allBoolean && bool.TryParse(value, out _);
                allInteger = allInteger && long.TryParse(value, INTEGER_STYLE, CultureInfo.InvariantCulture, out _);
                allDecimal = allDecimal && isDecimal;
                // Numeric values never count as dates, so a column of numbers is never typed as a
                // date.
                allDateTime = allDateTime && !isDecimal && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            }

            if (!hasValue)
                return "string";

            // The checks go from narrowest to widest: any integer is also a decimal, so integer
            // must be tested before decimal.
            if (allBoolean)
                return "boolean";

            if (allInteger)
                return "integer";

            if (allDecimal)
                return "decimal";

            if (allDateTime)
                return "date";

            return "string";
        }

        /// <summary>
        /// True when a detected type may be proposed in place of the definition's type: always when the definition
        /// has no type or is string, whenever detection found string, and when an integer column is detected as
        /// decimal.
        /// </summary>
        public static bool CanProposeTypeChange(string definitionType, string detectedType)
        {
            if (definitionType == null || string.Equals(definitionType, "string", StringComparison.Ordinal))
                return true;

            if (string.Equals(detectedType, "string", StringComparison.Ordinal))
                return true;

            // A column is never narrowed: for example, a definition of decimal with integer
            // detected is not proposed.
            return string.Equals(definitionType, "integer", StringComparison.Ordinal) && string.Equals(detectedType, "decimal", StringComparison.Ordinal);
        }

        private static bool HasLeadingZero(string value)
        {
            string unsigned = (value.Length > 1 && (value[0] == '-' || value[0] == '+')) ? value.Substring(1) : value;
            // "0" and "-0" are not treated as leading zeros, and neither is "0.5" or any other
            // value containing a point.
            return unsigned.Length > 1 && unsigned[0] == '0' && !unsigned.Contains(".");
        }
    }
}

/*
 * Converts a compact duration string into a TimeSpan. The last character selects the unit and
 * everything before it is the amount.
 */
using System;
using System.Globalization;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Intacct
{

    /// <summary>
    ///  Encapsulates logic for converting Strings into TimeSpan instances
    /// </summary>
    public class TimeSpanHelper
    {
        /// <summary>
        /// Given a string return a TimeSpan based on the string
        /// </summary>
        public static TimeSpan Parse(string input)
        {

            // Example: "90m" gives length 2, amount "90" and unit "m", so 90 minutes. An empty
            // string gives -1 and Substring throws. A lone unit such as "d" leaves an empty
            // amount, so Parse throws FormatException.
            int length = input.Length - 1;
            String amountString = input.Substring(0, length);
            String timePortion = input.Substring(length, 1);


            // Unit letters are case-sensitive: "D" falls to the default case and throws
            // ArgumentException.
            switch (timePortion)
            {
                case "d":
                    // Fractional amounts are accepted for these units, parsed with the invariant
                    // culture, so "1.5h" is 90 minutes.
                    return TimeSpan.FromDays(Double.Parse(amountString, CultureInfo.InvariantCulture));

                case "h":
                    return TimeSpan.FromHours(Double.Parse(amountString, CultureInfo.InvariantCulture));

                case "m":
                    return TimeSpan.FromMinutes(Double.Parse(amountString, CultureInfo.InvariantCulture));

                case "s":
                    return TimeSpan.FromSeconds(Double.Parse(amountString, CultureInfo.InvariantCulture));

                case "f":
                    return TimeSpan.FromMilliseconds(Double.Parse(amountString, CultureInfo.InvariantCulture));

                case "z":
                    // Ticks need a whole number and are parsed with the current culture, unlike
                    // the other units.
                    return TimeSpan.FromTicks(Int64.Parse(amountString));

                default:
                    throw new ArgumentException(String.Format(IntacctRsrc.EXCEPTION_CANNOT_PARSE_TIMESPAN_STRING, input));
            }
        }
    }
}

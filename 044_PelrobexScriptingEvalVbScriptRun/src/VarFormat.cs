/*
 * Formats values as strings the way VBScript's formatting functions do, reading every culture
 * setting from CultureInfo.CurrentCulture at call time and keeping no state between calls. Format
 * first handles the empty format and the named formats, then splits a custom format into semicolon
 * sections and classifies it as a date, text or numeric format. Numeric formats go through
 * FormatCustomNumber, which picks a section by sign, and then RenderNumericSection, which lexes
 * the section into tokens, scales and rounds the value with NumericValue and SplitDigits, and
 * places the digits token by token. Date formats are walked by FormatDate and FormatDateToken, and
 * text formats by RenderTextSection. All of these paths share the same coercion helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// Implements the VBScript formatting routines — <c>Format</c>, <c>FormatNumber</c>,
    /// <c>FormatCurrency</c>, <c>FormatPercent</c>, <c>FormatDateTime</c>,
    /// <c>WeekdayName</c> and <c>MonthName</c> — including the named formats and custom
    /// numeric, date/time and text format strings.
    /// </summary>
    public static class VarFormat
    {
        /// <summary>
        /// Upper limit on exponent digits padded by BuildExponentText. A format such as 0E+0000
        /// still pads the exponent to only three digits, and a requested width below one is raised
        /// to one.
        /// </summary>
        private const int MAX_EXPONENT_DIGITS = 3;

        // General number formatting works to fifteen significant digits.
        private const int GENERAL_SIGNIFICANT_DIGITS = 15;

        // Magnitudes outside this range render in scientific form under General Number.
        private const double GENERAL_PLAIN_UPPER_BOUND = 1e15;
        /// <summary>
        /// Zero is tested separately in GeneralNumberString, so only nonzero magnitudes below this
        /// bound, such as 1e-16, switch to scientific form.
        /// </summary>
        private const double GENERAL_PLAIN_LOWER_BOUND = 1e-15;

        // Below this magnitude a double can be converted to decimal safely.
        private const double DECIMAL_SAFE_BOUND = 7.9e28;

        // Group width used when the culture does not supply one.
        private const int DEFAULT_GROUP_SIZE = 3;

        /// <summary>
        /// Seven days: the modulus in the weekday arithmetic and the upper limit checked for
        /// weekday and firstDayOfWeek in WeekdayName.
        /// </summary>
        private const int DAYS_IN_WEEK = 7;

        /// <summary>
        /// DatePartWeekOfYear looks again only at December weeks numbered this high or higher;
        /// lower week numbers are returned unchanged.
        /// </summary>
        private const int LAST_WEEKS_OF_YEAR = 52;

        /// <summary>
        /// A December week with fewer than this many of its days falling up to the last day of the
        /// year is reported as week 1 by DatePartWeekOfYear.
        /// </summary>
        private const int MINIMUM_DAYS_IN_FIRST_FOUR_DAY_WEEK = 4;

        /// <summary>
        /// Formats <paramref name="expression"/> per VBScript's <c>Format</c>: a null or
        /// empty <paramref name="format"/> is the General Date/General Number conversion,
        /// a named format (<c>"Currency"</c>, <c>"Long Date"</c>, ...) is matched
        /// case-insensitively, and any other string is taken as a custom format — numeric
        /// placeholders (<c>0</c>, <c>#</c>, <c>.</c>, <c>,</c>, <c>%</c>, exponent),
        /// date/time tokens (<c>d</c>, <c>m</c>, <c>y</c>, <c>hh</c>, <c>AM/PM</c>, ...),
        /// text placeholders (<c>@</c>, <c>&amp;</c>), up to four semicolon-separated
        /// sections, and <c>\</c>, <c>""</c>, <c>!</c>, <c>&lt;</c>, <c>&gt;</c> modifiers.
        /// </summary>
        /// <remarks>
        /// <paramref name="firstDayOfWeek"/> (1 = Sunday through 7 = Saturday) and
        /// <paramref name="firstWeekOfYear"/> (0 = use system, 1 = Jan1, 2 = FourDays,
        /// 3 = FirstFullWeek) shape only the <c>w</c>/<c>ww</c> date/time tokens; 0 uses
        /// the current culture's first-day and week-rule settings.
        /// </remarks>
        public static string Format(object expression, string format, int firstDayOfWeek = 0, int firstWeekOfYear = 0)
        {
            // Null and empty formats stop here, before the named lookup, so TryFormatNamed never
            // sees a null format string.
            if (string.IsNullOrEmpty(format))
            {
                return GeneralString(expression);
            }

            // Named formats take priority over custom parsing: a format spelled Fixed in any
            // letter case renders as 0.00 and is not scanned for tokens.
            var named = TryFormatNamed(expression, format, firstDayOfWeek);

            if (named != null)
            {
                return named;
            }

            // SplitFormatSections always returns at least one element, so sections[0] is safe
            // below, even for a format such as ";" that yields two empty sections.
            var sections = SplitFormatSections(format);

            // Classification scans the whole unsplit format and stops at its first significant
            // character, so that character decides the kind for every section. For example,
            // dd.mm.yyyy is a date format, while .dd is numeric because the period comes first.
            switch (ClassifyFormat(format))
            {
                case FormatKind.Date:
                    // Date formats use only the first section; any text after an unquoted
                    // semicolon is ignored.
                    return FormatCustomDate(expression, sections[0], firstDayOfWeek, firstWeekOfYear);

                case FormatKind.Text:
                    // Text formats receive every section because the second one renders empty
                    // text.
                    return FormatCustomText(expression, sections);

                default:
                    // Both Number and General land here. A format with no significant character,
                    // such as ---, classifies as General and renders through the numeric path.
                    return FormatCustomNumber(expression, sections);
            }
        }

        /// <summary>
        /// Formats <paramref name="expression"/> per VBScript's <c>FormatNumber</c>.
        /// A non-negative <paramref name="numDigitsAfterDecimal"/> sets the decimal count;
        /// otherwise the current culture's setting applies. <paramref name="groupDigits"/>
        /// accepts -1 (comma grouping) and 0 (no grouping); other values keep the culture's
        /// grouping. <paramref name="useParensForNegativeNumbers"/> -1 wraps negative values
        /// in parentheses, and <paramref name="includeLeadingDigit"/> 0 drops a leading zero.
        /// </summary>
        public static string FormatNumber(
            object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            // Null and DBNull produce the empty string before any number conversion is attempted.
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            double value;

            if (!TryCoerceToNumber(expression, out value))
            {
                value = Convert.ToDouble(expression, CultureInfo.InvariantCulture);
            }

            // The clone is writable even when the culture's own NumberFormatInfo is read-only, and
            // changing it leaves the shared culture object untouched.
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            // The default of -1 keeps the culture's NumberDecimalDigits.
            if (numDigitsAfterDecimal >= 0)
            {
                info.NumberDecimalDigits = numDigitsAfterDecimal;
            }

            // -1 forces a comma separator unless the culture's decimal separator is a comma; 0
            // removes grouping. Other values leave the culture's separator unchanged.
            if (groupDigits == -1 && info.NumberDecimalSeparator != ",")
            {
                info.NumberGroupSeparator = ",";
            }
            else if (groupDigits == 0)
            {
                info.NumberGroupSeparator = string.Empty;
            }

            string result;

            if (value < 0 && useParensForNegativeNumbers == -1)
            {
                // The positive magnitude is formatted and wrapped in parentheses.
                info.NumberNegativePattern = 0;
                // Example, in a culture with two decimals and comma grouping: -1234.5 formats its
                // magnitude as 1,234.50 and then becomes (1,234.50).
                result = Math.Abs(value).ToString("N", info);
                result = "(" + result + ")";
            }
            else
            {
                // Without the parentheses option, a negative value is shown according to the
                // culture's NumberNegativePattern.
                result = value.ToString("N", info);
            }

            // The test matches the literal text "0.", so only non-negative results with a period
            // as the decimal separator lose their zero. For example, 0.50 becomes .50, while -0.50
            // and (0.50) stay as they are.
            if (includeLeadingDigit == 0 && result.StartsWith("0."))
            {
                result = result.Substring(1);
            }

            return result;
        }

        /// <summary>
        /// Formats <paramref name="expression"/> per VBScript's <c>FormatDateTime</c>.
        /// <paramref name="namedFormat"/> selects the shape (0 = vbGeneralDate through
        /// 4 = vbShortTime); a null/DBNull expression or one that cannot be read as a date
        /// yields the empty string.
        /// </summary>
        public static string FormatDateTime(object expression, int namedFormat = 0)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            // Coercion accepts DateTime values, strings that the current culture parses as dates,
            // and numbers read as OLE automation dates rounded to the second. Anything else
            // returns the empty string.
            if (!TryCoerceToDate(expression, out DateTime date))
            {
                return string.Empty;
            }

            // A namedFormat of 0, or any value outside 1 to 4, falls to the default branch.
            switch (namedFormat)
            {
                case 1:
                    return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern, CultureInfo.CurrentCulture);
                case 2:
                    return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
                case 3:
                    return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern, CultureInfo.CurrentCulture);
                case 4:
                    return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture);
                default:
                    // The general date form omits the date part for times on OLE automation day
                    // zero, and omits the time part at exact midnight.
                    return GeneralDateString(date);
            }
        }

        /// <summary>
        /// Formats <paramref name="expression"/> per VBScript's <c>FormatCurrency</c> in the
        /// current culture. A non-negative <paramref name="numDigitsAfterDecimal"/> sets the
        /// decimal count, <paramref name="groupDigits"/> 0 turns grouping off, and
        /// <paramref name="useParensForNegativeNumbers"/> -1 selects the bracketed negative
        /// pattern. A null/DBNull <paramref name="expression"/> yields the empty string.
        /// </summary>
        public static string FormatCurrency(
            object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            double value = Convert.ToDouble(expression, CultureInfo.InvariantCulture);
            // Cloned as in FormatNumber, so the clone can be edited without affecting the culture.
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (numDigitsAfterDecimal >= 0)
            {
                info.CurrencyDecimalDigits = numDigitsAfterDecimal;
            }

            // Only 0 changes grouping here; -1 and other values keep the culture's currency group
            // separator.
            if (groupDigits == 0)
            {
                info.CurrencyGroupSeparator = string.Empty;
            }

            // Pattern 0 is the .NET currency pattern that wraps the amount in parentheses, ($n).
            // Other values keep the culture's negative currency pattern.
            if (useParensForNegativeNumbers == -1)
            {
                info.CurrencyNegativePattern = 0;
            }

            // The C specifier applies the culture's currency symbol, its placement and
            // CurrencyDecimalDigits, the last possibly overridden above.
            return value.ToString("C", info);
        }

        /// <summary>
        /// Formats <paramref name="expression"/> per VBScript's <c>FormatPercent</c>: the
        /// value counts as a fraction of one, so <c>FormatPercent(0.25)</c> shows 25 percent.
        /// A non-negative <paramref name="numDigitsAfterDecimal"/> sets the decimal count and
        /// <paramref name="groupDigits"/> 0 turns grouping off; the culture's percent
        /// patterns decide placement. A null/DBNull <paramref name="expression"/> yields the
        /// empty string.
        /// </summary>
        public static string FormatPercent(
            object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            // Converted as in FormatCurrency: strings are parsed with invariant-culture rules,
            // True becomes 1, and unconvertible values throw.
            double value = Convert.ToDouble(expression, CultureInfo.InvariantCulture);
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (numDigitsAfterDecimal >= 0)
            {
                info.PercentDecimalDigits = numDigitsAfterDecimal;
            }

            if (groupDigits == 0)
            {
                // As in FormatCurrency, only 0 changes grouping.
                info.PercentGroupSeparator = string.Empty;
            }

            // The P specifier multiplies by 100 itself. So 0.25 yields 25 with the culture's
            // PercentDecimalDigits, for example 25.00, followed by the culture's percent sign and
            // spacing.
            return value.ToString("P", info);
        }

        /// <summary>
        /// Returns the name of <paramref name="weekday"/> (1 through 7) per VBScript's
        /// <c>WeekdayName</c>, in the current culture. <paramref name="firstDayOfWeek"/>
        /// (1 = Sunday through 7 = Saturday, 0 = culture default) decides which day index 1
        /// refers to.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// <paramref name="weekday"/> is outside 1–7 or
        /// <paramref name="firstDayOfWeek"/> is outside 0–7.
        /// </exception>
        public static string WeekdayName(int weekday, bool abbreviate = false, int firstDayOfWeek = 0)
        {
            if (weekday < 1 || weekday > DAYS_IN_WEEK)
            {
                throw new ArgumentException("Weekday must be between 1 and 7.");
            }

            if (firstDayOfWeek < 0 || firstDayOfWeek > DAYS_IN_WEEK)
            {
                throw new ArgumentException("First day of week must be between 0 and 7.");
            }

            DayOfWeek first = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            // DayOfWeek counts Sunday as 0, so the 1 = Sunday constant shifts down by one. A value
            // of 0 takes the culture's first day instead.
            int firstIndex = firstDayOfWeek == 0 ? (int)first : firstDayOfWeek - 1;
            // Example: firstDayOfWeek 2 (Monday) gives firstIndex 1. Weekday 1 then maps to (0 +
            // 1) % 7 = Monday, and weekday 7 maps to (6 + 1) % 7 = 0, Sunday.
            var day = (DayOfWeek)((weekday - 1 + firstIndex) % DAYS_IN_WEEK);

            return abbreviate
                ? CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day)
                : CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day);
        }

        /// <summary>
        /// Returns the name of <paramref name="month"/> (1 through 12) per VBScript's
        /// <c>MonthName</c>, in the current culture.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="month"/> is outside 1–12.</exception>
        public static string MonthName(int month, bool abbreviate = false)
        {
            // GetMonthName also accepts 13 for thirteen-month calendars; this check limits input
            // to 1 to 12 and throws before that call is reached.
            if (month < 1 || month > 12)
            {
                throw new ArgumentException("Month must be between 1 and 12.");
            }

            return abbreviate
                ? CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(month)
                : CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        /// <summary>
        /// Matches a named format literally and case-insensitively. Named date/time formats
        /// use the current culture's patterns where one exists; Yes/No, True/False and
        /// On/Off use fixed English text. Returns null when the format is not a named one.
        /// </summary>
        private static string TryFormatNamed(object expression, string format, int firstDayOfWeek)
        {
            // Matching is exact after lower-casing. Extra spaces, as in "fixed " or "long  date",
            // do not match, and such a format is treated as a custom one.
            switch (format.ToLowerInvariant())
            {
                case "general date":
                    return NamedDate(expression, null);
                case "long date":
                    return NamedDate(expression, CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern);
                case "medium date":
                    // A fixed .NET pattern regardless of culture: two-digit day, the culture's
                    // abbreviated month name and two-digit year, joined by hyphens.
                    return NamedDate(expression, "dd-MMM-yy");
                case "short date":
                    return NamedDate(expression, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                case "long time":
                    return NamedDate(expression, CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                case "medium time":
                    // Medium time has its own builder because it needs a 12-hour clock with fixed
                    // AM/PM text.
                    return NamedMediumTime(expression);
                case "short time":
                    // Fixed 24-hour hours and minutes. In a .NET custom pattern the colon becomes
                    // the culture's time separator.
                    return NamedDate(expression, "HH:mm");
                case "general number":
                    // General Number passes a null pattern, which selects GeneralNumberString
                    // instead of a custom section.
                    return NamedNumber(expression, null);
                case "currency":
                    return NamedCurrency(expression);
                case "fixed":
                    // Fixed, Standard, Percent and Scientific render as if the caller had written
                    // these custom numeric sections, with the sign kept.
                    return NamedNumber(expression, "0.00");
                case "standard":
                    return NamedNumber(expression, "#,##0.00");
                case "percent":
                    // The % follows a digit placeholder, so the value is multiplied by 100: 0.1234
                    // renders as 12.34% with a period separator.
                    return NamedNumber(expression, "0.00%");
                case "scientific":
                    // Scientific example: 12345 renders as 1.23E+04, with one integer digit in the
                    // mantissa and the exponent padded to two digits.
                    return NamedNumber(expression, "0.00E+00");
                case "true/false":
                    // Boolean formats test only whether the coerced number is nonzero. True
                    // coerces to -1 and so prints the first text.
                    return NamedBoolean(expression, "True", "False");
                case "yes/no":
                    return NamedBoolean(expression, "Yes", "No");
                case "on/off":
                    return NamedBoolean(expression, "On", "Off");
                default:
                    // Null tells Format that the string is not a named format, so custom parsing
                    // follows.
                    return null;
            }
        }

        /// <summary>
        /// Shared by the named date formats. DBNull yields empty, null formats as OLE automation
        /// day zero, a value that cannot be read as a date is echoed through ConvertToString, and a
        /// null pattern selects the general date form.
        /// </summary>
        private static string NamedDate(object expression, string pattern)
        {
            if (expression is DBNull)
            {
                return string.Empty;
            }

            DateTime date;

            if (expression == null)
            {
                date = DateTime.FromOADate(0);
            }
            else if (!TryCoerceToDate(expression, out date))
            {
                return ConvertToString(expression);
            }

            return pattern == null
                ? GeneralDateString(date)
                : date.ToString(pattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Medium time: a 12-hour clock with two-digit hours and minutes, the culture's time
        /// separator and an AM/PM marker.
        /// </summary>
        private static string NamedMediumTime(object expression)
        {
            if (expression is DBNull)
            {
                return string.Empty;
            }

            DateTime time;

            if (expression == null)
            {
                time = DateTime.FromOADate(0);
            }
            else if (!TryCoerceToDate(expression, out time))
            {
                return ConvertToString(expression);
            }

            // Example: 13:05 gives hour 1 and prints 01:05 PM; 0:30 gives hour 0, which becomes
            // 12, printing 12:30 AM.
            int hour = time.Hour % 12;

            if (hour == 0)
            {
                hour = 12;
            }

            // Only the separator comes from the culture. The AM and PM markers below are fixed
            // English text, not the culture's designators.
            string separator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

            return hour.ToString("00") + separator + time.Minute.ToString("00")
                + " " + (time.Hour < 12 ? "AM" : "PM");
        }

        /// <summary>
        /// Shared by the named numeric formats. Unlike NamedDate, null yields the empty string
        /// here, and non-numeric input is echoed through ConvertToString.
        /// </summary>
        private static string NamedNumber(object expression, string pattern)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            if (!TryCoerceToNumericValue(expression, out NumericValue numeric))
            {
                return ConvertToString(expression);
            }

            // A pattern goes through RenderNumericSection with the sign kept, so a negative value
            // gains the culture's negative sign in front.
            return pattern == null
                ? GeneralNumberString(numeric)
                : RenderNumericSection(numeric, pattern, false);
        }

        private static string NamedCurrency(object expression)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            if (!TryCoerceToNumericValue(expression, out NumericValue numeric))
            {
                return ConvertToString(expression);
            }

            // Rounding to the culture's currency decimal count happens here as decimal, away from
            // zero, before C formats the result. With two digits, 2.345 becomes 2.35.
            int digits = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;

            // Exact values, and doubles below the decimal-safe bound, take the decimal route.
            // Larger doubles are formatted directly by C.
            if (numeric.HasExact || Math.Abs(numeric.Approximate) < DECIMAL_SAFE_BOUND)
            {
                decimal exact = numeric.HasExact ? numeric.Exact : (decimal)numeric.Approximate;

                return Math.Round(exact, digits, MidpointRounding.AwayFromZero).ToString("C", CultureInfo.CurrentCulture);
            }

            return numeric.Approximate.ToString("C", CultureInfo.CurrentCulture);
        }

        private static string NamedBoolean(object expression, string trueText, string falseText)
        {
            if (expression == null || expression is DBNull)
            {
                return string.Empty;
            }

            if (!TryCoerceToNumericValue(expression, out NumericValue numeric))
            {
                return ConvertToString(expression);
            }

            // Only the double part is tested, so 0.0 and the string "0" give the false text. Any
            // nonzero number, including -1 for True, gives the true text.
            return numeric.Approximate != 0 ? trueText : falseText;
        }

        /// <summary>
        /// Scans the format once, skipping quoted text and backslash escapes, and decides
        /// from the first significant character whether it is a text, numeric or date/time
        /// format.
        /// </summary>
        private static FormatKind ClassifyFormat(string format)
        {
            int i = 0;

            while (i < format.Length)
            {
                char c = format[i];

                // A backslash skips itself and the escaped character. A trailing backslash moves
                // past the end and ends the scan.
                if (c == '\\')
                {
                    i += 2;
                    continue;
                }

                // Quoted text is skipped up to its closing quote; an unclosed quote skips the rest
                // of the format.
                if (c == '"')
                {
                    int close = format.IndexOf('"', i + 1);
                    i = close < 0 ? format.Length : close + 1;
                    continue;
                }

                // Only the first significant character decides: @0 is a text format, while 0@ is a
                // numeric one.
                if (c == '@' || c == '&' || c == '<' || c == '>' || c == '!')
                {
                    return FormatKind.Text;
                }

                // A period or comma counts as numeric even ahead of date letters, which is why .dd
                // classifies as numeric.
                if (c == '0' || c == '#' || c == '.' || c == ',' || c == '%')
                {
                    return FormatKind.Number;
                }

                // Any date/time token start counts, including c, q, w, ttttt and the AM/PM
                // markers. A single t and other plain letters are skipped.
                if (DateTokenLength(format, i) > 0)
                {
                    return FormatKind.Date;
                }

                i++;
            }

            // General is returned when nothing significant appears, and Format sends it down the
            // numeric path.
            return FormatKind.General;
        }

        /// <summary>
        /// Splits a custom format at its unescaped, unquoted semicolons. Backslash escapes
        /// and quoted spans are copied verbatim so a semicolon inside them does not split
        /// the format.
        /// </summary>
        private static string[] SplitFormatSections(string format)
        {
            var sections = new List<string>();
            var current = new StringBuilder();
            int i = 0;

            while (i < format.Length)
            {
                char c = format[i];

                if (c == '\\')
                {
                    // The backslash is kept with its character, so the section lexers see the same
                    // escape later.
                    current.Append(c);

                    if (i + 1 < format.Length)
                    {
                        current.Append(format[i + 1]);
                    }

                    i += 2;
                }
                else if (c == '"')
                {
                    int close = format.IndexOf('"', i + 1);
                    int end = close < 0 ? format.Length : close + 1;
                    // The quote marks are copied too, leaving the span intact for the lexers; an
                    // unclosed quote copies to the end.
                    current.Append(format, i, end - i);
                    i = end;
                }
                else if (c == ';')
                {
                    // Empty sections are kept in place. For example, 0;;0 splits into "0", "" and
                    // "0", and a trailing semicolon adds a final empty section.
                    sections.Add(current.ToString());
                    current.Clear();
                    i++;
                }
                else
                {
                    current.Append(c);
                    i++;
                }
            }

            // The last section is added even when empty, so the result always has at least one
            // element.
            sections.Add(current.ToString());
            return sections.ToArray();
        }

        /// <summary>
        /// Picks a section (0 = positive, 1 = negative, 2 = zero, 3 = Null) by the value's
        /// sign. An empty chosen section falls back to the positive one, and a value that
        /// rounds to zero under its section formats with the zero section when one exists.
        /// Any section other than the positive one renders the magnitude without a sign.
        /// </summary>
        private static string FormatCustomNumber(object expression, string[] sections)
        {
            // Null yields the empty string on this path, unlike the date path, which formats null
            // as day zero.
            if (expression == null)
            {
                return string.Empty;
            }

            if (expression is DBNull)
            {
                // Null uses the fourth section; without one it renders empty.
                return sections.Length < 4
                    ? string.Empty
                    : RenderNumericSection(NumericValue.FromExact(decimal.Zero), sections[3], true);
            }

            if (!TryCoerceToNumericValue(expression, out NumericValue numeric))
            {
                // A non-numeric value echoes its string conversion.
                return ConvertToString(expression);
            }

            int section;

            // Sections are chosen by sign: negatives need at least two sections and zeros need at
            // least three; otherwise the positive section applies. For example, -5 with 0;(0)
            // picks section 1.
            if (numeric.Approximate < 0 && sections.Length > 1)
            {
                section = 1;
            }
            else if (numeric.Approximate == 0 && sections.Length > 2)
            {
                section = 2;
            }
            else
            {
                section = 0;
            }

            // Example: 0; splits into "0" and "", so -5 falls back to section 0 and, with its sign
            // kept, prints -5.
            if (section > 0 && string.IsNullOrEmpty(sections[section]))
            {
                // An empty section behaves as missing.
                section = 0;
            }

            // A value that rounds to nothing under its chosen section is treated as zero. With the
            // format 0.00;(0.00);"zero", the value 0.004 prints zero instead of 0.00.
            if (RoundsToZero(numeric, sections[section]))
            {
                // Without a zero section the positive section is used, even for a small negative
                // value, and the sign is kept.
                section = sections.Length > 2 ? 2 : 0;

                if (section > 0 && string.IsNullOrEmpty(sections[section]))
                {
                    section = 0;
                }
            }

            // Every section other than the positive one prints the magnitude with no sign, leaving
            // the section's own literals, such as parentheses, to show that the value is negative.
            bool usedAlternateSection = section > 0;

            if (usedAlternateSection)
            {
                numeric = numeric.Absolute();
            }

            return RenderNumericSection(numeric, sections[section], usedAlternateSection);
        }

        /// <summary>
        /// Repeats the placeholder counting of RenderNumericSection, rounds the value at that
        /// section's fraction width, and reports whether every digit came out zero. Example: 0.004
        /// under 0.00 splits into "0" and "00", so it counts as zero, while 0.005 rounds away from
        /// zero to 0.01 and does not.
        /// </summary>
        private static bool RoundsToZero(NumericValue value, string candidateSection)
        {
            if (string.IsNullOrEmpty(candidateSection))
            {
                return false;
            }

            // A section without digit placeholders, or with an exponent, never counts as
            // rounding to zero.
            int percentCount = 0;
            int scaleCount = 0;
            int decimalDigits = 0;
            bool afterDecimal = false;
            bool anyDigit = false;

            foreach (NumericToken token in LexNumericSection(candidateSection))
            {
                switch (token.Kind)
                {
                    case NumericTokenKind.Percent:
                        percentCount++;
                        break;
                    case NumericTokenKind.Scale:
                        scaleCount++;
                        break;
                    case NumericTokenKind.DecimalPoint:
                        afterDecimal = true;
                        break;
                    case NumericTokenKind.Exponent:
                        return false;
                    case NumericTokenKind.Digit:
                        anyDigit = true;

                        if (afterDecimal)
                        {
                            decimalDigits++;
                        }

                        break;
                }
            }

            if (!anyDigit)
            {
                return false;
            }

            // Percent and scale commas are applied first, so 4 under "0," becomes 0.004 and counts
            // as zero.
            SplitDigits(value.Scale(percentCount, scaleCount), decimalDigits, out _, out string integerDigits, out string fractionDigits);

            // Leading zeros in the integer part and trailing zeros in the fraction are ignored, so
            // only an all-zero result counts.
            return integerDigits.TrimStart('0').Length == 0 && fractionDigits.TrimEnd('0').Length == 0;
        }

        /// <summary>
        /// Renders one numeric section in two passes over its tokens. The first pass gathers
        /// scaling, grouping, placeholder runs and any exponent; the digits are then rounded,
        /// padded and grouped; the second pass writes literals, separators and digits in token
        /// order. suppressSign drops the leading negative sign for alternate sections.
        /// </summary>
        private static string RenderNumericSection(NumericValue value, string section, bool suppressSign)
        {
            // An empty section, such as an empty Null section, renders as the empty string.
            if (string.IsNullOrEmpty(section))
            {
                return string.Empty;
            }

            var tokens = LexNumericSection(section);

            int percentCount = 0;
            int scaleCount = 0;
            bool anyGroup = false;
            bool afterDecimal = false;
            NumericToken exponent = null;
            var integerPlaceholders = new List<NumericToken>();
            var fractionPlaceholders = new List<NumericToken>();
            bool anyDigit = false;

            foreach (NumericToken token in tokens)
            {
                switch (token.Kind)
                {
                    case NumericTokenKind.Percent:
                        // A percent sign before any digit placeholder is still printed but does
                        // not multiply the value; each one after a digit placeholder multiplies by
                        // 100.
                        if (anyDigit)
                        {
                            percentCount++;
                        }

                        break;
                    case NumericTokenKind.Scale:
                        scaleCount++;
                        break;
                    case NumericTokenKind.Group:
                        anyGroup = true;
                        break;
                    case NumericTokenKind.DecimalPoint:
                        afterDecimal = true;
                        break;
                    case NumericTokenKind.Exponent:
                        exponent = token;
                        break;
                    case NumericTokenKind.Digit:
                        anyDigit = true;

                        if (afterDecimal)
                        {
                            fractionPlaceholders.Add(token);
                        }
                        else
                        {
                            integerPlaceholders.Add(token);
                        }

                        break;
                }
            }

            // Example: 0.125 under 0.0% scales to 12.5 and prints 12.5%. 1234567 under #,##0, is
            // divided once by 1000 to 1234.567, rounds to 1235, and prints 1,235 with a comma
            // separator.
            NumericValue scaled = value.Scale(percentCount, scaleCount);
            int fractionCount = fractionPlaceholders.Count;
            // Minimum digit counts come from the 0 placeholders: #,##0 shows at least one integer
            // digit, and 0.0# shows at least one fraction digit.
            int integerMinimum = LeadingZeroWidth(integerPlaceholders);
            int fractionMinimum = TrailingZeroWidth(fractionPlaceholders);
            string exponentSection = string.Empty;
            bool isNegative;
            string integerText;
            string fractionText;

            // Exponent trace for 12345 under 0.00E+00: the power is floor(4.09) = 4, the mantissa
            // 1.2345 rounds to 1.23, which stays below 10, and the output is 1.23E+04.
            if (exponent != null)
            {
                // The mantissa keeps one digit per integer placeholder; the exponent is
                // floored and bumped once more when rounding carries the mantissa over.
                int runDigits = Math.Max(1, integerPlaceholders.Count);
                int power = 0;
                double abs = scaled.Approximate;

                // Zero, NaN and infinities keep power 0 and leave the value unchanged.
                if (abs != 0 && !double.IsInfinity(abs) && !double.IsNaN(abs))
                {
                    // With more integer placeholders the mantissa keeps more digits before the
                    // point. For example, 12345 under 00.0E+0 gives power 3 and mantissa 12.345,
                    // printed as 12.3E+3.
                    power = (int)Math.Floor(Math.Log10(Math.Abs(abs))) - (runDigits - 1);
                    abs = scaled.Approximate / Math.Pow(10, power);

                    double bound = Math.Pow(10, runDigits);

                    // Rounding can carry the mantissa up to the bound. For 9.996 under 0.00E+00
                    // the mantissa rounds to 10.00, so the power rises to 1, the mantissa becomes
                    // 0.9996, and the output is 1.00E+01.
                    if (Math.Abs(Math.Round(abs, Math.Min(fractionCount, GENERAL_SIGNIFICANT_DIGITS), MidpointRounding.AwayFromZero)) >= bound)
                    {
                        power++;
                        abs = scaled.Approximate / Math.Pow(10, power);
                    }
                }

                // In exponent form every integer placeholder shows a digit, # as well as 0, and at
                // least one digit is always shown.
                integerMinimum = Math.Max(integerPlaceholders.Count, 1);
                // The mantissa is split as a double, so no exact decimal value is carried into
                // exponent output.
                SplitDigits(NumericValue.FromDouble(abs), fractionCount, out isNegative, out integerText, out fractionText);
                integerText = PadInteger(integerText, integerMinimum);
                exponentSection = BuildExponentText(exponent, power);
            }
            else
            {
                // Plain form rounds the scaled value at the number of fraction placeholders and
                // pads the integer part to its minimum.
                SplitDigits(scaled, fractionCount, out isNegative, out integerText, out fractionText);
                integerText = PadInteger(integerText, integerMinimum);
            }

            // A section without any digit placeholder keeps the value's own sign.
            if (integerPlaceholders.Count == 0 && fractionPlaceholders.Count == 0)
            {
                isNegative = scaled.Approximate < 0;
            }

            // Optional # fraction digits lose their trailing zeros. For example, 1.5 under 0.0#
            // has the fraction "50", trimmed to "5", giving 1.5.
            fractionText = TrimFraction(fractionText, fractionMinimum);

            if (anyGroup)
            {
                // Group separators are inserted into the digit string before placement, so they
                // travel with the digits. For example, 1,234,567 under #,##0 puts "1,234," at the
                // first placeholder and 5, 6 and 7 at the others.
                integerText = ApplyGrouping(integerText);
            }

            var builder = new StringBuilder();
            int integerIndex = 0;
            int fractionIndex = 0;
            bool passedDecimal = false;

            // Group and scale tokens print nothing in this pass, because their effect is already
            // in the digit text.
            foreach (NumericToken token in tokens)
            {
                switch (token.Kind)
                {
                    case NumericTokenKind.Literal:
                        builder.Append(token.Text);
                        break;
                    case NumericTokenKind.Percent:
                        builder.Append('%');
                        break;
                    case NumericTokenKind.DecimalPoint:
                        passedDecimal = true;

                        // With no integer placeholders, the integer digits go just before the point.
                        if (integerPlaceholders.Count == 0)
                        {
                            // Example: 0.5 under .00 pads its integer text to zero width, so
                            // nothing precedes the separator and the output is .50; 12.5 gives
                            // 12.50.
                            builder.Append(integerText);
                        }

                        // The point prints as the culture's decimal separator, whatever character
                        // the format used.
                        builder.Append(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case NumericTokenKind.Exponent:
                        builder.Append(exponentSection);
                        break;
                    case NumericTokenKind.Digit:
                        if (passedDecimal)
                        {
                            // Placeholders past the end of the trimmed fraction text print
                            // nothing.
                            if (fractionIndex < fractionText.Length)
                            {
                                builder.Append(fractionText[fractionIndex]);
                            }

                            fractionIndex++;
                        }
                        else
                        {
                            // IntegerSlice decides which digits belong to this placeholder, giving
                            // the first placeholder any overflow.
                            builder.Append(IntegerSlice(integerText, integerPlaceholders.Count, integerIndex));
                            integerIndex++;
                        }

                        break;
                }
            }

            // A section that produced no text returns empty, without a sign.
            if (builder.Length == 0)
            {
                return string.Empty;
            }

            // The sign comes from the rounded digits, so -0.004 under 0.00 prints 0.00 without a
            // minus sign.
            if (isNegative && !suppressSign)
            {
                return CultureInfo.CurrentCulture.NumberFormat.NegativeSign + builder.ToString();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Tokenizes one custom numeric section: escapes and quoted strings become literals
        /// (quote marks stripped); <c>0</c> and <c>#</c> are digit placeholders; the first
        /// <c>.</c> is the decimal point; <c>,</c> is resolved to a group separator, a scale
        /// or a literal afterwards; <c>%</c> multiplies by 100; <c>e+</c>/<c>e-</c> (either
        /// case) start an exponent with the digit placeholders that follow it.
        /// </summary>
        private static List<NumericToken> LexNumericSection(string section)
        {
            var tokens = new List<NumericToken>();
            bool decimalPointSeen = false;
            int i = 0;

            while (i < section.Length)
            {
                char c = section[i];

                // A backslash makes the next character a literal; a trailing backslash is dropped.
                if (c == '\\')
                {
                    if (i + 1 < section.Length)
                    {
                        tokens.Add(new NumericToken { Kind = NumericTokenKind.Literal, Text = section[i + 1].ToString() });
                    }

                    i += 2;
                    continue;
                }

                if (c == '"')
                {
                    int close = section.IndexOf('"', i + 1);
                    // Quoted text becomes one literal without its quotes; an unclosed quote takes
                    // the rest of the section.
                    string text = close < 0 ? section.Substring(i + 1) : section.Substring(i + 1, close - i - 1);
                    tokens.Add(new NumericToken { Kind = NumericTokenKind.Literal, Text = text });
                    i = close < 0 ? section.Length : close + 1;
                    continue;
                }

                if (c == '0' || c == '#')
                {
                    tokens.Add(new NumericToken { Kind = NumericTokenKind.Digit, Placeholder = c });
                    i++;
                    continue;
                }

                // Only the first period is the decimal point. A later one falls through to a
                // literal period, which is not replaced by the culture separator.
                if (c == '.' && !decimalPointSeen)
                {
                    decimalPointSeen = true;
                    tokens.Add(new NumericToken { Kind = NumericTokenKind.DecimalPoint });
                    i++;
                    continue;
                }

                if (c == ',')
                {
                    // Commas start as group tokens and are reclassified by ResolveCommas once the
                    // whole section is known.
                    tokens.Add(new NumericToken { Kind = NumericTokenKind.Group });
                    i++;
                    continue;
                }

                if (c == '%')
                {
                    tokens.Add(new NumericToken { Kind = NumericTokenKind.Percent });
                    i++;
                    continue;
                }

                // E or e counts as an exponent only when followed by + or -; otherwise it is a
                // literal letter.
                if ((c == 'e' || c == 'E') && i + 1 < section.Length && (section[i + 1] == '+' || section[i + 1] == '-'))
                {
                    int digits = 0;
                    int j = i + 2;

                    // Every 0 or # directly after the sign belongs to the exponent, not to the
                    // mantissa placeholders.
                    while (j < section.Length && (section[j] == '0' || section[j] == '#'))
                    {
                        digits++;
                        j++;
                    }

                    // E+ shows the sign for positive exponents too, while E- shows a sign only for
                    // negative ones.
                    tokens.Add(new NumericToken
                    {
                        Kind = NumericTokenKind.Exponent,
                        ExponentUpperCase = c == 'E',
                        ExponentShowsPlus = section[i + 1] == '+',
                        ExponentDigits = digits
                    });

                    i = j;
                    continue;
                }

                // Anything else, including letters and spaces, is copied as a literal.
                tokens.Add(new NumericToken { Kind = NumericTokenKind.Literal, Text = c.ToString() });
                i++;
            }

            ResolveCommas(tokens);
            return tokens;
        }

        /// <summary>
        /// Resolves each comma: with no digit placeholder before it, it is a literal comma;
        /// with a digit placeholder after it (before the decimal point or exponent), it is
        /// a group separator; otherwise it scales the value down by a thousand.
        /// </summary>
        private static void ResolveCommas(List<NumericToken> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Kind != NumericTokenKind.Group)
                {
                    continue;
                }

                bool digitBefore = false;

                // Only digit placeholders count here. A literal before the comma leaves it
                // literal, so ,0 prints a comma.
                for (int k = 0; k < i; k++)
                {
                    if (tokens[k].Kind == NumericTokenKind.Digit)
                    {
                        digitBefore = true;
                        break;
                    }
                }

                if (!digitBefore)
                {
                    tokens[i] = new NumericToken { Kind = NumericTokenKind.Literal, Text = "," };
                    continue;
                }

                bool digitAfter = false;

                // The search stops at the decimal point or exponent, so a comma directly before
                // either of them scales instead of grouping: 0,.00 divides by 1000.
                for (int k = i + 1; k < tokens.Count; k++)
                {
                    if (tokens[k].Kind == NumericTokenKind.DecimalPoint || tokens[k].Kind == NumericTokenKind.Exponent)
                    {
                        break;
                    }

                    if (tokens[k].Kind == NumericTokenKind.Digit)
                    {
                        digitAfter = true;
                        break;
                    }
                }

                if (!digitAfter)
                {
                    // Successive trailing commas each become scale tokens: 0,, divides by a
                    // million, while #,##0, both groups and divides once.
                    tokens[i] = new NumericToken { Kind = NumericTokenKind.Scale };
                }
            }
        }

        /// <summary>
        /// The number of placeholders from the first <c>0</c> to the end of the run: the
        /// minimum count of integer digits shown.
        /// </summary>
        private static int LeadingZeroWidth(List<NumericToken> placeholders)
        {
            // Example: ##0 gives 1 and 0## gives 3, so a leading 0 forces every integer
            // placeholder to show a digit.
            for (int i = 0; i < placeholders.Count; i++)
            {
                if (placeholders[i].Placeholder == '0')
                {
                    return placeholders.Count - i;
                }
            }

            return 0;
        }

        /// <summary>
        /// The number of placeholders up to the last <c>0</c> in a fraction run: the
        /// minimum count of fraction digits shown.
        /// </summary>
        private static int TrailingZeroWidth(List<NumericToken> placeholders)
        {
            // Example: a fraction run 0# gives 1, while #0 gives 2, because a # before the last 0
            // is also required.
            for (int i = placeholders.Count - 1; i >= 0; i--)
            {
                if (placeholders[i].Placeholder == '0')
                {
                    return i + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Rounds to the requested digits (away from zero) and splits the text into sign,
        /// integer digits, and fraction digits, the fraction padded to the requested width.
        /// Exact values and doubles within decimal range round as decimal; larger doubles
        /// round as double to at most fifteen decimals.
        /// </summary>
        private static void SplitDigits(NumericValue value, int decimalCount, out bool negative, out string integerText, out string fractionText)
        {
            // Decimal supports at most 28 decimal digits.
            int maxDecimals = Math.Min(Math.Max(decimalCount, 0), 28);
            string raw;

            // Exact values, and finite doubles below the decimal-safe bound, round as decimal. NaN
            // and infinities cannot convert to decimal, so they take the double route.
            if (value.HasExact || (Math.Abs(value.Approximate) < DECIMAL_SAFE_BOUND && !double.IsNaN(value.Approximate) && !double.IsInfinity(value.Approximate)))
            {
                decimal decimalValue = Math.Round(value.HasExact ? value.Exact : (decimal)value.Approximate, maxDecimals, MidpointRounding.AwayFromZero);
                negative = decimalValue < 0;
                // The invariant F text of the magnitude has a period as its only separator and no
                // grouping, which the split below relies on.
                raw = Math.Abs(decimalValue).ToString("F" + maxDecimals.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            else
            {
                // Math.Round on a double accepts at most fifteen digits, so the double route caps
                // the decimal count there and pads the fraction with zeros afterwards.
                int conversionDigits = Math.Min(maxDecimals, GENERAL_SIGNIFICANT_DIGITS);
                // NaN and infinities skip rounding and come out as their invariant names in the
                // integer text.
                double rounded = double.IsNaN(value.Approximate) || double.IsInfinity(value.Approximate)
                    ? value.Approximate
                    : Math.Round(value.Approximate, conversionDigits, MidpointRounding.AwayFromZero);
                negative = rounded < 0;
                string fixedFormat = "F" + conversionDigits.ToString(CultureInfo.InvariantCulture);
                raw = Math.Abs(rounded).ToString(fixedFormat, CultureInfo.InvariantCulture);
            }

            int pointIndex = raw.IndexOf('.');

            if (pointIndex < 0)
            {
                integerText = raw;
                fractionText = string.Empty;
            }
            else
            {
                integerText = raw.Substring(0, pointIndex);
                fractionText = raw.Substring(pointIndex + 1);
            }

            if (fractionText.Length < maxDecimals)
            {
                // When more decimals were requested than the double route produced, zeros fill the
                // fraction to the requested width.
                fractionText = fractionText.PadRight(maxDecimals, '0');
            }
        }

        /// <summary>
        /// Leading zeros are stripped first, so a zero integer part with a minimum of 0 becomes
        /// empty. Otherwise the digits are padded to the minimum, for example 7 to 007 under a
        /// minimum of 3.
        /// </summary>
        private static string PadInteger(string integerText, int minimumDigits)
        {
            string trimmed = integerText.TrimStart('0');

            return trimmed.Length >= minimumDigits ? trimmed : trimmed.PadLeft(minimumDigits, '0');
        }

        /// <summary>
        /// Drops trailing zeros beyond the minimum count of fraction digits.
        /// </summary>
        private static string TrimFraction(string fractionText, int minimumDigits)
        {
            int end = fractionText.Length;

            // Trimming stops at the minimum width: "500" with minimum 1 becomes "5", and with
            // minimum 0 a fraction of "000" becomes empty.
            while (end > minimumDigits && fractionText[end - 1] == '0')
            {
                end--;
            }

            return fractionText.Substring(0, end);
        }

        /// <summary>
        /// Applies group separators using the culture's first group width, repeated to
        /// the left.
        /// </summary>
        private static string ApplyGrouping(string integerText)
        {
            if (integerText.Length == 0)
            {
                return integerText;
            }

            NumberFormatInfo info = CultureInfo.CurrentCulture.NumberFormat;
            // Only the first entry of NumberGroupSizes is used, repeated across all groups; a
            // missing or zero size falls back to 3.
            int groupSize = info.NumberGroupSizes.Length > 0 && info.NumberGroupSizes[0] > 0
                ? info.NumberGroupSizes[0]
                : DEFAULT_GROUP_SIZE;
            var builder = new StringBuilder();

            for (int i = 0; i < integerText.Length; i++)
            {
                int remaining = integerText.Length - i;

                // A separator goes before each digit whose count of remaining digits is a multiple
                // of the group size. With size 3 and a comma separator, 1234567 becomes 1,234,567.
                if (i > 0 && remaining % groupSize == 0)
                {
                    builder.Append(info.NumberGroupSeparator);
                }

                builder.Append(integerText[i]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Distributes the integer digits across the section's integer placeholders: the
        /// first placeholder absorbs any digits beyond the placeholder count, the others
        /// take one digit each, aligned to the right.
        /// </summary>
        private static string IntegerSlice(string integerText, int placeholderCount, int placeholderIndex)
        {
            // Example: "123" across four placeholders gives an overflow of -1, so the first
            // placeholder prints nothing and the others print 1, 2 and 3.
            int overflow = integerText.Length - placeholderCount;

            if (placeholderIndex == 0 && overflow > 0)
            {
                // The first placeholder takes all excess characters, group separators included:
                // "1,234" across four placeholders gives it "1,".
                return integerText.Substring(0, overflow + 1);
            }

            int digitIndex = placeholderIndex + overflow;

            if (digitIndex < 0 || digitIndex >= integerText.Length)
            {
                return string.Empty;
            }

            return integerText[digitIndex].ToString();
        }

        /// <summary>
        /// Writes the exponent marker in the case the format used, then the sign, then the size of
        /// the power padded to the digit count, kept between one and three. Example: power 4 under
        /// E+00 gives E+04, power -12 under e-0 gives e-12, and power 4 under E-0 gives E4.
        /// </summary>
        private static string BuildExponentText(NumericToken exponent, int power)
        {
            var builder = new StringBuilder();
            builder.Append(exponent.ExponentUpperCase ? 'E' : 'e');

            if (power < 0)
            {
                builder.Append('-');
            }
            else if (exponent.ExponentShowsPlus)
            {
                builder.Append('+');
            }

            int digits = Math.Min(Math.Max(exponent.ExponentDigits, 1), MAX_EXPONENT_DIGITS);
            // Padding sets only a minimum width, so a power wider than the pad prints in full.
            builder.Append(Math.Abs(power).ToString(new string('0', digits), CultureInfo.InvariantCulture));

            return builder.ToString();
        }

        /// <summary>
        /// Applies a date/time custom format. Nothing formats as the zero date, DBNull
        /// yields the empty string, and a value that cannot be read as a date yields its
        /// string conversion.
        /// </summary>
        private static string FormatCustomDate(object expression, string section, int firstDayOfWeek, int firstWeekOfYear)
        {
            if (expression == null)
            {
                // Null formats as OLE automation day zero, so time tokens print midnight and date
                // tokens print that day.
                return FormatDate(DateTime.FromOADate(0), section, firstDayOfWeek, firstWeekOfYear);
            }

            if (expression is DBNull)
            {
                return string.Empty;
            }

            if (!TryCoerceToDate(expression, out DateTime date))
            {
                return ConvertToString(expression);
            }

            return FormatDate(date, section, firstDayOfWeek, firstWeekOfYear);
        }

        /// <summary>
        /// Walks a date/time custom format token by token. <c>m</c>/<c>mm</c> mean minutes
        /// when they follow an hour token, with only colons or spaces in between; otherwise
        /// they mean the month.
        /// </summary>
        private static string FormatDate(DateTime date, string format, int firstDayOfWeek, int firstWeekOfYear)
        {
            var builder = new StringBuilder();
            bool lastWasHour = false;
            // Computed once for the whole section, so an AM/PM marker anywhere switches every h
            // token to the 12-hour clock, including tokens before the marker.
            bool hasAmPm = FormatHasAmPm(format);
            int i = 0;

            while (i < format.Length)
            {
                char c = format[i];

                // Escapes and quoted text print literally and break the hour context, so a
                // following m is read as a month again.
                if (c == '\\')
                {
                    if (i + 1 < format.Length)
                    {
                        builder.Append(format[i + 1]);
                    }

                    i += 2;
                    lastWasHour = false;
                    continue;
                }

                if (c == '"')
                {
                    int close = format.IndexOf('"', i + 1);
                    builder.Append(close < 0 ? format.Substring(i + 1) : format.Substring(i + 1, close - i - 1));
                    i = close < 0 ? format.Length : close + 1;
                    lastWasHour = false;
                    continue;
                }

                int tokenLength = DateTokenLength(format, i);

                // Non-token characters print as literals, with / and : becoming the culture's date
                // and time separators. Only a colon or space keeps the hour context, so hh:mm
                // reads minutes but hh-mm reads the month.
                if (tokenLength == 0)
                {
                    builder.Append(DateLiteral(c));
                    i++;

                    if (c != ':' && c != ' ')
                    {
                        lastWasHour = false;
                    }

                    continue;
                }

                string token = format.Substring(i, tokenLength);
                string lowered = token.ToLowerInvariant();

                // Only m and mm are reinterpreted; mmm and mmmm always name the month.
                bool minuteByVisualContext = lastWasHour && (lowered == "m" || lowered == "mm");

                builder.Append(FormatDateToken(date, token, firstDayOfWeek, firstWeekOfYear, minuteByVisualContext, hasAmPm));

                // An hour token sets the context, and a minute read by context leaves it set; any
                // other token clears it. So in hh:ss mm, the mm is a month.
                if (lowered == "h" || lowered == "hh")
                {
                    lastWasHour = true;
                }
                else if (!minuteByVisualContext)
                {
                    lastWasHour = false;
                }

                i += tokenLength;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Detects any of the three AM/PM markers, in any letter case, anywhere in the section.
        /// </summary>
        private static bool FormatHasAmPm(string format)
        {
            return format.IndexOf("AM/PM", StringComparison.OrdinalIgnoreCase) >= 0
                || format.IndexOf("A/P", StringComparison.OrdinalIgnoreCase) >= 0
                || format.IndexOf("AMPM", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string DateLiteral(char c)
        {
            if (c == '/')
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
            }

            if (c == ':')
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
            }

            return c.ToString();
        }

        /// <summary>
        /// The length of the date/time token starting at <paramref name="start"/>, or 0
        /// when the character there is not part of a token.
        /// </summary>
        private static int DateTokenLength(string format, int start)
        {
            if (start >= format.Length)
            {
                return 0;
            }

            // The AM/PM markers are matched whole, longest first, before letter runs are counted,
            // so the M inside them is never read as a month token.
            if (start + 5 <= format.Length && string.Compare(format, start, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return 5;
            }

            if (start + 4 <= format.Length && string.Compare(format, start, "AMPM", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return 4;
            }

            if (start + 3 <= format.Length && string.Compare(format, start, "A/P", 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return 3;
            }

            char c = char.ToLowerInvariant(format[start]);
            int run = 1;

            // Runs are counted case-insensitively and the switch caps their length, so a longer
            // run splits into several tokens: seven d's read as dddddd followed by d.
            while (start + run < format.Length && char.ToLowerInvariant(format[start + run]) == c)
            {
                run++;
            }

            switch (c)
            {
                case 'd':
                    return Math.Min(run, 6);
                case 'm':
                    return Math.Min(run, 4);
                case 'y':
                    // Year runs map as follows: 1 to y (day of year), 2 or 3 to yy, and 4 or more
                    // to yyyy. The leftover letter of yyy is a one-letter run, so it prints the
                    // two-digit year followed by the day of year.
                    return run < 4 ? (run < 2 ? 1 : 2) : 4;
                case 'h':
                case 'n':
                case 's':
                    // h hours, n minutes and s seconds take one or two letters; longer runs split,
                    // so hhh is hh followed by h.
                    return Math.Min(run, 2);
                case 'c':
                case 'q':
                    // c (general date) and q (quarter) are single-letter tokens, so a repeated run
                    // produces one token per letter.
                    return 1;
                case 'w':
                    // w is the weekday number and ww the week of the year; longer runs split into
                    // these.
                    return Math.Min(run, 2);
                case 't':
                    // ttttt is the full locale time; shorter runs stay literal.
                    return run >= 5 ? 5 : 0;
                default:
                    // Any other character is not a token, including a and any t run shorter than
                    // five.
                    return 0;
            }
        }

        private static string FormatDateToken(DateTime date, string token, int firstDayOfWeek, int firstWeekOfYear, bool asMinutes, bool hasAmPm)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;

            // Tokens are matched in lower case, so DD and dd are the same; only the AM/PM markers
            // look at the original case.
            switch (token.ToLowerInvariant())
            {
                case "d":
                    // Numeric parts use invariant digits, padded to two places for the doubled
                    // tokens.
                    return date.Day.ToString(CultureInfo.InvariantCulture);
                case "dd":
                    return date.Day.ToString("00", CultureInfo.InvariantCulture);
                case "ddd":
                    return culture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek);
                case "dddd":
                    return culture.DateTimeFormat.GetDayName(date.DayOfWeek);
                case "ddddd":
                    // ddddd and dddddd are the culture's short and long date patterns, and ttttt
                    // is its long time pattern.
                    return date.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
                case "dddddd":
                    return date.ToString(culture.DateTimeFormat.LongDatePattern, culture);
                case "ttttt":
                    return date.ToString(culture.DateTimeFormat.LongTimePattern, culture);
                case "m":
                    // asMinutes comes from FormatDate's hour context; without it, m is the month
                    // number.
                    return (asMinutes ? date.Minute : date.Month).ToString(CultureInfo.InvariantCulture);
                case "mm":
                    return (asMinutes ? date.Minute : date.Month).ToString("00", CultureInfo.InvariantCulture);
                case "mmm":
                    return culture.DateTimeFormat.GetAbbreviatedMonthName(date.Month);
                case "mmmm":
                    return culture.DateTimeFormat.GetMonthName(date.Month);
                case "yy":
                    // The year modulo 100, padded to two digits, so a year ending in 05 prints 05.
                    return (date.Year % 100).ToString("00", CultureInfo.InvariantCulture);
                case "yyyy":
                    return date.Year.ToString("0000", CultureInfo.InvariantCulture);
                case "y":
                    // A lone y is the day of the year, 1 to 366, not a year.
                    return date.DayOfYear.ToString(CultureInfo.InvariantCulture);
                case "h":
                    return HourValue(date, hasAmPm).ToString(CultureInfo.InvariantCulture);
                case "hh":
                    return HourValue(date, hasAmPm).ToString("00", CultureInfo.InvariantCulture);
                case "n":
                    return date.Minute.ToString(CultureInfo.InvariantCulture);
                case "nn":
                    return date.Minute.ToString("00", CultureInfo.InvariantCulture);
                case "s":
                    return date.Second.ToString(CultureInfo.InvariantCulture);
                case "ss":
                    return date.Second.ToString("00", CultureInfo.InvariantCulture);
                case "am/pm":
                case "ampm":
                    // Case follows the token's first character: AM/PM gives AM or PM, while am/pm
                    // gives am or pm.
                    return AmPmText(date, token, "AM", "PM");
                case "a/p":
                    return AmPmText(date, token, "A", "P");
                case "q":
                    // The quarter comes from the month: month 11 gives (10 / 3) + 1 = 4.
                    return (((date.Month - 1) / 3) + 1).ToString(CultureInfo.InvariantCulture);
                case "w":
                    return WeekdayNumber(date, firstDayOfWeek).ToString(CultureInfo.InvariantCulture);
                case "ww":
                    return WeekOfYear(date, firstDayOfWeek, firstWeekOfYear).ToString(CultureInfo.InvariantCulture);
                case "c":
                    // c prints the general date form, which drops day zero or midnight as
                    // GeneralDateString does.
                    return GeneralDateString(date);
                default:
                    return token;
            }
        }

        private static int HourValue(DateTime date, bool hasAmPm)
        {
            if (!hasAmPm)
            {
                return date.Hour;
            }

            // Example: with an AM/PM marker, hour 0 prints 12 and hour 13 prints 1; without one,
            // 13 stays 13.
            int value = date.Hour % 12;

            return value == 0 ? 12 : value;
        }

        private static string AmPmText(DateTime date, string token, string morning, string afternoon)
        {
            string text = date.Hour < 12 ? morning : afternoon;

            // The marker text is fixed English; the culture's AM and PM designators are not used.
            return char.IsUpper(token[0]) ? text : text.ToLowerInvariant();
        }

        /// <summary>
        /// Day of week counted from the configured first day (1 = that day through 7).
        /// </summary>
        private static int WeekdayNumber(DateTime date, int firstDayOfWeek)
        {
            int firstIndex = firstDayOfWeek == 0
                ? (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek
                : firstDayOfWeek - 1;

            // Adding 7 before the modulo keeps the difference non-negative. A Sunday (0) with
            // Monday first (index 1) gives (0 - 1 + 7) % 7 + 1 = 7.
            return ((int)date.DayOfWeek - firstIndex + DAYS_IN_WEEK) % DAYS_IN_WEEK + 1;
        }

        private static int WeekOfYear(DateTime date, int firstDayOfWeek, int firstWeekOfYear)
        {
            CalendarWeekRule rule = ResolveWeekRule(firstWeekOfYear);

            // Delegates to the current culture's calendar with the resolved rule and first day, so
            // the result follows the numbering of .NET's GetWeekOfYear.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, rule, ResolveFirstDay(firstDayOfWeek));
        }

        /// <summary>
        /// Week of year for <c>DatePart</c>: under the four-day rule, a late-December week
        /// that belongs to the next year is reported as week 1.
        /// </summary>
        internal static int DatePartWeekOfYear(DateTime date, int firstDayOfWeek, int firstWeekOfYear)
        {
            int week = WeekOfYear(date, firstDayOfWeek, firstWeekOfYear);
            bool usesFourDayRule = ResolveWeekRule(firstWeekOfYear) == CalendarWeekRule.FirstFourDayWeek;

            // Only a December date numbered 52 or higher under the four-day rule is reconsidered;
            // every other case returns the calendar's week unchanged.
            if (week < LAST_WEEKS_OF_YEAR || date.Month != 12 || !usesFourDayRule)
            {
                return week;
            }

            // The position of the date within its week, 0 when the date is the week's first day.
            int firstDayIndex = ((int)date.DayOfWeek - (int)ResolveFirstDay(firstDayOfWeek) + DAYS_IN_WEEK) % DAYS_IN_WEEK;
            // Counts the days of this week from its first day through the last day of December. A
            // Wednesday falling on the last day of December, with Monday first, gives 0 + 2 + 1 =
            // 3.
            int daysIntoNextYear = (new DateTime(date.Year, 12, 31) - date.Date).Days + firstDayIndex + 1;

            // When the date is the week's first day and the next year is a leap year, the
            // calendar's week number is kept.
            bool nextYearStartWeek = firstDayIndex == 0 && DateTime.IsLeapYear(date.Year + 1);

            // Fewer than four of the week's days in December means the week is counted as week 1;
            // the Wednesday example above returns 1.
            return daysIntoNextYear < MINIMUM_DAYS_IN_FIRST_FOUR_DAY_WEEK && !nextYearStartWeek ? 1 : week;
        }

        /// <summary>
        /// <paramref name="firstDayOfWeek"/> is the 1 = Sunday constant, or 0 to use the
        /// current culture's first day of the week.
        /// </summary>
        private static DayOfWeek ResolveFirstDay(int firstDayOfWeek)
        {
            // Example: 2 (Monday) maps to DayOfWeek.Monday, value 1; 0 reads the culture's
            // setting.
            return firstDayOfWeek == 0
                ? CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek
                : (DayOfWeek)(firstDayOfWeek - 1);
        }

        private static CalendarWeekRule ResolveWeekRule(int firstWeekOfYear)
        {
            // 1, 2 and 3 select the first-day, four-day and full-week rules; 0 and any other value
            // use the culture's CalendarWeekRule.
            switch (firstWeekOfYear)
            {
                case 2:
                    return CalendarWeekRule.FirstFourDayWeek;
                case 3:
                    return CalendarWeekRule.FirstFullWeek;
                case 1:
                    return CalendarWeekRule.FirstDay;
                default:
                    return CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
            }
        }

        private static string GeneralDateString(DateTime date)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            string datePart = date.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
            string timePart = date.ToString(culture.DateTimeFormat.LongTimePattern, culture);

            // The day-zero check compares only the date part, so any time on that day prints just
            // the time. For example, OLE date 0.5 prints only noon in the long time pattern.
            if (date.Date == DateTime.FromOADate(0).Date)
            {
                return timePart;
            }

            // Exact midnight on any other day prints only the date.
            if (date.TimeOfDay == TimeSpan.Zero)
            {
                return datePart;
            }

            // Otherwise the short date and long time are joined with one space.
            return datePart + " " + timePart;
        }

        /// <summary>
        /// Applies a text custom format: <c>@</c> places one character (a space when the
        /// value is too short), <c>&amp;</c> one character or nothing;
        /// <c>&gt;</c>/<c>&lt;</c> upper/lower-case the placed characters; <c>!</c> fills
        /// the placeholders from the right; <c>\</c> and <c>""</c> emit literals. A second
        /// section is used for empty text.
        /// </summary>
        private static string FormatCustomText(object expression, string[] sections)
        {
            // Null and DBNull read as empty text. Other values use ConvertToString, so numbers and
            // dates keep their general forms.
            string text = expression == null || expression is DBNull ? string.Empty : ConvertToString(expression);

            if (text.Length == 0)
            {
                // Empty text uses the second section when there is one. Without one, the result is
                // empty and the first section's literals are not printed.
                return sections.Length >= 2 ? RenderTextSection(string.Empty, sections[1]) : string.Empty;
            }

            return RenderTextSection(text, sections[0]);
        }

        /// <summary>
        /// Places the characters of value into a text section's @ and &amp; placeholders. A first
        /// pass counts placeholders and reads the flags, the slots are then filled from the value,
        /// and a second pass writes literals and slots in format order, followed by any overflow
        /// characters.
        /// </summary>
        private static string RenderTextSection(string value, string section)
        {
            // First pass: count placeholders and read the case and alignment flags.
            bool toUpper = false;
            bool toLower = false;
            bool rightAlign = false;
            int placeholderCount = 0;
            int i = 0;

            while (i < section.Length)
            {
                char c = section[i];

                // Escapes and quoted spans are skipped in this pass, so their characters are not
                // counted as placeholders or flags.
                if (c == '\\')
                {
                    i += 2;
                    continue;
                }

                if (c == '"')
                {
                    int close = section.IndexOf('"', i + 1);
                    i = close < 0 ? section.Length : close + 1;
                    continue;
                }

                if (c == '@' || c == '&')
                {
                    placeholderCount++;
                }
                else if (c == '>')
                {
                    // Whichever of > or < comes last in the section applies to all characters.
                    toUpper = true;
                    toLower = false;
                }
                else if (c == '<')
                {
                    toLower = true;
                    toUpper = false;
                }
                else if (c == '!')
                {
                    // A ! anywhere in the section changes the placement of the whole value.
                    rightAlign = true;
                }

                i++;
            }

            var slots = new char[placeholderCount];
            var filled = new bool[placeholderCount];
            string overflow;

            // Example for a value at least as long as the placeholders: abcd under (@@) fills a
            // and b and appends the rest after the whole section, giving (ab)cd. Under !(@@) it
            // keeps the trailing c and d, giving (cd).
            if (value.Length >= placeholderCount)
            {
                // Left-aligned text places its leading characters and appends the rest;
                // right-aligned text keeps only the trailing characters.
                int startIndex = rightAlign ? value.Length - placeholderCount : 0;

                for (int k = 0; k < placeholderCount; k++)
                {
                    slots[k] = value[startIndex + k];
                    filled[k] = true;
                }

                overflow = rightAlign ? string.Empty : value.Substring(placeholderCount);
            }
            else
            {
                // A shorter value goes to the last placeholders without ! and to the first ones
                // with it. For example, ab under @@@@ gives two spaces then ab, and under !@@@@
                // gives ab then two spaces.
                int offset = placeholderCount - value.Length;

                for (int k = 0; k < placeholderCount; k++)
                {
                    int sourceIndex = rightAlign ? k : k - offset;

                    if (sourceIndex >= 0 && sourceIndex < value.Length)
                    {
                        slots[k] = value[sourceIndex];
                        filled[k] = true;
                    }
                }

                overflow = string.Empty;
            }

            // Second pass emits left to right.
            var builder = new StringBuilder();
            int slotIndex = 0;
            i = 0;

            while (i < section.Length)
            {
                char c = section[i];

                if (c == '\\')
                {
                    if (i + 1 < section.Length)
                    {
                        builder.Append(section[i + 1]);
                    }

                    i += 2;
                    continue;
                }

                if (c == '"')
                {
                    int close = section.IndexOf('"', i + 1);
                    builder.Append(close < 0 ? section.Substring(i + 1) : section.Substring(i + 1, close - i - 1));
                    i = close < 0 ? section.Length : close + 1;
                    continue;
                }

                if (c == '@' || c == '&')
                {
                    // An unfilled @ prints a space, while an unfilled & prints nothing.
                    if (filled[slotIndex])
                    {
                        builder.Append(ApplyCase(slots[slotIndex], toUpper, toLower));
                    }
                    else if (c == '@')
                    {
                        builder.Append(' ');
                    }

                    slotIndex++;
                }
                else if (c != '>' && c != '<' && c != '!')
                {
                    builder.Append(c);
                }

                i++;
            }

            // The overflow is non-empty only for a longer value without !, and it gets the same
            // case conversion.
            foreach (char tailChar in overflow)
            {
                builder.Append(ApplyCase(tailChar, toUpper, toLower));
            }

            return builder.ToString();
        }

        private static char ApplyCase(char c, bool toUpper, bool toLower)
        {
            if (toUpper)
            {
                // char.ToUpper and char.ToLower without a culture argument use the current
                // culture's casing rules.
                return char.ToUpper(c);
            }

            if (toLower)
            {
                return char.ToLower(c);
            }

            return c;
        }

        private static bool TryCoerceToNumber(object value, out double result)
        {
            bool coerced = TryCoerceToNumericValue(value, out NumericValue numeric);

            // On failure the result is 0, the default that TryCoerceToNumericValue sets first.
            result = numeric.Approximate;

            return coerced;
        }

        /// <summary>
        /// Integer and decimal values keep their exact value; booleans map to -1/0, dates to
        /// their OLE automation value, and strings are parsed as numbers (current culture,
        /// then invariant) or dates.
        /// </summary>
        private static bool TryCoerceToNumericValue(object value, out NumericValue result)
        {
            // Set before any early return, so the out value is 0 whenever coercion fails.
            result = NumericValue.FromDouble(0);

            if (value == null || value is DBNull)
            {
                return false;
            }

            if (value is bool)
            {
                bool flag = (bool)value;
                // True becomes -1 and False becomes 0, both kept exact.
                result = NumericValue.FromExact(flag ? decimal.MinusOne : decimal.Zero);
                return true;
            }

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // A date becomes its OLE automation value: whole days, plus the time of day as a
                // fraction.
                result = NumericValue.FromDouble(date.ToOADate());
                return true;
            }

            if (value is string)
            {
                string text = (string)value;

                if (text.Length == 0)
                {
                    return false;
                }

                // NumberStyles.Any accepts signs, currency symbols, group separators, parentheses
                // and exponents. The current culture is tried first and the invariant culture
                // second.
                if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out double parsed)
                    || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed))
                {
                    result = NumericValue.FromDouble(parsed);
                    return true;
                }

                // A string that is not a number but parses as a date becomes that date's OLE
                // automation value.
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime parsedDate))
                {
                    result = NumericValue.FromDouble(parsedDate.ToOADate());
                    return true;
                }

                return false;
            }

            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Decimal:
                    // Every integer type fits in decimal, so integers and decimals keep an exact
                    // value.
                    result = NumericValue.FromExact(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
                    return true;
                case TypeCode.Single:
                case TypeCode.Double:
                    // Single and Double keep only the double form.
                    result = NumericValue.FromDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    return true;
                default:
                    // Other types, such as char, are not treated as numeric here.
                    return false;
            }
        }

        private static bool TryCoerceToDate(object value, out DateTime result)
        {
            result = DateTime.MinValue;

            if (value == null || value is DBNull)
            {
                return false;
            }

            if (value is DateTime)
            {
                result = (DateTime)value;
                return true;
            }

            string text = value as string;

            // Strings are tried as dates first. Numeric strings that fail date parsing fall
            // through to number coercion below.
            if (text != null && DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return true;
            }

            // Numbers, booleans and numeric strings become OLE automation dates, so True maps to
            // day -1.
            if (!TryCoerceToNumber(value, out double number))
            {
                return false;
            }

            return TryFromOADate(number, out result);
        }

        /// <summary>
        /// Converts an OLE automation date, rounded to the nearest whole second.
        /// </summary>
        private static bool TryFromOADate(double oaDate, out DateTime result)
        {
            result = DateTime.MinValue;

            try
            {
                // FromOADate throws ArgumentException for values outside its range, which this
                // method reports as false.
                DateTime converted = DateTime.FromOADate(oaDate);
                // Half a second is added and the ticks are truncated to a whole second, which
                // rounds to the nearest second. Ticks past the last valid value are first clamped
                // to DateTime.MaxValue.
                long ticks = converted.Ticks + TimeSpan.TicksPerSecond / 2;

                if (ticks > DateTime.MaxValue.Ticks)
                {
                    ticks = DateTime.MaxValue.Ticks;
                }

                result = new DateTime(ticks - ticks % TimeSpan.TicksPerSecond);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// General conversion for an empty format: dates in general date form, booleans as True or
        /// False, strings unchanged, numbers through GeneralNumberString, and anything else through
        /// ConvertToString.
        /// </summary>
        private static string GeneralString(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            if (value is DateTime)
            {
                return GeneralDateString((DateTime)value);
            }

            if (value is bool)
            {
                return (bool)value ? bool.TrueString : bool.FalseString;
            }

            string text = value as string;

            if (text != null)
            {
                return text;
            }

            if (TryCoerceToNumericValue(value, out NumericValue numeric))
            {
                return GeneralNumberString(numeric);
            }

            return ConvertToString(value);
        }

        /// <summary>
        /// General Number: exact values as they are; doubles to fifteen significant digits
        /// with trailing zeros dropped, in scientific form outside the plain range.
        /// </summary>
        private static string GeneralNumberString(NumericValue numeric)
        {
            if (numeric.HasExact)
            {
                // Exact values print their decimal as it is, keeping a decimal's stored scale, so
                // 1.50m prints with two decimals and an integer prints with none.
                return numeric.Exact.ToString(CultureInfo.CurrentCulture);
            }

            double value = numeric.Approximate;

            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                // NaN and infinities use the culture's own symbols.
                return value.ToString(CultureInfo.CurrentCulture);
            }

            double magnitude = Math.Abs(value);

            if (magnitude != 0 && (magnitude >= GENERAL_PLAIN_UPPER_BOUND || magnitude < GENERAL_PLAIN_LOWER_BOUND))
            {
                string pattern = "G" + GENERAL_SIGNIFICANT_DIGITS.ToString(CultureInfo.InvariantCulture);

                // Scientific form uses fifteen significant digits, so 1.5e20 prints as 1.5E+20.
                // The replacements drop a leading zero from the exponent when one is emitted.
                return value.ToString(pattern, CultureInfo.CurrentCulture).Replace("E+0", "E+").Replace("E-0", "E-");
            }

            // Fifteen significant digits are split between integer and fraction. For 1234.5678,
            // with 4 integer digits, F11 gives 1234.56780000000, trimmed to 1234.5678; values
            // below 1 count one integer digit and get 14 decimals.
            int integerDigits = magnitude < 1 ? 1 : (int)Math.Floor(Math.Log10(magnitude)) + 1;
            int decimals = Math.Max(0, Math.Min(GENERAL_SIGNIFICANT_DIGITS - integerDigits, GENERAL_SIGNIFICANT_DIGITS));
            string text = value.ToString("F" + decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Zeros are trimmed only when a separator is present, so integers such as 100 keep
            // their zeros, and a separator left at the end is removed.
            if (text.IndexOf(separator, StringComparison.Ordinal) >= 0)
            {
                text = text.TrimEnd('0');

                if (text.EndsWith(separator, StringComparison.Ordinal))
                {
                    text = text.Substring(0, text.Length - separator.Length);
                }
            }

            return text;
        }

        /// <summary>
        /// String conversion used when a value cannot be formatted as asked: strings unchanged,
        /// dates in general date form, booleans as True or False, numbers in general number form,
        /// and otherwise the object's own ToString.
        /// </summary>
        private static string ConvertToString(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            string text = value as string;

            if (text != null)
            {
                return text;
            }

            if (value is DateTime)
            {
                return GeneralDateString((DateTime)value);
            }

            if (value is bool)
            {
                return (bool)value ? bool.TrueString : bool.FalseString;
            }

            if (TryCoerceToNumericValue(value, out NumericValue numeric))
            {
                return GeneralNumberString(numeric);
            }

            return value.ToString();
        }

        /// <summary>
        /// A numeric value as double plus, where available, its exact decimal form.
        /// </summary>
        private struct NumericValue
        {
            /// <summary>
            /// Always set; sign tests, zero tests and the exponent path read this field.
            /// </summary>
            public double Approximate;
            /// <summary>
            /// Meaningful only while HasExact is true.
            /// </summary>
            public decimal Exact;
            /// <summary>
            /// True for integer, decimal and boolean input, and false for doubles, dates and parsed
            /// strings. Scale clears it when the decimal overflows.
            /// </summary>
            public bool HasExact;

            public static NumericValue FromDouble(double value)
            {
                return new NumericValue { Approximate = value, HasExact = false };
            }

            public static NumericValue FromExact(decimal value)
            {
                // The double is derived from the decimal, so both forms describe the same value.
                return new NumericValue { Approximate = (double)value, Exact = value, HasExact = true };
            }

            /// <summary>
            /// Returns a copy multiplied by 100 per percent and divided by 1000 per scale comma; as
            /// a struct copy, the original stays untouched. Example: exact 0.125 with one percent
            /// becomes 12.5 in both forms.
            /// </summary>
            public NumericValue Scale(int percentCount, int scaleCount)
            {
                NumericValue result = this;

                for (int i = 0; i < percentCount; i++)
                {
                    result.Approximate *= 100;
                }

                for (int i = 0; i < scaleCount; i++)
                {
                    result.Approximate /= 1000;
                }

                // Without an exact form, only the double needs scaling.
                if (!result.HasExact)
                {
                    return result;
                }

                try
                {
                    for (int i = 0; i < percentCount; i++)
                    {
                        result.Exact *= 100;
                    }

                    for (int i = 0; i < scaleCount; i++)
                    {
                        result.Exact /= 1000;
                    }
                }
                catch (OverflowException)
                {
                    // The magnitude outgrew decimal; the double scaled in lockstep above.
                    result.HasExact = false;
                }

                return result;
            }

            public NumericValue Absolute()
            {
                NumericValue result = this;
                result.Approximate = Math.Abs(result.Approximate);

                if (result.HasExact)
                {
                    result.Exact = Math.Abs(result.Exact);
                }

                return result;
            }
        }

        /// <summary>
        /// One lexed element of a numeric section. Placeholder is set only for Digit tokens, Text
        /// only for Literal tokens, and the exponent fields only for Exponent tokens.
        /// </summary>
        private sealed class NumericToken
        {
            public NumericTokenKind Kind;
            public char Placeholder;
            public string Text;
            public bool ExponentUpperCase;
            public bool ExponentShowsPlus;
            public int ExponentDigits;
        }

        /// <summary>
        /// General comes from a format with no significant character and renders through the
        /// numeric path, like Number.
        /// </summary>
        private enum FormatKind
        {
            General,
            Number,
            Date,
            Text
        }

        /// <summary>
        /// Group and Scale tokens produce no output of their own: Group adds separators to the
        /// digit text, and Scale divides the value by 1000.
        /// </summary>
        private enum NumericTokenKind
        {
            Digit,
            DecimalPoint,
            Group,
            Scale,
            Percent,
            Exponent,
            Literal
        }
    }
}

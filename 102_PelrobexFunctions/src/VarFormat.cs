/*
 * Renders values as text under VBA-style format strings and offers the named helpers FormatNumber,
 * FormatCurrency, FormatPercent, FormatDateTime, WeekdayName and MonthName. Format dispatches the
 * work. It tries the case-insensitive named formats first, where a null result means "not
 * handled". It then sends numbers and numeric strings to the section-based number formatter,
 * DateTime values and date-parsable strings to the token-based date formatter, and everything else
 * to the @/& text formatter. The number path splits the format on unquoted semicolons, picks a
 * section by sign, builds a .NET custom format string from its placeholders and then restores $, %
 * and literal-only sections. Output follows CultureInfo.CurrentCulture except where invariant
 * culture is named, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Pelrobex.Functions
{
    public static class VarFormat
    {
        /// <summary>
        /// Formats an expression as a string according to the specified format.
        ///
        /// Named formats:
        /// - "General Date"  → e.g. 01/01/2024 12:00:00
        /// - "Long Date"     → e.g. Monday, January 01, 2024
        /// - "Short Date"    → e.g. 01/01/2024
        /// - "Long Time"     → e.g. 12:00:00 PM
        /// - "Short Time"    → e.g. 12:00
        /// - "Medium Date"   → e.g. 01-Jan-24
        /// - "Medium Time"   → e.g. 12:00 PM
        /// - "General Number"→ unformatted number
        /// - "Currency"      → e.g. $1,234.57
        /// - "Fixed"         → e.g. 1234.57
        /// - "Standard"      → e.g. 1,234.57 (with group separators)
        /// - "Percent"       → e.g. 123.45%
        /// - "Scientific"    → e.g. 1.23E+03
        /// - "True/False"    → True or False
        /// - "Yes/No"        → Yes or No
        /// - "On/Off"        → On or Off
        ///
        /// Named format strings are case-insensitive, matching VBA behaviour.
        /// </summary>
        public static string Format(object expression, string format, int firstDayOfWeek = 0, int firstWeekOfYear = 0)
        {
            // Null and DBNull give an empty string before the format is looked at. An empty or
            // null format returns the value's plain text, with floating and decimal values written
            // in invariant culture.
            if (expression == null || expression == DBNull.Value) return string.Empty;
            if (string.IsNullOrEmpty(format)) return ConvertToString(expression);

            // Check named formats first (case-insensitive)
            var namedResult = TryFormatNamed(expression, format);
            // TryFormatNamed returns null when the format is not a named one or does not fit this
            // value, such as non-numeric text under "Currency". Such values fall through to the
            // generic paths below, and for that text the result comes from FormatString.
            if (namedResult != null) return namedResult;

            // Numeric check
            if (IsNumeric(expression))
                return FormatNumber(expression, format);

            // Date/DateTime check
            if (expression is DateTime dtVal)
            {
                // A format made only of number placeholders, such as "0.00", formats the date's
                // OLE Automation serial number instead of its calendar parts.
                if (IsNumericFormat(format))
                    return FormatNumber(dtVal.ToOADate(), format);
                return FormatDate(dtVal, format, firstDayOfWeek);
            }
            // Strings that are not numeric but parse as a date under the current culture are
            // treated like DateTime values. This check runs after IsNumeric, so "42" is handled as
            // a number, not a date.
            if (DateTime.TryParse(expression.ToString(), out var parsedDate))
            {
                if (IsNumericFormat(format))
                    return FormatNumber(parsedDate.ToOADate(), format);
                return FormatDate(parsedDate, format, firstDayOfWeek);
            }

            // String format
            return FormatString(expression.ToString(), format);
        }

        /// <summary>
        /// Formats a number.
        /// </summary>
        public static string FormatNumber(object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            // The flags work like this: -1 turns an option on, 0 turns it off, and the -2 default
            // leaves the culture's behaviour.
            if (expression == null || expression == DBNull.Value) return string.Empty;

            // Strings are read with invariant culture here, so "1.5" means one and a half whatever
            // the current culture is.
            double value = System.Convert.ToDouble(expression, System.Globalization.CultureInfo.InvariantCulture);
            // The culture's NumberFormatInfo is cloned into a writable copy, so the changes below
            // affect only this call and not the shared culture object.
            NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            // Negative digit counts, including the -1 default, keep the culture's
            // NumberDecimalDigits.
            if (numDigitsAfterDecimal >= 0)
                numberFormat.NumberDecimalDigits = numDigitsAfterDecimal;

            // Only -1 and 0 can change the group separator, and -1 keeps it when the culture's
            // decimal separator is a comma; any other value keeps the current culture's separator.
            if (groupDigits == -1 && numberFormat.NumberDecimalSeparator != ",")
                numberFormat.NumberGroupSeparator = ",";
            else if (groupDigits == 0)
                numberFormat.NumberGroupSeparator = string.Empty;

            string result;
            // Parentheses replace the minus sign only for negative values with the flag at -1. The
            // absolute value is formatted and wrapped, so -1234.5 with two digits in en-US becomes
            // "(1,234.50)".
            if (value < 0 && useParensForNegativeNumbers == -1)
            {
                numberFormat.NumberNegativePattern = 0;
                result = Math.Abs(value).ToString("N", numberFormat);
                result = "(" + result + ")";
            }
            else
            {
                // The "N" standard format applies the separators and digit count set above. For
                // example, 1234.567 with two digits and groupDigits 0 gives "1234.57".
                result = value.ToString("N", numberFormat);
            }

            // Dropping the leading zero only affects results that begin with "0.", so 0.5 with two
            // digits gives ".50".
            if (includeLeadingDigit == 0 && result.StartsWith("0."))
                result = result.Substring(1);

            return result;
        }

        /// <summary>
        /// Formats a DateTime using a named format.
        /// 0 = General Date, 1 = Long Date, 2 = Short Date, 3 = Long Time, 4 = Short Time
        /// </summary>
        public static string FormatDateTime(object expression, int namedFormat = 0)
        {
            if (expression == null || expression == DBNull.Value) return string.Empty;

            DateTime dt;
            // A number is read as a date serial. Anything else that is not a DateTime and does not
            // parse as one yields an empty string rather than an exception.
            if (expression is DateTime dtVal)
                dt = dtVal;
            else if (IsNumeric(expression))
                dt = DateTime.FromOADate(System.Convert.ToDouble(expression, expression is string ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture));
            else if (!DateTime.TryParse(expression.ToString(), out dt))
                return string.Empty;

            // Values 0 to 4 pick the current culture's general, long date, short date, long time
            // and short time patterns. Any other number falls back to the general pattern.
            switch (namedFormat)
            {
                case 0: return dt.ToString("G");
                case 1: return dt.ToString("D");
                case 2: return dt.ToString("d");
                case 3: return dt.ToString("T");
                case 4: return dt.ToString("t");
                default: return dt.ToString("G");
            }
        }

        /// <summary>
        /// Formats a number as currency.
        /// </summary>
        public static string FormatCurrency(object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            // Only the digit count, the group separator and negative parentheses can be adjusted.
            // Strings are read in invariant culture, as in FormatNumber.
            if (expression == null || expression == DBNull.Value) return string.Empty;

            double value = System.Convert.ToDouble(expression, System.Globalization.CultureInfo.InvariantCulture);
            NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (numDigitsAfterDecimal >= 0)
                numberFormat.CurrencyDecimalDigits = numDigitsAfterDecimal;

            // A groupDigits of 0 removes the currency group separator; -1 and -2 both keep the
            // culture's separator.
            if (groupDigits == 0)
                numberFormat.CurrencyGroupSeparator = string.Empty;

            // Currency negative pattern 0 puts the symbol and amount inside parentheses, e.g.
            // "($1,234.50)" in en-US. Without -1, the culture's own negative pattern is used.
            if (useParensForNegativeNumbers == -1)
            {
                numberFormat.CurrencyNegativePattern = 0;
            }

            return value.ToString("C", numberFormat);
        }

        /// <summary>
        /// Formats a number as a percentage.
        /// </summary>
        public static string FormatPercent(object expression,
            int numDigitsAfterDecimal = -1,
            int includeLeadingDigit = -2,
            int useParensForNegativeNumbers = -2,
            int groupDigits = -2)
        {
            if (expression == null || expression == DBNull.Value) return string.Empty;

            double value = System.Convert.ToDouble(expression, System.Globalization.CultureInfo.InvariantCulture);
            NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (numDigitsAfterDecimal >= 0)
                numberFormat.PercentDecimalDigits = numDigitsAfterDecimal;

            if (groupDigits == 0)
                numberFormat.PercentGroupSeparator = string.Empty;

            // The "P" format multiplies by 100 and applies the culture's percent pattern, so
            // 0.12345 with two digits gives 12.35 with the percent sign placed as the culture
            // dictates.
            return value.ToString("P", numberFormat);
        }

        /// <summary>
        /// Returns the name of the weekday for a given weekday number (1–7).
        /// </summary>
        public static string WeekdayName(int weekday, bool abbreviate = false, int firstDayOfWeek = 0)
        {
            if (weekday < 1 || weekday > 7)
                throw new ArgumentException("Weekday must be between 1 and 7.");
            if (firstDayOfWeek < 0 || firstDayOfWeek > 7)
                throw new ArgumentException("First day of week must be between 0 and 7.");

            // Map weekday number (1–7) to DayOfWeek
            System.DayOfWeek systemFirst = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            // A firstDayOfWeek of 0 starts the week on the culture's first day. Values 1 to 7
            // start it on Sunday to Saturday, because subtracting one gives the DayOfWeek value.
            int baseOffset = (firstDayOfWeek == 0) ? (int)systemFirst : (firstDayOfWeek - 1);
            // The weekday counts from that start and wraps modulo 7. With firstDayOfWeek 2
            // (Monday), weekday 1 is Monday and weekday 7 is (6 + 1) % 7 = 0, Sunday.
            System.DayOfWeek dayOfWeek = (System.DayOfWeek)((weekday - 1 + baseOffset) % 7);

            return abbreviate
                ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(dayOfWeek)
                : System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dayOfWeek);
        }

        /// <summary>
        /// Returns the name of the month for a given month number (1–12).
        /// </summary>
        public static string MonthName(int month, bool abbreviate = false)
        {
            if (month < 1 || month > 12)
                throw new ArgumentException("Month must be between 1 and 12.");

            // Names and abbreviations come from the current culture's DateTimeFormat, so 3 gives
            // that culture's name for the third month.
            return abbreviate
                ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(month)
                : System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        // --- Private helpers ---

        private static string TryFormatNamed(object expression, string format)
        {
            // Lowering with the invariant culture makes the match case-insensitive and free of
            // culture-specific casing rules. A null return tells Format that the format is not
            // named or does not apply to this value.
            string lower = format.ToLowerInvariant();
            switch (lower)
            {
                // FormatDateTime returns an empty string for values it cannot read as dates.
                // NullIfEmpty turns that into null, so such values go on to the generic paths
                // instead.
                case "general date": return NullIfEmpty(FormatDateTime(expression, 0));
                case "long date": return NullIfEmpty(FormatDateTime(expression, 1));
                case "short date": return NullIfEmpty(FormatDateTime(expression, 2));
                case "long time": return NullIfEmpty(FormatDateTime(expression, 3));
                case "short time": return NullIfEmpty(FormatDateTime(expression, 4));
                case "medium date":
                    // Only DateTime values and strings that parse as dates are accepted. The fixed
                    // pattern still takes its month abbreviation from the current culture.
                    if (expression is DateTime mdVal) return mdVal.ToString("dd-MMM-yy");
                    if (DateTime.TryParse(expression?.ToString(), out var mdParsed)) return mdParsed.ToString("dd-MMM-yy");
                    return null;
                case "medium time":
                    // "hh:mm tt" gives a zero-padded 12-hour clock, so 14:05 becomes "02:05 PM" in
                    // en-US.
                    if (expression is DateTime mtVal) return mtVal.ToString("hh:mm tt");
                    if (DateTime.TryParse(expression?.ToString(), out var mtParsed)) return mtParsed.ToString("hh:mm tt");
                    return null;
                case "general number":
                    // General Number accepts any value and writes it unformatted, with floating
                    // and decimal types in invariant culture.
                    return ConvertToString(expression);
                // The numeric named formats reject only non-numeric strings; values of other types
                // go straight to the helpers and their numeric conversion.
                case "currency": return IsNonNumericText(expression) ? null : FormatCurrency(expression);
                // Fixed uses two decimals and no grouping, so 1234.567 gives "1234.57". Its 0 for
                // parentheses keeps the culture's usual negative form.
                case "fixed": return IsNonNumericText(expression) ? null : FormatNumber(expression, 2, -1, 0, 0);
                // Standard passes -1, which uses "," as the group separator unless the culture's
                // decimal separator is a comma.
                case "standard": return IsNonNumericText(expression) ? null : FormatNumber(expression, 2, -1, 0, -1);
                // Percent multiplies by 100 through the "P" format and keeps two decimals.
                case "percent": return IsNonNumericText(expression) ? null : FormatPercent(expression, 2);
                case "scientific":
                    // Scientific writes with invariant culture, so 1234.5 gives "1.23E+03"
                    // regardless of the current culture.
                    if (IsNumeric(expression))
                        return System.Convert.ToDouble(expression, CultureInfo.InvariantCulture).ToString("0.00E+00", CultureInfo.InvariantCulture);
                    return null;
                // The three boolean formats accept any value and never return null; anything
                // ConvertToBoolean cannot read counts as false.
                case "true/false": return ConvertToBoolean(expression) ? "True" : "False";
                case "yes/no": return ConvertToBoolean(expression) ? "Yes" : "No";
                case "on/off": return ConvertToBoolean(expression) ? "On" : "Off";
                default: return null;
            }
        }

        /// <summary>
        /// Handles numeric format strings like "#,##0.00", "0.0#E+0", "(#,##0.00);($#,##0.00)", etc.
        /// </summary>
        private static string FormatNumber(object expression, string format)
        {
            // IsNumeric judged strings with current-culture parsing, so strings are converted with
            // the current culture too; other values use invariant culture.
            double value = System.Convert.ToDouble(expression, expression is string ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
            // More than one section means semicolon-separated parts for positive, negative and
            // zero values, chosen by the value's sign.
            string[] sections = SplitFormatSections(format);
            if (sections.Length > 1)
                return FormatNumberMultiSection(value, sections);

            // A single section formats every value, and negative values keep the minus sign
            // produced by .NET.
            return FormatNumberSingleSection(value, format);
        }

        /// <summary>
        /// Splits a format string on unquoted semicolons.
        /// </summary>
        private static string[] SplitFormatSections(string format)
        {
            var sections = new System.Collections.Generic.List<string>();
            var current = new System.Text.StringBuilder();
            // inQuote tracks double-quoted literal text and inEscape the character after a
            // backslash; a semicolon in either stays as text. Quote marks and backslashes are kept
            // in the section, so later stages still see the literals.
            bool inEscape = false;
            bool inQuote = false;
            foreach (char ch in format)
            {
                if (ch == '"' && !inEscape) { inQuote = !inQuote; current.Append(ch); continue; }
                if (ch == '\\' && !inQuote) { inEscape = true; current.Append(ch); continue; }
                // For example, 0;"a;b" splits into 0 and "a;b", because the second semicolon is
                // inside quotes.
                if (ch == ';' && !inQuote && !inEscape) { sections.Add(current.ToString()); current.Clear(); continue; }
                if (inEscape) inEscape = false;
                current.Append(ch);
            }
            // The last section is added even when it is empty, so a trailing semicolon yields an
            // empty final section and the result has at least one entry.
            sections.Add(current.ToString());
            return sections.ToArray();
        }

        /// <summary>
        /// Formats a value using the positive/negative/zero/null sections of a VBA format string.
        /// </summary>
        private static string FormatNumberMultiSection(double value, string[] sections)
        {
            string selected;
            bool useParens = false;

            // With two sections, zero and positive values share the first; only negative values
            // use the second.
            if (sections.Length == 2)
            {
                // A negative section containing both parentheses is formatted from the absolute
                // value, so no minus sign appears inside the brackets.
                if (value < 0) { selected = sections[1]; useParens = selected.Contains("(") && selected.Contains(")"); }
                else selected = sections[0];
            }
            else if (sections.Length == 3)
            {
                // Three sections map positive, negative and zero values to sections 0, 1 and 2.
                if (value > 0) selected = sections[0];
                else if (value < 0) { selected = sections[1]; useParens = selected.Contains("(") && selected.Contains(")"); }
                else selected = sections[2];
            }
            else if (sections.Length >= 4)
            {
                // A fourth section is split off but not chosen here, because a double value is
                // never null; selection follows the three-section case.
                if (value > 0) selected = sections[0];
                else if (value < 0) { selected = sections[1]; useParens = selected.Contains("(") && selected.Contains(")"); }
                else selected = sections[2];
            }
            else
            {
                selected = sections[0];
            }

            // An empty chosen section falls back to the first. For example, "0.00;;\N\i\l" formats
            // -1 with "0.00" as "-1.00".
            if (string.IsNullOrWhiteSpace(selected))
                selected = sections[0];

            double absVal = useParens ? Math.Abs(value) : value;
            // hasParens checks the chosen section whatever the sign, so a positive section written
            // with brackets is wrapped too.
            bool hasParens = selected.Contains("(") && selected.Contains(")");
            string result = FormatNumberSingleSection(absVal, selected);
            // Wrapping first strips any brackets the formatter copied into the result.
            // "#,##0.00;(#,##0.00)" with -1234.5 formats 1234.5 as "1,234.50" and returns
            // "(1,234.50)" in en-US.
            if (hasParens && !result.StartsWith("("))
                result = "(" + result.Replace("(", "").Replace(")", "") + ")";
            return result;
        }

        /// <summary>
        /// Formats a value against a single section format string using VBA token rules.
        /// </summary>
        private static string FormatNumberSingleSection(double value, string format)
        {
            // Detect literals (quoted strings) and count digit placeholders
            bool inQuote = false;
            bool hasDecimal = false;
            int intDigits = 0;
            int decDigits = 0;
            // Any comma in the section, even inside quotes, turns on thousands grouping.
            bool useThousands = format.Contains(",");
            // An "e" or "E" outside quoted text switches the section to scientific output.
            bool isScientific = false;

            // Check for percent multiplier
            bool isPercent = format.Contains("%");
            // A % anywhere in the section scales the value by 100 first. For example, 0.256 with
            // "0.0%" becomes 25.6 and ends as "25.6%".
            if (isPercent) value *= 100;

            // Only characters outside double quotes are counted. The first '.' switches counting
            // from integer to decimal placeholders, and later dots are skipped.
            foreach (char ch in format)
            {
                if (ch == '"') { inQuote = !inQuote; continue; }
                if (inQuote) continue;
                if (ch == 'e' || ch == 'E') isScientific = true;
                if (ch == '.') { hasDecimal = true; continue; }
                if (ch == '0' || ch == '#')
                {
                    if (hasDecimal) decDigits++;
                    else intDigits++;
                }
            }

            string netFormat;
            if (isScientific)
            {
                netFormat = BuildScientificFormat(format);
            }
            else
            {
                netFormat = BuildNumberFormat(format, intDigits, decDigits, useThousands);
            }

            string result;
            // If .NET rejects the built pattern, the value's default current-culture text is used
            // instead of letting the error escape.
            try
            {
                // The built pattern uses .NET custom specifiers, so the current culture supplies
                // the decimal and group separator characters.
                result = value.ToString(netFormat, CultureInfo.CurrentCulture);
            }
            catch
            {
                result = value.ToString(CultureInfo.CurrentCulture);
            }

            // Handle literal prefix/suffix (e.g., "$" in "$#,##0.00")
            if (format.Contains("$") && !result.Contains("$"))
                result = "$" + result;
            // Neither built pattern contains $ or %, so both are restored at fixed places: $ in
            // front and % at the end, wherever they stood in the section.
            if (isPercent && !result.Contains("%"))
                result += "%";

            // A section with no placeholders replaces the number with its literal text entirely;
            // see InsertLiterals.
            return InsertLiterals(result, format);
        }

        /// <summary>
        /// Converts VBA number format tokens to .NET format string.
        /// </summary>
        private static string BuildNumberFormat(string vbaFormat, int intDigits, int decDigits, bool useThousands)
        {
            var sb = new System.Text.StringBuilder();

            // Split into integer part and decimal part
            string intPart = vbaFormat;
            // Only the first '.' splits the format. The integer part is everything before it,
            // literals included, and is filtered down to placeholders below.
            int decPos = vbaFormat.IndexOf('.');
            if (decPos >= 0)
            {
                intPart = vbaFormat.Substring(0, decPos);
            }

            // Integer part
            if (useThousands)
            {
                // VBA has one comma per group — ignore consecutive commas
                int zeroCount = intPart.Replace(",", "").Count(c => c == '0');
                // With grouping, only counts matter: an optional "#", one comma and the zeros, at
                // least one. "#,##0" has three hashes and one zero and becomes "#,0", which .NET
                // groups by the culture's group sizes.
                int hashCount = intPart.Replace(",", "").Count(c => c == '#');
                if (hashCount > 0) sb.Append('#');
                if (hashCount > 0 || zeroCount > 0) sb.Append(',');
                for (int i = 0; i < Math.Max(zeroCount, 1); i++) sb.Append('0');
            }
            else
            {
                // Copy digit placeholders
                var stripped = intPart.Replace(",", "");
                // Without grouping, each 0 and # of the integer part is copied in order and other
                // characters are dropped. A part with none becomes "0", so at least one integer
                // digit is shown.
                foreach (char ch in stripped)
                {
                    if (ch == '0' || ch == '#') sb.Append(ch);
                }
                if (sb.Length == 0) sb.Append('0');
            }

            // Decimal part
            if (decDigits > 0)
            {
                // Decimal placeholders come from everything after the first '.', so "0.0#" ends in
                // "0#": one fixed and one optional decimal.
                sb.Append('.');
                if (decPos >= 0 && decPos + 1 < vbaFormat.Length)
                {
                    var decSection = vbaFormat.Substring(decPos + 1);
                    foreach (char ch in decSection)
                    {
                        if (ch == '0' || ch == '#') sb.Append(ch);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts VBA scientific format to .NET format string.
        /// </summary>
        private static string BuildScientificFormat(string vbaFormat)
        {
            // totalSignificant sets how many exponent digits are written below, and it is fixed at
            // two.
            int totalSignificant = 2;
            bool hasUppercase = vbaFormat.Contains("E");
            // E+ or e+ selects the .NET "+" form, which always shows the exponent sign; otherwise
            // "-" shows it only for negative exponents.
            bool hasSign = vbaFormat.Contains("E+") || vbaFormat.Contains("e+");
            int decimals = 0;

            int ePos = vbaFormat.ToLowerInvariant().IndexOf('e');
            if (ePos > 0)
            {
                var mantissa = vbaFormat.Substring(0, ePos);
                int dotPos = mantissa.IndexOf('.');
                // Every character after the mantissa's dot counts as a decimal, whether or not it
                // is a placeholder, so "0.0#E+0" yields two fixed decimals.
                if (dotPos >= 0)
                    decimals = mantissa.Length - dotPos - 1;
            }

            var sb = new StringBuilder();
            // The mantissa always has one integer digit. "0.00E+00" is rebuilt as "0.00E+00" and
            // renders 12345 as "1.23E+04".
            sb.Append("0.");
            for (int i = 0; i < decimals; i++) sb.Append('0');
            sb.Append(hasUppercase ? 'E' : 'e');
            sb.Append(hasSign ? '+' : '-');
            for (int i = 0; i < totalSignificant; i++) sb.Append('0');
            return sb.ToString();
        }

        /// <summary>
        /// Handles date/time format tokens for a single date format section.
        /// </summary>
        private static string FormatDate(DateTime date, string format, int firstDayOfWeek)
        {
            var sb = new System.Text.StringBuilder();
            int pos = 0;
            bool afterHour = false; // tracks whether previous token was h, hh, or clock tokens

            // The format is read left to right one token at a time. Backslash-escaped characters
            // and double-quoted runs are copied as written and clear any hour context.
            while (pos < format.Length)
            {
                char ch = format[pos];

                // Literal escape
                if (ch == '\\' && pos + 1 < format.Length)
                {
                    sb.Append(format[pos + 1]);
                    pos += 2;
                    afterHour = false;
                    continue;
                }
                // A quoted run is copied up to the closing quote; an unterminated one takes the
                // rest of the format.
                if (ch == '"')
                {
                    pos++;
                    while (pos < format.Length && format[pos] != '"') sb.Append(format[pos++]);
                    pos++;
                    afterHour = false;
                    continue;
                }

                // Determine this token's length
                int tokenLen = GetDateTokenLength(format, pos);
                string token = format.Substring(pos, tokenLen);

                // m and mm mean minutes only while an h or hh token is still in effect. The ':'
                // and ' ' tokens and the minute token keep that context, and any other token
                // clears it. Elsewhere, as in "dd/mm/yyyy", they mean the month.
                bool isMinuteToken = afterHour && (token.Equals("m", StringComparison.OrdinalIgnoreCase) || token.Equals("mm", StringComparison.OrdinalIgnoreCase));

                // Check if this format has explicit AM/PM components
                bool hasAMPM = format.IndexOf("AM/PM", StringComparison.OrdinalIgnoreCase) >= 0 ||
                              format.IndexOf("A/P", StringComparison.OrdinalIgnoreCase) >= 0 ||
                              format.IndexOf("AMPM", StringComparison.OrdinalIgnoreCase) >= 0;

                // Any AM/PM, A/P or AMPM in the format, even in escaped or quoted text, switches h
                // and hh to a 12-hour clock for the whole format.
                string replaced = FormatDateToken(date, token, firstDayOfWeek, isMinuteToken, hasAMPM);
                sb.Append(replaced);

                // Track if this was an hour token for ambiguity resolution
                string tokenLower = token.ToLowerInvariant();
                // Example: "h:mm AM/PM" at 14:05 gives "2" for h, the culture's time separator for
                // ':', "05" for mm as minutes, then " " and "PM".
                if (tokenLower == "h" || tokenLower == "hh")
                {
                    afterHour = true;
                }
                // Reset after non-hour/non-m tokens and separators
                else if (tokenLower != ":" && tokenLower != " " && !(isMinuteToken && (tokenLower == "m" || tokenLower == "mm")))
                {
                    afterHour = false;
                }
                pos += tokenLen;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Determines the length of the longest matching date/time token starting at the given position.
        /// Checks longer tokens first to avoid partial matches (e.g., "yyyy" before "yyy" before "yy" before "y").
        /// </summary>
        private static int GetDateTokenLength(string format, int start)
        {
            if (start >= format.Length) return 0;

            // Check multi-character tokens first (longest first)
            if (start + 5 <= format.Length && format.Substring(start, 5).Equals("AM/PM", StringComparison.OrdinalIgnoreCase))
                return 5;
            // The three AM/PM spellings are compared ignoring case and tested longest first. The
            // original casing is kept in the token for FormatDateToken.
            if (start + 4 <= format.Length && format.Substring(start, 4).Equals("AMPM", StringComparison.OrdinalIgnoreCase))
                return 4;
            if (start + 3 <= format.Length && format.Substring(start, 3).Equals("A/P", StringComparison.OrdinalIgnoreCase))
                return 3;

            // For single-character tokens (d, m, y, h, n, s, w, q, etc.),
            // combine consecutive identical characters
            char ch = char.ToLowerInvariant(format[start]);
            // Any other token is a run of the same character, compared ignoring case. So "Dd" is
            // one two-character token, and "::" or "--" also form single tokens.
            int len = 1;
            while (start + len < format.Length && char.ToLowerInvariant(format[start + len]) == ch)
                len++;
            return len;
        }

        /// <summary>
        /// Returns the formatted value for a single date/time token.
        /// </summary>
        private static string FormatDateToken(DateTime date, string token, int firstDayOfWeek, bool isMinuteContext = false, bool hasAMPM = false)
        {
            // Matching uses the lower-cased token, so "MM" and "mm" are the same; only the AM/PM
            // cases look at the original casing. Named date and time parts use the current
            // culture.
            switch (token.ToLowerInvariant())
            {
                case "dddddd": return date.ToString("D");
                case "ddddd": return date.ToString("d");
                case "dddd": return date.ToString("dddd");
                case "ddd": return date.ToString("ddd");
                case "dd": return date.Day.ToString("00");
                case "d": return date.Day.ToString();
                case "mmmm": return date.ToString("MMMM");
                case "mmm": return date.ToString("MMM");
                case "mm": return isMinuteContext ? date.Minute.ToString("00") : date.Month.ToString("00");
                case "m": return isMinuteContext ? date.Minute.ToString() : date.Month.ToString();
                case "yyyy": return date.ToString("yyyy");
                // Three y's give the day of year zero-padded to three digits, and one y gives it
                // unpadded: day 45 gives "045" and "45".
                case "yyy": return date.DayOfYear.ToString("000");
                case "yy": return date.ToString("yy");
                case "y": return date.DayOfYear.ToString();
                // With an AM/PM token in the format, hours run from 1 to 12: hour 0 gives 12 and
                // hour 13 gives 1. Otherwise hours run from 0 to 23.
                case "hh": return hasAMPM ? (date.Hour % 12 == 0 ? 12 : date.Hour % 12).ToString("00") : date.Hour.ToString("00");
                case "h": return hasAMPM ? (date.Hour % 12 == 0 ? 12 : date.Hour % 12).ToString() : date.Hour.ToString();
                case "nn": return date.Minute.ToString("00");
                case "n": return date.Minute.ToString();
                case "ss": return date.Second.ToString("00");
                case "s": return date.Second.ToString();
                // ww and w use firstDayOfWeek; GetWeekOfYear and GetDayOfWeek each treat 0 in
                // their own way.
                case "ww": return GetWeekOfYear(date, firstDayOfWeek).ToString();
                case "w": return GetDayOfWeek(date, firstDayOfWeek).ToString();
                case "am/pm":
                    // Exactly "AM/PM" gives uppercase, and any other casing, such as "am/pm" or
                    // "Am/Pm", gives lowercase. A/P and AMPM follow the same rule.
                    return token.Equals("AM/PM", StringComparison.Ordinal)
                        ? (date.Hour < 12 ? "AM" : "PM")
                        : (date.Hour < 12 ? "am" : "pm");
                case "a/p":
                    return token.Equals("A/P", StringComparison.Ordinal)
                        ? (date.Hour < 12 ? "A" : "P")
                        : (date.Hour < 12 ? "a" : "p");
                case "ampm":
                    return token.Equals("AMPM", StringComparison.Ordinal)
                        ? (date.Hour < 12 ? "AM" : "PM")
                        : (date.Hour < 12 ? "am" : "pm");
                // The quarter comes from the month: month 5 gives (5 - 1) / 3 + 1 = 2.
                case "q": return ((date.Month - 1) / 3 + 1).ToString();
                // ':' and '/' become the current culture's time and date separators rather than
                // fixed characters.
                case ":": return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                case "/": return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
                case " ": return " ";
                case "ttttt": return date.ToString("T");
                // c combines the culture's short date and long time. The date is left out when it
                // equals DateTime.MinValue's date, and only the short date is shown when the time
                // is exactly midnight.
                case "c":
                    bool hasTime = (date.TimeOfDay.TotalSeconds > 0);
                    if (date.Date != DateTime.MinValue.Date && hasTime)
                        return date.ToString("d") + " " + date.ToString("T");
                    else if (hasTime)
                        return date.ToString("T");
                    else
                        return date.ToString("d");
                // Unknown tokens, such as punctuation runs or seven d's, are copied unchanged.
                default:
                    return token;
            }
        }

        /// <summary>
        /// Returns 1 to 7, counted from the chosen first day. Here 0 and 1 both mean Sunday without
        /// consulting the culture, and 2 to 7 mean Monday to Saturday. With firstDayOfWeek 2,
        /// Sunday gives (0 - 1 + 7) % 7 + 1 = 7 and Monday gives 1.
        /// </summary>
        private static int GetDayOfWeek(DateTime date, int firstDayOfWeek)
        {
            System.DayOfWeek dayOfWeek = date.DayOfWeek;
            int sundayBased = (int)dayOfWeek + 1;
            if (firstDayOfWeek == 0 || firstDayOfWeek == 1) return sundayBased;
            int offset = firstDayOfWeek - 1;
            return ((int)dayOfWeek - offset + 7) % 7 + 1;
        }

        /// <summary>
        /// Takes the week number from the current culture's calendar using
        /// CalendarWeekRule.FirstDay, so week 1 contains the first day of the year. A
        /// firstDayOfWeek of 0 uses the culture's first weekday, and 1 to 7 mean Sunday to
        /// Saturday.
        /// </summary>
        private static int GetWeekOfYear(DateTime date, int firstDayOfWeek)
        {
            System.Globalization.Calendar cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;
            System.DayOfWeek vbFirstDay = (firstDayOfWeek == 0)
                ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek
                : (System.DayOfWeek)(firstDayOfWeek - 1);
            return cal.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstDay, vbFirstDay);
        }

        /// <summary>
        /// Handles string format tokens: @, &amp;, &gt;, &lt;, !
        /// </summary>
        private static string FormatString(string value, string format)
        {
            char ApplyCase(char c, bool toUpper, bool toLower)
            {
                if (toUpper) return char.ToUpper(c);
                if (toLower) return char.ToLower(c);
                return c;
            }

            var sb = new System.Text.StringBuilder();
            bool lower = false;
            bool upper = false;
            bool leftAlign = true;

            // Scan for case/alignment modifiers
            foreach (char ch in format)
            {
                // Modifiers apply to the whole value wherever they appear: the last of > and <
                // wins, and ! switches placeholder filling to take the value's tail.
                if (ch == '>') { upper = true; lower = false; }
                else if (ch == '<') { lower = true; upper = false; }
                else if (ch == '!') { leftAlign = false; }
            }

            // Remove modifiers from format for pattern scanning
            format = format.Replace(">", "").Replace("<", "").Replace("!", "");

            // Handle pass-through when no @ or & in format
            if (!format.Contains("@") && !format.Contains("&"))
            {
                // Without @ or & placeholders, other format text is ignored and only the case
                // change applies, so "abc" under ">" gives "ABC".
                if (upper) return value.ToUpper();
                if (lower) return value.ToLower();
                return value;
            }

            // Count tokens for right-alignment skip
            int tokenCount = 0;
            foreach (char ch in format)
            {
                if (ch == '@' || ch == '&') tokenCount++;
            }
            // With !, the last tokenCount characters fill the placeholders and earlier ones are
            // dropped, so "abcdef" with "!@@@" gives "def". Without !, input is taken from the
            // start and leftovers are appended, so "@@@" gives "abcdef".
            int inputPos = leftAlign ? 0 : Math.Max(0, value.Length - tokenCount);

            // Placeholders and literals are written in format order, and literals are copied as
            // they are, so "ab" with "@-@" gives "a-b".
            foreach (char ch in format)
            {
                // Once input runs out, & still uses up a position but writes nothing, so "ab" with
                // "&&&&" stays "ab".
                if (ch == '&')
                {
                    // Optional: character or nothing
                    if (inputPos < value.Length && inputPos >= 0)
                    {
                        char c = value[inputPos++];
                        sb.Append(ApplyCase(c, upper, lower));
                    }
                    else
                    {
                        inputPos++;
                    }
                }
                else if (ch == '@')
                {
                    // Required: character or space
                    if (inputPos < value.Length && inputPos >= 0)
                    {
                        char c = value[inputPos++];
                        sb.Append(ApplyCase(c, upper, lower));
                    }
                    else
                    {
                        // Once input runs out, @ writes a space, so "ab" with "@@@@" becomes "ab"
                        // followed by two spaces.
                        sb.Append(' ');
                        inputPos++;
                    }
                }
                else
                {
                    // Literal character — insert directly
                    sb.Append(ch);
                }
            }

            // Consume remaining input
            while (inputPos < value.Length)
            {
                // Characters left after the last placeholder are appended with the case change
                // applied.
                char c = value[inputPos++];
                sb.Append(ApplyCase(c, upper, lower));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns only the literal part of the format when it has no digit placeholders;
        /// otherwise returns the formatted string unchanged.
        /// </summary>
        private static string InsertLiterals(string formatted, string format)
        {
            // This handles sections such as the zero part of "0.00;-0.00;\N\i\l". That section has
            // no placeholders, so a zero value returns "Nil" instead of a number.
            if (IsAllLiterals(format))
            {
                return ExtractLiterals(format);
            }
            return formatted;
        }

        /// <summary>
        /// Returns true if the format string contains only escape sequences and no digit placeholders.
        /// </summary>
        private static bool IsAllLiterals(string format)
        {
            // Only a backslash hides the next character. Quoted text is not recognised, so a '0'
            // or '.' inside quotes still counts as a placeholder.
            bool inEscape = false;
            bool hasDigit = false;
            foreach (char ch in format)
            {
                if (ch == '\\') { inEscape = true; continue; }
                if (inEscape) { inEscape = false; continue; }
                if (ch == '0' || ch == '#' || ch == '.' || ch == ',' || ch == '%')
                { hasDigit = true; break; }
            }
            return !hasDigit;
        }

        /// <summary>
        /// Extracts only the literal parts of a format string, ignoring number placeholders.
        /// </summary>
        private static string ExtractLiterals(string format)
        {
            var sb = new System.Text.StringBuilder();
            bool inEscape = false;
            foreach (char ch in format)
            {
                if (ch == '\\') { inEscape = true; continue; }  // escape: next char is literal
                if (inEscape) { sb.Append(ch); inEscape = false; continue; }
                // Placeholder characters and ';' are dropped and everything else is kept, quote
                // marks included. A character after a backslash is kept whatever it is.
                if (ch != '0' && ch != '#' && ch != '.' && ch != ',' && ch != '%' && ch != ';')
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks if a value is numeric.
        /// </summary>
        private static bool IsNumeric(object value)
        {
            if (value == null) return false;
            // The TypeCode range from SByte to Decimal covers the integer, floating and decimal
            // types but excludes Boolean, Char and DateTime. A string counts when double.TryParse
            // accepts it under the current culture.
            var typeCode = Type.GetTypeCode(value.GetType());
            return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal
                || typeCode == TypeCode.String && double.TryParse((string)value, out _);
        }

        /// <summary>
        /// Converts a value to boolean using VBA rules (non-zero = True).
        /// </summary>
        private static bool ConvertToBoolean(object value)
        {
            if (value is bool b) return b;
            // Bool, numeric types and string are checked; any other type reads as false.
            if (value is int i) return i != 0;
            if (value is double d) return d != 0;
            // Other numeric types are converted to double and compared with zero, so 0.0m gives
            // false and 2L gives true.
            if (!(value is string) && IsNumeric(value)) return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            if (value is string s)
            {
                // Strings try "True"/"False" first, ignoring case, then a current-culture number,
                // so "0" is false and "-1" is true; other text gives false.
                if (bool.TryParse(s, out var result)) return result;
                if (double.TryParse(s, out var dbl)) return dbl != 0;
            }
            return false;
        }

        /// <summary>
        /// Turns an empty result into null, which TryFormatNamed passes back to Format as "not
        /// handled".
        /// </summary>
        private static string NullIfEmpty(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// Only strings can be rejected here; values of any other type are not treated as
        /// non-numeric text.
        /// </summary>
        private static bool IsNonNumericText(object expression)
        {
            return expression is string && !IsNumeric(expression);
        }

        /// <summary>
        /// Converts a value to a string representation.
        /// </summary>
        private static string ConvertToString(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            // Floating and decimal values use invariant culture, so the decimal separator is '.'
            // everywhere and 1.5 gives "1.5". Other types use their own ToString.
            if (value is double dbl) return dbl.ToString(CultureInfo.InvariantCulture);
            if (value is float flt) return flt.ToString(CultureInfo.InvariantCulture);
            if (value is decimal dec) return dec.ToString(CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>
        /// Checks if a format string holds number placeholders and no date/time tokens.
        /// </summary>
        private static bool IsNumericFormat(string format)
        {
            if (string.IsNullOrEmpty(format)) return false;
            // A date-token letter anywhere, in any case, makes this false, so "0.00 h" is not
            // numeric. Otherwise at least one of 0 # . , % must appear: "0.00" and "#,##0"
            // qualify, "dd.mm" does not.
            string lower = format.ToLowerInvariant();
            // If it contains number placeholders but no date tokens, treat as numeric
            if (lower.Contains("d") || lower.Contains("m") || lower.Contains("y") ||
                lower.Contains("h") || lower.Contains("s") || lower.Contains("n") ||
                lower.Contains("q") || lower.Contains("w") || lower.Contains("am/pm") ||
                lower.Contains("a/p"))
                return false;
            return format.IndexOfAny(new[] { '0', '#', '.', ',', '%' }) >= 0;
        }
    }
}

using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils
{
    /// <summary>
    /// String helpers: ends of strings, counting, Base64 and %n token replacement.
    /// </summary>
    public static class StringUtils
    {
        private const char TOKEN_MARKER = '%';
        private static readonly Regex _tokenPattern = new Regex("%([0-9]+)", RegexOptions.Compiled);

        /// <summary>The first <paramref name="length"/> characters, or the whole string when shorter.</summary>
        public static string Left(this string value, int length)
        {
            if (value == null) return null;
            return value.Length <= length ? value : value.Substring(0, Math.Max(0, length));
        }

        /// <summary>The last <paramref name="length"/> characters, or the whole string when shorter.</summary>
        public static string Right(this string value, int length)
        {
            if (value == null) return null;
            return value.Length <= length ? value : value.Substring(value.Length - Math.Max(0, length));
        }

        /// <summary>How many times <paramref name="find"/> occurs, without overlaps.</summary>
        public static int CountChars(this string value, string find)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(find)) return 0;

            int count = 0;
            for (int index = value.IndexOf(find, StringComparison.Ordinal); index >= 0;
                 index = value.IndexOf(find, index + find.Length, StringComparison.Ordinal))
            {
                count++;
            }
            return count;
        }

        /// <summary>The string without its last <paramref name="fromEnd"/> characters.</summary>
        public static string SubstringFromEnd(this string value, int fromEnd)
        {
            return value.Substring(0, value.Length - fromEnd);
        }

        /// <summary>The <paramref name="length"/> characters that end <paramref name="fromEnd"/> characters before the end.</summary>
        public static string SubstringFromEnd(this string value, int fromEnd, int length)
        {
            return value.Substring(value.Length - fromEnd - length, length);
        }

        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText ?? string.Empty));
        }

        public static string Base64Decode(string encoded)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(encoded ?? string.Empty));
        }

        /// <summary>True when any character is outside the 8-bit range, so an ANSI string cannot carry it.</summary>
        public static bool HasUnicodeCharacter(string value)
        {
            if (value == null) return false;
            foreach (char character in value)
            {
                if (character > 255) return true;
            }
            return false;
        }

        /// <summary>Replaces every line break (CRLF, CR or LF) by <paramref name="replacement"/>.</summary>
        public static string NormalizeCarriageReturn(string value, string replacement)
        {
            if (value == null) return null;
            return value.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", replacement);
        }

        /// <summary>Replaces %1, %2... by the matching values; a token with no value stays as it is.</summary>
        public static string ReplaceTokens(string text, object[] values)
        {
            return ReplaceTokens(text, values, false);
        }

        /// <summary>
        /// Replaces %1, %2... by the matching values. With <paramref name="strict"/>, a token with no
        /// value throws ReplaceTokenFormatException.
        /// </summary>
        public static string ReplaceTokens(string text, object[] values, bool strict)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf(TOKEN_MARKER) < 0) return text;

            return _tokenPattern.Replace(text, match =>
            {
                int number = int.Parse(match.Groups[1].Value);
                if (values != null && number >= 1 && number <= values.Length)
                    return Convert.ToString(values[number - 1]);

                if (strict)
                    throw new ReplaceTokenFormatException(string.Format(UtilsRsrc.REPLACE_TOKEN_NO_VALUE, match.Value, values == null ? 0 : values.Length));

                return match.Value;
            });
        }
    }
}

/*
 * Converts bytes to and from the URL-safe base64 alphabet without padding. It rewrites the output
 * of the framework's standard base64 methods, and their input on the way back. TryDecode wraps
 * Decode and turns its format errors into a false result.
 */
using System;

namespace Pelrobex.Utils.Secrets.Envelope
{
    /// <summary>
    /// URL-safe base64 without padding: '-' and '_' in place of '+' and '/', and no '='.
    /// </summary>
    public static class Base64Url
    {
        public static string Encode(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // The padding is trimmed first, then the two characters are swapped, so the result has
            // only URL-safe characters.
            return Convert.ToBase64String(value).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static byte[] Decode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            string text = value.Replace('-', '+').Replace('_', '/');
            // The padding is restored from the length. For example, one byte encodes to 2
            // characters and needs "==", and two bytes encode to 3 characters and need "=". No
            // byte count encodes to a remainder of 1.
            switch (text.Length % 4)
            {
                case 2:
                    text += "==";
                    break;
                case 3:
                    text += "=";
                    break;
                case 1:
                    throw new FormatException("Invalid base64url length.");
            }
            return Convert.FromBase64String(text);
        }

        public static bool TryDecode(string value, out byte[] decoded)
        {
            decoded = null;
            if (value == null)
            {
                return false;
            }
            try
            {
                decoded = Decode(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}

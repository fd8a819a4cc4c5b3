/*
 * Turns a hash, a UID validity and a UID into the text token documented on the class and back,
 * enforcing its rules. The constructor is the single check: Format builds through it, while Parse
 * and TryParse split the text, test each part and then construct. ToString and the constructor's
 * error message share Compose, so a rejected value is reported in token form.
 */
using System;
using System.Globalization;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// The opaque position between runs.
    ///
    /// Three colon-separated parts, for example "abc123:1712328000:98765":
    ///   &lt;transformHash&gt; ':' &lt;uidValidity&gt; ':' &lt;uid&gt;
    ///
    /// * transformHash - 1 to 20 characters, each an ASCII letter ('A'-'Z', 'a'-'z') or a
    ///   decimal digit ('0'-'9').
    ///
    /// * uidValidity and uid - positive, no more than 4294967295, digits only.
    /// </summary>
    public class ReadStateToken
    {
        /// <summary>
        /// IsHash admits only letters and digits, so a hash never holds this character and Split
        /// yields the intended parts.
        /// </summary>
        public const char SEPARATOR = ':';

        private const int PART_COUNT = 3;
        private const int MAX_HASH_LENGTH = 20;
        /// <summary>
        /// The largest unsigned 32-bit value, which is the range of IMAP UIDs and UID validity
        /// values.
        /// </summary>
        private const long MAX_UID = 4294967295;
        /// <summary>
        /// Index 1 appears twice so that both separators come from SEPARATOR.
        /// </summary>
        private const string TOKEN_FORMAT = "{0}{1}{2}{1}{3}";

        public ReadStateToken(string transformHash, long uidValidity, long uid)
        {
            // Compose is used here because the properties are not yet set when this throws.
            if (!IsHash(transformHash) || !IsUid(uidValidity) || !IsUid(uid))
                throw new FormatException(string.Format(MailRsrc.READ_STATE_TOKEN_ILL_FORMED, Compose(transformHash, uidValidity, uid)));
            TransformHash = transformHash;
            UidValidity = uidValidity;
            Uid = uid;
        }

        public string TransformHash { get; private set; }

        public long UidValidity { get; private set; }

        public long Uid { get; private set; }

        public static string Format(string transformHash, long uidValidity, long uid)
        {
            return new ReadStateToken(transformHash, uidValidity, uid).ToString();
        }

        public static ReadStateToken Parse(string token)
        {
            ReadStateToken parsed;
            if (!TryParse(token, out parsed))
                throw new FormatException(string.Format(MailRsrc.READ_STATE_TOKEN_ILL_FORMED, token));
            return parsed;
        }

        public static bool TryParse(string token, out ReadStateToken result)
        {
            result = null;
            if (string.IsNullOrEmpty(token))
                return false;
            // Extra or missing colons change the part count, so "a:1:2:3" and "a:1" fail; an empty
            // part fails the checks below.
            var parts = token.Split(SEPARATOR);
            if (parts.Length != PART_COUNT)
                return false;
            long uidValidity;
            long uid;
            if (!IsHash(parts[0]) || !TryParseUid(parts[1], out uidValidity) || !TryParseUid(parts[2], out uid))
                return false;
            // Every part has passed the same checks the constructor makes, so this cannot throw.
            result = new ReadStateToken(parts[0], uidValidity, uid);
            return true;
        }

        public override string ToString()
        {
            return Compose(TransformHash, UidValidity, Uid);
        }

        private static string Compose(string transformHash, long uidValidity, long uid)
        {
            return string.Format(CultureInfo.InvariantCulture, TOKEN_FORMAT, transformHash, SEPARATOR, uidValidity, uid);
        }

        /// <summary>
        /// NumberStyles.None is the digits-only rule: no sign and no whitespace.
        /// </summary>
        private static bool TryParseUid(string value, out long uid)
        {
            // Parsing as long and then range-checking rejects "0" and "4294967296", while overlong
            // digit strings fail TryParse itself. Leading zeros pass, so "007" becomes 7 and
            // formats back as "7".
            return long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out uid) && IsUid(uid);
        }

        private static bool IsUid(long uid)
        {
            return uid > 0 && uid <= MAX_UID;
        }

        private static bool IsHash(string transformHash)
        {
            // Only ASCII passes IsHashCharacter, so Length here equals the character count of any
            // accepted hash.
            if (string.IsNullOrEmpty(transformHash) || transformHash.Length > MAX_HASH_LENGTH)
                return false;
            foreach (var character in transformHash)
            {
                if (!IsHashCharacter(character))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Ordinal by construction: never char.IsDigit, which also accepts digits from other
        /// scripts.
        /// </summary>
        private static bool IsHashCharacter(char character)
        {
            return (character >= 'A' && character <= 'Z')
                || (character >= 'a' && character <= 'z')
                || (character >= '0' && character <= '9');
        }
    }
}

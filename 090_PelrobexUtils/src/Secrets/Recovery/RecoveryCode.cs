using System;
using System.Text;
using Org.BouncyCastle.Security;

namespace Pelrobex.Utils.Secrets.Recovery
{
    /// <summary>
    /// Recovery codes: 160 bits of entropy in base-32, grouped and closed with a mod 37 check
    /// symbol.
    ///
    /// The check symbol exists because a mistyped code means the escrowed keys cannot be
    /// recovered.
    /// </summary>
    public static class RecoveryCode
    {
        /// <summary>
        /// Crockford's base-32 alphabet: no I, L, O or U.
        /// </summary>
        private const string ALPHABET = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";

        /// <summary>The check symbol set.</summary>
        private const string CHECK_ALPHABET = "0123456789ABCDEFGHJKMNPQRSTVWXYZ*~$=U";

        /// <summary>160 bits.</summary>
        private const int ENTROPY_BYTES = 20;

        private const int GROUP_SIZE = 4;

        private const int CHECK_MODULUS = 37;

        private static readonly Org.BouncyCastle.Security.SecureRandom _random =
            new Org.BouncyCastle.Security.SecureRandom();

        /// <summary>
        /// A fresh code for a tenant being escrowed.
        /// </summary>
        public static string Generate()
        {
            byte[] entropy = new byte[ENTROPY_BYTES];

            _random.NextBytes(entropy);

            return Format(entropy);
        }

        /// <summary>
        /// Renders entropy as a grouped, check-terminated code. Exposed so the shape can be pinned
        /// by a test with a fixed input.
        /// </summary>
        public static string Format(byte[] entropy)
        {
            // Other lengths are accepted. With 20 bytes the body is 32 characters, giving eight
            // groups of four followed by "-" and the check symbol.
            if (entropy == null || entropy.Length.Equals(0))
                throw new ArgumentException("Entropy must be supplied.", nameof(entropy));

            string body = EncodeBase32(entropy);

            char check = CheckSymbol(body);

            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < body.Length; i++)
            {
                // A dash goes before every fourth character after the first: positions 4, 8 and so
                // on.
                if (i > 0 && i % GROUP_SIZE == 0) builder.Append('-');

                builder.Append(body[i]);
            }

            builder.Append('-').Append(check);

            return builder.ToString();
        }

        /// <summary>
        /// Upper-cases the code, strips dashes and spaces, maps the resembling characters, and
        /// verifies the check symbol -- in that order, because the case-folding and confusable
        /// mapping must land BEFORE the check.
        /// </summary>
        /// <returns>False, with <paramref name="error"/> set, when the code is malformed or fails its check symbol.</returns>
        public static bool TryNormalise(string code, out string normalised, out string error)
        {
            normalised = null;
            error = null;

            if (string.IsNullOrWhiteSpace(code))
            {
                error = "No recovery code supplied.";
                return false;
            }

            StringBuilder builder = new StringBuilder();

            // Case folding happens before the confusable mapping, so 'i', 'l' and 'o' are mapped
            // the same way as their capitals.
            foreach (char character in code.ToUpperInvariant())
            {
                // Dashes and spaces are dropped wherever they appear, so grouping does not affect
                // validity.
                if (character.Equals('-') || character.Equals(' ')) continue;

                builder.Append(MapConfusable(character));
            }

            // At least one body character and one check character are required.
            if (builder.Length < 2)
            {
                error = "Recovery code is too short.";
                return false;
            }

            string body = builder.ToString(0, builder.Length - 1);

            char check = builder[builder.Length - 1];

            foreach (char character in body)
            {
                // The body must use the 32-character alphabet. 'U' is accepted only as a check
                // symbol.
                if (ALPHABET.IndexOf(character) < 0)
                {
                    error = "'" + character + "' is not a valid character in a recovery code.";
                    return false;
                }
            }

            if (CHECK_ALPHABET.IndexOf(check) < 0)
            {
                error = "'" + check + "' is not a valid check character.";
                return false;
            }

            if (!check.Equals(CheckSymbol(body)))
            {
                error = "Recovery code failed its check symbol; it has been mistyped.";
                return false;
            }

            normalised = body;

            return true;
        }

        /// <summary>
        /// Key material for the Argon2id call: the ASCII bytes of the normalised body.
        /// </summary>
        public static byte[] ToKeyMaterial(string normalisedBody)
            => Encoding.ASCII.GetBytes(normalisedBody);

        private static char MapConfusable(char value)
        {
            switch (value)
            {
                case 'I':
                case 'L':
                    return '1';
                case 'O':
                    return '0';
                default:
                    return value;
            }
        }

        /// <summary>
        /// The body is read as a base-32 number reduced mod 37 after each digit. The result indexes
        /// CHECK_ALPHABET, which has 37 symbols.
        /// </summary>
        private static char CheckSymbol(string body)
        {
            int accumulator = 0;

            foreach (char character in body)
            {
                // Reducing at each step keeps the accumulator below 37*32+31, so it cannot
                // overflow.
                accumulator = (accumulator * 32 + ALPHABET.IndexOf(character)) % CHECK_MODULUS;
            }

            return CHECK_ALPHABET[accumulator];
        }

        private static string EncodeBase32(byte[] value)
        {
            StringBuilder builder = new StringBuilder();

            int bits = 0;
            int bitCount = 0;

            foreach (byte item in value)
            {
                // Leftover bits stay in the low bits of the value; only the 5-bit window below
                // bitCount is read.
                bits = (bits << 8) | item;
                bitCount += 8;

                while (bitCount >= 5)
                {
                    bitCount -= 5;
                    builder.Append(ALPHABET[(bits >> bitCount) & 0x1F]);
                }
            }

            // 160 bits divide evenly into thirty-two 5-bit groups, so this never pads in
            // practice; kept so that entropy of another length still encodes rather than failing.
            if (bitCount > 0) builder.Append(ALPHABET[(bits << (5 - bitCount)) & 0x1F]);

            return builder.ToString();
        }
    }
}

using System;

namespace Pelrobex.Utils.Secrets.Legacy
{
    /// <summary>
    /// Dispatches a legacy value to the reader its column's <see cref="LegacySecretScheme"/>
    /// names -- never by content, because the shape alone cannot say which scheme encrypted it.
    /// </summary>
    public sealed class ManifestLegacySecretReader : ILegacySecretReader
    {
        private readonly ILegacySecretReader _desReader;

        private readonly ILegacySecretReader _rsaReader;

        public ManifestLegacySecretReader(ILegacySecretReader desReader, ILegacySecretReader rsaReader = null)
        {
            _desReader = desReader ?? throw new ArgumentNullException(nameof(desReader));

            _rsaReader = rsaReader;
        }

        public bool CanRead(string value, SecretContext context)
        {
            // Null or empty is never readable, whatever the scheme.
            if (string.IsNullOrEmpty(value)) return false;

            switch (SchemeFor(context))
            {
                case LegacySecretScheme.PlaintextOrSingleDesHex:
                    // Unencrypted input is passed through unchanged.
                    return true;

                case LegacySecretScheme.Rsa1024Base64:
                    return _rsaReader != null && _rsaReader.CanRead(value, context);

                case LegacySecretScheme.RsaOrSingleDesHex:
                    // Either a DES or an RSA value may be stored in this column.
                    return _desReader.CanRead(value, context)
                        || (_rsaReader != null && _rsaReader.CanRead(value, context));

                case LegacySecretScheme.PasswordlessPfx:
                    // Only ever bytes; a string has no place here.
                    return false;

                // Columns not in the manifest, and non-column contexts, fall back to single DES
                // through SchemeFor.
                default:
                    return _desReader.CanRead(value, context);
            }
        }

        /// <exception cref="SecretProtectionException">A shape the column's scheme cannot read.</exception>
        public string Read(string value, SecretContext context)
        {
            switch (SchemeFor(context))
            {
                case LegacySecretScheme.PlaintextOrSingleDesHex:
                    return ReadMixed(value, context);

                case LegacySecretScheme.Rsa1024Base64:
                    if (_rsaReader == null)
                        throw new SecretProtectionException(
                            "No RSA legacy reader is available for " + context + ".");

                    return _rsaReader.Read(value, context);

                case LegacySecretScheme.RsaOrSingleDesHex:
                    return ReadRsaOrDes(value, context);

                case LegacySecretScheme.PasswordlessPfx:
                    throw new SecretProtectionException(
                        "Binary columns are converted through the byte path, not as strings.");

                default:
                    // The first layer is always decrypted here. PeelDesLayers applies any further
                    // layers the manifest records.
                    return PeelDesLayers(_desReader.Read(value, context), context,
                                         layered => _desReader.Read(layered, context));
            }
        }

        public static LegacySecretScheme SchemeFor(SecretContext context)
        {
            SecretColumn column;

            // Only a column context found in the manifest can select a scheme; every other context
            // is treated as single DES.
            return context.Kind == SecretContextKind.Column
                && SecretManifest.TryGetColumn(context.Table, context.Column, out column)
                    ? column.LegacyScheme
                    : LegacySecretScheme.SingleDesHex;
        }

        /// <summary>
        /// Decrypts the depth the column was written at, as the manifest records it; any other
        /// context peels one layer. A pass that yields nothing hex-shaped stops the walk, because
        /// what remains is already the plaintext.
        /// </summary>
        public static string PeelDesLayers(string firstLayer, SecretContext context, Func<string, string> decrypt)
        {
            int layers = LayersFor(context);

            string current = firstLayer;

            // This runs at most layers-1 more passes after the first. For example, with 3 layers
            // there are up to two more decrypts, and the loop stops early once the result is no
            // longer hex-shaped.
            for (int pass = 1; pass < layers && LegacyValue.LooksLikeDesHex(current); pass++)
            {
                current = decrypt(current);
            }

            return current;
        }

        private static int LayersFor(SecretContext context)
        {
            SecretColumn column;

            // Columns not in the manifest and non-column contexts are treated as one layer deep.
            return context.Kind == SecretContextKind.Column
                && SecretManifest.TryGetColumn(context.Table, context.Column, out column)
                    ? column.LegacyLayers
                    : 1;
        }

        private string ReadRsaOrDes(string value, SecretContext context)
        {
            // DES is tried first; only a value that is not DES-shaped goes to the RSA reader.
            if (_desReader.CanRead(value, context)) return _desReader.Read(value, context);

            if (_rsaReader == null)
                throw new SecretProtectionException(
                    "No RSA legacy reader is available for " + context + ".");

            return _rsaReader.Read(value, context);
        }

        /// <summary>
        /// Mixed storage: some writers wrote clear text, some the DES idiom. A value that is not
        /// hex-shaped is the answer already; one that looks encrypted but refuses to decrypt is
        /// taken to be clear text and returned as it stands.
        /// </summary>
        private string ReadMixed(string value, SecretContext context)
        {
            if (!_desReader.CanRead(value, context)) return value;

            try
            {
                return _desReader.Read(value, context);
            }
            catch (SecretProtectionException)
            {
                // Only protection failures fall back to clear text. Other exceptions still
                // propagate.
                return value;
            }
        }
    }
}

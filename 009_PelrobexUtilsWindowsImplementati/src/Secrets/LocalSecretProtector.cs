using System;
using System.Collections.Generic;
using System.Text;

using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;
using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// Seals values in the RIE1 envelope with AES-256-GCM, under the data key of the value's scope
    /// and bound to its context as associated data. The data keys come from the resolver.
    /// </summary>
    public sealed class LocalSecretProtector : ISecretProtector
    {
        private readonly DekResolver _resolver;

        public LocalSecretProtector(DekResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }

        public string Protect(string plainText, SecretContext context)
        {
            return Seal(Encoding.UTF8.GetBytes(plainText), context).ToStringForm();
        }

        /// <summary>
        /// An unset value has nothing to open and comes back as it is; any other value that is not
        /// an envelope throws SecretEnvelopeFormatException.
        /// </summary>
        public string Unprotect(string envelope, SecretContext context)
        {
            if (String.IsNullOrEmpty(envelope))
            {
                return envelope;
            }

            return Encoding.UTF8.GetString(Open(SecretEnvelope.FromStringForm(envelope), context));
        }

        public byte[] ProtectBytes(byte[] plainText, SecretContext context)
        {
            return Seal(plainText, context).ToBytes();
        }

        public byte[] UnprotectBytes(byte[] envelope, SecretContext context)
        {
            return Open(SecretEnvelope.FromBytes(envelope), context);
        }

        public IReadOnlyList<string> UnprotectBatch(IReadOnlyList<ProtectedValue> values)
        {
            List<string> plainTexts = new List<string>(values.Count);

            foreach (ProtectedValue value in values)
            {
                plainTexts.Add(Unprotect(value.Stored, value.Context));
            }

            return plainTexts;
        }

        private SecretEnvelope Seal(byte[] plainText, SecretContext context)
        {
            byte[] dek = _resolver.ResolveForWrite(context.TenantId, context.Scope, out uint keyRef);

            try
            {
                byte[] iv = AesGcmCipher.NewIv();
                AesGcmCipher.Encrypt(dek, iv, context.ToAad(), plainText, out byte[] cipherText, out byte[] tag);

                return new SecretEnvelope(keyRef, iv, tag, cipherText);
            }
            finally
            {
                Array.Clear(dek, 0, dek.Length);
            }
        }

        /// <summary>
        /// The key is the one the envelope names, so values sealed under a retired key still open.
        /// </summary>
        private byte[] Open(SecretEnvelope envelope, SecretContext context)
        {
            byte[] dek = _resolver.ResolveForRead(envelope.KeyRef);

            try
            {
                return AesGcmCipher.Decrypt(dek, envelope.Iv, context.ToAad(), envelope.CipherText, envelope.Tag);
            }
            finally
            {
                Array.Clear(dek, 0, dek.Length);
            }
        }
    }
}

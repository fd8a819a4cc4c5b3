using System;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets.Recovery
{
    /// <summary>
    /// A stored escrow: the <see cref="KekEscrow.Seal"/> output as it appears in the database.
    /// </summary>
    public sealed class EscrowBlob
    {
        /// <summary>The <see cref="SecretEnvelope"/> over the raw KEK-file <c>K</c> material.</summary>
        public byte[] Payload { get; set; }

        /// <summary>The Argon2id salt; generated fresh for every escrow.</summary>
        public byte[] Salt { get; set; }

        /// <summary>The KDF and its parameters, recorded so they can be revised later. See
        /// <see cref="KekEscrow.ARGON2ID_PARAMETERS"/>.</summary>
        public string Kdf { get; set; }

        public DateTime CreatedUtc { get; set; }
    }

    /// <summary>
    /// Wraps the KEK-file <c>K</c> material under a key derived from the recovery code, using the
    /// standard envelope with a fixed binding.
    ///
    /// The escrow is a second way into the same <c>K</c>, so the recovery code is worth as much
    /// as the key itself.
    /// </summary>
    public static class KekEscrow
    {
        /// <summary>
        /// The binding is fixed: tenant 0, SYSOPTS.KEKESCROW. Every escrow is sealed and opened
        /// under this same AAD.
        /// </summary>
        private static readonly SecretContext _escrowContext = new SecretContext(0, "SYSOPTS", "KEKESCROW");

        // Argon2id runs once per seal or open, so a deliberately slow derivation is affordable.
        // The parameters are recorded with every blob, and Open refuses any others.
        public const string ARGON2ID_PARAMETERS = "argon2id:m=65536,t=3,p=1";

        private const string ESCROW_TABLE = "SYSOPTS";

        private const string ESCROW_COLUMN = "KEKESCROW";

        private const int SALT_LENGTH = 16;

        private const int DERIVED_KEY_LENGTH = 32;

        private const int MEMORY_KIB = 65536;

        private const int ITERATIONS = 3;

        private const int PARALLELISM = 1;

        private static readonly Org.BouncyCastle.Security.SecureRandom _random =
            new Org.BouncyCastle.Security.SecureRandom();

        /// <summary>
        /// Seals a copy of the KEK-file key material under a key derived from the recovery code.
        /// The result is ready to insert; nothing is written anywhere here.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// The key material is empty, or the code is malformed or fails its check symbol.
        /// </exception>
        public static EscrowBlob Seal(byte[] keyMaterial, string recoveryCode)
        {

            // Length 0 is rejected because an escrow of nothing would open successfully for any
            // valid code.
            if (keyMaterial == null || keyMaterial.Length.Equals(0))
                throw new ArgumentException("Key material must be supplied.", nameof(keyMaterial));

            // The normalised body is what gets derived from, so dashes, case and confusable
            // characters do not change the key.
            if (!RecoveryCode.TryNormalise(recoveryCode, out string normalised, out string error))
                throw new ArgumentException(error, nameof(recoveryCode));

            byte[] salt = new byte[SALT_LENGTH];

            // A fresh salt for each seal means the same code and the same material still produce a
            // different derived key every time.
            _random.NextBytes(salt);

            byte[] derived = DeriveKey(normalised, salt);

            byte[] iv = AesGcmCipher.NewIv();

            AesGcmCipher.Encrypt(derived, iv, _escrowContext.ToAad(), keyMaterial,
                                 out byte[] cipherText, out byte[] tag);

            // Key number 0 in the envelope marks that no data-key row is involved; the key comes
            // from the code and salt.
            EscrowBlob blob = new EscrowBlob
            {
                Payload = new SecretEnvelope(0, iv, tag, cipherText).ToBytes(),
                Salt = salt,
                Kdf = ARGON2ID_PARAMETERS,
                CreatedUtc = DateTime.UtcNow
            };

            // The blob is opened again before it is handed back, so one that cannot be opened
            // with this code is never returned.
            if (!ConstantTime.Equals(Open(blob, recoveryCode), keyMaterial))
                throw new SecretProtectionException(
                    "Escrow verification failed at issue time; the blob was not committed.");

            return blob;
        }

        /// <summary>
        /// Returns the key material a recovery code opens, without writing it anywhere.
        /// </summary>
        /// <exception cref="SecretProtectionException">
        /// The code is malformed, fails its check symbol, or does not open this escrow.
        /// </exception>
        public static byte[] Open(EscrowBlob blob, string recoveryCode)
        {

            if (blob == null) throw new ArgumentNullException(nameof(blob));

            if (!RecoveryCode.TryNormalise(recoveryCode, out string normalised, out string error))
                throw new SecretProtectionException(error);

            // An unknown KDF is refused rather than assumed, since assuming one would derive a
            // wrong key.
            if (!string.Equals(blob.Kdf, ARGON2ID_PARAMETERS, StringComparison.Ordinal))
                throw new SecretProtectionException("Unsupported escrow KDF '" + blob.Kdf + "'.");

            // This uses the salt stored in the blob, not a new one. Deriving with any other salt
            // gives a key that fails authentication.
            byte[] derived = DeriveKey(normalised, blob.Salt);

            SecretEnvelope envelope = SecretEnvelope.FromBytes(blob.Payload);

            try
            {
                // A wrong code reaches this point and fails the GCM tag check. It is then reported
                // as a protection failure.
                return AesGcmCipher.Decrypt(derived, envelope.Iv, _escrowContext.ToAad(),
                                            envelope.CipherText, envelope.Tag);
            }
            catch (SecretAuthenticationException ex)
            {
                throw new SecretProtectionException("The recovery code did not open the escrow.", ex);
            }
        }

        // Called with normalised input only, so every accepted spelling of a code derives the
        // same key.
        private static byte[] DeriveKey(string normalisedCode, byte[] salt)
        {

            Argon2BytesGenerator generator = new Argon2BytesGenerator();

            // These values must match ARGON2ID_PARAMETERS exactly. That string is what is recorded
            // with every blob and checked by Open.
            Argon2Parameters parameters = new Argon2Parameters.Builder(Argon2Parameters.Argon2id)
                .WithSalt(salt)
                .WithMemoryAsKB(MEMORY_KIB)
                .WithIterations(ITERATIONS)
                .WithParallelism(PARALLELISM)
                .WithVersion(Argon2Parameters.Version13)
                .Build();

            generator.Init(parameters);

            byte[] key = new byte[DERIVED_KEY_LENGTH];

            generator.GenerateBytes(RecoveryCode.ToKeyMaterial(normalisedCode), key);

            return key;
        }
    }
}

/*
 * Contract for a provider that holds a public and private key, optional auth and HTTPS
 * certificates, string encryption and decryption, and client-secret handling. It exposes three
 * readiness flags alongside its three initialise methods.
 */
using System.Collections.Generic;

namespace Pelrobex.Utils.Cryptography
{
    public interface IEncryptProvider
    {
        #region Properties

        bool IsInitialised { get; }
        bool IsAuthCertificatesInitialised { get; }
        bool IsHttpsCertificateInitialised { get; }

        string PublicKey { get; }
        string PrivateKey { get; }

        #endregion

        #region Methods

        void InitialiseKeys();

        void InitialiseAuthCertificates();

        void InitialiseHttpsCertificate();

        string EncryptString(string s);
        string DecryptString(string s);

        #endregion

        #region Properties

        /// <summary>
        /// Certificates are exposed as raw byte arrays rather than parsed certificate objects.
        /// </summary>
        byte[] AuthSigningCertificate { get; }

        byte[] AuthEncryptionCertificate { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Reports its outcome as a bool rather than through a return of the stored secret.
        /// </summary>
        bool UpdateClientSecret(Dictionary<string, string> clientSecrets);

        string GetClientSecret();

        #endregion
    }
}

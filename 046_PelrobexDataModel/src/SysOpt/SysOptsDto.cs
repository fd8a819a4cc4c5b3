using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.SysOpt
{
    /// <summary>
    /// System options for EKL DSS
    /// </summary>
    [DataContract]
    [Serializable]
    public class SysOptsDto
    {
        /// <summary>
        /// The surrogate primary key ID
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The DB version of the API
        /// </summary>
        [DataMember]
        public string? DbVersion { get; set; }

        /// <summary>
        /// Private encryption key (RSA)
        /// </summary>
        [DataMember]
        public string? PrivateKey { get; set; }

        /// <summary>
        /// Public encryption key (RSA)
        /// </summary>
        [DataMember]
        public string? PublicKey { get; set; }

        /// <summary>
        /// Record version for updates
        /// </summary>
        [DataMember]
        public byte[]? Version { get; set; }

        /// <summary>
        /// The certificate used for authentication signing
        /// </summary>
        [DataMember]
        public byte[]? AuthSigningCertificate { get; set; }

        /// <summary>
        /// The certificate used for authentication encryption
        /// </summary>
        [DataMember]
        public byte[]? AuthEncryptionCertificate { get; set; }

        /// <summary>
        /// The Client Id and Client Secret for OAuth authentication
        /// </summary>
        [DataMember]
        public string? APIClientSecret { get; set; }

        /// <summary>
        /// Whether to require TwoFactor on login to Dynamite User Management (sent to email address)
        /// </summary>
        [DataMember]
        public bool TwoFactorEnabled { get; set; }

        /// <summary>
        /// The default password length
        /// </summary>
        [DataMember]
        public int DefaultPasswordLength { get; set; }

        /// <summary>
        /// The Number of days before the login password expires
        /// </summary>
        [DataMember]
        public int PasswordExpirationDays { get; set; }

        /// <summary>
        /// Whether password rotation (expiration) is enabled
        /// </summary>
        [DataMember]
        public bool PasswordRotationEnabled { get; set; }
    }
}

namespace Pelrobex.Utils.Cryptography {
  /// <summary>
  /// Contains methods and information about the on premise key administration
  /// </summary>
  public interface IOnPremiseKeyAdmin {
    /// <summary>Checks if the server has been initialised</summary>
    bool IsInitialised { get; }
    /// <summary>Checks if the Auth Proxy certificates have been initialised</summary>
    bool IsAuthCertificatesInitialised { get; }
    /// <summary>Checks if the HTTPS Certificate has been initialised</summary>
    bool IsHttpsCertificateInitialised { get; }

    /// <summary>Initialises the server keys.</summary>
    void InitialiseKeys();
    /// <summary>Initialises the Auth Proxy certificates.</summary>
    void InitialiseAuthCertificates();
    /// <summary>Initialises the HTTPS certificate.</summary>
    void InitialiseHttpsCertificate();
    /// <summary>
    /// Encrypts text with the server public key.
    /// </summary>
    string EncryptString(string plainText);
    /// <summary>
    /// Decrypts ciphertext produced by the legacy RSA public-key encryption.
    /// </summary>
    string DecryptLegacyRsa(string cipherText);
  }
}

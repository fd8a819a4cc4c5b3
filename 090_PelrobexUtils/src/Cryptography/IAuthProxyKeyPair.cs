namespace Pelrobex.Utils.Cryptography {
  /// <summary>
  /// Provides the extra support required of an Auth Proxy key pair
  /// </summary>
  public interface IAuthProxyKeyPair {
    /// <summary>
    /// The key pair exposes both keys as strings, alongside Decrypt.
    /// </summary>
    string PublicKey { get; }
    string PrivateKey { get; }
    /// <summary>
    /// Decrypts a ciphertext.
    /// </summary>
    string Decrypt(string cipherText);
  }
}

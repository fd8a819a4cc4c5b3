namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>
  /// Key-encryption-key abstraction. The KEK wraps key material at rest.
  /// </summary>
  public interface IKekProvider {
    /// <summary>Where the KEK lives, for diagnostics.</summary>
    string Locator { get; }

    /// <summary>False when the KEK cannot be reached.</summary>
    bool IsAvailable { get; }

    /// <summary>Wraps key material for storage in the key store.</summary>
    byte[] WrapKey(byte[] key);

    /// <summary>Unwraps key material retrieved from the key store.</summary>
    byte[] UnwrapKey(byte[] wrappedKey);
  }
}

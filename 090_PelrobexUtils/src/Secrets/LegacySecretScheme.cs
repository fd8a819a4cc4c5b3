namespace Pelrobex.Utils.Secrets {
  /// <summary>
  /// The retired storage encryption schemes, kept so that values protected under them remain readable.
  /// </summary>
  public enum LegacySecretScheme {
    /// <summary>
    /// Enum values follow declaration order, so inserting a member renumbers every member after it.
    /// </summary>
    SingleDesHex,
    Rsa1024Base64,
    RsaOrSingleDesHex,
    PlaintextOrSingleDesHex,
    PasswordlessPfx
  }
}

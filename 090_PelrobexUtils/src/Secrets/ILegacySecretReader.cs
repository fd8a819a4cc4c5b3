namespace Pelrobex.Utils.Secrets {
  /// <summary>
  /// Read-only access to values stored under a retired scheme.
  /// </summary>
  public interface ILegacySecretReader {
    /// <summary>True when the value is in this legacy scheme's format.</summary>
    bool CanRead(string value, SecretContext context);

    /// <summary>Reads a legacy value.</summary>
    string Read(string value, SecretContext context);
  }
}

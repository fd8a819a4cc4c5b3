namespace Pelrobex.Utils.Secrets {
  /// <summary>
  /// Secret protector for storages that carry an out-of-band hint alongside the stored value.
  /// </summary>
  public interface IHintAwareSecretProtector {
    /// <summary>Unprotects a stored value, taking the hint into account.</summary>
    string UnprotectWithHint(string stored, string hint, SecretContext context);
  }
}

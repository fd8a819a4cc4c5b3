namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>Key-hierarchy states.</summary>
  public enum KeyHierarchyState { NotInitialised, Ready, Locked }

  /// <summary>
  /// Checks whether the key hierarchy is ready for use.
  /// </summary>
  public interface IKeyHierarchyReadinessValidator {
    /// <summary>
    /// Returns the aggregate key-hierarchy status.
    /// </summary>
    /// <returns>The resolved hierarchy status.</returns>
    KeyHierarchyStatus Check();
  }
}

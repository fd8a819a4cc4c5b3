using System.Collections.Generic;

namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>
  /// Rekey target that can also list rows still held in the column's legacy form.
  /// </summary>
  public interface ILegacyConversionTarget : IRekeyTarget {
    /// <summary>Rows whose stored data is still in the column's legacy form.</summary>
    IReadOnlyList<RekeyCandidate> LegacyCandidates(SecretColumn column);
  }
}

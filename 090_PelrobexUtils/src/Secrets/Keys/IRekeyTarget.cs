using System.Collections.Generic;

namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>
  /// Host-owned storage the rekey job reads its candidates from and writes rekeyed values back to.
  /// </summary>
  public interface IRekeyTarget {
    /// <summary>Reads the secret's current stored content per row.</summary>
    IReadOnlyList<RekeyCandidate> Candidates(SecretColumn column);

    /// <summary>Writes back a rekeyed value for a candidate.</summary>
    void Replace(RekeyCandidate candidate, string text, byte[] bytes);
  }
}

using System.Collections.Generic;

namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>
  /// Host-owned storage interface for advancing a versioned secret's hint.
  /// </summary>
  public interface IHintBackfillTarget {
    /// <summary>Collects the rows for the hint.</summary>
    IReadOnlyList<HintCandidate> HintCandidates(SecretHint hint);

    /// <summary>Advances a versioned secret's hint.</summary>
    void ReplaceHint(HintCandidate candidate, string hint);
  }
}

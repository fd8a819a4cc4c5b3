using System.Collections.Generic;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// The persisted trace artifact's content together with its digest.
/// </summary>
public class TraceArtifactModel
{
    public string FileContent { get; set; } = string.Empty;

    public TraceSummary Summary { get; set; } = new TraceSummary();
}

/// <summary>
/// The trace digest for the tool reply: counts by type and step, and whether the evaluation was balanced.
/// Facts, not a verdict.
/// </summary>
public class TraceSummary
{
    public int EventCount { get; set; }

    public long TotalBytes { get; set; }

    public IReadOnlyDictionary<string, int> ByType { get; set; } = new Dictionary<string, int>();

    public IReadOnlyList<string> Steps { get; set; } = new List<string>();

    public TraceReconciliation Reconciliation { get; set; }
}

public class TraceReconciliation
{
    public int PreEvaluations { get; set; }

    public int PostEvaluations { get; set; }

    public int FailedEvaluations { get; set; }

    /// <summary>
    /// Null when every PRE was directly followed by a POST.
    /// </summary>
    public string FirstUnmatchedPre { get; set; }
}

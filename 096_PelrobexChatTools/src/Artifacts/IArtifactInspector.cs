using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// The inspect_artifact seam. Backs the tool; the answer is an exit-code-bearing envelope (0 = something
/// found) so the model gets a success verdict alongside the matched output.
/// </summary>
public interface IArtifactInspector
{
    /// <summary>
    /// Failures come back as Ok false with Error set, not as an exception.
    /// </summary>
    Task<InspectResult> InspectAsync(string conversationId, string handle, InspectRequest request, CancellationToken ct = default);
}

public enum InspectMode
{
    /// <summary>A bare integer count of matching lines - exit 0 if at least one matched, else 1.</summary>
    Count = 0,
    /// <summary>Matching lines as <c>{line}:{text}</c> - exit 0 if at least one matched, else 1.</summary>
    Find = 1,
    /// <summary>An inclusive line range - always exit 0.</summary>
    Slice = 2
}

public class InspectResult
{
    /// <summary>
    /// False only for a failure; ExitCode 1 with Ok true means a clean scan that matched nothing.
    /// </summary>
    public bool Ok { get; set; }
    public int ExitCode { get; set; }
    public string Stdout { get; set; } = string.Empty;
    public string Stderr { get; set; } = string.Empty;
    public bool Truncated { get; set; }
    public string Error { get; set; }
    public string Command { get; set; }
}

/// <summary>
/// One inspection against a saved artifact. Count and Find take a regex <see cref="Pattern"/>; Slice takes
/// 1-based inclusive <see cref="FromLine"/> and <see cref="ToLine"/>.
/// </summary>
public class InspectRequest
{
    public InspectMode Mode { get; set; }

    public string Pattern { get; set; }

    public int? FromLine { get; set; }
    public int? ToLine { get; set; }

    public bool IgnoreCase { get; set; }

    /// <summary>Lines of context around each match. Find only.</summary>
    public int? ContextLines { get; set; }
}

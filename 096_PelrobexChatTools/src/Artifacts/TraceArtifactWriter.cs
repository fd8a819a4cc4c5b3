using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// Turns a run's collected trace/audit rows into the persisted artifact: each event is framed with a
/// one-line <c>#EVENT</c> header carrying its affiliations (type, level, name and size) and then
/// kept verbatim - no prettification and no redaction - so the raw analysis surface can be read both fully
/// and a portion at a time. The tool reply carries only the small <see cref="TraceSummary"/> digest.
/// </summary>
public class TraceArtifactWriter
{
    /// <summary>
    /// Indexed by TraceType; values outside 0 to 7 are printed as "Type{n}".
    /// </summary>
    private static readonly string[] TRACE_TYPE_NAMES =
    {
        "PlainText", "Json", "Xml", "Csv", "Grided", "AuditSummary", "AuditDetail", "Header"
    };

    /// <summary>
    /// Builds the artifact file content plus its summary. Input order is preserved, so a later
    /// entry with the same natural key (a retry) reads after the one it superseded. The reconciliation
    /// tail is omitted for a run that produced no PRE/POST evaluation marker.
    /// </summary>
    public TraceArtifactModel Build(IReadOnlyList<ValidateTransformTrace> traces)
    {
        // Null rows are skipped, so EventCount counts only real rows.
        var ordered = (traces ?? new List<ValidateTransformTrace>()).Where(t => t != null).ToList();
        var body = new StringBuilder();
        var byType = new Dictionary<string, int>();
        var steps = new List<string>();
        var seenSteps = new HashSet<string>();
        long totalBytes = 0;
        var preCount = 0;
        var postCount = 0;
        var evaluationOrder = new List<string>();
        var eventNumber = 0;

        foreach (var traceRow in ordered)
        {
            eventNumber++;
            var typeName = TypeName(traceRow.TraceType);
            var levelName = LevelName(traceRow.Level);
            var data = traceRow.Data ?? string.Empty;
            // Counts characters, not encoded bytes, for both the total and each header.
            totalBytes += data.Length;
            preCount += CountOccurrences(data, "PRE Evaluation");
            postCount += CountOccurrences(data, "POST Evaluation");
            CollectEvaluationLines(data, evaluationOrder);
            byType[typeName] = byType.TryGetValue(typeName, out var n) ? n + 1 : 1;

            // A blank name is tagged rather than emitted empty.
            var step = string.IsNullOrEmpty(traceRow.TraceName) ? "(unnamed)" : traceRow.TraceName;
            // Steps keep first-seen order with no duplicates.
            if (seenSteps.Add(step))
            {
                steps.Add(step);
            }

            body.Append("#EVENT ").Append(eventNumber.ToString(CultureInfo.InvariantCulture))
                .Append(" type=").Append(typeName)
                .Append(" level=").Append(levelName)
                .Append(" name=").Append(step)
                .Append(" bytes=").Append(data.Length.ToString(CultureInfo.InvariantCulture))
                .Append('\n');
            body.Append(data);
            // Guarantees each event ends with a newline before the blank separator line, so
            // headers always start a line.
            if (!data.EndsWith("\n"))
            {
                body.Append('\n');
            }

            body.Append('\n');
        }

        TraceReconciliation reconciliation = null;
        // A run without any evaluation marker is omitted rather than reported as failed: absence of a marker
        // is not evidence of failure.
        if (preCount > 0 || postCount > 0)
        {
            reconciliation = new TraceReconciliation
            {
                PreEvaluations = preCount,
                PostEvaluations = postCount,
                FailedEvaluations = preCount > postCount ? preCount - postCount : 0,
                FirstUnmatchedPre = FindFirstUnmatchedPre(evaluationOrder)
            };
        }

        return new TraceArtifactModel
        {
            FileContent = body.ToString(),
            Summary = new TraceSummary
            {
                EventCount = ordered.Count,
                TotalBytes = totalBytes,
                ByType = byType,
                Steps = steps,
                Reconciliation = reconciliation
            }
        };
    }

    /// <summary>
    /// Only lines carrying a marker are kept, in order; the cheap whole-text check skips rows
    /// without any.
    /// </summary>
    private static void CollectEvaluationLines(string data, List<string> into)
    {
        if (data.IndexOf("PRE Evaluation", StringComparison.Ordinal) < 0 &&
            data.IndexOf("POST Evaluation", StringComparison.Ordinal) < 0)
        {
            return;
        }

        foreach (var line in data.Split('\n'))
        {
            if (line.IndexOf("PRE Evaluation", StringComparison.Ordinal) < 0 &&
                line.IndexOf("POST Evaluation", StringComparison.Ordinal) < 0)
            {
                continue;
            }

            into.Add(line.Trim());
        }
    }

    /// <summary>
    /// A PRE counts as matched only when the very next marker line is a POST; the first other PRE
    /// is returned, cut to 500 characters.
    /// </summary>
    private static string FindFirstUnmatchedPre(List<string> evaluationOrder)
    {
        for (var index = 0; index < evaluationOrder.Count; index++)
        {
            if (evaluationOrder[index].IndexOf("PRE Evaluation", StringComparison.Ordinal) < 0)
            {
                continue;
            }

            var next = index + 1 < evaluationOrder.Count ? evaluationOrder[index + 1] : null;
            if (next is not null && next.IndexOf("POST Evaluation", StringComparison.Ordinal) >= 0)
            {
                continue;
            }

            var line = evaluationOrder[index];
            return line.Length > 500 ? line.Substring(0, 500) : line;
        }

        return null;
    }

    private static int CountOccurrences(string text, string marker)
    {
        var count = 0;
        var idx = 0;
        while ((idx = text.IndexOf(marker, idx, StringComparison.Ordinal)) >= 0)
        {
            count++;
            // Skipping past the marker counts non-overlapping occurrences only.
            idx += marker.Length;
        }

        return count;
    }

    // TraceType is TraceDataType (Connectors): 0 PlainText, 1 Json, 2 Xml, 3 Csv, 4 Grided,
    // 5 AuditSummary, 6 AuditDetail, 7 Header.
    private static string TypeName(int traceType) =>
        (traceType >= 0 && traceType < TRACE_TYPE_NAMES.Length)
            ? TRACE_TYPE_NAMES[traceType]
            : $"Type{traceType.ToString(CultureInfo.InvariantCulture)}";

    // TraceLevel: 0 None, 1 TestMode, 2 Trace, 3 Both.
    private static string LevelName(int level) => level switch
    {
        1 => "TestMode",
        2 => "Trace",
        3 => "Both",
        _ => $"Level{level.ToString(CultureInfo.InvariantCulture)}"
    };
}

/*
 * Maps each transform type to the fixed, ordered list of audit-log counter names reported for it.
 * A shared empty list is returned for any type the table lacks. The table is built once by the
 * static initialiser, and after that CountersFor only reads it.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform;

/// <summary>Per-transform-type catalogue of <c>AUD_LOG_EVENT_*</c> counter names.</summary>
public static class AuditSummaryCounterCatalog
{
    /// <summary>
    /// Returned for unmapped types so callers always get a list and never null; a type missing from
    /// the table yields Count 0.
    /// </summary>
    private static readonly IReadOnlyList<string> _empty = new string[0];

    /// <summary>
    /// Each array keeps the order written, so eFilter yields DELETED, ERRORS, PROCESSED and eRead
    /// yields ERRORS alone. The initialiser calls Add for each entry, so listing a TransformTypes
    /// key twice throws during static initialisation and makes every use of the class fail.
    /// </summary>
    private static readonly Dictionary<TransformTypes, IReadOnlyList<string>> _counters = new Dictionary<TransformTypes, IReadOnlyList<string>>
    {
        { TransformTypes.eHeirarchy, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_INSERTED } },
        { TransformTypes.eGenerate, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_INSERTED } },
        { TransformTypes.eFilter, new[] { GlobalResources.AUD_LOG_EVENT_DELETED, GlobalResources.AUD_LOG_EVENT_ERRORS, GlobalResources.AUD_LOG_EVENT_PROCESSED } },
        { TransformTypes.eFlatten, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED } },
        { TransformTypes.eNormalise, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_INSERTED } },
        { TransformTypes.eMap, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_UPDATED, GlobalResources.AUD_LOG_EVENT_ERRORS } },
        { TransformTypes.eAggregate, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_UPDATED, GlobalResources.AUD_LOG_EVENT_INSERTED, GlobalResources.AUD_LOG_EVENT_ERRORS } },
        { TransformTypes.eCustomConnector, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_UPDATED, GlobalResources.AUD_LOG_EVENT_INSERTED, GlobalResources.AUD_LOG_EVENT_DELETED, GlobalResources.AUD_LOG_EVENT_ERRORS, GlobalResources.AUD_LOG_EVENT_WARNING } },
        { TransformTypes.eTaskEmail, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_DELETED, GlobalResources.AUD_LOG_EVENT_INSERTED, GlobalResources.AUD_LOG_EVENT_ERRORS } },
        { TransformTypes.eRead, new[] { GlobalResources.AUD_LOG_EVENT_ERRORS } },
        { TransformTypes.eTranslate, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED } },
        { TransformTypes.eWrite, new[] { GlobalResources.AUD_LOG_EVENT_PROCESSED, GlobalResources.AUD_LOG_EVENT_ERRORS, GlobalResources.AUD_LOG_EVENT_INSERTED, GlobalResources.AUD_LOG_EVENT_UPDATED } },
    };

    /// <summary>The counter names written for <paramref name="transformType"/> (may be empty for unknown types — lenient).</summary>
    public static IReadOnlyList<string> CountersFor(TransformTypes transformType) => _counters.TryGetValue(transformType, out var names) ? names : _empty;
}

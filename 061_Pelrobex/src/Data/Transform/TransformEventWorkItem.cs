using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// The transform-event work item: a self-contained record of one observable transform signal,
    /// identified by job, run instance, transform and tenant.
    /// </summary>
    [Serializable]
    public class TransformEventWorkItem
    {
        /// <summary>Signal kind — run-started, run-ended or transform-end.</summary>
        public TransformEventKind EventKind { get; set; }

        /// <summary>Run outcome — set on run-level items.</summary>
        public RunOutcome RunOutcome { get; set; }

        /// <summary>Transform ID. Empty on run-level signals that do not address a specific transform.</summary>
        public string TransformId { get; set; } = string.Empty;

        /// <summary>Transform type. Zero on run-level signals that do not address a specific transform.</summary>
        public short TransformType { get; set; }

        /// <summary>Error action the transform ran under. Zero on run-level signals.</summary>
        public short ErrorAction { get; set; }

        /// <summary>Event timestamp — UTC, set by the emitter at the moment the signal is raised.</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>Processed count for the transform.</summary>
        public int Processed { get; set; }

        /// <summary>Inserted count for the transform.</summary>
        public int Inserted { get; set; }

        /// <summary>Updated count for the transform.</summary>
        public int Updated { get; set; }

        /// <summary>Deleted count for the transform.</summary>
        public int Deleted { get; set; }

        /// <summary>Errors count for the transform.</summary>
        public int Errors { get; set; }

        /// <summary>Job ID.</summary>
        public string IntegrationId { get; set; } = string.Empty;

        /// <summary>Run instance ID.</summary>
        public string InstanceId { get; set; } = string.Empty;

        /// <summary>Tenant ID.</summary>
        public string TenantId { get; set; } = string.Empty;

        /// <summary>
        /// Per-record counters for this transform. Empty list when none are supplied.
        /// </summary>
        public List<RecordEventMetrics> RecordMetrics { get; set; } = new List<RecordEventMetrics>();
    }
}

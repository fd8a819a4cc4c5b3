using System;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Record-event metrics for a single target record processed by a transform.
    /// </summary>
    [Serializable]
    public class RecordEventMetrics
    {
        /// <summary>Target record identifier (empty string by default).</summary>
        public string RecordId { get; set; } = string.Empty;

        /// <summary>Number of transaction events processed for this record.</summary>
        public int Processed { get; set; }

        /// <summary>Number of INSERT operations.</summary>
        public int Inserted { get; set; }

        /// <summary>Number of UPDATE operations.</summary>
        public int Updated { get; set; }

        /// <summary>Number of DELETE operations.</summary>
        public int Deleted { get; set; }

        /// <summary>Number of errors recorded.</summary>
        public int Errors { get; set; }
    }
}

using Pelrobex.Resources;

namespace Pelrobex.Log.Model
{
    using System;

    public class ErrorEntry
    {
        // Left as a long to enable a database to have some uniqueness when key identified
        public long  InstanceId { get; set; }

        /// <summary>
        /// Every string field defaults to empty rather than null, so unset values read as "".
        /// </summary>
        public string UniqueClientId { get; set; } = string.Empty;

        /// <summary>
        /// Local time taken when the entry is constructed, not when it is stored; entries from
        /// different time zones do not compare directly.
        /// </summary>
        public DateTime ProcessDate { get; set; } = DateTime.Now;

        public LogEntryType LogType { get; set; } = LogEntryType.Error;

        public string ErrorReason { get; set; } = string.Empty;

        public string ResultCode { get; set; }= string.Empty;

        public string Source { get; set; } = string.Empty;

        public string ProcessId { get; set; } = string.Empty;

        public string TransformId { get; set; } = string.Empty;

        public int TenantId { get; set; }
    }
}

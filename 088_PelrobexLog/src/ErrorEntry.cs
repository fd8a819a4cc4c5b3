/*
 * Holds the fields of one error record that EventLogWriter formats into the event log or a
 * fallback text file; every string starts empty and the type starts as Error.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Log
{
    [Serializable]
    public class ErrorEntry
    {
        public long InstanceId { get; set; }
        public LogEntryType LogType { get; set; } = LogEntryType.Error;
        public string ErrorReason { get; set; } = string.Empty;
        public string ProcessId { get; set; } = string.Empty;
        public string ResultCode { get; set; } = string.Empty;
        public string Source { get; set; } = string.Empty;
        public string TransformId { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to local time when the entry is built, not when it is written.
        /// </summary>
        public DateTime ProcessDate { get; set; } = DateTime.Now;
        public string UniqueClientId { get; set; } = string.Empty;

    }
}

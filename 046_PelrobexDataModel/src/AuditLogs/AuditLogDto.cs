using System;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.AuditLogs
{
    /// <summary>
    /// One AUDITLOG row as the AuditLog service returns it, in query batches and by run instance.
    /// </summary>
    public class AuditLogDto
    {
        public long Id { get; set; }

        public long InstanceId { get; set; }

        public LogEntryType LogType { get; set; }

        public string ErrorReason { get; set; }

        public string ProcessId { get; set; }

        public string ResultCode { get; set; }

        public string Source { get; set; }

        public string TransformId { get; set; }

        public DateTime ProcessDate { get; set; }
    }
}

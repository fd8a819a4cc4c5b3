/*
 * Data for one finished transform run: the integration, instance and transform ids as text, the
 * row counts, the timestamp and the tenant. String fields start as empty strings, not null.
 */
using System;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventWorkItem
    {
        public string IntegrationId { get; set; } = string.Empty;
        public string InstanceId { get; set; } = string.Empty;
        public string TransformId { get; set; } = string.Empty;
        public short TransformType { get; set; }
        public DateTime Timestamp { get; set; }
        public int Processed { get; set; }
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Deleted { get; set; }
        public int Errors { get; set; }
        public string TenantId { get; set; } = string.Empty;
    }
}

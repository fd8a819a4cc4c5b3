/*
 * Defines the persisted audit record entity: an Id, InstanceId, log type, process date and five
 * text fields, with all five strings set to empty in both constructors. AuditLogMap stores each of
 * these properties in a non-nullable column, so an unset text field is written as an empty value
 * rather than null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.AuditLogs
{
    [Serializable]
    // ReSharper disable once UnusedType.Global
    public class AuditLog : CRUDDomainObject<AuditLog>
    {
         public AuditLog() : base()
        {
            Initialise();
        }

        public AuditLog(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual long Id { get; set; }
        public virtual long InstanceId { get; set; }
        public virtual LogEntryType LogType { get; set; }
        public virtual string ErrorReason { get; set; }
        public virtual string ProcessId { get; set; }
        public virtual string ResultCode { get; set; }
        public virtual string Source { get; set; }
        public virtual string TransformId { get; set; }
        public virtual DateTime ProcessDate { get; set; }

        /// <summary>
        /// Returns Id as the only type-specific signature property. TenantId is not yielded here,
        /// even though AuditLogMap also puts it in the composite key.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            yield return GetType().GetProperty(nameof(Id));
        }

        private void Initialise()
        {
            ErrorReason = string.Empty;
            ProcessId = string.Empty;
            ResultCode = string.Empty;
            Source = string.Empty;
            TransformId = string.Empty;
        } 
    }
}

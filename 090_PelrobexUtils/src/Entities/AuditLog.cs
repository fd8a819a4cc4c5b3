/*
 * A persisted audit record of one processing step: instance, entry type, process, source,
 * transform, result code, error reason and date. Both constructors run Initialise, so the five
 * string fields start empty rather than null. Id alone forms the identity signature.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class AuditLog : CRUDDomainObject<AuditLog>
    {
        public AuditLog()
        {
            Initialise();
        }

        public AuditLog(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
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

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // GetProperty looks the property up by name and returns null if none matches, so "Id"
            // must stay in step with the property's name.
            return new List<PropertyInfo>
            {
                GetType().GetProperty("Id") 
            };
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

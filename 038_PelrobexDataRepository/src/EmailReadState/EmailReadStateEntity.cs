/*
 * Persistent record holding a job's last UID, UID validity, server id, folder and last read time,
 * identified by JobId, TfmHash and the inherited TenantId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.EmailReadState
{
    [Serializable]
    public class EmailReadStateEntity : DomainObject
    {
        public virtual string JobId { get; set; }
        public virtual string TfmHash { get; set; }
        public virtual long LastUid { get; set; }
        public virtual long UidValidity { get; set; }
        public virtual string EmailServerId { get; set; }
        public virtual string Folder { get; set; }
        public virtual DateTime? LastRead { get; set; }
        public virtual byte[] Version { get; set; }

        public EmailReadStateEntity()
        {
            Initialise();
        }
        
        /// <summary>
        /// Names the same three properties that form the composite key in EmailReadStateMap.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty(nameof(JobId)), GetType().GetProperty(nameof(TfmHash)), GetType().GetProperty(nameof(TenantId)) };
        }
        
        /// <summary>
        /// Strings start empty rather than null; LastUid and UidValidity start at 0 and LastRead
        /// stays null.
        /// </summary>
        private void Initialise()
        {
            JobId = string.Empty;
            TfmHash = string.Empty;
            EmailServerId = string.Empty;
            Folder = string.Empty;
        }
    }
}

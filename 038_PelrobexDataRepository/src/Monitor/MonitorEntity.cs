/*
 * Persistent monitor entity for NHibernate on CRUDDomainObject. Both constructors start it
 * disabled with an empty LastStatus. MonitorId alone forms its identity signature, and Version
 * holds the database row version.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using Resources;
    using OM;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    [Serializable]
    public class MonitorEntity : CRUDDomainObject<MonitorEntity>
    {
        public MonitorEntity()
        {
            Initialise();
        }

        public MonitorEntity(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }        

        public virtual int MonitorId { get; set; }

        public virtual string JobId { get; set; }       

        public virtual string TfmHash { get; set; }

        public virtual IOControllerType Type { get; set; }
        
        public virtual bool Enabled { get; set; }        

        public virtual string LastStatus { get; set; }

        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Only MonitorId defines identity, so two unsaved monitors, both still at id 0, share the
        /// same signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("MonitorId") };
        }

        /// <summary>
        /// Shared by both constructors so every new entity starts disabled with a non-null status,
        /// whichever constructor built it.
        /// </summary>
        private void Initialise()
        {
            Enabled = false;
            LastStatus = string.Empty;
        }
    }
}

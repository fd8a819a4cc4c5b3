/*
 * The persisted state of one integration, keyed by IntegrationId. It holds a configuration file, a
 * pause flag, the last run time, an instance counter and an instance cap.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class IntegrationInstance : CRUDDomainObject<IntegrationInstance>
    {
        #region Constructors

        public IntegrationInstance() { Initialise(); }
        public IntegrationInstance(ISessionBuilder sessionBuilder) : base(sessionBuilder) { Initialise(); }

        #endregion

        #region Properties
        public virtual string IntegrationId { get; set; }
        public virtual string Description { get; set; }
        public virtual long NextInstance { get; set; }
        public virtual string ConfigurationFile { get; set; }
        public virtual bool IsPaused { get; set; }
        public virtual DateTime LastRunDate { get; set; }
        public virtual int MaxInstances { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                    this.GetType().GetProperty("IntegrationId")
                };
        }

        private void Initialise()
        {
            Description = string.Empty;
            NextInstance = 0;
            ConfigurationFile = string.Empty;
            IsPaused = false;
            // SqlDateTime.MinValue is the earliest value the SQL Server datetime type holds.
            // DateTime.MinValue lies below that range, so this cast gives a starting value that
            // stays storable in such a column.
            LastRunDate = (DateTime)SqlDateTime.MinValue;
            MaxInstances = 0;
        }
    }
}

/*
 * A persisted monitor record keyed by the integer MonitorId. It ties a JobId and a TfmHash to an
 * IOControllerType, with an Enabled flag and last status text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class MonitorEntity : CRUDDomainObject<MonitorEntity>
    {
        #region Properties

        public virtual int MonitorId { get; set; }
        public virtual string JobId { get; set; }
        public virtual string TfmHash { get; set; }
        /// <summary>
        /// Type is not assigned by Initialise, so it starts at the enum's zero value.
        /// </summary>
        public virtual IOControllerType Type { get; set; }
        public virtual bool Enabled { get; set; }
        public virtual string LastStatus { get; set; }
        public virtual byte[] Version { get; set; }

        #endregion

        #region Constructors

        public MonitorEntity() { Initialise(); }

        public MonitorEntity(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                this.GetType().GetProperty("MonitorId"),
            };
        }

        /// <summary>
        /// New monitors start disabled with an empty status; MonitorId stays 0 until assigned.
        /// </summary>
        private void Initialise()
        {
            Enabled = false;
            LastStatus = string.Empty;
        }
    }
}

/*
 * Holds one monitor record as a CRUD domain object. Both constructors run Initialise, so a new
 * record starts disabled with an empty status, and MonitorId alone is given to the base class as
 * this type's signature property.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using System.Reflection;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class Monitor : CRUDDomainObject<Monitor>
    {
        public virtual int MonitorId { get; set; }

        public virtual string JobId { get; set; }

        public virtual string TfmHash { get; set; }

        public virtual IOControllerType Type { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual string LastStatus { get; set; }        

        public virtual byte[] Version { get; private set; }

        public Monitor() 
        {
            Initialise();
        }

        public Monitor(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// The property is found by name through reflection, so renaming MonitorId without changing
        /// this string makes GetProperty return null.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty("MonitorId") };
        }

        private void Initialise()
        {
            this.Enabled = false;
            this.LastStatus = string.Empty;            
        }
    }
}

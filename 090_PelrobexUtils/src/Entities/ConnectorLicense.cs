/*
 * A persisted license record for one connector, keyed by its Assembly name. New instances start
 * with Load set to true and every other property at its default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class ConnectorLicense : CRUDDomainObject<ConnectorLicense>
    {
        #region Constructors

        public ConnectorLicense() { Initialise(); }
        public ConnectorLicense(ISessionBuilder sessionBuilder) : base(sessionBuilder) { Initialise(); }

        #endregion

        #region Properties
        public virtual string Assembly { get; set; }
        public virtual string LicensedTo { get; set; }
        public virtual string SerialNumber { get; set; }
        public virtual string Activation { get; set; }
        public virtual bool Load { get; set; }
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The reflected name must match the Assembly property exactly; after a rename,
            // GetProperty returns null.
            return new[] {
                    this.GetType().GetProperty("Assembly")
                };
        }

        private void Initialise()
        {
            Load = true;
        }
    }
}

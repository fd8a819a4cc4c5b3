/*
 * Entity for one connector license row, keyed by its Assembly name. Its properties are virtual so
 * NHibernate can override them, and both constructors set Load to true before any caller or loader
 * sets it.
 */
#nullable enable
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.ConnectorLicenses
{
    public class ConnectorLicense : CRUDDomainObject<ConnectorLicense>
    {
        public ConnectorLicense()
        {
            Initialise();
        }

        public ConnectorLicense(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string? Assembly { get; set; }
        public virtual string? LicensedTo { get; set; }
        public virtual string? SerialNumber { get; set; }
        public virtual string? Activation { get; set; }
        public virtual bool Load { get; set; }
        public virtual byte[]? Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Assembly is the single signature property, the same property the map uses as the
            // assigned identifier; the null-forgiving operator relies on GetProperty finding the
            // public property declared in this class.
            return new PropertyInfo[] { GetType().GetProperty(nameof(Assembly))! };
        }

        private void Initialise()
        {
            Load = true;
        }
    }
}

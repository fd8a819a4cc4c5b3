/*
 * Persistent database connection keyed by Id plus TenantId; both constructors start Description
 * and ConnectionString as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.DbConnection
{
    [Serializable]
    public class DatabaseConnection : CRUDDomainObject<DatabaseConnection>
    {
        public DatabaseConnection()
        {
            Initialise();
        }

        public DatabaseConnection(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string Id { get; set; }

        public virtual string Description { get; set; }

        public virtual string ConnectionString { get; set; }

        /// <summary>
        /// Row version that the database fills as a timestamp; the mapping uses it for optimistic
        /// locking.
        /// </summary>
        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id and TenantId together form the signature, mirroring the composite key in the
            // mapping.
            return new[] { GetType().GetProperty(nameof(TenantId)), GetType().GetProperty(nameof(Id)) };
        }

        private void Initialise()
        {
            Description = string.Empty;
            ConnectionString = string.Empty;
        }
    }
}

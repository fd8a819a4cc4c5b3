/*
 * Persistable record that names a database connection by Id and keeps its description and
 * connection string. Both constructors run Initialise, so Description and ConnectionString start
 * as empty strings, while Id and Version stay null until assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using System.Reflection;

namespace Pelrobex.Utils.Entities
{
    [Serializable()]
    public class DatabaseConnection : CRUDDomainObject<DatabaseConnection>
    {

        #region Constructors

        public DatabaseConnection()
        {
            Initialise();
        }

        public DatabaseConnection(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        [Description("Connection Id")]
        public virtual string Id { get; set; }

        [Description("Connection description.")]
        public virtual string Description { get; set; }

        [Description("Address/Host Server of the database authority.")]
        public virtual string ConnectionString { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }

        #endregion
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The string Id is the single signature property, looked up by name through
            // reflection. Type.GetProperty returns null if the property is renamed.
            return new[]
                {
                    GetType().GetProperty( "Id" )
                };
        }

        private void Initialise()
        {
            Description = string.Empty;
            ConnectionString = String.Empty;
        }

    }
}

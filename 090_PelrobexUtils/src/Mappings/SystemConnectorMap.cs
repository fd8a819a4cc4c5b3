/*
 * Maps external system connector records: credentials, connection string, organisation id,
 * connector type, custom assembly name and version, free-form options and authorisation tokens.
 * Every mapped column is non-nullable, and most carry an empty-string default in the schema. The
 * Id is assigned by the caller, and a database-generated timestamp version guards updates against
 * concurrent edits.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class SystemConnectorMap : ClassMap<SystemConnector>
    {

        #region Fields
        /// <summary>
        /// Equals int.MaxValue; it is used as the Options column length so that column is not
        /// capped at a small size.
        /// </summary>
        const int VARCHAR_MAX_FIELD = 2147483647;

        public const string TABLE_ID = "SYSTEMS";
        public const string FIELD_ID = "SYSID";
        public const string FIELD_DESC = "SYSDESC";
        public const string FIELD_USERNAME = "USERNAME";
        public const string FIELD_PASSWORD = "PASSWORD";
        public const string FIELD_CONNECTION_STRING = "CONNECTSTR";
        public const string FIELD_COMPANY_ID = "ORGID";
        public const string FIELD_CONNECTOR_TYPE = "SYSTYPE";
        public const string FIELD_ASSEMBLY_NAME = "ASSEMBLY";
        public const string FIELD_CONNECTOR_VERSION = "CONNECTVER";
        public const string FIELD_OPTIONS = "OPTIONS";

        public const string FIELD_AUTH_ID = "AUTHID";
        public const string FIELD_AUTH_TOKEN = "AUTHTOKEN";
        public const string FIELD_REFRESH_TOKEN = "REFRESHTOKEN";

        public const string FIELD_VERSION = "VERSION";

        #endregion

        /// <summary>
        /// Each Default only sets the column default in schema generated from this mapping.
        /// NHibernate still writes the property value on insert, so properties must hold a value
        /// before saving. ConnectorType and CustomAssembly have no default, so rows inserted
        /// outside NHibernate must supply them. Because the Id is Assigned, it must be set before
        /// the first save, and NHibernate relies on the null unsaved version rather than the Id to
        /// choose between insert and update.
        /// </summary>
        public SystemConnectorMap()
        {
            //Table
            Table(TABLE_ID);


            //Id Column
            Id(x => x.Id)
              .Column(FIELD_ID)
              .Not.Nullable()
              .GeneratedBy.Assigned()
              .Length(12)
              .Default(string.Empty);

            //Connector Description
            Map(x => x.Descrption)
              .Column(FIELD_DESC)
              .Not.Nullable()
              .Length(60)
              .Default(string.Empty);

            //Username
            Map(x => x.UserId)
              .Column(FIELD_USERNAME)
              .Not.Nullable()
              .Length(60)
              .Default(string.Empty);

            //Password
            Map(x => x.Password)
              .Column(FIELD_PASSWORD)
              .Not.Nullable()
              .Length(1000)
              .Default(string.Empty);

            //Connection String
            Map(x => x.ConnectionString)
              .Column(FIELD_CONNECTION_STRING)
              .Not.Nullable()
              .Length(1000)
              .Default(string.Empty);

            //Company Id
            Map(x => x.CompanyId)
              .Column(FIELD_COMPANY_ID)
              .Not.Nullable()
              .Length(60)
              .Default(string.Empty);

            //Connector Type
            Map(x => x.ConnectorType)
              .Column(FIELD_CONNECTOR_TYPE)
              .Not.Nullable();

            //Assembly Name
            Map(x => x.CustomAssembly)
              .Column(FIELD_ASSEMBLY_NAME)
              .Length(60)
              .Not.Nullable();

            //Connector Version
            Map(x => x.ConnectorVersion)
              .Column(FIELD_CONNECTOR_VERSION)
              .Length(12)
              .Not.Nullable()
              .Default(string.Empty);

            //Options
            Map(x => x.Options)
              .Column(FIELD_OPTIONS)
              .Length(VARCHAR_MAX_FIELD)
              .Not.Nullable()
              .Default(string.Empty);

            //Auth Id
            Map(x => x.AuthorisationId)
              .Column(FIELD_AUTH_ID)
              .Length(1000)
              .Not.Nullable()
              .Default(string.Empty);

            //Auth Token
            Map(x => x.AuthToken)
              .Column(FIELD_AUTH_TOKEN)
              .Length(1000)
              .Not.Nullable()
              .Default(string.Empty);

            //Refresh Token
            Map(x => x.RefreshToken)
              .Column(FIELD_REFRESH_TOKEN)
              .Length(1000)
              .Not.Nullable()
              .Default(string.Empty);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // DynamicUpdate limits updates to the changed columns, so refreshing AuthToken and
            // RefreshToken does not resend the password or options. The version check still
            // applies to each update and delete.
            OptimisticLock.Version();
        }
    }
}

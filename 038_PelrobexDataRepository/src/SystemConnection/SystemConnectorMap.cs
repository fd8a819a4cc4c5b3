/*
 * Tells Fluent NHibernate how SystemConnector is stored in the SYSTEMS table, and converts between
 * that entity and SystemConnectorDTO. Rows are keyed by connector id plus tenant id, carry a
 * database-generated timestamp version for optimistic locking, and update only changed columns.
 * SystemConnectorMapper encrypts the password, connection string, auth token and refresh token on
 * the way into an entity and decrypts them on the way out. It replaces null text with empty
 * strings so the not-null columns accept every value. Its two entity-updating methods write
 * identical fields onto an existing instance in place.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Mapping;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Repository.SystemConnection
{
    public class SystemConnectorMap : ClassMap<SystemConnector>
    {
        /// <summary>
        /// 2147483647 is int.MaxValue. Options uses it, so that column's declared length is the
        /// largest an int allows.
        /// </summary>
        private const int VARCHAR_MAX_FIELD = 2147483647;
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
        public const string FIELD_TENANTID = "TENANTID";

        public SystemConnectorMap()
        {
            Table(TABLE_ID);

            // The key pairs SYSID with TENANTID, so one connector id can exist once per tenant.
            // TenantId is inherited, since SystemConnector does not declare it.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // Standard properties
            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Not.Nullable()
                .Length(60)
                .Default(string.Empty);
            Map(x => x.UserId)
                .Column(FIELD_USERNAME)
                .Not.Nullable()
                .Length(60)
                .Default(string.Empty);
            // This column holds the encrypted text written by SystemConnectorMapper, so the
            // 1000-character limit bounds the cipher text, not the plain password. The same holds
            // for the connection string and both tokens.
            Map(x => x.Password)
                .Column(FIELD_PASSWORD)
                .Not.Nullable()
                .Length(1000)
                .Default(string.Empty);
            Map(x => x.ConnectionString)
                .Column(FIELD_CONNECTION_STRING)
                .Not.Nullable()
                .Length(1000)
                .Default(string.Empty);
            Map(x => x.CompanyId)
                .Column(FIELD_COMPANY_ID)
                .Not.Nullable()
                .Length(60).Default(string.Empty);
            Map(x => x.ConnectorType)
                .Column(FIELD_CONNECTOR_TYPE)
                .Not.Nullable();
            // Unlike its neighbours, this column has no Default. The not-null rule therefore
            // relies on Initialise and the mapper supplying an empty string.
            Map(x => x.CustomAssembly)
                .Column(FIELD_ASSEMBLY_NAME)
                .Length(60)
                .Not.Nullable();
            Map(x => x.ConnectorVersion)
                .Column(FIELD_CONNECTOR_VERSION)
                .Length(12)
                .Not.Nullable()
                .Default(string.Empty);
            Map(x => x.Options)
                .Column(FIELD_OPTIONS)
                .Length(VARCHAR_MAX_FIELD)
                .Not.Nullable()
                .Default(string.Empty);
            Map(x => x.AuthorisationId)
                .Column(FIELD_AUTH_ID)
                .Length(1000)
                .Not.Nullable()
                .Default(string.Empty);
            Map(x => x.AuthToken)
                .Column(FIELD_AUTH_TOKEN)
                .Length(1000)
                .Not.Nullable()
                .Default(string.Empty);
            Map(x => x.RefreshToken)
                .Column(FIELD_REFRESH_TOKEN)
                .Length(1000)
                .Not.Nullable()
                .Default(string.Empty);
            // Version is a SQL timestamp that the database sets on each write. Generated.Always
            // makes NHibernate read it back after insert and update. The null UnsavedValue marks
            // an entity whose Version is null as not yet saved.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");
            // DynamicUpdate limits each UPDATE statement to the columns that changed.
            DynamicUpdate();
            // Adds a WHERE check on Version to each update. A write against a stale Version
            // matches no row and fails instead of overwriting newer data.
            OptimisticLock.Version();
        }
    }

    public static class SystemConnectorMapper
    {
        /// <summary>
        /// Decrypts the four secret fields, passing an empty string as DecryptString's second
        /// argument. The other strings fall back to empty when null. Version is copied unchanged,
        /// so a later update can send it back for the optimistic-lock check.
        /// </summary>
        public static SystemConnectorDTO Build(SystemConnector systemConnectorServer)
        {
            return new SystemConnectorDTO
            {
                SystemId = systemConnectorServer.Id ?? string.Empty,
                Description = systemConnectorServer.Description ?? string.Empty,
                UserId = systemConnectorServer.UserId ?? string.Empty,
                Password = Utils.Encryption.DecryptString(systemConnectorServer.Password, string.Empty),
                ConnectionString = Utils.Encryption.DecryptString(systemConnectorServer.ConnectionString, string.Empty),
                Company = systemConnectorServer.CompanyId ?? string.Empty,
                SystemType = systemConnectorServer.ConnectorType,
                Assembly = systemConnectorServer.CustomAssembly ?? string.Empty,
                ConnectorVersion = systemConnectorServer.ConnectorVersion ?? string.Empty,
                Options = systemConnectorServer.Options ?? string.Empty,
                AuthToken = Utils.Encryption.DecryptString(systemConnectorServer.AuthToken, string.Empty),
                RefreshToken = Utils.Encryption.DecryptString(systemConnectorServer.RefreshToken, string.Empty),
                AuthorisationId = systemConnectorServer.AuthorisationId ?? string.Empty,
                Version = systemConnectorServer.Version,
            };        
        }

        /// <summary>
        /// Creates a fresh, unsaved entity, and a null SystemId becomes an empty Id. A null secret
        /// becomes an empty string without encryption, while any non-null value, even an empty one,
        /// is encrypted. Example: Password "" is encrypted, but Password null is stored as "".
        /// </summary>
        public static SystemConnector Build(SystemConnectorDTO systemConnectorServer)
        {
            return new SystemConnector
            {
                Id = systemConnectorServer.SystemId ?? string.Empty,
                Description = systemConnectorServer.Description ?? string.Empty,
                UserId = systemConnectorServer.UserId ?? string.Empty,
                Password = systemConnectorServer.Password != null ? Utils.Encryption.EncryptString(systemConnectorServer.Password) : string.Empty,
                ConnectionString = systemConnectorServer.ConnectionString != null ? Utils.Encryption.EncryptString(systemConnectorServer.ConnectionString) : string.Empty,
                CompanyId = systemConnectorServer.Company ?? string.Empty,
                ConnectorType = systemConnectorServer.SystemType,
                CustomAssembly = systemConnectorServer.Assembly ?? string.Empty,
                ConnectorVersion = systemConnectorServer.ConnectorVersion ?? string.Empty,
                Options = systemConnectorServer.Options ?? string.Empty,
                AuthToken = systemConnectorServer.AuthToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.AuthToken) : string.Empty,
                RefreshToken = systemConnectorServer.RefreshToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.RefreshToken) : string.Empty,
                AuthorisationId = systemConnectorServer.AuthorisationId ?? string.Empty,
                Version = systemConnectorServer.Version,
            };
        }

        /// <summary>
        /// Overwrites every mapped field on the passed entity, Id and Version included, and returns
        /// that same instance rather than a copy. TenantId is left untouched.
        /// </summary>
        public static SystemConnector Build(SystemConnectorDTO systemConnectorServer, SystemConnector systemConnectorDb)
        {
            systemConnectorDb.Id = systemConnectorServer.SystemId ?? string.Empty;
            systemConnectorDb.Description = systemConnectorServer.Description ?? string.Empty;
            systemConnectorDb.UserId = systemConnectorServer.UserId ?? string.Empty;
            systemConnectorDb.Password = systemConnectorServer.Password != null ? Utils.Encryption.EncryptString(systemConnectorServer.Password) : string.Empty;
            systemConnectorDb.ConnectionString = systemConnectorServer.ConnectionString != null ? Utils.Encryption.EncryptString(systemConnectorServer.ConnectionString) : string.Empty;
            systemConnectorDb.CompanyId = systemConnectorServer.Company ?? string.Empty;
            systemConnectorDb.ConnectorType = systemConnectorServer.SystemType;
            systemConnectorDb.CustomAssembly = systemConnectorServer.Assembly ?? string.Empty;
            systemConnectorDb.ConnectorVersion = systemConnectorServer.ConnectorVersion ?? string.Empty;
            systemConnectorDb.Options = systemConnectorServer.Options ?? string.Empty;
            systemConnectorDb.AuthToken = systemConnectorServer.AuthToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.AuthToken) : string.Empty;
            systemConnectorDb.RefreshToken = systemConnectorServer.RefreshToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.RefreshToken) : string.Empty;
            systemConnectorDb.AuthorisationId = systemConnectorServer.AuthorisationId ?? string.Empty;
            systemConnectorDb.Version = systemConnectorServer.Version;
            return systemConnectorDb;
        }
        
        /// <summary>
        /// Field for field, this does the same as the three-argument Build: secrets are encrypted
        /// when non-null, other strings default to empty, and Version comes from the DTO. Either
        /// method leaves the entity in the same state.
        /// </summary>
        public static SystemConnector BuildForOAuthUpdate(SystemConnectorDTO systemConnectorServer, SystemConnector systemConnectorDb)
        {
            systemConnectorDb.Id = systemConnectorServer.SystemId ?? string.Empty;
            systemConnectorDb.Description = systemConnectorServer.Description ?? string.Empty;
            systemConnectorDb.UserId = systemConnectorServer.UserId ?? string.Empty;
            systemConnectorDb.Password = systemConnectorServer.Password != null ? Utils.Encryption.EncryptString(systemConnectorServer.Password) : string.Empty;
            systemConnectorDb.ConnectionString = systemConnectorServer.ConnectionString != null ? Utils.Encryption.EncryptString(systemConnectorServer.ConnectionString) : string.Empty;
            systemConnectorDb.CompanyId = systemConnectorServer.Company ?? string.Empty;
            systemConnectorDb.ConnectorType = systemConnectorServer.SystemType;
            systemConnectorDb.CustomAssembly = systemConnectorServer.Assembly ?? string.Empty;
            systemConnectorDb.ConnectorVersion = systemConnectorServer.ConnectorVersion ?? string.Empty;
            systemConnectorDb.Options = systemConnectorServer.Options ?? string.Empty;
            systemConnectorDb.AuthToken = systemConnectorServer.AuthToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.AuthToken) : string.Empty;
            systemConnectorDb.RefreshToken = systemConnectorServer.RefreshToken != null ? Utils.Encryption.EncryptString(systemConnectorServer.RefreshToken) : string.Empty;
            systemConnectorDb.AuthorisationId = systemConnectorServer.AuthorisationId ?? string.Empty;
            systemConnectorDb.Version = systemConnectorServer.Version;
            return systemConnectorDb;
        }
    }
}

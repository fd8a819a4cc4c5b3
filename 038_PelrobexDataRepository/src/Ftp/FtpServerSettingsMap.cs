/*
 * Fluent NHibernate mapping of the FTP server entity onto the FTPSERVERS table, keyed by FTPId
 * together with TenantId. Column names are held in constants, and the descriptive text columns
 * carry length limits. A timestamp column generated by the database drives optimistic locking, and
 * updates write only the columns that changed.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using NHibernate.Type;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Ftp
{
    public class FTPServerSettingsMap : ClassMap<FTPServer>
    {
        private const string TABLE_ID = "FTPSERVERS";
        private const string FIELD_ID = "FTPID";
        private const string FIELD_DESCRIPTION = "FTPDESC";
        private const string FIELD_ADDRESS = "SERVERADDRESS";
        private const string FIELD_USERNAME = "USERNAME";
        private const string FIELD_PASSWORD = "PASSWORD";
        private const string FIELD_SSH_PRIMARY_KEY = "SSHPK";
        private const string FIELD_SSH_KEY_PASSWORD = "SSHPKPASSWORD";
        private const string FIELD_CONNECTION_TYPE = "CONNTYPE";
        private const string FIELD_SSL = "SSL";
        private const string FIELD_IMPLICIT_SSL = "IMPLICITSSL";
        private const string FIELD_SSH = "SSH";
        private const string FIELD_PORT = "PORT";
        private const string FIELD_CONNECT_TIMEOUT = "CONNECTTIMEOUT";
        private const string FIELD_IDLE_TIMEOUT = "IDLETIMEOUT";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public FTPServerSettingsMap()
        {
            Table(TABLE_ID);
            // With this composite key, a given FTPId can appear once per TenantId value. TenantId
            // is mapped only here, as a key property.
            CompositeId()
                .KeyProperty(x => x.FTPId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60);
            Map(x => x.Address).Column(FIELD_ADDRESS).Length(60);
            Map(x => x.UserName).Column(FIELD_USERNAME).Length(60);
            Map(x => x.Password).Column(FIELD_PASSWORD);
            Map(x => x.ConnectionType).Column(FIELD_CONNECTION_TYPE);
            Map(x => x.SSL).Column(FIELD_SSL);
            Map(x => x.ImplicitSSL).Column(FIELD_IMPLICIT_SSL);
            Map(x => x.SSH).Column(FIELD_SSH);
            // SSHPK allows up to 8000 characters and SSHPKPASSWORD up to 1000, against 60 for the
            // descriptive columns. These columns receive the mapper's encrypted output.
            Map(x => x.SSHPrivateKey).Column(FIELD_SSH_PRIMARY_KEY).Length(8000);
            Map(x => x.SSHKeyPassword).Column(FIELD_SSH_KEY_PASSWORD).Length(1000);
            Map(x => x.Port).Column(FIELD_PORT);
            Map(x => x.ConnectTimeOut).Column(FIELD_CONNECT_TIMEOUT);
            Map(x => x.IdleTimeOut).Column(FIELD_IDLE_TIMEOUT);
            // Version is a timestamp that the database regenerates on every insert and update, and
            // NHibernate reads it back. An entity whose Version is null is treated as unsaved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // An update writes only the changed columns and compares the version column. An entity
            // holding a stale version therefore fails to update instead of overwriting a newer
            // row.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}

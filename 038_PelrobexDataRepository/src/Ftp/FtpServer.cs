/*
 * Persistent FTP server settings entity. It holds the address, credentials, SSH key material,
 * security flags, port and timeouts. Both constructors apply the same defaults. The secret fields
 * hold whatever FtpServerMapper writes, which is the output of EncryptString.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;


namespace Pelrobex.Data.Repository.Ftp
{
    [Serializable]
    public class FTPServer : CRUDDomainObject<FTPServer>
    {
        public FTPServer()
        {
            Initialise();
        }

        public FTPServer(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// Members are virtual so NHibernate can create proxies for the entity.
        /// </summary>
        public virtual string FTPId { get; set; }
        public virtual string Description { get; set; }
        public virtual string Address { get; set; }
        public virtual string UserName { get; set; }
        public virtual string Password { get; set; }
        public virtual string SSHPrivateKey { get; set; }
        public virtual string SSHKeyPassword { get; set; }
        public virtual FTPConnectionType ConnectionType { get; set; }
        public virtual bool SSL { get; set; }
        public virtual bool ImplicitSSL { get; set; }
        public virtual bool SSH { get; set; }
        public virtual int Port { get; set; }
        public virtual int ConnectTimeOut { get; set; }
        public virtual int IdleTimeOut { get; set; }
        /// <summary>
        /// The database fills Version. The map declares it generated on every write and treats a
        /// null value as unsaved.
        /// </summary>
        public virtual byte[] Version { get; set; }

        private void Initialise()
        {
            FTPId = string.Empty;
            Description = string.Empty;
            Address = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            SSL = false;
            ImplicitSSL = false;
            SSH = false;
            SSHPrivateKey = string.Empty;
            SSHKeyPassword = string.Empty;
            Port = 0;
            // Port defaults to 0, both timeouts default to 10, and ConnectionType defaults to
            // Passive. A mapper overwrites all of these afterwards.
            ConnectTimeOut = 10;
            IdleTimeOut = 10;
            ConnectionType = FTPConnectionType.Passive;
        }

        /// <summary>
        /// Only FTPId is supplied as a type-specific signature property, even though the table key
        /// also includes TenantId.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("FTPId") };
        }


    }
}

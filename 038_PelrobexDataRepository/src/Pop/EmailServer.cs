/*
 * Persistent entity holding one mail server's connection settings, credentials and OAuth token
 * fields, mapped to its table by the class map. Both constructors run the same initialiser. A new
 * instance therefore holds empty strings rather than nulls, and describes a POP3 server on port
 * 110 using POP authentication with both timeouts at 10. It reports only Id to the base class as
 * its type-specific signature property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Pop
{
    [Serializable]
    public class EmailServer : CRUDDomainObject<EmailServer>
    {
        public EmailServer()
        {
            Initialise();
        }

        public EmailServer(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string Id { get; set; }
        public virtual string Description { get; set; }
        public virtual EMailServerType Type { get; set; }
        public virtual string Host { get; set; }
        public virtual int Port { get; set; }
        public virtual string UserName { get; set; }
        public virtual string Password { get; set; }
        public virtual bool SPA { get; set; }
        public virtual bool SSL { get; set; }
        public virtual bool TLS { get; set; }
        public virtual int ConnectTimeout { get; set; }
        public virtual int ReadTimeout { get; set; }
        public virtual PopServerAuthType ServerAuthenticationType { get; set; }
        public virtual string ClientId { get; set; }
        public virtual string RefreshToken { get; set; }
        public virtual string AccessToken { get; set; }
        public virtual string TokenExpiry { get; set; }
        public virtual string AzureTenantId { get; set; }
        /// <summary>
        /// Row version read back from the database; the map has the database generate it and uses
        /// it for optimistic locking.
        /// </summary>
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Runs from both constructors, so an instance made either way starts with the same values.
        /// Id and Version are not set here and start as null.
        /// </summary>
        private void Initialise()
        {
            ConnectTimeout = 10;
            Description = string.Empty;
            Host = string.Empty;
            Password = string.Empty;
            Port = 110;
            ReadTimeout = 10;
            SPA = false;
            SSL = false;
            TLS = false;
            Type = EMailServerType.POP3;
            UserName = string.Empty;
            ServerAuthenticationType = PopServerAuthType.POPAuth;
            ClientId = string.Empty;
            RefreshToken = string.Empty;
            AccessToken = string.Empty;
            TokenExpiry = string.Empty;
            AzureTenantId = string.Empty;
        }
        #region Classification
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo>
            {
                GetType().GetProperty(nameof(Id))
            };
        }
        #endregion
    }
}

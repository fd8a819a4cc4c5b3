/*
 * Persisted mail server settings keyed by Id. They cover connection details, security flags,
 * timeouts and token fields for server authentication. Initialise gives a new instance a POP3
 * profile with plain POP authentication and no SPA, SSL or TLS. It sets every string except Id to
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class EmailServer : CRUDDomainObject<EmailServer>
    {
        public EmailServer() { Initialise(); }

        public EmailServer(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #region Properties
        /// <summary>
        /// Id is the signature property and is not set by Initialise, so it stays null until
        /// assigned.
        /// </summary>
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
        /// <summary>
        /// The expiry is kept as a string, not a date, so any parsing is left to whoever reads it.
        /// </summary>
        public virtual string TokenExpiry { get; set; }
        public virtual string TennantId { get; set; }
        public virtual byte[] Version { get; set; }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                this.GetType().GetProperty("Id"),
            };
        }

        private void Initialise()
        {
            ConnectTimeout = 10;
            Description = string.Empty;
            Host = string.Empty;
            Password = string.Empty;
            // Port 110 is the standard POP3 port and matches the POP3 Type set below. Changing
            // Type without changing Port leaves the two out of step.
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
            TennantId = string.Empty;
        }
    }
}

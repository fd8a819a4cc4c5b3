/*
 * Persistable outgoing mail server settings, identified by EmailId and exposed through
 * IMailServer. One record covers two kinds of server: the host, credential, SSL, TLS and port
 * fields describe an SMTP server, while the client, tenant and token fields serve the Exchange Web
 * Services type. Type picks which set applies. Both constructors run Initialise, which defaults
 * Type to Smtp and blanks every string except EmailId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class MailServer : CRUDDomainObject<MailServer>, IMailServer
    {

        #region Constructors

        public MailServer()
        {
            Initialise();
        }

        public MailServer(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        [Description("Email Id")]
        public virtual string EmailId { get; set; }

        [Description("Description.")]
        public virtual string Description { get; set; }

        [Description("Smtp Server Type; SMTP or Exchange Web Services")]
        public virtual SmtpServerType Type{ get; set; }
        
        [Description("Host URI.")]
        public virtual string Host { get; set; }
       
        [Description("User Name to login with.")]
        public virtual string UserName { get; set; }

        [Description("Password of the user.")]
        public virtual string Password { get; set; }

        /// <summary>
        /// SSL and TLS are separate booleans, both false on a new object, and Port likewise starts
        /// at 0.
        /// </summary>
        [Description("Signify whether to use secure socket layer; (applies to SMTP Server).")]
        public virtual bool SSL { get; set; }

        [Description("Signify whether to use transport layer security socket layer; (applies to SMTP Server).")]
        public virtual bool TLS { get; set; }

        [Description("The port number; (applies to SMTP Server, SSL Port is 587).")]
        public virtual int Port { get; set; }

        [Description("Office365 client Id (applies to Exchange Web Server type)")]
        public virtual string ClientId { get; set; }

        [Description("Office365 access token (applies to Exchange Web Server type)")]
        public virtual string AccessToken { get; set; }

        [Description("Office365 refresh token (applies to Exchange Web Server type)")]
        public virtual string RefreshToken { get; set; }

        /// <summary>
        /// Kept as a string, so the expiry format is whatever the code that stores the token
        /// writes; it starts empty.
        /// </summary>
        [Description("Office365 access refresh expiry (applies to Exchange Web Server type)")]
        public virtual string TokenExpiry { get; set; }

        [Description("Office365 client tennant Id (applies to Exchange Web Server type)")]
        public virtual string TennantId { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // EmailId is the sole signature property. Initialise does not set it, so a new server
            // has a null EmailId until one is assigned.
            return new[]
                {
                    GetType().GetProperty( "EmailId" )
                };
        }

        private void Initialise()
        {
            Description = String.Empty;
            Type = SmtpServerType.Smtp;
            Host = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            ClientId = string.Empty;
            RefreshToken = String.Empty;
            AccessToken = String.Empty;
            TokenExpiry = String.Empty;
            TennantId = string.Empty;
        }
    }
}

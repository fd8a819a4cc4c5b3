/*
 * A web user record keyed by WebUserId. It holds authentication and throttle settings, an enabled
 * flag, its listener endpoints, custom property values and RSA-encrypted credentials. The
 * Credentials property decrypts CredentialsInternal on first read and caches the result. Save and
 * Update re-encrypt it through SerializeCredentials before calling the base method, so the stored
 * string changes only when the credentials were read or set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class WebUser : CrudDomainObjectLifeTimeBase<WebUser>, ILifetimeBase
    {
        #region Constructors

        public WebUser() { Initialise(); }

        public WebUser(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        public virtual string WebUserId { get; set; }
        public virtual Guid UserToken { get; set; }

        public virtual HttpAuthenticationType HttpAuthenticationType { get; set; }
        public virtual HttpThrottle HttpThrottleType { get; set; }
        public virtual int? RequestPerSecond { get; set; }
        public virtual bool IsEnabled { get; set; }
        /// <summary>
        /// Both collections have protected setters; outside code changes their contents, not the
        /// lists themselves.
        /// </summary>
        public virtual IList<HttpListenerEndpoint> HttpListenerEndpoints { get; protected set; }
        public virtual IList<CustomPropertyValue> CustomPropertyValues { get; protected set; }

        #endregion

        public virtual Credentials Credentials
        {
            get
            {
                // The flag is shared with the setter and with SerializeCredentials. Once it is
                // true, later reads return the cached object and saves re-encrypt it.
                if (!_hasDecryptedCredentials)
                {
                    var str = RSAHelper.DecryptString(CredentialsInternal);
                    _credentials = new Credentials(str);
                    _hasDecryptedCredentials = true;
                }
                return _credentials;
            }
            set
            {
                // Setting the value marks it as decrypted, so a null or new value is never
                // overwritten by decrypting the old stored string.
                _credentials = value;
                _hasDecryptedCredentials = true;
            }
        }

        protected internal virtual string CredentialsInternal { get; protected set; }



        public override void Update()
        {
            // Encryption must run before the base call so that the persisted string reflects the
            // current credentials.
            SerializeCredentials();
            base.Update();
        }

        public override void Save()
        {
            SerializeCredentials();
            base.Save();
        }

        public override void Delete()
        {
            // ToList copies the endpoint list before the loop. Single throws if an endpoint holds
            // no user with this WebUserId, or more than one.
            HttpListenerEndpoints.ToList().ForEach(
                e =>
                {
                    var user = e.WebUsers.Single(u => u.WebUserId == this.WebUserId);
                    e.WebUsers.Remove(user);
                }
            );

            CustomPropertyValues.Clear();
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                this.GetType().GetProperty("WebUserId"),
            };
        }

        private bool _hasDecryptedCredentials;
        private Credentials _credentials;

        private void SerializeCredentials()
        {
            // If credentials were never read or set, the existing stored value is kept; a new
            // user with no stored value gets an encrypted empty string.
            if (!_hasDecryptedCredentials && CredentialsInternal != null) return;
            CredentialsInternal = RSAHelper.EncryptString(_credentials?.ToString() ?? string.Empty);
        }

        private void Initialise()
        {
            // New users default to OAuth 2.0 (bearer token) authentication, no throttling, and disabled.
            HttpAuthenticationType = HttpAuthenticationType.eOAuth20;
            HttpThrottleType = HttpThrottle.eNone;
            RequestPerSecond = null;
            IsEnabled = false;
            HttpListenerEndpoints = new List<HttpListenerEndpoint>();
            CustomPropertyValues = new List<CustomPropertyValue>();
        }
    }
}

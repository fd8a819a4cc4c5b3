/*
 * Persistent web user record whose identity is a WebUserId plus a TenantId. It holds HTTP
 * authentication and throttling settings, an encrypted credentials string, and lists of linked
 * listener endpoints and custom property values. Both constructors run Initialise, so a new
 * instance starts disabled, with no authentication or throttling and with empty, non-null
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.WebUsers
{
    /// <summary>
    /// Repository entity class.
    /// </summary>
    [Serializable]
    public class WebUser : CRUDDomainObject<WebUser>
    {
        #region Constructors
        public WebUser()
        {
            Initialise();
        }

        public WebUser(ISessionBuilder sessionBuilder) : base(sessionBuilder)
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
        public virtual IList<HttpListenerEndpoint> HttpListenerEndpoints { get; protected set; }
        public virtual IList<CustomPropertyValue> CustomPropertyValues { get; protected set; }
        /// <summary>
        /// Holds the encrypted 'username:::password' text that WebUserMapper produces on the way in
        /// and decrypts on the way out.
        /// </summary>
        public virtual string CredentialsInternal { get; set; }
        #endregion

        public override void Delete()
        {
            base.Delete();
            // The custom property values are cleared after the base delete; the map applies
            // all-delete-orphan cascading to this collection.
            CustomPropertyValues.Clear();
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Signature comparison uses the same pair as the composite key in WebUserMap:
            // WebUserId and TenantId.
            return new[] { GetType().GetProperty("WebUserId"), GetType().GetProperty("TenantId") };
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void Initialise()
        {
            HttpAuthenticationType = HttpAuthenticationType.eNone;
            HttpThrottleType = HttpThrottle.eNone;
            RequestPerSecond = null;
            IsEnabled = false;
            HttpListenerEndpoints = new List<HttpListenerEndpoint>();
            CustomPropertyValues = new List<CustomPropertyValue>();
        }
    }
}

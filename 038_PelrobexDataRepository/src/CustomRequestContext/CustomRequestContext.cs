/*
 * NHibernate entity that pairs request and response context text with an HTTP listener endpoint
 * and a web user.
 */
using System.Collections.Generic;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.CustomRequestContext
{
    public class CustomRequestContext : CRUDDomainObject<CustomRequestContext>
    {
        public virtual int RequestContextId { get; set; }

        public virtual string RequestContext { get; set; }

        public virtual string ResponseContext { get; set; }

        public virtual HttpListenerEndpoint HttpListenerEndpoint { get; set; }

        public virtual WebUser WebUser { get; set; }

        /// <summary>
        /// Returns only RequestContextId, with no TenantId, as the type-specific signature
        /// property.
        /// </summary>
        protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty(nameof(RequestContextId)) };
        }
    }
}

/*
 * Stores a request context string and its response context for an HttpListenerEndpoint and a
 * WebUser. It inherits the created, updated and deleted stamps from CrudDomainObjectLifeTimeBase,
 * whose Save resets them. RequestContextId is its identity.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{  
    public class CustomRequestContext: CrudDomainObjectLifeTimeBase<CustomRequestContext > , ILifetimeBase
    {
        public virtual int RequestContextId { get; set; }
        public virtual string RequestContext { get; set; }
        public virtual string ResponseContext { get; set; }
        public virtual HttpListenerEndpoint HttpListenerEndpoint { get; set; }
        public virtual WebUser WebUser { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo> { GetType().GetProperty("RequestContextId") };
        }

    }
}

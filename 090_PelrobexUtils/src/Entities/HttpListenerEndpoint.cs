/*
 * Configures one HTTP listener endpoint: method, routes, error message path, throttling, timeout,
 * tracing, anonymous access, a custom property set, allowed web users and a job id. It inherits
 * lifetime stamps from CrudDomainObjectLifeTimeBase, and its identity is the string
 * HttpListenerEndpointId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class HttpListenerEndpoint : CrudDomainObjectLifeTimeBase<HttpListenerEndpoint>, ILifetimeBase
    {
        public HttpListenerEndpoint()
        {
            Initialise();
        }

        public HttpListenerEndpoint(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        /// <summary>
        /// The id is a string with no default, so it stays null until it is assigned.
        /// </summary>
        public virtual string HttpListenerEndpointId { get; set; }

        public virtual string Description { get; set; }

        public virtual HttpMethod HttpMethod { get; set; }

        public virtual string Route { get; set; }

        public virtual string SecondRoute { get; set; }

        public virtual string ErrorMessagePath { get; set; }

        public virtual HttpThrottle HttpThrottleType { get; set; }

        public virtual int? RequestPerSecond { get; set; }

        public virtual int? ResultHttpStatusCode { get; set; }

        public virtual int RequestTimeout { get; set; }

        public virtual bool Trace { get; set; }

        public virtual bool AllowAnonymous { get; set; }

        public virtual CustomPropertySet CustomPropertySet { get; set; }

        /// <summary>
        /// The setter is protected, so callers change membership through the list itself.
        /// Initialise gives a new endpoint an empty list.
        /// </summary>
        public virtual IList<WebUser> WebUsers { get; protected set; }

        public virtual string JobId { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo> { GetType().GetProperty("HttpListenerEndpointId") };
        }

        private void Initialise()
        {
            Description = string.Empty;
            // A new endpoint defaults to GET with eNone throttling, null RequestPerSecond and
            // ResultHttpStatusCode, tracing off and a RequestTimeout of 60. AllowAnonymous keeps
            // the bool default of false.
            HttpMethod = HttpMethod.Get;
            Route = string.Empty;
            SecondRoute = string.Empty;
            HttpThrottleType = HttpThrottle.eNone;
            RequestPerSecond = null;
            ErrorMessagePath = string.Empty;
            Trace = false;

            ResultHttpStatusCode = null;
            RequestTimeout = 60;

            JobId = string.Empty;
            WebUsers = new List<WebUser>();
        }
    }
}

/*
 * Describes one HTTP listener endpoint: its method and two routes, throttling, timeout, tracing,
 * audit dates, anonymous access and attached users and property set. The only logic is the
 * constructor's request timeout of 60; reference members stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.HttpListenerEndpoints
{
    /// <summary>
    /// 
    /// This class represents an endpoint and it's attributes.
    /// 
    /// The class holds the definition of the endpoints, but not
    /// the collections of request data. 
    /// 
    /// </summary>
    public class HttpListenerEndpointDto
    {
        public HttpListenerEndpointDto()
        {
            RequestTimeout = 60;
        }
        public string HttpListenerEndpointId { get; set; }
        public string Description { get; set; }        
        public HttpMethod HttpMethod { get; set; }        
        public string Route { get; set; }        
        public string SecondRoute { get; set; }

        public string ErrorMessagePath { get; set; }
        public HttpThrottle HttpThrottleType { get; set; }        
        /// <summary>
        /// Nullable, so null separates "not set" from an explicit 0.
        /// </summary>
        public int? RequestPerSecond { get; set; }        
        public int? ResultHttpStatusCode { get; set; }
        public int RequestTimeout { get; set; }

        public bool Trace { get; set; }

        public DateTimeOffset DateCreated { get; set; }
        public DateTimeOffset DateUpdated { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset DateDeleted { get; set; }
        public bool AllowAnonymous { get; set; }

        /// <summary>
        /// The id and the loaded object are separate members; nothing keeps them in step.
        /// </summary>
        public int? CustomPropertySetId { get; set; }
        public CustomPropertySetDto CustomPropertySet { get; set; }
        /// <summary>
        /// Not initialized, so callers must check for null before enumerating.
        /// </summary>
        public List<WebUserDto> WebUsers { get; set; }
        public string JobId { get; set; }
    }
}

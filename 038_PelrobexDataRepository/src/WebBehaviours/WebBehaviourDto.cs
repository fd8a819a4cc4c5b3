/*
 * Carries one web behaviour's settings: base URL, authentication choice, throttle, paging, error
 * paths, a trace flag and headers. GetWebBehaviourByIdHandler fills it through
 * WebBehaviourMapper.Build with includeAuth false. The three enum properties are set explicitly to
 * None, so a new instance means no authentication, no throttle and no paging.
 */
namespace Pelrobex.Data.Repository.WebBehaviours
{
    using System;
    using System.Collections.Generic;
    using Pelrobex.Resources;
    
    public class WebBehaviourDto
    {
        public String BehaviourId
        {
            get;
            set;
        }
        
        public String Description
        {
            get;
            set;
        }
        
        public String BaseUrl
        {
            get;
            set;
        }
        
        public HttpAuthenticationType AuthenticationType
        {
            get;
            set;
        } = HttpAuthenticationType.None;
        
        public String AuthenticationId
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as Object, so readers must cast it to a concrete type. Nothing in this class ties
        /// that type to AuthenticationType or AuthenticationId.
        /// </summary>
        public Object AuthenticationObject
        {
            get;
            set;
        }

        /// <summary>
        /// Throttle and page settings are kept as single strings next to their enum choices; this
        /// class does not parse them.
        /// </summary>
        public String HttpThrottleSettings
        {
            get;
            set;
        }
        
        public HttpThrottle HttpThrottleType
        {
            get;
            set;
        } = HttpThrottle.None;
        
        public String PageSettings
        {
            get;
            set;
        }
        
        public String ErrorIDPath
        {
            get;
            set;
        }
        
        public String ErrorMessagePath
        {
            get;
            set;
        }
        
        public Paging PagingType
        {
            get;
            set;
        } = Paging.None;

        public Boolean Trace
        {
            get;
            set;
        }

        /// <summary>
        /// Headers starts as null rather than an empty dictionary, so callers must create it before
        /// adding entries.
        /// </summary>
        public Dictionary<String, String> Headers
        {
            get;
            set;
        }
    }
}

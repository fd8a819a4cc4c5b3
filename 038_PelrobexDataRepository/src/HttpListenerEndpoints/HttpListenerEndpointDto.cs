namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Data.Repository.CustomPropertySets;
    using Pelrobex.Data.Repository.WebUsers;
    using Pelrobex.Resources;
    
    /// <summary>
    ///     Front End Data TransferObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class HttpListenerEndpointDto
    {
        /// <summary>
        /// The only DTO here with a constructor default.
        /// </summary>
        public HttpListenerEndpointDto()
        {
            // Requests time out at 60 unless overridden; a data-contract deserializer skips
            // constructors, so such instances keep 0 unless the value is in the payload.
            this.RequestTimeout = 60;
        }

        /// <summary>
        /// Gets or sets the HttpListenerEndpointId.
        /// </summary>
        [DataMember]
        public String HttpListenerEndpointId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Description.
        /// </summary>
        [DataMember]
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the HTTP Method for this HttpListenerEndpoint.
        /// </summary>
        [DataMember]
        public HttpMethod HttpMethod
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Route.
        /// </summary>
        [DataMember]
        public String Route
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional route.
        /// </summary>
        /// <value>
        /// The additional route.
        /// </value>
        [DataMember]
        public String SecondRoute
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the error message path.
        /// </summary>
        /// <value>The error message path.</value>
        [DataMember]
        public String ErrorMessagePath
        {
            get;
            set;
        }

        /// <summary>
        /// Read together with RequestPerSecond, which may be null.
        /// </summary>
        [DataMember]
        public HttpThrottle HttpThrottleType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the request per second.
        /// </summary>
        /// <value>The request per second.</value>
        [DataMember]
        public Int32? RequestPerSecond
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the result HTTP status code.
        /// </summary>
        /// <value>The result HTTP status code.</value>
        [DataMember]
        public Int32? ResultHttpStatusCode
        {
            // Null means no fixed status code has been set.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the request timeout.
        /// </summary>
        /// <value>The request timeout.</value>
        [DataMember]
        public Int32 RequestTimeout
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether trace is enabled.
        /// </summary>
        /// <value><c>true</c> if trace; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean Trace
        {
            get;
            set;
        }

        /// <summary>
        /// Sits beside WebUsers; nothing here ties the two.
        /// </summary>
        [DataMember]
        public Boolean AllowAnonymous
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Custom Property Set Id.
        /// </summary>
        /// <value>The Custom Property Set Id.</value>
        [DataMember]
        public Int32? CustomPropertySetId
        {
            // The id and the nested set are independent; either may be null or not match the
            // other.
            get;
            set;
        }
        
        /// <summary>
        ///     Gets or sets the Custom Property Set.
        /// </summary>
        /// <value>The Custom Property Set.</value>
        [DataMember]
        public CustomPropertySetDto CustomPropertySet
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the WebUsers.
        /// </summary>
        /// <value>The WebUsers.</value>
        [DataMember]
        public System.Collections.Generic.List<WebUserDto> WebUsers
        {
            // Null unless assigned; not initialised to empty.
            get;
            set;
        }

        [DataMember]
        public String JobId
        {
            get;
            set;
        }
    }
}

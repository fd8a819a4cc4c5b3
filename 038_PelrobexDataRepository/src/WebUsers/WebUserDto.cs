namespace Pelrobex.Data.Repository.WebUsers
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Resources;
    
    /// <summary>
    /// Data Transfer Object - Http User Account
    /// </summary>
    [Serializable]
    [DataContract]
    public class WebUserDto
    {
        /// <summary>
        ///     Gets or sets the HTTP User Id.
        /// </summary>
        [DataMember]
        public String WebUserId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the User Token.
        /// </summary>
        /// <value>The User Token.</value>
        [DataMember]
        public String UserToken
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the authentication.
        /// </summary>
        /// <value>The type of the authentication.</value>
        [DataMember]
        public HttpAuthenticationType HttpAuthenticationType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the requests per second.
        /// </summary>
        /// <value>The type of the requests per second.</value>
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
        public int? RequestPerSecond
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Username.
        /// </summary>
        /// <value>The Username.</value>
        [DataMember]
        public String Username
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember]
        public String Password
        {
            get;
            set;
        }
    }
}

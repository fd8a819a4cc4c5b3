namespace Pelrobex.Data.Model.Smtp
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Resources;
    
    /// <summary>
    /// Carries credentials and tokens as plain strings; every DataMember, Password and tokens
    /// included, goes out with any data-contract serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SmtpDto
    {
        /// <summary>
        /// Gets or sets the EmailId.
        /// </summary>
        [DataMember]
        public String EmailId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember]
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the server .
        /// </summary>
        /// <value>The type of the email server .</value>
        [DataMember]
        public SmtpServerType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Host.
        /// </summary>
        [DataMember]
        public String Host
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the UserName.
        /// </summary>
        [DataMember]
        public String UserName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember]
        public String Password
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SSL.
        /// </summary>
        [DataMember]
        public Boolean SSL
        {
            // SSL and TLS are separate flags; nothing here stops both being set.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TLS.
        /// </summary>
        [DataMember]
        public Boolean TLS
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Port.
        /// </summary>
        [DataMember]
        public Int32 Port
        {
            // Defaults to zero when not set; no range is enforced.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Tennant Id.
        /// </summary>
        /// <value>The Tennant Id.</value>
        [DataMember]
        public String TennantId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Client Id.
        /// </summary>
        /// <value>The Client Id.</value>
        [DataMember]
        public String ClientId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Azure tenant of the Office 365 app registration.
        /// </summary>
        [DataMember]
        public String AzureTenantId
        {
            get;
            set;
        }
        
        /// <summary>
        ///     Gets or sets the Refresh Token.
        /// </summary>
        /// <value>The Refresh Token.</value>
        [DataMember]
        public String RefreshToken
        {
            get;
            set;
        }
        
        /// <summary>
        ///     Gets or sets the Access Token.
        /// </summary>
        /// <value>The Access Token.</value>
        [DataMember]
        public String AccessToken
        {
            get;
            set;
        }
        
        /// <summary>
        ///     Gets or sets the Token Expiry.
        /// </summary>
        /// <value>The Token Expiry.</value>
        [DataMember]
        public String TokenExpiry
        {
            // Held as a string, so any parsing of the expiry is left to the caller.
            get;
            set;
        }
    }
}

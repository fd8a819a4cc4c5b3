namespace Pelrobex.Data.Repository.Pop
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Resources;
    
    /// <summary>
    ///    Front End Data Transfer Object - POP Server configuration
    /// </summary>
    [Serializable]
    [DataContract]
    public class PopDto
    {
        /// <summary>
        ///     Gets or sets the Id.
        /// </summary>
        [DataMember]
        public String Id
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
        ///     Gets or sets the type of the server .
        /// </summary>
        /// <value>The type of the email server .</value>
        [DataMember]
        public EMailServerType Type
        {
            // Uses EMailServerType, not SmtpServerType as the SMTP objects do.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Host.
        /// </summary>
        [DataMember]
        public String Host
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Port.
        /// </summary>
        [DataMember]
        public Int32 Port
        {
            // Zero unless set; no port range is checked.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the UserName.
        /// </summary>
        [DataMember]
        public String UserName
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

        /// <summary>
        ///     Gets or sets a value indicating whether SPA .
        /// </summary>
        /// <value><c>true</c> if SPA ; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean SPA
        {
            // SPA, SSL and TLS are independent flags.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether SSL .
        /// </summary>
        /// <value><c>true</c> if SSL ; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean SSL
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether TLS .
        /// </summary>
        /// <value><c>true</c> if TLS ; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean TLS
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Connect Timeout.
        /// </summary>
        /// <value>The Connect Timeout.</value>
        [DataMember]
        public int ConnectTimeout
        {
            // Plain int with a default of zero; the unit is not fixed here.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the ReadTimeout.
        /// </summary>
        /// <value>The read Timeout.</value>
        [DataMember]
        public int ReadTimeout
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the server authentication type.
        /// </summary>
        /// <value>The server authentication type.</value>
        [DataMember]
        public PopServerAuthType ServerAuthenticationType
        {
            // OAuth fields below apply alongside this type; all are optional strings.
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
            // Held as a string, so the caller parses it.
            get;
            set;
        }
    }
}

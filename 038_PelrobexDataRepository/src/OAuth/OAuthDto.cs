namespace Pelrobex.Data.Repository.OAuth
{
    using System;
    using Pelrobex.Resources;
    
    /// <summary>
    /// Not Serializable; holds secrets, tokens and request settings as plain strings.
    /// </summary>
    public class OAuthDto
    {
        /// <summary>
        ///     Gets or sets the OAuth Id.
        /// </summary>
        /// <value>The OAuth Id.</value>
        public String OAuthId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Refresh Id.
        /// </summary>
        /// <value>The refresh Id.</value>
        public String RefreshId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Description.
        /// </summary>
        /// <value>The Description.</value>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the consumer as basic.
        /// </summary>
        /// <value>The Consumer as basic.</value>
        public Boolean ConsumerAsBasic
        {
            // A boolean paired with ConsumerKey and ConsumerSecret; no rule links them here.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the ConsumerKey.
        /// </summary>
        /// <value>The ConsumerKey.</value>
        public String ConsumerKey
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Consumer Secret.
        /// </summary>
        /// <value>The Consumer Secret.</value>
        public String ConsumerSecret
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the user as basic.
        /// </summary>
        /// <value>The user as basic.</value>
        public Boolean UserAsBasic
        {
            // A boolean paired with UserName and Password; no rule links them here.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the UserName.
        /// </summary>
        /// <value>The UserName.</value>
        public String UserName
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public String Password
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Token URL.
        /// </summary>
        /// <value>The Token URL.</value>
        public String TokenURL
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Authorise URL.
        /// </summary>
        /// <value>The Authorise URL.</value>
        public String AuthoriseURL
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Token Path.
        /// </summary>
        /// <value>The token path.</value>
        public String TokenPath
        {
            // TokenPath, RefreshPath, ExpiryPath and ErrorPath are stored as text and are not
            // checked here.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Refresh Path.
        /// </summary>
        /// <value>The Refresh Path.</value>
        public String RefreshPath
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Expiry Path.
        /// </summary>
        /// <value>The Expiry Path.</value>
        public String ExpiryPath
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Error Path.
        /// </summary>
        /// <value>The Error Path.</value>
        public String ErrorPath
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to persist token .
        /// </summary>
        /// <value><c>true</c> if the token  is persistent ; otherwise, <c>false</c>.</value>
        public Boolean PersistToken
        {
            // A flag kept beside PersistentToken; nothing here ties their values together.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Persistent Token.
        /// </summary>
        /// <value>The Persistent Token.</value>
        public String PersistentToken
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Refresh Token.
        /// </summary>
        /// <value>The Refresh Token.</value>
        public String RefreshToken
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets theToken Expiry Date/Time.
        /// </summary>
        /// <value>The Token Expiry Date/Time.</value>
        public String TokenExpiry
        {
            // A string, not a DateTime, so parsing and culture are up to the reader; see
            // CultureInfo.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the HTTP Request Type.
        /// </summary>
        /// <value>The HTTP Request Type.</value>
        public String HttpRequestType
        {
            // Free text; it is not checked against an enum.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the request.
        /// </summary>
        /// <value>The type of the request.</value>
        public OAuthTokenRequestType TokenRequestType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the token request headers.
        /// </summary>
        /// <value>The token request headers.</value>
        public String TokenRequestHeaders
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the token request Settings. (Pairs of name/XPath added to message)
        /// </summary>
        /// <value>The token request Settings</value>
        public String TokenRequestSettings
        {
            // Stored as one string; the doc comment describes it as name/XPath pairs.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the refresh Request Settings.
        /// </summary>
        /// <value>The refresh Request Settings.</value>
        public String RefreshRequestSettings
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the token request user agent.
        /// </summary>
        /// <value>The token request user agent.</value>
        public String TokenRequestUserAgent
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Authenticated Headers.
        /// </summary>
        /// <value>The Authenticated Headers.</value>
        public String AuthenticatedHeaders
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Authenticated Header Token.
        /// </summary>
        /// <value>The Authenticated Header Token.</value>
        public String AuthHeaderToken
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Authenticated Prefix.
        /// </summary>
        /// <value>The Authenticated Prefix.</value>
        public String AuthenticatedPrefix
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Response MIME type.
        /// </summary>
        /// <value>The Response MIME type.</value>
        public String ResponseMimeType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the connection timeout.
        /// </summary>
        /// <value>The connection timeout.</value>
        public Int32 ConnectionTimeout
        {
            // Zero unless set; the unit is not fixed here.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether trace is enabled.
        /// </summary>
        /// <value><c>true</c> if trace; otherwise, <c>false</c>.</value>
        public Boolean Trace
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the test URL.
        /// </summary>
        /// <value>The test URL.</value>
        public String TestUrl
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the culture info.
        /// </summary>
        /// <value>The culture info.</value>
        public String CultureInfo
        {
            // Stored as a name string; it is not checked to be a real culture.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the proxied request Id.
        /// </summary>
        /// <value>The proxied request Id.</value>
        public String ProxiedRequestId
        {
            get;
            set;
        }
    }
}

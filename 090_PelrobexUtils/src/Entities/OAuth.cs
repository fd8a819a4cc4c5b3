/*
 * Persistable settings for obtaining and using an OAuth token. They cover where and how to request
 * it, how to pick the token, refresh token, expiry and error out of the response, and how to
 * attach the token to later requests. The class holds values only, and the request itself is made
 * elsewhere. Private constants supply the defaults that Initialise writes, so a new object starts
 * with a POST, URL-encoded request, a 30-second timeout, the standard Authorization header, and
 * paths for access_token and error_message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class OAuth : CRUDDomainObject<OAuth>
    {
        /// <summary>
        /// Standard HTTP header name, used as the default AuthHeaderToken.
        /// </summary>
        private const string AUTH_HEADER_TOKEN = "Authorization";
        /// <summary>
        /// Default AuthenticatedPrefix. The %[token] marker is stored as written, and nothing in
        /// this class replaces it with a token.
        /// </summary>
        private const string PREFIX_VALUE = "OAuth %[token]";

        /// <summary>
        /// Defaults for TokenPath and ErrorPath, each written as a root-level path.
        /// </summary>
        private const string TOKEN_XPATH = "/access_token";
        private const string ERROR_PATH = "/error_message";

        /// <summary>
        /// Default HttpRequestType, held as plain text rather than an enum, so any verb text can be
        /// stored.
        /// </summary>
        private const string HTTP_REQUEST_TYPE = "POST";

        /// <summary>
        /// Default ConnectionTimeout, in seconds according to that property's description. These
        /// constants affect only what Initialise assigns, and later assignments replace them.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 30;

        #region Constructors

        public OAuth()
        {
            Initialise();
        }

        public OAuth(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        [Description("OAuth ID.")]
        public virtual string OAuthId { get; set; }

        /// <summary>
        /// A string key of another settings record rather than an object reference, so nothing here
        /// loads or checks it. It is empty by default.
        /// </summary>
        [Description("FK to oauth setting to obtain refresh token.")]
        public virtual string RefreshId { get; set; }

        [Description("OA Settings Description.")]
        public virtual string Description { get; set; }
        
        /// <summary>
        /// ConsumerAsBasic and UserAsBasic are independent flags, both false by default. They
        /// choose header basic authentication for the consumer pair and the user pair respectively.
        /// </summary>
        [Description("Signify whether the consumer key must be passed as a basic authentication in the request headers.")]
        public virtual bool ConsumerAsBasic { get; set; }

        [Description("Consumer Key.")]
        public virtual string ConsumerKey { get; set; }

        [Description("Consumer Secret.")]
        public virtual string ConsumerSecret { get; set; }
        
        [Description("Signify whether the user name and password must be passed as a basic authentication in the request headers.")]
        public virtual bool UserAsBasic { get; set; }

        [Description("User Name.")]
        public virtual string UserName { get; set; }

        [Description("User Password.")]
        public virtual string Password { get; set; }

        [Description("Url used to obtain the token.")]
        public virtual string TokenURL { get; set; }

        [Description("Url to use when authorising, if client authorisation is required.")]
        public virtual string AuthoriseURL { get; set; }
        
        [Description("JSON/XPath to return the authentication token.")]
        public virtual string TokenPath { get; set; }

        [Description("JSON/XPath to return the authentication refresh token.")]
        public virtual string RefreshPath { get; set; }

        [Description("JSON/XPath to return the authentication toke expiry.")]
        public virtual string ExpiryPath { get; set; }

        [Description("JSON/XPath to return the error message if there is a problem requesting the token.")]
        public virtual string ErrorPath { get; set; }

        [Description("Whether to persist token, i.e. create job to refresh token.")]
        public virtual bool PersistToken { get; set; }

        /// <summary>
        /// PersistentToken, RefreshToken and TokenExpiry are plain strings that all start empty.
        /// PersistToken, false by default, is a separate switch.
        /// </summary>
        [Description("Where the token should be persisted.")]
        public virtual string PersistentToken { get; set; }

        [Description("Where the refresh token should be persisted.")]
        public virtual string RefreshToken { get; set; }
       
        [Description("Where the token expiry should be persisted.")]
        public virtual string TokenExpiry { get; set; }

        [Description("The type of the http request used to request the token.")]
        public virtual string HttpRequestType { get; set; }

        /// <summary>
        /// Defaults to UrlEncoded, alongside the POST default for HttpRequestType.
        /// </summary>
        [Description("Determines how the request is to be made, i.e. JSON or Url Form Encoded.")]
        public virtual OAuthTokenRequestType TokenRequestType { get; set; }

        [Description("Headers used when requesting the token.")]
        public virtual string TokenRequestHeaders { get; set; }

        [Description("Settings used when requesting the token.")]
        public virtual string TokenRequestSettings { get; set; }
        
        [Description("Settings used when requesting the refresh token.")]
        public virtual string RefreshRequestSettings { get; set; }

        [Description("The user agent used to request the token.")]
        public virtual string TokenRequestUserAgent { get; set; }        
       
        [Description("The token and headers to append to authorised requests.")]
        public virtual string AuthenticatedHeaders { get; set; }

        [Description("The name of the header token added to authorised requests.")]
        public virtual string AuthHeaderToken { get; set; }

        [Description("The prefix to prepend to the token in the authorised requests.")]
        public virtual string AuthenticatedPrefix { get; set; }

        [Description("The response mime type when requesting the token.")]
        public virtual string ResponseMimeType { get; set; }

        [Description("The length of time to wait for a http response (seconds).")]
        public virtual int ConnectionTimeout { get; set; }

        [Description("Set trace for debugging.")]
        public virtual bool Trace { get; set; }

        [Description("Test url to confirm validity of the token and settings.")]
        public virtual string TestUrl { get; set; }

        [Description("The culture information specification.")]
        public virtual string CultureInfo { get; set; }

        /// <summary>
        /// A string key, empty by default, like RefreshId.
        /// </summary>
        [Description("The Id of the Proxied request.")]
        public virtual string ProxiedRequestId { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // OAuthId is the only property returned here, looked up by name. Initialise does not
            // set it, so it is null on a new object.
            return new[]
                {
                    GetType().GetProperty( "OAuthId" )
                };
        }

        private void Initialise()
        {
            // Every string other than OAuthId and Version starts as empty text or a constant, so a
            // new object shows "" rather than null.
            RefreshId = String.Empty;
            Description = String.Empty;

            ConsumerAsBasic = false;
            ConsumerKey = String.Empty;
            ConsumerSecret = String.Empty;

            TokenURL = String.Empty;
            AuthoriseURL = String.Empty;

            TokenPath = TOKEN_XPATH;
            RefreshPath = String.Empty;
            ExpiryPath = String.Empty;
            TokenExpiry = String.Empty;

            PersistToken = false;
            PersistentToken = String.Empty;
            RefreshToken = String.Empty;

            HttpRequestType = HTTP_REQUEST_TYPE;
            TokenRequestType = OAuthTokenRequestType.UrlEncoded;
            TokenRequestHeaders = String.Empty;
            TokenRequestSettings = String.Empty;

            AuthHeaderToken = AUTH_HEADER_TOKEN;
            AuthenticatedPrefix = PREFIX_VALUE;
            ErrorPath = ERROR_PATH;

            TokenRequestUserAgent = String.Empty;
            AuthenticatedHeaders = String.Empty;

            ResponseMimeType = String.Empty;
            ConnectionTimeout = CONNECTION_TIMEOUT;

            UserAsBasic = false;
            UserName = String.Empty;
            Password = String.Empty;

            TestUrl = String.Empty;

            CultureInfo = String.Empty;
            ProxiedRequestId = String.Empty;
            RefreshRequestSettings = String.Empty;
            // Trace and the two basic-authentication flags end up false, the same as the bool
            // default, but they are set explicitly here.
            Trace = false;
        }

        #endregion

    }
}

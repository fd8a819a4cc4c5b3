/*
 * Holds the stored settings and token state for one OAuth connection. These cover consumer and
 * user credentials, the token and authorise URLs, and the paths used to read the token, refresh
 * token, expiry and error from a response. They also cover extra request headers and settings, and
 * the header and prefix applied to authenticated calls. The constructor runs Initialise, so a new
 * instance starts with empty strings, false flags and the defaults from the private constants
 * rather than nulls; OAuthId and Version are the exceptions and stay unset. For signature
 * comparison inherited from DomainObject, this type contributes OAuthId.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.OAuth
{
    [System.Serializable]
    public class OAuth : DomainObject
    {
        /// <summary>
        /// Default header name that Initialise stores in AuthHeaderToken.
        /// </summary>
        private const string AUTH_HEADER_TOKEN = "Authorization";
        /// <summary>
        /// Default value for AuthenticatedPrefix, kept here as literal text.
        /// </summary>
        private const string PREFIX_VALUE = "OAuth %[token]";
        /// <summary>
        /// Default for TokenPath; ERROR_PATH below is likewise the default for ErrorPath.
        /// </summary>
        private const string TOKEN_XPATH = "/access_token";
        private const string ERROR_PATH = "/error_message";
        private const string HTTP_REQUEST_TYPE = "POST";
        /// <summary>
        /// Default for ConnectionTimeout; OAuthMap gives that column no database default, so new
        /// rows take this value from the entity.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 30;

        //---------------------------------------------------------------------------
        public OAuth()
        {
            // Defaults are applied here, before any other assignment, so values set by the caller
            // or loaded by NHibernate replace them.
            Initialise();
        }

        //---------------------------------------------------------------------------
        public virtual string OAuthId { get; set; }

        /// <summary>
        /// Mapped as a unique column of at most 12 characters.
        /// </summary>
        public virtual string RefreshId { get; set; }

        public virtual string Description { get; set; }

        // used when calling the token and refresh api method describing if the consumer key and secret is to be passed as a basic auth header or if only the
        // key passed with secret added as a param to the request
        public virtual bool ConsumerAsBasic { get; set; }

        public virtual string ConsumerKey { get; set; }

        public virtual string ConsumerSecret { get; set; }

        public virtual bool UserAsBasic { get; set; }

        // basic authentication username and password where the user of the authentication is a person (username & password passed in body)
        public virtual string UserName { get; set; }

        public virtual string Password { get; set; }

        public virtual string TokenURL { get; set; }

        public virtual string AuthoriseURL { get; set; }

        public virtual string TokenPath { get; set; }

        public virtual string RefreshPath { get; set; }

        public virtual string ExpiryPath { get; set; }

        public virtual string ErrorPath { get; set; }

        public virtual bool PersistToken { get; set; }

        public virtual string PersistentToken { get; set; }

        public virtual string RefreshToken { get; set; }

        public virtual string TokenExpiry { get; set; }

        public virtual string HttpRequestType { get; set; }

        /// <summary>
        /// Starts as UrlEncoded and is stored through OAuthMap in the TOKEN_REQUEST_TYPE column.
        /// </summary>
        public virtual OAuthTokenRequestType TokenRequestType { get; set; }

        public virtual string TokenRequestHeaders { get; set; }

        public virtual string TokenRequestSettings { get; set; }

        public virtual string RefreshRequestSettings { get; set; }

        public virtual string TokenRequestUserAgent { get; set; }

        public virtual string AuthenticatedHeaders { get; set; }

        public virtual string AuthHeaderToken { get; set; }

        public virtual string AuthenticatedPrefix { get; set; }

        public virtual string ResponseMimeType { get; set; }

        public virtual int ConnectionTimeout { get; set; }

        public virtual bool Trace { get; set; }

        public virtual string TestUrl { get; set; }

        public virtual string CultureInfo { get; set; }

        public virtual string ProxiedRequestId { get; set; }

        /// <summary>
        /// Database-generated timestamp used for optimistic locking; it stays null until the row is
        /// first saved, and NHibernate reads null as an unsaved entity.
        /// </summary>
        public virtual byte[] Version { get; set; }

        //---------------------------------------------------------------------------
        private void Initialise()
        {
            RefreshId = string.Empty;
            Description = string.Empty;
            ConsumerAsBasic = false;
            ConsumerKey = string.Empty;
            ConsumerSecret = string.Empty;
            TokenURL = string.Empty;
            AuthoriseURL = string.Empty;
            TokenPath = TOKEN_XPATH;
            RefreshPath = string.Empty;
            ExpiryPath = string.Empty;
            TokenExpiry = string.Empty;
            PersistToken = false;
            PersistentToken = string.Empty;
            RefreshToken = string.Empty;
            HttpRequestType = HTTP_REQUEST_TYPE;
            TokenRequestType = OAuthTokenRequestType.UrlEncoded;
            TokenRequestHeaders = string.Empty;
            TokenRequestSettings = string.Empty;
            AuthHeaderToken = AUTH_HEADER_TOKEN;
            AuthenticatedPrefix = PREFIX_VALUE;
            ErrorPath = ERROR_PATH;
            TokenRequestUserAgent = string.Empty;
            AuthenticatedHeaders = string.Empty;
            ResponseMimeType = string.Empty;
            ConnectionTimeout = CONNECTION_TIMEOUT;
            UserAsBasic = false;
            UserName = string.Empty;
            Password = string.Empty;
            TestUrl = string.Empty;
            CultureInfo = string.Empty;
            ProxiedRequestId = string.Empty;
            RefreshRequestSettings = string.Empty;
            Trace = false;
        }

        //---------------------------------------------------------------------------
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The property is found by its name as a string, so the literal must match OAuthId
            // exactly; GetProperty returns null for a name that matches no public property.
            return new[] { GetType().GetProperty("OAuthId") };
        }
    }
}

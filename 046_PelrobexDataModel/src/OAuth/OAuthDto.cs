/*
 * Holds the settings of one OAuth connection as plain properties, next to a static class of
 * placeholder tokens written as literal %[name] strings. Every string property starts null and
 * every bool starts false. TokenRequestType and ConnectionTimeout have no initialiser, so they
 * start at their type defaults. Nothing here replaces the placeholders in text; the static class
 * only names them and gathers all sixteen into one array.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.OAuth
{
    public class OAuthDto
    {
        /// <summary>
        /// OAuthId is the only string declared nullable, though every other string property here
        /// also starts null.
        /// </summary>
        public string? OAuthId { get; set; } = null;
        public string RefreshId { get; set; } = null;
        public string Description { get; set; } = null;
        public bool ConsumerAsBasic { get; set; } = false;
        public string ConsumerKey { get; set; } = null;
        public string ConsumerSecret { get; set; } = null;
        public bool UserAsBasic { get; set; } = false;
        public string UserName { get; set; } = null;
        public string Password { get; set; } = null;
        public string TokenURL { get; set; } = null;
        public string AuthoriseURL { get; set; } = null;
        public string TokenPath { get; set; } = null;
        public string RefreshPath { get; set; } = null;
        public string ExpiryPath { get; set; } = null;
        public string ErrorPath { get; set; } = null;
        public bool PersistToken { get; set; } = false;
        public string PersistentToken { get; set; } = null;
        public string RefreshToken { get; set; } = null;
        public string TokenExpiry { get; set; } = null;
        public string HttpRequestType { get; set; } = null;
        /// <summary>
        /// Not initialised, so a new instance holds the enum's zero value.
        /// </summary>
        public OAuthTokenRequestType TokenRequestType { get; set; }
        public string TokenRequestHeaders { get; set; } = null;
        public string TokenRequestSettings { get; set; } = null;
        public string RefreshRequestSettings { get; set; } = null;
        public string TokenRequestUserAgent { get; set; } = null;
        public string AuthenticatedHeaders { get; set; } = null;
        public string AuthHeaderToken { get; set; } = null;
        public string AuthenticatedPrefix { get; set; } = null;
        public string ResponseMimeType { get; set; } = null;
        /// <summary>
        /// No default is set, so a new instance starts with zero.
        /// </summary>
        public int ConnectionTimeout { get; set; }
        public bool Trace { get; set; } = false;
        public string TestUrl { get; set; } = null;
        public string CultureInfo { get; set; } = null;
        public string ProxiedRequestId { get; set; } = null;
    }

    public static class OAuthTokens
    {
        /// <summary>
        /// Each token is matched as literal text, so changing a value changes which text it
        /// matches.
        /// </summary>
        public const string Token = "%[token]"; // OAuth2 token
        public const string Timestamp = "%[timestamp]"; // local time timestamp
        public const string TimestampUnix = "%[timestamp_unix]"; // Unix time timestamp
        public const string Utc = "%[utc]"; // utc date and time timestamp
        public const string UserName = "%[user_name]"; // userid
        public const string Password = "%[password]"; // password
        public const string ClientId = "%[client_id]"; // client_id
        public const string ClientSecret = "%[client_secret]"; // client_secret
        public const string RefreshToken = "%[refresh_token]"; // refresh_token
        public const string RandomSmallInt = "%[random_smallint]"; // A random number from 10-99
        public const string RandomInt = "%[random_int]"; // A random number from 100-99999
        public const string RandomBase64 = "%[random_base64]"; // A 44 character base64 encoded number
        public const string RandomString = "%[random_string]"; // A 44 character random string
        public const string Guid = "%[guid]"; // A guid
        public const string RedirectUri = "%[redirect_uri]";
        public const string Code = "%[code]";
        /// <summary>
        /// Lists all sixteen constants above, ordered by constant name. The getter returns the same
        /// array instance on every read.
        /// </summary>
        public static string[] AllTokens { get; } = { ClientId, ClientSecret, Code, Guid, Password, RandomSmallInt, RandomInt, RandomBase64, RandomString, RedirectUri, RefreshToken, Token, Timestamp, TimestampUnix, UserName, Utc };
    }
}

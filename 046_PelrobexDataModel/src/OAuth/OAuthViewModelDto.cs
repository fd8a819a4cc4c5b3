using System.Collections.Generic;
using Pelrobex.Resources;

#nullable enable

namespace Pelrobex.Data.Model.OAuth
{
    /// <summary>
    /// This is the DTO used for updating an OAuth definition, it is largely a 1:1 class instantiation of the OAuthModel but
    /// with some properties from the underlying objects that are flattened out, e.g. the bodyobjects or headers etc
    /// </summary>
    /// <remarks>
    /// This resides in the Common Project so that it can be referenced by both the Web Client and Server, as it 
    /// is the DTO used to send and receive data to and from the server via the REST interfaces.
    /// </remarks>
    public class OAuthViewModelDto
    {
        /// <summary>
        /// Identifier of the definition being updated; the other members are its editable settings.
        /// </summary>
        public string OAuthId { get; set; } //original id
        public string Description { get; set; }
        public OAuthFlowType FlowType { get; set; }
        public string TokenURL { get; set; }
        public string AuthoriseURL { get; set; }
        public bool ConsumerAsBasic { get; set; }
        public bool UserAsBasic { get; set; }
        public string RefreshPath { get; set; }
        public bool PersistToken { get; set; }
        public string PersistentToken { get; set; }
        public string RefreshToken { get; set; }
        public string TokenExpiry { get; set; }
        public string ProxyRequestId { get; set; }
        public string TestUrl { get; set; }
        public bool Trace { get; set; }
        /// <summary>
        /// Defaults to a form-encoded token request sent with POST; a caller that builds a JSON
        /// body in BodyJson must turn this off itself.
        /// </summary>
        public bool IsFormUrl { get; set; } = true;
        public string HttpRequestType { get; set; } = "POST";
        /// <summary>
        /// Header and body dictionaries start empty, never null, so a caller can add entries
        /// without a null check.
        /// </summary>
        public Dictionary<string, string> TokenRequestHeaders { get; set; } = new();
        public Dictionary<string, string> Body { get; set; } = new();
        public string BodyJson { get; set; } = string.Empty;
        public Dictionary<string, string> RefreshRequestBody { get; set; } = new();
        /// <summary>
        /// Milliseconds by this default, so 20000 is twenty seconds.
        /// </summary>
        public int ConnectionTimeout { get; set; } = 20000;
        /// <summary>
        /// Default paths read the token, its lifetime and any error from a JSON response carrying
        /// access_token, expires_in and error.
        /// </summary>
        public string TokenPath { get; set; } = "access_token";
        public string ExpiryPath { get; set; } = "expires_in";
        public string ErrorPath { get; set; } = "error";
        public string ResponseMimeType { get; set; } = "application/json";
        public Dictionary<string, string> AuthRequestHeaders { get; set; } = new();
        public bool UsePkce { get; set; }
    }
}

/*
 * String key constants for authorisation requests and OAuth callback results, so every use of a
 * key shares one spelling. SERIAL_NUMBER has the same value as the one in
 * AmazonSecurityTokenRequestParameters.
 */
namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class AuthorisationRequestParams
    {
        public const string REQUEST_GUID = "id";
        public const string SERIAL_NUMBER = "ser";
        public const string TYPE = "request_type";
        public const string REFRESH_TOKEN = "refresh";
        public const string REDIRECT_URI = "redirect_uri";
        public const string ENTITY_TYPE = "entity";
        public const string AUTH_ID = "auth_id";
        public const string AUTH_CODE = "authCode";

        /// <summary>
        /// Callback result constants: a result key with its success and failure values, plus keys
        /// for an error and its detail.
        /// </summary>
        public const string OAUTH_CALLBACK_RESULT_URI_HDR = "result";
        public const string OAUTH_CALLBACK_RESULT_SUCCESS = "success";
        public const string OAUTH_CALLBACK_RESULT_ERROR = "failure";
        public const string OAUTH_CALLBACK_RESULT_FAIL_URI_HDR = "error";
        public const string OAUTH_CALLBACK_RESULT_ERR_DTL_HDR = "errorDetail";
    }
}

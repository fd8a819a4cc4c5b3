/*
 * Parameter and value strings for authorisation requests and OAuth callbacks. The first group
 * names request fields. The last four give the callback's result key, its success and failure
 * values, and the key that carries an error.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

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

    public const string OAUTH_CALLBACK_RESULT_URI_HDR = "result";
    public const string OAUTH_CALLBACK_RESULT_SUCCESS = "success";
    public const string OAUTH_CALLBACK_RESULT_ERROR = "failure";
    public const string OAUTH_CALLBACK_RESULT_FAIL_URI_HDR = "error";
}

// The query string of the authorisation result page, as the authentication proxy's callback sends it
// (029's AuthorisationRequestParams), and the helpers the page reads it with.
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

public static class AuthorisationQueryParameters
{
    public const string ResultQueryStringKey = AuthorisationRequestParams.OAUTH_CALLBACK_RESULT_URI_HDR;
    public const string SuccessValue = AuthorisationRequestParams.OAUTH_CALLBACK_RESULT_SUCCESS;
    public const string ErrorMessageQueryStringKey = AuthorisationRequestParams.OAUTH_CALLBACK_RESULT_FAIL_URI_HDR;
    public const string AuthorizationTextQueryStringKey = "errorDetail";
}

public static class NetworkUtils
{
    public static string UrlDecode(string value) => value == null ? null : Uri.UnescapeDataString(value);

    public static string Base64Decode(string value) => StringUtils.Base64Decode(value);
}

public static class NavigationManagerQueryExtensions
{
    extension(NavigationManager navigationManager)
    {
        /// <summary>The navigation manager itself, read the way the result page reads its address.</summary>
        public NavigationManager UriHelper => navigationManager;

        /// <summary>The arguments of the current address's query string (decoded; a repeated key keeps its first value).</summary>
        public Dictionary<string, string> GetQueryStringArguments() =>
            QueryHelpers.ParseQuery(new Uri(navigationManager.Uri).Query).ToDictionary(p => p.Key, p => p.Value.FirstOrDefault());
    }
}

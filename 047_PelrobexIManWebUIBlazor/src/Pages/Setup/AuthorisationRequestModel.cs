/*
 * Parameter names for the authorisation id and redirect target.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public class AuthorisationRequestModel
{
    public const string AuthorisationIdParameter = "AuthId";
    public const string RedirectUri = "redirect";
}

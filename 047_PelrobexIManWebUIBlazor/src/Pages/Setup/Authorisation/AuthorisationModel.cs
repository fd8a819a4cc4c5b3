namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

/// <summary>
/// Holder for authorisation constants shared with the static result page.
/// </summary>
public class AuthorisationModel
{
    /// <summary>
    /// BroadcastChannel name used to relay OAuth/registration results from result.html back to the opener app.
    /// Must match BroadcastChannelName in Client/wwwroot/result.html exactly.
    /// </summary>
    public const string AUTH_MSG_CHANNEL = "authorisation:result";
}

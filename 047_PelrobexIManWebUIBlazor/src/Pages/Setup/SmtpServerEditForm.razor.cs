/*
 * Edit form for one SMTP server entry that can register OAuth authentication for it and test its
 * connection. Both operations read the Smtp parameter and the injected OAuthRegistrationHandler,
 * and the connection test sends that handler's current AuthorisationId. Failures show up twice:
 * once as form state (AuthoriseMessage or TestResult, followed by a re-render) and once as an
 * exception thrown to the caller.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Components.AddressLookup;
using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Resources;


namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class SmtpServerEditForm : ComponentBase
{
    [Parameter]
    public SmtpEssenceDto? Smtp { get; set; }

    [Inject]
    protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; } = null!;

    [Inject]
    protected IOAuthRegistrationHandler OAuthRegistrationHandler { get; set; } = null!;

    protected TestResult? TestResult { get; set; }
    protected String? AuthoriseMessage { get; private set; }
    protected SmtpServerType SmtpServerType { get; set; }
    private SmtpServerProtocol BasicSmtpServerType { get; set; }
    /// <summary>
    /// Entra gives "Entra User Name" and OAuth gives "Google User Name"; Basic and any other
    /// protocol fall through to "User Name".
    /// </summary>
    private String UsernameLabel => BasicSmtpServerType == SmtpServerProtocol.Entra ? "Entra User Name"
                                  : BasicSmtpServerType == SmtpServerProtocol.OAuth ? "Google User Name"
                                  : "User Name";
    /// <summary>
    /// Entra gives "AppID Secret" and Basic gives the SMTP/IMAP password text; OAuth and any other
    /// value fall through to "Client Secret".
    /// </summary>
    private String PasswordLabel => BasicSmtpServerType == SmtpServerProtocol.Entra ? "AppID Secret"
                                  : BasicSmtpServerType == SmtpServerProtocol.Basic ? "Password for SMTP/IMAP mail servers"
                                  : "Client Secret";


    private async Task<OAuthRegistrationResponse> RunOAuthRegistrationAsync()
    {
        // Cleared first so that a message left by an earlier attempt does not remain after this
        // one.
        AuthoriseMessage = null;
        try
        {
            // If the guard throws InvalidOperationException, its message is shown, the form
            // re-renders, and the exception is rethrown, so Register is never called.
            MaskedSecretGuard.RequireTyped(Smtp!.Password, "client secret");
        }
        catch (InvalidOperationException ex)
        {
            AuthoriseMessage = ex.Message;
            StateHasChanged();
            throw;
        }

        var registrationRequest = new SmtpRegistrationRequest
        {
            Entity = Smtp!
        };

        return await OAuthRegistrationHandler.Register(registrationRequest, "RegisterSmtpAuthentication");
    }

    private async Task SmtpConnectTest(SmtpEssenceDto smtp)
    {
        // Cleared first so that the previous result is gone while the new check runs.
        TestResult = null;

        SmtpCheckRequest checkRequest = new()
        {
            SmtpEssence = smtp,
            AuthorisationId = OAuthRegistrationHandler.OAuthAuthorisationState.AuthorisationId
        };

        TestResult = await EntityCheckRequestProcessor.Process<SmtpCheckRequest, TestResult>(checkRequest, "SmtpServerCheck");

        // On failure the form re-renders and yields once so the failed TestResult can be displayed
        // before the exception propagates with its message, or with the fallback text when that
        // message is null.
        if (!TestResult.Ok)
        {
            StateHasChanged();
            await Task.Yield();
            throw new Exception(TestResult.ExceptionMessage ?? "SMTP connection test failed");
        }
    }
}

/*
 * An edit form for a mail server record that can be POP3 or IMAP. It runs OAuth registration and
 * connection tests for that record. RequiredScope chooses the delegated scope from Pop.Type, but
 * only for types that carry Azure credentials. ReauthorisationRequired checks Pop against the
 * `_observed` snapshot. AuthRegistration insists that the secret was typed rather than masked
 * before it sends a registration. Test sends a check carrying the current authorisation id and
 * throws on failure, so the caller sees the error.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

using Pelrobex.Authorization.Data.Models;
using Pelrobex.Data.Model.Entities;
using Pelrobex.Data.Model.Pop;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Model;

using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.IManWebUI.Blazor.Connectors;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.Resources;
using Pelrobex.Utils;

using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class PopServerEditForm : ComponentBase
{
    const string IMAP_SCOPE = "IMAP.AccessAsUser.All";
    const string POP_SCOPE = "POP.AccessAsUser.All";
    const string MAILBOX_PROTOCOL_HELP =
        "How mail is retrieved. IMAP leaves mail where it is and keeps a record of how far a reader has got; " +
        "POP3 keeps no such record and can only avoid reprocessing mail by deleting it.";
    /// <summary>
    /// {0} is a composite-format placeholder, so this text must go through string.Format before it
    /// is shown.
    /// </summary>
    const string CONSENT_HELP =
        " An Office 365 account is asked to consent to {0}. If that is refused, the Azure app registration does not hold the " +
        "permission and a tenant administrator has to add it under API permissions and grant admin consent.";

    /// <summary>
    /// This stays false while `_observed` is null, so no reauthorisation prompt appears before a
    /// snapshot exists.
    /// </summary>
    protected bool ReauthorisationRequired
        => _observed != null && !PopServerOAuthAuthorisationState.Valid(Pop, _observed);

    /// <summary>
    /// For example, an IMAP type with Azure credentials yields IMAP.AccessAsUser.All. Any other
    /// Azure type yields POP.AccessAsUser.All, and a type without Azure credentials yields an empty
    /// string.
    /// </summary>
    protected string RequiredScope => PopMailStore.HasAzureCredentials(Pop.Type)
        ? (Pop.Type == EMailServerType.IMAP ? IMAP_SCOPE : POP_SCOPE)
        : string.Empty;

    protected string MailboxProtocolHelp => MAILBOX_PROTOCOL_HELP;

    /// <summary>
    /// This is the snapshot that Pop is checked against; null means no snapshot has been taken yet.
    /// </summary>
    PopEssenceDto? _observed;

    bool _openedAuthorised;

    [Parameter]
    public PopEssenceDto Pop { get; set; } = default!;

    [Inject]
    protected IOAuthRegistrationHandler OAuthRegistrationHandler { get; set; }

    [Inject]
    protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }

    protected TestResult? TestResult { get; set; }

    protected string? AuthoriseMessage { get; private set; }

    protected EMailServerType MailboxProtocol { get; set; }

    protected EMailServerType StoredMailboxProtocol { get; private set; }

    protected PopServerAuthType PopServerAuthType { get; set; }

    PopServerProtocol BasicPopServerType { get; set; }

    string UsernameLabel
    {
        get
        {
            const string userNameLabel = "Username";
            // The asterisk marks the field as required only under POPAuth authentication.
            return PopServerAuthType == PopServerAuthType.POPAuth
                ? $"{userNameLabel}*"
                : userNameLabel;
        }
    }

    string PasswordLabel
    {
        get
        {
            const string passwordLabel = "Password";
            return PopServerAuthType == PopServerAuthType.POPAuth
                ? $"{passwordLabel}*"
                : passwordLabel;
        }
    }

    public async Task<OAuthRegistrationResponse> AuthRegistration()
    {
        AuthoriseMessage = null;
        try
        {
            // Pop.Password holds the client secret here. If it is still the masked placeholder,
            // the guard throws InvalidOperationException and the registration never starts.
            MaskedSecretGuard.RequireTyped(Pop.Password, "client secret");
        }
        catch (InvalidOperationException ex)
        {
            AuthoriseMessage = ex.Message;
            // A re-render shows AuthoriseMessage before the exception is rethrown to the caller.
            StateHasChanged();
            throw;
        }

        var registrationRequest = new Pop3RegistrationRequest { Entity = Pop };
        return await OAuthRegistrationHandler.Register(registrationRequest, "RegisterPop3Authentication");
    }

    protected async Task Test(PopEssenceDto popEssence)
    {
        TestResult = null;
        var request = new PopCheckRequest
        {
            PopEssence = popEssence,
            AuthorisationId = OAuthRegistrationHandler.OAuthAuthorisationState.AuthorisationId
        };
        TestResult = await EntityCheckRequestProcessor.Process<PopCheckRequest, TestResult>(request, "PopServerCheck");

        if (!TestResult.Ok)
        {
            // Rendering and then yielding lets the failed TestResult appear on screen before the
            // exception ends the method.
            StateHasChanged();
            await Task.Yield();
            // When the check gives no ExceptionMessage, a fixed fallback message is used instead.
            throw new Exception(TestResult.ExceptionMessage ?? "POP3 connection test failed");
        }
    }
}

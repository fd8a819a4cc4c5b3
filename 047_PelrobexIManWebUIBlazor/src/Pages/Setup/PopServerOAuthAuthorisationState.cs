using Pelrobex.Data.Model.Pop;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Whether the Office 365 authorisation of a mail server record, made for the record as it was opened, still holds.
/// </summary>
internal static class PopServerOAuthAuthorisationState
{
    /// <summary>
    /// A server that does not sign in to Office 365 needs no authorisation; one that does keeps its authorisation
    /// while the mailbox, account and app registration it was made for are unchanged.
    /// </summary>
    public static bool Valid(PopEssenceDto current, PopEssenceDto observed)
        => current.ServerAuthenticationType != PopServerAuthType.Office365
           || (observed.ServerAuthenticationType == PopServerAuthType.Office365
               && current.Type == observed.Type && current.Host == observed.Host && current.UserName == observed.UserName
               && current.ClientId == observed.ClientId && current.AzureTenantId == observed.AzureTenantId);
}

/// <summary>The mail stores a mail server record reaches, by mailbox protocol.</summary>
internal static class PopMailStore
{
    /// <summary>POP3 and IMAP both sign in to an Office 365 mailbox with the Azure app registration and a delegated scope.</summary>
    public static bool HasAzureCredentials(EMailServerType protocol)
        => protocol is EMailServerType.POP3 or EMailServerType.IMAP;
}

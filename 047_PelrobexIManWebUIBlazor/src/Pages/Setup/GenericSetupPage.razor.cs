/*
 * Maps a /Setup/{PageType} route to one of the setup page components and puts it behind login and
 * role checks. Each time parameters are set, there are two outcomes: an exception is stored in
 * CurrentException, or IsAuthorized is set with PageComponent and PageParameters ready for
 * rendering. The chosen component receives the route text and an error callback. Errors it reports
 * come back through OnGridException and are stored the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Claims;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

[Route("/Setup/{PageType}")]
public partial class GenericSetupPage : ComponentBase
{
    [Parameter] public string PageType { get; set; }
    [Inject] protected NavigationManager NavigationManager { get; set; }
    [Inject] protected AuthenticationStateProvider AuthStateProvider { get; set; }

    // The valid page type -> component type map.
    // "smtp" is SmtpServePage; the setup panel's other /Setup/{PageType} links name the pages below. BrandingPage
    // stands nowhere in the part, so "branding" is left out.
    private static readonly Dictionary<string, Type> PageTypeMap = new Dictionary<string, Type>
    {
        { "ftp", typeof(FTPPage) },
        { "smtp", typeof(SmtpServePage) },
        { "pop", typeof(PopServePage) },
        { "emailgroups", typeof(EmailGroupPage) },
        { "databaseconnections", typeof(DatabaseConnectionPage) },
        { "webuserspage", typeof(WebUserPage) },
        { "httplistenerendpointpage", typeof(HttpListenerEndpointPage) },
        { "basicauthorisation", typeof(BasicAuthorisationPage) },
        { "lookuptablespage", typeof(LookupTablesPage) },
        { "usermaintenancepage", typeof(UserMaintenancePage) },
        { "systemconnectors", typeof(SystemConnectorPage) },
        { "oauth", typeof(OAuthPage) },
        { "counters", typeof(CounterPage) },
        { "customfunctions", typeof(CustomFunctionPage) },
        { "custompropertysetpage", typeof(CustomPropertySetPage) },
        { "webservicebehaviours", typeof(WebserviceBehaviourPage) },
        { "webservicelookups", typeof(WebserviceLookupsPage) },
        { "lookupspage", typeof(LookupsPage) },
    };

    /// <summary>
    /// Roles required for each page type. A page type with no entry here needs Admin, and holding
    /// any one listed role is enough.
    /// </summary>
    private static readonly Dictionary<string, string[]> PageRoleMap = new Dictionary<string, string[]>
    {
        { "ftp", new[] { "Admin" } },
        { "smtp", new[] { "Admin" } },
        { "branding", new[] { "SuperAdmin" } },
    };

    private ErrorBoundary ErrorBoundaryRef { get; set; }
    private Type PageComponent { get; set; }
    private Dictionary<string, object> PageParameters { get; set; }
    private Exception CurrentException { get; set; }
    private bool IsAuthorized { get; set; }

    // Runs on every PageType: the setup panel's popup keeps this component when another /Setup link is opened.
    protected override async Task OnParametersSetAsync()
    {
        // Resets state first so an error or grant from the previous PageType does not carry over.
        // PageComponent and PageParameters keep their old values after an early return, so
        // IsAuthorized is what marks them as current.
        CurrentException = null;
        IsAuthorized = false;

        AuthenticationState authState = await AuthStateProvider.GetAuthenticationStateAsync();
        ClaimsPrincipal user = authState.User;

        if (!user.Identity.IsAuthenticated)
        {
            CurrentException = new UnauthorizedAccessException("You must be logged in to access this page.");
            return;
        }

        // The lookup ignores case through ToLower, so "FTP" resolves to FTPPage. A null PageType
        // becomes the empty key and is reported as unknown.
        if (!PageTypeMap.TryGetValue(PageType?.ToLower() ?? "", out Type resolvedPage))
        {
            CurrentException = new InvalidOperationException($"Unknown page type: '{PageType}'");
            return;
        }

        // PageType cannot be null here because the map lookup above succeeded. Example: "Smtp"
        // finds {"Admin"}, while "oauth" has no entry and falls back to {"Admin"}.
        string[] requiredRoles = PageRoleMap.TryGetValue(PageType.ToLower(), out string[] roles)
            ? roles
            : new[] { "Admin" };

        if (!requiredRoles.Any(r => user.IsInRole(r)))
        {
            CurrentException = new UnauthorizedAccessException(
                $"You do not have permission to access this page. Required role(s): {string.Join(", ", requiredRoles)}");
            return;
        }

        IsAuthorized = true;
        PageComponent = resolvedPage;
        // The parameter names are taken from FTPPage's members, so every mapped component is
        // handed parameters named pageRoute and OnError.
        PageParameters = new Dictionary<string, object>
        {
            { nameof(FTPPage.pageRoute), PageType },
            { nameof(FTPPage.OnError), EventCallback.Factory.Create<Exception>(this, OnGridException) }
        };
    }

    private async Task HandleExceptionAsync(Exception exception)
    {
        CurrentException = exception;
        // Requests a re-render so the new CurrentException is picked up.
        StateHasChanged();
        await Task.CompletedTask;
    }

    private Task OnGridException(Exception exception)
        => HandleExceptionAsync(exception);
}

// 047's connector authorisation, user maintenance, profile and two-factor pages, and the router,
// rendered as PageTests renders the other pages; the calls through the proxy's routes are answered by the test.
using System.Net;
using System.Text;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// JSON is UTF-8 encoded, then Base64 encoded, then URI-escaped, because Base64 output can
        /// hold '+', '/' and '=', which would be misread in a query string.
        /// </summary>
        private static string Base64(string json) => Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));

        [Fact]
        public async Task ConnectorAuthorisationSetupRegistersTheChosenScopesWithTheOAuthServiceAndGoesToItsSignIn()
        {
            // Only the register route answers, with an Id and the RedirectUri the page must
            // navigate to; every other path gets 404.
            var proxy = Proxy(path => path == "/oauthBff/OAuthMediator/RegisterConnectorAuthentication"
                ? Json("{\"Id\":\"5f1e2d3c-0000-4000-8000-000000000001\",\"RedirectUri\":\"https://login.example.com/authorize?state=1\"}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            // One required scope (api), one optional scope defaulting to off (offline),
            // user-defined scopes allowed, and one additional parameter locale with value en.
            var config = "{\"AuthoriseId\":\"crm\",\"ConnectorAuthType\":1,\"AllowUserDefinedScopes\":true,"
                       + "\"Scopes\":[{\"ScopeId\":\"api\",\"Description\":\"API access\",\"Optional\":false},{\"ScopeId\":\"offline\",\"Optional\":true,\"DefaultValue\":false}],"
                       + "\"AdditionalParameters\":[{\"Id\":\"locale\",\"Description\":\"Locale\",\"ParameterState\":0,\"Value\":\"en\"}]}";
            var navigation = _bunit.Services.GetRequiredService<NavigationManager>();
            // The configuration and the connector are both passed Base64-encoded in the query,
            // beside the plain authType.
            navigation.NavigateTo($"/Setup/Authorisation/ConnectorAuthorisationSetup?config={Base64(config)}&authType=crm&connector={Base64("{\"SystemId\":\"crm1\"}")}");

            var page = _bunit.Render<ConnectorAuthorisationSetup>();

            // a required scope is selected and fixed; an optional one follows its default
            var scopes = page.FindAll("div.scope-item input[type=checkbox]");
            Assert.Contains("API access (api)", page.Find("div.scope-item").TextContent);
            Assert.True(scopes[0].HasAttribute("checked") && scopes[0].HasAttribute("disabled"));
            Assert.False(scopes[1].HasAttribute("checked"));
            // The optional scope is switched on, then "reports, api" is typed as user scopes; api
            // repeats the required scope.
            await scopes[1].ChangeAsync(new ChangeEventArgs { Value = true });
            page.Find("input[placeholder='e.g., scope1, scope2']").Change("reports, api");

            await page.Find("div.test-button button").ClickAsync(new MouseEventArgs());

            // The page leaves for the RedirectUri taken from the register reply.
            page.WaitForAssertion(() => Assert.Equal("https://login.example.com/authorize?state=1", navigation.Uri));
            var sent = proxy.Sent.Single();
            // The sent list is required, then checked optional, then typed scopes, with "api" from
            // the typed text dropped as a repeat and " reports" trimmed, giving exactly three
            // entries.
            Assert.Contains("[\"api\",\"offline\",\"reports\"]", sent);
            Assert.Contains("\"locale\":\"en\"", sent);
            Assert.Contains("\"crm\"", sent);
        }

        [Fact]
        public async Task ConnectorAuthorisationSetupWithoutItsConfigurationSaysSo()
        {
            // Every route answers 404; the page must report the missing config query value without
            // calling anything.
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            _bunit.Services.GetRequiredService<NavigationManager>().NavigateTo("/Setup/Authorisation/ConnectorAuthorisationSetup");

            var page = _bunit.Render<ConnectorAuthorisationSetup>();

            Assert.Contains("No configuration provided.", page.Find("div.error-message").TextContent);
        }

        [Fact]
        public async Task AuthorisationResultShowsTheProxysFailureMessage()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            _bunit.Services.GetRequiredService<NavigationManager>()
                  .NavigateTo($"/Setup/Authorisation/AuthorisationResult?result=failure&error={Base64("\"consent refused\"")}");

            var page = _bunit.Render<AuthorisationResult>();

            Assert.Contains("The authorisation failed: \"consent refused\"", page.Find("p.error").TextContent);
        }

        [Fact]
        public async Task UserMaintenanceListsTheUsersAndOpensOneWithItsRoles()
        {
            // Three routes: the user list, one user by id, and the list of all roles.
            var proxy = Proxy(path => path switch
            {
                "/manage/users" => Json("[{\"Id\":\"u1\",\"UserName\":\"jsmith\",\"Email\":\"j.smith@example.com\",\"RoleNames\":[\"Admin\"]}]"),
                "/manage/users/id/u1" => Json("{\"Id\":\"u1\",\"UserName\":\"jsmith\",\"Email\":\"j.smith@example.com\",\"RoleNames\":[\"Admin\"]}"),
                "/manage/roles" => Json("[\"Admin\",\"Designer\"]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<UserMaintenancePage>();

            page.WaitForAssertion(() => Assert.Contains("j.smith@example.com", page.Find("table.e-table tbody").TextContent));
            // A row is selected first; Edit on the toolbar then works on that selection.
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // the form reads the user again and the roles of the authorisation service (035, through the proxy's /manage route)
            page.WaitForAssertion(() => Assert.Contains("Designer", page.Find("fieldset.user-roles").TextContent));
            // Checkboxes follow the order of the roles reply: Admin is checked because the user
            // holds it, Designer is not.
            Assert.Equal(new[] { true, false }, page.FindAll("fieldset.user-roles input").Select(i => i.HasAttribute("checked")));
            Assert.Contains("/manage/users/id/u1", proxy.Asked);
            Assert.Equal("Lock", page.Find("button.user-lock").TextContent);
        }

        [Fact]
        public async Task UserMaintenanceFormShowsTheErrorWhenTheRolesReplyIsEmpty()
        {
            Proxy(path => path switch
            {
                "/manage/users/id/u1" => Json("{\"Id\":\"u1\",\"UserName\":\"jsmith\",\"Email\":\"j.smith@example.com\",\"RoleNames\":[\"Admin\"]}"),
                "/manage/roles" => new HttpResponseMessage(HttpStatusCode.OK),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            // The form is rendered on its own with a user that has only an Id, so it has to load
            // the rest through the by-id route.
            var form = _bunit.Render<UserMaintenanceEditForm>(p => p.Add(x => x.User, new Pelrobex.Authorization.Data.Models.ViewModels.UserDetailsViewModel { Id = "u1" }));

            form.WaitForAssertion(() => Assert.Contains("API connection error", form.Find("p.error").TextContent));
        }

        [Fact]
        public async Task UserProfileChangesThePasswordThroughTheUserManagementRoute()
        {
            // The first route supplies the signed-in user's profile; the second accepts the
            // password change with an empty 200.
            var proxy = Proxy(path => path switch
            {
                "/manage/UserManagement" => Json("{\"Id\":\"u1\",\"UserName\":\"jsmith\",\"Email\":\"j.smith@example.com\"}"),
                "/manage/UserManagement/ChangePasswordAsync" => new HttpResponseMessage(HttpStatusCode.OK),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<UserProfilePage>();

            page.WaitForAssertion(() => Assert.Equal("j.smith@example.com", page.Find("input[placeholder=Email]").GetAttribute("value")));
            page.Find("input[placeholder='Current password']").Change("old-secret");
            page.Find("input[placeholder='New password']").Change("new-secret");
            page.Find("input[placeholder='Confirm new password']").Change("new-secret");
            // The password fields are in the page's second form, so the test submits form index 1.
            await page.FindAll("form")[1].SubmitAsync();

            page.WaitForAssertion(() => Assert.Contains("/manage/UserManagement/ChangePasswordAsync", proxy.Asked));
            // The body must carry both the current and the new password under camelCase names.
            Assert.Contains(proxy.Sent, body => body.Contains("\"currentPassword\":\"old-secret\"") && body.Contains("\"newPassword\":\"new-secret\""));
        }

        [Fact]
        public async Task TwoFactorSetupAsksForTheVerificationCodeBeforeEnabling()
        {
            // Authenticator not yet enabled but required by the organisation, which the status
            // line must state; the setup route supplies the shared key and URI.
            var proxy = Proxy(path => path switch
            {
                "/manage/authenticator/isenabled" => Json("false"),
                "/manage/authenticator/ismfaenforced" => Json("true"),
                "/manage/authenticator" => Json("{\"SharedKey\":\"ABCD EFGH\",\"AuthenticatorUri\":\"otpauth://totp/IMan:jsmith?secret=ABCDEFGH\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<TwoFactorAuthenticationPage>();

            page.WaitForAssertion(() => Assert.Contains("not enabled. Your organisation requires it.", page.Find("p.two-factor-status").TextContent));
            // The setup button loads the shared key, which is shown for manual entry.
            await page.Find("button.setup").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("ABCD EFGH", page.Find("div.two-factor-setup").TextContent));

            // an empty code is refused before anything is sent
            await page.Find("button.enable").ClickAsync(new MouseEventArgs());
            Assert.Contains("Please enter the verification code", page.Find("p.error").TextContent);
            Assert.DoesNotContain("/manage/authenticator/enable", proxy.Asked);
        }

        [Fact]
        public async Task TheCatchAllRouteLeavesTheRealRoutesToTheirPages()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            var navigation = _bunit.Services.GetRequiredService<NavigationManager>();
            // The Found template renders a RouteView for the matched route; no NotFound content is
            // given, so an unknown path must still be matched by some route.
            RenderFragment<RouteData> found = routeData => builder =>
            {
                builder.OpenComponent<RouteView>(0);
                builder.AddAttribute(1, nameof(RouteView.RouteData), routeData);
                builder.CloseComponent();
            };

            var router = _bunit.Render<Router>(p => p.Add(r => r.AppAssembly, typeof(App).Assembly).Add(r => r.Found, found));

            // Three real routes each resolve to their own page, and the catch-all page appears for
            // none of them.
            navigation.NavigateTo("/AuditLogQuery");
            router.WaitForAssertion(() => Assert.Single(router.FindComponents<AuditLogQueryPage>()));
            navigation.NavigateTo("/Schedule");
            router.WaitForAssertion(() => Assert.Single(router.FindComponents<MainScheduler>()));
            navigation.NavigateTo("/TwoFactorAuthentication");
            router.WaitForAssertion(() => Assert.Single(router.FindComponents<TwoFactorAuthenticationPage>()));
            Assert.Empty(router.FindComponents<FormEditControlTest>());
            navigation.NavigateTo("/no/such/page");
            // An unknown path lands on the catch-all page, whose pageRoute holds the path without
            // its leading slash.
            router.WaitForAssertion(() => Assert.Equal("no/such/page", router.FindComponent<FormEditControlTest>().Instance.pageRoute));
        }
    }
}

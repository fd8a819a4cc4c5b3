/*
 * This test covers the design page's security tab. The tab joins the users from /manage/users with
 * the IntegrationSecurities of the loaded integration, then splits them into a selected list and
 * an unselected list for a role. Moving a user sends updateIntegrationSecurity with the role and
 * every user it now holds, and the lists are redrawn from the reply.
 */
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task SecurityTabListsTheRoleUsersOfTheLoadedIntegrationAndSendsAMovedUser()
        {
            // alice holds "Schedule job" (role 1); bob holds only "Maintain lookups" (role 2)
            string loaded = LOADED_INTEGRATION.Replace("\"ReportGroups\":[]", "\"ReportGroups\":[],\"IntegrationSecurities\":[" +
                "{\"Id\":1,\"ApplicationId\":\"\",\"RoleId\":1,\"UserId\":\"u1\"},{\"Id\":2,\"ApplicationId\":\"\",\"RoleId\":2,\"UserId\":\"u2\"}]");
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/jobdefinition/getLoadedIntegration" => Json(loaded),
                "/manage/users" => Json("[{\"Id\":\"u1\",\"UserName\":\"alice\"},{\"Id\":\"u2\",\"UserName\":\"bob\"}]"),
                "/integration/jobdefinition/updateIntegrationSecurity" => Json("{\"IntegrationSecurities\":[{\"Id\":1,\"ApplicationId\":\"\",\"RoleId\":1,\"UserId\":\"u1\"}," +
                    "{\"Id\":2,\"ApplicationId\":\"\",\"RoleId\":2,\"UserId\":\"u2\"},{\"Id\":0,\"ApplicationId\":\"\",\"RoleId\":1,\"UserId\":\"u2\"}]}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.Find("button#security").ClickAsync(new MouseEventArgs());

            const string selected = "[data-testid=integration-selected-users-listbox] option";
            const string unselected = "[data-testid=integration-unselected-users-listbox] option";
            // Only the user holding role 1 is selected; the other user, who holds only role 2, is
            // listed as unselected.
            page.WaitForAssertion(() => Assert.Equal(new[] { "alice" }, page.FindAll(selected).Select(o => o.TextContent)));
            Assert.Equal(new[] { "bob" }, page.FindAll(unselected).Select(o => o.TextContent));

            // bob moved to the role's users: the tab sends the users it now holds for the role
            await page.Find("[data-testid=integration-unselected-users-listbox] select").ChangeAsync(new ChangeEventArgs { Value = new[] { "u2" } });
            await page.Find("button.security-add").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/jobdefinition/updateIntegrationSecurity", proxy.Asked));
            // The body holds role 1 and both users, the one already holding it first.
            Assert.Contains("\"securityRole\":1,\"assignedUsers\":[\"u1\",\"u2\"]", proxy.Sent[^1]);
            page.WaitForAssertion(() => Assert.Equal(new[] { "alice", "bob" }, page.FindAll(selected).Select(o => o.TextContent)));
            Assert.Empty(page.FindAll(unselected));
        }
    }
}

// The setup lists of the setup panel (system connectors, OAuth, counters, common functions,
// custom property sets, ...), rendered through the /Setup/{PageType} router and 047's own services as its
// Program registers them; their calls through the proxy's routes are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>The proxy, the services Program registers for these pages, and a signed-in Admin.</summary>
        private async Task<(ProxyAnswers Proxy, IRenderedComponent<GenericSetupPage> Page)> SetupPage(string pageType, Func<string, HttpResponseMessage> answer)
        {
            // Installs the route answers, then adds as scoped services the data managers that the
            // generic setup page resolves for these lists.
            var proxy = Proxy(answer);
            _bunit.Services.AddScoped<CounterDataManager>();
            _bunit.Services.AddScoped<FunctionsDataManager>();
            _bunit.Services.AddScoped<WebserviceBehaviourDataManager>();
            _bunit.Services.AddScoped<WebserviceLookupDataManager>();
            _bunit.Services.AddScoped<LookupDataManager>();
            // Signs in a user named "admin" with the role Admin, so any role check in the page
            // sees an Admin.
            _bunit.AddAuthorization().SetAuthorized("admin").SetRoles("Admin");
            // All services are added before StartStore and Render, because bUnit's service
            // collection cannot change once a service has been resolved.
            await StartStore();
            // PageType picks which list the generic page shows, for example "Counters" or "OAuth".
            return (proxy, _bunit.Render<GenericSetupPage>(p => p.Add(g => g.PageType, pageType)));
        }

        /// <summary>
        /// Selects the first grid row and presses the toolbar's Edit. Callers first wait until a
        /// row has rendered, since Find throws when no element matches.
        /// </summary>
        private static async Task EditFirstRow(IRenderedComponent<GenericSetupPage> page)
        {
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
        }

        [Fact]
        public async Task SystemConnectorsListPickTheSavedConnectorTestItAndShowTheLoadLog()
        {
            // The saved Assembly "Acme.net48.Ledger" has as its three dot-separated parts the
            // manufacturer, runtimeVersion and connectorName of the single version in the metadata
            // answer; the load log answers one failed load.
            var (proxy, page) = await SetupPage("SystemConnectors", path => path switch
            {
                "/entityPersistence/SystemConnection" => Json("[{\"SystemId\":\"ledger\",\"Description\":\"Ledger\",\"Assembly\":\"Acme.net48.Ledger\",\"ConnectorVersion\":\"\"}]"),
                "/metadata/MetaPresenter/GetLoadedInstance" => Json("{\"connectors\":[{\"connectorName\":\"Ledger\",\"prettifiedName\":\"Acme Ledger\",\"manufacturer\":\"Acme\",\"supportsConnector\":true,\"isLicensed\":true,\"versions\":[{\"manufacturer\":\"Acme\",\"runtimeVersion\":\"net48\",\"connectorName\":\"Ledger\"}]}]}"),
                "/entityCheck/SystemConnector/SystemConnectorCheck" => Json("{\"Ok\":true}"),
                "/entityPersistence/ConnectorLoadLog" => Json("[{\"Id\":7,\"Timestamp\":\"2026-01-02T03:04:05\",\"Assembly\":\"Acme.net48.Broken\",\"Error\":\"Could not load type\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            // The grid row shows the saved assembly string.
            page.WaitForAssertion(() => Assert.Contains("Acme.net48.Ledger", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);

            // the saved assembly picks its connector from 073's list, and the test goes to 007 with it
            page.WaitForAssertion(() => Assert.Contains("Acme Ledger", page.Find("div.e-edit-dialog select option[selected]").TextContent));
            // Test posts the connector being edited to the connector check.
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            // The check's Ok true is shown as "Connection succeeded".
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            // The check's body carries the saved assembly.
            Assert.Contains(proxy.Sent, body => body.Contains("\"assembly\":\"Acme.net48.Ledger\""));
            // Cancel closes the dialog so the toolbar can be reached again.
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Cancel").ClickAsync(new MouseEventArgs());

            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Load log").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Could not load type", page.Find("div.load-log-table-container").TextContent));
            // The load log is requested with lastRecords=0 in the query string; the path is
            // matched with that query.
            Assert.Contains("/entityPersistence/ConnectorLoadLog?lastRecords=0", proxy.Asked);
        }

        [Fact]
        public async Task OAuthListWarnOfAnEmptyTokenUrlAndTestTheConfiguration()
        {
            // One OAuth configuration whose Body holds two entries, grant_type and client_id.
            var (proxy, page) = await SetupPage("OAuth", path => path switch
            {
                "/entityPersistence/OAuth" => Json("[{\"OAuthId\":\"crm\",\"Description\":\"CRM API\",\"FlowType\":0,\"TokenURL\":\"http://localhost/token\",\"Body\":{\"grant_type\":\"client_credentials\",\"client_id\":\"app\"}}]"),
                "/entitycheck/ConnectionTester/HttpOAuthCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("CRM API", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);
            // The loaded token URL is not empty, so no warning shows when the dialog opens.
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            // the token URL is required
            await page.Find("div.e-edit-dialog input[placeholder='Token URL']").ChangeAsync(new ChangeEventArgs { Value = "" });
            // The warning appears as soon as the field changes, with no save needed.
            Assert.Contains("must not be empty", page.Find("div.e-edit-dialog p.warning").TextContent);
            await page.Find("div.e-edit-dialog input[placeholder='Token URL']").ChangeAsync(new ChangeEventArgs { Value = "http://localhost/oauth/token" });
            // A non-empty URL clears the warning again.
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            // the test sends the body rows as the grid holds them
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            // The check's body carries the edited token URL, not the loaded one, and the client_id
            // entry from Body.
            Assert.Contains(proxy.Sent, body => body.Contains("http://localhost/oauth/token") && body.Contains("\"client_id\":\"app\""));
        }

        [Fact]
        public async Task CountersListAndShowTheValueAsItWillBeWritten()
        {
            // One counter: prefix "INV", StartingValue 42, CounterLength 6.
            var (proxy, page) = await SetupPage("Counters", path => path switch
            {
                "/entityPersistence/Counters" => Json("[{\"CounterId\":\"inv\",\"Description\":\"Invoice numbers\",\"Prefix\":\"INV\",\"StartingValue\":42,\"CounterLength\":6}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("Invoice numbers", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);
            // The value 42 is padded with zeros to CounterLength 6, giving "000042", and the
            // prefix goes before it: "INV000042".
            Assert.Equal("INV000042", page.Find("p.counter-materialisation").TextContent);
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            // a prefix longer than the counter leaves no room for the value
            await page.Find("div.e-edit-dialog input[placeholder='Prefix']").ChangeAsync(new ChangeEventArgs { Value = "INVOICE" });
            // "INVOICE" has 7 characters, more than CounterLength 6, so the warning shows.
            Assert.Contains("longer than the counter length", page.Find("div.e-edit-dialog p.warning").TextContent);
        }

        [Fact]
        public async Task CommonFunctionsListFromTheFunctionsController()
        {
            // PageType "CustomFunctions" lists the Functions controller's rows; the Body string
            // holds an escaped line break.
            var (proxy, page) = await SetupPage("CustomFunctions", path => path switch
            {
                "/entityPersistence/Functions" => Json("[{\"Id\":3,\"Name\":\"Pad\",\"Body\":\"function Pad(value, width)\\n{ return value; }\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("Pad", page.Find("table.e-table tbody").TextContent));
            // The list was requested from the Functions path.
            Assert.Contains("/entityPersistence/Functions", proxy.Asked);
        }

        [Fact]
        public async Task CustomPropertySetsRefuseAnEmptyNameAndListTheSetsProperties()
        {
            // One set with CustomPropertySetId 5; its properties are answered under the path that
            // ends in that id.
            var (proxy, page) = await SetupPage("CustomPropertySetPage", path => path switch
            {
                "/entityPersistence/custompropertyset" => Json("[{\"CustomPropertySetId\":5,\"Name\":\"Partner details\"}]"),
                "/entityPersistence/customproperty/GetCustomPropertiesBySetId/5" => Json("[{\"CustomPropertySetId\":5,\"CustomPropertyId\":9,\"Name\":\"Region\",\"Configuration\":{\"CustomPropertyType\":1}}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("Partner details", page.Find("table.e-table tbody").TextContent));
            // Add opens an empty set, and saving it at once must be refused with a validation
            // message.
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Add").ClickAsync(new MouseEventArgs());
            await page.Find("div.e-edit-dialog button.save").ClickAsync(new MouseEventArgs());
            Assert.Contains("must not be empty", page.Find("div.validation-message").TextContent);
            // Cancel closes the add dialog so the properties button can be pressed.
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Cancel").ClickAsync(new MouseEventArgs());

            // The properties dialog loads the set's properties through GetCustomPropertiesBySetId
            // with the set's id.
            await page.Find("button.properties").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Region", page.Find("div.e-dialog table.e-table tbody").TextContent));
        }
        [Fact]
        public async Task CustomPropertyValuesOfAWebUserListAndSave()
        {
            // The values are answered under the web user's id as the last path segment.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/custompropertyvalue/GetCustomPropertyValuesByWebUser/acme" => Json("[{\"CustomPropertyValueId\":4,\"CustomPropertyName\":\"Region\",\"Value\":\"North\",\"Configuration\":{\"CustomPropertyType\":1}}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            // Rendered directly rather than through GenericSetupPage; the WebUserId given here
            // chooses the values path.
            var page = _bunit.Render<CustomPropertyValuePage>(p => p.Add(v => v.WebUserId, "acme"));

            page.WaitForAssertion(() => Assert.Contains("North", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            await page.Find("div.e-edit-dialog input[placeholder='Value']").ChangeAsync(new ChangeEventArgs { Value = "South" });
            await page.Find("div.e-edit-dialog button.save").ClickAsync(new MouseEventArgs());
            // The save only has to carry the new value somewhere in a sent body.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("South")));
        }

        [Fact]
        public async Task WebserviceBehavioursListWarnOfARelativeBaseUrlAndTestTheBehaviour()
        {
            // One behaviour with an absolute BaseUrl, a relative TestUrl and one header; the check
            // answers Result "pong".
            var (proxy, page) = await SetupPage("WebserviceBehaviours", path => path switch
            {
                "/entityPersistence/WebserviceBehaviour" => Json("[{\"BehaviourId\":\"erp\",\"Description\":\"ERP API\",\"BaseUrl\":\"http://localhost/api\",\"TestUrl\":\"ping\",\"Headers\":{\"Accept\":\"application/json\"}}]"),
                "/entitycheck/ConnectionTester/WebserviceBehaviourCheck" => Json("{\"Ok\":true,\"Result\":\"pong\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("ERP API", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);
            // The behaviour's Headers dictionary shows as rows of the headers table.
            Assert.Contains("Accept", page.Find("table.headers tbody").TextContent);

            await page.Find("div.e-edit-dialog input[placeholder='Base URL']").ChangeAsync(new ChangeEventArgs { Value = "localhost/api" });
            // A base URL without a scheme raises the warning that it must be an absolute http or
            // https URL.
            Assert.Contains("absolute http or https", page.Find("div.e-edit-dialog p.warning").TextContent);
            await page.Find("div.e-edit-dialog input[placeholder='Base URL']").ChangeAsync(new ChangeEventArgs { Value = "http://localhost/api" });
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            // The check's Result text is shown in the dialog.
            page.WaitForAssertion(() => Assert.Contains("pong", page.Find("div.e-edit-dialog").TextContent));
            // The check's body carries the base URL and the header's value.
            Assert.Contains(proxy.Sent, body => body.Contains("http://localhost/api") && body.Contains("application/json"));
        }

        [Fact]
        public async Task WebserviceLookupsListTheirBehavioursAndTestWithTheQueryParameters()
        {
            // One web service lookup whose QueryUrl holds the token %[Item.Code] and whose
            // WebBehaviour points to the behaviour "erp", answered by the second route.
            var (proxy, page) = await SetupPage("WebserviceLookups", path => path switch
            {
                "/entityPersistence/WebserviceLookup" => Json("[{\"LookupId\":\"stock\",\"Description\":\"Stock level\",\"QueryUrl\":\"/stock/%[Item.Code]\",\"ReturnPath\":\"qty\",\"WebBehaviour\":{\"BehaviourId\":\"erp\"}}]"),
                "/entityPersistence/WebserviceBehaviour" => Json("[{\"BehaviourId\":\"erp\",\"BaseUrl\":\"http://localhost/api\"}]"),
                "/entitycheck/ConnectionTester/WebserviceLookupCheck" => Json("{\"Ok\":true,\"Result\":\"12\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("Stock level", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);
            // The dropdown selects "erp" only once the behaviour list has loaded as well, hence
            // the wait.
            page.WaitForAssertion(() => Assert.Equal("erp", page.Find("div.e-edit-dialog select").GetAttribute("value")));

            // the query URL's parameter gets a value for the test
            await page.Find("div.e-edit-dialog input[placeholder='Parameter - Item.Code']").ChangeAsync(new ChangeEventArgs { Value = "A100" });
            // The input's placeholder is built from the %[Item.Code] token in QueryUrl.
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("12", page.Find("div.e-edit-dialog").TextContent));
            // The check's body carries the parameter's value and the query URL with its token
            // still in it.
            Assert.Contains(proxy.Sent, body => body.Contains("A100") && body.Contains("/stock/%[Item.Code]"));
        }
        [Fact]
        public async Task LookupsListAndTestTheQueryWithItsWhereClauseParameter()
        {
            // One SQL lookup whose SqlWhere holds the token %[Order.Customer]; the check answers
            // one column and one row.
            var (proxy, page) = await SetupPage("LookupsPage", path => path switch
            {
                "/entityPersistence/Lookup" => Json("[{\"Id\":\"cust\",\"Description\":\"Customer name\",\"ConnectionString\":\"Server=localhost\",\"SqlSelect\":\"name\",\"SqlFrom\":\"customers\",\"SqlWhere\":\"id = '%[Order.Customer]'\"}]"),
                "/entitycheck/ConnectionTester/LookupCheck" => Json("{\"Ok\":true,\"Columns\":[\"name\"],\"Rows\":[[\"Acme Ltd\"]]}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });

            page.WaitForAssertion(() => Assert.Contains("Customer name", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);
            // The parameter input takes its placeholder from the token in SqlWhere.
            await page.Find("div.e-edit-dialog input[placeholder='Parameter - Order.Customer']").ChangeAsync(new ChangeEventArgs { Value = "C042" });
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            // The check's single row value is shown in the dialog.
            page.WaitForAssertion(() => Assert.Contains("Acme Ltd", page.Find("div.e-edit-dialog").TextContent));
            // The check's body carries the parameter's value and the SqlFrom of the lookup.
            Assert.Contains(proxy.Sent, body => body.Contains("C042") && body.Contains("customers"));
        }
        [Fact]
        public async Task FileEventsListRefuseAnEventOnAStoreWithoutNotificationsAndSaveTheWatchedEvents()
        {
            // Two file events: "drop" on the store "local" of Type 0, and "bucket" on the store
            // "s3" of Type 3, whose Config is empty.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/FileEvent" => Json("[{\"Id\":\"drop\",\"Description\":\"Order drop\",\"Path\":\"/in\",\"WatchType\":1,\"FileSystemId\":\"local\"},{\"Id\":\"bucket\",\"Description\":\"Bucket drop\",\"WatchType\":1,\"FileSystemId\":\"s3\"}]"),
                "/entityPersistence/FileSystem" => Json("[{\"Id\":\"local\",\"Description\":\"Local disk\",\"Type\":0},{\"Id\":\"s3\",\"Description\":\"S3 store\",\"Type\":3,\"Config\":\"\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            // This page is rendered directly, not through SetupPage, so its data manager is added
            // here.
            _bunit.Services.AddScoped<FileEventsDataManager>();
            await StartStore();

            var page = _bunit.Render<FileEventsPage>();

            page.WaitForAssertion(() => Assert.Contains("Bucket drop", page.Find("table.e-table tbody").TextContent));
            // an S3 store with no notification queue cannot raise file events: no edit opens
            await page.FindAll("tr.e-row")[1].ClickAsync(new MouseEventArgs());
            // Edit on the second row opens no dialog at all.
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            Assert.Empty(page.FindAll("div.e-edit-dialog"));

            await page.FindAll("tr.e-row")[0].ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            // Ticking the third checkbox turns the event's WatchType from 1 into 3, as the save
            // below checks.
            await page.FindAll("div.e-edit-dialog input[type=checkbox]")[2].ChangeAsync(new ChangeEventArgs { Value = true });
            await page.Find("div.e-edit-dialog button.save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"watchType\":3")));
        }
        [Fact]
        public async Task ApiEndpointWebUsersArePermittedAndSavedForTheEndpoint()
        {
            // The selected and deselected users of the endpoint are answered under paths that end
            // in its id "stock", and so is the save.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/HttpListenerEndpoint" => Json("[{\"HttpListenerEndpointId\":\"stock\",\"Description\":\"Stock levels\",\"HttpMethod\":1,\"Route\":\"/stock\"}]"),
                "/entityPersistence/HttpListenerWebUser/SelectedUsers/stock" => Json("[{\"UserId\":\"acme\",\"Name\":\"Acme\"}]"),
                "/entityPersistence/HttpListenerWebUser/DeselectedUsers/stock" => Json("[{\"UserId\":\"globex\",\"Name\":\"Globex\"}]"),
                "/entityPersistence/HttpListenerWebUser/SaveEndpointWebUsers/stock" => Json("true"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<HttpListenerEndpointPage>();

            page.WaitForAssertion(() => Assert.Contains("Stock levels", page.Find("table.e-table tbody").TextContent));
            await page.Find("button.web-users").ClickAsync(new MouseEventArgs());
            // The user not yet permitted is listed among the unassigned users.
            page.WaitForAssertion(() => Assert.Contains("Globex", page.Find("#unassigned-web-users").TextContent));

            // Globex is moved to the permitted users, and the endpoint's users are saved as the list now holds them
            await page.Find("#unassigned-web-users select").ChangeAsync(new ChangeEventArgs { Value = new[] { "globex" } });
            // Permit moves the selected user into the permitted list.
            await page.Find("button.permit").ClickAsync(new MouseEventArgs());
            Assert.Contains("Globex", page.Find("#permitted-web-users").TextContent);
            await page.Find("div.e-dialog button.save").ClickAsync(new MouseEventArgs());
            // The dialog closes once the save has finished.
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-dialog")));
            // The save carries both users: the one already permitted and the one just moved.
            Assert.Contains(proxy.Sent, body => body.Contains("acme") && body.Contains("globex"));
        }
        [Fact]
        public async Task ApiEndpointWebUsersThatFailedToLoadAreNotSavedEmptyWhenTheFormCloses()
        {
            // Every path except the endpoint list answers 500, so both user lists fail to load.
            var proxy = Proxy(path => path == "/entityPersistence/HttpListenerEndpoint"
                ? Json("[{\"HttpListenerEndpointId\":\"stock\",\"Description\":\"Stock levels\",\"HttpMethod\":1,\"Route\":\"/stock\"}]")
                : new HttpResponseMessage(HttpStatusCode.InternalServerError));
            await StartStore();

            var page = _bunit.Render<HttpListenerEndpointPage>();

            page.WaitForAssertion(() => Assert.Contains("Stock levels", page.Find("table.e-table tbody").TextContent));
            await page.Find("button.web-users").ClickAsync(new MouseEventArgs());
            // The dialog reports the failed load instead of showing empty lists.
            page.WaitForAssertion(() => Assert.Contains("Error loading users", page.Find("div.e-dialog p.error").TextContent));
            await page.Find("div.e-dialog button.save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-dialog")));
            // Save closes the dialog without calling SaveEndpointWebUsers, so the endpoint's
            // stored users are not replaced by the empty lists.
            Assert.DoesNotContain("/entityPersistence/HttpListenerWebUser/SaveEndpointWebUsers/stock", proxy.Asked);
        }
        [Fact]
        public async Task FileSystemsListAndSaveTheEditedSettingsAsTheirConfig()
        {
            // Config is a JSON string embedded in the JSON answer, holding accessToken and
            // clientId.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/FileSystem" => Json("[{\"Id\":\"partner\",\"Description\":\"Partner Dropbox\",\"Type\":7,\"Config\":\"{\\\"accessToken\\\":\\\"t1\\\",\\\"clientId\\\":\\\"app-key\\\"}\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<FileSystemPage>();

            page.WaitForAssertion(() => Assert.Contains("Partner Dropbox", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            // The clientId read from Config fills the "App key" input.
            Assert.Equal("app-key", page.Find("div.e-edit-dialog input[placeholder='App key']").GetAttribute("value"));

            await page.Find("div.e-edit-dialog input[placeholder='Access token']").ChangeAsync(new ChangeEventArgs { Value = "token-2" });
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());
            // The save's body carries the new access token together with the unchanged clientId,
            // both written back into Config.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("token-2") && body.Contains("app-key")));
        }
    }
}

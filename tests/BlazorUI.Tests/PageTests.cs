// The pages of the Blazor UI (047) rendered through its own components, Fluxor store and services, as its Program
// registers them; the calls the pages make through the proxy's routes are answered by the test (the inner APIs
// take the tenant only from a signed-in user, whom no test has).
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using System.Text;
using Bunit;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using Blazor.BroadcastChannel;
using Microsoft.AspNetCore.Components.Authorization;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Shared;
using Pelrobex.IManWebUI.Blazor.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Pelrobex.IManWebUI.Blazor.Pages.Design;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests : IAsyncLifetime
    {
        // disposed asynchronously: some of the app's scoped services are only IAsyncDisposable
        private readonly BunitContext _bunit = new();

        public Task InitializeAsync() => Task.CompletedTask;

        public async Task DisposeAsync() => await _bunit.DisposeAsync();

        /// <summary>Answers each call with the test's reply for its path; the paths asked are kept.</summary>
        private sealed class ProxyAnswers(Func<string, HttpResponseMessage> answer) : HttpMessageHandler
        {
            public List<string> Asked { get; } = new();

            /// <summary>The bodies sent, in order.</summary>
            public List<string> Sent { get; } = new();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Asked.Add(request.RequestUri!.PathAndQuery);
                if (request.Content != null) Sent.Add(request.Content.ReadAsStringAsync(cancellationToken).Result);
                return Task.FromResult(answer(request.RequestUri.AbsolutePath));
            }
        }

        /// <summary>What the browser host tells the app: where it came from (a port of this machine nothing listens on).</summary>
        private sealed class BrowserHost : IWebAssemblyHostEnvironment
        {
            public string Environment => "Production";
            public string BaseAddress { get; } = "https://localhost:" + FreePort() + "/";

            private static int FreePort()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }
        }

        private ProxyAnswers Proxy(Func<string, HttpResponseMessage> answer)
        {
            var proxy = new ProxyAnswers(answer);
            var host = new BrowserHost();
            _bunit.Services.AddSingleton<IWebAssemblyHostEnvironment>(host);
            // the host's configuration (wwwroot/appsettings.json, which the app does not ship)
            _bunit.Services.AddSingleton<Microsoft.Extensions.Configuration.IConfiguration>(new Microsoft.Extensions.Configuration.ConfigurationBuilder().Build());
            var baseAddress = new Uri(host.BaseAddress);
            _bunit.Services.AddHttpClient("authorizedClient", client => client.BaseAddress = baseAddress).ConfigurePrimaryHttpMessageHandler(() => proxy);
            _bunit.Services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName, client => client.BaseAddress = baseAddress).ConfigurePrimaryHttpMessageHandler(() => proxy);
            _bunit.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("authorizedClient"));
            _bunit.Services.AddFluxor(options => options.ScanAssemblies(typeof(App).Assembly));
            // the services 047's Program registers
            _bunit.Services.AddAuthorizationCore();
            _bunit.Services.AddScoped<HostAuthenticationStateProvider>();
            _bunit.Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<HostAuthenticationStateProvider>());
            _bunit.Services.AddBroadcastChannel();
            _bunit.Services.AddScoped<IUrlProvider, UrlProvider>();
            _bunit.Services.AddScoped<IAuthenticatorService, AuthenticatorService>();
            _bunit.Services.AddScoped<IUsersService, UsersService>();
            _bunit.Services.AddScoped<IExternalLoginsService, ExternalLoginsService>();
            _bunit.Services.AddScoped<IThemeService, ThemeService>();
            _bunit.Services.AddScoped<IUserOptionsService, UserOptionsService>();
            _bunit.Services.AddScoped<IPathValidationService, PathValidationService>();
            _bunit.Services.AddScoped<IScriptDiagnosticsService, ScriptDiagnosticsService>();
            _bunit.Services.AddScoped<IScriptCatalogueClient, ScriptCatalogueClient>();
            _bunit.Services.AddScoped<IDbWriterMetadataClient, DbWriterMetadataClient>();
            _bunit.Services.AddScoped<IChatService, ChatService>();
            _bunit.Services.AddScoped<ITransformSignaler, TransformSignaler>();
            _bunit.Services.AddScoped<ReleaseNoteService>();
            _bunit.Services.AddScoped<ImanMonacoInterop>();
            _bunit.Services.AddScoped<IFileSystemBrowseService, FileSystemBrowseService>();
            _bunit.Services.AddScoped<IEntityCheckRequestProcessor, EntityCheckRequestProcessor>();
            _bunit.Services.AddScoped<IOAuthRegistrationHandler, OAuthRegistrationHandler>();
            _bunit.Services.AddScoped<ValidatorFactory>();
            _bunit.Services.AddScoped<LookupTableContext>();
            _bunit.Services.AddScoped<IDataManager, RemoteDataSource>();
            _bunit.Services.AddScoped<ISecretRevealClient, SecretRevealClient>();
            _bunit.Services.AddScoped<IMonitoringManager, MonitoringManager>();
            _bunit.Services.AddScoped<IHubConnectionBuilderFactory, HubConnectionBuilderFactory>();
            _bunit.Services.AddScoped<ITransformEventHubConnectionFactory, TransformEventHubConnectionFactory>();
            _bunit.Services.AddScoped<IJobViewerManager, JobViewerManager>();
            _bunit.Services.AddScoped<IScheduleEditManager, ScheduleEditManager>();
            _bunit.Services.AddScoped<IServerTimeProvider, ServerTimeProvider>();
            _bunit.Services.AddScoped<ISchedulingOptionsService, SchedulingOptionsService>();
            _bunit.Services.AddScoped<IAuditLogHubConnectionFactory, AuditLogHubConnectionFactory>();
            _bunit.Services.AddScoped<IAuditLogQueryClient>(sp => new AuditLogQueryClient(sp.GetRequiredService<IHttpClientFactory>(),
                sp.GetRequiredService<IAuditLogUrlProvider>(), sp.GetRequiredService<IAuditLogHubConnectionFactory>(), new AuditLogQuerySubscribers(), "authorizedClient"));
            _bunit.Services.AddScoped<IAuditLogUrlProvider, ProxyAuditLogUrlProvider>();
            _bunit.Services.AddScoped<AuditLogReportDataManager>();
            _bunit.Services.AddScoped<BasicAuthDataManager>();
            _bunit.Services.AddScoped<ConnectorLoadLogDataManager>();
            _bunit.Services.AddScoped<CustomPropertyDataManager>();
            _bunit.Services.AddScoped<CustomPropertySetDataManager>();
            _bunit.Services.AddScoped<CustomPropertyValueDataManager>();
            _bunit.Services.AddScoped<DesignerIntegrationEssenceDataManager>();
            _bunit.Services.AddScoped<DbConnectionDataManager>();
            _bunit.Services.AddScoped<EmailGroupDataManager>();
            _bunit.Services.AddScoped<FileSystemSetupDataManager>();
            _bunit.Services.AddScoped<FtpDataManager>();
            _bunit.Services.AddScoped<HttpListenerEndpointDataManager>();
            _bunit.Services.AddScoped<HttpListenerWebUserDataManager>();
            _bunit.Services.AddScoped<IntegrationEssenceDataManager>();
            _bunit.Services.AddScoped<LookupEntryDataManager>();
            _bunit.Services.AddScoped<LookupTableDataManager>();
            _bunit.Services.AddScoped<ManagedDbConnectionDataManager>();
            _bunit.Services.AddScoped<MetaDataDataManager>();
            _bunit.Services.AddScoped<OAuthDataManager>();
            _bunit.Services.AddScoped<PopDataManager>();
            _bunit.Services.AddScoped<SchedulesDataManager>();
            _bunit.Services.AddScoped<SchedulingOptionsDataManager>();
            _bunit.Services.AddScoped<SmtpDataManager>();
            _bunit.Services.AddScoped<SystemConnectorDataManager>();
            _bunit.Services.AddScoped<SystemConnectorTransformDataManager>();
            _bunit.Services.AddScoped<TieredLookupDataManager>();
            _bunit.Services.AddScoped<UserDataManager>();
            _bunit.Services.AddScoped<WebUserDataManager>();
            _bunit.JSInterop.Mode = JSRuntimeMode.Loose;
            return proxy;
        }

        private async Task StartStore() => await _bunit.Services.GetRequiredService<IStore>().InitializeAsync();

        private static HttpResponseMessage Json(string json) => new(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") };

        [Fact]
        public async Task VersionPageShowsTheVersionsTheEntityCheckServiceReports()
        {
            var proxy = Proxy(path => path == "/entityCheck/Versions"
                ? Json("{\"DbVersion\":\"7.2.0\",\"ConfigVersion\":\"7.2.1\",\"ProductUpdate\":\"U3\",\"SoftwareVersion\":\"7.2.5\",\"TwoFactorEnabled\":true}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();

            var page = _bunit.Render<VersionPage>();

            page.WaitForAssertion(() => Assert.Contains("7.2.5", page.Find("table.version-info").TextContent));
            Assert.Contains("7.2.0", page.Markup);
            Assert.Contains("Enabled", page.Find("table.version-info").TextContent);
            Assert.Contains("/entityCheck/Versions", proxy.Asked);
        }

        [Fact]
        public async Task VersionPageReportsAnUnreachableServiceAndKeepsRendering()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.ServiceUnavailable));
            await StartStore();

            var page = _bunit.Render<VersionPage>();

            page.WaitForAssertion(() => Assert.Contains("Failed to retrieve version information", page.Find("p.error").TextContent));
            Assert.Empty(page.FindAll("table.version-info"));
        }
    
        [Fact]
        public async Task JobViewerJoinsTheLogServiceFeedAndShowsWhyItCouldNot()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();

            var page = _bunit.Render<JobViewer>();

            // the log service's hub (logService/hubs/errorEntries on the proxy) cannot be reached: the viewer says so
            page.WaitForAssertion(() => Assert.Contains("Failed to start SignalR connection", page.Find("div.summary-content").TextContent));
        }
    
        [Fact]
        public async Task MonitoringPageListsNoGroupsUntilTheTransformEventHubAnswers()
        {
            var proxy = Proxy(path => path == "/entityPersistence/IntegrationEssence"
                ? Json("[{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\"}]")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();

            var page = _bunit.Render<MonitoringDashboardPage>();

            // the descriptions come from the integration list; the transform event hub cannot be reached here
            page.WaitForAssertion(() => Assert.Contains("Waiting for integration events...", page.Markup));
            Assert.Contains("/entityPersistence/IntegrationEssence", proxy.Asked);
            Assert.DoesNotContain("Connected", page.Find("div.monitoring-connection-badge").TextContent.Replace("Disconnected", ""));
        }
    
        [Fact]
        public async Task LayoutCarriesTheNavigationAndOpensTheSetupPanelWithItsLinks()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            _bunit.AddAuthorization().SetAuthorized("admin");
            await StartStore();

            var layout = _bunit.Render<MainLayout>(parameters => parameters.Add(l => l.Body, (RenderFragment)(body => body.AddContent(0, "the page"))));

            Assert.Contains("the page", layout.Find("article.content").TextContent);
            Assert.Equal(new[] { "Design", "Schedule", "manage-schedules", "monitoring", "AuditLogQuery", "version" },
                         layout.FindAll("nav.nav-menu a").Select(a => a.GetAttribute("href")));
            Assert.Empty(layout.FindAll("div.setup-panel"));

            await layout.Find("nav.nav-menu button").ClickAsync(new MouseEventArgs());

            layout.WaitForAssertion(() => Assert.Contains("Lookup Tables", layout.Find("div.setup-panel").TextContent));
            Assert.Contains("OAuth 2.0 Authentication", layout.Find("div.setup-panel").TextContent);
            await layout.Find("button.setup-panel-close").ClickAsync(new MouseEventArgs());
            Assert.Empty(layout.FindAll("div.setup-panel"));
        }

        [Fact]
        public async Task EmailGroupsListTheGroupsAndTestTheGroupOpenedForEditing()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/EmailGroup" => Json("[{\"Id\":\"accounts\",\"Description\":\"Accounts team\",\"SmtpServerId\":\"mail1\",\"FromAddress\":\"iman@example.com\",\"ToAddress\":\"accounts@example.com\"}]"),
                "/entityPersistence/Smtp" => Json("[{\"EmailId\":\"mail1\",\"Description\":\"Office mail\"}]"),
                "/entitycheck/ConnectionTester/SimpleEmailGroupConnectionCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<EmailGroupPage>();

            page.WaitForAssertion(() => Assert.Contains("Accounts team", page.Find("table.e-table tbody").TextContent));
            Assert.Contains("accounts@example.com", page.Find("table.e-table tbody").TextContent);
            Assert.Contains("/entityPersistence/EmailGroup", proxy.Asked);

            // the group opened for editing is tested through the entity check service (007) on the proxy's route
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/entitycheck/ConnectionTester/SimpleEmailGroupConnectionCheck", proxy.Asked));
            Assert.Equal("accounts", page.Find("div.e-edit-dialog input").GetAttribute("value"));
        }

        [Fact]
        public async Task SmtpServersListTestAndRefuseToAuthoriseWithTheStoredMask()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/Smtp" => Json("[{\"EmailId\":\"mail1\",\"Description\":\"Office mail\",\"Type\":1,\"Host\":\"localhost\",\"Port\":2525,\"Password\":\"********\"}]"),
                "/entitycheck/ConnectionTester/SmtpServerCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<SmtpServePage>();

            page.WaitForAssertion(() => Assert.Contains("Office mail", page.Find("table.e-table tbody").TextContent));
            Assert.Contains("2525", page.Find("table.e-table tbody").TextContent);
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // the connection test goes to the entity check service (007) on the proxy's route; its result is shown
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            Assert.Contains("/entitycheck/ConnectionTester/SmtpServerCheck", proxy.Asked);

            // the stored secret is only a mask: authorising asks for it to be typed again
            await Assert.ThrowsAsync<InvalidOperationException>(() => page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Authorise").ClickAsync(new MouseEventArgs()));
            Assert.Contains("Enter the client secret again", page.Find("p.error").TextContent);
        }
        /// <summary>The integration the job definition service has loaded: a reader feeding a writer, and a palette.</summary>
        private const string LOADED_INTEGRATION = "{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\",\"ReportGroups\":[]," +
            "\"DiagramModel\":{\"PaletteModel\":{\"Palettes\":[{\"ID\":\"readers\",\"Description\":\"Readers\",\"Nodes\":[{\"ID\":\"csv\",\"Description\":\"CSV reader\",\"TransformType\":1}]}]}," +
            "\"Model\":{\"EntryTfms\":[{\"HashCode\":\"h1\",\"TransformId\":\"ReadOrders\",\"TransformType\":1,\"X\":20,\"Y\":20," +
            "\"Children\":[{\"HashCode\":\"h2\",\"TransformId\":\"WriteLedger\",\"TransformType\":2,\"X\":240,\"Y\":20}," +
            "{\"HashCode\":\"h3\",\"TransformId\":\"PaidOnly\",\"TransformType\":13,\"X\":240,\"Y\":90}]}]}}}";

        private async Task<(IRenderedComponent<Design> Page, ProxyAnswers Proxy, BunitJSModuleInterop Diagrammer)> RenderDesign(Func<string, HttpResponseMessage?> answer)
        {
            var proxy = Proxy(path => answer(path) ?? path switch
            {
                "/integration/jobdefinition/getLoadedIntegration" => Json(LOADED_INTEGRATION),
                "/integration/features/chat-enabled" => Json("{\"enabled\":true}"),
                "/integration/jobdefinition/integrationList" => Json("[{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\"}]"),
                "/entityPersistence/EmailGroup" => Json("[{\"Id\":\"accounts\",\"Description\":\"Accounts team\"}]"),
                "/integration/filtertransform/getfilter" => Json("{\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\",\"Condition\":\"[Amount] > 0\"}]}"),
                "/integration/filtertransform/updatefilter" => Json("{}"),
                "/integration/scripttask/getscripttask" => Json("{\"Script\":\"echo paid\",\"Timeout\":30}"),
                "/integration/scripttask/updatescripttask" => Json("{}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            var diagrammer = _bunit.JSInterop.SetupModule("./js/diagrammer.js");
            foreach (var module in new[] { "./js/tab-manager.js", "./js/dropdown-helper.js", "./js/chat-panel.js" })
                _bunit.JSInterop.SetupModule(module).Mode = JSRuntimeMode.Loose;
            diagrammer.Mode = JSRuntimeMode.Loose;
            await StartStore();
            return (_bunit.Render<Design>(), proxy, diagrammer);
        }

        [Fact]
        public async Task DesignOpensTheLoadedIntegrationDrawsItsTransformsAndOpensAnEditorTab()
        {
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, diagrammer) = await RenderDesign(_ => null);

            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            Assert.Contains("/integration/jobdefinition/getLoadedIntegration", proxy.Asked);
            // chat is enabled by the service: the panel is on the page
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("div.chat-panel")));

            // Transform Setup hands the diagram (palette and the transform tree) to the diagrammer
            await page.Find("button#transformsetup").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Single(diagrammer.Invocations["createSetDiagrammer"]));
            var diagram = diagrammer.Invocations["createSetDiagrammer"].Single();
            var json = (string)diagram.Arguments[1]!;
            Assert.Contains("\"transformId\":\"ReadOrders\"", json);
            Assert.Contains("\"transformId\":\"WriteLedger\"", json);
            Assert.Contains("CSV reader", json);

            // a transform picked in the diagram opens its editor tab, once
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 0, 1, 800));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 0, 1, 800));
            page.WaitForAssertion(() => Assert.Single(page.FindAll("button#h2")));
            Assert.Contains("eWrite", page.Find("div.transform-setup[data-transform=h2]").TextContent);

            // the filter's editor loads its record conditions and saves an edited one
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h3", "PaidOnly", 13, 0, 2, 800));
            page.WaitForAssertion(() => Assert.Contains("Order", page.Find("div.transform-setup[data-transform=h3] ul.filter-records").TextContent));
            Assert.Contains("/integration/filtertransform/getfilter?transformHash=h3", proxy.Asked);
            await page.Find("div.transform-setup[data-transform=h3] ul.filter-records li").ClickAsync(new MouseEventArgs());
            Assert.Equal("[Amount] > 0", page.Find("textarea.filter-condition").GetAttribute("value"));
            page.Find("textarea.filter-condition").Input("[Amount] > 100");
            await page.Find("button.filter-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/filtertransform/updatefilter", proxy.Asked));
            Assert.Equal("[Amount] > 100", page.Find("textarea.filter-condition").GetAttribute("value"));

            // a script task's editor shows its script and saves it
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h4", "Notify", 103, 0, 1, 800));
            page.WaitForAssertion(() => Assert.Equal("echo paid", page.Find("textarea.script-task-script").GetAttribute("value")));
            Assert.Equal("30", page.Find("input.script-task-timeout").GetAttribute("value"));
            await page.Find("button.script-task-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/scripttask/updatescripttask", proxy.Asked));

            // Save posts the loaded definition to the job definition service
            await page.Find("div.design-toolbar button").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/jobdefinition/saveIntegration", proxy.Asked));
        }

        [Fact]
        public async Task AddingAnIntegrationIsRefusedWhileTheLicenceCannotBeRead()
        {
            // the licence details are not answered: the licence check stays in force and nothing may be added
            var (page, proxy, _) = await RenderDesign(_ => null);
            page.WaitForAssertion(() => Assert.Contains("The licence details could not be loaded.", page.Find("div.design-options-licence").TextContent));

            var newRow = page.FindAll("div.design-options-row")[1];
            newRow.QuerySelector("input")!.Input("invoices");
            page.FindAll("div.design-options-row")[1].QuerySelector("input")!.Change("invoices");

            var add = page.FindAll("div.design-options-row")[1].QuerySelectorAll("button").Single(b => b.TextContent == "Add");
            Assert.True(add.HasAttribute("disabled"));
            Assert.DoesNotContain("/integration/jobdefinition/addIntegration", proxy.Asked);
        }


        [Fact]
        public async Task SetupRouterShowsThePagesThePanelLinksName()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/Pop" => Json("[{\"Id\":\"inbox\",\"Description\":\"Orders inbox\",\"Type\":2,\"Host\":\"localhost\",\"Port\":1143}]"),
                "/entityPersistence/Smtp" => Json("[{\"EmailId\":\"mail1\",\"Description\":\"Office mail\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            _bunit.AddAuthorization().SetAuthorized("admin").SetRoles("Admin");
            await StartStore();

            var layout = _bunit.Render<MainLayout>(parameters => parameters.Add(l => l.Body, (RenderFragment)(body => body.AddContent(0, "the page"))));

            // each /Setup/{PageType} link of the setup panel opens the page the router's map names
            await layout.Find("nav.nav-menu button").ClickAsync(new MouseEventArgs());
            await layout.FindAll("a.setup-panel-link").Single(a => a.GetAttribute("href") == "/Setup/Pop").ClickAsync(new MouseEventArgs());
            layout.WaitForAssertion(() => Assert.Contains("Orders inbox", layout.Find("div.setup-popup table.e-table tbody").TextContent));

            await layout.Find("nav.nav-menu button").ClickAsync(new MouseEventArgs());
            await layout.FindAll("a.setup-panel-link").Single(a => a.GetAttribute("href") == "/Setup/Smtp").ClickAsync(new MouseEventArgs());
            layout.WaitForAssertion(() => Assert.Contains("Office mail", layout.Find("div.setup-popup table.e-table tbody").TextContent));
            Assert.Contains("/entityPersistence/Smtp", proxy.Asked);
        }

        [Fact]
        public async Task SetupRouterRefusesAnUnknownPageAndAUserWithoutTheRole()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            var user = _bunit.AddAuthorization().SetAuthorized("clerk").SetRoles("NonAdmin");
            await StartStore();

            var branding = _bunit.Render<GenericSetupPage>(p => p.Add(g => g.PageType, "Branding"));
            Assert.Contains("Unknown page type: 'Branding'", branding.Find("p.error").TextContent);

            var ftp = _bunit.Render<GenericSetupPage>(p => p.Add(g => g.PageType, "FTP"));
            Assert.Contains("Required role(s): Admin", ftp.Find("p.error").TextContent);
            Assert.Empty(ftp.FindAll("table.e-table"));
        }

        [Fact]
        public async Task FtpServersListTestAndWarnOfAnEncryptedKeyWithoutItsPassword()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/FTP" => Json("[{\"FTPId\":\"drop\",\"Description\":\"Supplier drop\",\"Address\":\"localhost\",\"Port\":2222,\"SSH\":true,\"SSHPrivateKey\":\"-----BEGIN RSA PRIVATE KEY-----\\nProc-Type: 4,ENCRYPTED\\nDEK-Info: AES-128-CBC,00\\n-----END RSA PRIVATE KEY-----\",\"SSHKeyPassword\":\"\",\"ConnectionType\":1}]"),
                "/entitycheck/ConnectionTester/FTPServerCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<FTPPage>();

            page.WaitForAssertion(() => Assert.Contains("Supplier drop", page.Find("table.e-table tbody").TextContent));
            Assert.Contains("/entityPersistence/FTP", proxy.Asked);
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // an SFTP server whose key is encrypted asks for the key's password until one is given
            Assert.Contains("enter its password", page.Find("div.e-edit-dialog p.warning").TextContent);
            await page.FindAll("div.e-edit-dialog input[type=password]")[1].ChangeAsync(new ChangeEventArgs { Value = "secret" });
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            Assert.Contains("/entitycheck/ConnectionTester/FTPServerCheck", proxy.Asked);
        }

        [Fact]
        public async Task PopServersListTestAndAskToAuthoriseAgainWhenTheAppRegistrationChanges()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/Pop" => Json("[{\"Id\":\"inbox\",\"Description\":\"Orders inbox\",\"Type\":2,\"Host\":\"localhost\",\"Port\":1143,\"ServerAuthenticationType\":2,\"ClientId\":\"app1\",\"AzureTenantId\":\"t1\"}]"),
                "/entitycheck/ConnectionTester/PopServerCheck" => Json("{\"Ok\":false,\"ExceptionMessage\":\"Login refused\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<PopServePage>();

            page.WaitForAssertion(() => Assert.Contains("Orders inbox", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            Assert.Contains("IMAP.AccessAsUser.All", page.Find("div.e-edit-dialog p.help").TextContent);
            Assert.Empty(page.FindAll("div.e-edit-dialog p.warning"));

            // another app registration needs a new authorisation
            await page.Find("div.e-edit-dialog input[placeholder='Client Id']").ChangeAsync(new ChangeEventArgs { Value = "app2" });
            Assert.Contains("authorise again", page.Find("div.e-edit-dialog p.warning").TextContent);

            // a refused test shows the server's answer, then raises it to the page's error handling
            _ = page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            var refused = Assert.Throws<Exception>(() => page.WaitForAssertion(() => Assert.Contains("Login refused", page.Find("p.test-result").TextContent)));
            Assert.Equal("Login refused", refused.Message);
            Assert.Contains("Login refused", page.Find("p.test-result").TextContent);
            Assert.Contains("/entitycheck/ConnectionTester/PopServerCheck", proxy.Asked);
        }

        [Fact]
        public async Task DatabaseConnectionsListAndTestTheConnectionString()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/DatabaseConnection" => Json("[{\"Id\":\"ledger\",\"Description\":\"Ledger database\",\"ConnectionString\":\"Server=localhost;Database=ledger\"}]"),
                "/entitycheck/ConnectionTester/DatabaseCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<DatabaseConnectionPage>();

            page.WaitForAssertion(() => Assert.Contains("Ledger database", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            Assert.Contains(page.FindAll("div.e-edit-dialog input"), input => input.GetAttribute("value") == "Server=localhost;Database=ledger");

            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            Assert.Contains("/entitycheck/ConnectionTester/DatabaseCheck", proxy.Asked);
        }

        [Fact]
        public async Task WebUsersRegenerateAPartnersSecretThroughTheAuthorizationServerRoute()
        {
            int rotations = 0;
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/WebUser" => Json("[{\"WebUserId\":\"acme\",\"UserToken\":\"5F1C\",\"HttpAuthenticationType\":3,\"HttpThrottleType\":2,\"IsEnabled\":true}]"),
                "/manage/HttpListenerPartner/5F1C/rotate-secret" => ++rotations == 1
                    ? Json("{\"clientId\":\"5F1C\",\"clientSecret\":\"s3cret-2\"}")
                    : new HttpResponseMessage(HttpStatusCode.NotFound),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<WebUserPage>();

            page.WaitForAssertion(() => Assert.Contains("acme", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // the partner's new secret comes from the authorization server (035) and is shown once
            await page.FindAll("button").Single(b => b.TextContent == "Regenerate secret").ClickAsync(new MouseEventArgs());
            await page.FindAll("button").Single(b => b.TextContent == "Regenerate").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("s3cret-2", page.Find("pre").TextContent));
            Assert.Contains("/manage/HttpListenerPartner/5F1C/rotate-secret", proxy.Asked);
            await page.FindAll("button").Single(b => b.TextContent == "Done").ClickAsync(new MouseEventArgs());
            Assert.Empty(page.FindAll("div.e-edit-dialog"));

            // a partner the server does not know is told how to provision one
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            await page.FindAll("button").Single(b => b.TextContent == "Regenerate secret").ClickAsync(new MouseEventArgs());
            await page.FindAll("button").Single(b => b.TextContent == "Regenerate").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("OAuth2 partner record not found", page.Find("div.form-error").TextContent));
        }

        [Fact]
        public async Task ApiEndpointsRefuseAnEmptyIdAndRouteThenSaveTheNewEndpoint()
        {
            bool saving = false;
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/HttpListenerEndpoint" => saving
                    ? Json("{\"HttpListenerEndpointId\":\"orders\",\"Route\":\"/orders\",\"HttpMethod\":2}")
                    : Json("[{\"HttpListenerEndpointId\":\"stock\",\"Description\":\"Stock levels\",\"HttpMethod\":1,\"Route\":\"/stock\"}]"),
                "/entityPersistence/HttpListenerEndpoint/GetCustomPropertySets/" => Json("[]"),
                "/entityPersistence/HttpListenerEndpoint/IsUniqueRoute" => Json("true"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<HttpListenerEndpointPage>();

            page.WaitForAssertion(() => Assert.Contains("Stock levels", page.Find("table.e-table tbody").TextContent));
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Add").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/entityPersistence/HttpListenerEndpoint/GetCustomPropertySets/", proxy.Asked));

            // the form names each empty field it cannot save without, and a route that does not start with '/'
            await page.FindAll("div.e-edit-dialog form button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());
            Assert.Contains("must not be empty", page.Find("ul.validation-errors").TextContent);
            Assert.Equal(2, page.FindAll("ul.validation-errors li").Count(li => li.TextContent.Contains("must not be empty")));
            await page.Find("div.e-edit-dialog input[placeholder='Id']").ChangeAsync(new ChangeEventArgs { Value = "orders" });
            await page.Find("div.e-edit-dialog input[placeholder='Route']").ChangeAsync(new ChangeEventArgs { Value = "orders" });
            await page.FindAll("div.e-edit-dialog form button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());
            Assert.Equal("'Route' must start with '/'.", page.Find("ul.validation-errors li").TextContent);

            // a valid endpoint is checked for a unique route, then saved through the endpoint controller
            await page.Find("div.e-edit-dialog input[placeholder='Route']").ChangeAsync(new ChangeEventArgs { Value = "/orders" });
            saving = true;
            await page.FindAll("div.e-edit-dialog form button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-edit-dialog")));
            Assert.Contains("/entityPersistence/HttpListenerEndpoint/IsUniqueRoute", proxy.Asked);
        }

        [Fact]
        public async Task BasicAuthorisationsListRefuseAnEmptyOrRepeatedHeaderAndTestWithTheRevealedValue()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/BasicAuth" => Json("[{\"BasicAuthId\":\"partner\",\"Description\":\"Partner API\",\"TestUrl\":\"http://localhost/ping\",\"Headers\":{\"Authorization\":\"********wQ==\"}}]"),
                "/entityPersistence/SecretReveal/BasicAuth/partner/Headers" => Json("\"Basic dXNlcjpwdw==\""),
                "/entitycheck/ConnectionTester/HttpBasicAuthCheck" => Json("{\"Ok\":true}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            _bunit.AddAuthorization().SetAuthorized("admin").SetRoles("Admin");
            await StartStore();

            // the setup panel's link names the page "BasicAuthorisation"
            var page = _bunit.Render<GenericSetupPage>(p => p.Add(g => g.PageType, "BasicAuthorisation"));

            page.WaitForAssertion(() => Assert.Contains("Partner API", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            Assert.Contains("Authorization", page.Find("table.headers tbody").TextContent);

            // a header needs a name, and one that is there already is edited, not added again
            await page.FindAll("button").Single(b => b.TextContent == "Add header").ClickAsync(new MouseEventArgs());
            await page.Find("div.http-headers ~ div button.ok").ClickAsync(new MouseEventArgs());
            Assert.Contains("must not be empty", page.Find("div.validation-message").TextContent);
            await page.Find("input[list=known-headers]").ChangeAsync(new ChangeEventArgs { Value = "authorization" });
            await page.Find("div.http-headers ~ div button.ok").ClickAsync(new MouseEventArgs());
            Assert.Contains("already exists", page.Find("p.name-error").TextContent);
            await page.Find("div.http-headers ~ div button.cancel").ClickAsync(new MouseEventArgs());

            // the stored value is asked of the reveal route, and the test is sent with it
            await page.FindAll("button").Single(b => b.TextContent == "Reveal all").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Basic dXNlcjpwdw==", page.Find("table.headers tbody").TextContent));
            Assert.Contains("/entityPersistence/SecretReveal/BasicAuth/partner/Headers?key=Authorization", proxy.Asked);
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("Connection succeeded", page.Find("p.test-result").TextContent));
            Assert.Contains(proxy.Sent, body => body.Contains("http://localhost/ping") && body.Contains("Basic dXNlcjpwdw=="));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace WebUI.Tests
{
    /// <summary>The site folder assembled and served by the README's start command (012's run-xsp4.sh, without its build
    /// and database steps) in a temp folder, on a free port, over the README's setup: the registry (MONO_REGISTRY_PATH)
    /// names a config folder whose config.xml holds the product database (077's CreateDB.sql on the SQL Server stand-in,
    /// SQLSERVER_PORT, default 1433).</summary>
    public sealed class SiteFixture : IDisposable
    {
        readonly Process _server;
        readonly string _root;
        public readonly HttpClient Client;

        public SiteFixture()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "012_PelrobexIManWebUI", "run-xsp4.sh")))
                repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
            _root = Path.Combine(Path.GetTempPath(), "webui-tests-" + Guid.NewGuid().ToString("N"));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var start = new ProcessStartInfo("bash", $"\"{Path.Combine(repo, "012_PelrobexIManWebUI", "run-xsp4.sh")}\" {port}")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.EnvironmentVariables["SITE_DIR"] = _root;
            // The site's services find their addresses through the HTTPS certificate of the WebHosting store (README
            // setup); this run's store holds one made as 043's console makes it.
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", _root + "-certs");
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.Exportable), pfx);
            start.EnvironmentVariables["PELROBEX_CERT_STORE"] = _root + "-certs";
            start.EnvironmentVariables["SITE_NO_BUILD"] = "1";
            start.EnvironmentVariables["SITE_NO_DB"] = "1";
            string config = Directory.CreateDirectory(Path.Combine(_root + "-setup", "Config")).FullName;
            string key = Directory.CreateDirectory(Path.Combine(_root + "-setup", "registry", "LocalMachine", "software", "wow6432node", "pelrobex")).FullName;
            File.WriteAllText(Path.Combine(key, "values.xml"), $"<values><value name=\"ConfigPath\" type=\"string\">{config}</value></values>");
            string connection = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433") + ";Initial Catalog={0};User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";
            Execute(string.Format(connection, "master"), "DROP DATABASE IF EXISTS WebUITests", "CREATE DATABASE WebUITests");
            Execute(string.Format(connection, "WebUITests"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateDB.sql")));
            File.WriteAllText(Path.Combine(config, "config.xml"), $"<CONFIG><OPTIONS><OPTION name=\"DB_NET\" value=\"{Encryption.EncryptString(string.Format(connection, "WebUITests"))}\" /></OPTIONS></CONFIG>");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(_root + "-setup", "registry");
            _server = Process.Start(start);
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginErrorReadLine();
            for (int i = 0; i < 100 && !(_server.StandardOutput.ReadLine() ?? "Listening").StartsWith("Listening"); i++) { }
            // the tests' host pages (tests/WebUI.Tests/Hosts), for controls whose own pages stop at the signed-in user
            Directory.CreateDirectory(Path.Combine(_root, "TestHosts"));
            foreach (string host in Directory.GetFiles(Path.Combine(repo, "tests", "WebUI.Tests", "Hosts")))
                File.Copy(host, Path.Combine(_root, "TestHosts", Path.GetFileName(host)));
            Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(90) };
        }

        public void Dispose()
        {
            Client.Dispose();
            try { _server.Kill(); _server.WaitForExit(5000); } catch (InvalidOperationException) { }
            try { Directory.Delete(_root, true); Directory.Delete(_root + "-certs", true); Directory.Delete(_root + "-setup", true); } catch (IOException) { }
        }

        static void Execute(string connectionString, params string[] statements)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                    new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }

    public class SiteTests : IClassFixture<SiteFixture>
    {
        readonly SiteFixture _site;
        public SiteTests(SiteFixture site) { _site = site; }

        [Fact]
        public void SessionKeepAlivePollIsAnsweredByTheSiteModule()
        {
            // The session keep-alive module answers the browser's poll; with no session cookie it reports 0 (a client of
            // its own: the shared client carries the session the other tests' pages start)
            HttpResponseMessage response;
            using (var client = new HttpClient { BaseAddress = _site.Client.BaseAddress })
                response = client.GetAsync(".aspnetsession").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("0", response.Content.ReadAsStringAsync().Result);
            Assert.Contains("no-cache", response.Headers.CacheControl.ToString());
        }

        [Fact]
        public void UploadOfAFileThatIsNoJobConfigurationIsRefused()
        {
            // The upload handler refuses a file that is not a job definition before any job is stored. It writes a
            // JSON error and ends the response; under Mono that Response.End aborts the async handler's thread, so the
            // site's Application_Error sends the browser to its exception page instead (README, known limits).
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("not a job")), "UploadFiles", "job.xml");
            var response = _site.Client.PostAsync("Design/JobConfigurationUploadHandler.ashx", form).Result;
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
        }

        [Fact]
        public void UploadOfSeveralFilesReadsEachFileNotTheFirstAgain()
        {
            // Each uploaded file is read in turn; an empty first file is passed over and the second, no job
            // definition, is refused as above (read again, the empty first file would end the request with nothing)
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(new byte[0]), "UploadFiles", "empty.xml");
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("not a job")), "UploadFiles", "job.xml");
            var response = _site.Client.PostAsync("Design/JobConfigurationUploadHandler.ashx", form).Result;
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
        }

        [Fact]
        public void SignInPageOffersTheLoginAndGrantsNoTicketWhileUsersCannotBeRead()
        {
            // Login.aspx (written markup over 012's Login and CustomisedLogin) shows the product's welcome text and the
            // login form. In Development the users (USERS) are read through the tenant of a signed-in user's DataKey claim,
            // which a visitor has not got yet: the site's data session (Global's session builder) is not bound, so the
            // membership provider cannot look the name up, no forms ticket is issued and the site's Application_Error sends
            // the browser to its exception page (README, known limits).
            string page = _site.Client.GetStringAsync("Login.aspx").Result;
            Assert.Contains("To get started with iMan please enter your credentials below.", page);
            Assert.Contains("name=\"LoginCtrl$UserName\"", page);

            var form = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("__VIEWSTATE", Hidden(page, "__VIEWSTATE")),
                new KeyValuePair<string, string>("__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION")),
                new KeyValuePair<string, string>("LoginCtrl$UserName", "ADMIN"),
                new KeyValuePair<string, string>("LoginCtrl$Password", "wrong"),
                new KeyValuePair<string, string>("LoginCtrl$LoginButton", "Log In"),
            });
            var response = _site.Client.PostAsync("Login.aspx", form).Result;
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            Assert.DoesNotContain(response.Headers.TryGetValues("Set-Cookie", out var cookies) ? cookies : new string[0], c => c.StartsWith(".ASPXAUTH"));
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Matches(@"Pelrobex\.Data\.Repository\.OM\.ContextualSessionBuilder\.get_CurrentSession[\s\S]*PelrobexMembershipProvider\.ValidateUser", error);
        }

        [Fact]
        public void UploadFormFrom070sMarkupTakesAJobFileAndSignalsItsParent()
        {
            // 070's Upload/UploadForm.aspx, placed at /Upload/ by run-xsp4.sh, compiles against 012's UploadForm and
            // renders the file input; a file posted through its hidden upload button reaches the page's Upload_Click (kept in
            // the session for the parent page), which tells the parent page to post back (raiseUploadPostBack).
            string page = _site.Client.GetStringAsync("Upload/UploadForm.aspx").Result;
            Assert.Contains("id=\"FileInput\"", page);

            var form = new MultipartFormDataContent
            {
                { new StringContent(Hidden(page, "__VIEWSTATE")), "__VIEWSTATE" },
                { new StringContent(Hidden(page, "__EVENTVALIDATION")), "__EVENTVALIDATION" },
                { new StringContent(string.Empty), "btnUpload" },
                { new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("<JOB />")), "FileInput", "job.xml" },
            };
            var response = _site.Client.PostAsync("Upload/UploadForm.aspx", form).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("parent.raiseUploadPostBack();", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void RefusedAuthorisationShowsTheProvidersError()
        {
            // The OAuth result page (written markup) reports a refusal the provider sends back, HTML-encoded, with the
            // failure image (request validation leaves the markup-bearing value to the page, as the site's pages ask).
            string page = _site.Client.GetStringAsync("Setup/OAuthAuthorisationResult.aspx?result=error&error=access%3Cdenied").Result;
            Assert.Contains("Authenticating failed. It is possible that the authentication credentials are wrong. access&lt;denied", page);
            Assert.Contains("images/exclamation-mark.svg", page);
        }

        [Fact]
        public void UnknownPathFallsBackToTheDesignerRouteWhichReachesTheDesignPage()
        {
            // Global sends an unknown path to the route name ~/Design/Designer, which RouteConfig maps to the design
            // page; the page then stops while its services are injected (the connector factory asks the metadata
            // service, which is not running here, with the request's token), so the site's exception page follows, not
            // the route again.
            var unknown = _site.Client.GetAsync("").Result;
            Assert.Equal("/Design/Designer", unknown.Headers.Location.OriginalString);
            var designer = _site.Client.GetAsync("Design/Designer").Result;
            Assert.Equal(HttpStatusCode.Redirect, designer.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", designer.Headers.Location.OriginalString);
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("id=\"exTrace\"", error);
            Assert.DoesNotContain("HttpContextUserAuthorizationProvider.get_AuthorizationHeader", error);
        }

        [Fact]
        public void SetupHostPageShowsItsStopAtTheUserLookupOnTheExceptionPage()
        {
            // The setup page's markup builds on 070's precompiled master and save-callback control and runs
            // its Page_Load; there it looks the signed-in user up, which needs the data session, and the session needs a
            // tenant that only a signed-in user's DataKey claim gives. The site's exception page (070's precompiled page)
            // then shows that stop from the session.
            var response = _site.Client.GetAsync("Setup/SetupPage.aspx").Result;
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            string page = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("id=\"exMessage\"", page);
            Assert.Contains("Pelrobex.IManWebUI.Setup.SetupPage.AuthoriseGroupBarFunctions", page);
        }

        [Fact]
        public void ErrorReportShowsAMessageAddedOnPostBack()
        {
            // Error report: 070's precompiled test page and error-report control, rendered with the site's master;
            // a post back adds a message, which the error report hands to the browser.
            string page = _site.Client.GetStringAsync("Test/ErrorReportTest.aspx").Result;
            var form = new FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>("__VIEWSTATE", Hidden(page, "__VIEWSTATE")),
                new System.Collections.Generic.KeyValuePair<string, string>("__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION")),
                new System.Collections.Generic.KeyValuePair<string, string>("ctl00$MainContentPlaceHolder$MsgLengthTBox", "6"),
                new System.Collections.Generic.KeyValuePair<string, string>("ctl00$MainContentPlaceHolder$OpenSingleMsgBtn", "Single Msg"),
            });
            var response = _site.Client.PostAsync("Test/ErrorReportTest.aspx", form).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Matches("This is a single message - [a-z]{6}", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void WorkflowUsersGridAsksForItsRowsAndStopsAtTheWorkflowUserQuery()
        {
            // Workflow users: 070's precompiled admin test page hosts the precompiled WorkflowUsers control (012's
            // code-behind), which renders its user grid; the grid's row request reaches BindUserGrid, whose query of the
            // workflow users needs the data session (no tenant without a signed-in user's DataKey claim), so the site's
            // exception page shows that stop.
            string page = _site.Client.GetStringAsync("Test/WorflowUserAdminTest.aspx").Result;
            Assert.Contains("id=\"ctl00_MainContentPlaceHolder_WorkflowUsers_UserGrid\"", page);
            var rows = _site.Client.GetAsync("Test/WorflowUserAdminTest.aspx?jqGridID=ctl00_MainContentPlaceHolder_WorkflowUsers_UserGrid").Result;
            Assert.Equal("/GenericErrorPage.aspx", rows.Headers.Location.OriginalString);
            Assert.Contains("Pelrobex.IManWebUI.Workflow.WorkflowUsers.BindUserGrid", _site.Client.GetStringAsync("GenericErrorPage.aspx").Result);
        }

        [Fact]
        public void UserPreferencesPageLoadsTheUserSettingsFormAndStopsAtTheSignedInUserLookup()
        {
            // 070's MemberPages/UserSetup.aspx (the masters' user setup link) places 070's precompiled user settings form
            // (memberpages_userconfig_ascx, on 012's UserConfig) and binds it; the form reads the signed-in user through
            // the membership provider, which needs the data session (no tenant without a signed-in user's DataKey claim),
            // so the site's exception page shows that stop.
            var response = _site.Client.GetAsync("MemberPages/UserSetup.aspx").Result;
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("ASP.memberpages_userconfig_ascx.__DataBindingUserIdTB", error);
            Assert.Contains("Pelrobex.IManWebUI.UserConfig.get_MembershipUser", error);
            Assert.Contains("Pelrobex.Membership.PelrobexMembershipProvider.GetUser", error);
        }

        [Fact]
        public void UserSettingsSaveRefusesAnUnconfirmedOrUnauthorisedPasswordChangeBeforeTheUserIsRead()
        {
            // The user settings form's Save: a new password that its confirmation does not match is refused with the
            // form's failure text, and a new password without the current one stops at the current password's validator;
            // neither reaches the user (which would stop at the missing tenant).
            string page = _site.Client.GetStringAsync("TestHosts/UserConfigHost.aspx").Result;
            Func<string, HttpResponseMessage> save = current => _site.Client.PostAsync("TestHosts/UserConfigHost.aspx", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("__VIEWSTATE", Hidden(page, "__VIEWSTATE")),
                new KeyValuePair<string, string>("__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION")),
                new KeyValuePair<string, string>("UserConfig$CurrentPassword", current),
                new KeyValuePair<string, string>("UserConfig$NewPassword", "new-one"),
                new KeyValuePair<string, string>("UserConfig$ConfirmNewPassword", "new-two"),
                new KeyValuePair<string, string>("UserConfig$SaveButton", "Save"),
            })).Result;

            var unconfirmed = save("old");
            Assert.Equal(HttpStatusCode.OK, unconfirmed.StatusCode);
            Assert.Contains("Passwords do not match.", unconfirmed.Content.ReadAsStringAsync().Result);

            string withoutCurrent = save(string.Empty).Content.ReadAsStringAsync().Result;
            Assert.Contains("id=\"UserConfig_CurrentPasswordValidator\" title=\"Password is required.\" style=\"color:Red;\">*</span>", withoutCurrent);
            Assert.DoesNotContain("Passwords do not match.", withoutCurrent);
        }

        [Fact]
        public void WebserviceBehaviourPanelReadsItsBehavioursAndShowsTheReadFailureInThePanel()
        {
            // 070's precompiled setup_webservicebehaviour_ascx (on 012's WebserviceBehaviourSetup), loaded from its path
            // and bound as the setup page does: it builds its grid and reads the stored behaviours through the site's
            // data access; without a tenant there is no data session, and the panel shows that failure in its own
            // exception display instead of failing the page.
            var response = _site.Client.GetAsync("TestHosts/WebserviceBehaviourHost.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string page = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("<h3>Webservice Behaviour", page);
            Assert.Contains("id=\"Behaviour_WebserviceBehaviourGrid\"", page);
            Assert.Matches(@"Behaviour_ExceptionDisplayHandler_ExceptionStringLabel"">System.NullReferenceException[\s\S]*?HibernateQuery\.RetrieveAll[\s\S]*?WebserviceBehaviourSetup\.BindConnectionToDataSources[^\n]*</span>", page);
        }

        [Fact]
        public void WebserviceBehaviourGridKeepsItsColumnsThroughViewStateAndAPostBack()
        {
            // The panel's grid writes its engine's schema (table descriptor) into the page's view state and reads it back on
            // the post back (GridGroupingControl.SaveViewState / LoadViewState -> ApplyXmlSchema): the posted page shows the
            // same grid and columns, and the panel reads its behaviours again (the Refresh button of its bar).
            string page = _site.Client.GetStringAsync("TestHosts/WebserviceBehaviourHost.aspx").Result;
            string viewState = Hidden(page, "__VIEWSTATE");
            Assert.NotEqual(string.Empty, viewState);
            var response = _site.Client.PostAsync("TestHosts/WebserviceBehaviourHost.aspx", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("__VIEWSTATE", viewState),
                new KeyValuePair<string, string>("__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION")),
            })).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string posted = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("id=\"Behaviour_WebserviceBehaviourGrid\"", posted);
            Assert.Contains("Behaviour Id", posted);
            Assert.DoesNotContain("XmlSerializer", posted);
        }

        [Fact]
        public void UserSetupPanelListsTheUsersThroughItsDataSourceAndStopsAtTheUserQuery()
        {
            // 070's Setup/Users.ascx markup compiles on 012's Users (grid, data source, the form's GetUser) with the
            // precompiled user settings form in its grid form, and binds as the setup page binds it: the grid asks
            // MembershipUserAndProfileODS for the users, whose query needs the data session (no tenant), so the site's
            // exception page shows that stop.
            var response = _site.Client.GetAsync("TestHosts/UsersHost.aspx").Result;
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("at Pelrobex.Membership.MembershipUserAndProfileODS.GetMembers", error);
            Assert.Contains("Pelrobex.Data.Repository.OM.ContextualSessionBuilder.get_CurrentSession", error);
        }

        [Fact]
        public void EmailServerAndGroupPanelsRenderAndStartTheirClientManagers()
        {
            // The setup page's "SMTP Servers", "POP3 Servers" and "Email Groups" items load ~/Setup/SmtpServers.ascx,
            // PopServers.ascx and EmailGrps.ascx (012's code-behinds, the written markup) as SetPage does: each renders and
            // hands its data to its client manager (the script include and the startup call its PreRender registers).
            foreach (var panel in new[] { new[] { "SmtpServers", "SMTP Servers", "SmtpServerManager" },
                new[] { "PopServers", "POP3 Servers", "PopServerManager" }, new[] { "EmailGrps", "Email Groups", "EmailGroupManager" } })
            {
                var response = _site.Client.GetAsync("TestHosts/SetupPanelHost.aspx?panel=" + panel[0]).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                string page = response.Content.ReadAsStringAsync().Result;
                Assert.Contains("<h3>" + panel[1] + "</h3>", page);
                Assert.Contains("src=\"/jscript/Managers/" + panel[2] + ".js\"", page);
                Assert.Contains("new " + panel[2] + "().init();", page);
            }
        }

        [Fact]
        public void LookupTablesPanelBindsItsGridToTheLookupTablesAndStopsWithoutAConnectionString()
        {
            // ~/Setup/LookupTables.ascx (the written markup on 012's LookupTables, with 070's precompiled field and security
            // controls), loaded and bound as SetPage does: without a tenant the panel gets no connection string for its
            // data source, and the grid's read of LOOKUPTABLES stops there (as the Lookups panel does).
            var response = _site.Client.GetAsync("TestHosts/SetupPanelHost.aspx?panel=LookupTables").Result;
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("The ConnectionString property has not been initialized.", error);
            Assert.Matches(@"SqlDataSourceView\.ExecuteSelect[\s\S]*GridGroupingControl\.DataBind", error);
        }

        [Fact]
        public void SystemConnectorsPanelRendersItsColumnsAndShowsTheReadFailureInThePanel()
        {
            // 070's Setup/SystemConnectors.ascx on 012's SystemConnectors, bound as the setup page binds it. Its
            // "Connector Type" column is named only by its MappingName, and its header renders under that name; the
            // connectors' read needs the data session (no tenant), which the panel shows in its own exception display.
            var response = _site.Client.GetAsync("TestHosts/SystemConnectorsHost.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string page = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("id=\"Connectors_SystemConnectorsGrid\"", page);
            Assert.Contains("Connector Type", page);
            Assert.Matches(@"Connectors_ExceptionDisplayHandler_ExceptionStringLabel"">System.NullReferenceException[\s\S]*?HibernateQuery\.RetrieveAll[\s\S]*?SystemConnectors\.BindConnectionToDataSources", page);
        }

        [Fact]
        public void FtpServersPanelRendersItsButtonBarAndShowsTheReadFailureInThePanel()
        {
            // 070's Setup/FTPServers.ascx on 012's FTPServers, bound as the setup page binds it: the grid's navigator
            // bar carries the markup's items (Delete is the fourth), and the servers' read stops at the missing tenant,
            // shown in the panel's exception display.
            var response = _site.Client.GetAsync("TestHosts/FTPServersHost.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string page = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("id=\"FtpServers_FTPServerGrid_td_Delete_3\"", page);
            Assert.Matches(@"FtpServers_ExceptionDisplayHandler_ExceptionStringLabel"">System.NullReferenceException[\s\S]*?HibernateQuery\.RetrieveAll[\s\S]*?FTPServers\.BindConnectionToDataSources", page);
        }

        [Fact]
        public void LookupTableMaintPanelBuildsItsGridAndStopsAtTheSignedInUserForItsTables()
        {
            // 070's precompiled setup_lookuptablemaint_ascx builds its grid's columns and binds as the setup page binds
            // it; the drop-down of lookup tables asks for the signed-in user (AllowedJobs), whose read needs the data
            // session (no tenant), so the site's exception page shows that stop.
            var response = _site.Client.GetAsync("TestHosts/LookupTableMaintHost.aspx").Result;
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
            string error = _site.Client.GetStringAsync("GenericErrorPage.aspx").Result;
            Assert.Contains("Pelrobex.IManWebUI.Setup.LookupTableMaint.AllowedJobs", error);
            Assert.Contains("Pelrobex.Membership.PelrobexMembershipProvider.GetUser", error);
        }

        [Fact]
        public void FileEventAddedWithABlankIdIsDeletedByItsBlankKey()
        {
            // 070's Setup/FileEvents.ascx: a file event added with the ID left blank is stored with an empty WATCHID; the
            // grid's delete sends that empty key and removes the row.
            string page = _site.Client.GetStringAsync("TestHosts/FileEventsHost.aspx").Result;
            Assert.Contains("deleted 1", page);
        }

        [Fact]
        public void ExceptionPageOpenedWithNoStoredErrorShowsItsFallbackMessage()
        {
            // The site's exception page opened directly, in a new session that holds no error (a client of its own: the
            // shared client's session holds the other tests' errors), shows its fallback text instead of failing.
            HttpResponseMessage response;
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = _site.Client.BaseAddress })
                response = client.GetAsync("GenericErrorPage.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("could not complete the request", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void CustomPropertiesPanelRendersWhenNoPropertySetWasChosen()
        {
            // 070's Setup/CustomPropertiesSetup.ascx on 012's CustomPropertiesSetup, loaded as SetPage does in a session
            // where no property set was chosen first: the panel renders its form instead of failing the page.
            var response = _site.Client.GetAsync("TestHosts/SetupPanelHost.aspx?panel=CustomPropertiesSetup").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("Custom Property Name", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void DeletingAStoredAttachmentRemovesThatAttachmentAndNotTheOneAtItsIdsPosition()
        {
            // Document viewer: the delete of a stored attachment (Id 1) goes to 012's DocumentAttachmentService,
            // which removes that attachment; the attachment at list position 1 (Id 9) stays.
            string items = _site.Client.GetStringAsync("TestHosts/AttachmentDeleteHost.aspx?id=1").Result;
            Assert.Contains("attachment [7]", items);
            Assert.Contains("attachment [9]", items);
            Assert.DoesNotContain("attachment [1]", items);
        }

        static string Hidden(string page, string name)
            => System.Text.RegularExpressions.Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
    }

    public class WorkflowMasterTests
    {
        [Fact]
        public void WorkflowMasterLoadsItsLastJQueryBeforeThePluginsThatExtendIt()
        {
            // 070's workflow master: a jQuery loaded after migrate and jqGrid would replace the copy they extend.
            var master = new ASP.workflow_workflowui_master();
            master.GetType().GetMethod("FrameworkInitialize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(master, null);
            var paths = ((System.Web.UI.ScriptManager)master.FindControl("PageScriptManager")).Scripts.Select(s => s.Path).ToList();
            int lastJQuery = paths.FindLastIndex(p => System.Text.RegularExpressions.Regex.IsMatch(p, @"/jquery-\d"));
            Assert.InRange(lastJQuery, 0, paths.IndexOf("~/jscript/jquery-migrate-1.2.1.min.js") - 1);
        }
    }
}

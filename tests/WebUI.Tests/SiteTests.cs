using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace WebUI.Tests
{
    /// <summary>The site folder (bin = this test's output) served by Xsp4Host on a free port, as run-xsp4.sh does.</summary>
    public sealed class SiteFixture : IDisposable
    {
        readonly Process _server;
        readonly string _root;
        public readonly HttpClient Client;

        public SiteFixture()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            _root = Path.Combine(Path.GetTempPath(), "webui-tests-" + Guid.NewGuid().ToString("N"));
            string bin = Directory.CreateDirectory(Path.Combine(_root, "bin")).FullName;
            foreach (string file in Directory.GetFiles(output))
                if (file.EndsWith(".dll") || file.EndsWith(".exe") || file.EndsWith(".compiled"))
                    File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            string site = Path.Combine(output, "site");
            foreach (string file in Directory.GetFiles(site, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(_root, file.Substring(site.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(bin, "Xsp4Host.exe")}\" --port {port} --root \"{_root}\"")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.EnvironmentVariables["ASPNETCORE_ENVIRONMENT"] = "Development";
            _server = Process.Start(start);
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginErrorReadLine();
            for (int i = 0; i < 100 && !_server.StandardOutput.ReadLine().StartsWith("Listening"); i++) { }
            Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(90) };
        }

        public void Dispose()
        {
            Client.Dispose();
            try { _server.Kill(); _server.WaitForExit(5000); } catch (InvalidOperationException) { }
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }

    public class SiteTests : IClassFixture<SiteFixture>
    {
        readonly SiteFixture _site;
        public SiteTests(SiteFixture site) { _site = site; }

        [Fact]
        public void SessionKeepAlivePollIsAnsweredByTheSiteModule()
        {
            // W16: the session keep-alive module answers the browser's poll; with no session cookie it reports 0
            var response = _site.Client.GetAsync(".aspnetsession").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("0", response.Content.ReadAsStringAsync().Result);
            Assert.Contains("no-cache", response.Headers.CacheControl.ToString());
        }

        [Fact]
        public void UploadOfAFileThatIsNoJobConfigurationIsRefused()
        {
            // W15: the upload handler refuses a file that is not a job definition before any job is stored. It writes a
            // JSON error and ends the response; under Mono that Response.End aborts the async handler's thread, so the
            // site's Application_Error sends the browser to its exception page instead (README, known limits).
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("not a job")), "UploadFiles", "job.xml");
            var response = _site.Client.PostAsync("Design/JobConfigurationUploadHandler.ashx", form).Result;
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/GenericErrorPage.aspx", response.Headers.Location.OriginalString);
        }

        [Fact]
        public void SetupHostPageShowsItsStopAtTheUserLookupOnTheExceptionPage()
        {
            // W6 and W13: the setup page's markup builds on 070's precompiled master and save-callback control and runs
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
            // W4 (error report): 070's precompiled test page and error-report control, rendered with the site's master;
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

        static string Hidden(string page, string name)
            => System.Text.RegularExpressions.Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
    }
}

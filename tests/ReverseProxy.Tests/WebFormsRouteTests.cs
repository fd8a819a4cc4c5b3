// The login page through the proxy: 028's /IMan route (089's /IMan/{**remainder} to the webformui cluster at
// https://<HTTPS certificate's host name>:44304//IMan/) reaches the WebForms site served as IIS holds it, by the README's
// command `012_PelrobexIManWebUI/run-xsp4.sh --iman [port]` (here without its build and database steps): Xsp4Host with
// the application /IMan over HTTPS, with the certificate of the same WebHosting store. 089's WebConstants fixes the port
// (44304, a static readonly); the site listens on a free port (the command's port setting) and the test moves the
// destination's port there, the rest of the address being 028's. The proxy's forwarder accepts only a trusted
// certificate: the test makes it as the README's setup does (openssl) and trusts it for the run in the user's .NET root
// store, as the setup trusts it in the machine's (.NET on Linux takes no root without certificate signing in its key
// usage, which 043's certificates leave out).
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.TestHost;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace ReverseProxy.Tests
{
    [Collection("proxy host")]
    public sealed class WebFormsRouteTests
    {
        [Fact]
        public async Task SignInPageOfTheSiteUnderIManIsReachedThroughTheRoute()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string work = Directory.CreateTempSubdirectory("iman-site").FullName;
            Directory.CreateDirectory(Path.Combine(work, "certs", "WebHosting"));
            var setup = new ProcessStartInfo("bash", new[] { "-c",
                "openssl req -x509 -newkey rsa:2048 -nodes -subj /CN=localhost -addext subjectAltName=DNS:localhost -keyout https.key -out https.crt -days 2 && " +
                "openssl pkcs12 -export -name PelrobexHttpsCertificate -inkey https.key -in https.crt -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -out certs/WebHosting/https.pfx" })
            { WorkingDirectory = work, RedirectStandardError = true };
            using (var openssl = Process.Start(setup)!)
            {
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
            }

            string webFormsAddress = "";
            // 089's routes outside production carry no sign-in policy (in production see the test below)
            await using var app = await BlazorAppServingTests.StartProxy("Development", clusters => clusters.Select(cluster =>
            {
                if (cluster.ClusterId != YarpReverseProxySettings.Clusters.WebFormUICluster) return cluster;
                webFormsAddress = cluster.Destinations!.Single().Value.Address;
                string address = webFormsAddress.Replace($":{WebConstants.IManIISWebUIPort}/", $":{port}/");
                return cluster with { Destinations = new Dictionary<string, Yarp.ReverseProxy.Configuration.DestinationConfig> { ["destination1"] = new() { Address = address } } };
            }).ToList(), Path.Combine(work, "certs"));
            Assert.Equal($"https://localhost:{WebConstants.IManIISWebUIPort}//IMan/", webFormsAddress);

            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "012_PelrobexIManWebUI", "run-xsp4.sh")))
                repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar))!;
            var start = new ProcessStartInfo("bash", $"\"{Path.Combine(repo, "012_PelrobexIManWebUI", "run-xsp4.sh")}\" --iman {port}")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.Environment["SITE_DIR"] = Path.Combine(work, "site");
            start.Environment["SITE_NO_BUILD"] = "1";
            start.Environment["SITE_NO_DB"] = "1";
            using var trusted = X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(work, "https.crt")));
            using var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            root.Open(OpenFlags.ReadWrite);
            root.Add(trusted);
            using var server = Process.Start(start)!;
            try
            {
                server.BeginErrorReadLine();
                for (int i = 0; i < 100 && !(server.StandardOutput.ReadLine() ?? "Listening").StartsWith("Listening"); i++) { }

                var client = app.GetTestClient();
                client.BaseAddress = new Uri("https://localhost/");
                client.DefaultRequestHeaders.Accept.ParseAdd("text/html");
                var response = await client.GetAsync("/IMan/Login.aspx");
                string page = await response.Content.ReadAsStringAsync();
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("To get started with iMan please enter your credentials below.", page);
                Assert.Contains("name=\"LoginCtrl$UserName\"", page);
            }
            finally
            {
                root.Remove(trusted);
                server.Kill(true);
                server.WaitForExit(5000);
                Directory.Delete(work, true);
            }
        }

        [Fact]
        public async Task InProductionTheIManRouteFirstAsksForTheProxysSignIn()
        {
            // 028 always starts in Production: there the route takes the cookie policy, so a visitor goes to the proxy's
            // sign-in (which needs the OpenIddict client that stops at RAKy.dll) before anything is forwarded
            await using var app = await BlazorAppServingTests.StartProxy();
            var client = app.GetTestClient();
            client.BaseAddress = new Uri("https://localhost/");
            var response = await client.GetAsync("/IMan/Login.aspx");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/login", response.Headers.Location!.AbsolutePath);
        }
    }
}

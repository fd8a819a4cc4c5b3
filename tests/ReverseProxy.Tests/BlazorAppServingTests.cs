// The proxy serves the built Blazor UI (047) through its own pipeline (Program.Configure): the host page with
// its CSP nonce, the fallback of a page route to it, the framework files of the built app. Program.ConfigureServices
// runs until it reads the OpenIddict client secret through the hidden RAKy.dll; the test registers what follows that
// point (authorisation policy, reverse proxy routes, CORS) as ConfigureServices does, and no OpenIddict client.
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.ReverseProxy.Yarp;
using Pelrobex.Authorization.OpenIdDict.Utils;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace ReverseProxy.Tests
{
    // the proxy tests set process-wide variables (certificate store, web root, environment): one at a time
    [Collection("proxy host")]
    public sealed class BlazorAppServingTests
    {
        private static readonly BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        private static string BuiltApp => typeof(BlazorAppServingTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                                                                        .Single(a => a.Key == "BlazorWebRoot").Value!;

        /// <param name="routeEnvironment">the ASPNETCORE_ENVIRONMENT under which 089's routes and clusters are read</param>
        /// <param name="clusters">the test's change to 028's cluster list, if any</param>
        /// <param name="certificateStore">a store that holds the HTTPS certificate already, else one made as 043 makes it</param>
        internal static async Task<WebApplication> StartProxy(string routeEnvironment = "Production",
            Func<IReadOnlyList<Yarp.ReverseProxy.Configuration.ClusterConfig>, IReadOnlyList<Yarp.ReverseProxy.Configuration.ClusterConfig>>? clusters = null,
            string? certificateStore = null)
        {
            // the proxy's routes and the authorisation server's address are built on the HTTPS certificate's host name
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", certificateStore ?? Directory.CreateTempSubdirectory("yarp-certs").FullName);
            if (certificateStore == null)
            {
                byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
                using (var store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                    store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
            }

            // Program's own builder (Production, the web root named by BLAZOR_PATH)
            Environment.SetEnvironmentVariable("BLAZOR_PATH", BuiltApp);
            var builder = (WebApplicationBuilder)typeof(Program).GetMethod("GetBuilder", Static)!.Invoke(null, null)!;
            builder.WebHost.UseTestServer();
            // as the service host (097) starts it: the proxy's controllers and pages are found in its own assembly
            builder.Configuration["HostedByWorkerService"] = "true";
            typeof(Program).GetProperty(nameof(Program.Configuration))!.SetValue(null, builder.Configuration);

            var stopped = Assert.Throws<TargetInvocationException>(() =>
                typeof(Program).GetMethod("ConfigureServices", Static)!.Invoke(null, new object[] { builder.Services }));
            // it stops where it reads the client secret (here before RAKy.dll, for want of a configured database)
            Assert.Contains("GetApplicationSettingByClientId", stopped.InnerException!.StackTrace);

            builder.Services.AddAuthorization(options => options.AddPolicy("CookieAuthenticationPolicy", policy =>
                policy.AddAuthenticationSchemes("Cookies").RequireAuthenticatedUser()));
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", routeEnvironment);
            var clusterConfigs = ReverseProxyConfigurationProvider.GetClusterConfigs();
            builder.Services.AddReverseProxy().LoadFromMemory(ReverseProxyConfigurationProvider.GetRouteConfigs(),
                                                              clusters?.Invoke(clusterConfigs) ?? clusterConfigs);
            builder.Services.AddCors(options => options.AddPolicy("customPolicy", policy => policy.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader()));
            // the issuer Program would have read with the client secret: the authorisation service's address
            typeof(Program).GetField("_authorizationServiceUri", Static)!.SetValue(null,
                new Uri(new ServiceUrlBuilder(new CertificateServiceFactory(new WindowsConfigurationProvider())).AuthorizationServiceUrl));

            var app = builder.Build();
            typeof(Program).GetMethod("Configure", Static)!.Invoke(null, new object[] { app });
            await app.StartAsync();
            return app;
        }

        [Fact]
        public async Task HostPageAndPageRoutesServeTheBuiltApp()
        {
            await using var app = await StartProxy();
            var client = app.GetTestClient();
            client.BaseAddress = new Uri("https://localhost/");
            // as a browser asks: the key hierarchy, not initialised here (no product database), turns no page away
            client.DefaultRequestHeaders.Accept.ParseAdd("text/html");

            foreach (var route in new[] { "/", "/job-viewer", "/Design" })
            {
                var page = await client.GetAsync(route);
                string html = await page.Content.ReadAsStringAsync();
                Assert.Equal(HttpStatusCode.OK, page.StatusCode);
                Assert.Contains("<script src=\"_framework/blazor.webassembly.js\"", html);
                // the script's nonce is the one the Content-Security-Policy header admits
                string nonce = WebUtility.HtmlDecode(Regex.Match(html, "blazor.webassembly.js\" nonce=\"([^\"]+)\"").Groups[1].Value);
                Assert.Contains($"'nonce-{nonce}'", page.Headers.GetValues("Content-Security-Policy").Single());
            }

            var script = await client.GetAsync("/_framework/blazor.webassembly.js");
            Assert.Equal(HttpStatusCode.OK, script.StatusCode);
            Assert.Equal(File.ReadAllBytes(Path.Combine(BuiltApp, "_framework", "blazor.webassembly.js")), await script.Content.ReadAsByteArrayAsync());
        }
    }
}

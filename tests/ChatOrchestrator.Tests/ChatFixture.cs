// 086 ChatOrchestrator as its Program joins it (default host, Autofac, its Startup), on a TestServer in the Development
// environment (anonymous: production needs the authorization server). The registry names the config folder and the
// machine's WebHosting store holds the HTTPS certificate the tool clients' service addresses are built on. The language
// model is the Anthropic Messages API, reached through the official package, whose base address the test points
// (ANTHROPIC_BASE_URL) at FakeModel on 127.0.0.1; chat history goes to a folder of the test's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.InternalServices.ChatOrchestrator;
using Pelrobex.Resources;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;

namespace ChatOrchestrator.Tests
{
    public sealed class ChatFixture : IDisposable
    {
        private readonly List<IHost> _hosts = new List<IHost>();

        public ChatFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "chat-tests-" + Guid.NewGuid().ToString("N"));
            string config = Directory.CreateDirectory(Path.Combine(Root, "Config")).FullName;
            History = Path.Combine(Root, "ChatLogs");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml), "<CONFIG><OPTIONS></OPTIONS></CONFIG>");

            Model = new FakeModel();
            Environment.SetEnvironmentVariable("ANTHROPIC_BASE_URL", Model.Address);
            Client = Start(null);
        }

        public string Root { get; }

        public string History { get; }

        public FakeModel Model { get; }

        /// <summary>The service as the program starts it, talking to the fake model.</summary>
        public HttpClient Client { get; }

        /// <summary>Starts the service; a container change, when given, runs after the program's own registrations.</summary>
        public HttpClient Start(Action<ContainerBuilder> change)
        {
            IHost host = Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["Chat:Anthropic:ApiKey"] = "test-key",
                    ["Chat:HistoryLogDirectory"] = History
                }))
                .ConfigureWebHostDefaults(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>())
                .ConfigureContainer<ContainerBuilder>(builder => change?.Invoke(builder))
                .Start();
            _hosts.Add(host);
            return host.GetTestClient();
        }

        public static StringContent Json(object body)
            => new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");

        public void Dispose()
        {
            foreach (IHost host in _hosts) host.Dispose();
            Model.Dispose();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}

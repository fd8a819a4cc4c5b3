// 098 OAuthBff as its Program starts it (Autofac multitenant container, its Startup), on a TestServer in the Development
// environment (no authorization server). The registry names the config folder, whose config.xml holds the encrypted
// connection string (DB_NET) of a product database made by 077's CreateDB.sql through the SQL Server stand-in (the
// requester sends SYSOPTS' public key); the WebHosting store holds the HTTPS certificate whose host name the result page
// address is built on. The authorisation proxy is an outside sign-in service: the service reaches it through its
// IConnectorAuthRequestUrlProvider, which here names a small proxy on 127.0.0.1 that keeps the sign-ins started with it.
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Newtonsoft.Json;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.OAuthBff;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace OAuthBff.Tests
{
    public sealed class OAuthBffFixture : IDisposable
    {
        private const string ProductDatabase = "OAuthBffTests";
        private readonly TdsServer _server;
        private readonly IHost _host;

        public OAuthBffFixture()
        {
            // The GUID gives each fixture its own root, so concurrent or leftover runs do not
            // share registry, certificates or config.
            Root = Path.Combine(Path.GetTempPath(), "oauthbff-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            // These process-wide variables point under Root and are set before the certificate
            // store is opened and the registry written.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);

            // Port 0 leaves the port to the server; ConnectionString reads the chosen one back
            // from _server.Port. SQLSERVER_POSTGRES overrides the default backing database.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            using (var master = new SqlConnection(ConnectionString("master")))
            {
                master.Open();
                // Dropping before creating makes the product database start empty even if a
                // database of that name is left over.
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            using (var connection = new SqlConnection(ConnectionString(ProductDatabase)))
            {
                connection.Open();
                // CreateDB.sql is read from the test output folder and run as one command against
                // the new database.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
            }
            // config.xml holds only DB_NET, the product connection string encrypted with
            // Encryption.EncryptString.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(ProductDatabase))}\" /></OPTIONS></CONFIG>");

            // The proxy must exist before the host is built so that ConfigureTestServices can
            // register this instance.
            Proxy = new AuthProxy();
            // ConfigureTestServices adds its registration after Startup's, so a single resolve of
            // IConnectorAuthRequestUrlProvider gets Proxy instead of the service's own provider.
            _host = new HostBuilder()
                .UseServiceProviderFactory<ContainerBuilder>(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>()
                    .ConfigureTestServices(services => services.AddSingleton<IConnectorAuthRequestUrlProvider>(Proxy)))
                .Start();
            // The client sends requests to the in-memory TestServer, not over a socket.
            Client = _host.GetTestClient();
        }

        public string Root { get; }

        public AuthProxy Proxy { get; }

        public HttpClient Client { get; }

        private string ConnectionString(string database)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        /// <summary>
        /// The host is stopped first because it uses the proxy and database. Root is deleted last,
        /// after nothing uses the files under it.
        /// </summary>
        public void Dispose()
        {
            _host.Dispose();
            Proxy.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>The authorisation proxy's two calls that the service makes: InitiateRequest keeps the sign-in it is sent,
    /// GetAuthentication answers the result of a kept sign-in (its tokens as the caller set them) and 404 for any other id.</summary>
    public sealed class AuthProxy : IConnectorAuthRequestUrlProvider, IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public AuthProxy()
        {
            // Binding port 0 makes the OS pick a free port. The probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            // HttpListener prefixes must end with "/", which BaseUrl does.
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            // Serve runs in the background for the proxy's lifetime; nothing awaits it.
            Task.Run(Serve);
        }

        public string BaseUrl { get; }

        /// <summary>
        /// The map is concurrent because Serve writes it on its own thread while tests read it. A
        /// repeated IManAuthId replaces the earlier sign-in.
        /// </summary>
        public ConcurrentDictionary<Guid, OAuthRequest> SignIns { get; } = new ConcurrentDictionary<Guid, OAuthRequest>();

        /// <summary>
        /// Ids are recorded in request order, including ids that match no sign-in.
        /// </summary>
        public ConcurrentQueue<string> Fetched { get; } = new ConcurrentQueue<string>();

        private async Task Serve()
        {
            // Dispose closes the listener, GetContextAsync then throws, and the catch ends the
            // loop.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                string answer = null;
                if (context.Request.Url.AbsolutePath == "/InitiateRequest")
                {
                    var request = JsonConvert.DeserializeObject<OAuthRequest>(new StreamReader(context.Request.InputStream).ReadToEnd());
                    SignIns[request.IManAuthId] = request;
                    // The request id returned is the sign-in's own IManAuthId, so later lookups
                    // use that same id.
                    answer = JsonConvert.SerializeObject(new InitiateRequestResult { RequestId = request.IManAuthId });
                }
                else if (context.Request.Url.AbsolutePath == "/GetAuthentication")
                {
                    string id = context.Request.QueryString["id"];
                    // The id is queued before the lookup, so a request for an unknown sign-in is
                    // still recorded.
                    Fetched.Enqueue(id);
                    if (SignIns.TryGetValue(Guid.Parse(id), out OAuthRequest signIn))
                        answer = JsonConvert.SerializeObject(new AuthorisationResult { Id = signIn.IManAuthId, RequestType = signIn.OAuthRequestType, AuthToken = "access", RefreshToken = "refresh", ExpiresAt = DateTime.UtcNow.AddHours(1) });
                }
                // An unknown path or an unknown id gets 404 with a body of "{}".
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "{}");
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(body);
                // Closing the response sends it; the loop then waits for the next request.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// Every test class in this collection shares one OAuthBffFixture, built once before the first
    /// test runs.
    /// </summary>
    [CollectionDefinition(nameof(OAuthBffFixture))]
    public sealed class OAuthBffCollection : ICollectionFixture<OAuthBffFixture> { }
}

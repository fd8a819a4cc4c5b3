// 064's file operations API as its Program starts it (Autofac multitenant container, its Startup), on a TestServer in
// the Development environment. The product's own WindowsConfigurationProvider reads the registry's config folder,
// whose config.xml turns the explorer's upload, download and delete on. Files are browsed in the built-in "default"
// file system (062's catalog entry of type Windows: the local disk), inside a folder of this fixture.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.FileOperations;
using Pelrobex.Resources;
using Xunit;

namespace FileOperations.Tests
{
    public sealed class FileOperationsFixture : IAsyncLifetime
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        private IHost _host;

        /// <summary>The product folder: Config, Cache and Addins beside the files the tests browse.</summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "file-operations-tests-" + Guid.NewGuid().ToString("N"));

        public async Task InitializeAsync()
        {
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(Path.Combine(Root, "Cache"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", Environments.Development);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                "<CONFIG><OPTIONS><OPTION name=\"FILEEXPLORER_UPLOAD\" value=\"True\" /><OPTION name=\"FILEEXPLORER_DOWNLOAD\" value=\"True\" />" +
                "<OPTION name=\"FILEEXPLORER_DELETE\" value=\"True\" /></OPTIONS></CONFIG>");

            // Program.Main's host, with the test server in place of its Kestrel endpoint.
            _host = await Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHostDefaults(web => web.UseTestServer().UseStartup<Startup>())
                .StartAsync();
        }

        /// <summary>A virtual path of the explorer (rooted at the disk's root) for a folder under Root.</summary>
        public string VirtualPath(params string[] folders) => Path.Combine(new[] { Root }.Concat(folders).ToArray()) + "/";

        /// <summary>One request as a signed-in user holding the given rights (the token's packed "Permissions" claim).</summary>
        public async Task<(int Status, string Body)> Send(string method, string pathAndQuery, HttpContent content, params AuthPPermissions[] rights)
        {
            string packed = new string(rights.Select(r => (char)r).ToArray());
            byte[] body = content == null ? null : await content.ReadAsByteArrayAsync();
            HttpContext context = await _host.GetTestServer().SendAsync(c =>
            {
                c.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1"), new Claim("Permissions", packed) }, "Bearer"));
                c.Request.Method = method;
                string[] parts = pathAndQuery.Split('?', 2);
                c.Request.Path = parts[0];
                if (parts.Length > 1)
                    c.Request.QueryString = new QueryString("?" + parts[1]);
                if (body != null)
                {
                    c.Request.ContentType = content.Headers.ContentType.ToString();
                    c.Request.Body = new MemoryStream(body);
                }
            });
            return (context.Response.StatusCode, await new StreamReader(context.Response.Body).ReadToEndAsync());
        }

        /// <summary>A file manager action (read, delete, ...) on the default file system; the response's JSON.</summary>
        public async Task<JsonElement> FileOperation(object request, params AuthPPermissions[] rights)
        {
            var (status, body) = await Send("POST", "/entity-api/FileSystemOps/FileOperations", JsonContent(request), rights);
            Assert.Equal(200, status);
            return JsonDocument.Parse(body).RootElement;
        }

        public static HttpContent JsonContent(object value)
            => new StringContent(JsonSerializer.Serialize(value, Json), System.Text.Encoding.UTF8, "application/json");

        public async Task DisposeAsync()
        {
            if (_host != null)
            {
                await _host.StopAsync();
                _host.Dispose();
            }
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition(nameof(FileOperationsFixture))]
    public sealed class FileOperationsCollection : ICollectionFixture<FileOperationsFixture> { }
}

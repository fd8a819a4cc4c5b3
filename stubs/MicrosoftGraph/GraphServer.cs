// Stand-in for Microsoft Entra sign-in and the Microsoft Graph drive API, services these machines lack, for 058's
// OneDrive file system. One https server on 127.0.0.1 (its certificate names localhost) answers:
// - the client-credentials token request Azure.Identity sends to <AZURE_AUTHORITY_HOST>/<tenant>/oauth2/v2.0/token
//   (a client assertion is required; the token is a random value this server remembers);
// - the drive requests of 058's GraphClient under <graphBaseUrl><drive path> (/drives/{id}, /sites/{id}/drive or
//   /users/{upn}/drive), each drive a folder of the store: /root, /root:/{path}: (get, delete, rename/move),
//   /root:/{path}:/content (download, upload), /root/children and /root:/{path}:/children (list, create folder) and
//   /root/delta (the changes since a delta link), each with a token it issued.
// Usage: dotnet MicrosoftGraph.dll <port> <store folder> <certificate .pfx, made with a .pem beside it if missing>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace MicrosoftGraph
{
    public sealed class GraphServer : IAsyncDisposable
    {
        private const string ROOT = "/root";
        private readonly string _store;
        private readonly WebApplication _app;
        private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();
        private readonly List<(string Drive, string Path, bool Created)> _changes = new List<(string, string, bool)>();

        private GraphServer(string store, X509Certificate2 certificate, int port)
        {
            _store = store;
            Directory.CreateDirectory(store);
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate)));
            _app = builder.Build();
            _app.Run(AnswerAsync);
        }

        /// <summary>https://localhost:port, the authority host and the start of the Graph base URL.</summary>
        public string BaseAddress => "https://localhost:" + new Uri(_app.Urls.First()).Port;

        public static async Task<GraphServer> StartAsync(string store, X509Certificate2 certificate, int port = 0)
        {
            var server = new GraphServer(store, certificate, port);
            await server._app.StartAsync();
            return server;
        }

        /// <summary>A self-signed server certificate for localhost and 127.0.0.1.</summary>
        public static X509Certificate2 CreateCertificate()
        {
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                using (X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5)))
                    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
            }
        }

        public static async Task Main(string[] args)
        {
            if (!File.Exists(args[2]))
            {
                using (X509Certificate2 created = CreateCertificate())
                {
                    File.WriteAllBytes(args[2], created.Export(X509ContentType.Pfx));
                    File.WriteAllText(Path.ChangeExtension(args[2], ".pem"), created.ExportCertificatePem());
                }
            }
            await using (GraphServer server = await StartAsync(args[1], X509CertificateLoader.LoadPkcs12FromFile(args[2], null), int.Parse(args[0])))
            {
                Console.WriteLine("Microsoft Graph stand-in on " + server.BaseAddress + ", store " + args[1]);
                await Task.Delay(System.Threading.Timeout.Infinite);
            }
        }

        public async ValueTask DisposeAsync() => await _app.DisposeAsync();

        private async Task AnswerAsync(HttpContext context)
        {
            HttpRequest request = context.Request;
            string path = request.Path.Value ?? string.Empty;
            // Only the presence of client_id and client_assertion is checked and the assertion is
            // never verified, whereas Entra ID rejects an assertion whose signature, audience or
            // expiry it cannot validate.
            if (request.Method == "POST" && path.EndsWith("/oauth2/v2.0/token", StringComparison.Ordinal))
            {
                IFormCollection form = await request.ReadFormAsync();
                if (string.IsNullOrEmpty(form["client_id"]) || string.IsNullOrEmpty(form["client_assertion"]))
                {
                    await Reply(context, 401, new JsonObject { ["error"] = "invalid_client" });
                    return;
                }
                // The token is a random hex string that stays valid for the life of the process
                // whatever expires_in says, whereas Entra ID issues a signed JWT that Graph stops
                // accepting once it expires.
                string token = Guid.NewGuid().ToString("N");
                _tokens[token] = true;
                await Reply(context, 200, new JsonObject { ["token_type"] = "Bearer", ["expires_in"] = 3600, ["access_token"] = token });
                return;
            }

            string authorization = request.Headers.Authorization.ToString();
            int root = path.IndexOf(ROOT, StringComparison.Ordinal);
            // A path with no /root, such as /drives/{id} on its own, gets 404 before any token
            // check, whereas Graph returns the drive resource, or 401 when the token is missing.
            if (!authorization.StartsWith("Bearer ", StringComparison.Ordinal) || !_tokens.ContainsKey(authorization.Substring(7)) || root < 0)
            {
                await Reply(context, root < 0 ? 404 : 401, new JsonObject { ["error"] = new JsonObject { ["code"] = root < 0 ? "itemNotFound" : "InvalidAuthenticationToken" } });
                return;
            }

            string drive = path.Substring(0, root).Trim('/').Replace('/', '_');
            string address = path.Substring(root + ROOT.Length);
            string suffix = string.Empty;
            string item = string.Empty;
            if (address.StartsWith(":/", StringComparison.Ordinal))
            {
                int end = address.IndexOf(':', 2);
                item = address.Substring(2, (end < 0 ? address.Length : end) - 2).Trim('/');
                suffix = end < 0 ? string.Empty : address.Substring(end + 1);
            }
            else
            {
                suffix = address;
            }
            lock (_changes)
            {
                Answer(context, drive, item, suffix, request.Method);
            }
            await context.Response.CompleteAsync();
        }

        private void Answer(HttpContext context, string drive, string item, string suffix, string method)
        {
            // Any drive path is accepted and its folder is made on first use, whereas Graph
            // rejects a drive that does not exist.
            string folder = Path.Combine(_store, drive);
            Directory.CreateDirectory(folder);
            string full = item.Length == 0 ? folder : Path.Combine(folder, item);
            bool isFile = File.Exists(full), isFolder = Directory.Exists(full);

            switch (method + " " + suffix)
            {
                case "GET ":
                    Send(context, isFile || isFolder ? 200 : 404, isFile || isFolder ? Item(drive, item) : NotFound());
                    return;
                case "GET /content":
                    if (!isFile) { Send(context, 404, NotFound()); return; }
                    context.Response.ContentType = "application/octet-stream";
                    byte[] content = File.ReadAllBytes(full);
                    context.Response.Body.WriteAsync(content, 0, content.Length).GetAwaiter().GetResult();
                    return;
                case "PUT /content":
                    if (!Directory.Exists(Path.GetDirectoryName(full))) { Send(context, 404, NotFound()); return; }
                    using (var body = new MemoryStream())
                    {
                        context.Request.Body.CopyToAsync(body).GetAwaiter().GetResult();
                        File.WriteAllBytes(full, body.ToArray());
                    }
                    _changes.Add((drive, item, !isFile));
                    Send(context, isFile ? 200 : 201, Item(drive, item));
                    return;
                case "DELETE ":
                    if (!isFile && !isFolder) { Send(context, 404, NotFound()); return; }
                    if (isFile) File.Delete(full); else Directory.Delete(full, true);
                    _changes.Add((drive, item, false));
                    context.Response.StatusCode = 204;
                    return;
                case "PATCH ":
                    if (!isFile && !isFolder) { Send(context, 404, NotFound()); return; }
                    JsonNode patch = JsonNode.Parse(ReadBody(context));
                    string parentPath = (string)patch["parentReference"]?["path"];
                    string parent = parentPath == null ? Parent(item) : parentPath.Substring(parentPath.IndexOf("root:", StringComparison.Ordinal) + 5).Trim('/');
                    string moved = Combine(parent, (string)patch["name"]);
                    if (isFile) File.Move(full, Path.Combine(folder, moved)); else Directory.Move(full, Path.Combine(folder, moved));
                    _changes.Add((drive, item, false));
                    _changes.Add((drive, moved, true));
                    Send(context, 200, Item(drive, moved));
                    return;
                case "GET /children":
                    if (!isFolder) { Send(context, 404, NotFound()); return; }
                    var children = new JsonArray();
                    // Every child comes back in one response with no @odata.nextLink, whereas
                    // Graph pages large folders.
                    foreach (string child in Directory.EnumerateFileSystemEntries(full).OrderBy(e => e, StringComparer.Ordinal))
                        children.Add(Item(drive, Combine(item, Path.GetFileName(child))));
                    Send(context, 200, new JsonObject { ["value"] = children });
                    return;
                case "POST /children":
                    if (!isFolder) { Send(context, 404, NotFound()); return; }
                    string name = (string)JsonNode.Parse(ReadBody(context))["name"];
                    string created = Combine(item, name);
                    // The @microsoft.graph.conflictBehavior annotation that Graph honours is
                    // ignored here, so an existing name always gives 409.
                    if (Directory.Exists(Path.Combine(folder, created)) || File.Exists(Path.Combine(folder, created)))
                    {
                        Send(context, 409, new JsonObject { ["error"] = new JsonObject { ["code"] = "nameAlreadyExists" } });
                        return;
                    }
                    // Unlike the upload, rename and delete cases, nothing is added to _changes
                    // here, so a later delta never reports this folder, whereas Graph's delta
                    // does.
                    Directory.CreateDirectory(Path.Combine(folder, created));
                    Send(context, 201, Item(drive, created));
                    return;
                case "GET /delta":
                    Send(context, 200, Delta(context, drive, folder));
                    return;
                default:
                    Send(context, 400, new JsonObject { ["error"] = new JsonObject { ["code"] = "invalidRequest" } });
                    return;
            }
        }

        /// <summary>The files written, moved or deleted since the delta link's token; without one, every file there is.</summary>
        private JsonObject Delta(HttpContext context, string drive, string folder)
        {
            var value = new JsonArray();
            string token = context.Request.Query["token"];
            // A first delta lists only files, whereas Graph's also returns the root and every
            // folder.
            IEnumerable<(string Path, bool Created)> changed = token == null
                ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Select(f => (Path.GetRelativePath(folder, f).Replace('\\', '/'), true))
                : _changes.Skip(int.Parse(token)).Where(c => c.Drive == drive).Select(c => (c.Path, c.Created));
            foreach ((string item, bool created) in changed)
            {
                JsonObject entry = File.Exists(Path.Combine(folder, item)) ? Item(drive, item)
                    : new JsonObject { ["name"] = Path.GetFileName(item), ["parentReference"] = ParentReference(item), ["deleted"] = new JsonObject() };
                if (created && entry["lastModifiedDateTime"] != null)
                    entry["createdDateTime"] = (string)entry["lastModifiedDateTime"];
                value.Add(entry);
            }
            string link = context.Request.Scheme + "://" + context.Request.Host + context.Request.PathBase + context.Request.Path + "?token=" + _changes.Count;
            return new JsonObject { ["value"] = value, ["@odata.deltaLink"] = link };
        }

        private JsonObject Item(string drive, string item)
        {
            string full = item.Length == 0 ? Path.Combine(_store, drive) : Path.Combine(_store, drive, item);
            // The id is the item's path, whereas Graph's item ids are opaque and survive a rename
            // or move.
            var entry = new JsonObject
            {
                ["id"] = item.Length == 0 ? "root" : item,
                ["name"] = item.Length == 0 ? "root" : Path.GetFileName(item),
                ["lastModifiedDateTime"] = File.GetLastWriteTimeUtc(full).ToString("o"),
                ["createdDateTime"] = File.GetCreationTimeUtc(full).ToString("o")
            };
            if (item.Length == 0)
                entry["root"] = new JsonObject();
            else
                entry["parentReference"] = ParentReference(item);
            if (Directory.Exists(full))
                entry["folder"] = new JsonObject { ["childCount"] = Directory.EnumerateFileSystemEntries(full).Count() };
            else
            {
                entry["file"] = new JsonObject();
                entry["size"] = new FileInfo(full).Length;
            }
            return entry;
        }

        private static JsonObject ParentReference(string item)
            => new JsonObject { ["path"] = Parent(item).Length == 0 ? "/drive/root:" : "/drive/root:/" + Parent(item) };

        private static string Parent(string item) => item.Contains('/') ? item.Substring(0, item.LastIndexOf('/')) : string.Empty;

        private static string Combine(string parent, string name) => parent.Length == 0 ? name : parent + "/" + name;

        private static JsonObject NotFound() => new JsonObject { ["error"] = new JsonObject { ["code"] = "itemNotFound" } };

        private static string ReadBody(HttpContext context)
        {
            using (var reader = new StreamReader(context.Request.Body))
                return reader.ReadToEndAsync().GetAwaiter().GetResult();
        }

        private static void Send(HttpContext context, int status, JsonObject body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
            context.Response.Body.WriteAsync(bytes, 0, bytes.Length).GetAwaiter().GetResult();
        }

        private static Task Reply(HttpContext context, int status, JsonObject body)
        {
            Send(context, status, body);
            return Task.CompletedTask;
        }
    }
}

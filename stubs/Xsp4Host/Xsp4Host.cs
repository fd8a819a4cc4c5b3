// Stands in for xsp4's own listener. Debian's mono-xsp4 4.2 stops at start on Mono 6.8 (its Server and XSPWebSource
// name Mono.Security's old TLS types, which Mono 6.8 removed; mono/mono#18500). This serves one ASP.NET application
// folder over plain HTTP through System.Web's hosting API (Mono's ASP.NET runtime, as xsp4 would):
//   mono Xsp4Host.exe --port <port> --root <folder>     (Xsp4Host.exe must also sit in <folder>/bin)
// or as IIS holds the site behind 028's /IMan route (021 IISHelper: the application /IMan, the https binding that 043
// adds on port 44304 for the HTTPS certificate's host name):
//   mono Xsp4Host.exe --vpath /IMan --https [--port <port>] --root <folder>
// The certificate is the one 028 builds its destination address from (009's CertificateServiceFactory: the configured
// name, else the friendly name, in the WebHosting store); the port, unless --port names another, is 089's
// WebConstants.IManIISWebUIPort. Repeated slashes in a request path count as one, as IIS reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;

namespace Xsp4Host
{
    /// <summary>
    /// Parses --https, --port, --root and --vpath, creates the ASP.NET application host in its own
    /// domain, then serves one request at a time from an HttpListener. Each request's headers and
    /// body are read whole and passed across to Host.Process, which runs them through HttpRuntime
    /// by way of WorkerRequest; the buffered Reply is written back once EndOfRequest sets Done.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            string root = Directory.GetCurrentDirectory();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--https") _https = true;
                else if (i + 1 >= args.Length) break;
                else if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--root") root = Path.GetFullPath(args[++i]);
                else if (args[i] == "--vpath") _vpath = "/" + args[++i].Trim('/');
            }

            _root = root;
            _host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), _vpath, root);
            HttpListener listener;
            if (_https)
            {
                IHostingCertificate certificate = new CertificateServiceFactory(new WindowsConfigurationProvider()).LoadCertificate();
                // Mono's HttpListener takes a server certificate only through Mono.Security's factory
                listener = (HttpListener)Type.GetType("Mono.Security.Interface.MonoTlsProviderFactory, Mono.Security", true)
                    .GetMethod("CreateHttpListener").Invoke(null, new object[] { certificate.Certificate, null, null });
                if (port == 0) port = WebConstants.IManIISWebUIPort;
                listener.Prefixes.Add("https://" + certificate.HostName + ":" + port + "/");
            }
            else
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + (port == 0 ? 8080 : port) + "/");
            }
            listener.Start();
            Console.WriteLine("Listening on port: " + port + ", root directory: " + root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Serve(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try { context.Response.StatusCode = 500; context.Response.Close(); } catch { }
                }
            }
        }

        static string _root;
        static string _vpath = "/";
        static bool _https;
        static Host _host;

        static void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var headers = new List<string>();
            foreach (string name in request.Headers.AllKeys)
            {
                headers.Add(name);
                headers.Add(request.Headers[name]);
            }

            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }

            string path = Regex.Replace(request.Url.AbsolutePath, "//+", "/");
            if (_vpath != "/" && !(path + "/").StartsWith(_vpath + "/", StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            string query = request.Url.Query.TrimStart('?');
            Reply reply;
            try
            {
                reply = _host.Process(request.HttpMethod, path, query, headers.ToArray(), body,
                                      request.RemoteEndPoint.Address.ToString(), request.RemoteEndPoint.Port, request.LocalEndPoint.Port, _https);
            }
            catch (AppDomainUnloadedException)
            {
                // the runtime restarted the application (web.config or bin changed): a new domain takes the request
                _host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), _vpath, _root);
                reply = _host.Process(request.HttpMethod, path, query, headers.ToArray(), body,
                                      request.RemoteEndPoint.Address.ToString(), request.RemoteEndPoint.Port, request.LocalEndPoint.Port, _https);
            }

            var response = context.Response;
            response.StatusCode = reply.Status;
            for (int i = 0; i + 1 < reply.Headers.Count; i += 2)
            {
                string name = reply.Headers[i];
                if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                if (string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)) continue;
                response.Headers.Add(name, reply.Headers[i + 1]);
            }
            response.ContentLength64 = reply.Body.Length;
            response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            response.Close();
        }
    }

    [Serializable]
    public class Reply
    {
        public int Status = 200;
        public List<string> Headers = new List<string>();
        public byte[] Body;
    }

    /// <summary>The application's side, in the ASP.NET application domain.</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        public Reply Process(string verb, string path, string query, string[] headers, byte[] body, string remoteAddress, int remotePort, int localPort, bool secure)
        {
            var reply = new Reply();
            var worker = new WorkerRequest(verb, path, query, headers, body, remoteAddress, remotePort, localPort, secure, reply);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            return reply;
        }
    }

    class WorkerRequest : SimpleWorkerRequest
    {
        readonly string _verb, _path, _query, _remoteAddress;
        readonly int _remotePort, _localPort;
        readonly bool _secure;
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly byte[] _body;
        readonly Reply _reply;
        readonly MemoryStream _output = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        public WorkerRequest(string verb, string path, string query, string[] headers, byte[] body, string remoteAddress, int remotePort, int localPort, bool secure, Reply reply)
            : base(path.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length).TrimStart('/'), query, TextWriter.Null)
        {
            _verb = verb; _path = path; _query = query; _body = body; _reply = reply; _secure = secure;
            _remoteAddress = remoteAddress; _remotePort = remotePort; _localPort = localPort;
            for (int i = 0; i + 1 < headers.Length; i += 2) _headers[headers[i]] = headers[i + 1];
        }

        public override string GetHttpVerbName() => _verb;
        public override string GetUriPath() => _path;
        public override string GetFilePath() => _path;
        public override string GetPathInfo() => "";
        public override string GetQueryString() => _query;
        public override string GetRawUrl() => string.IsNullOrEmpty(_query) ? _path : _path + "?" + _query;
        public override string GetRemoteAddress() => _remoteAddress;
        public override int GetRemotePort() => _remotePort;
        public override string GetLocalAddress() => "127.0.0.1";
        public override int GetLocalPort() => _localPort;
        public override string GetServerName() => "127.0.0.1";
        public override bool IsSecure() => _secure;
        public override string GetKnownRequestHeader(int index) => GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        public override string GetUnknownRequestHeader(string name) => _headers.TryGetValue(name, out var value) ? value : null;

        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var pair in _headers)
                if (GetKnownRequestHeaderIndex(pair.Key) < 0) list.Add(new[] { pair.Key, pair.Value });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() => _body;
        public override int GetPreloadedEntityBodyLength() => _body.Length;
        public override int GetTotalEntityBodyLength() => _body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        public override void SendStatus(int statusCode, string statusDescription) => _reply.Status = statusCode;
        public override void SendKnownResponseHeader(int index, string value) => SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        public override void SendUnknownResponseHeader(string name, string value) { _reply.Headers.Add(name); _reply.Headers.Add(value); }
        public override void SendResponseFromMemory(byte[] data, int length) => _output.Write(data, 0, length);

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length];
                int read = file.Read(buffer, 0, buffer.Length);
                _output.Write(buffer, 0, read);
            }
        }

        // Mono's runtime ends a request with a final flush, EndOfRequest or CloseConnection (after an error).
        public override void FlushResponse(bool finalFlush) { if (finalFlush) EndOfRequest(); }
        public override void CloseConnection() => EndOfRequest();

        public override void EndOfRequest()
        {
            _reply.Body = _output.ToArray();
            Done.Set();
        }
    }
}

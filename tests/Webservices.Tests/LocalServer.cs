/*
 * Serves HTTP on a free loopback port: a background loop takes each request, runs the test's
 * handler, writes the returned string as a UTF-8 JSON body and closes the response, until Dispose
 * closes the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Webservices.Tests
{
    // A web service on 127.0.0.1 whose answers the test writes: the handler sets the status and
    // headers and returns the JSON body.
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LocalServer(Func<HttpListenerContext, string> handler)
        {
            // Port 0 lets the system pick a free port, and the probe stops at once so the
            // HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // When Dispose closes the listener, this await throws, which ends the loop.
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }

                    // A null handler result sends an empty body.
                    var body = Encoding.UTF8.GetBytes(handler(context) ?? string.Empty);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public string BaseUrl { get; }

        public void Dispose() => _listener.Close();
    }
}

/*
 * Sends one synchronous HTTP request per call. The public verbs all pass to Send, which builds an
 * HttpWebRequest, maps header names onto its typed properties, writes any body as UTF-8 and
 * returns the response, which the caller must dispose.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// The synchronous calls of BaseClient: one request each, headers given by name ("ContentType" and "Accept"
    /// set the request's own properties). A reply other than 2xx throws a WebException carrying the response.
    /// </summary>
    internal static class HttpClient
    {
        public static HttpWebResponse Get(string url, Dictionary<string, string> headers) => Send("GET", url, headers, null);

        public static HttpWebResponse Post(string url, Dictionary<string, string> headers, string content) => Send("POST", url, headers, content);

        public static HttpWebResponse Patch(string url, Dictionary<string, string> headers, string content) => Send("PATCH", url, headers, content);

        /// <summary>
        /// Sends no headers and no body, so Send iterates an empty dictionary and opens no request
        /// stream.
        /// </summary>
        public static HttpWebResponse Delete(string url) => Send("DELETE", url, null, null);

        private static HttpWebResponse Send(string method, string url, Dictionary<string, string> headers, string content)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                // These names cannot go through request.Headers, which throws ArgumentException
                // for restricted headers such as Content-Type, Accept and If-Modified-Since. The
                // If-Modified-Since text is parsed with the current culture.
                if (header.Key == "ContentType") request.ContentType = header.Value;
                else if (header.Key == "Accept") request.Accept = header.Value;
                else if (header.Key == "If-Modified-Since") request.IfModifiedSince = System.DateTime.Parse(header.Value);
                else request.Headers[header.Key] = header.Value;
            }
            // Null content sends no body, while an empty string still opens the stream and writes
            // zero bytes.
            if (content != null)
            {
                var bytes = Encoding.UTF8.GetBytes(content);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            return (HttpWebResponse)request.GetResponse();
        }
    }
}

/*
 * Downloads one web resource over HTTP and posts text or bytes back to the same URL, exposed to
 * COM through IHttpController. Initialise stores the encoding, URL and proxy, and OpenConnection
 * applies the user agent and proxy to each request. FetchNextBinaryData downloads the whole body
 * once and sets the flag that EOF reports, so a second fetch throws until ResetController clears
 * it. FetchNextTextData decodes that download with CharacterEncoding.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Pelrobex.Resources;

namespace Pelrobex.IOControllers.HttpController
{
    /// <summary>
    ///     Handle connection and reading of a web page of a server through th HTTP Protocol.
    /// </summary>
    [ProgId("PelrobexIOCtlHttp.HttpCtlInterop")]
    [ComVisible(true)]
    [Guid("66BCF8D7-E2CD-44c1-928B-403A19D24F4F")]
    [ClassInterface(ClassInterfaceType.None)]
    public class HttpController : IHttpController
    {
        /// <summary>
        /// Set by the first fetch and cleared only by ResetController, so at most one dataset is
        /// read per reset.
        /// </summary>
        private bool _hasFetched;

        private string _proxy;
        private HttpWebRequest _request;
        private HttpWebResponse _response;
        /// <summary>
        /// Null before the first fetch, the response address after it, and empty once a fetch past
        /// the end is refused.
        /// </summary>
        private string _source;


        /// <summary>
        ///     Gets or sets the character encoding used for text data.
        /// </summary>
        public string CharacterEncoding { get; set; }

        /// <summary>
        ///     Gets or sets the URL for the HTTP Query string.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        ///     Gets or sets the User Agent.
        /// </summary>
        public string UserAgent { get; set; }

        #region DataControllerInterface Members

        void IHttpController.Initialise(String encoding, String url, String proxy)
        {
            CharacterEncoding = encoding;
            Url = url;
            _proxy = proxy;
        }

        bool IHttpController.IsValidController()
        {
            if (!string.IsNullOrEmpty(Url))
            {
                // Only a WebException becomes false; an exception from WebRequest.Create, such as
                // for a malformed URL, reaches the caller.
                try
                {
                    // Any HTTP error or unreachable host surfaces as an exception from
                    // GetResponse, which is reported as a false result.
                    using (OpenConnection(Url).GetResponse())
                        return true;
                }
                catch (WebException)
                {
                    return false;
                }
            }
            return false;
        }

        byte[] IHttpController.FetchNextBinaryData()
        {
            if (!_hasFetched)
            {
                using (var oWebResp = _response = (HttpWebResponse) (_request = OpenConnection(Url)).GetResponse())
                {
                    // ResponseUri is the address the body actually came from, which differs from
                    // Url when the server redirected.
                    _source = _response.ResponseUri.ToString();
                    // Set before the body is read, so a failure while reading still leaves EOF
                    // true until a reset.
                    _hasFetched = true;
                    var resStream = _response.GetResponseStream();
                    var ms = new MemoryStream();
                    var buffer = new byte[4096];
                    int bytesRead;
                    // Copies until Read returns 0; a 10,000-byte body takes reads of up to 4096,
                    // 4096 and 1808 bytes.
                    while ((bytesRead = resStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, bytesRead);
                    }

                    return ms.ToArray();
                }
            }
            // A second fetch without ResetController clears the source and throws the end-of-data
            // error.
            _source = string.Empty;
            throw new Exception(HttpControllerRsrc.IO_CONTROLLER_EOF_OR_BOF);
        }


        string IHttpController.FetchNextTextData()
        {
            var bytes = ((IHttpController) this).FetchNextBinaryData();
            // CharacterEncoding must name an encoding known to Encoding.GetEncoding, and a null
            // name throws; a byte order mark in the body still wins, as StreamReader detects one
            // by default.
            var str = new StreamReader(new MemoryStream(bytes), Encoding.GetEncoding(CharacterEncoding));
            return str.ReadToEnd();
        }

        bool IHttpController.EOF
        {
            get { return _hasFetched; }
        }


        void IHttpController.SetOption(string option, object value)
        {
        }

        string IHttpController.CurrentSource()
        {
            return _source;
        }


        void IHttpController.WriteDataSet(string text)
        {
            using (var webClient = new WebClient())
            {
                webClient.Encoding = System.Text.Encoding.GetEncoding(CharacterEncoding);
                // UploadString posts the text to Url, turning it into bytes with the configured
                // encoding.
                webClient.UploadString(Url, text);
            }
        }

        void IHttpController.WriteDataSet(ref byte[] data)
        {
            using (WebClient webClient = new WebClient())
            {
                webClient.UploadData(Url, data);
            }
        }

        void IHttpController.ResetController()
        {
            _hasFetched = false;
            if (_response != null)
            {
                _response.Close();
                _response = null;
            }
        }
        #endregion


        private HttpWebRequest OpenConnection(string url)
        {
            var oWebRequest = (HttpWebRequest) WebRequest.Create(url);
            // Only null selects the default header from the resources; an empty string is sent as
            // given.
            if (UserAgent == null)
                oWebRequest.UserAgent = GlobalResources.HTTP_HEADER_USER_AGENT_IE9;
            else
                oWebRequest.UserAgent = UserAgent;
            if (!string.IsNullOrEmpty(_proxy))
                oWebRequest.Proxy = new WebProxy(_proxy);
            return oWebRequest;
        }
    }
}

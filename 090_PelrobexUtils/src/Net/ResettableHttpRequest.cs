/*
 * Wraps an HttpWebRequest so that a request can be configured, given a body, sent, and then
 * rebuilt with the same settings for another attempt. The body is buffered in an
 * EventableMemoryStream. When a subclass flushes that stream in GetResponse, the flush handler
 * copies the whole buffer into the live request and sets ContentLength. Reset replaces the live
 * request with a clone that carries over properties, cookies, credentials and headers. The
 * buffered body stays in place, so the next flush writes the same bytes again. Subclasses fix the
 * body and response types through R and W.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.Net
{
    public abstract class ResettableHttpRequest<R, W>
    {
        #region Constructors and Destructors

        private const SslProtocols _Tls13 = (SslProtocols)12288;

        private const SecurityProtocolType Tls13 = (SecurityProtocolType)_Tls13;

        /// <summary>
        /// Process-wide flag. The first instance constructed overwrites
        /// ServicePointManager.SecurityProtocol, which affects every request in the process, and
        /// later instances leave that setting alone.
        /// </summary>
        private static bool _tlsSet;

        /// <summary>
        /// Body buffer. GetRequestStream creates it lazily, and it is kept across Reset.
        /// </summary>
        private EventableMemoryStream _inputStream;

        /// <summary>
        /// The live request. Reset swaps it for a fresh clone, because an HttpWebRequest that has
        /// been sent can't be configured or sent again.
        /// </summary>
        private HttpWebRequest _request;

        /// <summary>
        /// Records that IfModifiedSince was assigned through the property, so that Clone copies it
        /// only in that case.
        /// </summary>
        private bool _hasSetIfModifiedSince;

        /// <summary>
        /// Subclass contract: WriteContentToRequest appends to the shared buffer, GetRequestData
        /// reads the buffer back from the start, and GetResponse flushes the buffer before sending.
        /// </summary>
        public abstract R GetRequestData();

        public abstract IResponse<W> GetResponse();

        public abstract void WriteContentToRequest(R data);

        public ResettableHttpRequest(string url)
        {
            if (!_tlsSet)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 |
            SecurityProtocolType.Tls12 | Tls13;
                _tlsSet = true;
            }

            // Any failure here is rethrown as InvalidUrlException carrying the URL and the inner
            // message. This includes a URL whose scheme is not HTTP: the as cast yields null, and
            // the cookie assignment then throws.
            try
            {
                _request = WebRequest.Create(url) as HttpWebRequest;
                // Each instance starts with its own cookie jar. Clone passes the same container
                // on, so cookies received before a Reset are sent after it.
                _request.CookieContainer = new CookieContainer();
            }
            catch (Exception ex)
            {
                throw new InvalidUrlException((string.Format(UtilsRsrc.RESET_HTTP_INVALID_URL, url, ex.Message)));
            }

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each pass-through property reads or writes whichever request is current, so after Reset
        /// it works on the clone.
        /// </summary>
        public string Accept
        {
            get { return _request.Accept; }
            set { _request.Accept = value; }
        }

        public Uri Address
        {
            get { return _request.Address; }
        }

        public Boolean AllowAutoRedirect
        {
            get { return _request.AllowAutoRedirect; }
            set { _request.AllowAutoRedirect = value; }
        }

        public Boolean AllowWriteStreamBuffering
        {
            get { return _request.AllowWriteStreamBuffering; }
            set { _request.AllowWriteStreamBuffering = value; }
        }

        public DecompressionMethods AutomaticDecompression
        {
            get { return _request.AutomaticDecompression; }
            set { _request.AutomaticDecompression = value; }
        }

        public X509CertificateCollection ClientCertificates
        {
            get { return _request.ClientCertificates; }
            set { _request.ClientCertificates = value; }
        }

        public String Connection
        {
            get { return _request.Connection; }
            set { _request.Connection = value; }
        }

        public String ConnectionGroupName
        {
            get { return _request.ConnectionGroupName; }
            set { _request.ConnectionGroupName = value; }
        }

        public Int64 ContentLength
        {
            get { return _request.ContentLength; }
            set { _request.ContentLength = value; }
        }

        public String ContentType
        {
            get { return _request.ContentType; }
            set { _request.ContentType = value; }
        }

        public HttpContinueDelegate ContinueDelegate
        {
            get { return _request.ContinueDelegate; }
            set { _request.ContinueDelegate = value; }
        }

        public CookieContainer CookieContainer
        {
            get { return _request.CookieContainer; }
            set { _request.CookieContainer = value; }
        }

        public ICredentials Credentials
        {
            get { return _request.Credentials; }
            set { _request.Credentials = value; }
        }

        /// <summary>
        /// These static pass-throughs change HttpWebRequest defaults for the whole process, not
        /// just for this instance.
        /// </summary>
        public static RequestCachePolicy DefaultCachePolicy
        {
            get { return HttpWebRequest.DefaultCachePolicy; }
            set { HttpWebRequest.DefaultCachePolicy = value; }
        }

        public static Int32 DefaultMaximumErrorResponseLength
        {
            get { return HttpWebRequest.DefaultMaximumErrorResponseLength; }
            set { HttpWebRequest.DefaultMaximumErrorResponseLength = value; }
        }

        public static Int32 DefaultMaximumResponseHeadersLength
        {
            get { return HttpWebRequest.DefaultMaximumResponseHeadersLength; }
            set { HttpWebRequest.DefaultMaximumResponseHeadersLength = value; }
        }

        public String Expect
        {
            get { return _request.Expect; }
            set { _request.Expect = value; }
        }

        public Boolean HaveResponse
        {
            get { return _request.HaveResponse; }
        }

        public WebHeaderCollection Headers
        {
            get { return _request.Headers; }
            set { _request.Headers = value; }
        }

        public DateTime IfModifiedSince
        {
            get { return _request.IfModifiedSince; }
            set
            {
                _request.IfModifiedSince = value;
                _hasSetIfModifiedSince = true;
            }

        }

        public Boolean KeepAlive
        {
            get { return _request.KeepAlive; }
            set { _request.KeepAlive = value; }
        }

        public Int32 MaximumAutomaticRedirections
        {
            get { return _request.MaximumAutomaticRedirections; }
            set { _request.MaximumAutomaticRedirections = value; }
        }

        public Int32 MaximumResponseHeadersLength
        {
            get { return _request.MaximumResponseHeadersLength; }
            set { _request.MaximumResponseHeadersLength = value; }
        }

        public String MediaType
        {
            get { return _request.MediaType; }
            set { _request.MediaType = value; }
        }

        public String Method
        {
            get { return _request.Method; }
            set { _request.Method = value; }
        }

        public Boolean Pipelined
        {
            get { return _request.Pipelined; }
            set { _request.Pipelined = value; }
        }

        public Boolean PreAuthenticate
        {
            get { return _request.PreAuthenticate; }
            set { _request.PreAuthenticate = value; }
        }

        public Version ProtocolVersion
        {
            get { return _request.ProtocolVersion; }
            set { _request.ProtocolVersion = value; }
        }

        public IWebProxy Proxy
        {
            get { return _request.Proxy; }
            set { _request.Proxy = value; }
        }

        public Int32 ReadWriteTimeout
        {
            get { return _request.ReadWriteTimeout; }
            set { _request.ReadWriteTimeout = value; }
        }

        public String Referer
        {
            get { return _request.Referer; }
            set { _request.Referer = value; }
        }

        public Uri RequestUri
        {
            get { return _request.RequestUri; }
        }

        public Boolean SendChunked
        {
            get { return _request.SendChunked; }
            set { _request.SendChunked = value; }
        }

        public ServicePoint ServicePoint
        {
            get { return _request.ServicePoint; }
        }

        public Int32 Timeout
        {
            get { return _request.Timeout; }
            set { _request.Timeout = value; }
        }

        public String TransferEncoding
        {
            get { return _request.TransferEncoding; }
            set { _request.TransferEncoding = value; }
        }

        public Boolean UnsafeAuthenticatedConnectionSharing
        {
            get { return _request.UnsafeAuthenticatedConnectionSharing; }
            set { _request.UnsafeAuthenticatedConnectionSharing = value; }
        }

        public Boolean UseDefaultCredentials
        {
            get { return _request.UseDefaultCredentials; }
            set { _request.UseDefaultCredentials = value; }
        }

        public String UserAgent
        {
            get { return _request.UserAgent; }
            set { _request.UserAgent = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets a header by name. Restricted headers, which HttpWebRequest refuses in its Headers
        /// collection, are routed to the matching property. A null value becomes an empty string,
        /// so SetHeader("Accept", null) sets Accept to an empty string.
        /// </summary>
        public void SetHeader(string header, object value)
        {
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(header), "header");
            String stringValue = (value != null ? value.ToString() : null) ?? String.Empty;

            // Lowercasing with the invariant culture keeps the name matching stable under cultures
            // with special casing rules, such as the Turkish dotted I.
            String headerInLower = header.ToLower(CultureInfo.InvariantCulture);

            switch (headerInLower)
            {
                case "accept":
                    _request.Accept = stringValue;
                    break;
                case "connection":
                    _request.Connection = stringValue;
                    break;
                case "content-type":
                    _request.ContentType = stringValue;
                    break;
                case "expect":
                    _request.Expect = stringValue;
                    break;
                case "if-modified-since":
                    DateTime date;
                    // A DateTime value is used as is. Any other value goes through its string form
                    // and DateTime.TryParse under the current culture, and a failed parse throws
                    // ArgumentException carrying the text.
                    if (value is DateTime)
                    {
                        date = (DateTime)value;
                    }
                    else
                    {
                        ExceptionExtensions.Check<ArgumentException>(DateTime.TryParse(stringValue, out date),
                            UtilsRsrc.RESET_HTTP_IFMODSINCE_CONV_ERR, stringValue);
                    }
                    _request.IfModifiedSince = date;
                    break;
                case "referer":
                    _request.Referer = stringValue;
                    break;
                case "transfer-encoding":
                    _request.TransferEncoding = stringValue;
                    break;
                case "user-agent":
                    _request.UserAgent = stringValue;
                    break;
                // These headers are dropped without an error. ContentLength is set from the
                // buffered body when it is flushed, and ranges go through AddRange.
                case "content-length":
                case "date":
                case "host":
                case "proxy-connection":
                case "range":
                    break;
                default:
                    // An unknown header is added on first use and replaced afterwards, so repeated
                    // calls leave a single value instead of a comma-joined list.
                    if (_request.Headers.Get(header) == null)
                    {
                        _request.Headers.Add(header, stringValue);
                    }
                    else {

                        _request.Headers[header] = stringValue;
                    }
                    break;
            }
        }
        public void Abort()
        {
            _request.Abort();
        }

        /// <summary>
        /// The range helpers write a Range header to the live request, and Clone reparses that
        /// header so the ranges survive a Reset.
        /// </summary>
        public void AddRange(Int32 range)
        {
            _request.AddRange(range);
        }

        public void AddRange(Int32 from, Int32 to)
        {
            _request.AddRange(from, to);
        }

        public void AddRange(String rangeSpecifier, Int32 range)
        {
            _request.AddRange(rangeSpecifier, range);
        }

        public void AddRange(String rangeSpecifier, Int32 from, Int32 to)
        {
            _request.AddRange(rangeSpecifier, from, to);
        }

        /// <summary>
        /// Creates the body buffer on first call and subscribes the flush handler once. Every
        /// caller then shares this one stream for the life of the object, across resets.
        /// </summary>
        public EventableMemoryStream GetRequestStream()
        {
            if (_inputStream == null)
            {
                _inputStream = new EventableMemoryStream();
                _inputStream.OnStreamEvent += stream_OnStreamEvent;
            }

            return _inputStream;
        }

        /// <summary>
        /// Sends the current request. The body must already have been flushed into it, which the
        /// subclass GetResponse methods do before calling this.
        /// </summary>
        public HttpWebResponse GetWebResponse()
        {
            return _request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// Does not clear the buffered body or the IfModifiedSince flag. After Reset, the next
        /// GetResponse sends the same body to the cloned request.
        /// </summary>
        public virtual void Reset()
        {

            _request = Clone();
        }
        #endregion


        #region Event Handlers

        /// <summary>
        /// Only Flush events matter here. Writes just accumulate in the buffer until a flush
        /// arrives.
        /// </summary>
        private void stream_OnStreamEvent(object sender, EventableMemoryStreamEventArgs e)
        {
            if (e.StreamEvent == StreamEvent.Flush)
                WriteStreamToRequest(_request);
        }


        #endregion
        #region Private Methods and Operators

        /// <summary>
        /// Copies the buffered body into the request's own stream. ContentLength must be set before
        /// request.GetRequestStream opens that stream. A missing or empty buffer sets ContentLength
        /// to 0 without opening the stream.
        /// </summary>
        private void WriteStreamToRequest(HttpWebRequest request)
        {
            if (_inputStream != null && _inputStream.Length > 0)
            {
                _inputStream.Position = 0;
                request.ContentLength = _inputStream.Length;

                Stream dataStream = request.GetRequestStream();
                _inputStream.WriteTo(dataStream);
                dataStream.Flush();
                // Closing the request stream completes the body so that GetResponse can send it.
                dataStream.Close();
            }

            else
            {
                request.ContentLength = 0;
            }
        }

        /// <summary>
        /// Builds a fresh request to the same RequestUri from the current one. It reads _request,
        /// which Reset replaces only after this returns.
        /// </summary>
        private HttpWebRequest Clone()
        {
            HttpWebRequest newRequest = WebRequest.Create(_request.RequestUri) as HttpWebRequest;
            CopyWebRequestProperties(_request, newRequest);
            CopyHttpWebRequestProperties(_request, newRequest);
            CopyHttpWebRequestHeaders(_request, newRequest);

            return newRequest;
        }

        private void CopyWebRequestProperties(WebRequest originalWebRequest, WebRequest newWebRequest)
        {
            // Reference-typed settings such as CachePolicy, Credentials and Proxy are assigned,
            // not rebuilt, so the old and new requests share the same objects.
            newWebRequest.AuthenticationLevel = originalWebRequest.AuthenticationLevel;
            newWebRequest.CachePolicy = originalWebRequest.CachePolicy;
            newWebRequest.ConnectionGroupName = originalWebRequest.ConnectionGroupName;

            newWebRequest.ContentType = originalWebRequest.ContentType;
            newWebRequest.Credentials = originalWebRequest.Credentials;

            newWebRequest.ImpersonationLevel = originalWebRequest.ImpersonationLevel;
            newWebRequest.Method = originalWebRequest.Method;
            newWebRequest.PreAuthenticate = originalWebRequest.PreAuthenticate;
            newWebRequest.Proxy = originalWebRequest.Proxy;
            newWebRequest.Timeout = originalWebRequest.Timeout;
            newWebRequest.UseDefaultCredentials = originalWebRequest.UseDefaultCredentials;
        }

        private void CopyHttpWebRequestProperties(HttpWebRequest originalHttpWebRequest, HttpWebRequest newHttpWebRequest)
        {
            newHttpWebRequest.Accept = originalHttpWebRequest.Accept;
            newHttpWebRequest.AllowAutoRedirect = originalHttpWebRequest.AllowAutoRedirect;
            newHttpWebRequest.AllowWriteStreamBuffering = originalHttpWebRequest.AllowWriteStreamBuffering;
            newHttpWebRequest.AutomaticDecompression = originalHttpWebRequest.AutomaticDecompression;

            // The certificate collection is handed over as the same object, so changes to it after
            // a Reset show up in both requests.
            newHttpWebRequest.ClientCertificates = originalHttpWebRequest.ClientCertificates;
            newHttpWebRequest.SendChunked = originalHttpWebRequest.SendChunked;

            newHttpWebRequest.TransferEncoding = originalHttpWebRequest.TransferEncoding;
            newHttpWebRequest.ContentType = originalHttpWebRequest.ContentType;
            newHttpWebRequest.ContinueDelegate = originalHttpWebRequest.ContinueDelegate;
            newHttpWebRequest.CookieContainer = originalHttpWebRequest.CookieContainer;

            if (_hasSetIfModifiedSince)
                newHttpWebRequest.IfModifiedSince = originalHttpWebRequest.IfModifiedSince;
            newHttpWebRequest.KeepAlive = originalHttpWebRequest.KeepAlive;
            newHttpWebRequest.MaximumAutomaticRedirections = originalHttpWebRequest.MaximumAutomaticRedirections;
            newHttpWebRequest.MaximumResponseHeadersLength = originalHttpWebRequest.MaximumResponseHeadersLength;
            newHttpWebRequest.MediaType = originalHttpWebRequest.MediaType;
            newHttpWebRequest.Pipelined = originalHttpWebRequest.Pipelined;
            newHttpWebRequest.ProtocolVersion = originalHttpWebRequest.ProtocolVersion;
            newHttpWebRequest.ReadWriteTimeout = originalHttpWebRequest.ReadWriteTimeout;
            newHttpWebRequest.Referer = originalHttpWebRequest.Referer;
            newHttpWebRequest.Timeout = originalHttpWebRequest.Timeout;
            newHttpWebRequest.UnsafeAuthenticatedConnectionSharing = originalHttpWebRequest.UnsafeAuthenticatedConnectionSharing;
            newHttpWebRequest.UserAgent = originalHttpWebRequest.UserAgent;

        }

        /// <summary>
        /// Skipped headers were either already carried by the property copies or are refused by the
        /// Headers collection. Range is rebuilt through AddRange, and every other header is copied
        /// as a plain string.
        /// </summary>
        private void CopyHttpWebRequestHeaders(HttpWebRequest originalHttpWebRequest, HttpWebRequest newHttpWebRequest)
        {
            foreach (string sKey in originalHttpWebRequest.Headers.AllKeys)
            {
                switch (sKey.ToLower(CultureInfo.InvariantCulture))
                {
                    case "accept":
                    case "expect":
                    case "connection":
                    case "user-agent":
                    case "content-length":
                    case "content-type":
                    case "date":
                    case "host":
                    case "if-modified-since":
                    case "transfer-encoding":
                    case "referer":
                    case "proxy-connection":
                        break;
                    case "range":
                        CopyRange(originalHttpWebRequest.Headers[sKey], newHttpWebRequest);
                        break;
                    default:
                        newHttpWebRequest.Headers[sKey] = originalHttpWebRequest.Headers[sKey];
                        break;
                }

            }

        }

        /// <summary>
        /// Parses a Range value such as "bytes=0-99,200-,-500" into the specifier "bytes" and its
        /// parts. "0-99" gives AddRange("bytes", 0, 99), "200-" gives AddRange("bytes", 200),
        /// meaning from 200 to the end, and "-500" gives AddRange("bytes", -500), meaning the last
        /// 500. Parts are added in order, so the clone lists the same ranges.
        /// </summary>
        private static void CopyRange(string rangeValue, HttpWebRequest newHttpWebRequest)
        {
            int eq = rangeValue.IndexOf('=');
            string specifier = rangeValue.Substring(0, eq).Trim();
            foreach (string part in rangeValue.Substring(eq + 1).Split(','))
            {
                string[] bounds = part.Trim().Split('-');
                // An empty left bound marks a suffix range. The length is negated because AddRange
                // treats a single negative value as "the last N".
                if (bounds[0].Length == 0)
                    newHttpWebRequest.AddRange(specifier, -long.Parse(bounds[1], CultureInfo.InvariantCulture));
                else if (bounds[1].Length == 0)
                    newHttpWebRequest.AddRange(specifier, long.Parse(bounds[0], CultureInfo.InvariantCulture));
                else
                    newHttpWebRequest.AddRange(specifier, long.Parse(bounds[0], CultureInfo.InvariantCulture),
                        long.Parse(bounds[1], CultureInfo.InvariantCulture));
            }
        }




        #endregion
    }
}

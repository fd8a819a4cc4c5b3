/*
 * Wraps an HttpWebRequest so that the same request can be sent again. The body does not go to the
 * network request directly: GetRequestStream hands out an in-memory EventableMemoryStream, and
 * when that stream raises its Flush event the handler copies the buffered bytes into the real
 * request with a matching ContentLength. Reset builds a fresh HttpWebRequest for the same URI
 * through Clone. Clone copies the settable properties, the headers the indexer accepts and any
 * Range, then writes the last buffered body into the new request. All instance properties forward
 * to whichever request _request currently holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;


namespace Pelrobex.Utils.Net
{
    /// <summary>
    /// An HttpWebRequest can be sent only once, so this class keeps the body it was given and
    /// rebuilds the request on demand.
    /// </summary>
    public class ResettableHttpRequest
    {
        #region Global Variables

        private const SslProtocols _Tls11 = SslProtocols.Tls11;
        private const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        private const SslProtocols _Tls12 = SslProtocols.Tls12;
        private const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;

        /// <summary>
        /// Static, so it is shared by every instance and the security protocol is assigned only on
        /// the first construction in the process; it is read and set without a lock.
        /// </summary>
        private static bool _tlsSet = false;

        /// <summary>
        /// The latest buffer returned by GetRequestStream; it outlives the first send so Reset can
        /// write the same bytes again, and each GetRequestStream call replaces it, so only the
        /// newest body is resent.
        /// </summary>
        private EventableMemoryStream _inputStream = null;
        /// <summary>
        /// The request in use right now; Reset swaps it for a new object, so a Headers collection
        /// or ServicePoint taken before Reset belongs to the old request.
        /// </summary>
        private HttpWebRequest _request = null;
        /// <summary>
        /// Set only by the IfModifiedSince setter and never cleared, so Clone copies
        /// If-Modified-Since only when a caller assigned it through this wrapper.
        /// </summary>
        private bool _hasSetIfModifiedSince;

        #endregion

        #region Properties

        /// <summary>
        /// Every instance property reads or writes the current _request, so a value survives Reset
        /// only if Clone copies it; ContentLength is not copied but recomputed from the buffered
        /// body.
        /// </summary>
        public string Accept
        {
            get
            {
                return _request.Accept;
            }
            set
            {
                _request.Accept = value;
            }
        }

        public Uri Address
        {
            get
            {
                return _request.Address;
            }
        }

        public bool AllowAutoRedirect
        {
            get
            {
                return _request.AllowAutoRedirect;
            }
            set
            {
                _request.AllowAutoRedirect = value;
            }
        }

        public bool AllowWriteStreamBuffering
        {
            get
            {
                return _request.AllowWriteStreamBuffering;
            }
            set
            {
                _request.AllowWriteStreamBuffering = value;
            }
        }

        public DecompressionMethods AutomaticDecompression
        {
            get
            {
                return _request.AutomaticDecompression;
            }
            set
            {
                _request.AutomaticDecompression = value;
            }
        }

        public X509CertificateCollection ClientCertificates
        {
            get
            {
                return _request.ClientCertificates;
            }
            set
            {
                _request.ClientCertificates = value;
            }
        }

        public string Connection
        {
            get
            {
                return _request.Connection;
            }
            set
            {
                _request.Connection = value;
            }
        }

        public string ConnectionGroupName
        {
            get
            {
                return _request.ConnectionGroupName;
            }
            set
            {
                _request.ConnectionGroupName = value;
            }
        }

        public long ContentLength
        {
            get
            {
                return _request.ContentLength;
            }
            set
            {
                _request.ContentLength = value;
            }
        }

        public string ContentType
        {
            get
            {
                return _request.ContentType;
            }
            set
            {
                _request.ContentType = value;
            }
        }

        public HttpContinueDelegate ContinueDelegate
        {
            get
            {
                return _request.ContinueDelegate;
            }
            set
            {
                _request.ContinueDelegate = value;
            }
        }

        public CookieContainer CookieContainer
        {
            get
            {
                return _request.CookieContainer;
            }
            set
            {
                _request.CookieContainer = value;
            }
        }

        public ICredentials Credentials
        {
            get
            {
                return _request.Credentials;
            }
            set
            {
                _request.Credentials = value;
            }
        }

        /// <summary>
        /// The Default* properties are static and forward to HttpWebRequest's process-wide
        /// defaults, so they affect every request and are outside what Clone copies.
        /// </summary>
        public static RequestCachePolicy DefaultCachePolicy
        {
            get
            {
                return HttpWebRequest.DefaultCachePolicy;
            }
            set
            {
                HttpWebRequest.DefaultCachePolicy = value;
            }
        }

        public static int DefaultMaximumErrorResponseLength
        {
            get
            {
                return HttpWebRequest.DefaultMaximumErrorResponseLength;
            }
            set
            {
                HttpWebRequest.DefaultMaximumErrorResponseLength = value;
            }
        }

        public static int DefaultMaximumResponseHeadersLength
        {
            get
            {
                return HttpWebRequest.DefaultMaximumResponseHeadersLength;
            }
            set
            {
                HttpWebRequest.DefaultMaximumResponseHeadersLength = value;
            }
        }

        public string Expect
        {
            get
            {
                return _request.Expect;
            }
            set
            {
                _request.Expect = value;
            }
        }

        public bool HaveResponse
        {
            get
            {
                return _request.HaveResponse;
            }
        }

        /// <summary>
        /// Assigning replaces the whole collection on the current request; Clone later copies only
        /// the keys outside its exclusion list.
        /// </summary>
        public WebHeaderCollection Headers
        {
            get
            {
                return _request.Headers;
            }
            set
            {
                _request.Headers = value;
            }
        }

        public DateTime IfModifiedSince
        {
            get
            {
                return _request.IfModifiedSince;
            }
            set
            {
                _request.IfModifiedSince = value;
                _hasSetIfModifiedSince = true;
            }
        }

        public bool KeepAlive
        {
            get
            {
                return _request.KeepAlive;
            }
            set
            {
                _request.KeepAlive = value;
            }
        }

        public int MaximumAutomaticRedirections
        {
            get
            {
                return _request.MaximumAutomaticRedirections;
            }
            set
            {
                _request.MaximumAutomaticRedirections = value;
            }
        }

        public int MaximumResponseHeadersLength
        {
            get
            {
                return _request.MaximumResponseHeadersLength;
            }
            set
            {
                _request.MaximumResponseHeadersLength = value;
            }
        }

        public string MediaType
        {
            get
            {
                return _request.MediaType;
            }
            set
            {
                _request.MediaType = value;
            }
        }

        public string Method
        {
            get
            {
                return _request.Method;
            }
            set
            {
                _request.Method = value;
            }
        }

        public bool Pipelined
        {
            get
            {
                return _request.Pipelined;
            }
            set
            {
                _request.Pipelined = value;
            }
        }

        public bool PreAuthenticate
        {
            get
            {
                return _request.PreAuthenticate;
            }
            set
            {
                _request.PreAuthenticate = value;
            }
        }

        public Version ProtocolVersion
        {
            get
            {
                return _request.ProtocolVersion;
            }
            set
            {
                _request.ProtocolVersion = value;
            }
        }

        public IWebProxy Proxy
        {
            get
            {
                return _request.Proxy;
            }
            set
            {
                _request.Proxy = value;
            }
        }

        public int ReadWriteTimeout
        {
            get
            {
                return _request.ReadWriteTimeout;
            }
            set
            {
                _request.ReadWriteTimeout = value;
            }
        }

        public string Referer
        {
            get
            {
                return _request.Referer;
            }
            set
            {
                _request.Referer = value;
            }
        }

        public Uri RequestUri
        {
            get
            {
                return _request.RequestUri;
            }
        }

        public bool SendChunked
        {
            get
            {
                return _request.SendChunked;
            }
            set
            {
                _request.SendChunked = value;
            }
        }

        public ServicePoint ServicePoint
        {
            get
            {
                return _request.ServicePoint;
            }
        }

        public int Timeout
        {
            get
            {
                return _request.Timeout;
            }
            set
            {
                _request.Timeout = value;
            }
        }

        public string TransferEncoding
        {
            get
            {
                return _request.TransferEncoding;
            }
            set
            {
                _request.TransferEncoding = value;
            }
        }

        public bool UnsafeAuthenticatedConnectionSharing
        {
            get
            {
                return _request.UnsafeAuthenticatedConnectionSharing;
            }
            set
            {
                _request.UnsafeAuthenticatedConnectionSharing = value;
            }
        }

        public bool UseDefaultCredentials
        {
            get
            {
                return _request.UseDefaultCredentials;
            }
            set
            {
                _request.UseDefaultCredentials = value;
            }
        }

        public string UserAgent
        {
            get
            {
                return _request.UserAgent;
            }
            set
            {
                _request.UserAgent = value;
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// The first construction overwrites ServicePointManager.SecurityProtocol with TLS 1.0, 1.1
        /// and 1.2 combined, which applies to every later connection in the process, not only this
        /// class. The explicit cast means a URL whose scheme does not yield an HttpWebRequest, such
        /// as ftp, throws InvalidCastException.
        /// </summary>
        public ResettableHttpRequest(string url)
        {
            if (!_tlsSet)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | Tls11 | Tls12;
                _tlsSet = true;
            }

            _request = (HttpWebRequest)WebRequest.Create(url);
        }

        #endregion

        #region Public Methods

        public void Abort()
        {
            _request.Abort();
        }

        /// <summary>
        /// Ranges added here end up in the Range header, which CopyRangeHeader parses to rebuild
        /// them on Reset.
        /// </summary>
        public void AddRange(int range)
        {
            _request.AddRange(range);
        }

        public void AddRange(int from, int to)
        {
            _request.AddRange(from, to);
        }

        public void AddRange(string rangeSpecifier, int range)
        {
            _request.AddRange(rangeSpecifier, range);
        }

        public void AddRange(string rangeSpecifier, int from, int to)
        {
            _request.AddRange(rangeSpecifier, from, to);
        }

        /// <summary>
        /// Returns a fresh in-memory buffer, not the network stream; nothing reaches _request until
        /// the caller flushes this stream, so a body must be flushed before GetResponse to be sent
        /// at all.
        /// </summary>
        public Stream GetRequestStream()
        {
            _inputStream = new EventableMemoryStream();
            _inputStream.OnStreamEvent += new EventableStreamEventHandler(stream_OnStreamEvent);

            return _inputStream;
        }

        /// <summary>
        /// Sends whichever request is current; to repeat a call that has already been sent, call
        /// Reset first.
        /// </summary>
        public WebResponse GetResponse()
        {
            return _request.GetResponse();
        }

        public byte[] GetResponseByte()
        {
            return _request.GetResponseByte();
        }

        public string GetResponseString()
        {
            return _request.GetResponseString();
        }

        public string GetResponseString(Encoding encoding)
        {
            return _request.GetResponseString(encoding);
        }

        /// <summary>
        /// Replaces the current request with a rebuilt copy and drops the old one. If a body was
        /// buffered, it is written into the new request at once, so headers and properties can no
        /// longer be changed after this call returns.
        /// </summary>
        public virtual void Reset()
        {
            _request = Clone();
        }

        /// <summary>
        /// GetRequestStream followed by Flush makes the flush event deliver the bytes to the
        /// request in one step; for example a 10-byte array leaves ContentLength at 10.
        /// </summary>
        public void WriteContentToRequest(byte[] data)
        {
            Stream requestStream = GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Flush();
        }

        public void WriteContentToRequest(string data)
        {
            // UTF-8 may use several bytes per character; for example "é" is two bytes, so
            // ContentLength counts bytes, not characters.
            WriteContentToRequest(data, Encoding.UTF8);
        }

        /// <summary>
        /// A null encoding or null data throws before any buffer is created.
        /// </summary>
        public void WriteContentToRequest(string data, Encoding encoding)
        {
            WriteContentToRequest(encoding.GetBytes(data));
        }

        #endregion

        #region Private Methods

        #region Event Handlers

        void stream_OnStreamEvent(object sender, EventableMemoryStreamEventArgs e)
        {
            // Removing a new delegate instance still unsubscribes, because delegates compare equal
            // when they share target and method.
            if (e.StreamEvent == StreamEvent.Flush)
            {
                // The first flush writes the full buffer from position 0. Later flushes of the same
                // stream send nothing, because ContentLength has already been fixed.
                _inputStream.OnStreamEvent -= new EventableStreamEventHandler(stream_OnStreamEvent);
                WriteStreamToRequest(_request);
            }
        }

        #endregion

        /// <summary>
        /// ContentLength is set from the buffer's length before the request stream is opened, since
        /// HttpWebRequest rejects a ContentLength change once that stream is open. With no buffer,
        /// the request gets no body and no ContentLength.
        /// </summary>
        private void WriteStreamToRequest(HttpWebRequest request)
        {
            if (_inputStream != null)
            {
                _inputStream.Position = 0;
                request.ContentLength = _inputStream.Length;
                Stream stream = request.GetRequestStream();
                _inputStream.WriteTo(stream);
                stream.Flush();
            }
        }

        /// <summary>
        /// Creates the new request from RequestUri rather than Address, so any redirect the old
        /// request followed does not change the target of the copy.
        /// </summary>
        private HttpWebRequest Clone()
        {
            HttpWebRequest newWebRequest = WebRequest.Create(_request.RequestUri) as HttpWebRequest;

            CopyWebRequestProperties(_request, newWebRequest);
            CopyHttpWebRequestProperties(_request, newWebRequest);
            CopyHttpWebRequestHeaders(_request, newWebRequest);
            // This must stay last: opening the new request's stream fixes its headers and
            // properties, and later assignments would throw InvalidOperationException.
            WriteStreamToRequest(newWebRequest);

            return newWebRequest;
        }

        /// <summary>
        /// Copies the members declared on WebRequest; CopyHttpWebRequestProperties then sets
        /// ContentType and Timeout again with the same values.
        /// </summary>
        private void CopyWebRequestProperties(WebRequest originalWebRequest, WebRequest newWebRequest)
        {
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
            newHttpWebRequest.ClientCertificates = originalHttpWebRequest.ClientCertificates;
            newHttpWebRequest.SendChunked = originalHttpWebRequest.SendChunked;
            newHttpWebRequest.TransferEncoding = originalHttpWebRequest.TransferEncoding;
            newHttpWebRequest.ContentType = originalHttpWebRequest.ContentType;
            newHttpWebRequest.ContinueDelegate = originalHttpWebRequest.ContinueDelegate;
            newHttpWebRequest.CookieContainer = originalHttpWebRequest.CookieContainer;

            if (_hasSetIfModifiedSince)
            {
                newHttpWebRequest.IfModifiedSince = originalHttpWebRequest.IfModifiedSince;
            }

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

        private void CopyHttpWebRequestHeaders(HttpWebRequest originalHttpWebRequest, HttpWebRequest newHttpWebRequest)
        {
            // These are the headers that HttpWebRequest manages itself or exposes as properties.
            // Copying them through the indexer would throw an ArgumentException. Accept, Referer
            // and others already come across in CopyHttpWebRequestProperties, Range is carried over
            // through AddRange, while Expect and Connection are not carried over at all.
            List<string> headersExcludedFromCopy = new List<string>()
            {
                "accept",
                "connection",
                "content-length",
                "content-type",
                "date",
                "expect",
                "host",
                "if-modified-since",
                "range",
                "referer",
                "transfer-encoding",
                "user-agent",
                "proxy-connection"
            };

            // Keys are lowered with the invariant culture, so "Accept" and "ACCEPT" are both
            // skipped; each remaining header is copied under its original key.
            foreach (string key in originalHttpWebRequest.Headers.AllKeys)
            {
                if (!headersExcludedFromCopy.Contains(key.ToLower(CultureInfo.InvariantCulture)))
                {
                    newHttpWebRequest.Headers[key] = originalHttpWebRequest.Headers[key];
                }
            }

            // Range sits in the exclusion list above and is rebuilt here through AddRange instead.
            CopyRangeHeader(originalHttpWebRequest, newHttpWebRequest);
        }

        /// <summary>
        /// Parses a header of the form unit=spec,spec and replays each spec with AddRange. For
        /// example "bytes=0-99,-500,1000-" becomes AddRange("bytes",0,99), AddRange("bytes",-500)
        /// for the last 500 bytes, and AddRange("bytes",1000) for byte 1000 onward.
        /// </summary>
        private void CopyRangeHeader(HttpWebRequest originalHttpWebRequest, HttpWebRequest newHttpWebRequest)
        {
            string range = originalHttpWebRequest.Headers["Range"];
            // No header, or one with no '=', means there is no range to copy.
            if (string.IsNullOrEmpty(range) || range.IndexOf('=') < 0)
            {
                return;
            }

            int equals = range.IndexOf('=');
            string unit = range.Substring(0, equals).Trim();
            foreach (string spec in range.Substring(equals + 1).Split(','))
            {
                // A spec without '-' leaves a single element, so reading bounds[1] throws
                // IndexOutOfRangeException, and non-numeric bounds make long.Parse throw
                // FormatException.
                string[] bounds = spec.Trim().Split('-');
                if (bounds[0].Length == 0)
                {
                    // An empty first bound is a suffix range; a negative argument tells AddRange
                    // to count that many units back from the end.
                    newHttpWebRequest.AddRange(unit, -long.Parse(bounds[1], CultureInfo.InvariantCulture));
                }
                else if (bounds[1].Length == 0)
                {
                    // An empty second bound is an open-ended range that runs from the start offset
                    // to the end.
                    newHttpWebRequest.AddRange(unit, long.Parse(bounds[0], CultureInfo.InvariantCulture));
                }
                else
                {
                    newHttpWebRequest.AddRange(unit, long.Parse(bounds[0], CultureInfo.InvariantCulture), long.Parse(bounds[1], CultureInfo.InvariantCulture));
                }
            }
        }

        #endregion
    }
}

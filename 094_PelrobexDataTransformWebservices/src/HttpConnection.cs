/*
 * Builds HTTP requests from a web-behaviour record and sends them through a chain of handlers
 * built from pluggable factories. Each public Get or Write overload either looks the behaviour up
 * by id through the mediator or takes it directly. It then joins the behaviour's base URL to the
 * given path and applies the verb, user agent, content and accept types, and the behaviour's and
 * caller's headers. It optionally writes a body and hands the request to the handler chain. The
 * chain is rebuilt from the shared factory set on every call, and disposing the connection
 * disposes every factory that is disposable, so the factories' lifetime ends with this object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using MediatR;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Net;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Repository.WebBehaviours;
using Pelrobex.Data.Repository;

namespace Pelrobex.Data.Transform.Webservices
{
    public class HttpConnection :
	IDisposable
	{
		#region Constants

		private const string HDR_USER_AGENT = "User-Agent";

		#endregion

		#region Instance Fields

		private readonly ITransformAuditController _auditController;

		/// <summary>
		/// Used only to fetch a web behaviour by id, synchronously, in GetWebserviceBehaviour.
		/// </summary>
		private readonly IMediator _mediator;

		/// <summary>
		/// Supplies the request-handler factories; read on every request to build the handler chain
		/// and again on Dispose to release the factories.
		/// </summary>
		private readonly HandlerFactoryFactory _handlerFactoryFactory;

		#endregion

		//*************************************************************************
		//
		// C O N S T R U C T O R S
		//
		//*************************************************************************

		#region Constructors

		public HttpConnection(ITransformAuditController auditController, IMediator mediator, HandlerFactoryFactory handlerFactoryFactory)
		{
			_auditController = auditController;
			_mediator = mediator;
			_handlerFactoryFactory = handlerFactoryFactory;
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Builds and configures a string request without executing it, so the caller sends it
		/// later; the body encoding is fixed to UTF-8 by its web name, and content and accept types
		/// default to JSON. No handler chain is involved here.
		/// </summary>
		public static ResettableStringHttpRequest CreateHttpRequest(string url, WebBehaviourDto webserviceBehaviour,
		    HttpVerb method, string contentType = "application/json",
		    string acceptType = "application/json", Dictionary<string, string> requestHeaders = null)
		{
			    var request = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url),
		        Encoding.UTF8.WebName);
			SetRequestHeaders(request, webserviceBehaviour, method, contentType, acceptType, requestHeaders);
			return request;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Byte GET
		/// </summary>
		/// <param name="url"></param>
		/// <param name="webserviceBehaviour"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<byte[]> Get(string url, WebBehaviourDto webserviceBehaviour,
			Dictionary<string, string> requestHeaders, string transformId)
		{
			// No content or accept type is passed, so SetRequestHeaders leaves both unset and
			// applies only the verb, user agent and header dictionaries.
			var request = new ResettableByteHttpRequest(PrependBaseUrl(webserviceBehaviour, url));
			SetRequestHeaders(request, webserviceBehaviour, HttpVerb.eGet, null, null, requestHeaders);
			return ExecuteRequest(request, webserviceBehaviour, transformId);
		}

		/// <summary>
		/// Byte GET
		/// </summary>
		/// <param name="url"></param>
		/// <param name="behaviourId"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<byte[]> Get(string url, string behaviourId,
		    Dictionary<string, string> requestHeaders, string transformId)
		{
		    // A null or empty id yields a null behaviour, which means no base URL, no behaviour
		    // headers, and factories asked for a handler with null.
		    WebBehaviourDto webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
		    return Get(url, webserviceBehaviour, requestHeaders, transformId);
		}


		/// <summary>
		/// String GET without content and accecpt-types
		/// </summary>
		/// <param name="url"></param>
		/// <param name="behaviourId"></param>
		/// <param name="encodingMethod"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<string> Get(string url, string behaviourId,
			string encodingMethod, Dictionary<string, string> requestHeaders, string transformId)
		{
			return Get(url, GetWebserviceBehaviour(behaviourId), encodingMethod, requestHeaders, transformId);
		}

		/// <summary>
		/// String GET without content and accecpt-types
		/// </summary>
		/// <param name="url"></param>
		/// <param name="webserviceBehaviour"></param>
		/// <param name="encodingMethod"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<string> Get(string url, WebBehaviourDto webserviceBehaviour, string encodingMethod,
			Dictionary<string, string> requestHeaders, string transformId)
		{
			// Empty strings make SetRequestHeaders skip both Content-Type and Accept.
			return Get(url, webserviceBehaviour, encodingMethod, String.Empty, String.Empty, requestHeaders, transformId);
		}

		/// <summary>
		/// String GET with content and accecpt-types
		/// </summary>
		/// <param name="url"></param>
		/// <param name="behaviourId"></param>
		/// <param name="encodingMethod"></param>
		/// <param name="contentType"></param>
		/// <param name="acceptType"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<string> Get(string url, string behaviourId,
			string encodingMethod, string contentType, string acceptType,
			Dictionary<string, string> requestHeaders, string transformId)
		{
			return Get(url, GetWebserviceBehaviour(behaviourId), encodingMethod, contentType, acceptType, requestHeaders,
				transformId);
		}

		/// <summary>
		/// String GET with content and accecpt-types
		/// </summary>
		/// <param name="url"></param>
		/// <param name="webserviceBehaviour"></param>
		/// <param name="encodingMethod"></param>
		/// <param name="contentType"></param>
		/// <param name="acceptType"></param>
		/// <param name="requestHeaders"></param>
		/// <returns></returns>
		public IResponse<string> Get(string url, WebBehaviourDto webserviceBehaviour,
			string encodingMethod, string contentType, string acceptType,
			Dictionary<string, string> requestHeaders, string transformId)
		{
			// The returned encoding is discarded; the call is made so that an unknown or null
			// encoding name throws here, before any request object is created.
			Encoding.GetEncoding(encodingMethod);
			var request = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encodingMethod);
			SetRequestHeaders(request, webserviceBehaviour, HttpVerb.eGet, contentType, acceptType, requestHeaders);
			return ExecuteRequest(request, webserviceBehaviour, transformId);

		}
		#endregion

		#region Public Write Methods

		public IResponse<string> Write(string url, string behaviourId,
		    HttpVerb method, string data, string encodingMethod,
		    string contentType, string acceptType, Dictionary<string, string> requestHeaders, string transformId)
		{
		    WebBehaviourDto webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
            return Write(url, webserviceBehaviour, method, data, encodingMethod, contentType, acceptType, requestHeaders, transformId);
		}

		public IResponse<string> Write(string url, WebBehaviourDto webserviceBehaviour,
			HttpVerb method, string data, string encodingMethod,
			string contentType, string acceptType, Dictionary<string, string> requestHeaders, string transformId)
		{
			Encoding.GetEncoding(encodingMethod);
			var request = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encodingMethod);
			SetRequestHeaders(request, webserviceBehaviour, method, contentType, acceptType, requestHeaders);
			// The body is written after the headers are set and before the request runs, so
			// ExecuteRequest receives a request already carrying its content.
			request.WriteContentToRequest(data);
			return ExecuteRequest(request, webserviceBehaviour, transformId);
		}

		public IResponse<byte[]> WriteByteReturn(string url, WebBehaviourDto webserviceBehaviour,
			HttpVerb method, string data, string encodingMethod,
			string contentType, string acceptType, Dictionary<string, string> requestHeaders, string transformId)
		{
			Encoding.GetEncoding(encodingMethod);
			// Same steps as the string Write, except this request type sends string content but
			// returns the response as raw bytes.
			var request = new ResettableStringRequestByteReturnHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encodingMethod);
			SetRequestHeaders(request, webserviceBehaviour, method, contentType, acceptType, requestHeaders);
			request.WriteContentToRequest(data);
			return ExecuteRequest(request, webserviceBehaviour, transformId);
		}

		public IResponse<byte[]> Write(string url, string behaviourId, HttpVerb method,
			byte[] data, Dictionary<string, string> requestHeaders, string transformId)
		{
			WebBehaviourDto webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
			return Write(url, webserviceBehaviour, method, data, requestHeaders, transformId);
		}


		public IResponse<byte[]> Write(string url, WebBehaviourDto wsBehaviour,
			HttpVerb method, byte[] data, Dictionary<string, string> requestHeaders, string transformId)
		{
			// No content or accept type is set by this method, so for byte bodies Content-Type can
			// only come from the behaviour or request header dictionaries.
			var request = new ResettableByteHttpRequest(PrependBaseUrl(wsBehaviour, url));
			SetRequestHeaders(request, wsBehaviour, method, null, null, requestHeaders);
			request.WriteContentToRequest(data);
			return ExecuteRequest(request, wsBehaviour, transformId);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Applies settings in a fixed order: verb, user agent, content type with Accept, explicit
		/// Accept, behaviour headers, then per-request headers. A verb missing from _httpVerbMap
		/// throws KeyNotFoundException. Accept falls back to the content type: contentType
		/// application/json with an empty acceptType gives Accept application/json, while an empty
		/// contentType with acceptType text/xml sets only Accept text/xml.
		/// </summary>
		private static void SetRequestHeaders<R, W>(ResettableHttpRequest<R, W> request, WebBehaviourDto wsBehaviour, HttpVerb method,
			string contentType, string acceptType, Dictionary<string, string> requestHeaders)
		{
			request.Method = _httpVerbMap[method];
			// When _userAgent is empty, the IE9 user-agent string from GlobalResources is sent.
			request.UserAgent = String.IsNullOrEmpty(_userAgent) ? GlobalResources.HTTP_HEADER_USER_AGENT_IE9 : _userAgent;
			if (!String.IsNullOrEmpty(contentType))
			{
				request.ContentType = contentType;
				request.Accept = String.IsNullOrEmpty(acceptType) ? contentType : acceptType;
			}

			// Covers the case where no content type was given but an accept type was, which the
			// block above skips.
			if (!String.IsNullOrEmpty(acceptType))
			{
				request.Accept = acceptType;
			}

			// Behaviour headers are applied before per-request headers, so the caller's dictionary
			// is applied last for any name present in both.
			if (wsBehaviour?.Headers != null)
			{
				foreach (string hdrName in wsBehaviour.Headers.Keys)
				{
					request.SetHeader(hdrName, wsBehaviour.Headers[hdrName]);
				}
			}

			if (requestHeaders != null)
			{
				foreach (string hdrName in requestHeaders.Keys)
				{
					request.SetHeader(hdrName, requestHeaders[hdrName]);
				}
			}
		}

		/// <summary>
		/// Returns path unchanged when there is no behaviour or no base URL; otherwise
		/// UriUtility.ConditionalURLBuild decides how the two are combined.
		/// </summary>
		private static string PrependBaseUrl(WebBehaviourDto wsBehaviour, string path)
		{
			if (wsBehaviour == null || string.IsNullOrEmpty(wsBehaviour.BaseUrl))
			{
				return path;
			}

			return UriUtility.ConditionalURLBuild(wsBehaviour.BaseUrl, path);
		}

		/// <summary>
		/// Blocks the calling thread on the mediator's async GetByIdWebBehaviourRequest, asking for
		/// the behaviour's headers too, since SetRequestHeaders copies them onto each request. A
		/// null or empty id short-circuits to null without a lookup.
		/// </summary>
		private WebBehaviourDto GetWebserviceBehaviour(string id)
		{
		    if (String.IsNullOrEmpty(id))
		    {
		        return null;
		    }

            return AsyncHelpers.RunSync(async () => await _mediator.Send(new GetByIdWebBehaviourRequest(id, GetWebBehaviourOptions.IncludeHeaders)));
		}

		/// <summary>
		/// The result type W passes straight through from the handler chain, so byte and string
		/// requests share this path.
		/// </summary>
		private IResponse<W> ExecuteRequest<R, W>(ResettableHttpRequest<R, W> request, WebBehaviourDto webserviceBehaviour, string transformId)
		{
			return GetRequestHandler(webserviceBehaviour).OnRequest(request, transformId);
		}

		/// <summary>
		/// Links handlers in factory order, each new one pointing to the previous as its
		/// NextHandler, so the last factory to yield a handler heads the chain. For factories A, B
		/// and C returning a, null and c, c.NextHandler becomes a and c is returned. Factories
		/// returning null are skipped; if every factory does, null is returned.
		/// </summary>
		private IHttpExecuteHandler GetRequestHandler(WebBehaviourDto wsBehaviour)
		{
            IHttpExecuteHandler handler = null;
            foreach (IRequestHandlerFactory factory in _handlerFactoryFactory.Factories)
            {
                IHttpExecuteHandler all = factory.GetHandler(wsBehaviour);
                if (all != null)
                {
                    if(handler != null)
                    {
                        all.NextHandler = handler;
                    }
                    handler = all;
                }
            }

            return handler;
		}


        #endregion

        #region IDispose

        /// <summary>
        /// Suppressing finalization after managed disposal means the finalizer's Dispose(false)
        /// does not run later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path releases factories; the finalizer passes false, so nothing is done
        /// from it. Factories that are not IDisposable are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var factory in _handlerFactoryFactory.Factories)
                {
                    (factory as IDisposable)?.Dispose();
                }
            }
        }

        ~HttpConnection()
        {
            Dispose(false);
        }
        #endregion

        #region Static Fields

        /// <summary>
        /// Maps each HttpVerb member used here to its method token; MERGE is included alongside the
        /// standard verbs.
        /// </summary>
        private static readonly Dictionary<HttpVerb, string> _httpVerbMap = new Dictionary<HttpVerb, string>()
        {
            { HttpVerb.eGet, "GET" },
            { HttpVerb.ePost, "POST" },
            { HttpVerb.ePut, "PUT" },
            { HttpVerb.eMerge, "MERGE" },
            { HttpVerb.ePatch, "PATCH" },
            { HttpVerb.eDelete, "DELETE"}
        };

        /// <summary>
        /// Static, so any value here would apply to every HttpConnection instance.
        /// </summary>
        private static string _userAgent = String.Empty;

        #endregion

        #region Static Properties
        /// <summary>
        /// All known header names
        /// </summary>
        public static List<string> KnownHeaders { get; } = new List<string>()
            {
                "Accept",
                "Accept-Charset",
                "Accept-Language",
                "Authorization",
                "Cache-Control",
                "Connection",
                "Content-Type",
                "Cookie",
                "Date",
                "Expect",
                "From",
                "Host",
                "If-Match",
                "If-Modified-Since",
                "If-None-Match",
                "If-Range",
                "If-Unmodified-Since",
                "Max-Forwards",
                "Pragma",
                "Proxy-Authorisation",
                "Range",
                "Referrer",
                "TE",
                "Upgrade",
                "User-Agent",
                "Via",
                "Warning"
            };
        #endregion
    }
}

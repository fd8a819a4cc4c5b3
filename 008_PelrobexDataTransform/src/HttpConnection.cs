using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Pelrobex.Data.Transform.Webservice;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.OM;

namespace Pelrobex.Data.Transform
{
  /// <summary>
  /// Static helpers that build a request, prefix the behaviour's base URL, apply headers and run
  /// the request through a handler chain built from that behaviour.
  /// </summary>
  public class HttpConnection
  {
    /// <summary>
    /// Order matters. GetRequestHandler points each handler at the one built before it, so the
    /// handler from the last factory gets the request first and passes it toward the handler from
    /// the first factory. A factory that returns null is left out of the chain.
    /// </summary>
    static List<IRequestHandlerFactory> _handlerFactories = new List<IRequestHandlerFactory>()
    {
      new ConcreteHandlerFactory(), 
      new ErrorHandlerFactory(),
      new TraceHandlerFactory(),
      new ThrottleFactory(),
      new AuthorisationFactory()
    };
    const string HDR_USER_AGENT = "User-Agent";
    /// <summary>
    /// Only these verbs are mapped. Any other HttpVerb makes the indexer in SetRequestHeaders throw
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<HttpVerb, string> _httpVerbMap = new Dictionary<HttpVerb, String>()
    {
      {HttpVerb.eGet, "GET"},
      {HttpVerb.ePost, "POST"},
      {HttpVerb.ePut, "PUT"},
      {HttpVerb.eMerge, "MERGE"},
      {HttpVerb.ePatch, "PATCH"},
    };
    /// <summary>
    /// While this is empty, SetRequestHeaders falls back to
    /// GlobalResources.HTTP_HEADER_USER_AGENT_IE9.
    /// </summary>
    static string _userAgent = string.Empty;
    public static List<string> KnownHeaders { get; } = new List<string>()
    {
      "Accept","Accept-Charset","Accept-Language","Authorization","Cache-Control","Connection",
      "Content-Type","Cookie","Date","Expect","From","Host","If-Match","If-Modified-Since",
      "If-None-Match","If-Range","If-Unmodified-Since","Max-Forwards","Pragma","Proxy-Authorisation",
      "Range","Referrer","TE","Upgrade",HDR_USER_AGENT,"Via","Warning"
    };

    /// <summary>
    /// Builds a UTF-8 string request with headers set and returns it without sending it; the caller
    /// runs it.
    /// </summary>
    public static ResettableStringHttpRequest OpenHttpWebRequest(string url, WebserviceBehaviour webserviceBehaviour, HttpVerb method)
    {
      var req = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encoding: Encoding.UTF8.WebName);
      SetRequestHeaders(req, method, null, null, null);
      return req;
    }

    /// <summary>
    /// Raw byte GET. No Content-Type or Accept is set here, so only requestHeaders can supply them.
    /// </summary>
    public static IResponse<byte[]> Get(string url, WebserviceBehaviour webserviceBehaviour, Dictionary<string, string> requestHeaders)
    {
      var req = new ResettableByteHttpRequest(PrependBaseUrl(webserviceBehaviour, url));
      SetRequestHeaders(req, HttpVerb.eGet, null, null, requestHeaders);
      return ExecuteRequest<byte[], byte[]>(req, webserviceBehaviour);
    }

    /// <summary>
    /// Get - convenience method
    /// </summary>
    /// <param name="url">The url endpoint for the source</param>
    /// <param name="behaviourId">The webservice behaviour id (used for the queue/throttle)</param>
    /// <param name="requestHeaders">The http request headers</param>
    /// <returns>The retrieved response as raw bytes</returns>
    public static IResponse<byte[]> Get(string url, string behaviourId, Dictionary<String, string> requestHeaders)
    {
      // A null or empty id gives a null behaviour. The URL is then used as given, and every
      // factory receives null.
      var webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
      return Get(url, webserviceBehaviour, requestHeaders);
    }

    /// <summary>
    /// Get - convenience method
    /// </summary>
    /// <param name="url">The url endpoint for the source</param>
    /// <param name="behaviourId">The webservice behaviour id (used for the queue/throttle)</param>
    /// <param name="encodingMethod">The encoding method 'ascii', 'utf-8', 'utf-16', 'utf-32', etc.</param>
    /// <param name="requestHeaders">The http request headers</param>
    /// <returns>An object representing the response - including the http response and response stream</returns>
    public static IResponse<string> Get(string url, string behaviourId, string encodingMethod, Dictionary<String, string> requestHeaders)
    {
      return Get(url, GetWebserviceBehaviour(behaviourId), encodingMethod, requestHeaders);
    }

    /// <summary>
    /// Get
    /// </summary>
    /// <param name="url">The url endpoint for the source</param>
    /// <param name="webserviceBehaviour">The webservice behaviour (used for the queue/throttle)</param>
    /// <param name="encodingMethod">The encoding method 'ascii', 'utf-8', 'utf-16', 'utf-32', etc.</param>
    /// <param name="requestHeaders">The http request headers</param>
    /// <returns>An object representing the response - including the http response and response stream</returns>
    public static IResponse<string> Get(string url, WebserviceBehaviour webserviceBehaviour, string encodingMethod, Dictionary<String, string> requestHeaders)
    {
      return Get(url, webserviceBehaviour, encodingMethod, string.Empty, string.Empty, requestHeaders);
    }

    /// <summary>
    /// Get
    /// </summary>
    /// <param name="url">The url endpoint for the source</param>
    /// <param name="behaviourId">The webservice behaviour id (used for the queue/throttle)</param>
    /// <param name="encodingMethod">The encoding method 'ascii', 'utf-8', 'utf-16', 'utf-32', etc.</param>
    /// <param name="contentType">The Content-Type header 'application/json', etc.</param>
    /// <param name="acceptType">The Accept header 'application/json', etc.</param>
    /// <param name="requestHeaders">The http request headers</param>
    /// <returns>An object representing the response - including the http response and response stream</returns>
    public static IResponse<string> Get(string url, string behaviourId, string encodingMethod, string contentType, string acceptType, Dictionary<String, string> requestHeaders)
    {
      return Get(url, GetWebserviceBehaviour(behaviourId), encodingMethod, contentType, acceptType, requestHeaders);
    }

    /// <summary>
    /// Get
    /// </summary>
    /// <param name="url">The url endpoint for the source</param>
    /// <param name="webserviceBehaviour">The webservice behaviour (used for the queue/throttle)</param>
    /// <param name="encodingMethod">The encoding method 'ascii', 'utf-8', 'utf-16', 'utf-32', etc.</param>
    /// <param name="contentType">The Content-Type header 'application/json', etc.</param>
    /// <param name="acceptType">The Accept header 'application/json', etc.</param>
    /// <param name="requestHeaders">The http request headers</param>
    /// <returns>An object representing the response - including the http response and response stream</returns>
    public static IResponse<string> Get(string url, WebserviceBehaviour webserviceBehaviour, string encodingMethod, string contentType, string acceptType, Dictionary<string, string> requestHeaders)
    {
      // GetEncoding throws for a null or unknown name, so a bad encodingMethod fails here, before
      // the request is built.
      var encoding = Encoding.GetEncoding(encodingMethod);
      var req = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encoding: encodingMethod);
      SetRequestHeaders(req, HttpVerb.eGet, contentType, acceptType, requestHeaders);
      return ExecuteRequest<string, string>(req, webserviceBehaviour);
    }

    public static IResponse<string> Write(string url, string behaviourId, HttpVerb method, string data, string encodingMethod, string contentType, string acceptType, Dictionary<string, string> requestHeaders)
    {
      var webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
      return Write(url, webserviceBehaviour, method, data, encodingMethod, contentType, acceptType, requestHeaders);
    }

    public static IResponse<string> Write(string url, WebserviceBehaviour webserviceBehaviour, HttpVerb method, string data, string encodingMethod, string contentType, string acceptType, Dictionary<string, string> requestHeaders)
    {
      var encoding = Encoding.GetEncoding(encodingMethod);
      var req = new ResettableStringHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encoding: encodingMethod);
      SetRequestHeaders(req, method, contentType, acceptType, requestHeaders);
      // The body is in place before the request enters the handler chain. Handlers can still add
      // headers, as basic authentication does.
      req.WriteContentToRequest(data);
      return ExecuteRequest<string, string>(req, webserviceBehaviour);
    }

    /// <summary>
    /// Same as the string Write, but the response comes back as raw bytes.
    /// </summary>
    public static IResponse<byte[]> WriteByteReturn(string url, WebserviceBehaviour webserviceBehaviour, HttpVerb method, string data, string encodingMethod, string contentType, string acceptType, Dictionary<string, string> requestHeaders)
    {
      var encoding = Encoding.GetEncoding(encodingMethod);
      var req = new ResettableStringRequestByteReturnHttpRequest(PrependBaseUrl(webserviceBehaviour, url), encoding: encodingMethod);
      SetRequestHeaders(req, method, contentType, acceptType, requestHeaders);
      req.WriteContentToRequest(data);
      return ExecuteRequest<string, byte[]>(req, webserviceBehaviour);
    }

    public static IResponse<byte[]> Write(string url, string behaviourId, HttpVerb method, byte[] data, Dictionary<string, string> requestHeaders)
    {
      var webserviceBehaviour = GetWebserviceBehaviour(behaviourId);
      return Write(url, webserviceBehaviour, method, data, requestHeaders);
    }

    /// <summary>
    /// Byte body with no Content-Type or Accept set here; requestHeaders must carry them if the
    /// endpoint needs them.
    /// </summary>
    public static IResponse<byte[]> Write(string url, WebserviceBehaviour wsBehaviour, HttpVerb method, byte[] data, Dictionary<string, string> requestHeaders)
    {
      var req = new ResettableByteHttpRequest(PrependBaseUrl(wsBehaviour, url));
      SetRequestHeaders(req, method, null, null, requestHeaders);
      req.WriteContentToRequest(data);
      return ExecuteRequest<byte[], byte[]>(req, wsBehaviour);
    }

    /// <summary>
    /// Precedence: an explicit acceptType wins. Otherwise Accept copies contentType. For example,
    /// contentType "application/json" with an empty acceptType gives Accept "application/json".
    /// Custom headers are applied last, after method, user agent and types.
    /// </summary>
    private static void SetRequestHeaders<R, W>(ResettableHttpRequest<R, W> request, HttpVerb method, string contentType, string acceptType, Dictionary<String, string> requestHeaders)
    {
      request.Method = _httpVerbMap[method];
      request.UserAgent = String.IsNullOrEmpty(_userAgent) ? GlobalResources.HTTP_HEADER_USER_AGENT_IE9 : _userAgent;
      if (! string.IsNullOrEmpty(contentType))
      {
        request.ContentType = contentType;
        request.Accept = String.IsNullOrEmpty(acceptType) ? contentType : acceptType; 
      }
      // Also sets Accept when no Content-Type was given.
      if (! string.IsNullOrEmpty(acceptType)) {request.Accept = acceptType;}
      if (requestHeaders != null) {
        foreach (var hdrKey in requestHeaders.Keys)
        {
          request.SetHeader(hdrKey, requestHeaders[hdrKey]);
        }
      }
    }

    /// <summary>
    /// A null behaviour or an empty BaseUrl leaves the path unchanged.
    /// </summary>
    private static string PrependBaseUrl(WebserviceBehaviour wsBehaviour, string path)
    {
      if (wsBehaviour == null || string.IsNullOrEmpty(wsBehaviour.BaseUrl)) return path;
      return UriUtility.ConditionalURLBuild(wsBehaviour.BaseUrl, path);
    }

    /// <summary>
    /// Empty id returns null rather than querying.
    /// </summary>
    private static WebserviceBehaviour GetWebserviceBehaviour(string id)
    {
      if (string.IsNullOrEmpty(id)) return null;
      return HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder, id, true);
    }

    private static IResponse<W> ExecuteRequest<R, W>(ResettableHttpRequest<R, W> request, WebserviceBehaviour webserviceBehaviour)
    {
      return GetRequestHandler(webserviceBehaviour).OnRequest(request);
    }

    /// <summary>
    /// A new chain is built for every request. The returned head is the last non-null handler. If
    /// every factory returns null, the result is null.
    /// </summary>
    private static IHttpExecuteHandler GetRequestHandler(WebserviceBehaviour wsBehaviour)
    {
      IHttpExecuteHandler previousHandler = null;
      foreach(var factory in _handlerFactories)
      {
        var handler = factory.GetHandler(wsBehaviour);
        if (handler == null) continue;
        if (previousHandler != null)
        {
          // The first handler kept keeps whatever NextHandler its factory gave it.
          handler.NextHandler = previousHandler;
        }
        previousHandler = handler;
      }
      return previousHandler;
    }
  }
}

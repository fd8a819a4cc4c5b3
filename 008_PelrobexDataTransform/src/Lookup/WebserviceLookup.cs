/*
 * Performs lookups against configured web services and reads single values out of their JSON or
 * XML replies. WebserviceLookupFactory loads a lookup's settings by id through MediatR and keeps
 * one WebserviceLookup per id. Each Lookup overload substitutes values into the query URL, return
 * path and headers, taken either from positional strings or from a transaction. QueryWebservice
 * then fetches every page through the paging handler, parses each reply as JSON or XML, and can
 * cache the parsed pages. GetResult returns the first non-null value found across the pages.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;
using RDR = Pelrobex.Data.Repository;
using MediatR;
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using System.Linq;
using Pelrobex.JobDefinition;
using System.Xml;


namespace Pelrobex.Data.Transform.Lookup
{
    /// <summary>
    /// Raised when a reply cannot be parsed or a query path cannot be evaluated; the message
    /// includes the underlying error text.
    /// </summary>
    internal class WebserviceLookupException : Exception
    {
        public WebserviceLookupException(string message) : base(message) { }

        public WebserviceLookupException(string message, Exception inner) : base(message, inner) { }

        protected WebserviceLookupException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
    /// <summary>
    /// Holds one parsed JSON reply; Initialise must run before GetResult.
    /// </summary>
    internal class JSONResult : IWebserviceResult
    {
        private JToken _resultToken;

        public void Initialise(string resultData)
        {
            try
            {
                _resultToken = JToken.Parse(resultData);
            }
            catch (Exception ex)
            {
                throw new WebserviceLookupException(string.Format(TransformRsrc.WS_LOOKUP_COULD_NOT_PARSE, 
                        HttpContentType.eJSON.ConvertToString(), Environment.NewLine, ex.Message));
            }
        }

        public object GetResult(string queryPath)
        {
            try
            {
                // A reply that parsed to a scalar value is not a JContainer, so GetToken receives
                // null here.
                var selectedToken = JSONParser.GetToken(_resultToken as JContainer, queryPath);

                // Only a JProperty match yields a value. Any other token kind, or no match, falls
                // through to null.
                if (selectedToken != null && selectedToken is JProperty)
                {
                    return JSONHelper.ValueFromProperty(selectedToken as JProperty, true);
                }
            }
            catch (Exception ex)
            {
                throw new WebserviceLookupException(string.Format(TransformRsrc.WS_LOOKUP_INVALID_QUERY_PATH, queryPath,
                                                            Environment.NewLine, ex.Message));
            }

            return null;
        }
    }

    internal class LookupResultException : Exception
    {
        public LookupResultException(string message) : base(message) { }

        public LookupResultException(string message, Exception inner) : base(message, inner) { }

        protected LookupResultException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    public class WebserviceLookup : IWebserviceLookup
    {
        private readonly HttpConnection _httpConnection;
        private readonly WebserviceLookupDto _webserviceLookupDto;

        /// <summary>
        /// Each entry holds every parsed page of one request, keyed by behaviour id, transformed
        /// URL and headers.
        /// </summary>
        private Dictionary<string, List<IWebserviceResult>> _resultCache = new Dictionary<string, List<IWebserviceResult>>();
        private IPagingHandler _pagingHandler;

        public WebserviceLookup(HttpConnection httpConnection, WebserviceLookupDto webserviceLookupDto)
        {
            _httpConnection = httpConnection;
            _webserviceLookupDto = webserviceLookupDto;
        }

        /// <summary>
        /// Counts lookups answered from _resultCache without an HTTP request.
        /// </summary>
        public int CacheHits { private set; get; } = 0;

        public object Lookup(List<string> whereVals, bool mustReturn, string returnPath, string transformId)
            => Lookup(whereVals, returnPath, transformId);

        public object Lookup(List<string> whereVals, string returnPath, string transformId)
        {
            // to Replacement
            List<TransformTaskFieldReplacement> replArray = new List<TransformTaskFieldReplacement>();
            // Each where value becomes a custom replacement with a 1-based field id, so
            // whereVals[0] fills field "1", whereVals[1] fills field "2", and so on.
            for (int i = 0; i < whereVals.Count; i++)
            {
                replArray.Add(new TransformTaskFieldReplacement
                {
                    IsCustomReplacement = true,
                    FieldId = (i + 1).ToString(),
                    Value = whereVals[i]
                });
            }

            // transform URL
            string queryUrl = TransformTaskListGenerator.TransformString(_webserviceLookupDto.QueryUrl, null, replArray);
            // A null or empty return path falls back to the configured one, and the replacements
            // are then applied to it.
            returnPath = string.IsNullOrEmpty(returnPath) ? _webserviceLookupDto.ReturnPath : returnPath;
            returnPath = TransformTaskListGenerator.TransformString(returnPath, null, replArray);

            // transpose headers
            Dictionary<string, string> transposedHeaders =
                HttpHeaderTransposer.Transpose(_webserviceLookupDto.WebBehaviour?.Headers, _webserviceLookupDto.Headers,
                    replArray);

            return QueryWebservice(queryUrl, returnPath, transposedHeaders, transformId);
        }

        public object Lookup(Transaction transaction, string returnPath)
        {
            // transform URL
            string queryUrl = transaction != null
                ? TransformTaskListGenerator.TransformString(_webserviceLookupDto.QueryUrl, transaction)
                : _webserviceLookupDto.QueryUrl;


            returnPath = string.IsNullOrEmpty(returnPath) ? _webserviceLookupDto.ReturnPath : returnPath;
            // Without a transaction, the return path and the URL above are used as configured,
            // with no substitution.
            returnPath = transaction != null
                ? TransformTaskListGenerator.TransformString(returnPath, transaction) : returnPath;

            // transpose headers
            Dictionary<string, string> transposedHeaders =
                HttpHeaderTransposer.Transpose(_webserviceLookupDto.WebBehaviour?.Headers, _webserviceLookupDto.Headers,
                    transaction);

            // Without a transaction, no transform id is passed on to the HTTP call.
            string transformId= transaction != null?transaction.Definition.TransformDefinition.TransformId:null;

            return QueryWebservice(queryUrl, returnPath, transposedHeaders, transformId);
        }

        private object QueryWebservice(string url, string returnPath,
            Dictionary<string, string> transposedHeaders, string transformId)
        {
            List<IWebserviceResult> lookupResults;
            // Stays null when caching is off, and is only read when caching is on.
            string cacheKey = null;

            // check cache
            if (_webserviceLookupDto.CacheLookup)
            {
                // The cache key is the behaviour id plus the fully transformed URL, so the same
                // URL under a different behaviour is cached separately. The transposed headers are
                // also part of the key.
                string headerKey = transposedHeaders == null
                    ? string.Empty
                    : string.Join("\n", transposedHeaders.OrderBy(h => h.Key, StringComparer.Ordinal)
                        .Select(h => $"{h.Key}:{h.Value}"));
                // Headers are sorted ordinally, so the same set gives the same key in any order.
                // For example, behaviour id B, URL u and header Accept=x give "B-u\nAccept:x".
                // With no behaviour, the key starts with "-".
                cacheKey = $"{_webserviceLookupDto.WebBehaviour?.BehaviourId}-{url}\n{headerKey}";

                if (_resultCache.TryGetValue(cacheKey, out lookupResults))
                {
                    CacheHits++;
                    // A hit runs this call's return path over the cached pages, so different
                    // return paths share one cached request.
                    return GetResult(lookupResults, returnPath);
                }
            }

            // build webservice request
            string contentType = _webserviceLookupDto.ContentType.ConvertToString();
            // The paging handler gets url, requestBody and isComplete by ref and may change them
            // between pages. Because the loop is do-while, at least one request is always made.
            string requestBody = string.Empty;
            bool isComplete = true;

            // The delegate ignores the body argument and always issues a GET through the shared
            // HttpConnection. It uses UTF-8 and passes the configured content type twice.
            PageRequestHandler<string> pageHandler =
                (uri, body, headers) =>
                    _httpConnection.Get(uri, _webserviceLookupDto.WebBehaviour, System.Text.Encoding.UTF8.BodyName, contentType, contentType, headers, transformId);

            var pagingHandler = PagingFactory.Get(_webserviceLookupDto.WebBehaviour);

            lookupResults = new List<IWebserviceResult>();

            // exec webservice request
            do
            {
                // reply
                string reply = pagingHandler.PageRequest(ref url, ref requestBody, ref isComplete, transposedHeaders, pageHandler).Value;

                // Any content type other than JSON is parsed as XML.
                IWebserviceResult webserviceResult = _webserviceLookupDto.ContentType != HttpContentType.eJSON
                    ? (IWebserviceResult)new XmlResult()
                    : (IWebserviceResult)new JSONResult();

                // A parse failure throws WebserviceLookupException before the cache step, so
                // nothing is stored for this request.
                webserviceResult.Initialise(reply);

                lookupResults.Add(webserviceResult);

            } while (!isComplete);

            // cache result
            if (_webserviceLookupDto.CacheLookup)
            {
                // Cached pages live as long as this instance; nothing removes them.
                _resultCache.Add(cacheKey, lookupResults);
            }

            return GetResult(lookupResults, returnPath);
        }

        /// <summary>
        /// Asks each page in order and returns the first non-null value. If no page matches, it
        /// returns null.
        /// </summary>
        private object GetResult(List<IWebserviceResult> lookupResults, string returnPath)
        {
            object result = null;

            foreach (var lookupResult in lookupResults)
            {
                result = lookupResult.GetResult(returnPath);

                if (result!=null)
                {
                    return result;
                }
            }
            
            return result;
        }
    }

    /// <summary>
    /// Keeps one WebserviceLookup per lookup id for the factory's lifetime. The instance stored for
    /// an id keeps the HttpConnection from the Get call that created it; later calls' connections
    /// are not used.
    /// </summary>
    public class WebserviceLookupFactory
    {
        private readonly IMediator _mediator;

        private readonly ConcurrentDictionary<string, WebserviceLookup> _lookupInstanceCache = new ConcurrentDictionary<string, WebserviceLookup>();

        public WebserviceLookupFactory(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<WebserviceLookup> Get(string lookupId, HttpConnection httpConnection)
        {
            // Return instance if known.
            if (_lookupInstanceCache.TryGetValue(lookupId, out WebserviceLookup webserviceLookup))
            {
                return webserviceLookup;
            }

            // We don't have this lookup id, so get-or-add it.
            var getWebserviceLookupByIdRequest = new RDR.WebserviceLookup.GetWebserviceLookupByIdRequest(lookupId, options: RDR.WebserviceLookup.GetWebserviceLookupOptions.Behaviour);
            // Two callers that miss the cache at the same time both query. GetOrAdd then gives
            // both the same instance and drops the other one.
            WebserviceLookupDto webserviceLookupDto = await _mediator.Send(getWebserviceLookupByIdRequest);

            if (webserviceLookupDto == null)
            {
                throw new NoMatchingEntityException(string.Format(TransformRsrc.WS_LOOKUP_INVALID_ID, lookupId));
            }

            webserviceLookup = new WebserviceLookup(httpConnection, webserviceLookupDto);

            return _lookupInstanceCache.GetOrAdd(lookupId, webserviceLookup);
        }
    }

    /// <summary>
    /// Holds one parsed XML reply, with a namespace manager built from the document, for the path
    /// queries in GetResult.
    /// </summary>
    internal class XmlResult : IWebserviceResult
    {
        private XmlHelper _resultDocumentHelper;

        public void Initialise(string resultData)
        {
            // A null XmlResolver keeps LoadXml from fetching external resources such as DTDs.
            var xmlResultDocument = new XmlDocument { XmlResolver = null };

            try
            {
                xmlResultDocument.LoadXml(resultData);
            }
            catch (Exception ex)
            {
                throw new WebserviceLookupException(string.Format(TransformRsrc.WS_LOOKUP_COULD_NOT_PARSE,
                    HttpContentType.eXml.ConvertToString(), Environment.NewLine, ex.Message));
            }

            _resultDocumentHelper = new XmlHelper { XmlDocument = xmlResultDocument };
            var namespaceManager = new XmlNSManager(_resultDocumentHelper, true);
            _resultDocumentHelper.NamespaceManager = namespaceManager.XmlNamespaceManager;
        }

        public object GetResult(string queryPath)
        {
            try
            {
                var selectedNode = _resultDocumentHelper.GetNode(queryPath);

                // No matching node gives null, which lets GetResult move on to the next page.
                return selectedNode != null ? XmlHelper.GetNodeValue(selectedNode) : null;
            }
            catch (Exception ex)
            {
                throw new WebserviceLookupException(string.Format(TransformRsrc.WS_LOOKUP_INVALID_QUERY_PATH, queryPath,
                                                            Environment.NewLine, ex.Message));
            }
        }
    }
}

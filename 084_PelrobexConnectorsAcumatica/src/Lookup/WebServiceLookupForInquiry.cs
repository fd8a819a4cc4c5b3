using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Acumatica.Lookup
{
    /// <summary>
    /// Class for getting a scalar value from a web service.
    /// </summary>
    /// <remarks>
    /// This class caches results so that subsequent looks to the same URL do not need to perform
    /// a web query.
    /// </remarks>
    public class WebServiceLookupForInquiry : IWebServiceLookupForInquiry
    {

        private readonly Pelrobex.Data.Transform.Webservices.HttpConnection _httpConnection;
        private readonly WebserviceLookupDto _webserviceLookupDto;
        private IPagingHandler _pagingHandler;
        private Dictionary<string, List<IWebserviceResult>> _resultCache = new Dictionary<string, List<IWebserviceResult>>();

        public WebServiceLookupForInquiry(HttpConnection httpConnection, WebserviceLookupDto webserviceLookupDto)
        {
            _httpConnection = httpConnection;
            _webserviceLookupDto = webserviceLookupDto;
        }

        /// <value>Gets the number of cache hits for this instance.</value>
        public int CacheHits { get; private set; }

        /// <summary>
        /// Perform a web service lookup using the URL, return path and HTTP headers specified
        /// for this instance.
        /// </summary>
        /// <param name="transaction">If the <paramref name="transaction"/> is specified then its values are used to transform the URL and return path.</param>
        /// <returns>If a value is found at the nominated return path, that value; otherwise <see langword="null" />.</returns>
        public object Lookup(Transaction transaction, string returnPath, string filterData, string expand)
        {
            var queryUrl = transaction != null
                ? TransformTaskListGenerator.TransformString(_webserviceLookupDto.QueryUrl, transaction)
                : _webserviceLookupDto.QueryUrl;
            returnPath = String.IsNullOrEmpty(returnPath) ? _webserviceLookupDto.ReturnPath : returnPath;
            returnPath = transaction != null ? TransformTaskListGenerator.TransformString(returnPath, transaction) : returnPath;

            var transposedHeaders = HttpHeaderTransposer.Transpose(_webserviceLookupDto.WebBehaviour?.Headers, _webserviceLookupDto.Headers, transaction);
            return QueryWebservice(queryUrl, returnPath, transposedHeaders, filterData, expand);
        }

        /// <summary>
        /// Performs a query to the web service, or, if it is configured to do so, fetches a cached result for the
        /// same URL. The returned object is extracted from the service result by way of the <paramref name="returnPath"/>.
        /// </summary>
        /// <remarks>
        /// The query may be a call to a paged service in which case all pages of the result will be retrieved and
        /// combined before returning a value.
        /// </remarks>
        /// <param name="url">The URL used to query the service.</param>
        /// <param name="returnPath">An XPath or JSON dot-path to the value in the result.</param>
        /// <param name="transposedHeaders">The set of header names and values to use in the HTTP query.</param>
        /// <returns>The value in the service response at the specified <paramref name="returnPath"/>.</returns>
        private object QueryWebservice(string url, string returnPath, Dictionary<string, string> transposedHeaders, string data, string expand)
        {
            List<IWebserviceResult> results = null;
            String cachePrefix = null;
            if (_webserviceLookupDto.CacheLookup)
            {
                // The cache key combines the behaviour id, the URL, the filter body and the expand name,
                // so the same URL under different behaviours, filters or expands is cached separately.
                cachePrefix = _webserviceLookupDto.WebBehaviour?.BehaviourId + "-" + url + "-" + data + "-" + expand;
                // A cached hit skips the HTTP request entirely and counts toward CacheHits.
                if (_resultCache.TryGetValue(cachePrefix, out results))
                {
                    ++CacheHits;
                    return GetResult(results, returnPath);
                }
            }

            var contentType = ResourceEnumConverter.ConvertToString(_webserviceLookupDto.ContentType);
            var paging = string.Empty;
            var firstPass = true;

            // Every page is sent as a POST with the same filter body, and the content type is used
            // for both the request and the accepted response.
            PageRequestHandler<string> pageRequestHandler = (string uri, string requestBody, Dictionary<string, string> headers) =>
            {
                return _httpConnection.Write(uri, _webserviceLookupDto.WebBehaviour, Pelrobex.Resources.HttpVerb.ePost,
                   data,
                   System.Text.Encoding.UTF8.BodyName,
                   contentType,
                   contentType,
                   headers,
                   string.Empty);
            };

            // The paging handler is created once per instance and reused for later lookups.
            _pagingHandler = _pagingHandler ?? PagingFactory.Get(_webserviceLookupDto.WebBehaviour);

            results = new List<IWebserviceResult>();

            do
            {
                // PageRequest updates url, paging and firstPass by reference. The loop keeps
                // fetching pages until firstPass becomes true again.
                var pageResponse = _pagingHandler.PageRequest(ref url, ref paging, ref firstPass, transposedHeaders, pageRequestHandler);

                var result = pageResponse.Value;
                var res = JObject.Parse(result);
                JEnumerable<JToken> children = res.Children();
                var jstr = "";
                // Only the second-level array or object whose JSON path equals the expand name is
                // kept. If none matches, an empty string is passed on, which then fails to parse.
                foreach (var item in children.Children())
                {
                    if (item.Type == JTokenType.Array || item.Type == JTokenType.Object)
                    {
                        if (item.Path == expand)
                        {
                            jstr = item.ToString();
                            break;
                        }
                    }
                }

                // The page text is always parsed as JSON above, but it is wrapped as XML when the
                // content type is not JSON.
                IWebserviceResult lookupResult = _webserviceLookupDto.ContentType == HttpContentType.eJSON ? new JSONResult() : new XmlResult();
                lookupResult.Initialise(jstr);
                results.Add(lookupResult);

            } while (!firstPass);


            if (_webserviceLookupDto.CacheLookup)
            {
                // The whole page list is cached only after every page has been fetched
                // successfully.
                _resultCache.Add(cachePrefix, results);
            }

            return GetResult(results, returnPath);
        }


        /// <summary>
        /// From the specified list of lookup results, return an object found at the nominated return path.
        /// </summary>
        /// <param name="lookupResults">A list of webservice results</param>
        /// <param name="returnPath">XPath or JSON DOT path</param>
        /// <returns>An object extracted from the first result for which an object was found at the nominated path.</returns>
        private object GetResult(List<IWebserviceResult> lookupResults, string returnPath)
        {
            // Pages are searched in order, and the first non-null value wins.
            object result = null;
            foreach (var lookupResult in lookupResults)
            {
                result = lookupResult.GetResult(returnPath);
                if (result != null)
                {
                    return result;
                }
            }
            return result;
        }

    }
}

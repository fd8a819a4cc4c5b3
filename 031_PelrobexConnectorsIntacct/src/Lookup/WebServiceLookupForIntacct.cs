/*
 * Resolves a single value from Intacct for a lookup. Lookup picks the return path and merges
 * headers, then QueryWebservice either answers from a per-instance cache or builds an XML query
 * and fetches every page through a paging handler. Each page is parsed into an XmlResult, and
 * GetResult takes the first non-null value at the return path across the pages. The cache holds
 * parsed pages rather than final values, so later calls with a different return path can reuse
 * them.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils.Net;

namespace Pelrobex.Connectors.Intacct.Lookup
{
    /// <summary>
    /// This class encapsulates the processing required to get a value from a Webservice
    /// for a given key and query path
    /// </summary>
    public class WebServiceLookupForIntacct : IWebServiceLookupForIntacct
    {
        private readonly WebserviceLookupDto _webserviceLookupDto;
        /// <summary>
        /// Keyed by behaviour id, entity and filter but not the return path. It only grows, and
        /// lives as long as this instance.
        /// </summary>
        private Dictionary<string, List<IWebserviceResult>> _resultCache = new Dictionary<string, List<IWebserviceResult>>();
        private IntacctProcessRequester _intacctProcessRequest;
        private Transaction transaction = null;
        public WebServiceLookupForIntacct(IntacctProcessRequester intacctProcessRequest, WebserviceLookupDto webserviceLookupDto)
        {
            this._webserviceLookupDto = webserviceLookupDto;
            this._intacctProcessRequest = intacctProcessRequest;
        }

        /// <summary>
        /// Counts lookups answered from _resultCache without a request.
        /// </summary>
        public int CacheHits { get; private set; }

        /// <summary>
        /// A method call to the Webservice, designed to be managed through the LookupHandler.
        /// </summary>
        /// <param name="entity">The IDENTIFIER the Webservice uses to 'find' a resource</param>
        /// <param name="filterData">Filter expression translated into the query's filter element.</param>
        /// <param name="returnPath">Path applied to the XML result; when empty the lookup's configured return path is used.</param>
        /// <returns></returns>
        public object Lookup(string entity, string filterData, string returnPath)
        {

            string url = this._webserviceLookupDto.QueryUrl;
            // An explicit return path overrides the configured one; null and empty both fall back.
            returnPath = String.IsNullOrEmpty(returnPath) ? this._webserviceLookupDto.ReturnPath : returnPath;

            // The transaction is never assigned here, so the transposer always receives null for
            // it.
            Dictionary<string, string> transposedHeaders = HttpHeaderTransposer.Transpose(this._webserviceLookupDto.WebBehaviour?.Headers, this._webserviceLookupDto.Headers, this.transaction);

            return QueryWebservice(url, returnPath, transposedHeaders, filterData, entity);
        }



        private object QueryWebservice(string url, string returnPath, Dictionary<string, string> transposedHeaders, string filterData, string entity)
        {
            List<IWebserviceResult> resultList;
            string cacheKey = null;
            if (this._webserviceLookupDto.CacheLookup)
            {
                // Example: BehaviourId 7, entity "CUSTOMER", filter "NAME = 'A'" gives
                // "7-CUSTOMER-NAME = 'A'". A null WebBehaviour makes the key start with "-".
                cacheKey = this._webserviceLookupDto.WebBehaviour?.BehaviourId + "-" + entity + "-" + filterData;
                
                if (this._resultCache.TryGetValue(cacheKey,out resultList)) {
                    CacheHits++;
                    return GetResult(resultList, returnPath);
                }
            }
            var httpContentTypeAsText = ResourceEnumConverter.ConvertToString(this._webserviceLookupDto.ContentType);
            
            // The entity string is parsed into a descriptor that supplies the object name, any doc
            // id and the select fields.
            var entityDescriptor = EntityDescriptor.Parse(entity);
            
            var requestBody = ConstructQueryBody(_intacctProcessRequest,entityDescriptor, filterData);
            

            // Starts as true, so a handler that never sets it produces exactly one page.
            // PageRequest rewrites url, requestBody and isDone by reference between pages.
            Boolean isDone = true;
            // The callback ignores the uri and headers and sends only the body through the
            // requester.
            PageRequestHandler<string> callbackDelegate = (String uri, String body,
                Dictionary<String, String> headers) =>
                this._intacctProcessRequest.GetResponse(body);
            IPagingHandler pagingHandler = PagingFactory.Get(this._webserviceLookupDto.WebBehaviour);
            // Splices an ErrorHandler between the paging handler and its previous next handler,
            // giving the chain paging, error, original next.
            ErrorHandler nextErrorHandler = new ErrorHandler { NextHandler = pagingHandler.NextHandler };
            pagingHandler.NextHandler = nextErrorHandler;

            resultList = new List<IWebserviceResult>();
            // Each page is parsed as soon as it arrives. A parse failure throws IntacctException,
            // which leaves the loop before anything is cached.
            do
            {
                var result = pagingHandler
                    .PageRequest<string>(ref url, ref requestBody, ref isDone, transposedHeaders, callbackDelegate);
                IWebserviceResult webserviceResult = new XmlResult();
                webserviceResult.Initialise(result.Value);

                resultList.Add(webserviceResult);

            } while (!isDone);

            // Storing happens only after all pages are read. The earlier TryGetValue miss means
            // Add does not meet an existing key here.
            if (this._webserviceLookupDto.CacheLookup)
            {
                this._resultCache.Add(cacheKey, resultList);
            }

            return GetResult(resultList, returnPath);
        }

        /// <summary>
        ///Returns the first non-null value found for the return path across the result pages.
        ///
        ///Returns NULL if no result was found for the key.
        ///</summary>
        /// <returns></returns>
        private Object GetResult(List<IWebserviceResult> lookupResults, string returnPath)
        {
            // An empty page list, or no page matching the path, yields null.
            Object result = null;

            foreach (IWebserviceResult webserviceResult in lookupResults)
            {
                result = webserviceResult.GetResult(returnPath);
                if (result != null)
                    return result;
            }

            return result;
        }

        /// <summary>
        /// Builds the query XML from the entity descriptor and filter, then has the requester wrap
        /// it into a full request body.
        /// </summary>
        private string ConstructQueryBody(IntacctProcessRequester intactProcessRequest,EntityDescriptor entityDescriptor, string filter)
        {
            
            string entity = entityDescriptor.Entity.Trim();
            // The docparid element is included only when the descriptor carries a doc type;
            // otherwise nothing is inserted.
            string docPartId = entityDescriptor.IsEntityHasDocType ? "<docparid>" + entityDescriptor.DocPairId + "</docparid>" : "";
            string fields = intactProcessRequest.GenerateFieldsQueryFromObjectDefinition(entityDescriptor);
            string completeFilter = GetTranslatedFilter(filter);
            // Example: entity "ARINVOICE" with no doc type and an empty filter gives
            // "<query><object>ARINVOICE</object><select>…</select></query>". Values are
            // concatenated without escaping.
            var requestdata = "<query><object>" + entity + "</object>" + docPartId + "<select>" + fields + "</select>" + completeFilter + "</query>";

            return intactProcessRequest.GetRequestBody(requestdata);
        }
        

        private static string GetTranslatedFilter(string filter)
        {
            // A null or empty filter omits the filter element entirely. Anything else goes through
            // IntacctQueryTranslator.
            if (!String.IsNullOrEmpty(filter))
            {
                return "<filter>" + new IntacctQueryTranslator().TranslateFilter(filter) + "</filter>";
            }
            return string.Empty;
        }
    }
}

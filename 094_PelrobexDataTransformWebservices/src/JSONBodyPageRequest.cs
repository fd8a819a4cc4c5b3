/*
 * Pages a request by rewriting its JSON body. Initialise must run first: it requires a non-empty
 * PagePath and a positive PageIncrement, pre-parses the page path and optional increment path into
 * node tokens, and sets the counter to PageStart. Each PageRequest call writes the current counter
 * into the body, plus the increment when an increment path is set, then advances the counter and
 * passes the rewritten body down to NextHandler. Because the counter lives in the instance, one
 * instance tracks one paging sequence.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    [Serializable]
    internal class InvalidPagingPropertyException : Exception
    {
        public InvalidPagingPropertyException(string message) : base(message)
        {
        }

        public InvalidPagingPropertyException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidPagingPropertyException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    internal class JSONBodyPageRequest : IPagingHandler, IPostableBodyPageRequest
    {
        private PagingSettings _pagingSettings;
        /// <summary>
        /// Value written to PagePath on the next call; starts at PageStart and grows by
        /// PageIncrement after each call.
        /// </summary>
        private int _pageCount;
        private List<JSONNodeDefinition> _pagePathTokens;
        /// <summary>
        /// Stays null when no PageIncrementPath is configured.
        /// </summary>
        private List<JSONNodeDefinition> _pageIncrementTokens;

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!String.IsNullOrEmpty(pagingSettings.PagePath)
                , WebservicesRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0,
                WebservicesRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);

            _pagePathTokens = ParsePathIntoTokens(pagingSettings.PagePath, webserviceBehaviour);
            // Example: PageStart 0 and PageIncrement 50 write 0, 50 and 100 on successive calls,
            // with 50 written to the increment path each time.
            _pageCount = pagingSettings.PageStart;
            _pagingSettings = pagingSettings;

            if (!String.IsNullOrEmpty(_pagingSettings.PageIncrementPath))
            {
                _pageIncrementTokens = ParsePathIntoTokens(pagingSettings.PageIncrementPath, webserviceBehaviour);
            }
        }

        public IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// Handle the paging within the JSON body itself
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestUri"></param>
        /// <param name="body"></param>
        /// <param name="endOfRequest"></param>
        /// <param name="headers"></param>
        /// <param name="pageHandler"></param>
        /// <returns></returns>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            // The body is reparsed on every call, so the page values overwrite those that the
            // previous call wrote into the text.
            JContainer jsonBody = LoadBody(body);

            SetBodyParameter(jsonBody, _pagingSettings.PagePath, _pageCount, _pagePathTokens);
            if (!string.IsNullOrEmpty(_pagingSettings.PageIncrementPath))
            {
                SetBodyParameter(jsonBody, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement, _pageIncrementTokens);
            }

            body = jsonBody.ToString();

            // Advanced before NextHandler runs, so the counter moves on even if the downstream
            // request fails.
            _pageCount += _pagingSettings.PageIncrement;

            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }

        private void SetBodyParameter(JContainer jsonBody, string parameterName, int parameterValue,
            List<JSONNodeDefinition> pathTokens)
        {
            // Looks the property up by its path string; when it is absent, the pre-parsed tokens
            // are used to create that path in the body so the value can be assigned.
            JToken token = JSONParser.GetToken(jsonBody, parameterName);

            if (token == null)
            {
                token = JSONHelper.MergeNodeTokenPath(jsonBody, pathTokens, MergeNodeAction.CreateAdd);
            }

            JProperty prop = token as JProperty;

            prop.Value = parameterValue;
        }

        private JContainer LoadBody(string body)
        {
            try
            {
                // Parse errors, such as an empty body, and a non-container root, such as a bare
                // number whose JValue fails the cast, are both reported as
                // PagingBodyLoadException.
                return (JContainer) JToken.Parse(body);
            }
            catch (Exception e)
            {
                throw new PagingBodyLoadException(String.Format(WebservicesRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, e.Message));
            }
        }

        private List<JSONNodeDefinition> ParsePathIntoTokens(string path, WebBehaviourDto webserviceBehaviour)
        {
            try
            {
                // Parse failures during Initialise become InvalidPagingPropertyException carrying
                // the path and the behaviour id.
                return new JSONParser().Parse(path);
            }
            catch(Exception e)
            {
                throw new InvalidPagingPropertyException(string.Format(WebservicesRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, path,
                    webserviceBehaviour.BehaviourId, e.Message));
            }
        }

        /// <summary>
        /// True here, whereas the response-link handler reports false.
        /// </summary>
        public bool DeferEOFToReader => true;
    }
}

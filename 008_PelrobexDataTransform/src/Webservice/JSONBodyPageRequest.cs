/*
 * Writes the current page number, and optionally the page size, into a JSON request body before
 * each paged call, then passes the call on to the next paging handler. Initialise must run first:
 * it checks the settings, parses both paths into tokens and sets the counter to PageStart. The
 * counter lives on the instance, so each PageRequest call moves it on by PageIncrement. Missing
 * properties along a path are created in the body rather than rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Retry;

using Pelrobex.Data.Transform.Webservices;
namespace Pelrobex.Data.Transform.Webservice
{
    internal class JSONBodyPageRequest : IPagingHandler, IPostableBodyPageRequest
    {
        private PagingSettings _pagingSettings;
        /// <summary>
        /// Value written on the next call. For example, with PageStart 1 and PageIncrement 10,
        /// successive bodies carry 1, 11, 21.
        /// </summary>
        private int _pageCount;
        private List<JSONNodeDefinition> _pagePathTokens;
        private List<JSONNodeDefinition> _pageIncrementTokens;

        /// <summary>
        /// An empty PagePath or a PageIncrement of zero or less throws
        /// InvalidPagingPropertyException tagged with the behaviour id. PageIncrementPath is
        /// optional and only parsed when set.
        /// </summary>
        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(string.IsNullOrEmpty(pagingSettings.PagePath) == false,
                Pelrobex.Data.Transform.TransformRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0,
                            Pelrobex.Data.Transform.TransformRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);

            _pagePathTokens = ParsePathIntoTokens(pagingSettings.PagePath, webserviceBehaviour);
            _pageCount = pagingSettings.PageStart;
            _pagingSettings = pagingSettings;
            if (string.IsNullOrEmpty(_pagingSettings.PageIncrementPath) == false)
            {
                _pageIncrementTokens = ParsePathIntoTokens(pagingSettings.PageIncrementPath, webserviceBehaviour);
            }
        }

        public IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// Always true. This handler passes endOfRequest through unchanged and never sets it
        /// itself.
        /// </summary>
        public bool DeferEOFToReader { 
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Parses the body, writes the page value and any increment value, and replaces the
        /// caller's body with the result. The counter is advanced only after writing, so the first
        /// request carries PageStart.
        /// </summary>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers,
            PageRequestHandler<T> pageHandler)
        {
            var jsonBody = LoadBody(body);
            SetBodyParameter(jsonBody, _pagingSettings.PagePath, _pageCount, _pagePathTokens);
            if(string.IsNullOrEmpty(_pagingSettings.PageIncrementPath) == false)
            {
                SetBodyParameter(jsonBody, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement, _pageIncrementTokens);
            }
            body = jsonBody.ToString();

            _pageCount += _pagingSettings.PageIncrement;
            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }

        /// <summary>
        /// The path string is tried first against the existing body. If nothing matches, the parsed
        /// tokens build the missing path by appending. The token found or made is then treated as a
        /// JProperty and given the integer value.
        /// </summary>
        private void SetBodyParameter(JContainer jsonBody, string parameterName, int parameterValue, List<JSONNodeDefinition> pathTokens)
        {
            var token = JSONParser.GetToken(jsonBody, parameterName);
            if(token == null)
            {
                token = JSONHelper.MergeNodeTokenPath(jsonBody, pathTokens, Pelrobex.Utils.Xml.MergeNodeAction.Append);
            }
            (token as JProperty).Value = parameterValue;
        }

        /// <summary>
        /// The cast sits inside the try, so a body that parses to a plain value rather than an
        /// object or array fails the same way as bad JSON, with PagingBodyLoadException.
        /// </summary>
        private JContainer LoadBody(string body)
        {
            try
            {
                return (JContainer)JToken.Parse(body);
                
            }
            catch (Exception ex)
            {
                throw new PagingBodyLoadException(string.Format(Pelrobex.Data.Transform.TransformRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));    
            }
        }
        
        /// <summary>
        /// Any parser failure becomes InvalidPagingPropertyException naming the path, the behaviour
        /// id and the parser's message.
        /// </summary>
        private List<JSONNodeDefinition> ParsePathIntoTokens(string path, WebserviceBehaviour webserviceBehaviour)
        {
            try
            {
                return (new JSONParser()).Parse(path);
            }
            catch (Exception ex)
            {
                throw new InvalidPagingPropertyException(
                    string.Format(Pelrobex.Data.Transform.TransformRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, path, webserviceBehaviour.BehaviourId,
                                  ex.Message));
            }
        }
    }
}

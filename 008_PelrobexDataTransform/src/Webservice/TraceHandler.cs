/*
 * Request handler that wraps the next handler and writes each request, then its response or error,
 * to a trace file named WSTRACE-{BehaviourId}.log through TraceUtility. The request is logged
 * before it is forwarded, so a trace entry exists even when the call fails. Errors are logged with
 * whatever status is available and then rethrown unchanged to the caller.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Schema;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.File;
using Pelrobex.Utils.Http;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils.Xml.XSLT;
using LorveVel;
using Pelrobex.Log;

namespace Pelrobex.Data.Transform.Webservice
{
    internal class TraceHandler : IHttpExecuteHandler
    {
        private const string TRACE_FILE_FMT = "WSTRACE-{0}.log";

        public IHttpExecuteHandler NextHandler { get; set; }
        private readonly WebserviceBehaviour _webserviceBehaviour;

        public TraceHandler(WebserviceBehaviour webserviceBehaviour)
        {
            _webserviceBehaviour = webserviceBehaviour;
        }

        /// <summary>
        /// A successful call is logged with the fixed text OK rather than the actual status code of
        /// the response.
        /// </summary>
        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
        {
            var url = request.RequestUri.ToString();
            var action = request.Method;
            try
            {
                WriteRequestTrace(url, action, request.Headers, request.GetRequestData());
                var response = NextHandler.OnRequest<R, W>(request);
                WriteResponseTrace(url, action, response.Headers, System.Net.HttpStatusCode.OK.ToString(), response.Value);

                return response;
            }
            catch (WebserviceException<W> ex)
            {
                if (ex.Response != null)
                {
                    WriteErrorTrace(url, action, ex.Response.Headers, ex.Response.StatusCode.ToString(), ex.Message,
                                    ex.Response.Value);
                }
                else
                {
                    WriteErrorTrace(url, action, null, ex.WebStatus.ToString(), ex.Message, string.Empty);
                }
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged with its exception type name in place of a status
                // code.
                WriteErrorTrace(url, action, null, ex.GetType().Name, ex.Message, string.Empty);
                throw;
            }
        }

        /// <summary>
        /// Produces a first line such as REQUEST GET - url, then the headers, then a line starting
        /// Body -.
        /// </summary>
        private void WriteRequestTrace(string url, string action, System.Net.WebHeaderCollection headers, object body)
        {
            var headerText  = GetHeaders(headers);
            var bodyText = GetBodyText(body);
            var trace = "REQUEST " + action + " - " + url + Environment.NewLine + headerText +
                        Environment.NewLine + "Body - " + bodyText;
            WriteToTrace(trace);
        }

        private void WriteResponseTrace(string url, string action, System.Net.WebHeaderCollection headers,
                                        string responseCode, object responseData)
        {
            var headerText = GetHeaders(headers);
            var bodyText = GetBodyText(responseData);
            var trace = "RESPONSE Status - " + responseCode + " - " + action + " - " + url + Environment.NewLine +
                        headerText + Environment.NewLine + "Body - " + bodyText;
            WriteToTrace(trace);
        }

        private void WriteErrorTrace(string url, string action, System.Net.WebHeaderCollection headers,
                                     string responseCode, string errorMsg, object responseData)
        {
            var headerText = GetHeaders(headers);
            var bodyText = GetBodyText(responseData);
            var trace = "ERROR RESPONSE Status - " + responseCode + " - " + action + " - " + url + Environment.NewLine +
                        "ERROR - " + errorMsg + Environment.NewLine +
                        headerText + Environment.NewLine + "Body - " + bodyText;
            WriteToTrace(trace);
        }

        /// <summary>
        /// Non-empty strings are logged as they are, and an empty string as { Empty }. Everything
        /// else, including byte arrays and null (which is not a string), is logged as Binary Data.
        /// </summary>
        private string GetBodyText(object body)
        {
            if (body is string)
            {
                var bodyData = body as string;
                if (!string.IsNullOrEmpty(bodyData))
                {
                    return bodyData;
                }
                return "{ Empty }";
                
            }
            return "Binary Data";
        }

        /// <summary>
        /// Null headers give an empty string. Otherwise the result starts with a newline, followed
        /// by one Key - Value line per header.
        /// </summary>
        private string GetHeaders(System.Net.WebHeaderCollection headers)
        {
            if (headers == null)
            {
                return string.Empty;
            }
            return Environment.NewLine + string.Join(Environment.NewLine, headers.ToPairs().Select(p => p.Key + " - " + p.Value).ToArray());
        }

        private void WriteToTrace(string traceText)
        {
            TraceUtility.WriteToTrace(string.Format(TRACE_FILE_FMT, _webserviceBehaviour.BehaviourId), traceText);
        }
    }
}

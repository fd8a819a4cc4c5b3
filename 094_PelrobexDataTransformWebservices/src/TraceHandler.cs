/*
 * Records each web service call that passes through the handler chain in the transform's audit
 * trace. OnRequest writes the request, calls the next handler, then writes either the response or,
 * on any exception, an error entry before rethrowing. WriteTrace turns headers and body into text,
 * expanding multipart request bodies through MultipartDataTraceWriter. It writes one combined
 * entry at Trace level, or, in design mode, a series of separate heading and text entries at
 * TestMode level. All entries for a behaviour go to the trace name WSTRACE- followed by its
 * behaviour id.
 */
using System.Net;
using System.Text;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils.Collections;
using System;

namespace Pelrobex.Data.Transform.Webservices
{
	internal class TraceHandler : IHttpExecuteHandler
    {
        private enum RequestType
        {
            Request,
            Response,
            Error
        }

        private const string TRACE_NAME_FMT = "WSTRACE-{0}";

        private readonly WebBehaviourDto _webserviceBehaviour;
        private ITransformAuditController _transformAuditController;
        private string _traceFileName;

        public TraceHandler(WebBehaviourDto webserviceBehaviour, ITransformAuditController transformAuditController)
        {
            _webserviceBehaviour       = webserviceBehaviour;
            _transformAuditController  = transformAuditController;
            _traceFileName             = string.Format(TRACE_NAME_FMT, _webserviceBehaviour.BehaviourId);
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            var url = request.RequestUri.ToString();
            var action = request.Method;

            try
            {
                // The request is traced before it is sent, so it appears even if the call then
                // fails.
                WriteTrace(transformId, url, action, request.Headers, request.GetRequestData(),
                    GetTraceTypeForRequest(request.ContentType), RequestType.Request);

                var response = NextHandler.OnRequest(request, transformId);
                // A byte-array value's ToString is its type name, so binary responses are traced
                // as PlainText.
                WriteTrace(transformId, url, action, response.Headers, response.Value,
                    GetTraceTypeForResponse(response.Value.ToString()), RequestType.Response);

                return response;
            }
            catch(WebserviceException<W> ex)
            {
                // An HTTP error response carries its own headers and body. Without one, as with a
                // connection failure, the WebExceptionStatus name (for example Timeout) stands in
                // as the status.
                if (ex.Response != null)
                    WriteTrace(transformId, url, action, ex.Response.Headers, ex.Response.Value,
                        GetTraceTypeForResponse(ex.Response.Value.ToString()), RequestType.Error, ex.Response.StatusCode.ToString(), ex.Message );
                else
                    WriteTrace(transformId, url, action, null, string.Empty,
                        GetTraceTypeForResponse(string.Empty), RequestType.Error, ex.WebStatus.ToString(), ex.Message);
                // A bare throw rethrows the original exception object with its stack, so callers
                // see the same failure.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is traced with its type name, such as
                // InvalidOperationException, in place of a status code.
                WriteTrace(transformId, url, action, null, string.Empty,
                    GetTraceTypeForResponse(string.Empty), RequestType.Error, ex.GetType().Name, ex.Message);
                throw;
            }
        }

        private void WriteTrace(string transformId, string url, string action, 
            WebHeaderCollection headers, object responseData, TraceType traceType, RequestType requestType, 
            string responseCode = null, string errorMsg = null)
        {
            var headerText = GetHeaders(headers);
            // Only request bodies are checked for multipart content, using the Content-Type in the
            // given headers.
            var bodyText = GetBodyText(responseData, headers, requestType == RequestType.Request);
            
            // In design mode the trace is split into separate heading and body entries at TestMode
            // level. Otherwise it is one combined entry at Trace level.
            if (_transformAuditController.DesignMode)
            {
                WriteDesignTrace(transformId, requestType, url, action, traceType, headerText, bodyText, _traceFileName, responseCode, errorMsg);
                return;
            }

            var trace = BuildTraceText(requestType, action, url, headerText, bodyText, responseCode, errorMsg );

            WriteToTrace(transformId, traceType, TraceLevel.Trace, _traceFileName, trace);
        }

        /// <summary>
        /// For an error, the first line reads "ERROR RESPONSE Status - NotFound - GET - " followed
        /// by the URL. Next come an "ERROR - " line with the message, the headers, and "Body - "
        /// with the body text.
        /// </summary>
        private string BuildTraceText(RequestType requestType, string action, string url, string headerText, string bodyText, string responseCode, string errorMsg )
        { 
            var sb = new StringBuilder(512);
            switch (requestType)
            {
                case RequestType.Request:
                    sb.Append("REQUEST ");
                    break;

                case RequestType.Response:
                    sb.Append("RESPONSE ");
                    break;

                case RequestType.Error:
                    sb.Append("ERROR RESPONSE Status - ").Append(responseCode).Append(" - ");
                    break;
            }

            sb.Append(action).Append(" - ").Append(url).Append(Environment.NewLine);

            if (requestType == RequestType.Error)
                sb.Append("ERROR - ").Append(errorMsg).Append(Environment.NewLine);

            // headerText already begins with a line break when there are headers, and is empty
            // when there are none.
            sb.Append(headerText).Append(Environment.NewLine).Append("Body - ").Append(bodyText);

            return sb.ToString();
        }

        private void WriteDesignTrace(string transformId, RequestType requestType, string url, string action, TraceType traceType,
            string headerText, string bodyText, string traceFileName,  string responseCode = null, string errorMsg = null)
        {
            // Error entries use the heading ERROR RESPONSE.
            var prefix = requestType == RequestType.Response ? "RESPONSE" : ( requestType == RequestType.Request ? "REQUEST" : "ERROR RESPONSE");
            _transformAuditController.WriteTrace(transformId, TraceType.Header, TraceLevel.TestMode, traceFileName, prefix);

            _transformAuditController.WriteTrace(transformId, TraceType.PlainText, TraceLevel.TestMode, traceFileName, action + " - " + url);
            // The status and error lines are written only when present, so request and success
            // entries omit them.
            if( !string.IsNullOrEmpty(responseCode) )
                _transformAuditController.WriteTrace(transformId, TraceType.PlainText, TraceLevel.TestMode, traceFileName, "Status " + responseCode);

            if( !string.IsNullOrEmpty(errorMsg) )
                _transformAuditController.WriteTrace(transformId, TraceType.PlainText, TraceLevel.TestMode, traceFileName, "Error - " + errorMsg);

            _transformAuditController.WriteTrace(transformId, TraceType.PlainText, TraceLevel.TestMode, traceFileName, headerText);
            _transformAuditController.WriteTrace(transformId, TraceType.Header, TraceLevel.TestMode, traceFileName, $"{prefix} BODY");
            // Only the body entry uses the detected trace type; the other entries are plain text
            // or headings.
            _transformAuditController.WriteTrace(transformId, traceType, TraceLevel.TestMode, traceFileName, bodyText);
        }

        private string GetBodyText(object body, WebHeaderCollection headers, bool isRequest)
        {
            // String bodies are traced as they are, with an empty one shown as "{ Empty }".
            if (body is string)
            {
                var bodyStr = body as string;
                return string.IsNullOrEmpty(bodyStr) ? "{ Empty }" : bodyStr;
            }
            else if( isRequest && MultipartDataTraceWriter.IsMultipart(headers )) 
            {
                // RunSync blocks until the asynchronous multipart parse finishes, because this
                // tracing path is synchronous.
                return AsyncHelpers.RunSync(async () => { return await MultipartDataTraceWriter.GetMultipartData(body as byte[], headers); });
            }

            // Non-string bodies are not decoded, apart from multipart requests.
            return "Binary Data";
        }

        private string GetHeaders(WebHeaderCollection headers)
        {
            if (headers == null || headers.Count == 0)
                return string.Empty;

            // The builder starts with a line break so the header block begins on its own line.
            var sb = new StringBuilder(Environment.NewLine);

            foreach (var p in headers.ToPairs())
            {
                // Each header becomes a "name - value" line.
                sb.Append(p.Key).Append(" - ").Append(p.Value).Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        private void WriteToTrace(string transformId, TraceType traceType, TraceLevel level, string traceName, string data)
        {
            _transformAuditController.WriteTrace(transformId, traceType, level, traceName, data);
        }

        /// <summary>
        /// Matching is by case-sensitive prefix. "application/json; charset=utf-8" is Json and
        /// "text/xml" is Xml, while "Application/JSON" falls back to PlainText.
        /// </summary>
        private TraceType GetTraceTypeForRequest(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
                return TraceType.PlainText;

            if (contentType.StartsWith("application/json"))
                return TraceType.Json;

            if (contentType.StartsWith("application/xml") || contentType.StartsWith("text/xml"))
                return TraceType.Xml;

            if (contentType.StartsWith("text/plain"))
                return TraceType.PlainText;

            if (contentType.StartsWith("text/csv"))
                return TraceType.Csv;

            return TraceType.PlainText;
        }

        /// <summary>
        /// Guesses the format from the body's first characters. Leading whitespace makes it
        /// PlainText.
        /// </summary>
        private TraceType GetTraceTypeForResponse(string response)
        {
            if (string.IsNullOrEmpty(response))
                return TraceType.PlainText;

            // "[" counts too, so a JSON array body is traced as Json. XML without an "<?xml"
            // declaration, such as "<root>", is PlainText.
            if (response[0] == '{' || response[0] == '[')
                return TraceType.Json;

            if (response.StartsWith("<?xml"))
                return TraceType.Xml;

            return TraceType.PlainText;
        }
    }
}

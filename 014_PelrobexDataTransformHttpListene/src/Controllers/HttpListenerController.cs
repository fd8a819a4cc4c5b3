/*
 * Serves listener endpoints by handing each GET, POST or PUT request to the job tied to its
 * endpoint and turning the job's output into an HTTP response. Handle looks up the endpoint for
 * its default status, builds the listener context, resolves a processor from a fresh Autofac scope
 * and runs it. CreateResponse then shapes a redirect, binary or text reply. Any exception on that
 * path goes to GenerateErrorResponse, which takes a status from an exception Source string via
 * TryFindHttpResponseException. Both paths count the request and record its duration under the
 * same endpoint, method and status labels.
 */
using Autofac;
using NLog;
using Prometheus.Client;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Net.Sockets;

namespace Pelrobex.Data.Transform.HttpListener.Controllers
{
    public class HttpListenerController : ApiController
    {
        /// <summary>
        /// Label names for both metrics. Every label array built in Handle and
        /// GenerateErrorResponse must give its values in this same order.
        /// </summary>
        private static string[] _prometheusDimensions = new string[] { "endpoint", "method", "status" };

        /// <summary>
        /// Histogram bucket upper bounds in milliseconds, from half a millisecond to 1500; slower
        /// requests fall only into the histogram's overflow bucket.
        /// </summary>
        private static double[] _prometheusRequestTimes = 
            new double[] { .5, 1,1.5,2,3,5,8,12,15,20,25,30,40,60,80,100,120,180,200,250,300,350,400,500,600,750,1000,1500};

        private Interfaces.IListenerContextBuilder _listenerContextBuilder;
        private IHttpRequestMessageService _httpRequestMessageService;
        /// <summary>
        /// Incremented once per request, on the success path or the error path, never both.
        /// </summary>
        private Counter _requestCounter;
        private Histogram _requestTimeCounter;

        private static Logger _logger = LogManager.GetCurrentClassLogger();

        public HttpListenerController(IListenerContextBuilder listenerContextBuilder, IHttpRequestMessageService httpRequestMessageService)
        {
            _listenerContextBuilder = listenerContextBuilder;
            _httpRequestMessageService = httpRequestMessageService;
            _requestCounter = Metrics.CreateCounter("pelrobex_webapi_request_total", "Pelrobex WebAPI Http Requests Total", _prometheusDimensions);
            _requestTimeCounter = Metrics.CreateHistogram("pelrobex_webapi_request_time", "Pelrobex WebAPI API Response Time in milliseconds", _prometheusRequestTimes, _prometheusDimensions);
        }

        [HttpGet, HttpPost, HttpPut]
        public async Task<HttpResponseMessage> Handle()
        {
            // Started first so that error responses also report elapsed time, including the time
            // spent before the failure.
            Stopwatch sw = Stopwatch.StartNew();

            HttpListenerEndpointDto endpoint = null;
            ConcreteHttpListenerContext listenerRequestContext = null;

            try
            {
                endpoint = _httpRequestMessageService.GetHttpListenerEndpoint(Request);

                // A missing or out-of-range ResultHttpStatusCode falls back to 200: 201 stays 201,
                // while 700 or null becomes 200. A null endpoint throws inside
                // IsValidHttpStatusCode and ends in the error path.
                HttpStatusCode statusCode = (HttpStatusCode)
                    (IsValidHttpStatusCode(endpoint) ? endpoint.ResultHttpStatusCode.Value : 200);

                listenerRequestContext = await _listenerContextBuilder
                    .BuildAsync(Request)
                    .ConfigureAwait(false);

                bool isDebug = listenerRequestContext.RequestContext.IsDebug;

                // The job id comes from the built context's endpoint, not from the endpoint looked
                // up above.
                string jobId = listenerRequestContext.HttpListenerEndpoint.JobId;

                _logger.Trace("{0}", JsonConvert.SerializeObject(listenerRequestContext.RequestContext), listenerRequestContext);

                // The exception is caught below, so a job-less endpoint yields an error response
                // whose status TryFindHttpResponseException decides.
                if (string.IsNullOrEmpty(jobId))
                {
                    throw new EndpointConfigurationException("The endpoint [" 
                        + listenerRequestContext.HttpListenerEndpoint.HttpListenerEndpointId + "] has no job associated.");
                }

                // Each request gets its own lifetime scope. The processor and what it resolves are
                // disposed when the using block ends, after the response has been built.
                using (var scope = AutofacConfig.Container.BeginLifetimeScope())
                {
                    var processorFactory = scope.Resolve<Transform.ITransformCoordinatorProcessorFactory>();

                    var processor = processorFactory.Get(scope, jobId, isDebug, listenerRequestContext);

                    var responseContext = await processor.Process(Request, listenerRequestContext);

                    // A job override wins over the endpoint status: an override of 404 with
                    // endpoint status 201 gives 404; without an override, the status from above
                    // applies.
                    HttpStatusCode responseCode = responseContext.ResponseStatusCodeOverride.HasValue ? (HttpStatusCode)responseContext.ResponseStatusCodeOverride.Value : statusCode;

                    var response = CreateResponse(responseCode, responseContext);

                    _logger.Trace("{0}", responseContext.ResponseContext, listenerRequestContext);

                    sw.Stop();

                    // Values follow the order of _prometheusDimensions. The status label is the
                    // enum name, such as "OK" for 200, while a code with no name, such as 299,
                    // gives "299".
                    var d = new String[] { endpoint.HttpListenerEndpointId, Request.Method.Method, responseCode.ToString() };
                    _requestCounter.Labels(d).Inc();
                    _requestTimeCounter.WithLabels(d).Observe(sw.Elapsed.TotalMilliseconds);

                    return response;
                }
            }
            catch (Exception ex)
            {
                // Every exception from the try block, including ones from building the context or
                // the response, is turned into an error response here.
                return GenerateErrorResponse(sw, endpoint, listenerRequestContext, ex);
            }
        }

        /// <summary>
        /// Generate an error response, and log the error with relevant context information.
        /// </summary>
        private HttpResponseMessage GenerateErrorResponse(Stopwatch sw, HttpListenerEndpointDto endpoint, ConcreteHttpListenerContext requestContext, Exception exception)
        {
            // This may replace exception with the inner exception whose Source held the status, so
            // the log and the body describe that one.
            bool hasResponseError = TryFindHttpResponseException(ref exception);

            // Source is parsed again here. When no exception in the chain qualifies the status is
            // 500, while a Source of "503" on the matched exception gives 503.
            HttpStatusCode statusCode = (HttpStatusCode)
                (hasResponseError && int.TryParse(exception.Source, out int result) ? result : 500);

            // endpoint is null when the failure came before the lookup returned, so the endpoint
            // label is then null.
            var d = new String[] { endpoint?.HttpListenerEndpointId, Request.Method.Method, statusCode.ToString() };
            _requestCounter.Labels(d).Inc();
            _requestTimeCounter.WithLabels(d).Observe(sw.Elapsed.TotalMilliseconds);

            _logger.Error("{0}", exception.ToString(), requestContext);

            var response = Request.CreateResponse(statusCode);

            // The body is always JSON, whatever the request's Accept header, because the formatter
            // is given explicitly.
            response.Content = new ObjectContent(typeof(ErrorResponse),
                new ErrorResponse(exception, statusCode), new JsonMediaTypeFormatter());

            return response;
        }

        /// <summary>
        /// Given a root exception, determine if there is a Http Response Exception is in this exception or inner or
        /// inner inner.
        /// </summary>
        public bool TryFindHttpResponseException(ref Exception ex)
        {
            // Source only counts when it parses as an integer from 400 to 599, so "200" or a
            // non-numeric Source does not match.
            if (int.TryParse(ex.Source, out int result) && IsValidHttpErrorCode(result))
            {
                return true;
            }

            if (ex.InnerException != null && int.TryParse(ex.InnerException.Source, out int innerResult) && IsValidHttpErrorCode(innerResult))
            {
                ex = ex.InnerException;
                return true;
            }

            // Only three levels are examined: the exception, its inner and its inner's inner.
            // Deeper exceptions are ignored, and ex stays unchanged when none matches.
            if (ex.InnerException?.InnerException != null && int.TryParse(ex.InnerException.InnerException.Source, out int innerInnerResult) && IsValidHttpErrorCode(innerInnerResult))
            {
                ex = ex.InnerException.InnerException;
                return true;
            }

            return false;
        }

        private HttpResponseMessage CreateResponse(HttpStatusCode statusCode, Interchange.IHttpListenerContext<string> responseContext)
        {
            // A redirect takes precedence over any body: the response carries only the status and
            // Location, and the status is not forced into the 3xx range. new Uri needs an absolute
            // URI; otherwise it throws and the request ends in the error path.
            if (!string.IsNullOrEmpty(responseContext.RedirectLocation))
            {
                var response = Request.CreateResponse(statusCode);

                response.Headers.Location = new Uri(responseContext.RedirectLocation);

                return response;
            }

            HttpResponseMessage respMessage = Request.CreateResponse(statusCode);

            // The binary path is chosen only for a non-empty byte array; null or zero length falls
            // through to the text path.
            if (responseContext.ByteResponse?.Length > 0)
            {
                string responseType = string.IsNullOrEmpty(responseContext.ResponseContentType)
                    ? Constants.DEFAULT_BINARY_RESPONSE_TYPE
                    : responseContext.ResponseContentType;

                respMessage.Content = new ByteArrayContent(responseContext.ByteResponse);

                // Any type beginning with multipart/form-data, in any case, is replaced by a bare
                // multipart/form-data header with this fixed boundary, and parameters in the job's
                // type are dropped. The job's bytes therefore have to be delimited with that
                // boundary.
                if (responseType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                {
                    // The disposition value becomes the attachment file name, and only for
                    // multipart responses.
                    if (!string.IsNullOrEmpty(responseContext.ResponseDisposition))
                    {
                        respMessage.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment")
                        {
                            FileName = responseContext.ResponseDisposition
                        };
                    }

                    respMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("multipart/form-data");
                    respMessage.Content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("boundary", "-----PelrobexIMan-977206634256144926150311"));
                }
                else
                {
                    respMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(responseType);
                }

                return respMessage;
            }


            // Text path: the content type defaults to application/json, and a null ResponseContext
            // becomes an empty body.
            string contentType = string.IsNullOrEmpty(responseContext.ResponseContentType)
                ? Constants.DEFAULT_RESPONSE_TYPE
                : responseContext.ResponseContentType;

            respMessage.Content = new StringContent(responseContext.ResponseContext ?? string.Empty, Encoding.UTF8);
            var textMediaType = MediaTypeHeaderValue.Parse(contentType);
            // Parse accepts parameters, but the charset is always overwritten to match the UTF-8
            // body. For example, "text/xml; charset=iso-8859-1" goes out as "text/xml;
            // charset=utf-8".
            textMediaType.CharSet = Encoding.UTF8.WebName;
            respMessage.Content.Headers.ContentType = textMediaType;

            return respMessage;
        }

        private static bool IsValidHttpStatusCode(HttpListenerEndpointDto endpoint)
        {
            // Comparisons with a null ResultHttpStatusCode are false, so null counts as invalid.
            return endpoint.ResultHttpStatusCode >= 100 && endpoint.ResultHttpStatusCode <= 599;
        }

        /// <summary>
        /// Check if http status code is a valid error code.
        /// </summary>
        private static bool IsValidHttpErrorCode(int statusCode)
        {
            // Only 4xx and 5xx codes count when read from an exception Source.
            return statusCode >= 400 && statusCode <= 599;
        }
    }
}

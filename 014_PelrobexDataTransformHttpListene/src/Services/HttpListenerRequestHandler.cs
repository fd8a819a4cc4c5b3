/*
 * Serves each matched listener request: it looks up the endpoint definition, builds a listener
 * context, runs the job's transform processor under a per-endpoint timeout linked to client abort,
 * and writes the processed result or a JSON problem response. ProcessWithTimeoutAsync owns the
 * processor and its two cancellation sources and either disposes them itself or passes them to
 * ObserveAbandonedJob when the job outlives the request. A metric is recorded at most once per
 * request, with metricsRecorded preventing a second count. Status codes come from the endpoint's
 * configured result code, a processor override, or, on failure, a numeric exception Source, a
 * timeout or a body-size rule.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using NLog;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Metrics;
using Pelrobex.Data.Transform.HttpListener.Models;
using Pelrobex.Data.Transform.HttpListener.Transform;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class HttpListenerRequestHandler
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly ITransformCoordinatorProcessorFactory _coordinatorFactory;
        private readonly IListenerContextBuilder _listenerContextBuilder;
        private readonly IHttpRequestService _httpRequestService;
        private readonly TimeProvider _timeProvider;
        private readonly IListenerMetrics _metrics;

        public HttpListenerRequestHandler(ITransformCoordinatorProcessorFactory coordinatorFactory,
                                          IListenerContextBuilder listenerContextBuilder,
                                          IHttpRequestService httpRequestService,
                                          TimeProvider timeProvider,
                                          IListenerMetrics metrics)
        {
            _coordinatorFactory = coordinatorFactory;
            _listenerContextBuilder = listenerContextBuilder;
            _httpRequestService = httpRequestService;
            _timeProvider = timeProvider;
            _metrics = metrics;
        }

        public async Task HandleAsync(HttpContext context)
        {
            // Taken before any lookup so the recorded duration also covers failures in endpoint
            // resolution and context building.
            var startTimestamp = _timeProvider.GetTimestamp();
            // Declared outside the try so the error path can still label metrics and logs; both
            // stay null when the failure happens before they are assigned.
            HttpListenerEndpointDto endpoint = null;
            ConcreteHttpListenerContext listenerRequestContext = null;
            var metricsRecorded = false;

            try
            {
                // Throws KeyNotFoundException when the route carries no known endpoint id, which
                // ends as a 500 with an empty endpoint label.
                endpoint = _httpRequestService.GetHttpListenerEndpoint(context);
                // A missing or out-of-range configured result code falls back to 200: for example,
                // 700 or null gives 200, while 201 is kept.
                var statusCode = (HttpStatusCode)(IsValidHttpStatusCode(endpoint) ? endpoint.ResultHttpStatusCode.Value : 200);
                // Zero or negative timeouts mean the default of 110 seconds.
                var timeoutSeconds = endpoint.RequestTimeout > 0 ? endpoint.RequestTimeout : 110;

                listenerRequestContext = await _listenerContextBuilder.BuildAsync(context)
                                                                      .ConfigureAwait(false);

                var isDesignMode = listenerRequestContext.RequestContext.IsDebug;
                var jobId = listenerRequestContext.HttpListenerEndpoint.JobId;
                _logger.Trace("{0}", JsonConvert.SerializeObject(listenerRequestContext.RequestContext), listenerRequestContext);

                // A definition with no job cannot be processed; the exception goes to the error
                // path, which answers 500 unless its Source holds an error code.
                if (string.IsNullOrEmpty(jobId))
                {
                    throw new EndpointConfigurationException("The endpoint [" + listenerRequestContext.HttpListenerEndpoint.HttpListenerEndpointId + "] has no job associated.");
                }

                var processedContext = await ProcessWithTimeoutAsync(context, listenerRequestContext, jobId, isDesignMode, timeoutSeconds)
                                               .ConfigureAwait(false);

                // A status set by the processor wins over the endpoint's configured code.
                statusCode = processedContext.ResponseStatusCodeOverride.HasValue ? (HttpStatusCode)processedContext.ResponseStatusCodeOverride.Value : statusCode;
                _logger.Trace("{0}", processedContext.ResponseContext, listenerRequestContext);

                // Record before the response body is written so that a failure
                // while writing the response is not counted a second time.
                _metrics.RecordRequest(endpoint.HttpListenerEndpointId, context.Request.Method, statusCode, ElapsedMilliseconds(startTimestamp));
                metricsRecorded = true;

                await WriteResponseAsync(context.Response, statusCode, processedContext).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
            {
                _logger.Warn("{0}", "The client disconnected before the request completed.", listenerRequestContext);
            }
            catch (Exception ex)
            {
                // Every other failure, including timeouts and write errors after metrics were
                // recorded, is turned into a problem response here.
                await WriteErrorResponseAsync(context, endpoint, listenerRequestContext, ex, startTimestamp, metricsRecorded)
                     .ConfigureAwait(false);
            }
        }

        /// <summary>Runs the transform pipeline bounded by the endpoint-specific timeout, linked with the client-abort token.</summary>
        private async Task<IHttpListenerContext<string>> ProcessWithTimeoutAsync(HttpContext context,
                                                                                  ConcreteHttpListenerContext listenerRequestContext,
                                                                                  string jobId,
                                                                                  bool isDesignMode,
                                                                                  int timeoutSeconds)
        {
            // The processor and both token sources are released in the finally block unless the
            // job is abandoned, in which case the continuation disposes them.
            var processor = _coordinatorFactory.Get(jobId, isDesignMode, listenerRequestContext);

            // The timer runs on the injected TimeProvider, so the timeout follows whatever clock
            // that provider supplies.
            var timeoutSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds), _timeProvider);
            // Cancels when either the endpoint timeout elapses or the client aborts.
            var requestSource = CancellationTokenSource.CreateLinkedTokenSource(timeoutSource.Token, context.RequestAborted);
            var abandoned = false;

            try
            {
                var processTask = processor.Process(listenerRequestContext, requestSource.Token);

                try
                {
                    // Await the token, not the task: a job that has wedged deep inside
                    // synchronous code or an unresponsive dependency never honours the
                    // token, so the task itself cannot be trusted to time out. The exit
                    // is deterministic; the job is not.
                    return await processTask.WaitAsync(requestSource.Token)
                                            .ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (requestSource.IsCancellationRequested)
                {
                    // A task that finished at the same moment as the cancellation is not
                    // abandoned, so its resources are freed in the finally block as usual.
                    if (!processTask.IsCompleted)
                    {
                        abandoned = true;
                        ObserveAbandonedJob(processTask, processor, timeoutSource, requestSource, listenerRequestContext, timeoutSeconds);
                    }

                    // A client abort is rethrown as OperationCanceledException and lands in
                    // HandleAsync's abort catch; otherwise the cancellation came from the timer
                    // and becomes a TimeoutException, which is later mapped to 408.
                    if (context.RequestAborted.IsCancellationRequested)
                    {
                        throw;
                    }

                    throw new TimeoutException($"The request did not complete within the endpoint timeout of {timeoutSeconds} seconds.");
                }
            }
            finally
            {
                // When the job has been abandoned it still owns these resources; ownership
                // is handed to a continuation which disposes them once the job completes.
                if (!abandoned)
                {
                    requestSource.Dispose();
                    timeoutSource.Dispose();
                    processor.Dispose();
                }
            }
        }

        /// <summary>Keeps a reference to the still-running job, logs how it ended and releases its resources once it does.</summary>
        private void ObserveAbandonedJob(Task<IHttpListenerContext<string>> processTask,
                                         ITransformCoordinatorProcessor processor,
                                         CancellationTokenSource timeoutSource,
                                         CancellationTokenSource requestSource,
                                         ConcreteHttpListenerContext listenerRequestContext,
                                         int timeoutSeconds)
        {
            // The continuation runs whatever the outcome, because CancellationToken.None cannot
            // cancel it; it uses the default scheduler and runs inline with the job's completion
            // where possible.
            _ = processTask.ContinueWith(task =>
            {
                // A faulted job logs its base exception as an error; cancelled or successful late
                // completions log only their status.
                if (task.IsFaulted)
                {
                    _logger.Error("{0}", $"The job kept running after the request ended (endpoint timeout {timeoutSeconds}s) and subsequently failed: {task.Exception.GetBaseException()}", listenerRequestContext);
                }
                else
                {
                    _logger.Warn("{0}", $"The job kept running after the request ended (endpoint timeout {timeoutSeconds}s) and finished with status {task.Status}.", listenerRequestContext);
                }

                // Disposal happens only after the job has ended, so the job never sees its token
                // source disposed.
                requestSource.Dispose();
                timeoutSource.Dispose();
                processor.Dispose();
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        private async Task WriteErrorResponseAsync(HttpContext context,
                                                   HttpListenerEndpointDto? endpoint,
                                                   ConcreteHttpListenerContext listenerRequestContext,
                                                   Exception exception,
                                                   long startTimestamp,
                                                   bool metricsRecorded)
        {
            // May replace exception with an inner one whose Source is an HTTP error code, so the
            // status, log and message below describe that inner exception.
            var hasErrorCode = TryFindHttpResponseException(ref exception);
            // Example: an exception whose Source is "404" yields 404; a Source that is not a
            // number, or lies outside 400 to 599, yields 500.
            var statusCode = (hasErrorCode && int.TryParse(exception.Source, out var code)) ? (HttpStatusCode)code : HttpStatusCode.InternalServerError;

            // These type checks run after the possible replacement and override any code found
            // from Source.
            if (exception is TimeoutException)
            {
                statusCode = HttpStatusCode.RequestTimeout;
            }
            else if (exception is BadHttpRequestException { StatusCode: StatusCodes.Status413RequestEntityTooLarge })
            {
                statusCode = HttpStatusCode.RequestEntityTooLarge;
            }

            // Skipped when the success path already counted this request before its response write
            // failed.
            if (!metricsRecorded)
            {
                _metrics.RecordRequest(endpoint?.HttpListenerEndpointId, context.Request.Method, statusCode, ElapsedMilliseconds(startTimestamp));
            }

            _logger.Error("{0}", exception.ToString(), listenerRequestContext);

            // Logging and metrics still happen above even when the body can no longer be replaced.
            if (context.Response.HasStarted)
            {
                // The body bytes have already left the process; there is nothing
                // sensible left to surface to the caller.
                return;
            }

            // The correlation id comes from HttpContext.Items, so it equals the one
            // CorrelationIdMiddleware put in the response header for this request.
            var errorContent = new ErrorResponse((int)statusCode, ReasonPhrases.GetReasonPhrase((int)statusCode), CorrelationIdAccessor.Get(context), exception.Message);
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(errorContent));

            // Status, type and length are set before the first write, because they cannot change
            // once the response has started.
            context.Response.StatusCode = (int)statusCode;
            context.Response.ContentType = "application/problem+json; charset=utf-8";
            context.Response.ContentLength = bytes.Length;
            await context.Response.Body.WriteAsync(bytes)
                         .ConfigureAwait(false);
        }

        private double ElapsedMilliseconds(long startTimestamp) => _timeProvider.GetElapsedTime(startTimestamp).TotalMilliseconds;

        /// <summary>
        /// Looks at most three levels deep (the exception, its inner exception and that one's inner
        /// exception) and stops at the first whose Source parses to 400 through 599, returning that
        /// level through ex. Example: outer Source "App" and inner Source "503" set ex to the inner
        /// exception and return true; if none match, ex is left unchanged and false is returned.
        /// </summary>
        public bool TryFindHttpResponseException(ref Exception ex)
        {
            if (int.TryParse(ex.Source, out var result) && IsValidHttpErrorCode(result))
            {
                return true;
            }

            if (ex.InnerException != null && int.TryParse(ex.InnerException.Source, out result) && IsValidHttpErrorCode(result))
            {
                ex = ex.InnerException;
                return true;
            }

            if (ex.InnerException?.InnerException != null && int.TryParse(ex.InnerException.InnerException.Source, out result) && IsValidHttpErrorCode(result))
            {
                ex = ex.InnerException.InnerException;
                return true;
            }

            return false;
        }

        private static async Task WriteResponseAsync(HttpResponse response, HttpStatusCode statusCode, IHttpListenerContext<string> responseContext)
        {
            // The status code is set first in every branch, including redirects.
            response.StatusCode = (int)statusCode;

            if (!string.IsNullOrEmpty(responseContext.RedirectLocation))
            {
                // Absolute non-file URIs are written in their normalised AbsoluteUri form;
                // relative or unparsable locations and file URIs are passed through as given, and
                // no body is written.
                response.Headers.Location = Uri.TryCreate(responseContext.RedirectLocation, UriKind.Absolute, out var absoluteLocation) && !absoluteLocation.IsFile ? absoluteLocation.AbsoluteUri : responseContext.RedirectLocation;
                return;
            }

            // An empty byte array falls through to the text branch rather than sending an empty
            // binary body.
            if (responseContext.ByteResponse != null && responseContext.ByteResponse.Length > 0)
            {
                var contentType = string.IsNullOrEmpty(responseContext.ResponseContentType) ? "application/octet-stream" : responseContext.ResponseContentType;
                // Multipart replies get a fixed boundary in place of whatever content type the
                // context supplied, plus an attachment disposition when a file name is given.
                if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(responseContext.ResponseDisposition))
                    {
                        var contentDisposition = new ContentDispositionHeaderValue("attachment")
                        {
                            FileName = responseContext.ResponseDisposition
                        };
                        response.Headers.ContentDisposition = contentDisposition.ToString();
                    }

                    var contentTypeHeader = new MediaTypeHeaderValue("multipart/form-data");
                    contentTypeHeader.Parameters.Add(new NameValueHeaderValue("boundary", "-----PelrobexIMan-977206634256144926150311"));
                    response.ContentType = contentTypeHeader.ToString();
                }
                else
                {
                    response.ContentType = contentType;
                }

                response.ContentLength = responseContext.ByteResponse.Length;
                await response.Body.WriteAsync(responseContext.ByteResponse)
                             .ConfigureAwait(false);
            }
            else
            {
                // Text replies default to JSON and always get a UTF-8 charset appended, matching
                // the encoding used for the bytes.
                var contentType = string.IsNullOrEmpty(responseContext.ResponseContentType) ? "application/json" : responseContext.ResponseContentType;
                // ResponseContext can be null when no transform target produced output; degrade to an empty body.
                var bytes = Encoding.UTF8.GetBytes(responseContext.ResponseContext ?? string.Empty);

                response.ContentType = contentType + "; charset=utf-8";
                response.ContentLength = bytes.Length;
                await response.Body.WriteAsync(bytes)
                             .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// ResultHttpStatusCode is nullable, and lifted comparisons with null are false, so a
        /// missing value counts as invalid.
        /// </summary>
        private static bool IsValidHttpStatusCode(HttpListenerEndpointDto endpoint) => endpoint.ResultHttpStatusCode >= 100 && endpoint.ResultHttpStatusCode <= 599;
        /// <summary>
        /// Only client and server error codes count when mapping exceptions.
        /// </summary>
        private static bool IsValidHttpErrorCode(int statusCode) => statusCode is >= 400 and <= 599;
    }
}

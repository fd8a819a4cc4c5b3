/*
 * Runs report requests one at a time on a dedicated single-threaded-apartment worker thread. A
 * caller passes a ReportRequest to RunReport, which queues it and waits for the matching
 * ReportReply. The worker takes each request, runs it under the caller's principal by constructing
 * a ReportExporter, and queues either a success or an exception reply. Start and Shutdown share a
 * reference count, so the first Start creates the worker and the Shutdown that brings the count
 * back to zero aborts it. Start must have run before RunReport, since only the worker answers the
 * request queue.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.Security.Principal;
    using System.Threading;
    using Sage.ObjectStore;
    using Pelrobex.Utils.Collections;

    internal class ReportQueueManager
    {
        /// <summary>
        /// Callers take turns under _syncLock, so at most one request and one reply are in flight
        /// and each caller's reply pairs with the request it just queued.
        /// </summary>
        private static readonly BlockingQueue<ReportRequest> _requestQueue = new BlockingQueue<ReportRequest>(1);
        private static readonly BlockingQueue<ReportReply> _replyQueue = new BlockingQueue<ReportReply>(1);
        private static BlockingQueue<int> _processQueue = new BlockingQueue<int>(1);
        private static Thread _reportProcessor;
        /// <summary>
        /// Number of Start calls not yet matched by Shutdown: two Starts give 2, one Shutdown
        /// leaves the worker running at 1, and the next Shutdown aborts it at 0.
        /// </summary>
        private static int _referenceCount = 0;
        /// <summary>
        /// Shared by Start, Shutdown and RunReport, so a retry that replaces the worker cannot
        /// overlap with a change to the reference count.
        /// </summary>
        private static readonly object _syncLock = new object();

        public static void Start()
        {
            lock (_syncLock)
            {
                TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Start - Ref Cnt - " + _referenceCount);
                if (_referenceCount == 0)
                {
                    TraceWriter.WriteTrace("ReportQueueManager - Report Processor ACTUAL Start - Ref Cnt - " + _referenceCount);
                    _reportProcessor = new Thread(new ThreadStart(ProcessReport));
                    _reportProcessor.SetApartmentState(ApartmentState.STA);
                    _reportProcessor.Start();
                }

                _referenceCount++;
            }
        }

        public static void Shutdown()
        {
            lock (_syncLock)
            {
                TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Shutdown - Ref Cnt - " + _referenceCount);
                // Each call lowers the count, and at zero the worker is aborted and cleared so
                // that a later Start creates a fresh one.
                _referenceCount--;
                if (_referenceCount == 0)
                {
                    TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Shutdown - Ref Cnt - " + _referenceCount);
                    _reportProcessor.Abort();
                    _reportProcessor = null;
                }
            }
        }

        public static void RunReport(ReportRequest request)
        {
            ReportReply reply;
            // The lock keeps one report in flight at a time, so each caller takes its own reply.
            lock (_syncLock)
            {
                //to process request
                _requestQueue.Enqueue(request);
                // to process result
                reply = _replyQueue.Dequeue();

                // For this exception, the processor thread is replaced and the request is run once
                // more; the retry's reply is the one returned.
                if (reply.Success == ReplySuccess.Exception && reply.Exception.GetType().FullName == "Sage.Expressions.ExpressionUndefinedException")
                {
                    // The old worker is aborted before the request is queued again, so only the
                    // new worker can take the retried request.
                    _reportProcessor.Abort();
                    _reportProcessor = null;
                    _reportProcessor = new Thread(new ThreadStart(ProcessReport));
                    _reportProcessor.SetApartmentState(ApartmentState.STA);
                    _reportProcessor.Start();
                    _requestQueue.Enqueue(request);
                    reply = _replyQueue.Dequeue();
                }
            }

            // The exception is rethrown after the lock is released, so other callers can queue
            // reports while this one unwinds.
            if (reply.Success == ReplySuccess.Exception)
            {
                throw reply.Exception;
            }
        }

        /// <summary>
        /// Worker loop with no exit of its own; Shutdown and RunReport end it with Thread.Abort.
        /// Each request gets exactly one reply, even when the exporter constructor throws, which
        /// keeps RunReport's dequeue paired with its own request.
        /// </summary>
        private static void ProcessReport()
        {
            while (true)
            {
                // to process request
                ReportRequest request = _requestQueue.Dequeue();
                TraceWriter.WriteTrace("ReportQueueManager - Installed Printer Count - " + PrinterSettings.InstalledPrinters.Count);
                // The principal captured by the requesting thread's ReportRequest is applied here,
                // so the report runs under the caller's identity rather than the worker's.
                Thread.CurrentPrincipal = request.Principal;
                TraceWriter.WriteTrace("ReportQueueManager - Thread Principal - " + Thread.CurrentPrincipal.Identity.Name + " - " + Thread.CurrentPrincipal.Identity.IsAuthenticated + " - " + Thread.CurrentPrincipal.Identity.AuthenticationType);
                TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + " - Running Report - " + request.ReportFileName);

                ReportExporter reportExporter;

                // The report is run inside the ReportExporter constructor; no other call is made
                // on the instance.
                try
                {
                    // A null or empty catalogue selects the criteria-based constructor; otherwise
                    // the catalogue and transient data are passed instead of the criteria.
                    if (string.IsNullOrEmpty(request.ReportCatalogue))
                    {
                        reportExporter = new ReportExporter(request.ReportFileName, request.Criteria, request.ExportFilePath, request.Print, request.PrinterName);
                    }
                    else
                    {
                        reportExporter = new ReportExporter(request.ReportFileName, request.ReportCatalogue, request.TransientData, request.ExportFilePath, request.Print, request.PrinterName);
                    }
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + "ERROR Running Report - " + "\r\n" + ex.ToString());
                    _replyQueue.Enqueue(new ReportReply() {Success = ReplySuccess.Exception, Exception = ex, ExceptionMsg = ex.Message});
                    reportExporter = null;
                    continue;
                }

                TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + " - Completed Running Report - " + request.ReportFileName);

                // return result
                _replyQueue.Enqueue(new ReportReply() {Success = ReplySuccess.Success});
                reportExporter = null;
            }
        }
    }

    internal class ReportRequest
    {
        /// <summary>
        /// Captures the creating thread's id and principal, so the request must be built on the
        /// calling thread for the worker to impersonate that caller and log the right id.
        /// </summary>
        public ReportRequest()
        {
            this.CallingThreadId = Thread.CurrentThread.ManagedThreadId;
            this.Principal = Thread.CurrentPrincipal;
        }

        public int CallingThreadId { get; private set; }
        public string ReportFileName { get; set; }
        public Dictionary<string, object> Criteria { get; set; }
        public string ExportFilePath { get; set; }
        public bool Print { get; set; }
        public string PrinterName { get; set; }
        public IPrincipal Principal { get; set; }
        public string ReportCatalogue { get; set; }
        public MetaDataObjectCollection TransientData { get; set; }
    }

    internal class ReportReply
    {
        public ReplySuccess Success { get; set; }
        public Exception Exception { get; set; }
        public string ExceptionMsg { get; set; }
    }
}

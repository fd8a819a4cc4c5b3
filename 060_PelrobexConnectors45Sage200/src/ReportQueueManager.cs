/*
 * Runs reports one at a time on a single shared STA worker thread and hands each result back to
 * the caller that asked for it. Callers bracket their use with Start and Shutdown, which
 * reference-count the worker: the first Start creates it, and it is aborted when the count returns
 * to zero. RunReport pushes a request onto one queue and waits on another for the reply. The
 * worker builds a ReportExporter for each request under the caller's principal and answers with
 * success or with the caught exception, which RunReport rethrows on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Security.Principal;
using System.Threading;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils.Collections;
using Sage.Accounting.Reporting;
using Sage.ObjectStore;
using Sage.Reporting.Engine.Integration;
using Sage.Reporting.Model;

namespace Pelrobex.Connectors45.Sage200 {
    class ReportQueueManager {
        /// <summary>
        /// Requests go from RunReport to the worker on this queue, and replies come back on the
        /// next one. Only RunReport, under _syncLock, and the worker loop touch them.
        /// </summary>
        private static readonly BlockingQueue<ReportRequest> _requestQueue = new BlockingQueue<ReportRequest>(1);
        private static readonly BlockingQueue<ReportReply> _replyQueue = new BlockingQueue<ReportReply>(1);
        private static BlockingQueue<int> _processQueue = new BlockingQueue<int>(1);
        private static Thread _reportProcessor;
        private static readonly object _syncLock = new object();
        /// <summary>
        /// Number of Start calls not yet matched by a Shutdown.
        /// </summary>
        private static int _referenceCount;

        public static void Start() {
            lock(_syncLock) {
                // Only the first caller creates the worker; later callers share it.
                if (_referenceCount == 0) {
                    _reportProcessor = new Thread(ProcessReport);
                    _reportProcessor.SetApartmentState(ApartmentState.STA);
                    _reportProcessor.Start(); //This is in a private member for some reason
                }
                _referenceCount++;
            }
        }


		public static void Shutdown() {
            lock (_syncLock) {
                _referenceCount--;
                // Each Shutdown must pair with an earlier Start; the worker is aborted only when
                // the count comes back to exactly zero.
                if (_referenceCount == 0) {
                    _reportProcessor.Abort();	//Don't need this to be that clean, as runs each time.
                    _reportProcessor = null;
                }
            }
		}

        /// <summary>
        /// Blocks until the worker replies. Requests and replies match because the lock keeps one
        /// request in flight at a time.
        /// </summary>
        public static void RunReport(ReportRequest request) {
            ReportReply reply;
            lock (_syncLock) {
                _requestQueue.Enqueue(request);
                reply = _replyQueue.Dequeue();
                // A Sage.Expressions.ExpressionUndefinedException, matched by its full type name,
                // triggers one retry on a fresh worker; whatever the second reply is becomes
                // final.
                if (reply.Success == ReplySuccess.Exception && reply.Exception.GetType().FullName ==
                    "Sage.Expressions.ExpressionUndefinedException") {
                    // This restart happens inside _syncLock, so it cannot race with Start or Shutdown.
                    _reportProcessor.Abort();
                    _reportProcessor = null;
                    _reportProcessor = new Thread(ProcessReport);
                    _reportProcessor.SetApartmentState(ApartmentState.STA);
                    _reportProcessor.Start(); //This is in a private member for some reason
                    // The same request object is resent unchanged, so its captured principal and
                    // caller thread id still refer to the original caller.
                    _requestQueue.Enqueue(request);
                    reply = _replyQueue.Dequeue();
                }
            }
            // Failures caught on the worker are rethrown here, on the thread that asked for the
            // report.
            if (reply.Success == ReplySuccess.Exception)
                throw reply.Exception;
        }

        private static void ProcessReport() { //Basically an infinite loop
            while (true) {
                ReportRequest request = _requestQueue.Dequeue();
                try {

                    WriteTrace(request, "ReportQueueManager - Installed Printer Count - " 
                        + PrinterSettings.InstalledPrinters.Count.ToString());

                    //Should do this set on start up.
                    System.Threading.Thread.CurrentPrincipal = request.Principal;

                    WriteTrace(request, "ReportQueueManager - Thread Principal - " + 
                        Thread.CurrentPrincipal.Identity.Name + " - " + 
                        Thread.CurrentPrincipal.Identity.IsAuthenticated.ToString() + " - " +
                        Thread.CurrentPrincipal.Identity.AuthenticationType);

                    WriteTrace(request, "ReportQueueManager - " + request.CallingThreadId.ToString() + " - Running Report - " + 
                        request.ReportFileName);

                    ReportExporter reportixpt;

                    // An empty catalogue name selects the criteria-driven exporter; any other
                    // value selects the transient-data one.
                    if (string.IsNullOrEmpty(request.ReportCatalogue)) //Should be using a flag
                        reportixpt = new ReportExporter(request.AuditController, request.TransformId, request.ReportFileName, 
                            request.Criteria, request.ExportFilePath, request.Print, request.PrinterName);
                    else
                        reportixpt = new ReportExporter(request.AuditController, request.TransformId, request.ReportFileName, request.ReportCatalogue,
                            request.TransientData, request.ExportFilePath, request.Print, request.PrinterName);

                    WriteTrace(request, "ReportQueueManager - " + request.CallingThreadId.ToString() + " - Completed Running Report - " + request.ReportFileName);
                    reportixpt = null;

                    // Sent only after the constructor returns, because all exporting and printing
                    // happens inside it.
                    _replyQueue.Enqueue(new ReportReply {Success = ReplySuccess.Success});
                }
                catch (ThreadAbortException) {
                    // An abort from Shutdown or from a retry is rethrown before the general
                    // handler below, so no reply is queued for an aborted request.
                    throw;
                }
                catch (Exception ex) {
                    WriteTrace(request, "ReportQueueManager - " + request.CallingThreadId.ToString() + "ERROR Running Report - \r\n"
                        + ex);
                    // The exception object itself goes back so that RunReport can rethrow it; the
                    // loop then waits for the next request.
                    _replyQueue.Enqueue(new ReportReply {Success = ReplySuccess.Exception, Exception = ex, ExceptionMsg = ex.Message});
                }
            }
        }

        /// <summary>
        /// Skips tracing when the request has no audit controller; the id is copied to a local
        /// because the trace call takes it by reference.
        /// </summary>
        private static void WriteTrace(ReportRequest request, string message) {
            if (request.AuditController == null)    //If not passed or null
                return;
            string transformId = request.TransformId;
            request.AuditController.WriteTrace(ref transformId, ref message);
        }
    }

    /// <summary>
    /// Outcome of one request as sent back by the worker; Exception and ExceptionMsg are set only
    /// on failure.
    /// </summary>
    class ReportReply {
        public ReplySuccess Success { get; set; }
        public Exception Exception { get; set; }
        public string ExceptionMsg { get; set; }
    }


    class ReportRequest {
        /// <summary>
        /// Captures the creating thread's id and principal, so a request must be built on the
        /// thread whose identity the report should run under.
        /// </summary>
        public ReportRequest() {
            CallingThreadId = Thread.CurrentThread.ManagedThreadId;
            Principal = Thread.CurrentPrincipal;
        }
        public int CallingThreadId { get; private set; }
        public string ReportFileName { get; set; }
        public Dictionary<string, object> Criteria { get; set; }
        public string ExportFilePath { get; set; }
        public bool Print { get; set; }
        public string PrinterName { get; set; }
        public IPrincipal Principal { get; set; }
        /// <summary>
        /// A non-empty value switches the worker to the transient-data path, which uses
        /// TransientData in place of Criteria.
        /// </summary>
        public string ReportCatalogue { get; set; }
        public MetaDataObjectCollection TransientData { get; set; }
        public TransformAuditThunker AuditController { get; set; }
        public string TransformId { get; set; }
    }
    
    class ReportUtility {
        /// <summary>
        /// Turns one value into a single-value range by adding two keys. Example: "ACCOUNT" with
        /// "A001" adds ACCOUNT_FROM = A001 and ACCOUNT_TO = A001. Because Dictionary.Add is used,
        /// setting the same criterion twice throws ArgumentException.
        /// </summary>
        public static void SetCriteria(Dictionary<string, object> reportCriteria, string criteriaId, object value) {
			reportCriteria.Add(criteriaId + "_FROM", value);
			reportCriteria.Add(criteriaId + "_TO", value);
        }
    }
    
}

/*
 * Runs report exports on one dedicated STA worker thread, handing each request over through a
 * one-slot request queue and returning its outcome through a matching reply queue. Start and
 * Shutdown count users: the first Start creates the thread, and the Shutdown that brings the count
 * back to zero aborts it, so the two calls must be paired. RunReport enqueues a request and takes
 * the reply while holding the same lock that Start and Shutdown use, then rethrows any exception
 * the worker captured. The worker loop adopts the request's principal, builds a ReportExporter,
 * and posts a success or exception reply for each request.
 */
using System;
using System.Drawing.Printing;
using System.Threading;
using Pelrobex.Utils.Collections;

namespace Pelrobex.Connectors.Sage200
{
    internal class ReportQueueManager
    {
        /// <summary>
        /// The single worker thread, which is null until the first Start and set back to null by
        /// the final Shutdown.
        /// </summary>
        private static Thread _reportProcessor;
        /// <summary>
        /// Callers take turns under _syncLock, so one request and one reply are in flight at a time
        /// and each caller gets the reply to its own request.
        /// </summary>
        static BlockingQueue<ReportRequest> _requestQueue = new BlockingQueue<ReportRequest>(1);
        static BlockingQueue<ReportReply> _replyQueue = new BlockingQueue<ReportReply>(1);
        /// <summary>
        /// Number of Start calls not yet matched by a Shutdown; it only changes under _syncLock.
        /// </summary>
        static int _referenceCount;

        /// <summary>
        /// Guards the count and the thread, and also serialises RunReport, so a Start or Shutdown
        /// waits while a report is in flight.
        /// </summary>
        static object _syncLock = new object();

        public static void Start()
        {
            lock (_syncLock)
            {
                TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Start - Ref Cnt - " + _referenceCount);

                if (_referenceCount == 0)
                {
                    TraceWriter.WriteTrace("ReportQueueManager - Report Processor ACTUAL Start - Ref Cnt - " + _referenceCount);

                    _reportProcessor = new Thread(ProcessReport);
                    // The apartment state has to be set before the thread starts, because .NET
                    // rejects changing it afterwards.
                    _reportProcessor.SetApartmentState(ApartmentState.STA);
                    _reportProcessor.Start();
                }
                // For example, three Start calls leave the count at 3 with only one thread
                // created.
                ++_referenceCount;
            }

        }

        public static void Shutdown()
        {
            lock (_syncLock)
            {
                TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Shutdown - Ref Cnt - " + _referenceCount);
                --_referenceCount;
                // With a count of 3, only the third Shutdown reaches zero and stops the worker.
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
                _requestQueue.Enqueue(request);
                reply = _replyQueue.Dequeue();
            }

            // Only exception replies throw; the worker has already traced the full exception text.
            if (reply.Success == ReplySuccess.Exception)
                throw reply.Exception;

        }

        static void ProcessReport()
        {
            while (true)
            {
                ReportRequest request = _requestQueue.Dequeue();

                TraceWriter.WriteTrace("ReportQueueManager - Installed Printer Count - " + PrinterSettings.InstalledPrinters.Count);

                // The worker takes on the principal captured when the request was constructed, so
                // the report runs as the caller's identity rather than the worker's.
                System.Threading.Thread.CurrentPrincipal = request.Principal;

                TraceWriter.WriteTrace("ReportQueueManager - Thread Principal - " + System.Threading.Thread.CurrentPrincipal.Identity.Name + " - " +
                    System.Threading.Thread.CurrentPrincipal.Identity.IsAuthenticated + " - " + System.Threading.Thread.CurrentPrincipal.Identity.AuthenticationType);

                TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + " - Running Report - " + request.ReportFileName);

                ReportExporter reportExporter;
                try
                {
                    // A null or empty catalogue selects the criteria constructor; otherwise the
                    // catalogue and TransientData are used and Criteria is ignored.
                    if (string.IsNullOrEmpty(request.ReportCatalogue))
                    {
                        reportExporter = new ReportExporter(request.ReportFileName, request.Criteria, request.ExportFilePath, request.Print, request.PrinterName);
                    }
                    else
                    {
                        reportExporter = new ReportExporter(request.ReportFileName, request.ReportCatalogue,
                            request.TransientData, request.ExportFilePath, request.Print, request.PrinterName);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure becomes an exception reply, and the loop continues, so the
                    // waiting caller still receives a reply and the worker keeps serving.
                    TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + "ERROR Running Report - \r\n" + ex);
                    _replyQueue.Enqueue(new ReportReply() { Success = ReplySuccess.Exception, Exception = ex, ExceptionMsg = ex.Message });
                    reportExporter = null;
                    continue;
                }
                TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId + " - Completed Running Report - " + request.ReportFileName);

                _replyQueue.Enqueue(new ReportReply() { Success = ReplySuccess.Success });
                reportExporter = null;
                
            }
        }
    }

    enum ReplySuccess
    {
        Success,
        Exception,
    }

    /// <summary>
    /// Exception and ExceptionMsg are filled only when Success is Exception.
    /// </summary>
    class ReportReply
    {
        public ReplySuccess Success { get; set; }
        public Exception Exception { get; set; }
        public string ExceptionMsg { get; set; }
    }
}

/*
 * Runs report exports on one dedicated STA background thread and hands each caller's request to it
 * through blocking queues. Start and Shutdown reference-count that worker: the first Start creates
 * it, and the Shutdown that brings the count back to zero aborts it. RunReport needs a prior
 * Start, because only the worker dequeues requests. It then waits for the matching reply and
 * rethrows a failure on the caller's thread. Before each export the worker adopts the principal
 * captured in the request.
 */
using System;
using System.Threading;
using Pelrobex.Utils.Collections;
using System.Drawing.Printing;

namespace Pelrobex.Connectors.Sage200
{
	class ReportQueueManager
	{
		// Statics
		private static readonly BlockingQueue<ReportRequest> _requestQueue = new BlockingQueue<ReportRequest>(1);
		private static readonly BlockingQueue<ReportReply> _replyQueue = new BlockingQueue<ReportReply>(1);
		private static BlockingQueue<int> _processQueue = new BlockingQueue<int>(1);
		private static readonly object _syncLock = new object();
		private static Thread _reportProcessor;
		private static int _referenceCount = 0;

		// Statics
		public static void Start()
		{
			lock (_syncLock)
			{
				TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Start - Ref Cnt - " + _referenceCount.ToString());
				if (_referenceCount == 0)
				{
					TraceWriter.WriteTrace("ReportQueueManager - Report Processor ACTUAL Start - Ref Cnt - " + _referenceCount.ToString());
					_reportProcessor = new Thread(new ThreadStart(ProcessReport));
					// Apartment state has to be set before Start is called; the report export runs
					// under a single-threaded apartment.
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
				TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Shutdown - Ref Cnt - " + _referenceCount.ToString());
				// Decrementing first means only the call that balances the last Start aborts the
				// worker: two Starts give a count of 2, the first Shutdown leaves 1 and the second
				// reaches 0.
				_referenceCount--;
				if (_referenceCount == 0)
				{
					TraceWriter.WriteTrace("ReportQueueManager - Report Processor Try Shutdown - Ref Cnt - " + _referenceCount.ToString());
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
				// Start and Shutdown take this same lock, so they wait until an in-flight report
				// has replied.
				_requestQueue.Enqueue(request);
				reply = _replyQueue.Dequeue();
			}
			if (reply.Success == ReplySuccess.Exception)
			{
				throw reply.Exception;
			}
		}

		private static void ProcessReport()
		{
			while (true)
			{
				ReportRequest request = _requestQueue.Dequeue();

				TraceWriter.WriteTrace("ReportQueueManager - Installed Printer Count - " + PrinterSettings.InstalledPrinters.Count.ToString());
				// Adopt the identity captured when the request was built, so the export runs under
				// the calling thread's principal.
				Thread.CurrentPrincipal = request.Principal;
				TraceWriter.WriteTrace("ReportQueueManager - Thread Principal - " + Thread.CurrentPrincipal.Identity.Name + " - " + Thread.CurrentPrincipal.Identity.IsAuthenticated.ToString() + " - " + Thread.CurrentPrincipal.Identity.AuthenticationType);
				TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId.ToString() + " - Running Report - " + request.ReportFileName);
				try
				{
					// Without a catalogue the criteria dictionary drives the report; with one, the
					// catalogue and TransientData are used and Criteria is not passed.
					if (String.IsNullOrEmpty(request.ReportCatalogue))
					{
						new ReportExporter(request.ReportFileName, request.Criteria, request.ExportFilePath, request.Print, request.PrinterName);
					}
					else
					{
						new ReportExporter(request.ReportFileName, request.ReportCatalogue, request.TransientData, request.ExportFilePath, request.Print, request.PrinterName);
					}
				}
				catch (Exception exc)
				{
					TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId.ToString() + " - ERROR Running Report - \r\n" + exc?.ToString());
					_replyQueue.Enqueue(new ReportReply() { Success = ReplySuccess.Exception, Exception = exc, ExceptionMsg = exc.Message });
					// Skipping the success reply keeps the reply queue in step with the request
					// queue, so a failed request produces only its exception reply.
					continue;
				}
				TraceWriter.WriteTrace("ReportQueueManager - " + request.CallingThreadId.ToString() + " - Completed Running Report - " + request.ReportFileName);
				_replyQueue.Enqueue(new ReportReply() { Success = ReplySuccess.Success });
			}
		}
	}
    class ReportReply
    {
        public ReplySuccess Success { get; set; }

        public Exception Exception { get; set; }

        public string ExceptionMsg { get; set; }
    }
}

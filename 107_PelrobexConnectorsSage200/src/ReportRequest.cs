/*
 * Describes one report job for the queue worker; the constructor snapshots the creating thread's
 * id and principal, so the worker can run the report as that caller and tag its trace lines with
 * the caller's thread.
 */
using Sage.ObjectStore;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace Pelrobex.Connectors.Sage200
{
    class ReportRequest
    {
        public ReportRequest()
        {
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

        public string ReportCatalogue { get; set; }

		public MetaDataObjectCollection TransientData { get; set; }
	}
}

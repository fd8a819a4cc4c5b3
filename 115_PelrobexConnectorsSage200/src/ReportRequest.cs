/*
 * Carries one report job from a caller to the worker thread. The constructor records the creating
 * thread's id and principal, so a request must be built on the thread whose identity the report
 * should run under.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using Sage.ObjectStore;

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
        public Dictionary<string,object> Criteria { get; set; }
        public string ExportFilePath { get; set; }
        public bool Print { get; set; }
        public string PrinterName { get; set; }
        public IPrincipal Principal { get; set; }
        /// <summary>
        /// When set, the catalogue and TransientData replace Criteria.
        /// </summary>
        public string ReportCatalogue { get; set; }
        public MetaDataObjectCollection TransientData { get; set; }
    }

}

/*
 * Writes diagnostic lines, each prefixed with the managed thread ID, to SageCRM.log when the
 * SAGECRMTRC configuration setting converts to true. They also go to the debug output when a
 * debugger is attached. Trace reads the setting once and caches it, and an absent setting leaves
 * tracing off.
 */
using System;
using System.Diagnostics;
using System.Threading;

using Pelrobex.Log;

using Pelrobex.Utils;

namespace Pelrobex.Connectors.SageCRM
{
    class TraceWriter
    {
        private const string SAGE_CRM_TRACE = "SAGECRMTRC";

        private const string SAGE_CRM_TRACE_FILENAME = "SageCRM.log";

        private static bool _trace;
        private static bool _traceLoaded;

        public static bool Trace
        {
            get
            {
                if (!_traceLoaded)
                {
                    if (ConfigurationUtil.HasConfigSetting(SAGE_CRM_TRACE))
                    {
                        _trace = Converter.ConvertTo<bool>(ConfigurationUtil.ConfigurationSetting(SAGE_CRM_TRACE));
                    }
                    // Marked as loaded even when the setting is absent, so the configuration is
                    // checked once and later changes are not picked up.
                    _traceLoaded = true;
                }
                return _trace;
            }
        }
        public static void WriteTrace(string message)
        {
            if (TraceWriter.Trace)
            {
                message = Thread.CurrentThread.ManagedThreadId + " - " + message;

                if (Debugger.IsAttached)
                {
                    Debug.WriteLine(message);
                }

                TraceUtility.WriteToTrace(TraceWriter.SAGE_CRM_TRACE_FILENAME, message);
            }
        }

    }
}

/*
 * Gives the connector one switch for tracing, read from configuration on first use and then
 * cached. When the switch is on, WriteTrace sends messages to a dedicated log file, each tagged
 * with the calling thread's id.
 */
using System;
using System.Diagnostics;
using Pelrobex.Utils;
using Pelrobex.Log;
using System.Threading;


namespace Pelrobex.Connectors.SageCRM
{
    internal class TraceWriter
    {
        private const string SAGE_CRM_TRACE = "SAGECRMTRC";
        private const string SAGE_CRM_TRACE_FILENAME = "SageCRM.log";

        private static bool _trace = false;
        private static bool _traceLoaded = false;


        // Get the trace value
        public static bool Trace
        {
            get
            {
                // Configuration is read only once; later changes to the setting are not seen.
                if (!_traceLoaded)
                {
                    if (ConfigurationUtil.HasConfigSetting(SAGE_CRM_TRACE))
                    {
                        // Without the setting, _trace stays false and tracing is off.
                        _trace = Converter.ConvertTo<bool>(ConfigurationUtil.ConfigurationSetting(SAGE_CRM_TRACE));
                    }
                    _traceLoaded = true;
                }
                return _trace;

            }
        }

        /// <summary>
        ///     Write to the trace
        /// </summary>
        /// <param name="message"></param>
        public static void WriteTrace(string message)
        {
            if (Trace)
            {
                // The thread id separates lines written by concurrent imports, e.g. "7 - Deleting
                // - ...".
                message = Thread.CurrentThread.ManagedThreadId.ToString() + " - " + message;

                TraceUtility.WriteToTrace(SAGE_CRM_TRACE_FILENAME, message);
            }
        }
    }
}

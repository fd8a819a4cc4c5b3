/*
 * Writes trace lines tagged with the thread id to the Sage200.log trace file when the SAGE200TRC
 * setting enables tracing. The same lines also go to debug output when a debugger is attached.
 */
using System.Diagnostics;
using System.Threading;
using Pelrobex.Log;

namespace Pelrobex.Connectors.Sage200
{
    class TraceWriter
    {
        #region Constants

        private const string SAGE_200_TRACE = "SAGE200TRC";
        private const string SAGE_200_TRACE_FILENAME = "Sage200.log";

        #endregion //Constants

        /// <summary>
        /// Reads the setting once and caches it; a missing setting leaves tracing off.
        /// </summary>
        public static bool Trace
        {
            get
            {
                if (!_traceLoaded)
                {
                    if (Utils.ConfigurationUtil.HasConfigSetting(SAGE_200_TRACE))
                        _trace = Utils.Converter.ConvertTo<bool>(Utils.ConfigurationUtil.ConfigurationSetting(SAGE_200_TRACE));

                    _traceLoaded = true;
                }
                return _trace;
            }
        }

        public static void WriteTrace(
            string message
            )
        {
            // Tests the cached flag rather than Trace, so nothing is written until Trace has been
            // read at least once.
            if (_trace == true)
            {
                // Prefixes the managed thread id, so thread 7 produces "7 - message".
                message = Thread.CurrentThread.ManagedThreadId.ToString() + " - " + message;

                if (Debugger.IsAttached)
                    Debug.WriteLine(message);

                TraceUtility.WriteToTrace(
                    SAGE_200_TRACE_FILENAME,
                    message);
            }
        }

        #region Private Data

        private static bool _trace = false;
        private static bool _traceLoaded = false;

        #endregion // Private Data
    }
}

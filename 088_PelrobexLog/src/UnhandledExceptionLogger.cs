using System;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;

namespace Pelrobex.Log
{
    //wrapper class for unhandled / logging to trace file
    //if FileSystem exception (say drive full) not handled in constructor
    public static class UnhandledExceptionLogger
    {
        /// <summary>
        /// Writes ex.ToString(), with type, message and stack, to the audit log errors file under
        /// DebugPath. A failure to open that file still throws.
        /// </summary>
        public static void WriteExceptionToLog(Exception ex, ConfigurationServices configurationServices)
        {
            TraceUtility.WriteToTrace(GlobalResources.AUD_LOG_ERRORS_FILE_NAME, ex.ToString(), configurationServices);
        }

        /// <summary>
        /// The same, to the errors file under ConfigurationUtil.DebugPath, for callers with no ConfigurationServices
        /// (the COM interop classes).
        /// </summary>
        public static void WriteExceptionToLog(Exception ex)
        {
            TraceUtility.WriteToTrace(GlobalResources.AUD_LOG_ERRORS_FILE_NAME, ex.ToString());
        }
    }
}

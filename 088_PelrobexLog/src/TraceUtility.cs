/*
 * Appends timestamped messages to trace files in the debug folder. OpenTraceStream retries an
 * append open that fails with IOException, sleeping between tries, and WriteToTrace frames each
 * message with line breaks.
 */
using System.IO;
using Pelrobex.Utils.Services;
using System;
using System.Threading;

namespace Pelrobex.Log
{
    public class TraceUtility
    {
        /// <summary>
        /// Sleep in ms after each failed open. The last entry is never slept on, because the sixth
        /// failure rethrows. Example: five waits of 10+30+50+100+200 = 390 ms come before the final
        /// attempt.
        /// </summary>
        private static readonly int[] _errorsFileOpenFallback = new int[] { 10, 30, 50, 100, 200, 200 };

        /// <summary>
        /// Each message becomes CRLF, time - message, CRLF, so consecutive entries are separated by
        /// a blank line.
        /// </summary>
        private const string STD_TRACE_FMT = "\r\n{0} - {1}\r\n";

        public static FileStream OpenTraceStream(string fileName, ConfigurationServices configurationServices)
        {
            var lastIndex = _errorsFileOpenFallback.GetUpperBound(0);
            var filePath = configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.DebugPath,  fileName);
            for (var index = 0; index <= lastIndex; index++)
            {
                try
                {
                    // Other exceptions, such as access denied, are not retried.
                    return new FileStream(filePath, FileMode.Append, FileAccess.Write);                    
                }
                catch (IOException)
                {
                    if (index >= lastIndex)
                        throw;
                    Thread.Sleep(_errorsFileOpenFallback[index]);
                }
            }
            return null;
        }

        /// <summary>
        /// Appends to the trace file of that name in the configured debug folder (ConfigurationUtil.DebugPath).
        /// </summary>
        public static void WriteToTrace(string fileName, string message)
        {
            // This overload opens the file once with no retry, so a locked file throws.
            using (var sw = new StreamWriter(new FileStream(Path.Combine(Pelrobex.Utils.ConfigurationUtil.DebugPath(), fileName), FileMode.Append, FileAccess.Write)))
            {
                sw.Write(String.Format(STD_TRACE_FMT, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), message));
            }
        }

        public static void WriteToTrace(string fileName, string message, ConfigurationServices configurationServices)
        {
            using (var strm = OpenTraceStream(fileName, configurationServices))
            {
                using (var sw = new StreamWriter(strm))
                {
                    sw.Write(String.Format(STD_TRACE_FMT, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), message));
                }
            }
        }
    }
}

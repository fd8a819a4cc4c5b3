/*
 * Writes an error entry to the Windows Application event log under a fixed source. If anything in
 * that write throws, it appends the entry to a text file in the configured debug directory
 * instead. The string overloads wrap a message in a new ErrorEntry with LogType Error and forward
 * it to the entry overloads, so both paths format the same fields.
 */
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using System;
using System.Diagnostics;

namespace Pelrobex.Utils.Windows.Implementation
{
    public class EventLogWriter : IEventLogWriter
    {
        private ConfigurationServices _configurationServices;

        /// <summary>
        /// Event ID passed with every entry, both informational and error ones.
        /// </summary>
        private const Int32 EVTLOG_ERR_CODE = 100;

        public EventLogWriter(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }

        public void WriteErrorToEventLog(ErrorEntry logEntry, bool isInfomational)
        {
            try
            {
                EventLogEntryType eventType;

                // The flag only picks the event type; the entry's own LogType is still written
                // into the message unchanged.
                if (isInfomational == true)
                {
                    eventType = EventLogEntryType.Information;
                }
                else
                {
                    eventType = EventLogEntryType.Error;
                }

                // The arguments fill the resource format by position, with the newline first;
                // InstanceId and Source are left out here, though the file format includes them.
                String eventLogMsg = String.Format(WindowsImplementationRsrc.EVT_LOG_MSG_FMT,
                                                    Environment.NewLine,
                                                    logEntry.ProcessDate,
                                                    logEntry.LogType,
                                                    logEntry.ProcessId,
                                                    logEntry.TransformId,
                                                    logEntry.ResultCode,
                                                    logEntry.ErrorReason);
                EventLog.WriteEntry(GlobalResources.EVENT_LOG_SOURCE_APP_NAME,
                                    eventLogMsg,
                                    eventType,
                                    EVTLOG_ERR_CODE);
            }
            catch (Exception)
            {
                // Exceptions thrown while writing the fallback file are not caught here and reach
                // the caller.
                this.WriteErrorToLogFile(logEntry);
            }
        }
        /// <summary>
        /// A plain message logged this way gets the Error event type unless the caller passes true.
        /// </summary>
        public void WriteErrorToEventLog(string eventMsg, bool isInfomational = false)
        {
            ErrorEntry logEntry = new ErrorEntry();
            logEntry.ErrorReason = eventMsg;
            logEntry.LogType = LogEntryType.Error;
            this.WriteErrorToEventLog(logEntry, isInfomational);
        } 

        // Log error in a text file so that error is not lost if error logging to log database fail
        public void WriteErrorToLogFile(ErrorEntry logEntry)
        {
            var fileSystem = _configurationServices.FileSystem;

            String logFileName = fileSystem.Path.Combine(_configurationServices.ConfigurationProvider.DebugPath, GlobalResources.ERRLOG_LOG_FILE);
            String logSpacer = GlobalResources.ERRLOG_LOG_SPACER;

            String errMsg = String.Format(WindowsImplementationRsrc.ERR_LOG_MSG_FMT,
                                          logEntry.ProcessDate,
                                          logEntry.LogType,
                                          logEntry.ProcessId,
                                          logEntry.TransformId,
                                          logEntry.InstanceId,
                                          logEntry.ResultCode,
                                          logEntry.Source,
                                          logEntry.ErrorReason);

            // The true argument opens the file in append mode, so each entry goes after the
            // earlier ones and the file is created on first use.
            using (var log = fileSystem.StreamWriter.CreateStreamWriter(logFileName, true))
            {
                log.Write(errMsg);
            }

        }

        public void WriteErrorToLogFile(String errMsg)
        {
            ErrorEntry logEntry = new ErrorEntry();
            logEntry.ErrorReason = errMsg;
            logEntry.LogType = LogEntryType.Error;
            this.WriteErrorToLogFile(logEntry);
        }
    }
}

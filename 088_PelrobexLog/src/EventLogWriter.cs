/*
 * Writes error entries to the system event log under a fixed source name, and appends them as a
 * line to a file under the configured debug path when that write throws. The string overloads wrap
 * a message in a fresh entry and hand it to the entry overloads. The file path has no catch of its
 * own, so its failures propagate out of either caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Log
{
    public class EventLogWriter
    {
        public static void WriteErrorToEventLog(ErrorEntry logEntry, bool isInfomational)
        {
            try
            {
                EventLogEntryType EventType;
                // The flag picks only the event type; the message and event ID are the same either
                // way.
                if (isInfomational)
                    EventType = EventLogEntryType.Information;
                else
                    EventType = EventLogEntryType.Error;

                string message = string.Format(LogRsrc.EVT_LOG_MSG_FMT, Environment.NewLine, logEntry.ProcessDate, logEntry.LogType,
                    logEntry.ProcessId, logEntry.TransformId, logEntry.ResultCode, logEntry.ErrorReason);
                
                EventLog.WriteEntry(GlobalResources.EVENT_LOG_SOURCE_APP_NAME, message, EventType, LogRsrc.EVTLOG_ERR_CODE);
            }
            catch (Exception)
            {
                //if we cannot write to the event log then we need to resort to writing to a log file
                WriteErrorToLogFile(logEntry);
            }
        }

        public static void WriteErrorToEventLog(string eventMsg, bool isInfomational)
        {
            ErrorEntry logEntry = new ErrorEntry();
            logEntry.ErrorReason = eventMsg;
            // LogType stays Error even for informational writes, so only the event type reflects
            // the flag.
            logEntry.LogType = LogEntryType.Error;
            WriteErrorToEventLog(logEntry, isInfomational);
        }
        

        public static void WriteErrorToLogFile(ErrorEntry logEntry)
        {
            string LogPath = Path.Combine(ConfigurationUtil.DebugPath(), GlobalResources.ERRLOG_LOG_FILE);
            string Spacer = GlobalResources.ERRLOG_LOG_SPACER;

            using (FileStream LogFileStream = new FileStream(LogPath, FileMode.Append, FileAccess.Write))
            {
                // Unlike the event log message, this line also carries InstanceId and Source.
                string message = string.Format(LogRsrc.ERR_LOG_MSG_FMT, logEntry.ProcessDate, logEntry.LogType, logEntry.ProcessId, logEntry.TransformId, logEntry.InstanceId, 
                    logEntry.ResultCode, logEntry.Source, logEntry.ErrorReason);

                StreamWriter LogWriter = new StreamWriter(LogFileStream);
                LogWriter.WriteLine(message);
                // Closing the writer flushes its buffered text before the stream is disposed.
                LogWriter.Close();
            }
        }

        public static void WriteErrorToLogFile(string errMsg)
        {
            ErrorEntry logEntry = new ErrorEntry();
            logEntry.ErrorReason = errMsg;
            logEntry.LogType = LogEntryType.Error;
            WriteErrorToLogFile(logEntry);
        }
    }
}

/*
 * List-backed collection of log entries that COM clients build up and AuditControllerInterop reads
 * through LogEntries when converting them to error entries.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("91FE185B-6388-4E5E-B78F-FFF826841734")]
    [ProgId("PelrobexData.LogEntryCollection")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class LogEntryCollection : ILogEntryCollection
    {
        public LogEntryCollection()
        {
            LogEntries = new List<LogEntry>();
        }

        public List<LogEntry> LogEntries { get; }

        /// <summary>
        /// Returns a new entry without adding it; the caller must pass it to Add for it to be
        /// counted or converted.
        /// </summary>
        public LogEntry CreateNewLogEntry()
        {
            return new LogEntry();
        }

        public int Count => LogEntries.Count;

        /// <summary>
        /// Appends the entry as given, with no check for null or duplicates, so an entry added
        /// twice is converted twice.
        /// </summary>
        public void Add(LogEntry logEntry)
        {
            LogEntries.Add(logEntry);
        }
    }
}

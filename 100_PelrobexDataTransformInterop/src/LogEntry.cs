/*
 * Log entry that a COM client fills in before adding it to a LogEntryCollection, which is then
 * passed to the audit controller.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("4CEE42BF-F29E-4265-A9BB-551CDB00E1F9")]
    [ProgId("PelrobexData.LogEntry")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class LogEntry : ILogEntry
    {
        /// <summary>
        /// Captured once as local time when the entry is created, not when it is logged, and it
        /// cannot be changed afterwards.
        /// </summary>
        public DateTime ProcessDate { get; } = DateTime.Now;

        public int LogType { get; set; }

        /// <summary>
        /// The string properties start as string.Empty, so reading one returns null only if a
        /// caller has set null.
        /// </summary>
        public string ErrorReason { get; set; } = string.Empty;

        public string ResultCode { get; set; } = string.Empty;

        public string Source { get; set; } = string.Empty;

        public string TransformId { get; set; } = string.Empty;
    }
}

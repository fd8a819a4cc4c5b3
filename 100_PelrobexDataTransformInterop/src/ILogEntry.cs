/*
 * COM dual interface for a single audit log entry that a COM client fills in and adds to a
 * LogEntryCollection.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("66C0B47E-94B7-46A7-A211-A3580C1C22AE")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILogEntry
    {
        /// <summary>
        /// Read-only: the implementation fixes the entry's creation time, and COM clients cannot
        /// set it.
        /// </summary>
        DateTime ProcessDate { get; }

        int LogType { get; set; }

        string ErrorReason { get; set; }

        string ResultCode { get; set; }

        string Source { get; set; }

        string TransformId { get; set; }
    }
}

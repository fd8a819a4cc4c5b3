/*
 * COM dual interface for building a batch of log entries; CreateNewLogEntry only makes an entry,
 * which must then be passed to Add to be counted.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("7E38CC71-65FA-4609-ACE7-BE65D79AF8F9")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILogEntryCollection
    {
        LogEntry CreateNewLogEntry();

        int Count { get; }

        void Add(LogEntry logEntry);
    }
}

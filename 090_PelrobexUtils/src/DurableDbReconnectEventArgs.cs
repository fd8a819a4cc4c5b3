using System;

namespace Pelrobex.Utils
{
    /// <summary>
    /// States a durable database connection reports when its connection changes.
    /// </summary>
    public enum DurableDbReconnectEventEnum
    {
        Connected,
        Disconnected,
        Exception,
        Faulted,
        CommandFailure
    }

    /// <summary>
    /// Handles the connection changes of a durable database connection.
    /// </summary>
    public delegate void DbReconnectEventHandler(object sender, DurableDbReconnectEventArgs e);

    /// <summary>
    /// The new connection state, and the exception behind it when there was one.
    /// </summary>
    public class DurableDbReconnectEventArgs : EventArgs
    {
        public DurableDbReconnectEventArgs(DurableDbReconnectEventEnum eventType, Exception exception = null)
        {
            EventType = eventType;
            Exception = exception;
        }

        public DurableDbReconnectEventEnum EventType { get; }

        public Exception Exception { get; }
    }
}

using System;

namespace Pelrobex.Utils.DBEvolution
{
    /// <summary>
    /// A status message raised while the database is created or updated.
    /// </summary>
    public class MessagingEventArgs : EventArgs
    {
        public MessagingEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}

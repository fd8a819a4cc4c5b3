/*
 * Carries which StreamEvent occurred; the value is set once at construction.
 */
using System;

namespace Pelrobex.Utils
{
    public class EventableMemoryStreamEventArgs : EventArgs
    {
        public EventableMemoryStreamEventArgs(StreamEvent streamEvent)
        {
            this.StreamEvent = streamEvent;
        }

        public StreamEvent StreamEvent { get; private set; }
    }
}

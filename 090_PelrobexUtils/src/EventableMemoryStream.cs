/*
 * Wraps a MemoryStream so that reads, writes and flushes raise OnStreamEvent for subscribers.
 */
using System.IO;

namespace Pelrobex.Utils
{
    public class EventableMemoryStream : MemoryStream
    {
        public EventableMemoryStream()
        : base() { }

        public EventableMemoryStream(int capacity)
            : base(capacity) { }

        public EventableMemoryStream(byte[] buffer)
            : base(buffer) { }

        public event EventableStreamEventHandler OnStreamEvent;

        /// <summary>
        /// The base read runs first, so handlers see the stream after the read; the event fires
        /// even when nothing was read at the end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int result = base.Read(buffer, offset, count);
            RaiseEvent(StreamEvent.Read);
            return result;
        }

        public override int ReadByte()
        {
            int result = base.ReadByte();
            RaiseEvent(StreamEvent.Read);
            return result;
        }

        public override void WriteByte(byte value)
        {
            base.WriteByte(value);
            RaiseEvent(StreamEvent.Write);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            base.Write(buffer, offset, count);
            RaiseEvent(StreamEvent.Write);
        }

        /// <summary>
        /// Only raises the event; the base Flush is not called, and for MemoryStream it does
        /// nothing anyway.
        /// </summary>
        public override void Flush()
        {
            RaiseEvent(StreamEvent.Flush);
        }

        /// <summary>
        /// Without subscribers the null check skips the call, so no event args object is created.
        /// </summary>
        private void RaiseEvent(StreamEvent evt)
        {
            if (this.OnStreamEvent != null)
                this.OnStreamEvent(this, new EventableMemoryStreamEventArgs(evt));
        }
    }
}

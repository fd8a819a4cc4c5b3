// Stand-in for the MSMQ.Messaging package: a queue message. On send the formatter writes the body
// to BodyStream and the message is stored as one file (see MessageQueue); on receive the body is
// read back through the receiving queue's formatter when Body is first read.
using System;
using System.IO;
using System.Text;

namespace MSMQ.Messaging
{
    public class Message
    {
        private object _body;
        private bool _hasBody;

        public Message()
        {
        }

        public Message(object body, IMessageFormatter formatter)
        {
            Body = body;
            Formatter = formatter;
        }

        public object Body
        {
            get
            {
                if (!_hasBody && BodyStream != null)
                {
                    if (Formatter == null)
                    {
                        throw new InvalidOperationException("No formatter is set to read the message body.");
                    }
                    _body = Formatter.Read(this);
                    _hasBody = true;
                }
                return _body;
            }
            set
            {
                _body = value;
                _hasBody = true;
            }
        }

        public Stream BodyStream { get; set; }

        public int BodyType { get; set; }

        public Guid ConnectorType { get; set; }

        public string CorrelationId { get; set; }

        public IMessageFormatter Formatter { get; set; }

        /// <summary>
        /// The id set by WriteTo is a bare GUID string, whereas MSMQ message ids are a GUID, a
        /// backslash and a number.
        /// </summary>
        public string Id { get; private set; }

        public string Label { get; set; }

        public MessageQueue ResponseQueue { get; set; }

        public TimeSpan TimeToBeReceived { get; set; } = MessageQueue.InfiniteTimeout;

        public bool UseJournalQueue { get; set; }

        /// <summary>
        /// Kept internal here for expiry checks; the MSMQ Message exposes SentTime publicly.
        /// </summary>
        internal DateTime SentTime { get; private set; }

        internal bool HasExpired =>
            TimeToBeReceived != MessageQueue.InfiniteTimeout && DateTime.UtcNow - SentTime > TimeToBeReceived;

        /// <summary>
        /// Gives the message a new id and writes it, its body formatted by its own formatter or else
        /// the queue's.
        /// </summary>
        internal string WriteTo(Stream stream, IMessageFormatter queueFormatter)
        {
            if (_hasBody)
            {
                IMessageFormatter formatter = Formatter ?? queueFormatter
                    ?? throw new InvalidOperationException("No formatter is set to write the message body.");
                formatter.Write(this, _body);
            }
            Id = Guid.NewGuid().ToString();
            SentTime = DateTime.UtcNow;
            byte[] body = new byte[0];
            if (BodyStream != null)
            {
                MemoryStream copy = new MemoryStream();
                BodyStream.Position = 0;
                BodyStream.CopyTo(copy);
                BodyStream.Position = 0;
                body = copy.ToArray();
            }
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                WriteText(writer, Id);
                WriteText(writer, Label);
                WriteText(writer, CorrelationId);
                WriteText(writer, ResponseQueue?.Path);
                writer.Write(TimeToBeReceived.Ticks);
                writer.Write(SentTime.Ticks);
                writer.Write(UseJournalQueue);
                writer.Write(BodyType);
                writer.Write(ConnectorType.ToByteArray());
                writer.Write(body.Length);
                writer.Write(body);
            }
            return Id;
        }

        internal static Message ReadFrom(Stream stream, IMessageFormatter formatter)
        {
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                Message message = new Message { Formatter = formatter };
                message.Id = ReadText(reader);
                message.Label = ReadText(reader);
                message.CorrelationId = ReadText(reader);
                string responseQueue = ReadText(reader);
                message.ResponseQueue = responseQueue == null ? null : new MessageQueue(responseQueue);
                message.TimeToBeReceived = new TimeSpan(reader.ReadInt64());
                message.SentTime = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
                message.UseJournalQueue = reader.ReadBoolean();
                message.BodyType = reader.ReadInt32();
                message.ConnectorType = new Guid(reader.ReadBytes(16));
                message.BodyStream = new MemoryStream(reader.ReadBytes(reader.ReadInt32()));
                return message;
            }
        }

        private static void WriteText(BinaryWriter writer, string text)
        {
            writer.Write(text != null);
            if (text != null)
            {
                writer.Write(text);
            }
        }

        private static string ReadText(BinaryReader reader) =>
            reader.ReadBoolean() ? reader.ReadString() : null;
    }
}

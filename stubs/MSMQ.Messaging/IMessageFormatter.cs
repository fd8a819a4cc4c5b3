// Stand-in for the MSMQ.Messaging package: the formatter contract that writes a message body to
// Message.BodyStream and reads it back.
using System;

namespace MSMQ.Messaging
{
    public interface IMessageFormatter : ICloneable
    {
        bool CanRead(Message message);

        object Read(Message message);

        void Write(Message message, object obj);
    }
}

// Stand-in for the MSMQ.Messaging package: the error of a queue operation, with its code. A wait
// that ends without a message carries IOTimeout and the text Message Queuing gives for it.
using System;

namespace MSMQ.Messaging
{
    public enum MessageQueueErrorCode
    {
        IOTimeout,
        QueueNotFound,
        QueueExists
    }

    public class MessageQueueException : Exception
    {
        internal MessageQueueException(MessageQueueErrorCode errorCode)
            : base(TextOf(errorCode))
        {
            MessageQueueErrorCode = errorCode;
        }

        public MessageQueueErrorCode MessageQueueErrorCode { get; }

        private static string TextOf(MessageQueueErrorCode errorCode)
        {
            switch (errorCode)
            {
                case MessageQueueErrorCode.IOTimeout:
                    return "Timeout for the requested operation has expired.";
                case MessageQueueErrorCode.QueueExists:
                    return "A queue with the same path name already exists.";
                default:
                    return "The queue does not exist or you do not have sufficient permissions to perform the operation.";
            }
        }
    }
}

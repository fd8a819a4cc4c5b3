/*
 * Supplies fixed names for the send, reply and control queues, as MSMQ paths to private queues on
 * the local machine, where "." stands for this machine.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public class LocalMessageQueueNameProvider : IMessageQueueNameProvider
    {
        private const string SEND_QUEUE_NAME = @".\PRIVATE$\PelrobexHttpSendQueue";
        private const string REPLY_QUEUE_NAME = @".\PRIVATE$\PelrobexHttpReplyQueue";
        private const string CONTROL_QUEUE_NAME = @".\PRIVATE$\PelrobexHttpControlQueue";

        public string SendQueueName { get; } = SEND_QUEUE_NAME;

        public string ReplyQueueName { get; } = REPLY_QUEUE_NAME;

        public string ControlQueueName { get; } = CONTROL_QUEUE_NAME;
    }
}

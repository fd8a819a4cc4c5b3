/*
 * Supplies the names of the send, reply and control queues.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public interface IMessageQueueNameProvider
    {
        string SendQueueName { get; }
        string ReplyQueueName { get; }
        string ControlQueueName { get; }
    }
}

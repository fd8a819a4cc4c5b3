/*
 * Root that exposes the message factory and the queue factory.
 */
#nullable enable
namespace Pelrobex.Utils.Messaging.Model
{
    public interface IMessageSystem
    {
        IMessageFactory MessageFactory { get; }

        IMessageQueueFactory MessageQueueFactory { get; }
    }
}

using Pelrobex.Utils.Messaging.Model;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Informations concernant le MSMQ.
    /// </summary>
    public class MessageSystem : IMessageSystem
    {
        /// <summary>
        /// Constructeur de la classe MessageSystem.
        /// </summary>
        public MessageSystem()
        {
            // One factory instance is built first and given to the queue factory. Messages created
            // directly and messages received from queues then share one factory and one system.
            // The factories only store the system reference during construction.
            MessageFactory messageFactory = new MessageFactory(this);
            MessageFactory = messageFactory;
            MessageQueueFactory = new MessageQueueFactory(this, messageFactory);
        }
        #region Propriétés - IMessageSystem
        /// <summary>
        /// Fabrique d'instances de messages.
        /// </summary>
        public IMessageFactory MessageFactory { get; }
        /// <summary>
        /// Fabrique d'instances de files de messages.
        /// </summary>
        public IMessageQueueFactory MessageQueueFactory { get; }
        #endregion
    }
}

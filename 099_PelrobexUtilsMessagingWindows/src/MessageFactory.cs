using Pelrobex.Utils.Messaging.Model;
using System;
using System.Text.Json;
using MSQMMessage = MSMQ.Messaging.Message;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Implémente <see cref="IMessageFactory"/> pour créer des instance de message.
    /// </summary>
    [Serializable]
    public class MessageFactory : IMessageFactory
    {
        /// <summary>
        /// The parent system is shared with every message wrapper this factory builds. The overload
        /// taking a body attaches the JSON formatter at once but does not pass the options to the
        /// wrapper. That wrapper's ResponseQueue then uses default JSON options.
        /// </summary>
        private readonly MessageSystem _messageSystem;
        /// <summary>
        /// Constructeur de la classe <see cref="MessageFactory"/>.
        /// </summary>
        /// <param name="messageSystem">Système de message parent. Ne peut pas être null.</param>
        public MessageFactory(MessageSystem messageSystem)
        {
            // A null system is rejected, so every wrapper built here has a parent.
            _messageSystem = messageSystem ?? throw new ArgumentNullException(nameof(messageSystem));
        }
        #region Propriétés - IMessageSystemEntity
        /// <summary>
        /// Système de message parent.
        /// </summary>
        public IMessageSystem MessageSystem => _messageSystem;
        #endregion
        #region Méthodes - Private
        /// <summary>
        /// Crée une instance de message générique
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="message">Instance de message.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de message de type <see cref="IMessage{T}"/>.</returns>
        internal IMessage<T> Create<T>(MSQMMessage message, JsonSerializerOptions? jsonSerializerOptions = null) =>
            new MSMQMessage<T>(message, _messageSystem, this, jsonSerializerOptions);
        #endregion
        #region Méthodes - IMessageFactory
        /// <summary>
        /// Crée une instance de message générique
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de message de type <see cref="IMessage{T}"/>.</returns>
        public IMessage<T> Create<T>(JsonSerializerOptions jsonSerializerOptions = null) =>
             new MSMQMessage<T>(new MSQMMessage(), _messageSystem, this, jsonSerializerOptions);
        /// <summary>
        /// Crée une instance de message générique
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="body">Corps du message.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de message de type <see cref="IMessage{T}"/>.</returns>
        public IMessage<T> Create<T>(T body, JsonSerializerOptions jsonSerializerOptions = null) =>
             new MSMQMessage<T>(new MSQMMessage(body, new JsonMessageFormatter<T>(jsonSerializerOptions)), _messageSystem, this);
        #endregion
    }
}

using MSMQ.Messaging;
using Pelrobex.Utils.Messaging.Model;
using System;
using System.Text.Json;
using MSMQMessage = MSMQ.Messaging.Message;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Classe de message de la plate-forme MSMQ.
    /// </summary>
    /// <typeparam name="T">Type générique du corps du message.</typeparam>
    [Serializable]
    public class MSMQMessage<T> : IMessage<T>
    {
        /// <summary>
        /// All properties read and write straight through to this library message, so changes made
        /// here are what gets sent.
        /// </summary>
        private readonly MSMQMessage _messageInstance;
        private readonly MessageSystem _messageSystem;
        private readonly MessageFactory _messageFactory;
        /// <summary>
        /// These options are used only to build the ResponseQueue wrapper. Body serialization uses
        /// the formatter set on the message or the queue.
        /// </summary>
        private readonly JsonSerializerOptions? _jsonSerializerOptions;
        #region Constructeurs/Destructeurs
        /// <summary>
        /// Constructeur de la classe <see cref="MSMQMessage{T}"/>.
        /// </summary>
        /// <param name="message">Message <see cref="MSMQMessage"/>.</param>
        /// <param name="messageSystem">Système message.</param>
        /// <param name="messageFactory">Fabrique de message.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        internal MSMQMessage(MSMQMessage message, MessageSystem messageSystem, MessageFactory messageFactory, JsonSerializerOptions? jsonSerializerOptions = null)
        {
            // The message, system and factory must be non-null. The options may be null.
            _messageInstance = message ?? throw new ArgumentNullException(nameof(message));
            _messageSystem = messageSystem ?? throw new ArgumentNullException(nameof(messageSystem));
            _messageFactory = messageFactory ?? throw new ArgumentNullException(nameof(messageFactory));
            _jsonSerializerOptions = jsonSerializerOptions;
        }
        #endregion
        #region Propriétés publiques
        /// <summary>
        /// Système de message.
        /// </summary>
        public IMessageSystem MessageSystem => _messageSystem;
        /// <summary>
        /// Données transportées par le message.
        /// </summary>
        public T? Body { get => (T)_messageInstance.Body; set => _messageInstance.Body = value; }
        /// <summary>
        /// Type de données transportées par le message.
        /// </summary>
        public int BodyType { get => _messageInstance.BodyType; set => _messageInstance.BodyType = value; }
        /// <summary>
        /// Type de connecteur transportant le message.
        /// </summary>
        public Guid ConnectorType { get => _messageInstance.ConnectorType; set => _messageInstance.ConnectorType = value; }
        /// <summary>
        /// Identifiant de corrélation de deux messages.
        /// </summary>
        public String CorrelationId { get => _messageInstance.CorrelationId; set => _messageInstance.CorrelationId = value; }
        /// <summary>
        /// Identifiant du message.
        /// </summary>
        public String Id => _messageInstance.Id;
        /// <summary>
        /// Etiquette du message.
        /// </summary>
        public String Label { get => _messageInstance.Label; set => _messageInstance.Label = value; }
        /// <summary>
        /// Définit ou récupère la file de réponse associée au message.
        /// </summary>
        public IMessageQueue ResponseQueue
        {
            get
            {
                // Each get builds a new wrapper around the library queue, so two reads return
                // different instances.
                return new MSMQMessageQueue(_messageInstance.ResponseQueue, _messageSystem, _messageFactory, _jsonSerializerOptions);
            }
            set
            {
                // The value must be an MSMQMessageQueue: any other IMessageQueue implementation
                // throws InvalidCastException, and a null value fails on the next line.
                MSMQMessageQueue queue = (MSMQMessageQueue)value;
                _messageInstance.ResponseQueue = queue.GetMessageQueue();
            }
        }
        /// <summary>
        /// Chemin de la file de réponse.
        /// </summary>
        public String ReplyTo => _messageInstance.ResponseQueue?.Path;
        /// <summary>
        /// Délai réservé à la réception du message par la file.
        /// </summary>
        public TimeSpan TimeToBeReceived { get => _messageInstance.TimeToBeReceived; set => _messageInstance.TimeToBeReceived = value; }
        /// <summary>
        /// Journalisation dans la file des messages reçus, ou non.
        /// </summary>
        public bool UseJournalQueue { get => _messageInstance.UseJournalQueue; set => _messageInstance.UseJournalQueue = value; }
        #endregion
        #region Méthodes internes
        /// <summary>
        /// Méthode interne permettant de récupérer le message MSMQ d'origine.
        /// </summary>
        /// <returns>Instance de message MSMQ.</returns>
        internal MSMQMessage GetMessage() =>
             _messageInstance;
        #endregion
    }
}

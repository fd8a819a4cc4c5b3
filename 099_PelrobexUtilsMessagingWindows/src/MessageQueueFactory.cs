using MSMQ.Messaging;
using Pelrobex.Utils.Messaging.Model;
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MSQMMessageQueue = MSMQ.Messaging.MessageQueue;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Implémente <see cref="IMessageQueueFactory"/> pour créer des instances de files d'attente.
    /// </summary>
    public class MessageQueueFactory : IMessageQueueFactory
    {
        /// <summary>
        /// Both references are handed unchanged to every queue wrapper. Messages received from any
        /// queue are therefore wrapped by the same factory and system.
        /// </summary>
        private readonly MessageSystem _messageSystem;
        private readonly MessageFactory _messageFactory;
        /// <summary>
        /// Constructeur interne de la classe <see cref="MessageQueueFactory"/>
        /// </summary>
        /// <param name="messageSystem">Système de message parent.</param>
        /// <param name="messageFactory">Fabrique de messages.</param>
        internal MessageQueueFactory(MessageSystem messageSystem, MessageFactory messageFactory)
        {
            // The values are stored as given, without a null check.
            _messageSystem = messageSystem;
            _messageFactory = messageFactory;
        }
        #region Propriétés - IMessageSystemEntity
        /// <summary>
        /// Système de message parent.
        /// </summary>
        public IMessageSystem MessageSystem => _messageSystem;
        #endregion
        #region Méthodes - IMessageQueueFactory
        /// <summary>
        /// Permet de créer une instance de MessageQueue.
        /// </summary>
        /// <param name="path">Chemin de la file.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de <see cref="IMessageQueue"/></returns>
        public IMessageQueue Create(string path, JsonSerializerOptions jsonSerializerOptions = null)
        {
            MSQMMessageQueue messageQueue = null;
            // Create-if-missing: an existing queue is opened rather than recreated, so its
            // settings are left as they are.
            if (!MSQMMessageQueue.Exists(path))
            {
                // The second argument false makes the new queue non-transactional.
                messageQueue = MSQMMessageQueue.Create(path, false);
            }
            else
            {
                // Opened with shared receive allowed, so other readers can take messages from it
                // too.
                messageQueue = new MSQMMessageQueue(path, false);
            }
            return new MSMQMessageQueue(messageQueue, _messageSystem, _messageFactory, jsonSerializerOptions);
        }
        /// <summary>
        /// Permet de créer une instance de MessageQueue.
        /// </summary>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de <see cref="IMessageQueue"/></returns>
        public IMessageQueue Create(JsonSerializerOptions jsonSerializerOptions = null) =>
             new MSMQMessageQueue(_messageSystem, _messageFactory, jsonSerializerOptions);
        /// <summary>
        /// Permet de créer une instance de MessageQueue.
        /// </summary>
        /// <param name="path">Chemin de la file.</param>
        /// <param name="user">Nom d'utilisateur associé à la file. Permet la lecture des messages sur le compte sélectionné.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de <see cref="IMessageQueue"/></returns>
        public IMessageQueue Create(string path, string user, JsonSerializerOptions jsonSerializerOptions = null)
        {
            MSQMMessageQueue messageQueue = null;
            if (!MSQMMessageQueue.Exists(path))
            {
                messageQueue = MSQMMessageQueue.Create(path, false);
                // Read and write rights are granted only when this call creates the queue. An
                // existing queue keeps the rights it already has.
                messageQueue.SetPermissions(user, MessageQueueAccessRights.GenericRead | MessageQueueAccessRights.GenericWrite);
            }
            else
            {
                messageQueue = new MSQMMessageQueue(path, false);
            }
            return new MSMQMessageQueue(messageQueue, _messageSystem, _messageFactory, jsonSerializerOptions);
        }
        /// <summary>
        /// Permet de créer une instance de MessageQueue.
        /// </summary>
        /// <param name="path">Chemin de la file.</param>
        /// <param name="sharedModeDenyReceive">True pour refuser l'accès à la lecture de la file, false sinon.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de <see cref="IMessageQueue"/></returns>
        public IMessageQueue Create(string path, bool sharedModeDenyReceive, JsonSerializerOptions jsonSerializerOptions = null)
        {
            MSQMMessageQueue messageQueue = null;
            if (!MSQMMessageQueue.Exists(path))
            {
                messageQueue = MSQMMessageQueue.Create(path, false);
                // For a new queue, the receive sharing mode is set on the returned instance after
                // creation.
                messageQueue.DenySharedReceive = sharedModeDenyReceive;
            }
            else
            {
                messageQueue = new MSQMMessageQueue(path, sharedModeDenyReceive);
            }
            return new MSMQMessageQueue(messageQueue, _messageSystem, _messageFactory, jsonSerializerOptions);
        }
        /// <summary>
        /// Permet de créer une instance de MessageQueue.
        /// </summary>
        /// <param name="path">Chemin de la file.</param>
        /// <param name="sharedModeDenyReceive">True pour refuser l'accès à la lecture de la file, false sinon.</param>
        /// <param name="enableCache">True pour activer l'utilisation du cache, false sinon.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        /// <returns>Instance de <see cref="IMessageQueue"/></returns>
        public IMessageQueue Create(string path, bool sharedModeDenyReceive, bool enableCache, JsonSerializerOptions jsonSerializerOptions = null)
        {
            MSQMMessageQueue messageQueue = null;
            if (!MSQMMessageQueue.Exists(path))
            {
                messageQueue = MSQMMessageQueue.Create(path, false);
                messageQueue.DenySharedReceive = sharedModeDenyReceive;
            }
            else
            {
                // enableCache is applied only when the queue already exists. A queue created by
                // this call uses the library default for the cache.
                messageQueue = new MSQMMessageQueue(path, sharedModeDenyReceive, enableCache);
            }
            return new MSMQMessageQueue(messageQueue, _messageSystem, _messageFactory, jsonSerializerOptions);
        }
        /// <summary>
        /// Méthode associant permettant de savoir si une file d'attente existe.
        /// </summary>
        /// <param name="path">Chemin d'accès de la file d'attente à rechercher.</param>
        /// <returns><code>True</code> s'il existe une file d'attente à l'emplacement indiqué, <code>False</code> dans le cas contraire.</returns>
        public bool Exists(string path) =>
            MSQMMessageQueue.Exists(path);
        /// <summary>
        /// Méthode associant permettant de supprimer une file d'attente.
        /// </summary>
        /// <param name="path">Chemin d'accès de la file d'attente à supprimer.</param>
        public void Delete(string path)
        {
            // Only MessageQueueException is converted, with the path and the library message text.
            // Other exception types pass through unchanged.
            try
            {
                MSQMMessageQueue.Delete(path);
            }
            catch (MessageQueueException ex)
            {
                throw new InvalidOperationException(string.Format(MessagingRsrc.DELETE_QUEUE_ERROR, path, ex.Message));
            }
        }
        /// <summary>
        /// Ouvre la file nommée par la spécification, créée si elle n'existe pas.
        /// </summary>
        public Task<IMessageQueue> OpenQueueAsync(QueueSpec spec, JsonSerializerOptions jsonSerializerOptions = null, CancellationToken cancellationToken = default) =>
            Task.FromResult(Create(spec.Name, jsonSerializerOptions));
        /// <summary>
        /// MSMQ n'a pas de sujets (topics).
        /// </summary>
        public Task<IMessageSender> OpenTopicAsync(TopicSpec spec, JsonSerializerOptions jsonSerializerOptions = null, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();
        /// <summary>
        /// Supprime la file.
        /// </summary>
        public Task DeleteQueueAsync(string name, CancellationToken cancellationToken = default)
        {
            Delete(name);
            return Task.CompletedTask;
        }
        /// <summary>
        /// MSMQ n'a pas de sujets (topics).
        /// </summary>
        public Task DeleteTopicAsync(string name, CancellationToken cancellationToken = default) =>
            throw new NotSupportedException();
        #endregion
    }
}

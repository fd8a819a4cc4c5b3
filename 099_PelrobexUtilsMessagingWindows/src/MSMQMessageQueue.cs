using MSMQ.Messaging;
using Pelrobex.Utils.Messaging.Model;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MSMQMessage = MSMQ.Messaging.Message;
using MSQMMessageQueue = MSMQ.Messaging.MessageQueue;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Implémente l'interface <see cref="IMessageQueue"/> pour la plate-forme MSMQ. 
    /// </summary>
    public class MSMQMessageQueue : IMessageQueue
    {
        /// <summary>
        /// Every typed call replaces this queue's formatter through SetFormatter. The formatter in
        /// effect is therefore the one for the T of the latest call on this instance.
        /// </summary>
        private readonly MSQMMessageQueue _messageQueue;
        private readonly MessageSystem _messageSystem;
        private readonly MessageFactory _messageFactory;
        /// <summary>
        /// Passed to every formatter and every message wrapper built by this queue.
        /// </summary>
        private readonly JsonSerializerOptions? _jsonSerializerOptions;
        #region Propriétés - Public
        /// <summary>
        /// Indique si CorrelationId est renvoyée par la méthode <see cref="IMessageQueue.Receive"/> ou <see cref="IMessageQueue.Peek"/>.
        /// </summary>
        public bool MessageReadPropertyFilterCorrelationId { get => _messageQueue.MessageReadPropertyFilter.CorrelationId; set => _messageQueue.MessageReadPropertyFilter.CorrelationId = value; }
        /// <summary>
        /// Indique si TimeToBeReceived est renvoyée par la méthode <see cref="IMessageQueue.Receive"/> ou <see cref="IMessageQueue.Peek"/>.
        /// </summary>
        public bool MessageReadPropertyFilterTimeToBeReceived { get => _messageQueue.MessageReadPropertyFilter.TimeToBeReceived; set => _messageQueue.MessageReadPropertyFilter.TimeToBeReceived = value; }
        #endregion
        #region Constructeurs internes
        /// <summary>
        /// Constructeur interne de la classe <see cref="MSMQMessageQueue"/>.
        /// </summary>
        /// <param name="messageSystem">Système de message parent.</param>
        /// <param name="messageFactory">Fabrique de messages.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        internal MSMQMessageQueue(MessageSystem messageSystem, MessageFactory messageFactory, JsonSerializerOptions? jsonSerializerOptions)
        {
            _messageSystem = messageSystem;
            _messageFactory = messageFactory;
            _jsonSerializerOptions = jsonSerializerOptions;
            // Placeholder queue for wrappers built without a library queue. The other constructor
            // replaces it.
            _messageQueue = new MSQMMessageQueue();
        }
        /// <summary>
        /// Constructeur interne de la classe <see cref="MSMQMessageQueue"/>.
        /// </summary>
        /// <param name="messageQueue">Instance MSMQ.</param>
        /// <param name="messageSystem">Système de message parent.</param>
        /// <param name="messageFactory">Fabrique de messages.</param>
        /// <param name="jsonSerializerOptions">Options de sérialisation des corps de messages JSON</param>
        internal MSMQMessageQueue(MSQMMessageQueue messageQueue, MessageSystem messageSystem, MessageFactory messageFactory, JsonSerializerOptions? jsonSerializerOptions) : this(messageSystem, messageFactory, jsonSerializerOptions)
        {
            // Overwrites the placeholder created by the chained constructor. A readonly field can
            // be assigned in any constructor.
            _messageQueue = messageQueue;
        }
        #endregion
        #region Propriétés - IMessageSystemEntity
        /// <summary>
        /// Système de message parent.
        /// </summary>
        public IMessageSystem MessageSystem => _messageSystem;
        #endregion
        #region Méthodes internes
        /// <summary>
        /// Méthode interne permettant de récupérer l'instance MessageQueue d'origine.
        /// </summary>
        /// <returns>Instance de MessageQueue d'origine.</returns>
        internal MSQMMessageQueue GetMessageQueue() =>
             _messageQueue;
        #endregion
        #region Méthodes - IMessageQueue
        /// <summary>
        /// Permet de recevoir un message de manière asynchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="waitTime">Temps d'attente du message.</param>
        /// <returns>Instance de <see cref="IMessage{T}"/>, congtenant le message s'il a été reçu ou true, false s'il n'a pas été reçu.</returns>
        public async Task<IMessage<T>?> Receive<T>(double waitTime = uint.MaxValue)
        {
            // The formatter is set before the receive starts, so the returned message's body is
            // read as JSON for T.
            this.SetFormatter<T>();
            try
            {
                // waitTime is in milliseconds. The default uint.MaxValue is 4,294,967,295 ms,
                // about 49.7 days.
                Func<AsyncCallback, object, IAsyncResult> beginMethod = (callback, state) => _messageQueue.BeginReceive(TimeSpan.FromMilliseconds(waitTime), null, callback);
                Func<IAsyncResult, MSMQMessage> endMethod = (result) => _messageQueue.EndReceive(result);
                // FromAsync adapts the Begin/End pair to a task; no state object is used.
                MSMQMessage message = await Task<MSMQMessage>.Factory.FromAsync(beginMethod, endMethod, null);
                return _messageFactory.Create<T>(message, _jsonSerializerOptions);
            }
            catch (MessageQueueException ex)
            {
                // Only a timeout (IOTimeout error code) returns null. Every other
                // MessageQueueException is rethrown.
                if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                {
                    return null;
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Permet de se connecter à la file et de scruter des messages de manière asynchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="waitTime">Temps d'attente du message.</param>
        /// <returns>Instance de <see cref="IMessage{T}"/>, congtenant le message s'il a été reçu ou true, false s'il n'a pas été reçu.</returns>
        public async Task<IMessage<T>?> Peek<T>(double waitTime = uint.MaxValue)
        {
            this.SetFormatter<T>();
            try
            {
                // Peek leaves the message in the queue; only Receive removes it.
                Func<AsyncCallback, object, IAsyncResult> beginMethod = (callback, state) => _messageQueue.BeginPeek(TimeSpan.FromMilliseconds(waitTime), null, callback);
                Func<IAsyncResult, MSMQMessage> endMethod = (result) => _messageQueue.EndPeek(result);
                MSMQMessage message = await Task<MSMQMessage>.Factory.FromAsync(beginMethod, endMethod, null);
                return _messageFactory.Create<T>(message, _jsonSerializerOptions);
            }
            catch (MessageQueueException ex)
            {
                if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                {
                    return null;
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Méthode permettant de récupérer le ou les messages par nom.
        /// </summary>
        /// <param name="messageIdentifier">Nom du message.</param>
        /// <returns>Liste contenant les identifiants des messages.</returns>
        public List<string> GetMatchingMessageByName(string messageIdentifier)
        {
            List<string> messageList = new List<string>();
            // This enumerator walks the live queue without removing anything. Labels are matched
            // exactly and case-sensitively. Ids come back in queue order, and the list is empty
            // when nothing matches.
            MessageEnumerator messagesInQueue = _messageQueue.GetMessageEnumerator2();
            while (messagesInQueue.MoveNext())
            {
                if (messagesInQueue.Current.Label == messageIdentifier)
                {
                    messageList.Add(messagesInQueue.Current.Id);
                }
            }
            return messageList;
        }
        /// <summary>
        /// Permet de récupérer un message de manière synchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="id">Identifiant du message.</param>
        /// <param name="timeOut">Temps d'attente du message.</param>
        /// <returns>Message ou null s'il n'a pas été reçu.</returns>
        public IMessage<T>? PeekById<T>(string id, TimeSpan timeOut)
        {
            this.SetFormatter<T>();
            // Nothing here catches failures from the library call. A message not found within
            // timeOut surfaces as an exception from the queue.
            MSMQMessage message = _messageQueue.PeekById(id, timeOut);
            return _messageFactory.Create<T>(message, _jsonSerializerOptions);
        }
        /// <summary>
        /// Permet de récupérer un message de manière synchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="id">Identifiant du message.</param>
        /// <param name="timeOut">Temps d'attente du message.</param>
        /// <returns>Message ou null s'il n'a pas été reçu.</returns>
        public IMessage<T>? ReceiveById<T>(string id, TimeSpan timeOut)
        {
            this.SetFormatter<T>();
            MSMQMessage message = _messageQueue.ReceiveById(id, timeOut);
            return _messageFactory.Create<T>(message, _jsonSerializerOptions);
        }
        /// <summary>
        /// Méthode permettant de récupérer les messages.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <returns>Instances de messages.</returns>
        public List<IMessage<T>> GetAllMessages<T>()
        {
            this.SetFormatter<T>();
            List<IMessage<T>> messages = new List<IMessage<T>>();
            // This is a snapshot that leaves every message in the queue. Later arrivals are not
            // included.
            MSMQMessage[] msgs = _messageQueue.GetAllMessages();
            foreach (MSMQMessage msg in msgs)
            {
                messages.Add(_messageFactory.Create<T>(msg, _jsonSerializerOptions));
            }
            return messages;
        }
        /// <summary>
        /// Permet de récupérer un message de manière synchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="id">Identifiant du message.</param>
        /// <returns>Message ou null s'il n'a pas été reçu.</returns>
        public IMessage<T>? ReceiveById<T>(string id)
        {
            this.SetFormatter<T>();
            // No timeout is passed here, so waiting is left to the library call without a time
            // limit.
            return _messageFactory.Create<T>(_messageQueue.ReceiveById(id), _jsonSerializerOptions);
        }
        /// <summary>
        /// Permet d'envoyer un message dans la file.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="message">Message à envoyer.</param>
        public void Send<T>(IMessage<T> message)
        {
            this.SetFormatter<T>();
            // A message of another implementation (the model's Message<T>, as the broker senders make) is copied into
            // an MSMQ message first.
            MSMQMessage msmqMessage = (message as MSMQMessage<T> ?? ToMSMQMessage(message)).GetMessage();
            // Set on the message itself, so its body is written as JSON for T whatever formatter
            // it had before.
            msmqMessage.Formatter = new JsonMessageFormatter<T>(_jsonSerializerOptions);
            _messageQueue.Send(msmqMessage);
        }
        /// <summary>
        /// Permet d'envoyer un message dans la file.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="body">Messae à envoyer.</param>
        public void Send<T>(T body)
        {
            this.SetFormatter<T>();
            // The raw body is written by the queue formatter that was just set.
            _messageQueue.Send(body);
        }
        /// <summary>
        /// Permet de fermer la file d'attente.
        /// </summary>
        public void Close() =>
            _messageQueue.Close();
        /// <summary>
        /// Permet de scruter un message de la liste d'attente.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="ct">Token d'annulation.</param>
        /// <param name="messageIdentifier">Nom du message.</param>
        /// <param name="receiveMode">Mode de réception/lecture du message.</param>
        /// <returns>Message.</returns>
        public async Task<IMessage<T>> PollListenQueueForMessage<T>(CancellationToken ct, string messageIdentifier, ReceiveMode receiveMode)
        {
            // The loop ends only when a message is returned or cancellation is requested.
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    // Cancellation is checked once per pass. A pass can take up to 500 ms of
                    // peeking plus 50 ms for each matching id.
                    throw new TaskCanceledException();
                }
                // An IOTimeout from a 50 ms lookup, for example when another reader removed the
                // message between listing and fetching, only starts a new pass.
                try
                {
                    // The peek waits up to 500 ms for any message to arrive, and its result is
                    // discarded. On an empty queue it returns null after the timeout, and the pass
                    // goes on.
                    await Peek<T>(500);
                    List<string> msgToBeCheck = GetMatchingMessageByName(messageIdentifier);
                    for (int i = 0; i < msgToBeCheck.Count; i++)
                    {
                        IMessage<T>? msg = GetMessageById<T>(msgToBeCheck[i], receiveMode);
                        // The first matching message fetched is returned. Later matches stay in
                        // the queue for later passes.
                        if (msg is object)
                        {
                            // Awaiting a completed task just yields msg.
                            return await Task.FromResult(msg);
                        }
                    }
                }
                catch (MessageQueueException ex)
                when (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                {
                    // continue
                }
            }
        }
        #endregion
        #region Méthodes - IMessageSender / file de courtier
        /// <summary>
        /// Chemin de la file.
        /// </summary>
        public string Name => _messageQueue.Path;
        /// <summary>
        /// Envoie le message dans la file.
        /// </summary>
        public Task SendAsync<T>(IMessage<T> message, CancellationToken cancellationToken = default)
        {
            Send(message);
            return Task.CompletedTask;
        }
        /// <summary>
        /// Scrute le premier message de la file.
        /// </summary>
        public Task<IMessage<T>?> PeekAsync<T>(TimeSpan timeout, CancellationToken cancellationToken = default) =>
            Peek<T>(timeout.TotalMilliseconds);
        /// <summary>
        /// MSMQ retire le message à la réception : l'acquittement n'a rien à faire (<see cref="MSMQReceivedMessage{T}"/>).
        /// </summary>
        public async Task<IReceivedMessage<T>?> ReceiveAsync<T>(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            IMessage<T>? message = await Receive<T>(timeout.TotalMilliseconds);
            return message == null ? null : new MSMQReceivedMessage<T>(message);
        }

        private MSMQMessage<T> ToMSMQMessage<T>(IMessage<T> message)
        {
            var msmqMessage = (MSMQMessage<T>)_messageFactory.Create(message.Body, _jsonSerializerOptions);
            if (message.Label != null)
                msmqMessage.Label = message.Label;
            if (message.CorrelationId != null)
                msmqMessage.CorrelationId = message.CorrelationId;
            if (message.TimeToBeReceived > TimeSpan.Zero)
                msmqMessage.TimeToBeReceived = message.TimeToBeReceived;
            return msmqMessage;
        }
        /// <summary>
        /// Ferme la file.
        /// </summary>
        public void Dispose() =>
            Close();
        /// <summary>
        /// Ferme la file.
        /// </summary>
        public ValueTask DisposeAsync()
        {
            Close();
            return default;
        }
        #endregion
        #region Méthodes privées
        /// <summary>
        /// Méthode permettant de renvoyer un message de manière synchrone.
        /// </summary>
        /// <typeparam name="T">Type du corps du message.</typeparam>
        /// <param name="msgId">Id du message.</param>
        /// <param name="receiveMode">Mode de réception.</param>
        /// <returns>Message.</returns>
        private IMessage<T>? GetMessageById<T>(string msgId, ReceiveMode receiveMode)
        {
            // Any mode other than Peek removes the message from the queue. Both lookups wait at
            // most 50 ms.
            if (receiveMode == ReceiveMode.Peek)
            {
                return PeekById<T>(msgId, TimeSpan.FromMilliseconds(50));
            }
            else
            {
                return ReceiveById<T>(msgId, TimeSpan.FromMilliseconds(50));
            }
        }
        /// <summary>
        /// Met à jour le formateur du message dans la file.
        /// </summary>
        /// <typeparam name="T">Type du message.</typeparam>
        private void SetFormatter<T>() =>
            _messageQueue.Formatter = new JsonMessageFormatter<T>(_jsonSerializerOptions);
        #endregion
    }
}

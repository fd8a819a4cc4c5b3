/*
 * Sends each log entry to two MSMQ queues: the log queue that LogQueueReceive drains, and a view
 * queue. The first constructor opens both queues at once and lets send errors reach the caller.
 * The second opens them on the first write and routes any failure to the event log writer instead.
 * Each write stamps the current tenant on the entry and sends one message object to both queues.
 */
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Messaging.Model;
using System;

namespace Pelrobex.Log
{
    //default implementation of ILogPersister
    public class QueueSend : ILogPersister, IDisposable
    {
        /// <summary>
        /// Both sends carry a 30 second TimeToBeReceived.
        /// </summary>
        private const int TIME_TO_RECEIVE_SECONDS = 30;
        static TimeSpan _timeToBeReceived = new TimeSpan(0, 0, TIME_TO_RECEIVE_SECONDS);
        static string _messageLabel = LogRsrc.MSMQ_QUEUE_LABEL_LOG;

        private readonly IMessageSystem _messageSystem;
        private readonly ITenantProvider _tenantProvider;
        private readonly ILogQueueNameProvider _logQueueNameProvider;
        private IMessageQueue _logQueue;
        private IMessageQueue _logViewQueue;
        private readonly IMessageQueueFactory _messageQueueFactory;
        private readonly Model.IEventLogWriter _eventLogWriter;
                       
        public QueueSend(IMessageSystem messageSystem, ITenantProvider tenantProvider, ILogQueueNameProvider logQueueNameProvider)
        {
            // Only the message system is checked here; a null name provider fails two lines below.
            _messageSystem = messageSystem ?? throw new ArgumentNullException("messageSystem");
            _tenantProvider = tenantProvider;
            _logQueueNameProvider = logQueueNameProvider;

            // Queues are opened eagerly, so the ??= steps in WriteLogEntry leave them as they are,
            // and _messageQueueFactory, null with this constructor, is not used.
            _logQueue = _messageSystem.MessageQueueFactory.Create(_logQueueNameProvider.LogQueueName);
            _logViewQueue = _messageSystem.MessageQueueFactory.Create(_logQueueNameProvider.LogViewQueueName);
        }

        /// <summary>
        /// Sends through the queues of the given factory, opened on the first write; an entry that
        /// cannot be sent (the factory has no such queue, or its broker is unreachable) is written
        /// to the event log instead.
        /// </summary>
        public QueueSend(IMessageQueueFactory messageQueueFactory, ITenantProvider tenantProvider, ILogQueueNameProvider logQueueNameProvider,
            Model.IEventLogWriter eventLogWriter)
        {
            _messageQueueFactory = messageQueueFactory ?? throw new ArgumentNullException(nameof(messageQueueFactory));
            _tenantProvider = tenantProvider;
            _logQueueNameProvider = logQueueNameProvider;
            _eventLogWriter = eventLogWriter;
        }

        public void WriteEntry(Model.ErrorEntry logEntry)
        {
            // Without an event log writer, which is the first constructor's case, send errors
            // reach the caller.
            if (_eventLogWriter == null)
            {
                WriteLogEntry(logEntry);
                return;
            }
            try
            {
                WriteLogEntry(logEntry);
            }
            catch (Exception)
            {
                // Any failure, such as a missing tenant or an unreachable broker, falls back to
                // the event log. If the view send succeeded before the log send failed, the entry
                // ends up in both the view queue and the event log.
                _eventLogWriter.WriteErrorToEventLog(logEntry, false);
            }
        }

        void WriteLogEntry(Model.ErrorEntry logEntry)
        {
            // Changes the caller's entry object itself, so the caller sees the tenant id after the
            // call.
            logEntry.TenantId = _tenantProvider.GetTenant().Id; 
            _logQueue ??= _messageQueueFactory.Create(_logQueueNameProvider.LogQueueName);
            _logViewQueue ??= _messageQueueFactory.Create(_logQueueNameProvider.LogViewQueueName);
            // With the second constructor there is no message system, so the message is built
            // directly.
            var message = _messageSystem != null ? _messageSystem.MessageFactory.Create(logEntry) : new Message<Model.ErrorEntry>(logEntry);
            message.TimeToBeReceived = _timeToBeReceived;
            // The view queue gets the message before the label is set; the log queue gets it with
            // the label.
            _logViewQueue.Send(message);
            message.Label = _messageLabel;
            _logQueue.Send(message);
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }       
    }
}

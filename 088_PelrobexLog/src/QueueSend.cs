using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Messaging.Model;
using System;

namespace Pelrobex.Log
{
    //default implementation of ILogPersister
    public class QueueSend : ILogPersister, IDisposable
    {
        /// <summary>
        /// Set as TimeToBeReceived on every message sent.
        /// </summary>
        private const int TIME_TO_RECEIVE_SECONDS = 30;
        static TimeSpan _timeToBeReceived = new TimeSpan(0, 0, TIME_TO_RECEIVE_SECONDS);
        static string _messageLabel = LogRsrc.MSMQ_QUEUE_LABEL_LOG;

        private readonly IMessageSystem _messageSystem;
        private readonly ITenantProvider _tenantProvider;
        private readonly ILogQueueNameProvider _logQueueNameProvider;
        private readonly IMessageQueue _logQueue;
        private readonly IMessageQueue _logViewQueue;
                       
        public QueueSend(IMessageSystem messageSystem, ITenantProvider tenantProvider, ILogQueueNameProvider logQueueNameProvider)
        {
            _messageSystem = messageSystem ?? throw new ArgumentNullException("messageSystem");
            _tenantProvider = tenantProvider;
            _logQueueNameProvider = logQueueNameProvider;

            // Both queues are opened once here and reused by every WriteEntry.
            _logQueue = _messageSystem.MessageQueueFactory.Create(_logQueueNameProvider.LogQueueName);
            _logViewQueue = _messageSystem.MessageQueueFactory.Create(_logQueueNameProvider.LogViewQueueName);
        }

        public void WriteEntry(Model.ErrorEntry logEntry)
        {
            WriteLogEntry(logEntry);
        }

        void WriteLogEntry(Model.ErrorEntry logEntry)
        {
            // Stamps the caller's entry with the current tenant, overwriting any TenantId already
            // set.
            logEntry.TenantId = _tenantProvider.GetTenant().Id; 
            var message = _messageSystem.MessageFactory.Create(logEntry);
            message.TimeToBeReceived = _timeToBeReceived;
            // The same message goes to both queues. The label is assigned after the view queue
            // send, so only the log queue send carries it.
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

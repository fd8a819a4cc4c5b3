/*
 * Puts one control request on the control queue per call, for ControlQueueReceiver to pick up.
 * Each call opens the queue, wraps the command with the control serializer options and tags it
 * with a fresh GUID label. It closes the queue in the finally block even when building or sending
 * the message throws.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;

    public class ControlQueueSender
    {
        private const int WAIT_FOR_SECONDS = 30;

        private readonly IMessageQueueNameProvider _queueNameProvider;
        private IMessageSystem _messageSystem;

        public ControlQueueSender(IMessageQueueNameProvider queueNameProvider, IMessageSystem messageSystem)
        {
            _queueNameProvider = queueNameProvider;
            _messageSystem = messageSystem;
        }

        public void Send<TRequest>(TRequest command)
        {

            var sendQueue = _messageSystem.MessageQueueFactory.Create(_queueNameProvider.ControlQueueName, ControlCommandJsonSerializerOptions.Default);
            try
            {
                var sendToMessage = _messageSystem.MessageFactory.Create<TRequest>(command, ControlCommandJsonSerializerOptions.Default);
                sendToMessage.Label = Guid.NewGuid().ToString();
                // WAIT_FOR_SECONDS goes in as the minutes argument, so an unread message expires
                // 30 minutes after sending.
                sendToMessage.TimeToBeReceived = new TimeSpan(hours: 0, minutes: WAIT_FOR_SECONDS, seconds: 0);
                sendToMessage.UseJournalQueue = false;
                sendQueue.Send(sendToMessage);
            }
            finally
            {
                sendQueue?.Close();
            }

        }
    }
}

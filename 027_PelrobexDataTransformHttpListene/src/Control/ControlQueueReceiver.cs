/*
 * Runs as a hosted service that listens on the control queue and turns each queued change request
 * into a ControlCommand for the dispatcher. StartAsync opens the queue with the control serializer
 * options and starts a background thread whose loop receives, translates and dispatches one
 * message at a time. The loop runs until the stop flag is set. StopAsync and DisposeAsync set that
 * flag, close the queue and wait for the thread.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    using Microsoft.Extensions.Hosting;
    using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class ControlQueueReceiver : IHostedService, IAsyncDisposable
    {
        /// <summary>
        /// Wait passed to each Receive call; a receive that returns no message lets the loop check
        /// the stop flag again.
        /// </summary>
        private const double MESSAGE_QUEUE_WAITING_TIME = 1000d;

        private readonly IMessageQueueNameProvider _queueNameProvider;
        private readonly DispatchCommandDelegate _comandDispatcher;
        private readonly IMessageSystem _messageSystem;

        private Thread _messageProcessingThread;
        private IMessageQueue _controlQueue;
        private bool _hasSignalledStop = false;

        public ControlQueueReceiver(IMessageQueueNameProvider queueNameProvider, IMessageSystem messageSystem, DispatchCommandDelegate comandDispatcher)
        {
            _queueNameProvider = queueNameProvider;
            _messageSystem = messageSystem;
            _comandDispatcher = comandDispatcher;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _controlQueue = _messageSystem.MessageQueueFactory.Create(_queueNameProvider.ControlQueueName, ControlCommandJsonSerializerOptions.Default);
            // Background thread, so it does not keep the process alive on its own.
            _messageProcessingThread = new Thread(async () => await ProcessMessages()) { IsBackground = true };
            _messageProcessingThread.Start();

            return Task.CompletedTask;
        }

        private async Task ProcessMessages()
        {
            while (!_hasSignalledStop)
            {
                // Any exception here drops that message and keeps the loop going, including the
                // one TranslateCommand throws for an unlisted body type and any thrown by the
                // dispatcher.
                try
                {
                    // The body is read through the interface, which the control options map to the
                    // five command types.
                    var message = await _controlQueue.Receive<IHttpListenerUpdatableRequest>(MESSAGE_QUEUE_WAITING_TIME);

                    if (message != null)
                    {
                        var command = TranslateCommand(message.Body);
                        _comandDispatcher(command);
                    }
                }
                catch (Exception)
                {
                    // failed to process - just trash it
                }
            }
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            // The flag is set first, then the queue is closed, then the thread is joined, so the
            // loop exits once its current receive returns and it sees the flag.
            _hasSignalledStop = true;
            _controlQueue?.Close();
            _messageProcessingThread?.Join();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Maps each command type to the id of the entity it touches. Endpoint add/update,
        /// associate and disassociate all yield EndpointUpdate for the endpoint id, delete yields
        /// EndpointDelete, and an integration add/update yields JobDefinitionUpdate for the
        /// integration id. For example, an AssociateJobCommand with HttpEndpointId "ep1" becomes
        /// EndpointUpdate for "ep1".
        /// </summary>
        private ControlCommand TranslateCommand(object obj)
        {
            if (obj is Data.Repository.HttpListenerEndpoints.AddUpdateCommand addUpdateEndpointCommand)
            {
                return new ControlCommand
                {
                    EntityId = addUpdateEndpointCommand.EndpointDto.HttpListenerEndpointId,
                    CommandType = ControlCommandType.EndpointUpdate
                };
            }
            else if (obj is Data.Repository.HttpListenerEndpoints.DeleteCommand deleteEndpointCommand)
            {
                return new ControlCommand
                {
                    EntityId = deleteEndpointCommand.EndpointId,
                    CommandType = ControlCommandType.EndpointDelete
                };
            }
            else if (obj is Data.Repository.HttpListenerEndpoints.AssociateJobCommand associateJobCommand)
            {
                return new ControlCommand
                {
                    EntityId = associateJobCommand.HttpEndpointId,
                    CommandType = ControlCommandType.EndpointUpdate
                };
            }
            else if (obj is Data.Repository.HttpListenerEndpoints.DisassociateJobCommand disassociateJobCommand)
            {
                return new ControlCommand
                {
                    EntityId = disassociateJobCommand.HttpEndpointId,
                    CommandType = ControlCommandType.EndpointUpdate
                };
            }
            else if (obj is Data.Repository.Integration.AddUpdateCommand addUpdateJobDefinitionCommand)
            {
                return new ControlCommand
                {
                    EntityId = addUpdateJobDefinitionCommand.IntegrationInstanceDto.IntegrationId,
                    CommandType = ControlCommandType.JobDefinitionUpdate
                };
            }

            // Reached for any other type, including null; ProcessMessages catches it and drops the
            // message.
            throw new Exception();
        }

        public ValueTask DisposeAsync()
        {
            // Same three steps as StopAsync.
            _hasSignalledStop = true;
            _controlQueue?.Close();
            _messageProcessingThread?.Join();

            return default;
        }
    }
}

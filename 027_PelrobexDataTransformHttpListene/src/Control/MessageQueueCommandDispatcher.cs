/*
 * A MediatR post-processor: once a handler has produced its response, it passes the request to
 * ControlQueueSender and ignores the response. The constraint limits it to requests implementing
 * IHttpListenerUpdatableRequest.
 */
using System.Threading;
using System.Threading.Tasks;

using MediatR.Pipeline;

using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;

namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    public class MessageQueueCommandDispatcher<TRequest, TResponse> : IRequestPostProcessor<TRequest, TResponse>
        where TRequest : IHttpListenerUpdatableRequest
    {
        readonly ControlQueueSender _controlQueueSender;

        public MessageQueueCommandDispatcher(ControlQueueSender controlQueueSender) => _controlQueueSender = controlQueueSender;

        public Task Process(TRequest request, TResponse response, CancellationToken cancellationToken)
        {
            _controlQueueSender.Send(request);

            // Send is called synchronously, so there is nothing to await and a completed task is
            // returned.
            return Task.CompletedTask;
        }
    }
}

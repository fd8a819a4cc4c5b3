/*
 * Implements IMediator without dispatching to any handler. Both Publish overloads complete at
 * once. The generic Send returns the default value of the response type, and the non-generic Send
 * returns a new plain object.
 */
using MediatR;

namespace Pelrobex.InternalServices.EntityCheck.Utilities
{
    public class MediatrStub : IMediator
    {
        public async Task Publish(object notification, CancellationToken cancellationToken = default)
        {
            await Task.CompletedTask;
        }

        public async Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default)
           where TNotification : INotification
        {
            await Task.CompletedTask;
        }

        public async Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
        {
            // For example, a request typed IRequest<int> yields 0, and any reference response type
            // yields null.
            return await Task.FromResult(default(TResponse));
        }

        public async Task<object> Send(object request, CancellationToken cancellationToken = default)
        {
            return await Task.FromResult(new object());
        }
    }
}

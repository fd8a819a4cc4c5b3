/*
 * Design-mode transform processor: it sends the request context to a message queue under the
 * endpoint's JobId and awaits the reply for that JobId. The reply, not the input context, becomes
 * the result. Disposing it ends the lifetime scope it was given.
 */
using Autofac;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    [TransformCoordinatorProcessorMode(designMode: true)]
    public class DesignTransformCoordinator : ITransformCoordinatorProcessor
    {
        private readonly MessageQueueHttpClient _queueClient;
        private readonly ILifetimeScope _scope;

        public DesignTransformCoordinator(MessageQueueHttpClient queueClient, ILifetimeScope scope)
        {        
            _queueClient = queueClient;
            _scope = scope;
        }

        public async Task<IHttpListenerContext<string>> Process(ConcreteHttpListenerContext httpListenerContext, CancellationToken cancellationToken)
        {           
            _queueClient.Send(httpListenerContext, httpListenerContext.HttpListenerEndpoint.JobId);
            return await _queueClient.GetReplyMessage(httpListenerContext.HttpListenerEndpoint.JobId);
        }

        public void Dispose()
        {
            _scope.Dispose();
        }
    }
}

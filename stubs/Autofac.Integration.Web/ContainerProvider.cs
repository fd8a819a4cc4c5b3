// Stands in for Autofac.Web's ContainerProvider (package not served): the application container and one lifetime
// scope per request, kept in the request's items and ended with the request.
using System.Web;

namespace Autofac.Integration.Web
{
    public class ContainerProvider : IContainerProvider
    {
        private static readonly object RequestScopeKey = new object();

        public ContainerProvider(IContainer applicationContainer)
        {
            ApplicationContainer = applicationContainer;
        }

        public IContainer ApplicationContainer { get; }

        public ILifetimeScope RequestLifetime
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // With no current request this stub returns the application container itself,
                // unlike Autofac.Web, which reads HttpContext.Current's items directly and so
                // fails.
                if (context == null)
                    return ApplicationContainer;
                ILifetimeScope scope = (ILifetimeScope)context.Items[RequestScopeKey];
                if (scope == null)
                {
                    scope = ApplicationContainer.BeginLifetimeScope("AutofacWebRequest");
                    context.Items[RequestScopeKey] = scope;
                }
                return scope;
            }
        }

        public void EndRequestLifetime()
        {
            HttpContext context = HttpContext.Current;
            ILifetimeScope scope = (ILifetimeScope)context?.Items[RequestScopeKey];
            if (scope != null)
            {
                context.Items.Remove(RequestScopeKey);
                scope.Dispose();
            }
        }
    }
}

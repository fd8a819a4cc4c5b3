/*
 * Runs as an Autofac Preparing handler and copies the parameters of another in-progress resolve
 * request onto the component being prepared. It reaches the operation's request stack through
 * reflection and caches both PropertyInfo lookups in static fields after the first call.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Autofac.Core.Resolving;
using Autofac.Core.Resolving.Pipeline;

namespace Pelrobex.Data.Transform.IOC
{
    public static class AutofacExtensions
    {
        private static PropertyInfo _operationContextProperty;
        private static PropertyInfo _inProgressRequestsProperty;

        public static void ForwardParameters(PreparingEventArgs e)
        {
            IComponentContext  context = e.Context;
            _operationContextProperty = _operationContextProperty ?? context.GetType().GetProperty("Operation");
            object operationContext = _operationContextProperty.GetValue(context);
            _inProgressRequestsProperty = _inProgressRequestsProperty ?? operationContext.GetType().GetProperty("InProgressRequests");
            SegmentedStack<ResolveRequestContext> requestStack = _inProgressRequestsProperty.GetValue(operationContext) as SegmentedStack<ResolveRequestContext>;
       
            // One entry means only the request now being prepared is in progress, so there are no
            // other parameters to forward.
            if (requestStack.Count == 1)
            {
                return;
            }

            // Takes whichever request the stack's enumeration yields last.
            ResolveRequestContext lastRequest = requestStack.Last();

            e.Parameters = lastRequest.Parameters;
        }
    }
}

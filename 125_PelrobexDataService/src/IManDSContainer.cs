/*
 * Resolver with no backing container: each Resolve call constructs a new IntManDataService or
 * WCFMessageInspector, and throws InvalidOperationException for any other requested type.
 */
using System;
using System.ServiceModel.Dispatcher;

namespace Pelrobex.DataService
{
    public class IManDSContainer : IContainer
    {
        public object Resolve<T>()
        {
            Type type = typeof(T);

            if (type == typeof(IntManDataService))
            {
                return new IntManDataService();
            }
            if (type == typeof(IDispatchMessageInspector))
            {
                return new WCFMessageInspector();
            }
            throw new InvalidOperationException("use a real container");
        }
    }
}

/*
 * Hand-wired resolver that builds a ConnectionTester from an IMediator taken out of a wrapped
 * Autofac container, or a WCFMessageInspector for IDispatchMessageInspector, and refuses every
 * other type.
 */
using System;
using System.ServiceModel.Dispatcher;
using Autofac;
using MediatR;

namespace Pelrobex.DataService
{
    public class ConnectionTesterContainer : IContainer
    {
        private readonly Autofac.IContainer _diContainer;

        public ConnectionTesterContainer(Autofac.IContainer diContainer)
        {
            _diContainer = diContainer;
        }

        /// <summary>
        /// Each call creates a new instance; any T other than the two checked types throws
        /// InvalidOperationException.
        /// </summary>
        public object Resolve<T>()
        {
            Type type = typeof(T);

            if (type == typeof(ConnectionTester))
            {
                return new ConnectionTester(_diContainer.Resolve<IMediator>());
            }
            if (type == typeof(IDispatchMessageInspector))
            {
                return new WCFMessageInspector();
            }
            throw new InvalidOperationException("use a real container");
        }
    }
}

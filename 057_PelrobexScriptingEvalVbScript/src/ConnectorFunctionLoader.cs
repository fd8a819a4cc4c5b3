/*
 * Base for loaders that offer connector functions as one object. On first use, a FunctionRuntime
 * is created and asked for the connector cache object of the configured config directory.
 * FunctionObject and CloseSessions both go through that single lazily created pair, so sessions
 * are closed on the same runtime that produced the stub. FunctionCollection is null unless a
 * subclass overrides it.
 */
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Utils.Services;
using System;
using Pelrobex.Connectors.Runtime.Function;
using MediatR;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public abstract class ConnectorFunctionLoader: IFunctionLoader, ISessionableFunctions
    {
        private Lazy<FunctionObjectAggregate> _connectorStub;
        private ConfigurationServices _configurationServices;
        private IMediator _mediator;
        public FunctionLoadType LoadType { get; } = FunctionLoadType.AsObject;
        public ConnectorFunctionLoader(ConfigurationServices configurationServices, IMediator mediator)
        {
            this._connectorStub = new Lazy<FunctionObjectAggregate>(GetConnectorStub);
            _configurationServices = configurationServices;
            _mediator = mediator;
        }

        public object FunctionObject { get => _connectorStub.Value.ConnectorStub ; }

        public virtual IFunctionCollection FunctionCollection => null;

        /// <summary>
        /// Reading Value creates the runtime and stub if nothing has used them yet.
        /// </summary>
        public void CloseSessions()
        {
            _connectorStub.Value.FunctionRuntime.CloseSessions();
        }

        private FunctionObjectAggregate GetConnectorStub()
        {
            var functionRuntime = new FunctionRuntime(_configurationServices, _mediator);
            var connectorStub = functionRuntime.GetConnectorCacheObject(_configurationServices.ConfigurationProvider.ConfigDirectory);
            return new FunctionObjectAggregate()
            {
                FunctionRuntime = functionRuntime,
                ConnectorStub = connectorStub
            };
            
        }

        /// <summary>
        /// Keeps the runtime together with the stub it produced, so CloseSessions reaches that same
        /// runtime.
        /// </summary>
        private class FunctionObjectAggregate
        {
            public FunctionRuntime FunctionRuntime { get; set; }
            public Object ConnectorStub { get; set; }
        }
    }
}

/*
 * Adds a function collection to the base connector loader, built from the given factory instance
 * on first access and reused after that.
 */
using MediatR;
using Pelrobex.Connectors;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Utils.Services;
using System;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public class ConnectorFunctionDesignTimeLoader : ConnectorFunctionLoader
    {
        private Lazy<ConnectorFunctionCollection> _functionCollection;
        public ConnectorFunctionDesignTimeLoader(ConnectorFactoryInstance connectorInstance, ConfigurationServices configurationServices, IMediator mediator):base (configurationServices, mediator)
        {

            // Lazy uses its default thread-safe mode, so the collection is built at most once,
            // even when first accessed concurrently.
            _functionCollection = new Lazy<ConnectorFunctionCollection>(() =>
            {
                return new ConnectorFunctionCollection(connectorInstance);
            }
            );
        }

        public override IFunctionCollection FunctionCollection
        {
            get
            {
                return _functionCollection.Value;
            }
        }
    }
}

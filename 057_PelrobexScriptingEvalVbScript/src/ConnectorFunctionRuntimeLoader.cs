/*
 * Uses the base loader unchanged: FunctionCollection stays null and only the connector stub object
 * is offered.
 */
using MediatR;
using Pelrobex.Utils.Services;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public class ConnectorFunctionRuntimeLoader:ConnectorFunctionLoader
    {
        public ConnectorFunctionRuntimeLoader(ConfigurationServices configurationServices, IMediator mediator) :base(configurationServices, mediator)
        {

        }
    }
}

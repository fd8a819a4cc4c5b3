/*
 * Builds a VBScript expression evaluator on first use and returns the same instance on later calls
 * to that loader. The first call blocks while the connector factory is fetched from the metadata
 * client, then builds the parser from it, the mediator and the configuration services.
 */
using MediatR;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Scripting.Eval;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Services;

namespace Pelrobex.IManWebUI
{
    public class VbScriptEvaluatorLoader
    {
        private readonly IMediator _mediator;
        private readonly ConfigurationServices _configurationServices;
        private readonly IMetaDataClient _metaDataClient;

        public VbScriptEvaluatorLoader(IMediator mediator, ConfigurationServices configurationServices, IMetaDataClient metaDataClient)
        {
            _mediator = mediator;
            _configurationServices = configurationServices;
            _metaDataClient = metaDataClient;
        }


        private VBScriptExpressionEvaluator _expressionEvaluator;

        public VBScriptExpressionEvaluator Get()
        {
            if (_expressionEvaluator == null)
            {
                // RunSync waits on the async fetch so that Get can stay synchronous.
                ConnectorFactoryInstance cfi =  AsyncHelpers.RunSync(async () => { return await _metaDataClient.GetConnectorFactory(); });
                _expressionEvaluator = new VBScriptExpressionEvaluator(new VBScriptParser(cfi, _mediator, _configurationServices));
            }
            return _expressionEvaluator;
        }
    }
}

/*
 * Lazily builds one VBScript expression evaluator per loader instance and caches it. On the first
 * Get it fetches the connector factory from the metadata client and passes it, with the mediator
 * and configuration services, into the parser the evaluator wraps. Later calls return the cached
 * instance without contacting the metadata client.
 */
using Pelrobex.Scripting.Eval.VbScript;
using Microsoft.Extensions.Logging;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Scripting.Common;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Connectors;
using MediatR;

namespace Pelrobex.InternalServices.Integration.Controllers;

public class VbScriptEvaluatorLoader
{
    private readonly IMediator _mediator;
    private readonly ConfigurationServices _configurationServices;
    private readonly IMetaDataClient _metaDataClient;
    private readonly IFileSystemFactory _fileSystemFactory;
    private readonly IFileSystem _addinFileSystem;
    /// <summary>
    /// Stays null if fetching the connector factory or building the evaluator throws, so the next
    /// Get tries again.
    /// </summary>
    private VBScriptExpressionEvaluator _expressionEvaluator;

    public VbScriptEvaluatorLoader(
        IMediator mediator,
        ConfigurationServices configurationServices,
        IMetaDataClient metaDataClient,
        IFileSystemFactory fileSystemFactory,
        IFileSystem addinFileSystem)
    {
        _mediator = mediator;
        _configurationServices = configurationServices;
        _metaDataClient = metaDataClient;
        _fileSystemFactory = fileSystemFactory;
        _addinFileSystem = addinFileSystem;
    }

    public VBScriptExpressionEvaluator Get()
    {
        if (_expressionEvaluator == null)
        {
            // Blocks the calling thread on the asynchronous metadata request, because Get is
            // synchronous.
            ConnectorFactoryInstance connectorFactory =
                AsyncHelpers.RunSync(async () => await _metaDataClient.GetConnectorFactory());
            _expressionEvaluator = new VBScriptExpressionEvaluator(new VBScriptParser(
                connectorFactory,
                _mediator,
                _configurationServices
            ));
        }

        return _expressionEvaluator;
    }
}

/*
 * Lets the delete handler run first, and rebuilds the stub through CustomScriptStubRebuilder only
 * when the handler returned true and translated VBScript is enabled. The handler's result is
 * passed back unchanged.
 */
using MediatR;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Pipeline that fires after a successful Custom Script delete command,
    /// rebuilding the compiled stub so subsequent evaluations reflect the removal.
    /// Only runs when translated VBScript is enabled.
    /// </summary>
    public class CustomScriptRebuildOnDeletePipeline : IPipelineBehavior<DeleteCommand, bool>
    {
        private readonly ICustomScriptStubBuilder _stubBuilder;
        private readonly IMediator _mediator;
        private readonly IFileSystem _fileSystem;
        private readonly IConfigurationProvider _configProvider;

        public CustomScriptRebuildOnDeletePipeline(
            ICustomScriptStubBuilder stubBuilder,
            IMediator mediator,
            IFileSystem fileSystem,
            IConfigurationProvider configProvider)
        {
            _stubBuilder = stubBuilder;
            _mediator = mediator;
            _fileSystem = fileSystem;
            _configProvider = configProvider;
        }

        public async Task<bool> Handle(
            DeleteCommand request,
            CancellationToken cancellationToken,
            RequestHandlerDelegate<bool> next)
        {
            // If the handler throws, the exception propagates and no rebuild is attempted.
            var result = await next();

            // A false result means nothing was deleted, so no rebuild is attempted.
            if (result && CustomScriptStubRebuilder.IsTranslatedVBScriptEnabled(_configProvider))
            {
                CustomScriptStubRebuilder.Rebuild(_stubBuilder, _mediator, _fileSystem, _configProvider);
            }

            return result;
        }
    }
}

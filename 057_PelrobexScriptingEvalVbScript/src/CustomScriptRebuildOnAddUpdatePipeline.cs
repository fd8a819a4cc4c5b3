/*
 * Lets the add/update handler run first. Then, if the configuration enables translated VBScript,
 * it asks CustomScriptStubRebuilder to rebuild the stub with the builder, mediator, file system
 * and configuration. The handler's result is returned unchanged, whether or not a rebuild ran.
 */
using MediatR;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Pipeline that fires after a Custom Script add/update command,
    /// rebuilding the compiled stub so subsequent evaluations see the new code.
    /// Only runs when translated VBScript is enabled.
    /// </summary>
    public class CustomScriptRebuildOnAddUpdatePipeline : IPipelineBehavior<AddUpdateCommand, FunctionsDto>
    {
        private readonly ICustomScriptStubBuilder _stubBuilder;
        private readonly IMediator _mediator;
        private readonly IFileSystem _fileSystem;
        private readonly IConfigurationProvider _configProvider;

        public CustomScriptRebuildOnAddUpdatePipeline(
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

        public async Task<FunctionsDto> Handle(
            AddUpdateCommand request,
            CancellationToken cancellationToken,
            RequestHandlerDelegate<FunctionsDto> next)
        {
            // Calling next first means the rebuild starts only after the handler finishes. If the
            // handler throws, no rebuild runs.
            var result = await next();

            if (CustomScriptStubRebuilder.IsTranslatedVBScriptEnabled(_configProvider))
            {
                // Rebuild is called synchronously, so this request does not complete until the
                // rebuild returns.
                CustomScriptStubRebuilder.Rebuild(_stubBuilder, _mediator, _fileSystem, _configProvider);
            }

            return result;
        }
    }
}

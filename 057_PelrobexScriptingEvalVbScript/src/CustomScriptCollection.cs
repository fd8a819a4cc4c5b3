/*
 * An editable store of custom scripts that sends MediatR requests and blocks on them through
 * AsyncHelpers.RunSync. Nothing is cached: every read of Functions or of the indexer issues a new
 * request. AddSave checks the name for clashes and then sends an AddUpdateCommand, and Delete
 * sends a DeleteCommand. These are the command types the rebuild pipelines are declared for.
 */
using MediatR;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Parse;
using Pelrobex.Utils.AsyncUtils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public class CustomScriptCollection : IEditableFunctions
    {
        private readonly IMediator _mediator;
        public CustomScriptCollection(IMediator mediator)
        {
            _mediator = mediator;
        }

        public bool IsDynamic => true;

        /// <summary>
        /// Returns the current time on every read.
        /// </summary>
        public System.DateTime LastUpdate => System.DateTime.Now;

        public IFunction this[string functionName] => GetFunctionName(functionName);
        public List<IFunction> Functions => LoadFunctions();

        public void AddSave(IFunction function)
        {
            // Throws InvalidCastException for any IFunction that is not a CustomScript.
            var customFunction = (CustomScript)function;
            Validate(customFunction);
            FunctionsDto functionDto = new FunctionsDto
            {
                Id = customFunction.Id,
                Name = customFunction.Name,
                Body = customFunction.Code
            };

            // Blocks until the save completes. The returned DTO is not used.
            AsyncHelpers.RunSync<FunctionsDto>(async () => await SaveOrUpdateFunction(functionDto));
        }
        public void Delete(IFunction function)
        {
            AsyncHelpers.RunSync<bool>(async () => await DeleteFunction(((CustomScript)function).Id));
        }

        private List<IFunction> LoadFunctions()
        {
            // Each stored row becomes a CustomScript. Going through the Name and Code setters
            // trims both values.
            return AsyncHelpers.RunSync<IEnumerable<FunctionsDto>>(async () => await GetAllFunctionData())
                                   .Select(i => new CustomScript() { Id = i.Id, Name = i.Name, Code = i.Body })
                                   .ToList<IFunction>();
        }

        private IFunction GetFunctionName(string name)
        {
            // Null when the request finds no function with that name.
            var function = AsyncHelpers.RunSync<FunctionsDto>(async () => await GetFunctionByName(name));
            if (function != null)
            {
                return new CustomScript() { Id = function.Id, Name = function.Name, Code = function.Body };
            }

            return null;
        }

        /// <summary>
        /// A name clash is rejected for new functions or unknown ids; an update with an
        /// existing id may keep its own name but not take another function's.
        /// </summary>
        private void Validate(CustomScript customFunction)
        {
            CustomScript oldScript = null;
            if (customFunction.Id != 0)
            {
                oldScript = GetCustomScriptById(customFunction.Id);
            }

            IFunction existingFunction = this[customFunction.Name];

            // Example: id 0 named "Foo" while "Foo" exists throws. Id 5 renamed to the name held
            // by id 7 throws. Id 5 keeping its own name passes, because the found id equals 5 and
            // oldScript exists.
            if (existingFunction != null && (oldScript == null || ((CustomScript)existingFunction).Id != customFunction.Id))
            {
                throw new DuplicateFunctionException(string.Format(VBScriptParserRsrc.FUNCTION_ALREADY_DEFINED, customFunction.Name));
            }
        }

        private CustomScript GetCustomScriptById(int Id)
        {
            var functionData = AsyncHelpers.RunSync<FunctionsDto>(async () => await GetFunctionById(Id));
            if(functionData != null)
            {
                return new CustomScript() { Id = functionData.Id, Name = functionData.Name, Code = functionData.Body };
            }

            return null;
        }

        private async Task<FunctionsDto> GetFunctionById(int functionId)
        {
            return await _mediator.Send(new GetByIdRequest(functionId));
        }

        private async Task<FunctionsDto> GetFunctionByName(string functionName)
        {
            return await _mediator.Send(new GetByNameRequest(functionName));
        }

        private async Task<IEnumerable<FunctionsDto>> GetAllFunctionData()
        {
            return await _mediator.Send(new GetAllRequest());
        }

        private async Task<FunctionsDto> SaveOrUpdateFunction(FunctionsDto functions)
        {
            return await _mediator.Send(new AddUpdateCommand(functions));
        }

        private async Task<bool> DeleteFunction(int Id)
        {
            return await _mediator.Send(new DeleteCommand(Id));
        }
    }
}

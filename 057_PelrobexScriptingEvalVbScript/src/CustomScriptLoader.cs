/*
 * Offers custom scripts as code rather than as an object. Each loader wraps one
 * CustomScriptCollection built on the given mediator.
 */
using MediatR;
using Pelrobex.Scripting.Common.Model;
using System;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public class CustomScriptLoader : IFunctionLoader
    {
        private readonly IMediator _mediator;
        private CustomScriptCollection _customFunctionCollection;

        public FunctionLoadType LoadType { get; } = FunctionLoadType.AsCode;

        public CustomScriptLoader(IMediator mediator)
        {
            _mediator = mediator;
            _customFunctionCollection = new CustomScriptCollection(_mediator);
        }
        /// <summary>
        /// Throws, because this loader supplies functions only as code.
        /// </summary>
        public object FunctionObject => throw new NotSupportedException();

        public IFunctionCollection FunctionCollection => _customFunctionCollection;
    }
}

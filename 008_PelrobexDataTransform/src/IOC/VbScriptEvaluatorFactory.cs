using System;
using Pelrobex.Scripting.Eval.VbScript;

namespace Pelrobex.Data.Transform.IOC
{
    /// <summary>
    /// Creates <see cref="VBScriptEvaluator"/> instances through the supplied factory delegate.
    /// </summary>
    /// <seealso cref="VBScriptEvaluator" />
    public class VbScriptEvaluatorFactory : IVbScriptEvaluatorFactory
    {
        private readonly Func<VBScriptOptions, VBScriptEvaluator> _factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="VbScriptEvaluatorFactory"/> class.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public VbScriptEvaluatorFactory(Func<VBScriptOptions, VBScriptEvaluator> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Gets an instance of a <see cref="VBScriptEvaluator"/> with the supplied options.
        /// </summary>
        /// <param name="options">The options.</param>
        public VBScriptEvaluator Get(VBScriptOptions options)
        {
            try {
                // The delegate is usually an Autofac-generated factory, so failures arrive wrapped
                // and are unwrapped below to expose the original exception.
                return _factory(options);
            } catch (Exception ex) {
                throw AutofacExceptions.Unwrap(ex);
            }
        }
    }
}

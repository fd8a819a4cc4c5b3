namespace Pelrobex.Scripting.Eval.VbScript
{
    using Pelrobex.Data.Transform;
    using Pelrobex.Scripting.Common.Model;

    public partial class VBScriptExpressionEvaluator
    {
        /// <summary>
        /// As the record form of CanParseString, for a statement with no record behind it: a field reference is an
        /// invalid field.
        /// </summary>
        public bool CanParseString(string evalStatement)
        {
            var funInfo = new VBScriptFunction();

            WrapCodeIntoFunction(funInfo, evalStatement);

            string[] lines = funInfo.Lines;
            for (int i = 0; i <= lines.GetUpperBound(0); i++)
            {
                string resolved = ResolveFunctionLine(null, null, null, null, lines[i], i, out int[] lineOffset, null, new List<TransformTaskFieldReplacement>());
                funInfo.AddLineOffset(lineOffset, resolved.Length);
                lines[i] = resolved;
            }

            try
            {
                _vbParser.ParseSource(funInfo.ToString());
                return true;
            }
            catch (VBScriptParseException ex)
            {
                RemapOriginalPositions(funInfo.CharacterOffsets, ex);
                throw;
            }
        }

        /// <summary>
        /// Parses a whole function (Function ... End Function), as a custom script holds it.
        /// </summary>
        public bool CanParseWholeFunction(string functionCode)
        {
            _vbParser.ParseSource(functionCode);
            return true;
        }

        /// <summary>
        /// The functions a script may call: the builtins with their parameter names, then the custom scripts, inline
        /// and connector functions, each with the loader it comes from.
        /// </summary>
        public IReadOnlyList<VbScriptFunctionInfo> GetFunctionCatalogue()
        {
            return _vbParser.FunctionCollections.AllFunctions()
                .Select(entry => new VbScriptFunctionInfo(entry.Function.Name,
                    StandardFunctionArgumentResolver.Resolve(entry.Function.Name, entry.Function.Arguments ?? new int[0]),
                    FunctionSource(entry.Loader)))
                .ToList();
        }

        private static string FunctionSource(IFunctionLoader loader)
        {
            switch (loader)
            {
                case StandardFunctionLoader _:
                    return "Standard";
                case CustomScriptLoader _:
                    return "Custom";
                case ConnectorFunctionLoader _:
                    return "Connector";
                default:
                    return "Inline";
            }
        }
    }
}

/*
 * Runs VBScript expressions for transform transactions on an IScriptEngine, turning each
 * expression into a named function once and reusing it. The constructor sets the engine timeout
 * and hands this object to the function collection loader. For a transaction,
 * GetCreateResolvedFunction builds or fetches the cached function and adds its code to the engine.
 * EvaluateInlineStatement then calls that function with arguments from the transaction, falling
 * back to a generated inline expression. When a VBScriptEvalException escapes, its Line and Column
 * are moved from the generated wrapper back to the statement the user wrote, and it is rethrown.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;
    using Pelrobex.Scripting.Common.Model;
    using Pelrobex.Scripting.Eval.VbScript.Preprocess;
    using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
    using System.Collections.Generic;

    public class VBScriptEvaluator : IFunctionAccept, IDisposable
    {
        private readonly ITransformAuditController _auditController;
        private readonly bool _designMode;
        private readonly IFunctionCollectionLoader _functionCollectionLoader;
        private readonly IScriptEngine _scriptWrapper;

        private bool _disposedValue = false;
        /// <summary>
        /// Maps a function key to a function whose code was already added to the engine. An entry
        /// is written only after the add succeeded, so the cache and the engine's code must be
        /// cleared together.
        /// </summary>
        private Dictionary<string, ResolvedFunction> _scriptedFunctionCache = new();

        public VBScriptEvaluator(IFunctionCollectionLoader functionCollectionLoader, VBScriptOptions options, IScriptEngine scriptWrapper, ITransformAuditController auditController, bool designMode)
        {
            _auditController = auditController;
            _designMode = designMode;

            _scriptWrapper = scriptWrapper;
            _scriptWrapper.SetTimeout(options.ScriptTimeoutSeconds);

            _functionCollectionLoader = functionCollectionLoader;
            // Load receives this evaluator as its IFunctionAccept, which the loader can use to
            // register objects and code.
            _functionCollectionLoader.Load(this);
        }

        public void Reset()
        {
            _scriptWrapper.Reset();
            // Clearing the engine without this would leave cache hits that name functions the
            // engine no longer holds.
            _scriptedFunctionCache.Clear();
        }

        public void AddObject(object obj, string objectName = "", bool addMembers = true)
        {
            _scriptWrapper.AddObject(obj, objectName, addMembers);
        }

        public void AddCode(string code)
        {
            _scriptWrapper.AddCode(code);
        }

        public string AddCode(string statement, bool addFunctionHeader = false, string functionName = "")
        {
            if (!addFunctionHeader)
            {
                _scriptWrapper.AddCode(statement);
                return functionName;
            }

            // The sanitized name is returned and callers must use it to call the function. Without
            // a header, the given name is returned unchanged and the statement is added as is.
            var safeFunctionName = NameGenerator.CreateValidFunctionName(functionName);
            var resolvedFunction = FunctionRemapper.
                CreateFunctionWithoutTransform(safeFunctionName, statement);

            _scriptWrapper.AddCode(resolvedFunction.Transform());
            return safeFunctionName;
        }

        public object EvaluateInlineStatement(string evalStatement)
        {
            return _scriptWrapper.EvaluateInlineStatement(evalStatement);
        }

        public object EvaluateInlineStatement(List<TransformTaskFieldReplacement> replacements, string evalStatement, TransformDefinition? tfmDef = null)
        {
            // Stays empty when no replacements are given, so RemapOffsets leaves the exception
            // position unchanged.
            int[] lineOffset = Array.Empty<int>();

            var resolvedStatement = replacements == null ? evalStatement :
                VBScriptExpressionEvaluator.ResolveFunctionLine(
                    tfmDef,
                    null,
                    string.Empty,
                    string.Empty,
                    evalStatement,
                    1,
                    out lineOffset,
                    null,
                    replacements);

            try
            {
                return _scriptWrapper.EvaluateInlineStatement(resolvedStatement);
            }
            catch (VBScriptEvalException ex)
            {
                // Moves the engine's column on the resolved text back to the column in
                // evalStatement before rethrowing.
                RemapOffsets(lineOffset, ex);
                throw;
            }
        }

        public object EvaluateInlineStatement(Transaction transaction,string evalStatement,string functionName = "")
        {
            var resolvedFunction = GetCreateResolvedFunction(transaction, evalStatement, functionName);

            // Invoke Function with args when DesignMode is false
            try
            {
                // The loader sees the current transaction only while this call runs. The finally
                // block clears it even when evaluation throws.
                _functionCollectionLoader.SetTransaction(transaction);
                if (!_designMode)
                {
                    try
                    {
                        var args = resolvedFunction.FunctionHeader.
                           BuildArguments(transaction);

                        // Calls the precompiled function directly. If the engine reports it
                        // missing or unusable, control falls through to the inline evaluation
                        // below.
                        return _scriptWrapper.InvokeFunction(resolvedFunction.FunctionHeader.FunctionName, args);
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is MissingMethodException)
                    {
                        // Fall through to bruteforce evaluation if precompiled code has become outofsync somehow
                    }
                }
                else
                {
                    // Evaluate Function with args when DesignMode is true
                    try
                    {
                        var args = resolvedFunction.FunctionHeader.
                            BuildArguments(transaction);
                        // In design mode, evaluation errors from the function are also caught
                        // here. The inline evaluation below then gets a second try, and its error
                        // is the one that gets remapped.
                        return _scriptWrapper.EvaluateFunction(resolvedFunction.FunctionHeader.FunctionName, args);
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is VBScriptEvalException)
                    {
                        // Fall through to bruteforce evaluation if precompiled code has become outofsync somehow
                    }
                }

                // Builds an expression that calls the function with values taken from the
                // transaction, then evaluates it in that transaction's context.
                var inlineStatement = resolvedFunction.FunctionHeader.GenerateEvaluationExpresssion(transaction);
                return _scriptWrapper.EvaluateInlineStatement(inlineStatement, transaction);
            }
            catch (VBScriptEvalException ex)
            {
                RemapVBScriptException(resolvedFunction, transaction, evalStatement, ex);
                throw;
            }
            finally
            {
                _functionCollectionLoader.SetTransaction(null);
            }
        }

        public void CloseSessions()
        {
            _functionCollectionLoader?.CloseSessions();
        }

        private ResolvedFunction GetCreateResolvedFunction(Transaction transaction, string evalStatement,string functionName)
        {
            // The name joins the transform id, the transaction id and the caller's functionName.
            var safeFunctionName = NameGenerator.CreateValidFunctionName(transaction.Definition.TransformDefinition.TransformId + transaction.TransactionId + functionName);

            // If its designMode the function is always dependent on the eval expression.          
            var keyName = _designMode ? safeFunctionName + "|"+evalStatement : safeFunctionName;

            // Outside design mode the key is the name alone, so a later call under the same name
            // with a different statement reuses the first compiled function.
            if (_scriptedFunctionCache.TryGetValue(keyName, out ResolvedFunction function))
                return function;

            function = FunctionRemapper.
                TransformFunction(transaction.Definition, safeFunctionName, evalStatement);

            // The code is added before the cache write, so a compile failure throws past that
            // write and the next call tries again.
            AddCode(function, transaction, evalStatement);

            _scriptedFunctionCache[keyName] = function;
            return function;
        }

        private void AddCode(ResolvedFunction function, Transaction transaction, string unresolvedEvalStatement)
        {
            try
            {
                _scriptWrapper.AddCode(function.Transform());
            }
            catch (VBScriptEvalException ex)
            {
                RemapVBScriptException(function, transaction, unresolvedEvalStatement, ex);
                RemapLastLine(function, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs after RemapVBScriptException, so it sees the already adjusted Line. It changes only
        /// the column, only when the span at Line - 1 begins with the function name, and it does
        /// nothing when Line is 0 or below.
        /// </summary>
        private static void RemapLastLine(ResolvedFunction function, VBScriptEvalException ex)
        {
            // Remap the last line of our function, which will always be a return (i.e. Test = expression) value
            if (ex.Line - 1 < 0 || !function.TextSpans[ex.Line - 1].Text.StartsWith(function.FunctionHeader.FunctionName))
                return;

            // Errors on the result line are counted on text that starts with the function result
            // prefix, so the prefix length is removed. Column 12 with a 6-character prefix becomes
            // 6.
            ex.Column -= ResolvedFunction.FunctionResult(function.FunctionHeader).Length;
        }

        // If the error is a VBScript Runtime Error (i.e. Type mismatch) We need to select the
        // correct line + column position, complicated because we have our templating and field
        // replacement offets to deal with.
        private static void RemapVBScriptException(ResolvedFunction function, Transaction transaction, string evalStatement, VBScriptEvalException ex)
        {
            // Any failure while remapping is swallowed and leaves the exception as it was. The
            // line decrement runs only when both remapping steps succeed.
            try
            {
                var tfmDef = transaction.Definition.TransformDefinition;
                String id = transaction.TransactionId;
                // Builds a column offset array for the statement's field replacements from the
                // transaction, then shifts ex.Column by it.
                var lineArry = VBScriptExpressionEvaluator.UpdateOffSetArray(tfmDef, id, evalStatement, transaction, null);
                VBScriptExpressionEvaluator.RemapLinePosition(lineArry, ex);

                // Remove our temporary function line
                ex.Line--;
            }
            catch
            {
                // nothing to do here, the above is best try
            }
        }

        private static void RemapOffsets(int[] lineOffset, VBScriptEvalException ex)
        {
            VBScriptExpressionEvaluator.RemapOriginalPositions(
                [  new int[0], lineOffset],
                ex);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls close sessions only once.
            if (!_disposedValue)
            {
                if (disposing)
                    _functionCollectionLoader?.CloseSessions();
                
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

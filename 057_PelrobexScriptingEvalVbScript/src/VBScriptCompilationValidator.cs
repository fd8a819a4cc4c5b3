/*
 * Checks that each expression in a job definition can be translated by the legacy VBScript
 * translator, without running it. Validate gets the expressions of every transform from
 * VBScriptExpressionStubBuilder and passes each one to ValidateExpression. Each failure becomes a
 * JobDefinitionException instead of stopping the loop, so one call reports every bad expression.
 * ValidateExpression wraps the source in a Sub or Function named vbsvalidator and hands it to the
 * translator. FormatError labels each message with the transform, record and field ids.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
    using Pelrobex.JobDefinition;
    using Pelrobex.Scripting.Eval.VbScript.Preprocess;

    /// <summary>
    /// A fast implementation that checks if code is transformable by the legacy VbScript parser.
    /// It will not detect universal runtime problems, you still want to run it through the code exec.
    /// </summary>
    public class VBScriptCompilationValidator : IVBScriptCompilationValidator
    {
        public List<JobDefinitionException> Validate(JobDefinition jobDef)
        {
            var errors = new List<JobDefinitionException>();
            var builder = new VBScriptExpressionStubBuilder();
            foreach (var transform in jobDef)
            {
                var expressions = builder.ExtractExpressionsFromTransform(transform);

                foreach (var expr in expressions)
                {
                    try
                    {
                        // Any exception thrown here is collected and the loop moves on, so the
                        // returned list is empty only when every expression translated.
                        ValidateExpression(expr);
                    }
                    catch (VBScriptTranslator.LegacyParser.Exceptions.VBScriptTranslationException vbEx)
                    {
                        // The wrapping puts the Function or Sub line before the expression's first line.
                        errors.Add(new JobDefinitionException(
                            FormatError(transform.TransformId, expr, vbEx.Message, vbEx.LineIndex - 1, vbEx.ColumnIndex)));
                    }
                    catch (Exception ex)
                    {
                        errors.Add(new JobDefinitionException(
                            FormatError(transform.TransformId, expr, ex.Message)));
                    }
                }
            }

            return errors;
        }

        public static void ValidateExpression(ExpressionModel expr)
        {
            string vbWrapped;

            // Task scripts are statements, so they go inside a Sub. Other expressions produce a
            // value and become a function, with record field remapping only when a record
            // definition is present.
            if (expr.ExpressionType == ExpressionType.TaskScript)
            {
                vbWrapped = "Sub vbsvalidator()" + Environment.NewLine +
                            expr.VBScriptSource + Environment.NewLine +
                            "End Sub";
            }
            else if (expr.RecordDefinition!=null)
            {
                vbWrapped = FunctionRemapper.
                    TransformFunction(expr.RecordDefinition, "vbsvalidator", expr.VBScriptSource).
                    Transform();
            }
            else
            {
                vbWrapped = FunctionRemapper.
                    CreateFunctionWithoutTransform( "vbsvalidator", expr.VBScriptSource).
                    Transform();
            }

            // Only a throw matters here: the translated output is discarded, and Validate adds one
            // list entry for each exception.
            VBScriptTranslator.CSharpWriter.DefaultTranslator.
                Translate(
                    vbWrapped, 
                    [], 
                    VBScriptTranslator.CSharpWriter.CodeTranslation.
                        BlockTranslators.OuterScopeBlockTranslator.OutputTypeOptions.ReturnValue,
                    false);           
        }

        private static string FormatError(string transformId, ExpressionModel expr, string message, int?line=null,int?column=null)
        {
            var label = $"Transform '{transformId}'";

            if (!string.IsNullOrEmpty(expr.RecordId))
                label += $", Record '{expr.RecordId}'";

            if (!string.IsNullOrEmpty(expr.FieldId))
                label += $", Field '{expr.FieldId}'";

            label += $" ({expr.ExpressionType})";

            if (line != null) 
                label += $" at line {line.Value + 1}, column {column.Value + 1}";
            return label + ": " + message;
        }
    }
}

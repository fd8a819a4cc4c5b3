namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Turns field, transform and record names into names VBScript accepts, with the rules of
    /// <see cref="VBScriptExpressionEvaluator"/>.
    /// </summary>
    internal static class NameGenerator
    {
        public static string MakeValidArgument(string fieldName) => VBScriptExpressionEvaluator.MakeValidArgument(fieldName);

        public static string CreateValidFunctionName(string functionName) => VBScriptExpressionEvaluator.CreateFunctionName(functionName);
    }
}

namespace Pelrobex.Scripting.Eval.VbScript
{
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;

    public partial class VBScriptExpressionEvaluator
    {
        /// <summary>
        /// The column offsets that putting the transaction's values in place of the fields of the
        /// statement gives, read as one line; an error column in the resolved text less its offset
        /// is the column the user typed.
        /// </summary>
        internal static int[] UpdateOffSetArray(TransformDefinition tfmDef, string recordId, string evalStatement, Transaction transaction, List<TransformTaskFieldReplacement> replacements)
        {
            ResolveFunctionLine(tfmDef, recordId, string.Empty, string.Empty, evalStatement, 0, out int[] lineOffset, transaction, replacements);
            return lineOffset;
        }
    }
}

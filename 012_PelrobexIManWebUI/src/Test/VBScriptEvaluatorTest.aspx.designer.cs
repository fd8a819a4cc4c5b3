namespace Pelrobex.IManWebUI.Test
{
    using Pelrobex.IManWebUI.Controls;

    public partial class VBScriptEvaluatorTest
    {
        protected VBScriptEvaluatorControl VBScriptEvaluatorCtrl;
    }
}

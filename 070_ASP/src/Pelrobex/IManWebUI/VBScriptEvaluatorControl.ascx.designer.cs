namespace Pelrobex.IManWebUI
{
    public partial class VBScriptEvaluatorControl
    {
        protected global::System.Web.UI.WebControls.Panel ScriptPanel;

        protected global::System.Web.UI.WebControls.CheckBox EvaluateChkBox;

        protected global::System.Web.UI.WebControls.TextBox ScriptTextBox;
    }
}

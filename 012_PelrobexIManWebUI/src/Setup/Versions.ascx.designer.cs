namespace Pelrobex.IManWebUI.Setup
{
    public partial class Versions
    {
        protected global::System.Web.UI.WebControls.Repeater rptVersion;

        protected global::System.Web.UI.WebControls.Label ProductUpdateLabel;

        protected global::System.Web.UI.WebControls.Label ConfigVersionLabel;

        protected global::System.Web.UI.WebControls.Label DBVersionLabel;
    }
}

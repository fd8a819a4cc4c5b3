namespace Pelrobex.IManWebUI.PathValidatorCtl
{
	public partial class PathValidatorCtl
	{
		protected global::System.Web.UI.WebControls.Panel ValidatorOuter;

		protected global::System.Web.UI.WebControls.TextBox PathTextBox;

		protected global::System.Web.UI.WebControls.CustomValidator PathValidator;
	}
}

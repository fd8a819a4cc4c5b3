namespace Pelrobex.IManWebUI.Workflow
{
    public partial class EditForm
    {
        protected global::Pelrobex.IManWebUI.DynamicUI.FieldDependencyHandler FieldDependencyHandler;

        protected global::Pelrobex.IManWebUI.DynamicUI.FormGridHelper FormGridHelper;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;

        protected global::Trirand.Web.UI.WebControls.JQGrid DetailGrid;
    }
}

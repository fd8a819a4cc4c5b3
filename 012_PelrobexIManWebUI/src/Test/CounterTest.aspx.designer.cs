namespace Pelrobex.IManWebUI.Test
{
    public partial class CounterTest
    {
        protected global::System.Web.UI.WebControls.PlaceHolder DynUIPlaceholder;

        protected global::System.Web.UI.WebControls.Button DynUIBtn;

        protected global::System.Web.UI.WebControls.Label DynUIValue;
    }
}

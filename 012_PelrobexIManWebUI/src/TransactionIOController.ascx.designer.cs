namespace Pelrobex.IManWebUI
{
    public partial class TransactionIOController
    {
        protected global::System.Web.UI.WebControls.DropDownList FieldListDD;
    }
}

namespace Pelrobex.IManWebUI
{
  public partial class FormUrlWriterFieldControl
  {
    protected global::System.Web.UI.WebControls.CheckBox ExportFldChkBox;
    protected global::System.Web.UI.WebControls.DropDownList FieldTypeDropDown;
    protected global::System.Web.UI.WebControls.TextBox ParameterNameTB;
  }
}

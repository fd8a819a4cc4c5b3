using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
  public partial class TransformIdControl
  {
    protected TextBox TransformIdTB;
    protected RequiredFieldValidator TransformIdTBRedFldValidator;
    protected RegularExpressionValidator TransformIdTBValidator;
  }
}

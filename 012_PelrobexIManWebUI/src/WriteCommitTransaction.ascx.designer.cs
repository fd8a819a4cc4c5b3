using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
  public partial class WriteCommitTransaction
  {
    protected Panel CommitNoDataPanel;
    protected CheckBox CommitNoDataChkBox;
    protected Panel CommittableTransactionPanel;
    protected Label ControlDescriptionLabel;
    protected DropDownList CommitDropDown;
    protected Label Label1;
    protected NumericTextbox BatchSizeTextBox;
  }
}

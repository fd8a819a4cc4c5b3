namespace Pelrobex.IManWebUI.Setup
{
  using System;
  using System.Web;
  using System.Web.Security;
  using System.Web.UI;
  using System.Web.UI.HtmlControls;
  using System.Web.UI.WebControls;


  public partial class ExceptionHandler : System.Web.UI.UserControl
  {
    private Exception _exception;
    public Exception Exception
    {
      get { return _exception; }
      set
      {
        // Setting null throws, because the labels read the exception at once.
        _exception = value;

        // The full ToString output, stack trace included, goes into a label beside the message when custom errors are off.
        ExceptionStringLabel.Text = Context.IsCustomErrorEnabled ? string.Empty : HttpUtility.HtmlEncode(_exception.ToString());
        MessageLabel.Text = HttpUtility.HtmlEncode(_exception.Message);
      }
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }

  }
}

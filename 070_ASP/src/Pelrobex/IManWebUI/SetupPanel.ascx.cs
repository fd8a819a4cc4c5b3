using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    #region "SetupPanel"
    public partial class SetupPanel : System.Web.UI.UserControl
    {

    }
    #endregion
}

using Pelrobex.Utils.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class CustomPropertySetsSetup : IManUserControl
    {
    }
}

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using Syncfusion.GridHelperClasses;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.ChildPages;
using Pelrobex.IManWebUI.Utils;
using Syncfusion.Web.UI.WebControls.Tools;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class SetupPage : IManBasePage
    {
    }
}

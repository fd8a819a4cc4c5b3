using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Workflow.WfControls;
using Pelrobex.Workflow.Definition;
using Pelrobex.IManWebUI.WebServices;
using Trirand.Web.UI.WebControls;
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class DefinitionAdmin : BaseUserControl
    {
        
    }
}

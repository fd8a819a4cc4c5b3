using Trirand.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Workflow;

namespace ASP
{
    public partial class workflow_editform_ascx : EditForm
    {
    }
}

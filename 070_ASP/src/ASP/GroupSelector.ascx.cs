using Pelrobex.IManWebUI.Workflow;
using System.Web.UI.WebControls;

namespace ASP
{
    public partial class workflow_groupselector_ascx : GroupSelector
    {

    }
}

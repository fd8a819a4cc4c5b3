using Pelrobex.IManWebUI.Workflow;
using Trirand.Web.UI.WebControls;

namespace ASP
{
    public partial class workflow_opendocuments_ascx : OpenDocuments
    {
    }
}

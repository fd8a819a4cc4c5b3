/*
 * Renders exactly as a DropDownList, since the RenderControl override only calls the base method.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    public class RecordIdDropDown : DropDownList
    {
        public override void RenderControl(HtmlTextWriter writer)
        {
           base.RenderControl(writer);
        }
    }
}

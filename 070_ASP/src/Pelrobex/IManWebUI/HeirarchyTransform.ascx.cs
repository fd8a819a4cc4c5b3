using Pelrobex.IManWebUI.Controls;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Allows creation and editing of hierarchy by which to reduce child transaction types to be connected to the correct 
    /// parent transaction types.
    /// </summary>
    public partial class HeirarchyTransform : HierDesignerBase
    {
    }
}

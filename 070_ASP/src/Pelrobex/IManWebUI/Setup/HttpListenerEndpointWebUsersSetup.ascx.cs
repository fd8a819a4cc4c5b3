/*
 * User control whose only logic returns a fixed default endpoint name from StringResource; it
 * keeps no state.
 */
using Pelrobex.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace Pelrobex.IManWebUI.Setup
{
    public partial class HttpListenerEndpointWebUsersSetup : System.Web.UI.UserControl
    {
        #region Public Methods
       public string GetEndpointName()
        {
            return Resources.StringResource.HTTPList_enerEndpointDefaultNameTxt;
        }
        #endregion Public Methods
    }
}

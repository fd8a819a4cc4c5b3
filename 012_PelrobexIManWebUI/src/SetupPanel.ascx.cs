/*
 * Declares the setup panel user control, whose Page_Load does nothing, so it adds no code-behind
 * behaviour.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class SetupPanel : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}

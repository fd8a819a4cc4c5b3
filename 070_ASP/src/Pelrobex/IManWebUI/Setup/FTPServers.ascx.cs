/*
 * Declares the server-control fields of an authenticated user control's partial class: a grouping
 * grid, an exception display handler and an UpdatePanel, which ASP.NET assigns from markup
 * controls whose IDs match the field names.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.UCMain;
using Pelrobex.Resources;

using Pelrobex.Utils.Entities;
using Pelrobex.Utils.DBEngine;
using Pelrobex.Utils;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Pelrobex.Utils.Logging;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class FTPServers : BaseAuthenticatedPageUserControl
    {
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FTPServerGrid;
        protected setup_exceptiondisplayhandler_ascx ExceptionDisplayHandler;
        /// <summary>
        /// An UpdatePanel re-renders only its own content on asynchronous postbacks, not the whole
        /// page.
        /// </summary>
        protected System.Web.UI.UpdatePanel GridPanel;
    }
}

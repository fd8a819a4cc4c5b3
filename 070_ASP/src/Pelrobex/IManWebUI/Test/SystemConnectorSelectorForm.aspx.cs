/*
 * A test form that keeps assembly, version and parent-assembly fields alongside a reference to the
 * connection selector control, declared across two partial parts.
 */
using Pelrobex.IManWebUI;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace Pelrobex.IManWebUI.Test
{
    public partial class SystemConnectorSelectorForm : Page
    {
        protected string Assembly;

        public int ParentAssemblyId = -1;

        public string ParentAssemblyName;

        protected string Version;
    }

    public partial class SystemConnectorSelectorForm
    {
        protected SystemConnectionSelector SystemConnectionSelector;
   }
}

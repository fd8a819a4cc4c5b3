/*
 * A test page links an XML namespace path validator to the namespace declarer control on the same
 * page. It hands the declarer to the validator in Page_Load whenever the page is not processed
 * asynchronously.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using System.Web.Script.Serialization;
using Pelrobex.IManWebUI.PathValidatorCtl;
using Pelrobex.IManWebUI.Gridviews;
using Pelrobex.Utils.Entities;

namespace Pelrobex.IManWebUI.Test
{
    public partial class PathValidatorCtlTest : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page.IsAsync is true only for pages processed asynchronously, and in that case the
            // link is skipped.
            if (!this.IsAsync)
            {
                this.XmlNSPathValidatorCtl.XmlNamespaceControl = this.NamespaceDeclarer;
            }
        }
    }
}

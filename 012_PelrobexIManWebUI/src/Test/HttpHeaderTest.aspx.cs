/*
 * A test page for the HTTP header control. It data-binds on the first request, and the post button
 * lists the control's current headers as name-value pairs in a label.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Linq;
using Pelrobex.IManWebUI.Controls;            

namespace Pelrobex.IManWebUI.Test
{
    public partial class HttpHeaderTest : Page
    {
        #region private methods
        protected void Page_Init(object sender, EventArgs e) { }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack == true)
            {
                DataBind();
            }
        }

        protected void Page_PreRender(object sender, EventArgs e) { }

        protected void PostBtn_Click(object sender, EventArgs e)
        {
            // Each header becomes "name-value", and the pairs are joined with commas. For example,
            // the first sample item gives "Accept-application/json".
            ValueLabel.Text = string.Join(", ", HttpHeaderCtl.DataSource.Select(i => i.HeaderName + "-" + i.Value).ToArray());
        }
        #endregion

        #region protected properties
        /// <summary>
        /// The field name "Value", exposed as a property.
        /// </summary>
        protected string ItemValue { get { return "Value"; } }

        /// <summary>
        /// A new two-item list is built on every read, so changes to it are not kept.
        /// </summary>
        protected List<HttpHeaderItem> Items
        {
            get 
            {
                return new List<HttpHeaderItem>
                {
                    new HttpHeaderItem
                    {
                        HeaderName = "Accept",
                        Value = "application/json"
                    },
                    new HttpHeaderItem
                    {
                        HeaderName = "Authorization",
                        Value = "Basic <base64-credentials>"
                    }
                };
            }
        }
        #endregion
    }
}

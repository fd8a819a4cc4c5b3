/*
 * Simpler throttling editor: a throttle type drop-down and one requests-per-second box, exposed as
 * a plain int rather than a serialized settings string. As in the other setup controls, assigned
 * values wait in fields until DataBinding selects the type and fills the box. After that, the
 * getters read the controls. It loads the same client script as HttpThrottlingSetup but registers
 * its startup under its own type and key.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class HttpThrottlingSetupV2 : UserControl
    {
        private const string SCRIPT_FILE = "HttpThrottlingSetup.js";

        private int _requestPerSecond;
        private HttpThrottle _throttleType;

        public HttpThrottle ThrottleType
        {
            // Reads the posted selection; the setter only feeds the next DataBinding.
            get { return ThottleTypeDD.SelectedValue.ConvertTo<HttpThrottle>(); }
            set { _throttleType = value; }
        }

        public int RequestPerSecond
        {
            // Converts the box's current value to int, not the value last assigned.
            get { return RequestPerSecondTB.Value.ConvertTo<int>(); }
            set { _requestPerSecond = value; }
        }

        public bool TableFormatting { get; set; } //They want HTML output table like rows

        protected void Page_Init(object sender, EventArgs e)
        {
            DataBinding += HttpThrottlingSetupV2_DataBinding;
        }

        private void HttpThrottlingSetupV2_DataBinding(object sender, EventArgs e)
        {
            BindThrottleType(_throttleType);
            // The rate is written to the box whatever type is selected, with no per-type
            // branching.
            SetLeakyBucketSettings(_requestPerSecond);
        }

        protected string OpenFormatting()
        {
            // Overload for markup rows that need no class; it produces an empty class attribute.
            return OpenFormatting(string.Empty);
        }

        protected string OpenFormatting(string cssClass)
        {
            return string.Format(TableFormatting ? "<tr class=\"{0}\"><td>" : "<p class=\"{0}\">", cssClass);
        }

        protected string MiddleFormatting()
        {
            return TableFormatting ? "</td><td>" : string.Empty;
        }

        protected string CloseFormatting()
        {
            return TableFormatting ? "</td></tr>" : "</p>";
        }

        protected static List<KeyValuePair<Enum, string>> ThrottleTypes()
        {
            // Static because the item list depends only on the HttpThrottle enum.
            return ResourceEnumConverter.GetValues(typeof(HttpThrottle));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/HttpThrottlingSetup.js", true);

            var onLoadScript = "var httpThrottle = new HttpThrottlingSetup('" + ThottleTypeDD.ClientID + "');";
            // A distinct type and key keep this startup separate from HttpThrottlingSetup's
            // registration.
            ScriptManager.RegisterStartupScript(this, typeof(HttpThrottlingSetupV2), "HttpThrottlingSetupV2Startup", onLoadScript, true);
        }

        private void BindThrottleType(HttpThrottle throttleType)
        {
            // Items are bound before one is selected.
            ThottleTypeDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(ThottleTypeDD, throttleType.ToString());
        }

        private void SetLeakyBucketSettings(int requestPerSecond)
        {
            RequestPerSecondTB.Value = requestPerSecond;
        }
    }
}

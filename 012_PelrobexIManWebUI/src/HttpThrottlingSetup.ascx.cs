/*
 * User control that edits HTTP throttling: a throttle type from a drop-down and, for leaky-bucket
 * throttling, an HTTP status code and a requests-per-second rate kept as a serialized string.
 * Values the host assigns wait in fields until DataBinding, which selects the type and fills the
 * two numeric boxes. The getters then read the controls' posted contents. With no throttling the
 * settings string is empty.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class HttpThrottlingSetup : UserControl
    {
        private const string SCRIPT_FILE = "HttpThrottlingSetup.js";

        private HttpThrottle _throttleType;
        private string _throttleSettings;
        private bool _tableFormatting;

        protected void Page_Init(object sender, EventArgs e)
        {
            // Registers at Init so the handler runs whenever DataBind reaches this control.
            DataBinding += HttpThrottlingSetup_DataBinding;
        }

        private void HttpThrottlingSetup_DataBinding(object sender, EventArgs e)
        {
            BindThrottleType(_throttleType);
            // Only eNone and eLeakyBucket refill the boxes; any other type leaves them unchanged.
            // eNone shows default settings and ignores any stored string.
            switch (_throttleType)
            {
                case HttpThrottle.eNone:
                    SetLeakyBucketSettings(new ThrottleLeakyBucketSettings());
                    break;
                case HttpThrottle.eLeakyBucket:
                    SetLeakyBucketSettings(_throttleSettings.DeserializeObject<ThrottleLeakyBucketSettings>());
                    break;
            }
        }

        public HttpThrottle ThrottleType
        {
            // The result comes from the posted drop-down selection, not from the value last
            // assigned.
            get { return ThottleTypeDD.SelectedValue.ConvertTo<HttpThrottle>(); }
            set { _throttleType = value; }
        }

        public string ThrottleSettings
        {
            get
            {
                // eNone yields an empty string, leaky bucket yields the serialized code and rate,
                // and any other type falls through to null.
                switch (ThrottleType)
                {
                    case HttpThrottle.eNone:
                        return string.Empty;
                    case HttpThrottle.eLeakyBucket:
                        // Both numeric box values are cast to int before serializing.
                        return new ThrottleLeakyBucketSettings { HttpCode = (int)HttpStatusCodeTextBox.Value, RequestsPerSecond = (int)ReqestsPerSecondTextBox.Value }.SerializeObject();
                }
                return null;
            }
            set { _throttleSettings = value; }
        }

        public bool TableFormatting //They want HTML output table like rows
        {
            get { return _tableFormatting; }
            set { _tableFormatting = value; }
        }

        protected string OpenFormatting(string cssClass)
        {
            // Row markup is either a table row and cell or a paragraph. The open, middle and close
            // helpers must agree so the markup closes correctly.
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
        protected List<KeyValuePair<Enum, string>> ThrottleTypes()
        {
            // Supplies the drop-down's items: each HttpThrottle value paired with its resource
            // text.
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

            var onLoadScript = string.Format("var httpThrottle = new HttpThrottlingSetup('{0}');", ThottleTypeDD.ClientID);
            // The fixed key lets ScriptManager register this startup once per page for this type.
            var key = "HttpThrottlingSetupStartup";

            ScriptManager.RegisterStartupScript(this, typeof(HttpThrottlingSetup), key, onLoadScript, true);
        }

        private void BindThrottleType(HttpThrottle throttleType)
        {
            // Items are bound before the selection is set, so the matching item exists.
            ThottleTypeDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(ThottleTypeDD, throttleType.ToString());
        }

        private void SetLeakyBucketSettings(ThrottleLeakyBucketSettings settings)
        {
            HttpStatusCodeTextBox.Value = settings.HttpCode;
            ReqestsPerSecondTextBox.Value = settings.RequestsPerSecond;
        }
    }
}

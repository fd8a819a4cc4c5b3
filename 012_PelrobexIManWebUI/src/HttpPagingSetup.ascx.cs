/*
 * User control that edits HTTP paging: a paging type chosen from a drop-down, plus paging settings
 * kept as a serialized string. The host assigns PagingType and PagingSettings, and they only sit
 * in fields until DataBinding fires. The binding handler then selects the drop-down item and fills
 * the boxes. After that, the getters build their results from the controls' posted contents, not
 * from what was last assigned. At pre-render the client script is registered and started with the
 * drop-down's client id.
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
    public partial class HttpPagingSetup : UserControl
    {
        private const string SCRIPT_FILE = "HttpPagingSetup.js";

        private Paging _pagingType;
        private string _pagingSettings;
        private bool _tableFormatting;

        protected void Page_Init(object sender, EventArgs e)
        {
            // Hooking binding at Init makes the handler run whenever DataBind reaches this
            // control.
            DataBinding += PagingSetup_DataBinding;
        }

        private void PagingSetup_DataBinding(object sender, EventArgs e)
        {
            BindPagingType(_pagingType);
            // If deserialization gives null, a default PagingSettings fills the boxes instead.
            SetPagingSettings(_pagingSettings.DeserializeObject<PagingSettings>() ?? new PagingSettings());
        }

        public Paging PagingType
        {
            // Parses the drop-down's current selection back into the enum. Assigning the property
            // does not change this result.
            get { return PagingTypeDD.SelectedValue.ConvertTo<Paging>(); }
            set { _pagingType = value; }
        }

        public string PagingSettings
        {
            get
            {
                // For no paging and header-link paging, only the end-of-request code is kept.
                // Start and increment become 0 and both paths become empty, whatever the boxes
                // hold.
                switch (PagingType)
                {
                    case Paging.eNone:
                    case Paging.eHeaderLink:
                        int endOfRequest;
                        // A blank or non-numeric status code box is stored as 0. SetPagingSettings
                        // shows 0 as an empty box, so input such as "abc" comes back blank.
                        return new PagingSettings { PageStart = 0, PageIncrement = 0, PagePath = string.Empty, PageIncrementPath = string.Empty,
                                                    EndOfRequestStatusCode = int.TryParse(EndOfRequestTextBox.Text, out endOfRequest) ? endOfRequest : 0 }.SerializeObject();
                    default:
                        int endOfRequest1;
                        // All other paging types take start and increment from the numeric boxes,
                        // cast to int, and both paths as typed.
                        return new PagingSettings
                                   {
                                       PageStart = (int)PagingStartTextBox.Value,
                                       PageIncrement = (int)PagingIncrementTextBox.Value,
                                       PagePath = PagingPathTextBox.Text,
                                       PageIncrementPath = PageIncrementPathTextBox.Text,
                                       EndOfRequestStatusCode = int.TryParse(EndOfRequestTextBox.Text, out endOfRequest1) ? endOfRequest1 : 0
                                   }.SerializeObject();
                }
            }
            set { _pagingSettings = value; }
        }

        public bool TableFormatting //They want HTML output table like rows
        {
            get { return _tableFormatting; }
            set { _tableFormatting = value; }
        }

        protected string OpenFormatting(string cssClass)
        {
            // Opens a row with the given class, either as a table row and first cell or as a
            // paragraph. MiddleFormatting and CloseFormatting must use the same mode so the markup
            // closes correctly.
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

        protected List<KeyValuePair<Enum, string>> PageTypes()
        {
            // Supplies the drop-down's items: each Paging value paired with its resource text.
            return ResourceEnumConverter.GetValues(typeof(Paging));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/HttpPagingSetup.js", true);

            var onLoadScript = string.Format("var httpPaging = new HttpPagingSetup('{0}');", PagingTypeDD.ClientID);
            // The fixed key lets ScriptManager register this startup script once per page for this
            // type.
            var key = "PagingSetupStartup";

            ScriptManager.RegisterStartupScript(this, typeof(HttpPagingSetup), key, onLoadScript, true);
        }

        private void BindPagingType(Paging pagingType)
        {
            // Items are bound before one is selected, since the selection needs the items to be
            // present.
            PagingTypeDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(PagingTypeDD, pagingType.ToString());
        }

        private void SetPagingSettings(PagingSettings settings)
        {
            PagingStartTextBox.Value = settings.PageStart;
            PagingIncrementTextBox.Value = settings.PageIncrement;
            PagingPathTextBox.Text = settings.PagePath;
            PageIncrementPathTextBox.Text = settings.PageIncrementPath;
            // Zero is shown as an empty box, matching the getter's use of 0 for blank input.
            EndOfRequestTextBox.Text = settings.EndOfRequestStatusCode == 0 ? string.Empty : settings.EndOfRequestStatusCode.ToString();
        }

    }
}

// Stand-in for the Syncfusion web multi-selection drop-down: a list control whose items are check boxes
// under a text box that shows the control's Text. The checked items are its selected items; they come
// back from the posted check boxes (a disabled item keeps its state, as a disabled box is not posted).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Tools
{
    public class MultiSelectionDropDown : ListControl, IPostBackDataHandler
    {
        public string AutoFormat { get; set; } = "None";
        public string ButtonCssClass { get; set; }
        public string ButtonHoverCssClass { get; set; }
        public string ClientObjectId { get; set; }
        /// <summary>Client script run when an item's box is checked or cleared.</summary>
        public string ClientSideOnItemCheckChanged { get; set; }

        /// <summary>The text shown in the drop-down's box.</summary>
        public override string Text
        {
            get => (string)ViewState["Text"] ?? string.Empty;
            set => ViewState["Text"] = value;
        }

        public IEnumerable<string> SelectedValues => Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value).ToList();

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page?.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Only a post of this form carries the text box; anything else leaves the state alone.
            string text = postCollection[postDataKey + "$text"];
            if (text == null)
                return false;
            Text = text;
            string[] checkedValues = postCollection.GetValues(postDataKey) ?? new string[0];
            foreach (ListItem item in Items)
                if (item.Enabled)
                    item.Selected = checkedValues.Contains(item.Value);
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$text");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (!string.IsNullOrEmpty(ButtonCssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, ButtonCssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "var l=this.nextSibling;l.style.display=l.style.display==='none'?'':'none';");
            writer.RenderBeginTag(HtmlTextWriterTag.Button);
            writer.Write("&#9660;");
            writer.RenderEndTag();
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (ListItem item in Items)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
                if (item.Selected)
                    writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                if (!item.Enabled)
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                if (!string.IsNullOrEmpty(ClientSideOnItemCheckChanged))
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClientSideOnItemCheckChanged);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}

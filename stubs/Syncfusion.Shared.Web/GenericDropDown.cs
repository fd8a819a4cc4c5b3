// Stand-in for the Syncfusion web generic drop-down: a text box with a button that opens a panel holding
// the controls written inside the drop-down. The posted text is its Text; a changed text raises
// TextChanged, and AutoPostBackOnTextChanged posts the page back when the text changes.
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Shared
{
    public class GenericDropDownTextChangeEventArg : EventArgs
    {
        public GenericDropDownTextChangeEventArg(string oldText, string newText)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; }
        public string NewText { get; }
    }

    public delegate void GenericDropDownTextChangeEventHandler(object sender, GenericDropDownTextChangeEventArg e);

    [ParseChildren(false), PersistChildren(true)]
    public class GenericDropDown : WebControl, IPostBackDataHandler
    {
        private string oldText;

        public GenericDropDown() : base(HtmlTextWriterTag.Div) { }

        public event GenericDropDownTextChangeEventHandler TextChanged;

        public string Text
        {
            get => (string)ViewState["Text"] ?? string.Empty;
            set => ViewState["Text"] = value;
        }

        public bool AutoPostBackOnTextChanged { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page?.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text)
                return false;
            oldText = Text;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() => TextChanged?.Invoke(this, new GenericDropDownTextChangeEventArg(oldText, Text));

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_text");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (AutoPostBackOnTextChanged && Page != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, string.Empty));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "var p=this.nextSibling;p.style.display=p.style.display==='none'?'':'none';");
            writer.RenderBeginTag(HtmlTextWriterTag.Button);
            writer.Write("&#9660;");
            writer.RenderEndTag();
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderChildren(writer);
            writer.RenderEndTag();
        }
    }
}

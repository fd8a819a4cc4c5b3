// Stand-in for the Syncfusion web tab strip and the multipage it switches: the strip is a list of tabs,
// each a link to its NavigateUrl or, for a tab naming a page view, a client-side switch to that view of
// the multipage (the selected tab index goes back to the server in a hidden field). The multipage renders
// its page views as divs and hides all but the selected one.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Tools
{
    public class TabStripItem
    {
        public string ID { get; set; }
        public string Text { get; set; }
        /// <summary>ID of the page view of the strip's multipage that this tab shows.</summary>
        public string PageViewID { get; set; }
        public string NavigateUrl { get; set; }
        public bool Selected { get; set; }
        public bool Disabled { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class TabItemCollection : List<TabStripItem>
    {
    }

    public class TabStrip : WebControl, IPostBackDataHandler
    {
        private const string SelectScript =
            "function sfTabSelect(a,hidden,index,view){document.getElementById(hidden).value=index;var li=a.parentNode;" +
            "[].forEach.call(li.parentNode.children,function(c){c.classList.remove('selected');});li.classList.add('selected');" +
            "var v=document.getElementById(view);if(v){[].forEach.call(v.parentNode.children,function(c){c.style.display='none';});v.style.display='';}return false;}";

        public TabStrip() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabItemCollection Items { get; } = new TabItemCollection();
        /// <summary>ID of the multipage whose page views the tabs' PageViewID name.</summary>
        public string MultiPageID { get; set; }
        /// <summary>Style sheet linked into the page head.</summary>
        public string CustomCSS { get; set; }
        public string ControlRootCSSClass { get; set; }

        public TabStripItem SelectedItem
        {
            get => Items.FirstOrDefault(i => i.Selected);
            set
            {
                foreach (TabStripItem item in Items)
                    item.Selected = item == value;
            }
        }

        private MultiPage MultiPage => Common.CoreUtilities.FindControl(this, MultiPageID) as MultiPage;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page?.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (int.TryParse(postCollection[postDataKey], NumberStyles.Integer, CultureInfo.InvariantCulture, out int index) && index >= 0 && index < Items.Count)
                SelectedItem = Items[index];
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (SelectedItem?.PageViewID != null)
                MultiPage?.SelectPageView(SelectedItem.PageViewID);
            if (!string.IsNullOrEmpty(CustomCSS) && Page?.Header != null)
            {
                HtmlLink link = new HtmlLink { Href = ResolveUrl(CustomCSS) };
                link.Attributes["rel"] = "stylesheet";
                link.Attributes["type"] = "text/css";
                Page.Header.Controls.Add(link);
            }
            if (ScriptManager.GetCurrent(Page) != null)
                ScriptManager.RegisterClientScriptBlock(this, typeof(TabStrip), "sfTabSelect", SelectScript, true);
            else
                Page.ClientScript.RegisterClientScriptBlock(typeof(TabStrip), "sfTabSelect", SelectScript, true);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string hiddenId = ClientID + "_selected";
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, hiddenId);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Items.IndexOf(SelectedItem).ToString(CultureInfo.InvariantCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();

            if (!string.IsNullOrEmpty(ControlRootCSSClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, ControlRootCSSClass);
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            MultiPage multiPage = MultiPage;
            for (int i = 0; i < Items.Count; i++)
            {
                TabStripItem item = Items[i];
                if (!item.Visible)
                    continue;
                string css = (item.Selected ? "selected " : string.Empty) + (item.Disabled ? "disabled" : string.Empty);
                if (css.Length > 0)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, css.Trim());
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                Control view = item.PageViewID == null ? null : multiPage?.FindControl(item.PageViewID);
                if (!item.Disabled && !string.IsNullOrEmpty(item.NavigateUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveUrl(item.NavigateUrl));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }
                else if (!item.Disabled && view != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
                        "return sfTabSelect(this,'" + hiddenId + "'," + i.ToString(CultureInfo.InvariantCulture) + ",'" + view.ClientID + "');");
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }
                else
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(item.Text ?? string.Empty);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    /// <summary>One page of a multipage: a div holding the controls written inside it.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class PageView : WebControl
    {
        public PageView() : base(HtmlTextWriterTag.Div) { }
    }

    /// <summary>A set of page views of which one, the selected one, is shown.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class MultiPage : WebControl
    {
        public MultiPage() : base(HtmlTextWriterTag.Div) { }

        public int SelectedIndex
        {
            get => (int?)ViewState["SelectedIndex"] ?? 0;
            set => ViewState["SelectedIndex"] = value;
        }

        public int PageCount { get; set; }

        /// <summary>Sets an attribute rendered on the multipage's element.</summary>
        public void SetAttribute(string name, string value) => Attributes[name] = value;

        private List<PageView> PageViews => Controls.OfType<PageView>().ToList();

        /// <summary>Selects the page view with this ID, if the multipage holds one.</summary>
        public void SelectPageView(string pageViewId)
        {
            int index = PageViews.FindIndex(v => v.ID == pageViewId);
            if (index >= 0)
                SelectedIndex = index;
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            List<PageView> views = PageViews;
            for (int i = 0; i < views.Count; i++)
            {
                if (i == SelectedIndex)
                    views[i].Style.Remove("display");
                else
                    views[i].Style["display"] = "none";
            }
            base.RenderChildren(writer);
        }
    }
}

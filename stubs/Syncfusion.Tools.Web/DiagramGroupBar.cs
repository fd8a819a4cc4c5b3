// Stand-in for the Syncfusion web group bar that the diagram palette group bar shows its palettes in and
// the setup pages navigate with: a bar of expandable items, each showing a template (a control tree) or
// its child items when expanded, rendered as nested divs. A child item is a link that posts back and
// raises ItemSelect when AutoPostBackOnSelect is set; the items that code removes stay removed on
// postback (the bar keeps which items it holds in its view state).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Tools.GroupBarControl;

namespace Syncfusion.Web.UI.WebControls.Tools
{
    public enum GroupBarSlideType { None, Vertical, Horizontal }

    /// <summary>CSS classes of an item in one state.</summary>
    public class GroupBarItemStateData
    {
        public string ItemCSSClass { get; set; }
    }

    /// <summary>CSS classes of an item in its default, hover, expanded and pushed states.</summary>
    public class GroupBarItemLook
    {
        public string ID { get; set; }
        public GroupBarItemStateData StateDataDefault { get; } = new GroupBarItemStateData();
        public GroupBarItemStateData StateDataHover { get; } = new GroupBarItemStateData();
        public GroupBarItemStateData StateDataExpanded { get; } = new GroupBarItemStateData();
        public GroupBarItemStateData StateDataPushed { get; } = new GroupBarItemStateData();
    }

    [ParseChildren(true)]
    public class GroupBarItem
    {
        public GroupBarItem() : this(string.Empty) { }
        public GroupBarItem(string text) { Text = text; }

        public string ID { get; set; }
        public string Text { get; set; }
        /// <summary>ID of the page view of the bar's multipage that this item shows.</summary>
        public string PageViewID { get; set; }
        public bool HasSubNodes => Items.Count > 0;
        public bool Expanded { get; set; }
        public string Look { get; set; }
        public bool ScrollingEnabled { get; set; }
        public Unit ScrollHeight { get; set; }
        public string ScrollUpLook { get; set; }
        public string ScrollDownLook { get; set; }
        /// <summary>ID of the template shown as this item's content.</summary>
        public string TemplateID { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GroupBarItemCollection Items { get; } = new GroupBarItemCollection();
    }

    public class GroupBarCommandEventArgs : EventArgs
    {
        public GroupBarCommandEventArgs(GroupBarItem item) { Item = item; }

        public GroupBarItem Item { get; }
    }

    /// <summary>Handles the selection of an item; the result says whether the selection is accepted.</summary>
    public delegate bool GroupBarItemSelectEventHandler(object sender, GroupBarCommandEventArgs e);

    /// <summary>The content shown by the items that name this template.</summary>
    public class GroupBarTemplateControl : Control, INamingContainer
    {
    }

    /// <summary>A bar of expandable items; an expanded item shows its child items' templates, or its child items as links.</summary>
    public class GroupBar : WebControl, IPostBackEventHandler
    {
        public GroupBar() : base(HtmlTextWriterTag.Div) { ExpandSingleGroup = true; AutoFormat = "None"; }

        public event GroupBarItemSelectEventHandler ItemSelect;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GroupBarItemCollection Items { get; } = new GroupBarItemCollection();
        /// <summary>ID of the multipage whose page views the items' PageViewID name.</summary>
        public string MultiPageID { get; set; }
        public bool AutoPostBackOnSelect { get; set; }
        public List<GroupBarTemplateControl> Templates { get; } = new List<GroupBarTemplateControl>();
        public List<GroupBarItemLook> ItemLooks { get; } = new List<GroupBarItemLook>();
        public string AutoFormat { get; set; }
        public string CustomCSS { get; set; }
        public string ControlRootCSSClass { get; set; }
        public string ControlRootPanelCSSClass { get; set; }
        public int DefaultTopItemSpacing { get; set; }
        public bool ExpandSingleGroup { get; set; }
        public GroupBarSlideType CollapseSlideType { get; set; }
        public int CollapseDuration { get; set; }
        public TransitionFilter CollapseTransition { get; set; }
        public GroupBarSlideType ExpandSlideType { get; set; }
        public int ExpandDuration { get; set; }
        public TransitionFilter ExpandTransition { get; set; }
        public string ScrollUpImage { get; set; } = "scroll_up.gif";
        public string ScrollUpImageHover { get; set; } = "scroll_up.gif";
        public string ScrollDownImage { get; set; } = "scroll_down.gif";
        public string ScrollDownImageHover { get; set; } = "scroll_down.gif";

        private GroupBarItemLook FindLook(string id)
        {
            return ItemLooks.Find(l => l.ID == id);
        }

        /// <summary>Raises ItemSelect for the child item at "group:item" and shows its page view.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] path = (eventArgument ?? string.Empty).Split(':');
            if (path.Length != 2 || !int.TryParse(path[0], out int group) || !int.TryParse(path[1], out int index)
                || group < 0 || group >= Items.Count || index < 0 || index >= Items[group].Items.Count)
                return;
            GroupBarItem item = Items[group].Items[index];
            bool accepted = ItemSelect == null || ItemSelect(this, new GroupBarCommandEventArgs(item));
            if (accepted && Common.CoreUtilities.FindControl(this, MultiPageID) is MultiPage multiPage)
                multiPage.SelectPageView(item.PageViewID);
        }

        // An object[] of Pairs, which the view state formatter writes without binary serialization.
        private static object SaveItems(GroupBarItemCollection items) => items.Select(i => (object)new Pair(i.ID ?? i.Text, SaveItems(i.Items))).ToArray();

        /// <summary>Drops the items that were not in the bar when its state was saved.</summary>
        private static void KeepItems(GroupBarItemCollection items, object saved)
        {
            Pair[] kept = (saved as object[])?.Cast<Pair>().ToArray();
            if (kept == null)
                return;
            items.RemoveAll(i => !kept.Any(k => (string)k.First == (i.ID ?? i.Text)));
            foreach (GroupBarItem item in items)
                KeepItems(item.Items, kept.First(k => (string)k.First == (item.ID ?? item.Text)).Second);
        }

        protected override object SaveViewState() => new Pair(base.SaveViewState(), SaveItems(Items));

        protected override void LoadViewState(object savedState)
        {
            Pair state = savedState as Pair;
            base.LoadViewState(state?.First);
            KeepItems(Items, state?.Second);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!string.IsNullOrEmpty(ControlRootCSSClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, ControlRootCSSClass);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (GroupBarItem item in Items)
            {
                GroupBarItemLook look = FindLook(item.Look);
                GroupBarItemStateData state = look == null ? null : item.Expanded ? look.StateDataExpanded : look.StateDataDefault;
                if (state != null && !string.IsNullOrEmpty(state.ItemCSSClass))
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, state.ItemCSSClass);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(item.Text ?? string.Empty);
                writer.RenderEndTag();
                if (!item.Expanded)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                foreach (GroupBarItem child in item.Items)
                {
                    GroupBarTemplateControl template = Templates.Find(t => t.ID == child.TemplateID);
                    if (child.TemplateID != null)
                    {
                        template?.RenderControl(writer);
                        continue;
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    if (AutoPostBackOnSelect && Page != null)
                        writer.AddAttribute(HtmlTextWriterAttribute.Href,
                            Page.ClientScript.GetPostBackClientHyperlink(this, Items.IndexOf(item) + ":" + item.Items.IndexOf(child), true));
                    writer.RenderBeginTag(AutoPostBackOnSelect ? HtmlTextWriterTag.A : HtmlTextWriterTag.Span);
                    writer.WriteEncodedText(child.Text ?? string.Empty);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Tools.GroupBarControl
{
    public class GroupBarItemCollection : List<GroupBarItem>
    {
    }

    /// <summary>Picks the image of a group bar scroll button in the designer.</summary>
    public class GroupBarImageUrlEditor : System.Drawing.Design.UITypeEditor
    {
    }
}

namespace Syncfusion.Web.UI.WebControls.Tools.Common
{
    public static class CoreUtilities
    {
        /// <summary>The control with this ID in the naming containers around <paramref name="from"/>, or in the page.</summary>
        public static Control FindControl(Control from, string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control c = from; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
                if (c.NamingContainer == c)
                    break;
            }
            return from.Page != null ? from.Page.FindControl(id) : null;
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Tools.Common.Designers
{
    /// <summary>Picks custom style sheet files in the designer.</summary>
    public class CustomCSSUrlEditor : System.Drawing.Design.UITypeEditor
    {
    }
}

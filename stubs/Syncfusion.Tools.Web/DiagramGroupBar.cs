// Stand-in for the Syncfusion web group bar that the diagram palette group bar shows its palettes in: a
// bar of expandable items, each showing a template (a control tree) when expanded, rendered as nested divs.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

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

    public class GroupBarItem
    {
        public GroupBarItem() : this(string.Empty) { }
        public GroupBarItem(string text) { Text = text; }

        public string Text { get; set; }
        public bool Expanded { get; set; }
        public string Look { get; set; }
        public bool ScrollingEnabled { get; set; }
        public Unit ScrollHeight { get; set; }
        public string ScrollUpLook { get; set; }
        public string ScrollDownLook { get; set; }
        /// <summary>ID of the template shown as this item's content.</summary>
        public string TemplateID { get; set; }
        public List<GroupBarItem> Items { get; } = new List<GroupBarItem>();
    }

    /// <summary>The content shown by the items that name this template.</summary>
    public class GroupBarTemplateControl : Control, INamingContainer
    {
    }

    /// <summary>A bar of expandable items; an expanded item shows its child items' templates.</summary>
    public class GroupBar : WebControl
    {
        public GroupBar() : base(HtmlTextWriterTag.Div) { ExpandSingleGroup = true; AutoFormat = "None"; }

        public List<GroupBarItem> Items { get; } = new List<GroupBarItem>();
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
                    template?.RenderControl(writer);
                }
                writer.RenderEndTag();
            }
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Tools.GroupBarControl
{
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

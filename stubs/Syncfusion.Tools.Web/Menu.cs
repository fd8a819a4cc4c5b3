// Stand-in for the Syncfusion web menu: a menu (or client-side context menu) of text items, rendered as a
// list whose items call the client-side select handler.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Tools.Common
{
    /// <summary>Base of the controls that show a hierarchy of items.</summary>
    public class HierarchyControl : WebControl
    {
        public HierarchyControl() : base(HtmlTextWriterTag.Div) { }
        public string AutoFormat { get; set; } = "None";
    }
}

namespace Syncfusion.Web.UI.WebControls.Tools
{
    public enum MenuPanelLayout { Row, Column }

    public enum ContextMenuType { None, ServerSide, ClientSide }

    public class MenuItem
    {
        public MenuItem() { }
        public MenuItem(string text) { Text = text; }
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class Menu : Common.HierarchyControl
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();
        public ContextMenuType ContextMenu { get; set; }
        public MenuPanelLayout Layout { get; set; }
        public string ClientSideOnItemSelect { get; set; }
        public string ClientObjectId { get; set; } = string.Empty;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (ContextMenu == ContextMenuType.ClientSide)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (MenuItem item in Items)
            {
                if (!string.IsNullOrEmpty(ClientSideOnItemSelect))
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClientSideOnItemSelect);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.WriteEncodedText(item.Text ?? string.Empty);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}

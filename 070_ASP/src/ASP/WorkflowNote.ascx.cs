/*
 * Builds a notes sidebar made of an outer panel holding a scrollable conversation panel and a
 * comment entry panel with a multiline text box. A static string resource is loaded by the first
 * instance and shared by all later ones. FrameworkInitialize points the control at that resource
 * before building the tree. The tree replaces default child rendering with __RenderScript, which
 * writes script text from the resource with the two panels' client IDs spliced in, then renders
 * the outer panel.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP
{
    public class workflow_workflownote_ascx : Pelrobex.IManWebUI.Workflow.WorkflowNote
    {
        /// <summary>
        /// Static, so the resource is read once per application domain and shared by every
        /// instance.
        /// </summary>
        private static bool initialized;
        private static object stringResource;

        public workflow_workflownote_ascx()
        {
            AppRelativeVirtualPath = "~/Workflow/WorkflowNote.ascx";
            // Only the first construction reads the resource; later instances reuse
            // stringResource.
            if (!initialized)
            {
                stringResource = ReadStringResource();
                initialized = true;
            }
        }

        private Panel __BuildControlConverationPanel()
        {
            Panel panel = new Panel();
            ConverationPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "ConverationPanel";
            panel.CssClass = "ConverationPanel";
            ((IAttributeAccessor)panel).SetAttribute("Style", "height: 75%; overflow: auto; width: 100%;");
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            return panel;
        }

        private TextBox __BuildControlCommentTb()
        {
            TextBox textBox = new TextBox();
            CommentTb = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.Rows = 5;
            textBox.TextMode = TextBoxMode.MultiLine;
            textBox.Height = new Unit(75d, UnitType.Percentage);
            textBox.Width = new Unit(100d, UnitType.Percentage);
            textBox.ID = "CommentTb";
            textBox.CssClass = "textarea";
            ((IAttributeAccessor)textBox).SetAttribute("Style", "margin-left: 3px; overflow: auto; resize: none;");
            return textBox;
        }

        private Panel __BuildControlCommentEntryPanel()
        {
            Panel panel = new Panel();
            CommentEntryPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "CommentEntryPanel";
            ((IAttributeAccessor)panel).SetAttribute("Style", "height: 25%; width: 95%;");
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n        Notes\r\n        "));
            parser.AddParsedSubObject(__BuildControlCommentTb());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            return panel;
        }

        private Panel __BuildControlOuterPanel()
        {
            Panel panel = new Panel();
            OuterPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "OuterPanel";
            panel.CssClass = "textfield";
            ((IAttributeAccessor)panel).SetAttribute("Style", "float: right; height: 400px; margin: 0px 0px 0px 25px; width: 225px;");
            panel.Width = new Unit(64d, UnitType.Pixel);
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            parser.AddParsedSubObject(__BuildControlConverationPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            parser.AddParsedSubObject(__BuildControlCommentEntryPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n"));
            return panel;
        }

        private void __BuildControlTree(workflow_workflownote_ascx control)
        {
            // The outer panel is built completely, with its nested panels and text box, before it
            // is added to this control.
            Panel outerPanel = __BuildControlOuterPanel();
            IParserAccessor parser = control;
            parser.AddParsedSubObject(outerPanel);
            // After this call, this control's children are not rendered by default; output comes
            // only from __RenderScript.
            control.SetRenderMethodDelegate(__RenderScript);
        }

        private void __RenderScript(HtmlTextWriter writer, Control container)
        {
            // Writes 290 bytes starting at offset 19129 of the shared resource; the text after it
            // opens with "');", so the ID below lands inside a quoted jQuery selector.
            WriteUTF8ResourceString(writer, 19129, 290, true);
            // ClientID is used rather than ID because naming containers prefix the rendered ID,
            // and the selector must match the element in the page.
            writer.Write(ConverationPanel.ClientID);
            writer.Write("');\r\n        }\r\n\r\n        function getCommentArea() {\r\n            return jQuery('#");
            writer.Write(CommentTb.ClientID);
            WriteUTF8ResourceString(writer, 19419, 387, true);
            // Controls[0] is the outer panel, the only child added in __BuildControlTree, so the
            // markup is written after the script text.
            container.Controls[0].RenderControl(writer);
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // The resource pointer must be set before the tree is built, because the render
            // delegate registered there reads from it at offset 0.
            SetStringResourcePointer(stringResource, 0);
            __BuildControlTree(this);
        }
    }
}

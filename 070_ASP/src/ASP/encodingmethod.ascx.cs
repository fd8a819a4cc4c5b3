/*
 * Builds and renders an encoding picker on top of the EncodingMethod base class.
 * FrameworkInitialize loads the shared string resource, then adds three children in a fixed order:
 * the encoding drop-down, a table holding the Write BOM checkbox, and a hidden detected-encoding
 * label. It then replaces normal rendering with RenderContent, which interleaves fixed markup, a
 * client script that finds the drop-down and checkbox by ClientID, and those three children.
 * Control values come from DataBinding handlers that read the base class's encoding list, selected
 * index, WriteBOM flag and IsReader flag, so they are filled only when DataBind runs.
 */
namespace ASP{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public class encodingmethod_ascx : Pelrobex.IManWebUI.EncodingMethod
    {
        private static bool initialized;

        public encodingmethod_ascx()
        {
            base.AppRelativeVirtualPath = "~/EncodingMethod.ascx";
            // Only the first instance reads the resource and keeps it in the static field for all
            // later ones; FrameworkInitialize relies on it being set here.
            if (!initialized)
            {
                __stringResource = base.ReadStringResource();
                initialized = true;
            }
        }

        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected global_asax ApplicationInstance
        {
            get
            {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        private static object __stringResource;

        private static T CreateControl<T>() where T : new()
        {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null)
            {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        private DropDownList BuildEncodingMethodDD()
        {
            DropDownList dropDown = CreateControl<DropDownList>();
            EncodingMethodDD = dropDown;
            dropDown.ApplyStyleSheetSkin(this.Page);
            dropDown.ID = "EncodingMethodDD";
            dropDown.DataTextField = "Text";
            dropDown.DataValueField = "Value";
            dropDown.CssClass = "medium";
            ((IAttributeAccessor)dropDown).SetAttribute("OnChange", "javascript:EncodingMethodChanged();");
            dropDown.DataBinding += new EventHandler(__DataBindingEncodingMethodDD);
            return dropDown;
        }

        public void __DataBindingEncodingMethodDD(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            // Each item shows the Text member and stores the Value member of whatever
            // EncodingMethods returns; the selected position comes from the base class.
            dropDown.DataSource = base.EncodingMethods();
            dropDown.SelectedIndex = base.GetSelectedEncodingIndex();
        }

        private CheckBox BuildWriteBOMChkBox()
        {
            CheckBox checkBox = CreateControl<CheckBox>();
            WriteBOMChkBox = checkBox;
            checkBox.ApplyStyleSheetSkin(this.Page);
            checkBox.ID = "WriteBOMChkBox";
            checkBox.DataBinding += new EventHandler(__DataBindingWriteBOMChkBox);
            return checkBox;
        }

        public void __DataBindingWriteBOMChkBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Checked = base.WriteBOM;
        }

        private HtmlTableRow BuildBomRow()
        {
            HtmlTableRow row = CreateControl<HtmlTableRow>();

            // The row is built directly from two cells: one with the label text, and one holding
            // the checkbox with whitespace literals around it.
            HtmlTableCell labelCell = new HtmlTableCell("td");
            ((IParserAccessor)labelCell).AddParsedSubObject(new LiteralControl("\r\n            <span class=\"inputname\">Write Byte Order Mark (BOM)</span>\r\n        "));
            row.Cells.Add(labelCell);

            HtmlTableCell checkBoxCell = new HtmlTableCell("td");
            IParserAccessor cellAccessor = checkBoxCell;
            cellAccessor.AddParsedSubObject(new LiteralControl("\r\n            "));
            cellAccessor.AddParsedSubObject(BuildWriteBOMChkBox());
            cellAccessor.AddParsedSubObject(new LiteralControl("\r\n        "));
            row.Cells.Add(checkBoxCell);

            return row;
        }

        private HtmlTable BuildFieldTable()
        {
            HtmlTable table = CreateControl<HtmlTable>();
            // Stored in the base field so base code can reach the table.
            fieldtable = table;
            table.ID = "fieldtable";
            table.Rows.Add(BuildBomRow());
            table.DataBinding += new EventHandler(__DataBindingfieldtable);
            return table;
        }

        public void __DataBindingfieldtable(object sender, EventArgs e)
        {
            HtmlTable table = (HtmlTable)sender;
            // Hides the BOM row for readers. A hidden table renders nothing, so the client
            // script's $get finds no checkbox and its null check skips the rest.
            table.Visible = !base.IsReader;
        }

        private Label BuildDetectedEncLabel()
        {
            Label label = CreateControl<Label>();
            DetectedEncLabel = label;
            label.ApplyStyleSheetSkin(this.Page);
            label.ID = "DetectedEncLabel";
            // Starts hidden, so it renders nothing unless base code makes it visible; the
            // surrounding div is hidden as well.
            label.Visible = false;
            return label;
        }

        private void BuildControlTree()
        {
            IParserAccessor accessor = this;
            // The order of these calls fixes the child indexes 0, 1 and 2 that RenderContent uses;
            // adding or reordering children here would make it render the wrong control.
            accessor.AddParsedSubObject(BuildEncodingMethodDD());
            accessor.AddParsedSubObject(BuildFieldTable());
            accessor.AddParsedSubObject(BuildDetectedEncLabel());
            // With a render delegate set, RenderContent draws the control in place of default
            // child rendering.
            SetRenderMethodDelegate(new RenderMethod(RenderContent));
        }

        private void RenderContent(HtmlTextWriter writer, Control container)
        {
            writer.Write("\r\n\r\n<script type=\"text/javascript\">\r\n    function EncodingMethodChanged() {\r\n\r\n        var chkbox = $get('");
            writer.Write(WriteBOMChkBox.ClientID);
            writer.Write("');\r\n        if (chkbox != null) {\r\n\r\n            var dd = $get('");
            writer.Write(EncodingMethodDD.ClientID);
            writer.Write("');\r\n            var bomArray = ");
            writer.Write("encodingsWithBOM");
            // Continues the output with a block of the string resource, selected by offset and
            // length, before the drop-down is rendered.
            base.WriteUTF8ResourceString(writer, 5479, 404, true);
            // Index 0 is the drop-down, because BuildControlTree adds it first.
            container.Controls[0].RenderControl(writer);
            writer.Write("\r\n    <span class=\"formhelp\">For Reader transforms AutoDetect can sometimes lead to incorrect\r\n        detection of the encoding method.</span>\r\n</p>\r\n");
            // Index 1 is the field table and index 2 is the detected-encoding label.
            container.Controls[1].RenderControl(writer);
            writer.Write("\r\n<div style=\"visibility: hidden\">\r\n    <span visible=\"false\" class=\"inputname\">Detected Encodings</span>\r\n    ");
            container.Controls[2].RenderControl(writer);
            writer.Write("\r\n</div>");
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            base.SetStringResourcePointer(__stringResource, 0);
            BuildControlTree();
        }
    }
}

/*
 * Builds the Versions setup control. It renders a heading, a table of assembly versions produced
 * by a repeater, and three labels for product update, config version and DB version. After the
 * base initialization, BuildControlTree adds the children in render order. Each bindable control
 * is stored in an inherited member (rptVersion and the three labels) and gets a DataBinding
 * handler. Nothing here starts binding, so values appear only when a DataBind call reaches these
 * controls.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP
{
    public class setup_versions_ascx : Pelrobex.IManWebUI.Setup.Versions
    {
        public setup_versions_ascx()
        {
            AppRelativeVirtualPath = "~/Setup/Versions.ascx";
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            BuildControlTree();
        }

        private void BuildControlTree()
        {
            IParserAccessor parser = this;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>Versions\r\n    </h3>\r\n    <div class=\"nowrap\">\r\n        <h4>Assembly Versions</h4>\r\n        "));
            parser.AddParsedSubObject(BuildVersionRepeater());
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n        <h4>Product Update</h4>\r\n        "));
            ProductUpdateLabel = BuildLabel("ProductUpdateLabel", ProductUpdateLabel_DataBinding);
            parser.AddParsedSubObject(ProductUpdateLabel);
            parser.AddParsedSubObject(new LiteralControl("\r\n        <h4>Config Version</h4>\r\n        "));
            ConfigVersionLabel = BuildLabel("ConfigVersionLabel", ConfigVersionLabel_DataBinding);
            parser.AddParsedSubObject(ConfigVersionLabel);
            parser.AddParsedSubObject(new LiteralControl("\r\n        <h4>DB Version</h4>\r\n        "));
            DBVersionLabel = BuildLabel("DBVersionLabel", DBVersionLabel_DataBinding);
            parser.AddParsedSubObject(DBVersionLabel);
            parser.AddParsedSubObject(new LiteralControl("\r\n    </div>\r\n</div>\r\n"));
        }

        private Repeater BuildVersionRepeater()
        {
            Repeater repeater = new Repeater();
            rptVersion = repeater;
            // The header and footer templates emit the opening and closing table tags. The item
            // template adds one row per data item between them.
            repeater.HeaderTemplate = new CompiledTemplateBuilder(container => AddTemplateLiteral(container, "\r\n                <table>\r\n            "));
            repeater.ItemTemplate = new CompiledTemplateBuilder(container => ((IParserAccessor)container).AddParsedSubObject(BuildVersionRow()));
            repeater.FooterTemplate = new CompiledTemplateBuilder(container => AddTemplateLiteral(container, "\r\n                </table>\r\n            "));
            repeater.ID = "rptVersion";
            // The repeater's own DataBinding goes to the inherited rptVersion_OnDataBind, which is
            // where its data source is expected to be supplied.
            repeater.DataBinding += rptVersion_OnDataBind;
            return repeater;
        }

        /// <summary>
        /// Wraps static template text in a LiteralControl owned by this control and adds it to the
        /// template container. The header and footer templates use this helper.
        /// </summary>
        private void AddTemplateLiteral(Control container, string text)
        {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            ((IParserAccessor)container).AddParsedSubObject(literal);
        }

        private DataBoundLiteralControl BuildVersionRow()
        {
            // Five static strings interleave with four bound slots as static0, bound0, static1,
            // bound1 through static4. A row therefore renders as <tr><td><font
            // color='C'>N</font></td><td><font color='C'>V</font></td></tr>.
            DataBoundLiteralControl row = new DataBoundLiteralControl(5, 4);
            row.TemplateControl = this;
            row.SetStaticString(0, "\r\n                <tr>\r\n                    <td>\r\n                        <font color='");
            row.SetStaticString(1, "'>\r\n                            ");
            row.SetStaticString(2, "</font>\r\n                    </td>\r\n                    <td>\r\n                        <font color='");
            row.SetStaticString(3, "'>\r\n                            ");
            row.SetStaticString(4, "</font>\r\n                    </td>\r\n                </tr>\r\n            ");
            row.DataBinding += VersionRow_DataBinding;
            return row;
        }

        /// <summary>
        /// Fills the four bound slots in order. color is read twice, so both cells share the item's
        /// color. Eval resolves against the current repeater item. For an item with color "red",
        /// name "Core" and version "2.1", both cells use red and show Core and 2.1. A null field
        /// becomes an empty string through Convert.ToString.
        /// </summary>
        public void VersionRow_DataBinding(object sender, EventArgs e)
        {
            DataBoundLiteralControl row = (DataBoundLiteralControl)sender;
            row.SetDataBoundString(0, Convert.ToString(Eval("color"), CultureInfo.CurrentCulture));
            row.SetDataBoundString(1, Convert.ToString(Eval("name"), CultureInfo.CurrentCulture));
            row.SetDataBoundString(2, Convert.ToString(Eval("color"), CultureInfo.CurrentCulture));
            row.SetDataBoundString(3, Convert.ToString(Eval("version"), CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Shared label builder. The skin is applied before the ID and handler are set, and the
        /// caller assigns the returned label to its member.
        /// </summary>
        private Label BuildLabel(string id, EventHandler dataBinding)
        {
            Label label = new Label();
            label.ApplyStyleSheetSkin(Page);
            label.ID = id;
            label.DataBinding += dataBinding;
            return label;
        }

        /// <summary>
        /// Reads the inherited ProductUpdate value at binding time, not at build time. A null value
        /// gives empty text.
        /// </summary>
        public void ProductUpdateLabel_DataBinding(object sender, EventArgs e)
        {
            ((Label)sender).Text = Convert.ToString(ProductUpdate, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads ConfigVersion when binding runs, formatting it with the current culture.
        /// </summary>
        public void ConfigVersionLabel_DataBinding(object sender, EventArgs e)
        {
            ((Label)sender).Text = Convert.ToString(ConfigVersion, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads DBVersion when binding runs, formatting it with the current culture.
        /// </summary>
        public void DBVersionLabel_DataBinding(object sender, EventArgs e)
        {
            ((Label)sender).Text = Convert.ToString(DBVersion, CultureInfo.CurrentCulture);
        }
    }
}

/*
 * Builds the form of a workflow instance administration user control and hands each input to
 * inherited members so that base-class code can read and drive it. FrameworkInitialize calls
 * __BuildControlTree, which calls every builder in page order and places fixed HTML between the
 * controls. Each builder stores its new control in an inherited field before configuring it, so
 * the base class can reach all inputs once construction ends. Inputs with a DataBinding handler
 * stay empty until DataBind runs, when they copy an inherited property into the control. The
 * generate button and status label live in a conditional UpdatePanel nested inside
 * FormsPrintingPanel.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ASP
{
    public class workflow_instanceadmin_ascx : Pelrobex.IManWebUI.Workflow.InstanceAdmin
    {
        public workflow_instanceadmin_ascx()
        {
            // Sets the control's app-relative location, which TemplateControl uses to resolve
            // relative paths such as "~/" URLs and skin lookups.
            AppRelativeVirtualPath = "~/Workflow/InstanceAdmin.ascx";
        }

        private HtmlGenericControl __BuildControlHeaderLabel()
        {
            HtmlGenericControl header = new HtmlGenericControl("h3");
            // Assigned before any further setup, so the inherited field points at the same
            // instance that ends up in the tree.
            HeaderLabel = header;
            header.ID = "HeaderLabel";
            return header;
        }

        private TextBox __BuildControlDescriptionTb()
        {
            TextBox textBox = new TextBox();
            DescriptionTb = textBox;
            // The page's stylesheet theme is applied first, so CssClass and other properties set
            // after it override the skin rather than being overwritten by it.
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "DescriptionTb";
            textBox.CssClass = "textfield medium";
            // Text is filled only when DataBind reaches this control; before that the box holds
            // whatever the skin or view state gave it.
            textBox.DataBinding += __DataBindingDescriptionTb;
            return textBox;
        }

        public void __DataBindingDescriptionTb(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // Formats Description with the current request culture, so numbers or dates in it
            // follow the user's locale.
            textBox.Text = Convert.ToString(Description, CultureInfo.CurrentCulture);
        }

        private DropDownList __BuildControlPostingFrequencyDD()
        {
            DropDownList dropDown = new DropDownList();
            PostingFrequencyDD = dropDown;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "PostingFrequencyDD";
            dropDown.CssClass = "small";
            // Each item in the bound source must expose Key and Value members, as the KeyValuePair
            // entries of a dictionary do; Key becomes the posted value and Value the visible text.
            dropDown.DataValueField = "Key";
            dropDown.DataTextField = "Value";
            dropDown.DataBinding += __DataBindingPostingFrequencyDD;
            return dropDown;
        }

        public void __DataBindingPostingFrequencyDD(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            // Setting DataSource inside the DataBinding event still takes effect, because a list
            // control raises this event before it reads its data source and builds its items.
            dropDown.DataSource = PostingFrequency;
        }

        private CheckBox __BuildControlAllowFormsPrintingChkBox()
        {
            CheckBox checkBox = new CheckBox();
            AllowFormsPrintingChkBox = checkBox;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "AllowFormsPrintingChkBox";
            checkBox.DataBinding += __DataBindingAllowFormsPrintingChkBox;
            return checkBox;
        }

        public void __DataBindingAllowFormsPrintingChkBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Checked = AllowFormsPrinting;
        }

        private TextBox __BuildControlFormNameTb()
        {
            TextBox textBox = new TextBox();
            FormNameTb = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "FormNameTb";
            textBox.CssClass = "textfield medium";
            textBox.DataBinding += __DataBindingFormNameTb;
            return textBox;
        }

        public void __DataBindingFormNameTb(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.Text = Convert.ToString(FormName, CultureInfo.CurrentCulture);
        }

        private CheckBox __BuildControlAllowEditAfterPrintChkBox()
        {
            CheckBox checkBox = new CheckBox();
            AllowEditAfterPrintChkBox = checkBox;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "AllowEditAfterPrintChkBox";
            checkBox.DataBinding += __DataBindingAllowEditAfterPrintChkBox;
            return checkBox;
        }

        public void __DataBindingAllowEditAfterPrintChkBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Checked = AllowEditAfterPrint;
        }

        private Button __BuildControlGenerateFormTableBtn()
        {
            Button button = new Button();
            GenerateFormTableBtn = button;
            // The button is created inside the update panel's template, so TemplateControl is set
            // explicitly to this user control.
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "GenerateFormTableBtn";
            button.Text = "Generate";
            button.CssClass = "button";
            // Removing the handler before adding it leaves exactly one subscription to
            // GenerateFormTableBtn_Click.
            button.Click -= GenerateFormTableBtn_Click;
            button.Click += GenerateFormTableBtn_Click;
            return button;
        }

        private Label __BuildControlGenerateStatusLabel()
        {
            Label label = new Label();
            GenerateStatusLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(Page);
            label.ID = "GenerateStatusLabel";
            label.CssClass = "inputname";
            return label;
        }

        /// <summary>
        /// Called by the UpdatePanel with its content container when it instantiates its template,
        /// not during this class's own build; it adds the button, a line break and the status
        /// label.
        /// </summary>
        private void __BuildControlGenerateTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
            parser.AddParsedSubObject(__BuildControlGenerateFormTableBtn());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    <br />\r\n                    "));
            parser.AddParsedSubObject(__BuildControlGenerateStatusLabel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
        }

        private UpdatePanel __BuildControlGenerateUpdatePanel()
        {
            UpdatePanel updatePanel = new UpdatePanel();
            // CompiledTemplateBuilder wraps the builder method as an ITemplate, so the button and
            // label are created only when the panel instantiates its content.
            updatePanel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlGenerateTemplate);
            // With Conditional mode the panel re-renders only when one of its own triggers fires
            // or Update is called, so other asynchronous postbacks on the page leave the status
            // label unchanged.
            updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return updatePanel;
        }

        private Panel __BuildControlFormsPrintingPanel()
        {
            Panel panel = new Panel();
            FormsPrintingPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "FormsPrintingPanel";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n            <p>\r\n                <span class=\"inputname\">Form Name</span>\r\n                "));
            parser.AddParsedSubObject(__BuildControlFormNameTb());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </p>\r\n            <p>\r\n                <span class=\"inputname\">Allow Edit After Printing</span>\r\n                "));
            parser.AddParsedSubObject(__BuildControlAllowEditAfterPrintChkBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </p>\r\n            <br />\r\n            <span class=\"inputname\">Generate Form Table</span>\r\n            "));
            parser.AddParsedSubObject(__BuildControlGenerateUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            return panel;
        }

        private Button __BuildControlSaveBtn()
        {
            Button button = new Button();
            SaveBtn = button;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "SaveBtn";
            button.CssClass = "button save";
            button.Text = "Save";
            button.Click -= SaveBtn_Click;
            button.Click += SaveBtn_Click;
            return button;
        }

        /// <summary>
        /// The order of AddParsedSubObject calls is the render order, so the literal HTML fragments
        /// must stay paired with the controls they wrap or the div and p tags will not balance.
        /// </summary>
        private void __BuildControlTree(workflow_instanceadmin_ascx control)
        {
            IParserAccessor parser = control;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div class=\"setupform\">\r\n    "));
            parser.AddParsedSubObject(__BuildControlHeaderLabel());
            parser.AddParsedSubObject(new LiteralControl("\r\n    <div class=\"innerform\">\r\n        <p>\r\n            <span class=\"inputname\">Workflow Description</span>\r\n            "));
            parser.AddParsedSubObject(__BuildControlDescriptionTb());
            parser.AddParsedSubObject(new LiteralControl("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Posting Frequency</span>\r\n            "));
            parser.AddParsedSubObject(__BuildControlPostingFrequencyDD());
            parser.AddParsedSubObject(new LiteralControl("\r\n        </p>\r\n        <p>\r\n            <span class=\"inputname\">Allow Forms Printing</span>\r\n            "));
            parser.AddParsedSubObject(__BuildControlAllowFormsPrintingChkBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n        </p>\r\n        "));
            parser.AddParsedSubObject(__BuildControlFormsPrintingPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n        <div class=\"buttongroup\">\r\n            "));
            parser.AddParsedSubObject(__BuildControlSaveBtn());
            parser.AddParsedSubObject(new LiteralControl("\r\n        </div>\r\n    </div>\r\n</div>"));
        }

        /// <summary>
        /// The base initialization runs first, and the tree is built before Init, so every
        /// inherited control field is already set when later lifecycle events run.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            __BuildControlTree(this);
        }
    }
}

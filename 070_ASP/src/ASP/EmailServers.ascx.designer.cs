using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Utils.Entities;
using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;
using GroupingCommon = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace ASP {
    
    
    /// <summary>
    /// setup_emailservers_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_emailservers_ascx : global::Pelrobex.IManWebUI.Setup.EmailServers {
        
        private const Grouping.TableEditMode FormTemplateEditMode = (Grouping.TableEditMode)2;
        
        private const GroupingCommon.DataSourceCachingMode GridDataSourceCachingMode = (GroupingCommon.DataSourceCachingMode)1;
        
        private static readonly Grouping.ButtonBarItemType[] NavigatorBarItemTypes = {
            (Grouping.ButtonBarItemType)1,
            (Grouping.ButtonBarItemType)5,
            (Grouping.ButtonBarItemType)10,
            (Grouping.ButtonBarItemType)11,
            (Grouping.ButtonBarItemType)12,
            (Grouping.ButtonBarItemType)14,
            (Grouping.ButtonBarItemType)15
        };
        
        /// <summary>
        /// TestBtn control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button TestBtn;
        
        /// <summary>
        /// CheckOKImage control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Image CheckOKImage;
        
        /// <summary>
        /// ResultsLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ResultsLabel;
        
        /// <summary>
        /// ExceptionLabel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        public setup_emailservers_ascx() {
            AppRelativeVirtualPath = "~/Setup/EmailServers.ascx";
        }
        
        /// <summary>
        /// Profile property.
        /// </summary>
        protected new ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        protected new global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            BuildControlTree(this);
        }
        
        private static T CreateControl<T>() where T : new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }
        
        private LiteralControl CreateLiteral(string text) {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }
        
        private void BuildControlTree(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n<div>\r\n    <h3>SMTP Servers\r\n    </h3>\r\n    "));
            parser.AddParsedSubObject(BuildGridPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n</div>\r\n<div>\r\n    "));
            parser.AddParsedSubObject(BuildExceptionDisplayHandler());
            parser.AddParsedSubObject(CreateLiteral("\r\n</div>\r\n"));
        }
        
        private UpdatePanel BuildGridPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            GridPanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildGridPanelContent);
            panel.ID = "GridPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }
        
        private void BuildGridPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n            "));
            parser.AddParsedSubObject(BuildEmailServerGrid());
            parser.AddParsedSubObject(CreateLiteral("\r\n        "));
        }
        
        private Grouping.GridGroupingControl BuildEmailServerGrid() {
            Grouping.GridGroupingControl grid = CreateControl<Grouping.GridGroupingControl>();
            EmailServerGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.EnableCallbacks = false;
            grid.ID = "EmailServerGrid";
            grid.Width = new Unit(550d, UnitType.Pixel);
            grid.DataSourceCachingMode = GridDataSourceCachingMode;
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            grid.PostBackOnRowDblClick = true;
            BuildTableDescriptor(grid.TableDescriptor);
            BuildButtonBars(grid.ButtonBars);
            grid.RecordDeleting += EmailServerGrid_RecordDeleting;
            return grid;
        }
        
        private void BuildTableDescriptor(Grouping.GridTableDescriptor descriptor) {
            descriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildEditForm);
            descriptor.AllowNew = true;
            descriptor.AllowEdit = true;
            descriptor.AllowRemove = true;
            descriptor.FormEditMode = FormTemplateEditMode;
            descriptor.TopLevelGroupOptions.CaptionText = "";
            descriptor.TopLevelGroupOptions.ShowCaption = false;
            BuildColumns(descriptor.Columns);
            Grouping.EditFormSettings editFormSettings = new Grouping.EditFormSettings();
            editFormSettings.FormEditMode = FormTemplateEditMode;
            descriptor.EditFormSettings = editFormSettings;
            descriptor.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }
        
        private static Grouping.GridColumnDescriptor CreateColumn(string name, string headerText) {
            Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            return column;
        }
        
        private void BuildColumns(Grouping.GridColumnDescriptorCollection columns) {
            columns.Add(CreateColumn("EmailId", "ID"));
            columns.Add(CreateColumn("Description", "Description"));
            columns.Add(CreateColumn("Host", "Address"));
            columns.Add(CreateColumn("SSL", "SSL"));
            columns.Add(CreateColumn("TLS", "TLS"));
        }
        
        private void BuildButtonBars(Grouping.ButtonBarCollection buttonBars) {
            Grouping.NavigatorBar navigatorBar = new Grouping.NavigatorBar();
            navigatorBar.ButtonBackColor = System.Drawing.SystemColors.Control;
            foreach (Grouping.ButtonBarItemType itemType in NavigatorBarItemTypes) {
                Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
                item.ButtonBarItemType = itemType;
                navigatorBar.BarItems.Add(item);
            }
            buttonBars.Add(navigatorBar);
        }
        
        private void BuildEditForm(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\"></th>\r\n                                    <th scope=\"row\" class=\"values\"></th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("MailIdTB", 50, MailIdTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        "));
            parser.AddParsedSubObject(CreateRequiredValidator("MailIdFldValidator", "MailIdTB", "An ID is required."));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("DescriptionTB", 60, DescriptionTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Email Server:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("EmailServerTB", 60, EmailServerTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        "));
            parser.AddParsedSubObject(CreateRequiredValidator("EmailServerFldValidator", "EmailServerTB", "Server Address is required."));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Port:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildPortNumber());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        <div>\r\n                                            <span class=\"formhelp\">Leave as 0 to use the default port for the respective Email Server\r\n                                                type.</span>\r\n                                        </div>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>User Name:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("UserNameTB", 500, UserNameTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Password:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildPasswordField());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>SSL:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateCheckBox("SslChkBox", SslChkBox_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>TLS:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateCheckBox("TlsChkBox", TlsChkBox_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td colspan=\"2\" style=\"padding-top: 10px; padding-bottom: 10px;\">\r\n                                        "));
            parser.AddParsedSubObject(BuildTestPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));
            parser.AddParsedSubObject(BuildExceptionPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                        </div>\r\n                    "));
        }
        
        private TextBox CreateTextBox(string id, int maxLength, EventHandler dataBinding) {
            TextBox textBox = CreateControl<TextBox>();
            textBox.TemplateControl = this;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = id;
            textBox.MaxLength = maxLength;
            textBox.CssClass = "textfield large";
            textBox.DataBinding += dataBinding;
            return textBox;
        }
        
        private RequiredFieldValidator CreateRequiredValidator(string id, string controlToValidate, string message) {
            RequiredFieldValidator validator = CreateControl<RequiredFieldValidator>();
            validator.TemplateControl = this;
            validator.ApplyStyleSheetSkin(Page);
            validator.ID = id;
            validator.ControlToValidate = controlToValidate;
            validator.Display = ValidatorDisplay.Dynamic;
            validator.ErrorMessage = message;
            validator.ToolTip = message;
            validator.ValidationGroup = "RequiredFields";
            ((IParserAccessor)validator).AddParsedSubObject(CreateLiteral("*"));
            return validator;
        }
        
        private CheckBox CreateCheckBox(string id, EventHandler dataBinding) {
            CheckBox checkBox = CreateControl<CheckBox>();
            checkBox.TemplateControl = this;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = id;
            checkBox.DataBinding += dataBinding;
            return checkBox;
        }
        
        private NumericTextbox BuildPortNumber() {
            NumericTextbox portNumber = CreateControl<NumericTextbox>();
            portNumber.TemplateControl = this;
            portNumber.ID = "PortNumTB";
            portNumber.CssClass = "textfield verysmall";
            portNumber.Decimals = 0;
            portNumber.Minimum = 0m;
            portNumber.Maximum = 65535m;
            portNumber.DataBinding += PortNumTB_DataBinding;
            return portNumber;
        }
        
        private passwordctl_passwordfield_ascx BuildPasswordField() {
            passwordctl_passwordfield_ascx passwordField = CreateControl<passwordctl_passwordfield_ascx>();
            passwordField.InitializeAsUserControl(Page);
            passwordField.ID = "PasswordCtl";
            passwordField.FieldName = "Password";
            passwordField.DataBinding += PasswordCtl_DataBinding;
            return passwordField;
        }
        
        private UpdatePanel BuildTestPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildTestPanelContent);
            panel.ID = "TestUpdatePanel";
            return panel;
        }
        
        private void BuildTestPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                "));
            parser.AddParsedSubObject(BuildTestButton());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                "));
            parser.AddParsedSubObject(BuildCheckOKImage());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                <span style=\"display: inline\" class=\"inputname\">\r\n                                                    "));
            parser.AddParsedSubObject(BuildResultsLabel());
            parser.AddParsedSubObject(CreateLiteral("</span>\r\n                                            "));
        }
        
        private Button BuildTestButton() {
            Button button = CreateControl<Button>();
            TestBtn = button;
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "TestBtn";
            button.Text = "Test";
            button.CssClass = "button refresh";
            button.Width = new Unit(90d, UnitType.Pixel);
            button.Click += TestBtn_Click;
            return button;
        }
        
        private Image BuildCheckOKImage() {
            Image image = CreateControl<Image>();
            CheckOKImage = image;
            image.TemplateControl = this;
            image.ApplyStyleSheetSkin(Page);
            image.ID = "CheckOKImage";
            image.ImageUrl = "";
            image.CssClass = "setupitemresulticon";
            image.Attributes["Style"] = "display: none";
            return image;
        }
        
        private Label BuildResultsLabel() {
            Label label = CreateControl<Label>();
            ResultsLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(Page);
            label.ID = "ResultsLabel";
            label.Text = "";
            label.CssClass = "scriptEvalExceptionLabel";
            return label;
        }
        
        private UpdatePanel BuildExceptionPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildExceptionPanelContent);
            panel.ID = "ExceptionPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }
        
        private void BuildExceptionPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    "));
            parser.AddParsedSubObject(BuildExceptionLabel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                "));
        }
        
        private Label BuildExceptionLabel() {
            Label label = CreateControl<Label>();
            ExceptionLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(Page);
            label.ID = "ExceptionLabel";
            label.Text = "";
            return label;
        }
        
        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler() {
            setup_exceptiondisplayhandler_ascx handler = CreateControl<setup_exceptiondisplayhandler_ascx>();
            ExceptionDisplayHandler = handler;
            handler.InitializeAsUserControl(Page);
            handler.ID = "ExceptionDisplayHandler";
            return handler;
        }
        
        public void MailIdTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Enabled = !(cell.CurrentRecord is Grouping.GridRecord);
            textBox.Text = Convert.ToString(GetFieldValue("EmailId", cell), CultureInfo.CurrentCulture);
        }
        
        public void DescriptionTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("Description", cell), CultureInfo.CurrentCulture);
        }
        
        public void EmailServerTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("Host", cell), CultureInfo.CurrentCulture);
        }
        
        public void PortNumTB_DataBinding(object sender, EventArgs e) {
            NumericTextbox portNumber = (NumericTextbox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)portNumber.BindingContainer;
            portNumber.Value = cell.CurrentRecord is Grouping.GridRecord ? Convert.ToInt32(GetFieldValue("Port", cell)) : 0;
        }
        
        public void UserNameTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("UserName", cell), CultureInfo.CurrentCulture);
        }
        
        public void PasswordCtl_DataBinding(object sender, EventArgs e) {
            passwordctl_passwordfield_ascx passwordField = (passwordctl_passwordfield_ascx)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)passwordField.BindingContainer;
            passwordField.Password = Convert.ToString(GetFieldValue("Password", cell), CultureInfo.CurrentCulture);
            passwordField.EntityType = typeof(MailServer).FullName;
            passwordField.EntityId = Convert.ToString(GetFieldValue("EmailId", cell), CultureInfo.CurrentCulture);
        }
        
        public void SslChkBox_DataBinding(object sender, EventArgs e) {
            CheckBox checkBox = (CheckBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)checkBox.BindingContainer;
            checkBox.Checked = cell.CurrentRecord is Grouping.GridRecord && Convert.ToBoolean(GetFieldValue("SSL", cell));
        }
        
        public void TlsChkBox_DataBinding(object sender, EventArgs e) {
            CheckBox checkBox = (CheckBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)checkBox.BindingContainer;
            checkBox.Checked = cell.CurrentRecord is Grouping.GridRecord && Convert.ToBoolean(GetFieldValue("TLS", cell));
        }
    }
}

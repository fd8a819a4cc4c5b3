/*
 * Builds the control tree for an email-group setup screen: a heading, a grid of EMAILGROUP rows
 * inside a conditionally refreshed update panel, two SQL data sources and an exception display
 * handler. The grid finds EmailGroupDS by ID, and its form-mode template builds an edit form whose
 * text boxes and mail-server drop-down fill themselves in DataBinding handlers from the grid's
 * current record. The drop-down lists rows from MailServersDS. The whole tree is built once from
 * FrameworkInitialize, and the Build methods store each key control in an inherited member or in a
 * field declared here, so the base class can reach them.
 */
namespace ASP {
    using System;
    using System.Globalization;
    using System.Web;
    using System.Web.UI;
    using Pelrobex.IManWebUI.Setup;
    using System.Web.UI.WebControls;
    using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;
    
    
    /// <summary>
    /// ASP.setup_emailgroups_ascx control class.
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class setup_emailgroups_ascx : EmailGroups {
        /// <summary>
        /// Set only by BuildTestBtn, which runs inside the edit-form template, so this stays null
        /// until the grid instantiates that form; after several instantiations it points to the
        /// latest button.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button TestBtn;

        /// <summary>
        /// Set by BuildCheckOKImage inside the edit-form template; the image starts with an empty
        /// URL and is hidden with an inline display:none style.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image CheckOKImage;

        /// <summary>
        /// Set by BuildResultsLabel inside the edit form's test panel; it starts with empty text.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ResultsLabel;

        /// <summary>
        /// Set by BuildExceptionLabel inside ExceptionPanel, which refreshes on every asynchronous
        /// postback, so text written here is re-rendered each time.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;

        /// <summary>
        /// The app-relative path places the control under ~/Setup/, which is the base for resolving
        /// its relative URLs.
        /// </summary>
        public setup_emailgroups_ascx() {
            AppRelativeVirtualPath = "~/Setup/EmailGroups.ascx";
        }

        /// <summary>
        /// The base initialization runs first, then the child tree is built, so every child control
        /// and stored field exists before the Init and Load stages run.
        /// </summary>
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            BuildControlTree();
        }

        /// <summary>
        /// Children render in the order they are added, and the literals carry the surrounding div
        /// and h3 markup, so changing the order moves elements on the page.
        /// </summary>
        private void BuildControlTree() {
            IParserAccessor parser = this;
            parser.AddParsedSubObject(CreateLiteral("\r\n<div>\r\n    <h3>\r\n        Email Groups\r\n    </h3>\r\n    "));
            parser.AddParsedSubObject(BuildGridPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n    "));
            parser.AddParsedSubObject(BuildEmailGroupDS());
            parser.AddParsedSubObject(CreateLiteral("\r\n    "));
            parser.AddParsedSubObject(BuildMailServersDS());
            parser.AddParsedSubObject(CreateLiteral("\r\n</div>\r\n<div>\r\n    "));
            parser.AddParsedSubObject(BuildExceptionDisplayHandler());
            parser.AddParsedSubObject(CreateLiteral("\r\n</div>\r\n"));
        }

        /// <summary>
        /// When a web object activator is registered, the control comes from it; otherwise it is
        /// made with its parameterless constructor.
        /// </summary>
        private static T CreateControl<T>() where T : class, new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        /// <summary>
        /// Besides creating the control, this sets this control as its template owner and applies
        /// the page's stylesheet-theme skin, so it needs Page to be available when called.
        /// </summary>
        private T CreateSkinnedControl<T>() where T : Control, new() {
            T control = CreateControl<T>();
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(Page);
            return control;
        }

        /// <summary>
        /// Static markup between server controls; the owner is set to this control like any other
        /// child.
        /// </summary>
        private LiteralControl CreateLiteral(string text) {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        /// <summary>
        /// Conditional mode means the panel re-renders only for postbacks from its own content or
        /// triggers, or an explicit Update call, not for every asynchronous postback on the page.
        /// </summary>
        private UpdatePanel BuildGridPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            GridPanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildGridPanelContent);
            panel.ID = "GridPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }

        /// <summary>
        /// Runs when the panel instantiates its content template and puts the grid inside the
        /// panel.
        /// </summary>
        private void BuildGridPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n            "));
            parser.AddParsedSubObject(BuildEmailGroupGrid());
            parser.AddParsedSubObject(CreateLiteral("\r\n        "));
        }

        /// <summary>
        /// Callbacks are off, so grid actions use ordinary postbacks, which the enclosing update
        /// panel can turn into partial updates. DataSourceID ties the grid to EmailGroupDS by ID,
        /// so the data source must keep that ID. The caching mode is set to the enum's default
        /// value.
        /// </summary>
        private Grouping.GridGroupingControl BuildEmailGroupGrid() {
            Grouping.GridGroupingControl grid = CreateControl<Grouping.GridGroupingControl>();
            EmailGroupGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.EnableCallbacks = false;
            grid.ID = "EmailGroupGrid";
            grid.DataSourceID = "EmailGroupDS";
            grid.Width = new Unit(590d, UnitType.Pixel);
            grid.DataSourceCachingMode = default(Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode);
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            grid.PostBackOnRowDblClick = true;
            // Columns and the edit-form template are configured before the navigator bar is added.
            BuildTableDescriptor(grid.TableDescriptor);
            grid.ButtonBars.Add(BuildNavigatorBar());
            return grid;
        }

        /// <summary>
        /// The column names match the columns in EmailGroupDS's SELECT, which is how each grid
        /// column finds its field. The form edit mode is set both on the descriptor and on the
        /// EditFormSettings object assigned at the end.
        /// </summary>
        private void BuildTableDescriptor(Grouping.GridTableDescriptor descriptor) {
            descriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildEditForm);
            ((Syncfusion.Grouping.TableDescriptor)descriptor).AllowNew = true;
            descriptor.FormEditMode = (Grouping.TableEditMode)2;
            descriptor.TopLevelGroupOptions.CaptionText = "";
            descriptor.TopLevelGroupOptions.ShowCaption = false;
            descriptor.Columns.Add(CreateColumn("EMAILID", "ID"));
            descriptor.Columns.Add(CreateColumn("EMLDESC", "Description"));
            descriptor.Columns.Add(CreateColumn("MAILSERVID", "Server ID"));
            descriptor.Columns.Add(CreateColumn("EMLFROM", "From"));
            descriptor.Columns.Add(CreateColumn("EMLTO", "To Address"));
            descriptor.Columns.Add(CreateColumn("EMLCC", "CC Address"));
            descriptor.Columns.Add(CreateColumn("EMLBCC", "BCC Address"));
            Grouping.EditFormSettings editFormSettings = new Grouping.EditFormSettings();
            editFormSettings.FormEditMode = (Grouping.TableEditMode)2;
            descriptor.EditFormSettings = editFormSettings;
        }

        /// <summary>
        /// Name and MappingName are both set to the data column name. For example, ("EMLTO", "To
        /// Address") binds the EMLTO field and shows the header "To Address".
        /// </summary>
        private static Grouping.GridColumnDescriptor CreateColumn(string name, string headerText) {
            Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            return column;
        }

        /// <summary>
        /// Seven navigator items are added, each only with a type value; they appear in the order
        /// listed.
        /// </summary>
        private static Grouping.NavigatorBar BuildNavigatorBar() {
            Grouping.NavigatorBar bar = new Grouping.NavigatorBar();
            bar.ButtonBackColor = System.Drawing.SystemColors.Control;
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)1));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)5));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)10));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)11));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)12));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)14));
            bar.BarItems.Add(CreateBarItem((Grouping.ButtonBarItemType)15));
            return bar;
        }

        private static Grouping.ButtonBarItem CreateBarItem(Grouping.ButtonBarItemType itemType) {
            Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
            item.ButtonBarItemType = itemType;
            return item;
        }

        /// <summary>
        /// Runs each time the grid instantiates its form template. It lays out a two-column table
        /// with one row per field, then the test panel and the exception panel. Only the mail
        /// server, From and To inputs get validators; ID, description, CC and BCC may be left
        /// empty.
        /// </summary>
        private void BuildEditForm(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                        "));
            parser.AddParsedSubObject(CreateLiteral("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\">\r\n                                    </th>\r\n                                    <th scope=\"row\" class=\"values\">\r\n                                    </th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Group ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            // The Group ID box accepts at most 12 characters; its DataBinding handler fills it and
            // disables it when an existing row is edited.
            parser.AddParsedSubObject(CreateTextBox("EmailGroupIDTB", 12, "textfield small", EmailGroupIDTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("DescriptionTB", 60, "textfield medium", DescriptionTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Mail Server:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateMailServerList());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        "));
            // The validator finds MailServerDD by ID within the same naming container, so this
            // string must match the ID set in CreateMailServerList.
            parser.AddParsedSubObject(CreateRequiredValidator("MailServerFldValidator", "MailServerDD", "Mail Server ID is required."));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        From Address:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("FromAddressTB", 120, "textfield medium", FromAddressTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        "));
            // Like the other validators, this one belongs to the RequiredFields group, so only
            // controls that use that validation group trigger it.
            parser.AddParsedSubObject(CreateRequiredValidator("FromAddressFldValidator", "FromAddressTB", "From Address is required."));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Email To:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            // To, CC and BCC allow 1000 characters each, far more than the other fields, since
            // they can hold several addresses.
            parser.AddParsedSubObject(CreateTextBox("ToAddressTB", 1000, "textfield medium", ToAddressTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                        "));
            parser.AddParsedSubObject(CreateRequiredValidator("ToAddressFldValidator", "ToAddressTB", "At least 1 To address is required."));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Email CC:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("CCAddressTB", 1000, "textfield medium", CCAddressTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Email BCC:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateTextBox("BCCAddressTB", 1000, "textfield medium", BCCAddressTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td colspan=\"2\" style=\"padding-top: 10px; padding-bottom: 10px;\">\r\n                                        "));
            parser.AddParsedSubObject(BuildTestUpdatePanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));
            parser.AddParsedSubObject(BuildExceptionPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                        </div>\r\n                    "));
        }

        /// <summary>
        /// The MaxLength value is sent to the browser as the input's maximum length. The handler
        /// attached to DataBinding fills the text when the form's container is data-bound.
        /// </summary>
        private TextBox CreateTextBox(string id, int maxLength, string cssClass, EventHandler dataBinding) {
            TextBox textBox = CreateSkinnedControl<TextBox>();
            textBox.ID = id;
            textBox.MaxLength = maxLength;
            textBox.CssClass = cssClass;
            textBox.DataBinding += dataBinding;
            return textBox;
        }

        /// <summary>
        /// The list gets its items from MailServersDS, showing MAILDESC and using MAILID as each
        /// item's value, and MailServerDD_DataBinding chooses the selected entry.
        /// </summary>
        private DropDownList CreateMailServerList() {
            DropDownList list = CreateSkinnedControl<DropDownList>();
            list.ID = "MailServerDD";
            list.DataSourceID = "MailServersDS";
            list.DataTextField = "MAILDESC";
            list.DataValueField = "MAILID";
            list.CssClass = "small";
            list.DataBinding += MailServerDD_DataBinding;
            return list;
        }

        /// <summary>
        /// Dynamic display takes no layout space until the check fails. The "*" child is shown in
        /// place, while ErrorMessage and ToolTip carry the full text. The shared RequiredFields
        /// group means a button without that group, such as TestBtn, does not run these checks.
        /// </summary>
        private RequiredFieldValidator CreateRequiredValidator(string id, string controlToValidate, string message) {
            RequiredFieldValidator validator = CreateSkinnedControl<RequiredFieldValidator>();
            validator.ID = id;
            validator.ControlToValidate = controlToValidate;
            validator.ErrorMessage = message;
            validator.ToolTip = message;
            validator.Display = ValidatorDisplay.Dynamic;
            validator.ValidationGroup = "RequiredFields";
            ((IParserAccessor)validator).AddParsedSubObject(new LiteralControl("*"));
            return validator;
        }

        /// <summary>
        /// No UpdateMode is set here, so the panel keeps the default and refreshes on every
        /// asynchronous postback. It wraps the test button, the result image and the results label.
        /// </summary>
        private UpdatePanel BuildTestUpdatePanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildTestUpdatePanelContent);
            panel.ID = "TestUpdatePanel";
            return panel;
        }

        /// <summary>
        /// The label sits in an inline span with the inputname class, after the button and image.
        /// </summary>
        private void BuildTestUpdatePanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                "));
            parser.AddParsedSubObject(BuildTestBtn());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                "));
            parser.AddParsedSubObject(BuildCheckOKImage());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                                <span style=\"display: inline\" class=\"inputname\">\r\n                                                    "));
            parser.AddParsedSubObject(BuildResultsLabel());
            parser.AddParsedSubObject(CreateLiteral("</span>\r\n                                            "));
        }

        /// <summary>
        /// Removing TestBtn_Click before adding it leaves exactly one subscription on this button.
        /// The handler is inherited.
        /// </summary>
        private Button BuildTestBtn() {
            Button button = CreateControl<Button>();
            TestBtn = button;
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "TestBtn";
            button.Text = "Send Test";
            button.CssClass = "button refresh";
            button.Width = new Unit(105d, UnitType.Pixel);
            button.Click -= TestBtn_Click;
            button.Click += TestBtn_Click;
            return button;
        }

        /// <summary>
        /// The image starts hidden and has no URL; this control tree never shows it.
        /// </summary>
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

        /// <summary>
        /// Starts empty and uses the scriptEvalExceptionLabel CSS class.
        /// </summary>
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

        /// <summary>
        /// Always mode makes this panel re-render on every asynchronous postback, even when the
        /// grid panel is not refreshed.
        /// </summary>
        private UpdatePanel BuildExceptionPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildExceptionPanelContent);
            panel.ID = "ExceptionPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }

        /// <summary>
        /// Wraps only ExceptionLabel.
        /// </summary>
        private void BuildExceptionPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    "));
            parser.AddParsedSubObject(BuildExceptionLabel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                "));
        }

        /// <summary>
        /// Starts empty and has no CSS class of its own.
        /// </summary>
        private Label BuildExceptionLabel() {
            Label label = CreateControl<Label>();
            ExceptionLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(Page);
            label.ID = "ExceptionLabel";
            label.Text = "";
            return label;
        }

        /// <summary>
        /// Every statement uses named parameters that match the parameter collections below, so a
        /// column rename must change the SQL text, the parameter names and the grid's column names
        /// together. The UPDATE matches rows by EMAILID and never sets it, so the key can only be
        /// entered on insert.
        /// </summary>
        private SqlDataSource BuildEmailGroupDS() {
            SqlDataSource dataSource = CreateControl<SqlDataSource>();
            EmailGroupDS = dataSource;
            dataSource.ID = "EmailGroupDS";
            dataSource.DeleteCommand = "DELETE FROM [EMAILGROUP] WHERE [EMAILID] = @EMAILID";
            dataSource.InsertCommand = "INSERT INTO [EMAILGROUP] ([EMAILID], [EMLDESC], [MAILSERVID], [EMLFROM], [EMLTO], [EMLCC], [EMLBCC]) VALUES (@EMAILID, @EMLDESC, @MAILSERVID, @EMLFROM, @EMLTO, @EMLCC, @EMLBCC)";
            dataSource.SelectCommand = "SELECT [EMAILID], [EMLDESC], [MAILSERVID], [EMLFROM], [EMLTO], [EMLCC], [EMLBCC] FROM [EMAILGROUP]";
            dataSource.UpdateCommand = "UPDATE [EMAILGROUP] SET [EMLDESC] = @EMLDESC, [MAILSERVID] = @MAILSERVID, [EMLFROM] = @EMLFROM, [EMLTO] = @EMLTO, [EMLCC] = @EMLCC, [EMLBCC] = @EMLBCC WHERE [EMAILID] = @EMAILID";

            // This parameter keeps the default empty-string-to-null conversion, unlike the update
            // and insert parameters made by CreateStringParameter.
            Parameter deleteId = new Parameter();
            deleteId.Name = "EMAILID";
            deleteId.Type = TypeCode.String;
            dataSource.DeleteParameters.Add(deleteId);

            // EMAILID is added last here, though it is used in the WHERE clause; the parameters
            // are matched by name.
            dataSource.UpdateParameters.Add(CreateStringParameter("EMLDESC"));
            dataSource.UpdateParameters.Add(CreateStringParameter("MAILSERVID"));
            dataSource.UpdateParameters.Add(CreateStringParameter("EMLFROM"));
            dataSource.UpdateParameters.Add(CreateStringParameter("EMLTO"));
            dataSource.UpdateParameters.Add(CreateStringParameter("EMLCC"));
            dataSource.UpdateParameters.Add(CreateStringParameter("EMLBCC"));
            dataSource.UpdateParameters.Add(CreateStringParameter("EMAILID"));

            // Insert parameters follow the column order of the INSERT statement.
            dataSource.InsertParameters.Add(CreateStringParameter("EMAILID"));
            dataSource.InsertParameters.Add(CreateStringParameter("EMLDESC"));
            dataSource.InsertParameters.Add(CreateStringParameter("MAILSERVID"));
            dataSource.InsertParameters.Add(CreateStringParameter("EMLFROM"));
            dataSource.InsertParameters.Add(CreateStringParameter("EMLTO"));
            dataSource.InsertParameters.Add(CreateStringParameter("EMLCC"));
            dataSource.InsertParameters.Add(CreateStringParameter("EMLBCC"));
            return dataSource;
        }

        /// <summary>
        /// Because ConvertEmptyStringToNull is false, a blank CC or BCC box is saved as an empty
        /// string rather than NULL.
        /// </summary>
        private static Parameter CreateStringParameter(string name) {
            Parameter parameter = new Parameter();
            parameter.Name = name;
            parameter.Type = TypeCode.String;
            parameter.ConvertEmptyStringToNull = false;
            return parameter;
        }

        /// <summary>
        /// Only a SELECT is configured, so this source is read-only and just feeds the drop-down's
        /// MAILDESC text and MAILID values.
        /// </summary>
        private SqlDataSource BuildMailServersDS() {
            SqlDataSource dataSource = CreateControl<SqlDataSource>();
            MailServersDS = dataSource;
            dataSource.ID = "MailServersDS";
            dataSource.SelectCommand = "SELECT [MAILID], [MAILDESC] FROM [MAILSERVERS]";
            return dataSource;
        }

        /// <summary>
        /// InitializeAsUserControl ties the user control to the page and runs its own
        /// initialization, which it needs because it is created directly rather than loaded from
        /// its markup file.
        /// </summary>
        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler() {
            setup_exceptiondisplayhandler_ascx handler = CreateControl<setup_exceptiondisplayhandler_ascx>();
            ExceptionDisplayHandler = handler;
            handler.InitializeAsUserControl(Page);
            handler.ID = "ExceptionDisplayHandler";
            return handler;
        }

        /// <summary>
        /// The text box is disabled when the current record is an existing GridRecord and enabled
        /// for a new record, because the UPDATE never changes EMAILID. Convert.ToString turns a
        /// null field value into an empty string.
        /// </summary>
        public void EmailGroupIDTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            // The cast requires the text box's binding container to be the grid's form edit cell;
            // placing it inside another naming container would throw InvalidCastException.
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Enabled = !(cell.CurrentRecord is Grouping.GridRecord);
            textBox.Text = Convert.ToString(GetFieldValue("EMAILID", cell), CultureInfo.CurrentCulture);
        }

        public void DescriptionTB_DataBinding(object sender, EventArgs e) {
            BindTextField(sender, "EMLDESC");
        }

        /// <summary>
        /// The selected position comes from the inherited GetMailServerIndex, not from the current
        /// record's MAILSERVID field directly.
        /// </summary>
        public void MailServerDD_DataBinding(object sender, EventArgs e) {
            DropDownList list = (DropDownList)sender;
            list.SelectedIndex = GetMailServerIndex();
        }

        /// <summary>
        /// Same steps as the description box, reading the EMLFROM field.
        /// </summary>
        public void FromAddressTB_DataBinding(object sender, EventArgs e) {
            BindTextField(sender, "EMLFROM");
        }

        /// <summary>
        /// Reads EMLTO; the box may hold up to 1000 characters.
        /// </summary>
        public void ToAddressTB_DataBinding(object sender, EventArgs e) {
            BindTextField(sender, "EMLTO");
        }

        /// <summary>
        /// Reads EMLCC, which has no validator and may be empty.
        /// </summary>
        public void CCAddressTB_DataBinding(object sender, EventArgs e) {
            BindTextField(sender, "EMLCC");
        }

        /// <summary>
        /// Reads EMLBCC, which has no validator and may be empty.
        /// </summary>
        public void BCCAddressTB_DataBinding(object sender, EventArgs e) {
            BindTextField(sender, "EMLBCC");
        }

        /// <summary>
        /// Shared by the description, From, To, CC and BCC boxes. It reads the named field through
        /// the inherited GetFieldValue using the form cell that holds the text box, and formats it
        /// with the current culture. A null value becomes an empty string.
        /// </summary>
        private void BindTextField(object sender, string fieldName) {
            TextBox textBox = (TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue(fieldName, cell), CultureInfo.CurrentCulture);
        }
    }
}

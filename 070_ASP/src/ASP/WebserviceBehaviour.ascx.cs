/*
 * Builds in code the markup and child controls of a setup user control that lists webservice
 * behaviours in a Syncfusion grouping grid and edits them through an inline form template.
 * FrameworkInitialize calls BuildControlTree, which appends static HTML literals and three blocks
 * in a fixed order: an update panel holding the grid, an outer exception panel, and an exception
 * display handler. The grid's form template lays out text boxes, required-field validators, a
 * header control, authentication, throttling and paging setup controls, a trace check box and an
 * inner exception panel. Each editor has a DataBinding handler that reads its value from the
 * record of the form cell that contains it, through inherited helpers such as GetFieldValue.
 * Inherited fields such as GridPanel, WebserviceBehaviourGrid and OuterExceptionLabel are filled
 * in as the tree is built, so the inherited event handlers can reach those controls afterwards.
 */
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Setup;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using System;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP {
    /// <summary>
    /// The grid event handlers wired below and helpers such as GetFieldValue, Items and
    /// GetAuthenticationType are not declared in this class, so they come from
    /// WebserviceBehaviourSetup.
    /// </summary>
    public class setup_webservicebehaviour_ascx : WebserviceBehaviourSetup {
        /// <summary>
        /// Assigned only in BuildExceptionPanelContent, when the grid instantiates its form
        /// template, so it stays null until then. Each new instantiation overwrites it with the
        /// newest label.
        /// </summary>
        protected Label ExceptionLabel;

        public setup_webservicebehaviour_ascx() {
            // ASP.NET uses this path to resolve relative URLs and resources that belong to the
            // control.
            this.AppRelativeVirtualPath = "~/Setup/WebserviceBehaviour.ascx";
        }

        /// <summary>
        /// Typed view of the request's profile. The cast throws InvalidCastException if the profile
        /// is of any other type.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return (ProfileCommon)(object)this.Context.Profile;
            }
        }

        /// <summary>
        /// Typed view of the running application object. It throws in the same way if the instance
        /// is not global_asax.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return (global_asax)(object)this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// The base initialisation runs first, then the tree is built. Building it here means the
        /// child controls exist before view state and postback data are applied to them.
        /// </summary>
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            BuildControlTree(this);
        }

        /// <summary>
        /// Lets a registered HttpRuntime.WebObjectActivator supply each control, for dependency
        /// injection. Only when no activator is set does it fall back to new T(). A null returned
        /// by the activator is passed on as is and is not replaced.
        /// </summary>
        private static T CreateControl<T>() where T : new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        /// <summary>
        /// Marks template literals as owned by this control rather than by the template container
        /// they end up in.
        /// </summary>
        private LiteralControl TemplateLiteral(string text) {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        /// <summary>
        /// Order matters: the owning template control is set first, then the page theme's skin is
        /// applied, then the ID. Validators later find their targets by these IDs.
        /// </summary>
        private void PrepareControl(Control control, string id) {
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = id;
        }

        /// <summary>
        /// The order of AddParsedSubObject calls is the render order: a heading div wrapping the
        /// grid panel, then the outer exception panel, then a div holding the exception display
        /// handler.
        /// </summary>
        private void BuildControlTree(setup_webservicebehaviour_ascx control) {
            IParserAccessor parser = control;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>Webservice Behaviour\r\n    </h3>\r\n    "));
            parser.AddParsedSubObject(BuildGridPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
            parser.AddParsedSubObject(BuildOuterExceptionPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    "));
            parser.AddParsedSubObject(BuildExceptionDisplayHandler());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        /// <summary>
        /// Conditional mode means this panel re-renders on a partial postback only when its own
        /// children trigger it or when Update is called on it. The grid is created later, when the
        /// panel instantiates BuildGridPanelContent.
        /// </summary>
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
            parser.AddParsedSubObject(TemplateLiteral("\r\n            "));
            parser.AddParsedSubObject(BuildWebserviceBehaviourGrid());
            parser.AddParsedSubObject(TemplateLiteral("\r\n        "));
        }

        /// <summary>
        /// With callbacks off, grid actions go through postbacks, which the enclosing update panel
        /// can turn into partial ones. ViewState caching keeps the bound data across those
        /// postbacks. A double-click on a row also posts back.
        /// </summary>
        private GridGroupingControl BuildWebserviceBehaviourGrid() {
            GridGroupingControl grid = CreateControl<GridGroupingControl>();
            WebserviceBehaviourGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(this.Page);
            grid.EnableCallbacks = false;
            grid.ID = "WebserviceBehaviourGrid";
            grid.Width = new Unit(490d, UnitType.Pixel);
            grid.DataSourceCachingMode = DataSourceCachingMode.ViewState;
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            grid.PostBackOnRowDblClick = true;
            // The descriptor and the button bar are configured before the handlers are attached,
            // so every grid event below reaches the inherited handlers.
            BuildTableDescriptor(grid.TableDescriptor);
            grid.ButtonBars.Add(BuildNavigatorBar());
            grid.BarButtonItemClicked += WebserviceBehaviourGrid_BarButtonItemClicked;
            grid.PreRender += WebserviceBehaviourGrid_PreRender;
            grid.ExceptionRaised += WebserviceBehaviourGrid_ExceptionRaised;
            grid.RecordDeleting += WebserviceBehaviourGrid_RecordDeleting;
            return grid;
        }

        /// <summary>
        /// Adding, editing and removing are allowed, and editing uses BuildFormModeTemplate inline.
        /// The grid itself shows only two columns, BehaviourId and Description; every other field
        /// appears only inside the form.
        /// </summary>
        private void BuildTableDescriptor(GridTableDescriptor descriptor) {
            descriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildFormModeTemplate);
            descriptor.AllowNew = true;
            descriptor.AllowEdit = true;
            descriptor.AllowRemove = true;
            descriptor.FormEditMode = TableEditMode.InlineFormTemplate;
            // The top-level group caption is hidden and its text is left empty, so no group header
            // row appears above the records.
            descriptor.TopLevelGroupOptions.CaptionText = "";
            descriptor.TopLevelGroupOptions.ShowCaption = false;

            GridColumnDescriptor behaviourIdColumn = new GridColumnDescriptor();
            behaviourIdColumn.Name = "BehaviourId";
            behaviourIdColumn.MappingName = "BehaviourId";
            behaviourIdColumn.HeaderText = "Behaviour Id";
            descriptor.Columns.Add(behaviourIdColumn);

            GridColumnDescriptor descriptionColumn = new GridColumnDescriptor();
            descriptionColumn.Name = "Description";
            descriptionColumn.MappingName = "Description";
            descriptionColumn.HeaderText = "Description";
            descriptor.Columns.Add(descriptionColumn);

            // Repeats the inline form-template mode in the edit form settings, so both settings
            // select the same template.
            EditFormSettings editFormSettings = new EditFormSettings();
            editFormSettings.FormEditMode = TableEditMode.InlineFormTemplate;
            descriptor.EditFormSettings = editFormSettings;

            // Changes to the current record's context go to the inherited
            // Table_CurrentRecordContextChange handler.
            descriptor.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }

        /// <summary>
        /// Seven items, in this order: Append, Edit, Delete, Update, Cancel, a separator, then
        /// Refresh. Their clicks reach WebserviceBehaviourGrid_BarButtonItemClicked.
        /// </summary>
        private NavigatorBar BuildNavigatorBar() {
            NavigatorBar navigatorBar = new NavigatorBar();
            navigatorBar.ButtonBackColor = SystemColors.Control;
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Append));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Edit));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Delete));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Update));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Cancel));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Separator));
            navigatorBar.BarItems.Add(CreateBarItem(ButtonBarItemType.Refresh));
            return navigatorBar;
        }

        private static ButtonBarItem CreateBarItem(ButtonBarItemType itemType) {
            ButtonBarItem item = new ButtonBarItem();
            item.ButtonBarItemType = itemType;
            return item;
        }

        /// <summary>
        /// Called each time the grid builds an edit or add form. It produces a two-column table,
        /// one row per setting, with the exception panel underneath. The controls' DataBinding
        /// handlers fill them from the record that the form cell is editing.
        /// </summary>
        private void BuildFormModeTemplate(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(TemplateLiteral("\r\n                        "));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\" />\r\n                                    <th scope=\"row\" class=\"values\" />\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildBehaviourIdTextBox());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                        "));
            // ControlToValidate must match the ID given in BuildBehaviourIdTextBox, because the
            // validator looks its target up by ID within the same naming container.
            parser.AddParsedSubObject(BuildRequiredValidator("BehaviourIdValidator", "BehaviourIdTB", "An ID is required."));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildTextBox("DescriptionTB", 60, "textfield large", DescriptionTB_DataBinding));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                        "));
            // Checks DescriptionTB. Only the ID and the description have validators; the base URL,
            // error path and the other settings may be left empty.
            parser.AddParsedSubObject(BuildRequiredValidator("RequiredFieldValidator2", "DescriptionTB", "A description is required."));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Base Url:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            // The base URL allows up to 250 characters, while the description and error path allow
            // 60.
            parser.AddParsedSubObject(BuildTextBox("BaseUrlTB", 250, "textfield large", BaseUrlTB_DataBinding));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Error Message Path:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildTextBox("ErrorMsgPathTB", 60, "textfield large", ErrorMsgPathTB_DataBinding));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                        <span class=\"formhelp\">The JPath or XPath to any error messages. Leave empty to return all content.</span>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Http<br />\r\n                                        Headers\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildHttpHeaderControl());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n\r\n                                "));
            // These three user controls sit between rows of the table with no surrounding cell,
            // and each one is built with TableFormatting set to true.
            parser.AddParsedSubObject(BuildHttpAuthenticationSelector());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                "));
            parser.AddParsedSubObject(BuildHttpThrottlingSetup());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                "));
            parser.AddParsedSubObject(BuildHttpPagingSetup());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                <tr>\r\n                                    <td>Trace:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildTraceCheckBox());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));
            // The inner exception panel sits inside the form, so it exists only while a form is
            // shown.
            parser.AddParsedSubObject(BuildExceptionPanel());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                        </div>\r\n                        "));
            parser.AddParsedSubObject(TemplateLiteral("\r\n                    "));
        }

        /// <summary>
        /// The ID accepts at most 12 characters. Whether the box is enabled is decided at bind time
        /// in BehaviourIdTB_DataBinding.
        /// </summary>
        private TextBox BuildBehaviourIdTextBox() {
            TextBox textBox = CreateControl<TextBox>();
            PrepareControl(textBox, "BehaviourIdTB");
            textBox.MaxLength = 12;
            textBox.CssClass = "textfield small";
            textBox.DataBinding += BehaviourIdTB_DataBinding;
            return textBox;
        }

        /// <summary>
        /// Shared builder for the plain text fields. Each call gets its own ID, length limit, CSS
        /// class and binding handler.
        /// </summary>
        private TextBox BuildTextBox(string id, int maxLength, string cssClass, EventHandler dataBinding) {
            TextBox textBox = CreateControl<TextBox>();
            PrepareControl(textBox, id);
            textBox.Enabled = true;
            textBox.MaxLength = maxLength;
            textBox.CssClass = cssClass;
            textBox.DataBinding += dataBinding;
            return textBox;
        }

        /// <summary>
        /// All validators share the RequiredFields group, so only a control that validates with
        /// that group checks them. Dynamic display takes no space while the field is valid. The "*"
        /// child content is shown beside the field on failure, while the message goes to
        /// ErrorMessage and the tooltip.
        /// </summary>
        private RequiredFieldValidator BuildRequiredValidator(string id, string controlToValidate, string message) {
            RequiredFieldValidator validator = CreateControl<RequiredFieldValidator>();
            PrepareControl(validator, id);
            validator.ControlToValidate = controlToValidate;
            validator.Display = ValidatorDisplay.Dynamic;
            validator.ErrorMessage = message;
            validator.ToolTip = message;
            validator.ValidationGroup = "RequiredFields";
            ((IParserAccessor)validator).AddParsedSubObject(new LiteralControl("*"));
            return validator;
        }

        /// <summary>
        /// Gets its rows from Items(cell) at bind time, not from a single field value.
        /// </summary>
        private HttpHeaderCtl BuildHttpHeaderControl() {
            HttpHeaderCtl headerControl = CreateControl<HttpHeaderCtl>();
            PrepareControl(headerControl, "HttpHeaderControl");
            headerControl.DataBinding += HttpHeaderControl_DataBinding;
            return headerControl;
        }

        /// <summary>
        /// A user control created in code needs InitializeAsUserControl with the page so that its
        /// own control tree is built. The ID and settings are applied afterwards.
        /// </summary>
        private httpauthenticationselector_ascx BuildHttpAuthenticationSelector() {
            httpauthenticationselector_ascx selector = CreateControl<httpauthenticationselector_ascx>();
            selector.InitializeAsUserControl(this.Page);
            selector.ID = "HttpAuthenticationSelector";
            selector.TableFormatting = true;
            selector.DataBinding += HttpAuthenticationSelector_DataBinding;
            return selector;
        }

        private httpthrottlingsetup_ascx BuildHttpThrottlingSetup() {
            httpthrottlingsetup_ascx throttlingSetup = CreateControl<httpthrottlingsetup_ascx>();
            throttlingSetup.InitializeAsUserControl(this.Page);
            throttlingSetup.ID = "HttpThrottlingSetup";
            throttlingSetup.TableFormatting = true;
            throttlingSetup.DataBinding += HttpThrottlingSetup_DataBinding;
            return throttlingSetup;
        }

        private httppagingsetup_ascx BuildHttpPagingSetup() {
            httppagingsetup_ascx pagingSetup = CreateControl<httppagingsetup_ascx>();
            pagingSetup.InitializeAsUserControl(this.Page);
            pagingSetup.ID = "HttpPagingSetup";
            pagingSetup.TableFormatting = true;
            pagingSetup.DataBinding += HttpPagingSetup_DataBinding;
            return pagingSetup;
        }

        private CheckBox BuildTraceCheckBox() {
            CheckBox checkBox = CreateControl<CheckBox>();
            PrepareControl(checkBox, "TraceChkBox");
            checkBox.DataBinding += TraceChkBox_DataBinding;
            return checkBox;
        }

        /// <summary>
        /// Always mode re-renders this panel on every asynchronous postback, so the message in
        /// ExceptionLabel is refreshed each time. The panel itself is not kept in a field; only its
        /// label is.
        /// </summary>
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
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                    "));
            Label label = CreateControl<Label>();
            ExceptionLabel = label;
            PrepareControl(label, "ExceptionLabel");
            label.Text = "";
            parser.AddParsedSubObject(label);
            parser.AddParsedSubObject(TemplateLiteral("\r\n                                "));
        }

        /// <summary>
        /// Sits outside the grid panel, so its label can show messages even when no form is open.
        /// Always mode refreshes it on every partial postback.
        /// </summary>
        private UpdatePanel BuildOuterExceptionPanel() {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            OuterExceptionPanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildOuterExceptionPanelContent);
            panel.ID = "OuterExceptionPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }

        private void BuildOuterExceptionPanelContent(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(TemplateLiteral("\r\n        "));
            Label label = CreateControl<Label>();
            OuterExceptionLabel = label;
            PrepareControl(label, "OuterExceptionLabel");
            label.Text = "";
            parser.AddParsedSubObject(label);
            parser.AddParsedSubObject(TemplateLiteral("\r\n    "));
        }

        /// <summary>
        /// Kept in ExceptionDisplayHandler for the inherited code to use. It is placed after both
        /// exception panels in the rendered page.
        /// </summary>
        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler() {
            setup_exceptiondisplayhandler_ascx handler = CreateControl<setup_exceptiondisplayhandler_ascx>();
            ExceptionDisplayHandler = handler;
            handler.InitializeAsUserControl(this.Page);
            handler.ID = "ExceptionDisplayHandler";
            return handler;
        }

        /// <summary>
        /// The binding container is the form cell, and the cast throws if the box is bound anywhere
        /// else. An existing row's record is a GridRecord, so the ID is locked when editing and
        /// typeable only when adding. For example, Edit on row "ABC" gives a disabled box showing
        /// "ABC", while Append gives an empty, enabled box.
        /// </summary>
        private void BehaviourIdTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
            textBox.Enabled = !(cell.CurrentRecord is GridRecord);
            // Convert.ToString turns a null value into an empty string, so a new record shows a
            // blank field.
            textBox.Text = Convert.ToString(GetFieldValue("BehaviourId", cell), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Same pattern as the ID box without the enable rule. A missing or null Description gives
        /// empty text.
        /// </summary>
        private void DescriptionTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("Description", cell), CultureInfo.CurrentCulture);
        }

        private void BaseUrlTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("BaseUrl", cell), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads the ErrorMessagePath field, whose name differs from the box's ID.
        /// </summary>
        private void ErrorMsgPathTB_DataBinding(object sender, EventArgs e) {
            TextBox textBox = (TextBox)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldValue("ErrorMessagePath", cell), CultureInfo.CurrentCulture);
        }

        private void HttpHeaderControl_DataBinding(object sender, EventArgs e) {
            HttpHeaderCtl headerControl = (HttpHeaderCtl)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)headerControl.BindingContainer;
            headerControl.DataSource = Items(cell);
        }

        /// <summary>
        /// The authentication ID is passed as a string, and the type comes from the inherited
        /// GetAuthenticationType for the same cell.
        /// </summary>
        private void HttpAuthenticationSelector_DataBinding(object sender, EventArgs e) {
            httpauthenticationselector_ascx selector = (httpauthenticationselector_ascx)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)selector.BindingContainer;
            selector.AuthenticationId = Convert.ToString(GetFieldValue("AuthenticationId", cell), CultureInfo.CurrentCulture);
            selector.HttpAuthenticationType = GetAuthenticationType(cell);
        }

        /// <summary>
        /// Raw throttle settings text comes from the HttpThrottleSettings field, and the throttle
        /// type from GetThrottleType.
        /// </summary>
        private void HttpThrottlingSetup_DataBinding(object sender, EventArgs e) {
            httpthrottlingsetup_ascx throttlingSetup = (httpthrottlingsetup_ascx)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)throttlingSetup.BindingContainer;
            throttlingSetup.ThrottleSettings = Convert.ToString(GetFieldValue("HttpThrottleSettings", cell), CultureInfo.CurrentCulture);
            throttlingSetup.ThrottleType = GetThrottleType(cell);
        }

        /// <summary>
        /// The field read is PageSettings, not PagingSettings, even though the property it fills is
        /// PagingSettings.
        /// </summary>
        private void HttpPagingSetup_DataBinding(object sender, EventArgs e) {
            httppagingsetup_ascx pagingSetup = (httppagingsetup_ascx)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)pagingSetup.BindingContainer;
            pagingSetup.PagingSettings = Convert.ToString(GetFieldValue("PageSettings", cell), CultureInfo.CurrentCulture);
            pagingSetup.PagingType = GetPagingType(cell);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits: for a new record GetFieldValue is never called and the
        /// box stays unchecked. For an existing record, Convert.ToBoolean turns a null value into
        /// false and "True" into true.
        /// </summary>
        private void TraceChkBox_DataBinding(object sender, EventArgs e) {
            CheckBox checkBox = (CheckBox)sender;
            GridFormEditCell cell = (GridFormEditCell)(object)checkBox.BindingContainer;
            checkBox.Checked = cell.CurrentRecord is GridRecord && Convert.ToBoolean(GetFieldValue("Trace", cell));
        }
    }
}

/*
 * Builds the Monitors setup user control's tree in code: a heading, an UpdatePanel around a
 * Syncfusion grouping grid of monitor records, and an exception display user control below it. The
 * grid's edit form is a template. Its read-only text boxes and Enabled check box fill themselves
 * during data binding by reading fields through GetFieldValue from the GridFormEditCell that
 * contains them. The grid, panel and handler are stored in inherited fields as they are created.
 * The grid's button bar, pre-render, exception and current-record events are wired to handlers the
 * class inherits.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using Monitors = Pelrobex.IManWebUI.Setup.Monitors;

namespace ASP
{
    /// <summary>
    /// Sets AppRelativeVirtualPath in the constructor so that relative URLs resolved by this
    /// control are based on ~/Setup/Monitors.ascx.
    /// </summary>
    public class setup_monitors_ascx : Monitors
    {
        /// <summary>
        /// Assigned only when the exception panel template inside an edit form is instantiated, so
        /// it holds the most recently built label and stays null until then.
        /// </summary>
        protected Label ExceptionLabel;

        public setup_monitors_ascx()
        {
            AppRelativeVirtualPath = "~/Setup/Monitors.ascx";
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Children are parsed in only after the base initialization has run, so the whole tree
            // exists before later lifecycle stages.
            BuildControlTree(this);
        }

        private void BuildControlTree(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>\r\n        Monitors\r\n    </h3>\r\n    "));
            parser.AddParsedSubObject(BuildGridPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div>\r\n    "));
            // The exception display handler sits outside GridPanel, so partial updates of that
            // panel do not re-render it.
            parser.AddParsedSubObject(BuildExceptionDisplayHandler());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        /// <summary>
        /// Gives template-built literals this control as their TemplateControl; the top-level
        /// literals in BuildControlTree are created without this step because they are added to
        /// this control directly.
        /// </summary>
        private LiteralControl CreateLiteral(string text)
        {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        private UpdatePanel BuildGridPanel()
        {
            UpdatePanel panel = new UpdatePanel();
            // The panel is stored before its template is assigned; the grid inside it is created
            // and stored in MonitorsGrid only when the template is instantiated through
            // BuildGridPanelContent.
            GridPanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildGridPanelContent);
            panel.ID = "GridPanel";
            // In Conditional mode the panel is refreshed on an async postback only when one of its
            // triggers fires, a child control posts back, or Update() is called.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }

        private void BuildGridPanelContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n            "));
            parser.AddParsedSubObject(BuildMonitorsGrid());
            parser.AddParsedSubObject(CreateLiteral("\r\n        "));
        }

        private GridGroupingControl BuildMonitorsGrid()
        {
            GridGroupingControl grid = new GridGroupingControl();
            MonitorsGrid = grid;
            Control gridControl = grid;
            WebControl gridWebControl = grid;
            gridControl.TemplateControl = this;
            gridControl.ApplyStyleSheetSkin(Page);
            grid.EnableCallbacks = false;
            gridControl.ID = "MonitorsGrid";
            gridWebControl.Width = new Unit(490d, UnitType.Pixel);
            grid.DataSourceCachingMode = (DataSourceCachingMode)1;
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            // A double-click on a grid row raises a postback.
            grid.PostBackOnRowDblClick = true;
            BuildTableDescriptor(grid.TableDescriptor);
            BuildButtonBars(grid.ButtonBars);
            grid.BarButtonItemClicked += MonitorsGrid_BarButtonItemClicked;
            gridControl.PreRender += MonitorsGrid_PreRender;
            grid.ExceptionRaised += MonitorsGrid_ExceptionRaised;
            return grid;
        }

        /// <summary>
        /// The grid allows editing but not adding or removing records, and it uses BuildEditForm as
        /// the template for its edit form.
        /// </summary>
        private void BuildTableDescriptor(GridTableDescriptor descriptor)
        {
            TableDescriptor baseDescriptor = descriptor;
            descriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildEditForm);
            baseDescriptor.AllowNew = false;
            baseDescriptor.AllowEdit = true;
            baseDescriptor.AllowRemove = false;
            descriptor.FormEditMode = (TableEditMode)2;
            descriptor.TopLevelGroupOptions.CaptionText = "";
            descriptor.TopLevelGroupOptions.ShowCaption = false;
            BuildColumns(descriptor.Columns);
            BuildVisibleColumns(descriptor.VisibleColumns);
            EditFormSettings editFormSettings = new EditFormSettings();
            // The same edit mode value is set on both the descriptor and its EditFormSettings.
            editFormSettings.FormEditMode = (TableEditMode)2;
            descriptor.EditFormSettings = editFormSettings;
            baseDescriptor.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }

        /// <summary>
        /// Defines seven bound columns. Only the four listed in BuildVisibleColumns are displayed;
        /// the rest stay in the descriptor without being shown.
        /// </summary>
        private void BuildColumns(GridColumnDescriptorCollection columns)
        {
            columns.Add(new GridColumnDescriptor { Name = "JobId", MappingName = "JobId", HeaderText = "Job Id" });
            columns.Add(new GridColumnDescriptor { Name = "TfmHash", MappingName = "TfmHash", HeaderText = "Transform Hash" });
            columns.Add(new GridColumnDescriptor { MappingName = "TfmId", HeaderText = "Transform Id" });
            columns.Add(new GridColumnDescriptor { Name = "Type", MappingName = "Type", HeaderText = "Type" });
            columns.Add(new GridColumnDescriptor { MappingName = "MonitorTypeName", HeaderText = "Controller Type" });
            columns.Add(new GridColumnDescriptor { Name = "Enabled", MappingName = "Enabled", HeaderText = "Enabled" });
            columns.Add(new GridColumnDescriptor { Name = "LastStatus", MappingName = "LastStatus", HeaderText = "Last Status" });
        }

        /// <summary>
        /// Shows JobId, TfmId, MonitorTypeName and Enabled, in that order.
        /// </summary>
        private void BuildVisibleColumns(GridVisibleColumnDescriptorCollection visibleColumns)
        {
            visibleColumns.Add(new GridVisibleColumnDescriptor { Name = "JobId" });
            visibleColumns.Add(new GridVisibleColumnDescriptor { Name = "TfmId" });
            visibleColumns.Add(new GridVisibleColumnDescriptor { Name = "MonitorTypeName" });
            visibleColumns.Add(new GridVisibleColumnDescriptor { Name = "Enabled" });
        }

        /// <summary>
        /// Adds one navigator bar with six items, each chosen by a numeric ButtonBarItemType.
        /// Clicks on these items raise BarButtonItemClicked, which BuildMonitorsGrid wires to
        /// MonitorsGrid_BarButtonItemClicked.
        /// </summary>
        private void BuildButtonBars(ButtonBarCollection buttonBars)
        {
            NavigatorBar navigatorBar = new NavigatorBar();
            ButtonBar buttonBar = navigatorBar;
            Bar bar = navigatorBar;
            buttonBar.ButtonBackColor = SystemColors.Control;

            // Both collections are handled as ArrayLists, so items are stored in the order they
            // are added.
            ArrayList items = bar.BarItems;
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)1 });
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)5 });
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)10 });
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)12 });
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)14 });
            items.Add(new ButtonBarItem { ButtonBarItemType = (ButtonBarItemType)15 });

            ArrayList bars = buttonBars;
            bars.Add(navigatorBar);
        }

        /// <summary>
        /// Lays out a four-row table with Job ID, Transform Id, Type and Enabled, followed by the
        /// exception panel. Each input control fills itself at DataBinding time from the
        /// GridFormEditCell it sits in.
        /// </summary>
        private void BuildEditForm(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                        "));
            parser.AddParsedSubObject(CreateLiteral("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\" />\r\n                                    <th scope=\"row\" class=\"values\" />\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Job ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateReadOnlyTextBox("JobIdTB", JobIdTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Transform Id:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(CreateReadOnlyTextBox("TfmIdTB", TfmIdTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Type:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            // The Type row shows MonitorTypeName, not the Type column.
            parser.AddParsedSubObject(CreateReadOnlyTextBox("TypeNameTB", TypeNameTB_DataBinding));
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Enabled:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            parser.AddParsedSubObject(BuildEnabledCheckBox());
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));
            parser.AddParsedSubObject(BuildExceptionPanel());
            parser.AddParsedSubObject(CreateLiteral("\r\n                        </div>\r\n                        "));
            parser.AddParsedSubObject(CreateLiteral("\r\n                    "));
        }

        /// <summary>
        /// Disabled inputs cannot be edited and, under HTML rules, are not submitted with the form,
        /// so these boxes only display values. MaxLength limits typed input only and does not cut
        /// off longer bound text.
        /// </summary>
        private TextBox CreateReadOnlyTextBox(string id, EventHandler dataBinding)
        {
            TextBox textBox = new TextBox();
            textBox.TemplateControl = this;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = id;
            textBox.Enabled = false;
            textBox.CssClass = "textfield small";
            textBox.MaxLength = 40;
            textBox.DataBinding += dataBinding;
            return textBox;
        }

        private CheckBox BuildEnabledCheckBox()
        {
            // The check box is left enabled, which makes Enabled the only field in the form that
            // can be changed.
            CheckBox checkBox = new CheckBox();
            checkBox.TemplateControl = this;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "EnabledChkBox";
            checkBox.DataBinding += EnabledChkBox_DataBinding;
            return checkBox;
        }

        /// <summary>
        /// Nested inside GridPanel's template. UpdateMode Always makes it refresh on every async
        /// postback, so a label text set during any partial update is shown.
        /// </summary>
        private UpdatePanel BuildExceptionPanel()
        {
            UpdatePanel panel = new UpdatePanel();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildExceptionPanelContent);
            panel.ID = "ExceptionPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }

        private void BuildExceptionPanelContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateLiteral("\r\n                                    "));

            Label label = new Label();
            ExceptionLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(Page);
            label.ID = "ExceptionLabel";
            // The label starts empty each time the template is instantiated.
            label.Text = "";
            parser.AddParsedSubObject(label);

            parser.AddParsedSubObject(CreateLiteral("\r\n                                "));
        }

        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler()
        {
            // Created with new rather than loaded from markup. InitializeAsUserControl therefore
            // has to run so the child user control builds its own content for this page.
            setup_exceptiondisplayhandler_ascx handler = new setup_exceptiondisplayhandler_ascx();
            ExceptionDisplayHandler = handler;
            handler.InitializeAsUserControl(Page);
            handler.ID = "ExceptionDisplayHandler";
            return handler;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException if the control's BindingContainer is not a
        /// GridFormEditCell, for example when the control is used outside the edit form template.
        /// </summary>
        private static GridFormEditCell GetEditCell(Control control)
        {
            object bindingContainer = control.BindingContainer;
            return (GridFormEditCell)bindingContainer;
        }

        private void BindFieldText(object sender, string fieldName)
        {
            TextBox textBox = (TextBox)sender;
            GridFormEditCell cell = GetEditCell(textBox);
            // Convert.ToString returns an empty string for null or DBNull, so an empty field shows
            // an empty box. The current culture shapes the text: a value of 1.5 shows as "1.5" in
            // en-US but "1,5" in de-DE.
            textBox.Text = Convert.ToString(GetFieldValue(fieldName, cell), CultureInfo.CurrentCulture);
        }

        public void JobIdTB_DataBinding(object sender, EventArgs e)
        {
            BindFieldText(sender, "JobId");
        }

        public void TfmIdTB_DataBinding(object sender, EventArgs e)
        {
            BindFieldText(sender, "TfmId");
        }

        public void TypeNameTB_DataBinding(object sender, EventArgs e)
        {
            BindFieldText(sender, "MonitorTypeName");
        }

        public void EnabledChkBox_DataBinding(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            GridFormEditCell cell = GetEditCell(checkBox);
            // The && short-circuits: if the cell's current record is not a GridRecord,
            // GetFieldValue is never called and the box is unchecked. Convert.ToBoolean maps null
            // to false and parses "True"/"False" strings, but it throws on DBNull or on a string
            // such as "yes".
            checkBox.Checked = cell.CurrentRecord is GridRecord && Convert.ToBoolean(GetFieldValue("Enabled", cell));
        }
    }
}

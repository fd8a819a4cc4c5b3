/*
 * Builds the control tree for a workflow setup user control and renders it with inline client
 * script. The constructor loads a shared string resource once, and FrameworkInitialize hands it to
 * the control and then builds the tree. The tree holds two conditional UpdatePanels: one with the
 * workflow settings form, and one with a transaction id drop-down above a grouping grid whose
 * inline edit form hosts a dynamic field setup control. Each builder stores its control in the
 * matching base class field, and DataBinding handlers fill values from base class properties when
 * DataBind runs. RenderLayout writes the jQuery script using the stored controls' client IDs and
 * then renders the two panels by position.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.OM;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace ASP
{
    /// <summary>
    /// Concrete user control that supplies layout and child controls for the inherited workflow
    /// setup logic; the fields and handlers it uses come from the base class.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflowsetup_ascx : Pelrobex.IManWebUI.WorkflowSetup
    {
        /// <summary>
        /// Shared across all instances, so the string resource is read only by the first instance
        /// constructed in the application domain.
        /// </summary>
        private static bool initialized;
        /// <summary>
        /// Resource block that FrameworkInitialize registers and RenderLayout reads script
        /// fragments from.
        /// </summary>
        private static object stringResource;

        /// <summary>
        /// Sets the virtual path before any tree building and loads the shared resource on first
        /// use.
        /// </summary>
        public workflowsetup_ascx()
        {
            AppRelativeVirtualPath = "~/WorkflowSetup.ascx";
            if (!initialized)
            {
                stringResource = ReadStringResource();
                initialized = true;
            }
        }

        /// <summary>
        /// Casts the context profile, so an InvalidCastException follows if the site profile is of
        /// another type.
        /// </summary>
        protected ProfileCommon Profile
        {
            get { return (ProfileCommon)Context.Profile; }
        }

        protected global_asax ApplicationInstance
        {
            get { return (global_asax)Context.ApplicationInstance; }
        }

        /// <summary>
        /// The base field is assigned first so that handlers reached through it see this instance;
        /// removing then adding the handler keeps exactly one CheckedChanged subscription.
        /// </summary>
        private CheckBox __BuildControlEnabledChkBox()
        {
            CheckBox checkBox = new CheckBox();
            EnabledChkBox = checkBox;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "EnabledChkBox";
            checkBox.AutoPostBack = true;
            checkBox.DataBinding += __DataBindingEnabledChkBox;
            checkBox.CheckedChanged -= EnabledChkBox_CheckedChanged;
            checkBox.CheckedChanged += EnabledChkBox_CheckedChanged;
            return checkBox;
        }

        /// <summary>
        /// Once WorkflowEnabled is true the box shows checked and is disabled, so enabling cannot
        /// be undone from this checkbox; while false it stays clickable.
        /// </summary>
        public void __DataBindingEnabledChkBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Checked = WorkflowEnabled;
            checkBox.Enabled = !WorkflowEnabled;
        }

        /// <summary>
        /// Unlike the Enabled box it has no AutoPostBack, so its value only reaches the server with
        /// the next postback.
        /// </summary>
        private CheckBox BuildActiveChkBox()
        {
            CheckBox checkBox = new CheckBox();
            ActiveChkBox = checkBox;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "ActiveChkBox";
            checkBox.DataBinding += __DataBindingActiveChkBox;
            return checkBox;
        }

        public void __DataBindingActiveChkBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Checked = WorkflowActive;
        }

        private TextBox BuildNameTextBox()
        {
            TextBox textBox = new TextBox();
            NameTextBox = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "NameTextBox";
            textBox.CssClass = "textfield medium";
            textBox.DataBinding += __DataBindingNameTextBox;
            return textBox;
        }

        /// <summary>
        /// A null WorkflowName gives an empty text box rather than an error.
        /// </summary>
        public void __DataBindingNameTextBox(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.Text = Convert.ToString(WorkflowName, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Items bind Key as the option value and Value as the shown text; the client script checks
        /// the value 'Exception'.
        /// </summary>
        private DropDownList BuildCaptureTypeDropDown()
        {
            DropDownList dropDown = new DropDownList();
            CaptureTypeDropDown = dropDown;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "CaptureTypeDropDown";
            dropDown.CssClass = "small";
            dropDown.DataValueField = "Key";
            dropDown.DataTextField = "Value";
            dropDown.DataBinding += __DataBindingCaptureTypeDropDown;
            return dropDown;
        }

        /// <summary>
        /// Only the source is set here; the list raises this event before it builds its items, so
        /// the items come from CaptureTypes within the same DataBind call.
        /// </summary>
        public void __DataBindingCaptureTypeDropDown(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            dropDown.DataSource = CaptureTypes;
        }

        private TextBox BuildFilterTextBox()
        {
            TextBox textBox = new TextBox();
            FilterTextBox = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "FilterTextBox";
            textBox.CssClass = "textfield medium";
            textBox.DataBinding += __DataBindingFilterTextBox;
            return textBox;
        }

        /// <summary>
        /// Like the name box, the text is refreshed from the base property on every DataBind,
        /// overwriting posted input.
        /// </summary>
        public void __DataBindingFilterTextBox(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.Text = Convert.ToString(WorkflowFilter, CultureInfo.CurrentCulture);
        }

        private DropDownList BuildWorkflowDefDropDown()
        {
            DropDownList dropDown = new DropDownList();
            WorkflowDefDropDown = dropDown;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "WorkflowDefDropDown";
            dropDown.DataValueField = "Id";
            dropDown.DataTextField = "Description";
            dropDown.CssClass = "small";
            dropDown.DataBinding += __DataBindingWorkflowDefDropDown;
            return dropDown;
        }

        /// <summary>
        /// The permission definition can be changed only while InstanceHasDocuments is false.
        /// </summary>
        public void __DataBindingWorkflowDefDropDown(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            dropDown.DataSource = WorkflowDefinitions;
            dropDown.Enabled = !InstanceHasDocuments;
        }

        /// <summary>
        /// Literal HTML and controls are added in render order, so each label literal must precede
        /// its input; the final literal closes the WorkflowSettingsDiv opened before the Active
        /// box.
        /// </summary>
        private Panel BuildWorkflowSetupPanel()
        {
            Panel panel = new Panel();
            WorkflowSetupPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "WorkflowSetupPanel";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                <p>\r\n                    <span class=\"inputname\">Enabled</span>\r\n                    "));
            parser.AddParsedSubObject(__BuildControlEnabledChkBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </p>\r\n                <div id=\"WorkflowSettingsDiv\">\r\n                    <p>\r\n                        <span class=\"inputname\">Active</span>\r\n                        "));
            parser.AddParsedSubObject(BuildActiveChkBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Workflow Name</span>\r\n                        "));
            parser.AddParsedSubObject(BuildNameTextBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Capture Type</span>\r\n                        "));
            parser.AddParsedSubObject(BuildCaptureTypeDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Capture Filter</span>\r\n                        "));
            parser.AddParsedSubObject(BuildFilterTextBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Workflow Permission Definition</span>\r\n                        "));
            parser.AddParsedSubObject(BuildWorkflowDefDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                </div>\r\n            "));
            return panel;
        }

        /// <summary>
        /// Called by the UpdatePanel when it creates its content, placing the settings panel
        /// between whitespace literals.
        /// </summary>
        private void BuildWorkflowSetupTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n            "));
            parser.AddParsedSubObject(BuildWorkflowSetupPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
        }

        /// <summary>
        /// Conditional mode means an async postback refreshes this panel only when one of its
        /// triggers fires or Update is called, not on every partial postback.
        /// </summary>
        private UpdatePanel BuildWorkflowSetupUpdatePanel()
        {
            UpdatePanel updatePanel = new UpdatePanel();
            WorkflowSetupUpdatePanel = updatePanel;
            updatePanel.ContentTemplate = new CompiledTemplateBuilder(BuildWorkflowSetupTemplate);
            updatePanel.ID = "WorkflowSetupUpdatePanel";
            updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return updatePanel;
        }

        /// <summary>
        /// AutoPostBack sends each selection change to the server at once; no DataBinding handler
        /// is attached, so its items must be filled elsewhere.
        /// </summary>
        private DropDownList __BuildControlTransactionIdentifierDropDown()
        {
            DropDownList dropDown = new DropDownList();
            TransactionIdentifierDropDown = dropDown;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "TransactionIdentifierDropDown";
            dropDown.AutoPostBack = true;
            dropDown.DataTextField = "Text";
            dropDown.DataValueField = "Value";
            dropDown.SelectedIndexChanged -= TransactionIdentifierDropDown_OnSelectedIndexChanged;
            dropDown.SelectedIndexChanged += TransactionIdentifierDropDown_OnSelectedIndexChanged;
            return dropDown;
        }

        /// <summary>
        /// Holds only the transaction id row; it is placed above the grid inside the field mapping
        /// UpdatePanel.
        /// </summary>
        private Panel BuildHeirarchicalSelectionPanel()
        {
            Panel panel = new Panel();
            HeirarchicalSelectionPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "HeirarchicalSelectionPanel";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n            <p>\r\n                <span class=\"inputname\">Current Transaction Id</span>\r\n                "));
            parser.AddParsedSubObject(__BuildControlTransactionIdentifierDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </p>\r\n        "));
            return panel;
        }

        /// <summary>
        /// InitializeAsUserControl ties the control created in code to the page so it runs its own
        /// init and skin logic; IsWorkflowField is set before it joins the tree.
        /// </summary>
        private dynamicui_dynamicuictlsetup_ascx BuildFieldSetupControl()
        {
            dynamicui_dynamicuictlsetup_ascx fieldSetupControl = new dynamicui_dynamicuictlsetup_ascx();
            fieldSetupControl.InitializeAsUserControl(Page);
            fieldSetupControl.IsWorkflowField = true;
            fieldSetupControl.DataBinding += __DataBindingFieldSetupControl;
            return fieldSetupControl;
        }

        /// <summary>
        /// The control only works inside the grid's edit form, since its binding container is cast
        /// to GridFormEditCell; anywhere else the cast throws. The field for the edited row comes
        /// from GetFieldSetup and is cast to DynamicField.
        /// </summary>
        public void __DataBindingFieldSetupControl(object sender, EventArgs e)
        {
            dynamicui_dynamicuictlsetup_ascx fieldSetupControl = (dynamicui_dynamicuictlsetup_ascx)sender;
            GridFormEditCell container = (GridFormEditCell)fieldSetupControl.BindingContainer;
            fieldSetupControl.FieldSetup = (DynamicField)GetFieldSetup(container);
        }

        private void BuildFieldSetupTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            parser.AddParsedSubObject(BuildFieldSetupControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
        }

        /// <summary>
        /// Visible columns are matched to column descriptors by name.
        /// </summary>
        private static GridVisibleColumnDescriptor BuildVisibleColumn(string name)
        {
            GridVisibleColumnDescriptor column = new GridVisibleColumnDescriptor();
            column.Name = name;
            return column;
        }

        /// <summary>
        /// Only three of the four columns are listed, so hashcode is defined for the data but never
        /// shown.
        /// </summary>
        private void BuildVisibleColumns(GridVisibleColumnDescriptorCollection columns)
        {
            columns.Add(BuildVisibleColumn("name"));
            columns.Add(BuildVisibleColumn("fmtname"));
            columns.Add(BuildVisibleColumn("wkflowtype"));
        }

        /// <summary>
        /// Name and MappingName are the same, so each column reads the data field with that name;
        /// every column gets width 80.
        /// </summary>
        private static GridColumnDescriptor BuildColumn(string name, string headerText)
        {
            GridColumnDescriptor column = new GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            column.Width = 80;
            return column;
        }

        /// <summary>
        /// The hashcode column keeps a row-identity value in the data even though it is hidden.
        /// </summary>
        private void BuildColumns(GridColumnDescriptorCollection columns)
        {
            columns.Add(BuildColumn("hashcode", "HashCode"));
            columns.Add(BuildColumn("name", "Field Name"));
            columns.Add(BuildColumn("fmtname", "Formatted Name"));
            columns.Add(BuildColumn("wkflowtype", "Control Type"));
        }

        /// <summary>
        /// Rows can only be edited, through the inline form template holding the field setup
        /// control; adding and removing are turned off.
        /// </summary>
        private void BuildTableDescriptor(GridTableDescriptor tableDescriptor)
        {
            tableDescriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildFieldSetupTemplate);
            tableDescriptor.AllowNew = false;
            tableDescriptor.AllowEdit = true;
            tableDescriptor.AllowRemove = false;
            tableDescriptor.FormEditMode = TableEditMode.InlineFormTemplate;
            BuildVisibleColumns(tableDescriptor.VisibleColumns);
            BuildColumns(tableDescriptor.Columns);
        }

        private static ButtonBarItem BuildButtonBarItem(ButtonBarItemType itemType)
        {
            ButtonBarItem item = new ButtonBarItem();
            item.ButtonBarItemType = itemType;
            return item;
        }

        /// <summary>
        /// Image-only buttons with empty text; clicks raise BarButtonItemClicked, which the grid
        /// builder wires to FieldMappingGrid_BarButtonItemClicked.
        /// </summary>
        private static ButtonBarItem BuildCustomButtonBarItem(string imageUrl, string tooltip)
        {
            ButtonBarItem item = new ButtonBarItem();
            item.ButtonBarItemType = ButtonBarItemType.Custom;
            item.Text = "";
            item.ImageUrl = imageUrl;
            item.Tooltip = tooltip;
            return item;
        }

        /// <summary>
        /// Items appear in the order added, so edit, update and cancel come before the pager and
        /// the two move buttons.
        /// </summary>
        private void BuildPagerBarItems(BarItemCollection items)
        {
            items.Add(BuildButtonBarItem(ButtonBarItemType.Edit));
            items.Add(BuildButtonBarItem(ButtonBarItemType.Update));
            items.Add(BuildButtonBarItem(ButtonBarItemType.Cancel));
            items.Add(BuildButtonBarItem(ButtonBarItemType.Pager));
            items.Add(BuildCustomButtonBarItem("../images/UpArrow.png", "Move Record Up"));
            items.Add(BuildCustomButtonBarItem("../images/DownArrow.png", "Move Record Down"));
        }

        private PagerBar BuildPagerBar()
        {
            PagerBar pagerBar = new PagerBar();
            pagerBar.ButtonBackColor = SystemColors.Control;
            BuildPagerBarItems(pagerBar.BarItems);
            return pagerBar;
        }

        private void BuildButtonBars(ButtonBarCollection buttonBars)
        {
            buttonBars.Add(BuildPagerBar());
        }

        /// <summary>
        /// With caching off and callbacks disabled, grid actions go through normal postbacks, which
        /// the enclosing UpdatePanel can turn into partial updates. Paging shows 15 rows with up to
        /// 7 page index buttons. Each handler is removed before being added, so each stays
        /// subscribed exactly once.
        /// </summary>
        private GridGroupingControl __BuildControlFieldMappingGrid()
        {
            GridGroupingControl grid = new GridGroupingControl();
            FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = BorderCollapse.Separate;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            grid.DataMember = "DefaultView";
            grid.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None;
            grid.ShowGroupDropArea = false;
            grid.EnableCallbacks = false;
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            grid.PostBackOnRowDblClick = false;
            BuildTableDescriptor(grid.TableDescriptor);
            BuildButtonBars(grid.ButtonBars);
            grid.DataBinding += __DataBindingFieldMappingGrid;
            grid.BarButtonItemClicked -= FieldMappingGrid_BarButtonItemClicked;
            grid.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            grid.DataSourceControlRowUpdating -= FieldMappingGrid_DataSourceControlRowUpdating;
            grid.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;
            grid.CurrentRecordContextChange -= FieldMappingGrid_CurrentRecordContextChange;
            grid.CurrentRecordContextChange += FieldMappingGrid_CurrentRecordContextChange;
            return grid;
        }

        /// <summary>
        /// The grid is usable only while WorkflowEnabled is true.
        /// </summary>
        public void __DataBindingFieldMappingGrid(object sender, EventArgs e)
        {
            GridGroupingControl grid = (GridGroupingControl)sender;
            grid.Enabled = WorkflowEnabled;
        }

        /// <summary>
        /// The transaction panel and grid share one UpdatePanel, so a postback from the transaction
        /// drop-down can refresh both together.
        /// </summary>
        private void BuildFieldMappingTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            parser.AddParsedSubObject(BuildHeirarchicalSelectionPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            parser.AddParsedSubObject(__BuildControlFieldMappingGrid());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
        }

        private UpdatePanel BuildFieldMappingGridUpdatePanel()
        {
            UpdatePanel updatePanel = new UpdatePanel();
            FieldMappingGridUpdatePanel = updatePanel;
            updatePanel.ContentTemplate = new CompiledTemplateBuilder(BuildFieldMappingTemplate);
            updatePanel.ID = "FieldMappingGridUpdatePanel";
            updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return updatePanel;
        }

        /// <summary>
        /// The two UpdatePanels become Controls[0] and Controls[1]. Setting the render delegate
        /// replaces default child rendering, so RenderLayout must draw them itself.
        /// </summary>
        private void BuildControlTree(workflowsetup_ascx control)
        {
            IParserAccessor parser = control;
            parser.AddParsedSubObject(BuildWorkflowSetupUpdatePanel());
            parser.AddParsedSubObject(BuildFieldMappingGridUpdatePanel());
            control.SetRenderMethodDelegate(RenderLayout);
        }

        /// <summary>
        /// Writes a script that binds a click handler to the Enabled checkbox and a change handler
        /// to the capture type list, then runs both toggles on page load. enableDisableFilterBox
        /// disables the filter box when the selected capture type value is 'Exception' and enables
        /// it for any other value. ClientID is read here, so the IDs match the final naming
        /// containers.
        /// </summary>
        private void RenderLayout(HtmlTextWriter writer, Control container)
        {
            writer.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    jQuery(document).ready(function() {\r\n        jQuery('#");
            writer.Write(EnabledChkBox.ClientID);
            writer.Write("').click(function() {\r\n            enableDisableWorkflowSettings();\r\n            return true;\r\n        });\r\n        jQuery('#");
            writer.Write(CaptureTypeDropDown.ClientID);
            writer.Write("').change(function() {\r\n            enableDisableFilterBox();\r\n        });\r\n        enableDisableWorkflowSettings();\r\n        enableDisableFilterBox();\r\n    });\r\n\r\n    function enableDisableWorkflowSettings() {\r\n        if (jQuery('#");
            writer.Write(EnabledChkBox.ClientID);
            // Writes the next script fragment from the string resource registered in
            // FrameworkInitialize; the capture type client ID written next continues that
            // fragment.
            WriteUTF8ResourceString(writer, 66594, 261, true);
            writer.Write(CaptureTypeDropDown.ClientID);
            writer.Write(" option:selected').each(function() {\r\n            if (jQuery(this).val() == 'Exception') {\r\n                jQuery('#");
            writer.Write(FilterTextBox.ClientID);
            writer.Write("').attr('disabled', 'disabled');\r\n            } else {\r\n                jQuery('#");
            writer.Write(FilterTextBox.ClientID);
            // Another resource fragment completes the script and the layout markup before the
            // first panel.
            WriteUTF8ResourceString(writer, 66855, 304, true);
            // Renders by position, so the order set in BuildControlTree must match: index 0 is the
            // settings panel and index 1 the field mapping panel.
            container.Controls[0].RenderControl(writer);
            writer.Write("\r\n</div>\r\n");
            container.Controls[1].RenderControl(writer);
            writer.Write("\r\n");
        }

        /// <summary>
        /// The resource pointer must be set before the tree is built and rendered, since
        /// RenderLayout reads fragments from it; the base call runs first so the control is ready
        /// for child building.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            SetStringResourcePointer(stringResource, 0);
            BuildControlTree(this);
        }
    }
}

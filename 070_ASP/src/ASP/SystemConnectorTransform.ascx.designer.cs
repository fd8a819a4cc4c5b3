namespace ASP {
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Controls;
    using GridGrouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;

    /// <summary>
    /// systemconnectortransform_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class systemconnectortransform_ascx : Pelrobex.IManWebUI.SystemConnectorTransform
    {
        public systemconnectortransform_ascx()
        {
            AppRelativeVirtualPath = "~/SystemConnectorTransform.ascx";
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            BuildControlTree();
        }

        #region control tree

        private void BuildControlTree()
        {
            AddChildren(this,
                BuildTransformModelSignaler(),
                CreateLiteral("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "),
                BuildTransformIdControl(),
                CreateLiteral("\r\n                    "),
                BuildDescriptionControl(),
                CreateLiteral("\r\n                    "),
                BuildTransformPriorityControl(),
                CreateLiteral("\r\n                    "),
                BuildSystemUpdatePanel(),
                CreateLiteral("\r\n                    "),
                BuildImportTypeUpdatePanel(),
                CreateLiteral("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "),
                BuildButtonUpdatePanel(),
                CreateLiteral("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            "),
                BuildTransactionUpdatePanel(),
                CreateLiteral("\r\n            "),
                BuildDestructiveChangesSaveCallBack(),
                CreateLiteral("\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "),
                BuildAuditControl(),
                CreateLiteral("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "),
                BuildAuditUpdatePanel(),
                CreateLiteral("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        "),
                BuildPreviewGridControl(),
                CreateLiteral("\r\n    </div>\r\n</div>\r\n<div>\r\n    "),
                BuildErrorReport(),
                CreateLiteral("\r\n</div>\r\n"));
        }

        #endregion control tree

        #region helpers

        private static void AddChildren(Control container, params Control[] children)
        {
            IParserAccessor parser = container;

            foreach (Control child in children)
            {
                parser.AddParsedSubObject(child);
            }
        }

        private LiteralControl CreateLiteral(string text)
        {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        /// <summary>
        /// Creates a label whose text surrounds the bound system type name.
        /// </summary>
        private DataBoundLiteralControl CreateSystemTypeLabel(string textBefore, string textAfter)
        {
            DataBoundLiteralControl label = new DataBoundLiteralControl(2, 1);
            label.TemplateControl = this;
            label.SetStaticString(0, textBefore);
            label.SetStaticString(1, textAfter);
            label.DataBinding += BindSystemTypeName;
            return label;
        }

        private void BindSystemTypeName(object sender, EventArgs e)
        {
            DataBoundLiteralControl label = (DataBoundLiteralControl)sender;
            label.SetDataBoundString(0, Convert.ToString(SystemTypeName(), CultureInfo.CurrentCulture));
        }

        private T BuildUserControl<T>(T control, string id) where T : UserControl
        {
            control.InitializeAsUserControl(Page);
            control.ID = id;
            return control;
        }

        private UpdatePanel CreateUpdatePanel(string id, BuildTemplateMethod buildContent)
        {
            UpdatePanel panel = new UpdatePanel();
            panel.TemplateControl = this;
            panel.ContentTemplate = new CompiledTemplateBuilder(buildContent);
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            panel.ID = id;
            return panel;
        }

        private static void AddRefreshTriggers(UpdatePanel panel)
        {
            AsyncPostBackTrigger previewTrigger = new AsyncPostBackTrigger();
            previewTrigger.ControlID = "RefreshPreviewButton";
            panel.Triggers.Add(previewTrigger);

            AsyncPostBackTrigger connectorTrigger = new AsyncPostBackTrigger();
            connectorTrigger.ControlID = "RefreshConnectorButton";
            panel.Triggers.Add(connectorTrigger);
        }

        private Button CreateButton(string id, string cssClass, string text)
        {
            Button button = new Button();
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            button.ID = id;
            button.CssClass = cssClass;
            button.Text = text;
            return button;
        }

        private Button CreateRefreshButton(string id)
        {
            Button button = CreateButton(id, "button refresh", "Refresh");
            button.Click += RefreshPreview_Click;
            return button;
        }

        private Button CreateApplyButton(string id)
        {
            Button button = CreateButton(id, "button save", "Apply");
            button.ValidationGroup = "AllControls";
            button.Click += SaveChangesButton_Click;
            return button;
        }

        private Button CreateCloseButton(string id)
        {
            return CreateButton(id, "button close", "Close");
        }

        private DropDownList CreateDropDownList(string id, string textField, string valueField)
        {
            DropDownList dropDown = new DropDownList();
            dropDown.TemplateControl = this;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = id;
            dropDown.DataTextField = textField;
            dropDown.DataValueField = valueField;
            return dropDown;
        }

        private savecallback_savecallbackcontrol_ascx CreateConfirmationCallBack(string id, string title, string text)
        {
            savecallback_savecallbackcontrol_ascx callBack = BuildUserControl(new savecallback_savecallbackcontrol_ascx(), id);
            callBack.ConfirmationTitle = title;
            callBack.ConfirmationText = text;
            callBack.IsSaveDialog = true;
            return callBack;
        }

        #endregion helpers

        #region header controls

        private TranformModelSignalerCtl BuildTransformModelSignaler()
        {
            TranformModelSignalerCtl signaler = new TranformModelSignalerCtl();
            TranformModelSignaler = signaler;
            signaler.ApplyStyleSheetSkin(Page);
            signaler.ID = "TranformModelSignaler";
            signaler.DataBinding += BindTransformModelSignaler;
            return signaler;
        }

        private void BindTransformModelSignaler(object sender, EventArgs e)
        {
            TranformModelSignalerCtl signaler = (TranformModelSignalerCtl)sender;
            signaler.TransformHash = Convert.ToString(GetTransformDef().HashCode, CultureInfo.CurrentCulture);
            signaler.UpdatePanelUniqueId = Convert.ToString(TransactionUpdatePanel.UniqueID, CultureInfo.CurrentCulture);
            signaler.FieldMappingGridUniqueId = Convert.ToString(FieldMappingGrid.UniqueID, CultureInfo.CurrentCulture);
        }

        private transformidcontrol_ascx BuildTransformIdControl()
        {
            transformidcontrol_ascx control = BuildUserControl(new transformidcontrol_ascx(), "TransformIdControl");
            TransformIdControl = control;
            control.DataBinding += BindTransformIdControl;
            return control;
        }

        private void BindTransformIdControl(object sender, EventArgs e)
        {
            ((transformidcontrol_ascx)sender).TransformDefinition = GetTransformDef();
        }

        private descriptioncontrol_ascx BuildDescriptionControl()
        {
            descriptioncontrol_ascx control = BuildUserControl(new descriptioncontrol_ascx(), "DescriptionControl");
            DescriptionControl = control;
            control.DataBinding += BindDescriptionControl;
            return control;
        }

        private void BindDescriptionControl(object sender, EventArgs e)
        {
            ((descriptioncontrol_ascx)sender).TransformDefinition = GetTransformDef();
        }

        private transformpriority_ascx BuildTransformPriorityControl()
        {
            transformpriority_ascx control = BuildUserControl(new transformpriority_ascx(), "TransformPriorityControl");
            TransformPriorityControl = control;
            control.DataBinding += BindTransformPriorityControl;
            return control;
        }

        private void BindTransformPriorityControl(object sender, EventArgs e)
        {
            ((transformpriority_ascx)sender).TransformDefinition = GetTransformDef();
        }

        #endregion header controls

        #region system and import type

        private UpdatePanel BuildSystemUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("SystemUpdatePanel", BuildSystemPanelContent);
            SystemUpdatePanel = panel;
            return panel;
        }

        private void BuildSystemPanelContent(Control container)
        {
            AddChildren(container,
                CreateSystemTypeLabel(
                    "\r\n                            <p>\r\n                                <span class=\"inputname\">Select\r\n                                ",
                    "\r\n                                System</span>\r\n                                "),
                BuildErpSystemDropDown(),
                CreateLiteral("\r\n                                "),
                BuildRefreshConnectorButton(),
                CreateLiteral("\r\n                            </p>\r\n                        "));
        }

        private DropDownList BuildErpSystemDropDown()
        {
            DropDownList dropDown = CreateDropDownList("ERPSystemDD", "Value", "Key");
            ERPSystemDD = dropDown;
            dropDown.AutoPostBack = true;
            dropDown.AppendDataBoundItems = false;
            dropDown.Items.Add(new ListItem("", ""));
            dropDown.SelectedIndexChanged += ERPSystemDD_SelectedIndexChanged;
            return dropDown;
        }

        private Button BuildRefreshConnectorButton()
        {
            Button button = CreateButton("RefreshConnectorButton", "button refresh refresh-connector-inline", "");
            RefreshConnectorButton = button;
            button.CausesValidation = false;
            button.ToolTip = "Refresh MetaData";
            button.Click += RefreshConnectorButton_Click;
            return button;
        }

        private UpdatePanel BuildImportTypeUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("ImportTypeUpdatePanel", BuildImportTypePanelContent);
            ImportTypeUpdatePanel = panel;
            AddRefreshTriggers(panel);
            return panel;
        }

        private void BuildImportTypePanelContent(Control container)
        {
            AddChildren(container,
                CreateSystemTypeLabel(
                    "\r\n                            <p>\r\n                                <span class=\"inputname\">\r\n                                    ",
                    "\r\n                                Import Type</span>\r\n                                "),
                BuildImportTypeDropDown(),
                CreateLiteral("\r\n                            </p>\r\n                            <p>\r\n                                <span class=\"inputname\">Update Operation</span>\r\n                                "),
                BuildUpdateOpDropDown(),
                CreateLiteral("\r\n                            </p>\r\n                            "),
                BuildImportTypeSaveCallBack(),
                CreateLiteral("\r\n                        "));
        }

        private DropDownList BuildImportTypeDropDown()
        {
            DropDownList dropDown = CreateDropDownList("ImportTypeDD", "Name", "Id");
            ImportTypeDD = dropDown;
            dropDown.AppendDataBoundItems = false;
            dropDown.AutoPostBack = true;
            dropDown.Items.Add(new ListItem("", ""));
            dropDown.SelectedIndexChanged += ImportTypeDD_SelectedIndexChanged;
            return dropDown;
        }

        private DropDownList BuildUpdateOpDropDown()
        {
            DropDownList dropDown = CreateDropDownList("UpdateOpDropDown", "Text", "Value");
            UpdateOpDropDown = dropDown;
            return dropDown;
        }

        private savecallback_savecallbackcontrol_ascx BuildImportTypeSaveCallBack()
        {
            savecallback_savecallbackcontrol_ascx callBack = CreateConfirmationCallBack(
                "ImportTypeSaveCallBack",
                "Confirmation",
                "Changing the import type will invalidate the Transform Setup. Do you wish to continue?");
            ImportTypeSaveCallBack = callBack;
            callBack.DataBinding += BindImportTypeSaveCallBack;
            callBack.Save += ImportTypeSaveCallBack_Save;
            callBack.Cancel += ImportTypeSaveCallBack_Cancel;
            return callBack;
        }

        private void BindImportTypeSaveCallBack(object sender, EventArgs e)
        {
            ((savecallback_savecallbackcontrol_ascx)sender).Control = ImportTypeDD;
        }

        private UpdatePanel BuildButtonUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("ButtonUpdatePanel", BuildButtonPanelContent);
            ButtonUpdatePanel = panel;
            return panel;
        }

        private void BuildButtonPanelContent(Control container)
        {
            Button refreshButton = CreateRefreshButton("RefreshPreviewButton");
            RefreshPreviewButton = refreshButton;
            Button saveButton = CreateApplyButton("SaveChangesButton");
            SaveChangesButton = saveButton;
            Button closeButton = CreateCloseButton("CloseButton");
            CloseButton = closeButton;

            AddChildren(container,
                CreateLiteral("\r\n                            <div class=\"leftbuttongrp\">\r\n                                "),
                refreshButton,
                CreateLiteral("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                "),
                saveButton,
                CreateLiteral("\r\n\r\n                                "),
                closeButton,
                CreateLiteral("\r\n                            </div>\r\n                        "));
        }

        #endregion system and import type

        #region field mapping

        private UpdatePanel BuildTransactionUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("TransactionUpdatePanel", BuildTransactionPanelContent);
            TransactionUpdatePanel = panel;
            AddRefreshTriggers(panel);
            return panel;
        }

        private void BuildTransactionPanelContent(Control container)
        {
            AddChildren(container,
                CreateLiteral("\r\n                    <div class=\"contentOuter\">\r\n                        <div class=\"inputarea\">\r\n                            <div class=\"mapping-display-grid\">\r\n                                <div class=\"mapping-display-column-left\">\r\n\r\n                                    "),
                BuildTransactionControlsPanel(),
                CreateLiteral("\r\n                                </div>\r\n                                <div class=\"mapping-display-column-right\">\r\n                                    "),
                BuildMappingVisualisation(),
                CreateLiteral("\r\n                                </div>\r\n                            </div>\r\n                            <br />\r\n                            "),
                BuildViewIdSaveCallBack(),
                CreateLiteral("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                "),
                BuildFieldMappingGrid(),
                CreateLiteral("\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"groupbottombtn\">\r\n                            "),
                BuildFldMapButtonUpdatePanel(),
                CreateLiteral("\r\n                        </div>\r\n                    </div>\r\n                "));
        }

        private Panel BuildTransactionControlsPanel()
        {
            Panel panel = new Panel();
            TransactionControlsPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "TransactionControlsPanel";

            AddChildren(panel,
                CreateLiteral("\r\n                                        <p>\r\n                                            <span class=\"inputname\">Transaction Id</span>\r\n                                            "),
                BuildTransactionIdentifierDropDown(),
                CreateSystemTypeLabel(
                    "\r\n                                        </p>\r\n                                        <p>\r\n                                            <span class=\"inputname\">\r\n                                                ",
                    "\r\n                                    Transaction Type</span>\r\n                                            "),
                BuildViewIdDropDown(),
                CreateLiteral("\r\n                                        </p>\r\n                                    "));

            return panel;
        }

        private DropDownList BuildTransactionIdentifierDropDown()
        {
            DropDownList dropDown = CreateDropDownList("TransactionIdentifierDropDown", "text", "value");
            TransactionIdentifierDropDown = dropDown;
            dropDown.AutoPostBack = true;
            dropDown.SelectedIndexChanged += TransactionIdentifierDropDown_OnSelectedIndexChanged;
            return dropDown;
        }

        private DropDownList BuildViewIdDropDown()
        {
            DropDownList dropDown = CreateDropDownList("ViewIdDD", "text", "value");
            ViewIdDD = dropDown;
            dropDown.AutoPostBack = true;
            dropDown.SelectedIndexChanged += ViewIdDD_SelectedIndexChanged;
            return dropDown;
        }

        private Panel BuildMappingVisualisation()
        {
            Panel panel = new Panel();
            MappingVisualisation = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "MappingVisualisation";
            panel.SetRenderMethodDelegate(RenderMappingVisualisation);
            return panel;
        }

        private void RenderMappingVisualisation(HtmlTextWriter writer, Control container)
        {
            writer.Write("\r\n                                        <p>\r\n                                            ");
            writer.Write(GetMappingVisualisation());
            writer.Write("\r\n                                        </p>\r\n                                    ");
        }

        private savecallback_savecallbackcontrol_ascx BuildViewIdSaveCallBack()
        {
            savecallback_savecallbackcontrol_ascx callBack = CreateConfirmationCallBack(
                "ViewIdSaveCallBack",
                "Confirmation",
                "This view is already mapped to an record. Changing this will invalidate the existing mapping. Do you wish to continue?");
            ViewIdSaveCallBack = callBack;
            callBack.DataBinding += BindViewIdSaveCallBack;
            callBack.Save += ViewIdSaveCallBack_Save;
            callBack.Cancel += ViewIdSaveCallBack_Cancel;
            return callBack;
        }

        private void BindViewIdSaveCallBack(object sender, EventArgs e)
        {
            ((savecallback_savecallbackcontrol_ascx)sender).Control = ViewIdDD;
        }

        private GridGrouping.GridGroupingControl BuildFieldMappingGrid()
        {
            GridGrouping.GridGroupingControl grid = new GridGrouping.GridGroupingControl();
            FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = (GridGrouping.BorderCollapse)1;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            grid.DataMember = "DefaultView";
            grid.DataSourceCachingMode = (GridGrouping.Common.DataSourceCachingMode)0;
            grid.ShowGroupDropArea = false;
            grid.EnableCallbacks = false;
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            grid.PostBackOnRowDblClick = false;

            BuildFieldMappingTable(grid.TableDescriptor);
            grid.ButtonBars.Add(BuildPagerBar());

            grid.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            grid.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;
            grid.ExceptionRaised += FieldMappingGrid_ExceptionRaised;

            return grid;
        }

        private void BuildFieldMappingTable(GridGrouping.GridTableDescriptor table)
        {
            table.AllowNew = false;
            table.AllowEdit = false;
            table.AllowRemove = false;

            foreach (string columnName in new string[] { "impname", "type", "logkey", "maptofielddesc", "duplicatemap" })
            {
                GridGrouping.GridVisibleColumnDescriptor visibleColumn = new GridGrouping.GridVisibleColumnDescriptor();
                visibleColumn.Name = columnName;
                table.VisibleColumns.Add(visibleColumn);
            }

            table.Columns.Add(CreateColumn("hashcode", "HashCode", 80));
            table.Columns.Add(CreateColumn("impname", "Field Name", 100));
            table.Columns.Add(CreateColumn("import", "Import", 80));
            table.Columns.Add(CreateColumn("type", "Type", 80));
            table.Columns.Add(CreateColumn("maptofieldid"));
            table.Columns.Add(BuildLogKeyColumn());
            table.Columns.Add(BuildMapToFieldColumn());
        }

        private static GridGrouping.GridColumnDescriptor CreateColumn(string name)
        {
            GridGrouping.GridColumnDescriptor column = new GridGrouping.GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            return column;
        }

        private static GridGrouping.GridColumnDescriptor CreateColumn(string name, string headerText, int width)
        {
            GridGrouping.GridColumnDescriptor column = CreateColumn(name);
            column.HeaderText = headerText;
            column.Width = width;
            return column;
        }

        private GridGrouping.GridColumnDescriptor BuildLogKeyColumn()
        {
            GridGrouping.GridColumnDescriptor column = CreateColumn("logkey", "Log Key", 50);
            column.ItemTemplate = new CompiledTemplateBuilder(BuildLogKeyTemplate);
            column.Appearance.AnyCell.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            return column;
        }

        private void BuildLogKeyTemplate(Control container)
        {
            LiteralControl leading = CreateLiteral("\r\n                                                    ");

            NumericTextbox logKey = new NumericTextbox();
            logKey.TemplateControl = this;
            logKey.ID = "LogKeyNumTB";
            logKey.CssClass = "textfield tiny";
            logKey.Decimals = 0;
            logKey.Minimum = 0m;
            logKey.Maximum = 99m;
            logKey.DataBinding += BindLogKey;

            AddChildren(container,
                leading,
                logKey,
                CreateLiteral("\r\n                                                "));
        }

        private void BindLogKey(object sender, EventArgs e)
        {
            NumericTextbox logKey = (NumericTextbox)sender;
            GridGrouping.GridCellTemplated cell = (GridGrouping.GridCellTemplated)logKey.BindingContainer;
            logKey.Value = (decimal)GetNumericFieldValue(cell);
        }

        private GridGrouping.GridColumnDescriptor BuildMapToFieldColumn()
        {
            GridGrouping.GridColumnDescriptor column = CreateColumn("maptofielddesc");
            column.ItemTemplate = new CompiledTemplateBuilder(BuildMapToFieldTemplate);
            column.Width = 100;
            return column;
        }

        private void BuildMapToFieldTemplate(Control container)
        {
            LiteralControl leading = CreateLiteral("\r\n                                                    ");

            DropDownList fieldName = CreateDropDownList("NameDD", "text", "value");
            fieldName.AppendDataBoundItems = true;
            ListItem emptyItem = new ListItem("", "");
            emptyItem.Selected = true;
            fieldName.Items.Add(emptyItem);
            fieldName.DataBinding += BindFieldName;

            AddChildren(container,
                leading,
                fieldName,
                CreateLiteral("\r\n                                                "));
        }

        private void BindFieldName(object sender, EventArgs e)
        {
            DropDownList fieldName = (DropDownList)sender;
            GridGrouping.GridCellTemplated cell = (GridGrouping.GridCellTemplated)fieldName.BindingContainer;
            fieldName.DataSource = GetFieldNameList();
            fieldName.SelectedIndex = GetFieldNameDropDownValue(cell);
        }

        private static GridGrouping.PagerBar BuildPagerBar()
        {
            GridGrouping.PagerBar pagerBar = new GridGrouping.PagerBar();
            pagerBar.ButtonBackColor = SystemColors.Control;

            GridGrouping.ButtonBarItem startEdit = new GridGrouping.ButtonBarItem();
            startEdit.Tooltip = "Start Edit";
            pagerBar.BarItems.Add(startEdit);

            pagerBar.BarItems.Add(CreateHiddenBarItem("Save Changes"));
            pagerBar.BarItems.Add(CreateHiddenBarItem("Cancel Changes"));
            pagerBar.BarItems.Add(CreateBarItem((GridGrouping.ButtonBarItemType)10, false));
            pagerBar.BarItems.Add(CreateBarItem((GridGrouping.ButtonBarItemType)14, false));
            pagerBar.BarItems.Add(CreateBarItem((GridGrouping.ButtonBarItemType)15, false));
            pagerBar.BarItems.Add(CreateBarItem((GridGrouping.ButtonBarItemType)7, true));

            return pagerBar;
        }

        private static GridGrouping.ButtonBarItem CreateHiddenBarItem(string tooltip)
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.Tooltip = tooltip;
            item.Visible = false;
            return item;
        }

        private static GridGrouping.ButtonBarItem CreateBarItem(GridGrouping.ButtonBarItemType itemType, bool visible)
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.ButtonBarItemType = itemType;
            item.Visible = visible;
            return item;
        }

        private UpdatePanel BuildFldMapButtonUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("FldMapButtonUpdatePanel", BuildFldMapButtonPanelContent);
            FldMapButtonUpdatePanel = panel;
            return panel;
        }

        private void BuildFldMapButtonPanelContent(Control container)
        {
            LiteralControl leading = CreateLiteral("\r\n                                    <div class=\"leftbuttongrp\">\r\n                                        ");
            Button refreshButton = CreateRefreshButton("FldMapRefreshBtn");
            FldMapRefreshBtn = refreshButton;
            LiteralControl middle = CreateLiteral("\r\n                                    </div>\r\n                                    <div class=\"middlerightgrp\">\r\n                                        ");
            Button saveButton = CreateApplyButton("FldMapSaveBtn");
            FldMapSaveBtn = saveButton;
            LiteralControl spacer = CreateLiteral("\r\n\r\n                                        ");
            Button closeButton = CreateCloseButton("FldMapCloseBtn");
            FldMapCloseBtn = closeButton;

            AddChildren(container,
                leading,
                refreshButton,
                middle,
                saveButton,
                spacer,
                closeButton,
                CreateLiteral("\r\n                                    </div>\r\n                                "));
        }

        private savecallback_savecallbackcontrol_ascx BuildDestructiveChangesSaveCallBack()
        {
            savecallback_savecallbackcontrol_ascx callBack = CreateConfirmationCallBack(
                "DestructiveChangesSaveCallBack",
                "Changes Detected",
                "Are you sure you want to delete these fields?");
            DestructiveChangesSaveCallBack = callBack;
            callBack.Save += DestructiveChangesSaveCallBack_Confirm;
            callBack.Cancel += DestructiveChangesSaveCallBack_Confirm;
            return callBack;
        }

        #endregion field mapping

        #region audit and preview

        private auditcontrol_ascx BuildAuditControl()
        {
            auditcontrol_ascx control = BuildUserControl(new auditcontrol_ascx(), "AuditControl");
            AuditControl = control;
            return control;
        }

        private UpdatePanel BuildAuditUpdatePanel()
        {
            UpdatePanel panel = CreateUpdatePanel("AuditUpdatePanel", BuildAuditPanelContent);
            AuditUpdatePanel = panel;
            return panel;
        }

        private void BuildAuditPanelContent(Control container)
        {
            LiteralControl leading = CreateLiteral("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            Button refreshButton = CreateRefreshButton("AuditRefreshBtn");
            AuditRefreshBtn = refreshButton;
            LiteralControl middle = CreateLiteral("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            Button saveButton = CreateApplyButton("AuditSaveBtn");
            AuditSaveBtn = saveButton;
            LiteralControl spacer = CreateLiteral("\r\n\r\n                                ");
            Button closeButton = CreateCloseButton("AuditCloseBtn");
            AuditCloseBtn = closeButton;

            AddChildren(container,
                leading,
                refreshButton,
                middle,
                saveButton,
                spacer,
                closeButton,
                CreateLiteral("\r\n                            </div>\r\n                        "));
        }

        private previewgrid_previewgridcontrol_ascx BuildPreviewGridControl()
        {
            previewgrid_previewgridcontrol_ascx control = BuildUserControl(new previewgrid_previewgridcontrol_ascx(), "PreviewGridControl");
            PreviewGridControl = control;
            return control;
        }

        private savecallback_savecallbackcontrol_ascx BuildErrorReport()
        {
            savecallback_savecallbackcontrol_ascx callBack = BuildUserControl(new savecallback_savecallbackcontrol_ascx(), "ErrorReport");
            ErrorReport = callBack;
            callBack.ClientObjectID = "errorReport";
            return callBack;
        }

        #endregion audit and preview
    }
}

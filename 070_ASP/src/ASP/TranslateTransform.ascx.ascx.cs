/*
 * Builds, in code, the control tree of a translate transform editor and wires it to the logic of
 * the class it derives from. FrameworkInitialize calls BuildControlTree, which appends HTML
 * literals and controls in render order: the setup tab's id, description and priority controls,
 * then the field mapping tab inside TransactionUpdatePanel, then the audit tab, the preview grid
 * and the error report. The button rows and the field mapping content are template methods that
 * run only when their update panel instantiates its content, and they store the controls they
 * create in fields the class shares. When DataBind runs, the data binding handlers copy the
 * transform definition and per-row grid values into those controls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;
using GroupingCommon = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace ASP
{
    /// <summary>
    /// Layout of the translate transform editor: setup, field mapping and audit tabs
    /// followed by the preview grid and the error report.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class translatetransform_ascx : Pelrobex.IManWebUI.TranslateTransform
    {
        public translatetransform_ascx()
        {
            // Relative URLs for this control resolve against this app-relative path, so it is set
            // in the constructor, before any child is built.
            AppRelativeVirtualPath = "~/TranslateTransform.ascx";
        }

        /// <summary>
        /// Profile.
        /// </summary>
        protected DefaultProfile Profile
        {
            get
            {
                // The cast throws InvalidCastException if the current profile object is not a
                // DefaultProfile.
                return (DefaultProfile)Context.Profile;
            }
        }

        /// <summary>
        /// ApplicationInstance.
        /// </summary>
        protected global_asax ApplicationInstance
        {
            get
            {
                // The cast throws InvalidCastException if the running application instance is not
                // a global_asax.
                return (global_asax)Context.ApplicationInstance;
            }
        }

        protected override void FrameworkInitialize()
        {
            // The base call runs first. FrameworkInitialize runs before Init, so children built
            // here take part in Init, view state loading and postback events like declared
            // controls.
            base.FrameworkInitialize();
            BuildControlTree();
        }

        #region Data binding handlers

        public void __DataBindingTranformModelSignaler(object sender, EventArgs e)
        {
            TranformModelSignalerCtl target = (TranformModelSignalerCtl)sender;
            // The hash and both unique ids are read from TransactionUpdatePanel and
            // FieldMappingGrid. FieldMappingGrid is set only when the field mapping template is
            // instantiated, so DataBind must come after that or the read fails on a null field.
            target.TransformHash = Convert.ToString(GetTransformDef().HashCode, CultureInfo.CurrentCulture);
            target.UpdatePanelUniqueId = Convert.ToString(TransactionUpdatePanel.UniqueID, CultureInfo.CurrentCulture);
            target.FieldMappingGridUniqueId = Convert.ToString(FieldMappingGrid.UniqueID, CultureInfo.CurrentCulture);
        }

        public void __DataBindingTransformIdControl(object sender, EventArgs e)
        {
            transformidcontrol_ascx target = (transformidcontrol_ascx)sender;
            // All three setup controls receive the definition returned by GetTransformDef when
            // each of them is data bound.
            target.TransformDefinition = GetTransformDef();
        }

        public void __DataBindingDescriptionControl(object sender, EventArgs e)
        {
            descriptioncontrol_ascx target = (descriptioncontrol_ascx)sender;
            target.TransformDefinition = GetTransformDef();
        }

        public void __DataBindingTransformPriorityControl(object sender, EventArgs e)
        {
            transformpriority_ascx target = (transformpriority_ascx)sender;
            target.TransformDefinition = GetTransformDef();
        }

        public void __DataBindingFieldNameTextBox(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // The text box lives in the grid's item template, so its binding container is the
            // templated cell of the row being bound. That cell is what GetFieldText reads, giving
            // each row its own text.
            Grouping.GridCellTemplated cell = (Grouping.GridCellTemplated)textBox.BindingContainer;
            textBox.Text = Convert.ToString(GetFieldText(cell), CultureInfo.CurrentCulture);
        }

        public void __DataBindingFieldTypeDropDown(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            Grouping.GridCellTemplated cell = (Grouping.GridCellTemplated)dropDown.BindingContainer;
            // This runs in the list's own DataBinding event, which fires before the list reads
            // DataSource. The list assigned here is therefore the one bound for every row. The
            // selected index comes from the same cell's row.
            dropDown.DataSource = GetFieldTypeList();
            dropDown.SelectedIndex = GetTypeDropDownValue(cell);
        }

        #endregion

        #region Control tree

        private void BuildControlTree()
        {
            // AddParsedSubObject appends children in call order, so the sequence below is the
            // rendered order. Moving a call moves its HTML relative to the literals around it.
            IParserAccessor parser = this;

            TranformModelSignaler = CreateControl<TranformModelSignalerCtl>();
            // The page's stylesheet theme skin is applied before ID and other properties are set,
            // so the explicit settings that follow override the skin.
            TranformModelSignaler.ApplyStyleSheetSkin(Page);
            TranformModelSignaler.ID = "TranformModelSignaler";
            TranformModelSignaler.DataBinding += __DataBindingTranformModelSignaler;
            parser.AddParsedSubObject(TranformModelSignaler);

            // All three tab bodies start hidden with display:none, and the markup below is the
            // only place they are shown or hidden.
            AddLiteral(parser, "\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");

            TransformIdControl = CreateUserControl<transformidcontrol_ascx>("TransformIdControl");
            TransformIdControl.DataBinding += __DataBindingTransformIdControl;
            parser.AddParsedSubObject(TransformIdControl);

            AddLiteral(parser, "\r\n                    ");

            DescriptionControl = CreateUserControl<descriptioncontrol_ascx>("DescriptionControl");
            DescriptionControl.DataBinding += __DataBindingDescriptionControl;
            parser.AddParsedSubObject(DescriptionControl);

            AddLiteral(parser, "\r\n                    ");

            TransformPriorityControl = CreateUserControl<transformpriority_ascx>("TransformPriorityControl");
            TransformPriorityControl.DataBinding += __DataBindingTransformPriorityControl;
            parser.AddParsedSubObject(TransformPriorityControl);

            AddLiteral(parser, "\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");

            // The setup buttons are built lazily by BuildSetupButtons when this panel instantiates
            // its template, so Button1, SaveChangesButton and CloseButton stay null until then.
            ButtonUpdatePanel = CreateUpdatePanel("ButtonUpdatePanel", BuildSetupButtons);
            parser.AddParsedSubObject(ButtonUpdatePanel);

            AddLiteral(parser, "\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            ");

            // The transaction id controls, FieldMappingGrid and the field mapping buttons are
            // created only inside this panel's template. Code that touches those fields depends on
            // that instantiation having happened.
            TransactionUpdatePanel = CreateUpdatePanel("TransactionUpdatePanel", BuildFieldMappingTab);
            parser.AddParsedSubObject(TransactionUpdatePanel);

            AddLiteral(parser, "\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");

            AuditControl = CreateUserControl<auditcontrol_ascx>("AuditControl");
            // Unlike the setup controls, the audit control gets no data binding handler here, so
            // it is not given the transform definition by this class.
            parser.AddParsedSubObject(AuditControl);

            AddLiteral(parser, "\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");

            AuditUpdatePanel = CreateUpdatePanel("AuditUpdatePanel", BuildAuditButtons);
            parser.AddParsedSubObject(AuditUpdatePanel);

            AddLiteral(parser, "\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");

            PreviewGridControl = CreateUserControl<previewgrid_previewgridcontrol_ascx>("PreviewGridControl");
            parser.AddParsedSubObject(PreviewGridControl);

            AddLiteral(parser, "\r\n    </div>\r\n</div>\r\n<div>\r\n    ");

            ErrorReport = CreateUserControl<savecallback_savecallbackcontrol_ascx>("ErrorReport");
            // The error report is exposed to client script under this fixed object id, so renaming
            // it changes what scripts must look up.
            ErrorReport.ClientObjectID = "errorReport";
            parser.AddParsedSubObject(ErrorReport);

            AddLiteral(parser, "\r\n</div>\r\n");
        }

        /// <summary>
        /// Buttons at the bottom of the setup tab.
        /// </summary>
        private void BuildSetupButtons(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            // Refresh and Apply buttons on every tab come from the same helpers. Button1,
            // FldMapRefreshBtn and AuditRefreshBtn all raise RefreshPreview_Click, and the three
            // Apply buttons all raise SaveChangesButton_Click.
            Button1 = CreateRefreshButton("Button1");
            parser.AddParsedSubObject(Button1);
            AddLiteral(parser, "\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            SaveChangesButton = CreateApplyButton("SaveChangesButton");
            parser.AddParsedSubObject(SaveChangesButton);
            AddLiteral(parser, "\r\n\r\n                                ");
            // Close buttons get only a CSS class and text here, with no server Click handler
            // attached.
            CloseButton = CreateButton("CloseButton", "button close", "Close");
            parser.AddParsedSubObject(CloseButton);
            AddLiteral(parser, "\r\n                            </div>\r\n                        ");
        }

        /// <summary>
        /// Content of the field mapping tab: the transaction id selection, the mapping grid and its buttons.
        /// </summary>
        private void BuildFieldMappingTab(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                    <div class=\"contentOuter\">\r\n                        <div class=\"inputarea\">\r\n                            ");
            parser.AddParsedSubObject(BuildTransactionControlsPanel());
            AddLiteral(parser, "\r\n                            <div class=\"fieldMappingGrid\">\r\n                                ");
            parser.AddParsedSubObject(BuildFieldMappingGrid());
            AddLiteral(parser, "\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"groupbottombtn\">\r\n                            ");

            // This panel is nested inside TransactionUpdatePanel. When the outer panel refreshes,
            // this nested content is re-rendered with it, even though its own mode is Conditional.
            FldMapButtonUpdatePanel = CreateUpdatePanel("FldMapButtonUpdatePanel", BuildFieldMappingButtons);
            // Because the panel is created inside another panel's template, TemplateControl is set
            // explicitly so it resolves against this user control.
            FldMapButtonUpdatePanel.TemplateControl = this;
            parser.AddParsedSubObject(FldMapButtonUpdatePanel);

            AddLiteral(parser, "\r\n                        </div>\r\n                    </div>\r\n                ");
        }

        private Panel BuildTransactionControlsPanel()
        {
            TransactionControlsPanel = CreateControl<Panel>();
            // The panel is built inside a template, so it is explicitly bound to this user control
            // as its template control.
            TransactionControlsPanel.TemplateControl = this;
            TransactionControlsPanel.ApplyStyleSheetSkin(Page);
            TransactionControlsPanel.ID = "TransactionControlsPanel";

            IParserAccessor parser = TransactionControlsPanel;
            AddLiteral(parser, "\r\n                                ");

            HeirarchicalSelectionPanel = CreateControl<Panel>();
            HeirarchicalSelectionPanel.ApplyStyleSheetSkin(Page);
            HeirarchicalSelectionPanel.ID = "HeirarchicalSelectionPanel";

            IParserAccessor selectionParser = HeirarchicalSelectionPanel;
            AddLiteral(selectionParser, "\r\n                                    <p>\r\n                                        <span class=\"inputname\">Current Transaction Id</span>\r\n                                        ");

            TransactionIdentifierDropDown = CreateControl<DropDownList>();
            TransactionIdentifierDropDown.ApplyStyleSheetSkin(Page);
            TransactionIdentifierDropDown.ID = "TransactionIdentifierDropDown";
            // AutoPostBack makes every selection change post the form at once and raise
            // TransactionIdentifierDropDown_OnSelectedIndexChanged on the server.
            TransactionIdentifierDropDown.AutoPostBack = true;
            TransactionIdentifierDropDown.SelectedIndexChanged += TransactionIdentifierDropDown_OnSelectedIndexChanged;
            selectionParser.AddParsedSubObject(TransactionIdentifierDropDown);

            AddLiteral(selectionParser, "\r\n                                        <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                    </p>\r\n                                ");
            parser.AddParsedSubObject(HeirarchicalSelectionPanel);

            AddLiteral(parser, "\r\n                                <p>\r\n                                    <span class=\"inputname\">New Transaction Id</span>\r\n                                    ");

            TransactionIdTextBox = CreateControl<TextBox>();
            TransactionIdTextBox.ApplyStyleSheetSkin(Page);
            TransactionIdTextBox.ID = "TransactionIdTextBox";
            TransactionIdTextBox.CssClass = "textfield medium";
            TransactionIdTextBox.CausesValidation = true;
            parser.AddParsedSubObject(TransactionIdTextBox);

            AddLiteral(parser, "\r\n                                    ");

            TranIdRegExValidator = CreateControl<RegularExpressionValidator>();
            TranIdRegExValidator.ApplyStyleSheetSkin(Page);
            TranIdRegExValidator.ID = "TranIdRegExValidator";
            TranIdRegExValidator.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            // The value must be one or more ASCII letters or digits. "Tran42" passes, while
            // "Tran-42" or "Tran 42" fails. As with any RegularExpressionValidator, an empty box
            // is not checked.
            TranIdRegExValidator.ValidationExpression = "^[a-zA-Z0-9]+$";
            TranIdRegExValidator.SetFocusOnError = true;
            // The target is found by ID in the same naming container, so renaming
            // TransactionIdTextBox means updating this string.
            TranIdRegExValidator.ControlToValidate = "TransactionIdTextBox";
            // Each Apply button posts with validation group AllControls, so clicking any of them
            // runs this check, including those on the setup and audit tabs.
            TranIdRegExValidator.ValidationGroup = "AllControls";
            parser.AddParsedSubObject(TranIdRegExValidator);

            AddLiteral(parser, "\r\n                                    <span class=\"formhelp\">Enter a transaction Id for import to use in subsequent transformations.</span>\r\n                                </p>\r\n                            ");

            return TransactionControlsPanel;
        }

        private Grouping.GridGroupingControl BuildFieldMappingGrid()
        {
            Grouping.GridGroupingControl grid = CreateControl<Grouping.GridGroupingControl>();
            // The field is assigned before configuration so the signaler's data binding and the
            // base class can reach the grid through FieldMappingGrid.
            FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = Grouping.BorderCollapse.Collapse;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            grid.DataMember = "DefaultView";
            // The bound data is kept in view state, so on postbacks the grid can rebuild its rows
            // without being given the data source again.
            grid.DataSourceCachingMode = GroupingCommon.DataSourceCachingMode.ViewState;
            grid.ShowGroupDropArea = false;
            grid.EnableCallbacks = false;
            // Rows are paged 15 at a time, with at most 7 page number buttons. For example, 40
            // mappings give 3 pages (15, 15, 10).
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            grid.PostBackOnRowDblClick = true;

            Grouping.GridTableDescriptor table = grid.TableDescriptor;
            // With new, edit and remove disabled, values in the grid change only through the
            // templated text box and drop-down in each row.
            table.AllowNew = false;
            table.AllowEdit = false;
            table.AllowRemove = false;

            // Only these three columns are shown. The hashcode column below is defined and mapped
            // but stays hidden while its value remains available per row.
            table.VisibleColumns.Add(CreateVisibleColumn("impname"));
            table.VisibleColumns.Add(CreateVisibleColumn("name"));
            table.VisibleColumns.Add(CreateVisibleColumn("type"));

            table.Columns.Add(CreateColumn("hashcode", "HashCode", null));
            table.Columns.Add(CreateColumn("impname", "Current Name", null));
            // The New Name and Type columns render their cells through item templates. Each row
            // therefore gets its own FieldNameTextBox and FieldTypeDropDown, filled by the data
            // binding handlers.
            table.Columns.Add(CreateColumn("name", "New Name", new CompiledTemplateBuilder(BuildFieldNameTemplate)));
            table.Columns.Add(CreateColumn("type", "Type", new CompiledTemplateBuilder(BuildFieldTypeTemplate)));

            Grouping.PagerBar pagerBar = new Grouping.PagerBar();
            pagerBar.ButtonBackColor = SystemColors.Control;

            // These first three items set no ButtonBarItemType, so they keep the library's default
            // type and differ only in tooltip and visibility.
            Grouping.ButtonBarItem startEditItem = new Grouping.ButtonBarItem();
            startEditItem.Tooltip = "Start Edit";
            pagerBar.BarItems.Add(startEditItem);

            Grouping.ButtonBarItem saveChangesItem = new Grouping.ButtonBarItem();
            saveChangesItem.Tooltip = "Save Changes";
            saveChangesItem.Visible = false;
            pagerBar.BarItems.Add(saveChangesItem);

            Grouping.ButtonBarItem cancelChangesItem = new Grouping.ButtonBarItem();
            cancelChangesItem.Tooltip = "Cancel Changes";
            cancelChangesItem.Visible = false;
            pagerBar.BarItems.Add(cancelChangesItem);

            pagerBar.BarItems.Add(CreateBarItem(Grouping.ButtonBarItemType.Delete, false));
            pagerBar.BarItems.Add(CreateBarItem(Grouping.ButtonBarItemType.ExpandAll, false));
            pagerBar.BarItems.Add(CreateBarItem(Grouping.ButtonBarItemType.CollapseAll, false));
            // Of the typed items, only AddNew is visible. Delete, ExpandAll and CollapseAll are
            // added but hidden.
            pagerBar.BarItems.Add(CreateBarItem(Grouping.ButtonBarItemType.AddNew, true));

            grid.ButtonBars.Add(pagerBar);

            // Bar button clicks and row updates from the grid go to the handlers named here. With
            // callbacks disabled, these arrive as full or partial postbacks.
            grid.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            grid.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;

            return grid;
        }

        /// <summary>
        /// Item template of the new name column.
        /// </summary>
        private void BuildFieldNameTemplate(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                                                    ");

            TextBox textBox = CreateControl<TextBox>();
            textBox.TemplateControl = this;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.CssClass = "textfield small";
            textBox.ID = "FieldNameTextBox";
            textBox.Width = Unit.Percentage(100d);
            textBox.DataBinding += __DataBindingFieldNameTextBox;
            parser.AddParsedSubObject(textBox);

            AddLiteral(parser, "\r\n                                                ");
        }

        /// <summary>
        /// Item template of the type column.
        /// </summary>
        private void BuildFieldTypeTemplate(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                                                    ");

            DropDownList dropDown = CreateControl<DropDownList>();
            dropDown.TemplateControl = this;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "FieldTypeDropDown";
            dropDown.Width = Unit.Percentage(100d);
            dropDown.DataValueField = "Value";
            // DataValueField names the Value property read from each element of the list supplied
            // in __DataBindingFieldTypeDropDown.
            dropDown.DataBinding += __DataBindingFieldTypeDropDown;
            parser.AddParsedSubObject(dropDown);

            AddLiteral(parser, "\r\n                                                ");
        }

        /// <summary>
        /// Buttons at the bottom of the field mapping tab.
        /// </summary>
        private void BuildFieldMappingButtons(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                                    <div class=\"leftbuttongrp\">\r\n                                        ");
            FldMapRefreshBtn = CreateRefreshButton("FldMapRefreshBtn");
            parser.AddParsedSubObject(FldMapRefreshBtn);
            AddLiteral(parser, "\r\n                                    </div>\r\n                                    <div class=\"middlerightgrp\">\r\n                                        ");
            FldMapSaveBtn = CreateApplyButton("FldMapSaveBtn");
            parser.AddParsedSubObject(FldMapSaveBtn);
            AddLiteral(parser, "\r\n\r\n                                        ");
            FldMapCloseBtn = CreateButton("FldMapCloseBtn", "button close", "Close");
            parser.AddParsedSubObject(FldMapCloseBtn);
            AddLiteral(parser, "\r\n                                    </div>\r\n                                ");
        }

        /// <summary>
        /// Buttons at the bottom of the audit tab.
        /// </summary>
        private void BuildAuditButtons(Control container)
        {
            IParserAccessor parser = container;
            AddLiteral(parser, "\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            AuditRefreshBtn = CreateRefreshButton("AuditRefreshBtn");
            parser.AddParsedSubObject(AuditRefreshBtn);
            AddLiteral(parser, "\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            AuditSaveBtn = CreateApplyButton("AuditSaveBtn");
            parser.AddParsedSubObject(AuditSaveBtn);
            AddLiteral(parser, "\r\n\r\n                                ");
            AuditCloseBtn = CreateButton("AuditCloseBtn", "button close", "Close");
            parser.AddParsedSubObject(AuditCloseBtn);
            AddLiteral(parser, "\r\n                            </div>\r\n                        ");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Creates a control through the registered object activator when there is one.
        /// </summary>
        private static T CreateControl<T>() where T : new()
        {
            // When the application registers a WebObjectActivator, controls are obtained from it
            // so it can supply dependencies. Otherwise the parameterless constructor is used.
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null)
            {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }

        private T CreateUserControl<T>(string id) where T : UserControl, new()
        {
            T control = CreateControl<T>();
            // A user control created in code needs this call to set its page and build its own
            // children before it joins the tree. After that, the ID is assigned.
            control.InitializeAsUserControl(Page);
            control.ID = id;
            return control;
        }

        private UpdatePanel CreateUpdatePanel(string id, BuildTemplateMethod content)
        {
            UpdatePanel panel = CreateControl<UpdatePanel>();
            // The builder defers the content method: it runs each time the panel instantiates
            // ContentTemplate, not when this helper is called.
            panel.ContentTemplate = new CompiledTemplateBuilder(content);
            panel.ID = id;
            // With Conditional mode, a partial postback re-renders this panel only when it is
            // triggered from inside, updated explicitly, or its parent panel refreshes.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }

        private Button CreateButton(string id, string cssClass, string text)
        {
            Button button = CreateControl<Button>();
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
            // Apply validates group AllControls before SaveChangesButton_Click runs, so the
            // handler sees the transaction id check already evaluated.
            button.ValidationGroup = "AllControls";
            button.Click += SaveChangesButton_Click;
            return button;
        }

        private void AddLiteral(IParserAccessor parser, string text)
        {
            LiteralControl literal = new LiteralControl(text);
            // Each literal records this control as its template control, matching the other
            // children created here.
            literal.TemplateControl = this;
            parser.AddParsedSubObject(literal);
        }

        private static Grouping.GridVisibleColumnDescriptor CreateVisibleColumn(string name)
        {
            Grouping.GridVisibleColumnDescriptor column = new Grouping.GridVisibleColumnDescriptor();
            column.Name = name;
            return column;
        }

        private static Grouping.GridColumnDescriptor CreateColumn(string name, string headerText, ITemplate itemTemplate)
        {
            Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
            // A null template leaves the column with the grid's default cell rendering. Hashcode
            // and impname use that path.
            if (itemTemplate != null)
            {
                column.ItemTemplate = itemTemplate;
            }
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            // Every column gets the same fixed width of 80, whatever its content.
            column.Width = 80;
            return column;
        }

        private static Grouping.ButtonBarItem CreateBarItem(Grouping.ButtonBarItemType type, bool visible)
        {
            Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
            item.ButtonBarItemType = type;
            item.Visible = visible;
            return item;
        }

        #endregion
    }
}

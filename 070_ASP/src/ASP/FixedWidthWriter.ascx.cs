/*
 * Builds the server control tree for a fixed-width writer settings form with setup, field mapping
 * and audit tabs, plus a preview grid and an error report. FrameworkInitialize runs
 * BuildControlTree, which appends literal HTML and controls in document order through
 * IParserAccessor, so the order of the AddParsedSubObject calls is the render order. Many child
 * controls get their values only when DataBind runs, through DataBinding handlers that read
 * GetTransformDef or a grid cell. Three conditional update panels each hold a Refresh, Apply and
 * Close button trio made by CreateButton and AddButtonGroup and wired to the same click handlers.
 */
namespace ASP
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Controls;
    using Pelrobex.Resources;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

    public class fixedwidthwriter_ascx : Pelrobex.IManWebUI.FixedWidthWriter
    {
        /// <summary>
        /// Whitespace placed before and after each templated grid cell control; only the emitted
        /// HTML layout depends on it (a line break plus 52 spaces before, a line break plus 48
        /// after).
        /// </summary>
        private static readonly string CellContentOpen = "\r\n" + new string(' ', 52);
        private static readonly string CellContentClose = "\r\n" + new string(' ', 48);

        public fixedwidthwriter_ascx()
        {
            // Gives the control its app-relative path, which ASP.NET uses to resolve relative URLs
            // inside it.
            this.AppRelativeVirtualPath = "~/FixedWidthWriter.ascx";
        }

        protected override void FrameworkInitialize()
        {
            // The base initialization must run before the child controls are added, so
            // BuildControlTree comes second.
            base.FrameworkInitialize();
            BuildControlTree();
        }

        /// <summary>
        /// Uses HttpRuntime.WebObjectActivator when one is registered, so a configured service
        /// provider can create the control; otherwise it falls back to the parameterless
        /// constructor.
        /// </summary>
        private static T CreateControl<T>() where T : Control, new()
        {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            return activator != null ? (T)activator.GetService(typeof(T)) : new T();
        }

        private static string Spaces(int count)
        {
            return new string(' ', count);
        }

        /// <summary>
        /// Literals made inside templates are tied to this control through TemplateControl, unlike
        /// the top-level literals in BuildControlTree, which are added without it.
        /// </summary>
        private LiteralControl TemplateLiteral(string text)
        {
            var literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        /// <summary>
        /// A user control created in code has to be attached to the page with
        /// InitializeAsUserControl before it joins the tree; its ID is set afterwards.
        /// </summary>
        private T CreateUserControl<T>(string id) where T : UserControl, new()
        {
            var control = CreateControl<T>();
            control.InitializeAsUserControl(this.Page);
            control.ID = id;
            return control;
        }

        private void BuildControlTree()
        {
            // Each AddParsedSubObject call appends the next child to this control's Controls
            // collection, so the calls below follow the markup from top to bottom.
            IParserAccessor parser = this;
            // The signaler is added first, ahead of the form layout markup.
            parser.AddParsedSubObject(BuildTranformModelSignaler());
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));

            var transformIdControl = CreateUserControl<transformidcontrol_ascx>("TransformIdControl");
            TransformIdControl = transformIdControl;
            // The transform definition is read when DataBind runs rather than here, so the control
            // receives whatever GetTransformDef returns at bind time. The description, priority
            // and commit controls below follow the same pattern.
            transformIdControl.DataBinding += (sender, e) => ((transformidcontrol_ascx)sender).TransformDefinition = this.GetTransformDef();
            parser.AddParsedSubObject(transformIdControl);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));

            var descriptionControl = CreateUserControl<descriptioncontrol_ascx>("DescriptionControl");
            DescriptionControl = descriptionControl;
            descriptionControl.DataBinding += (sender, e) => ((descriptioncontrol_ascx)sender).TransformDefinition = this.GetTransformDef();
            parser.AddParsedSubObject(descriptionControl);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));

            var priorityControl = CreateUserControl<transformpriority_ascx>("TransformPriorityControl");
            TransformPriorityControl = priorityControl;
            priorityControl.DataBinding += (sender, e) => ((transformpriority_ascx)sender).TransformDefinition = this.GetTransformDef();
            parser.AddParsedSubObject(priorityControl);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));

            // The coordinator gets no DataBinding handler, unlike the other transform user
            // controls.
            var coordinator = CreateUserControl<iocontrollercoordinator_ascx>("IOControllerCoordinator");
            IOControllerCoordinator = coordinator;
            parser.AddParsedSubObject(coordinator);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Line Delimiter</span>\r\n                        "));

            var lineDelimiterDropDown = CreateControl<DropDownList>();
            LineDelimiterDropDown = lineDelimiterDropDown;
            // The theme skin is applied before the explicit properties, so the values set below
            // override any skin values.
            lineDelimiterDropDown.ApplyStyleSheetSkin(this.Page);
            lineDelimiterDropDown.ID = "LineDelimiterDropDown";
            lineDelimiterDropDown.CssClass = "medium";
            // Each bound item must expose a "key" property, used as the item value, and a "value"
            // property, used as the display text.
            lineDelimiterDropDown.DataTextField = "value";
            lineDelimiterDropDown.DataValueField = "key";
            // The item list is supplied in LineDelimiterDropDown_DataBinding, so the list stays
            // empty until DataBind runs.
            lineDelimiterDropDown.DataBinding += LineDelimiterDropDown_DataBinding;
            parser.AddParsedSubObject(lineDelimiterDropDown);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Padding Character</span>\r\n                        "));

            var padCharacterTextBox = CreateControl<TextBox>();
            PadCharacterTextBox = padCharacterTextBox;
            padCharacterTextBox.ApplyStyleSheetSkin(this.Page);
            // Limits input to a single padding character.
            padCharacterTextBox.MaxLength = 1;
            padCharacterTextBox.ID = "PadCharacterTextBox";
            padCharacterTextBox.CssClass = "textfield verysmall";
            parser.AddParsedSubObject(padCharacterTextBox);
            parser.AddParsedSubObject(new LiteralControl("\r\n                        <span class=\"formhelp\">Leave blank to pad with spaces.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Write Header Rows</span>\r\n                        "));

            var writeHeadersChkBox = CreateControl<CheckBox>();
            WriteHeadersChkBox = writeHeadersChkBox;
            writeHeadersChkBox.ApplyStyleSheetSkin(this.Page);
            writeHeadersChkBox.ID = "WriteHeadersChkBox";
            parser.AddParsedSubObject(writeHeadersChkBox);
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    "));

            var commitTransaction = CreateUserControl<writecommittransaction_ascx>("CommitTransaction");
            CommitTransaction = commitTransaction;
            commitTransaction.DataBinding += (sender, e) => ((writecommittransaction_ascx)sender).TransformDefinition = this.GetTransformDef();
            parser.AddParsedSubObject(commitTransaction);
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "));

            var buttonUpdatePanel = CreateControl<UpdatePanel>();
            ButtonUpdatePanel = buttonUpdatePanel;
            // The builder runs when the panel instantiates its content template, so Button1,
            // SaveChangesButton and CloseButton stay unassigned until then, not when
            // BuildControlTree returns.
            buttonUpdatePanel.ContentTemplate = new CompiledTemplateBuilder(container =>
            {
                Button1 = CreateButton("Button1", "button refresh", "Refresh", null, RefreshPreview_Click);
                // Apply is the only button in the trio with the "AllControls" validation group, so
                // only validators in that group run when it is clicked.
                SaveChangesButton = CreateButton("SaveChangesButton", "button save", "Apply", "AllControls", SaveChangesButton_Click);
                // Close gets no server click handler and no validation group.
                CloseButton = CreateButton("CloseButton", "button close", "Close", null, null);
                // An indent of 28 lines the button markup up with the surrounding HTML; the field
                // mapping trio uses 36 because it sits deeper.
                AddButtonGroup(container, 28, Button1, SaveChangesButton, CloseButton);
            });
            buttonUpdatePanel.ID = "ButtonUpdatePanel";
            // With Conditional mode the panel refreshes only when its own content triggers a
            // partial postback or it is updated explicitly.
            buttonUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            parser.AddParsedSubObject(buttonUpdatePanel);
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            "));

            var fieldMappingGridUpdatePanel = CreateControl<UpdatePanel>();
            FieldMappingGridUpdatePanel = fieldMappingGridUpdatePanel;
            // The grid and its buttons are built by BuildFieldMappingContent, only when this panel
            // instantiates its template.
            fieldMappingGridUpdatePanel.ContentTemplate = new CompiledTemplateBuilder(BuildFieldMappingContent);
            fieldMappingGridUpdatePanel.ID = "FieldMappingGridUpdatePanel";
            fieldMappingGridUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            parser.AddParsedSubObject(fieldMappingGridUpdatePanel);
            parser.AddParsedSubObject(new LiteralControl("\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));

            var auditControl = CreateUserControl<auditcontrol_ascx>("AuditControl");
            AuditControl = auditControl;
            parser.AddParsedSubObject(auditControl);
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "));

            var auditUpdatePanel = CreateControl<UpdatePanel>();
            AuditUpdatePanel = auditUpdatePanel;
            auditUpdatePanel.ContentTemplate = new CompiledTemplateBuilder(container =>
            {
                AuditRefreshBtn = CreateButton("AuditRefreshBtn", "button refresh", "Refresh", null, RefreshPreview_Click);
                AuditSaveBtn = CreateButton("AuditSaveBtn", "button save", "Apply", "AllControls", SaveChangesButton_Click);
                AuditCloseBtn = CreateButton("AuditCloseBtn", "button close", "Close", null, null);
                AddButtonGroup(container, 28, AuditRefreshBtn, AuditSaveBtn, AuditCloseBtn);
            });
            auditUpdatePanel.ID = "AuditUpdatePanel";
            auditUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            parser.AddParsedSubObject(auditUpdatePanel);
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        "));

            var previewGridControl = CreateUserControl<previewgrid_previewgridcontrol_ascx>("PreviewGridControl");
            PreviewGridControl = previewGridControl;
            parser.AddParsedSubObject(previewGridControl);
            parser.AddParsedSubObject(new LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    "));

            var errorReport = CreateUserControl<savecallback_savecallbackcontrol_ascx>("ErrorReport");
            ErrorReport = errorReport;
            // Sets the client-side object name used for the error report control.
            errorReport.ClientObjectID = "errorReport";
            parser.AddParsedSubObject(errorReport);
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        private TranformModelSignalerCtl BuildTranformModelSignaler()
        {
            var signaler = CreateControl<TranformModelSignalerCtl>();
            TranformModelSignaler = signaler;
            signaler.ApplyStyleSheetSkin(this.Page);
            signaler.ID = "TranformModelSignaler";
            signaler.DataBinding += TranformModelSignaler_DataBinding;
            return signaler;
        }

        /// <summary>
        /// Passes the transform hash and the unique IDs of the field mapping update panel and grid
        /// to the signaler. FieldMappingGrid is assigned only inside the field mapping panel's
        /// template, so that template must be instantiated before this handler runs. For example, a
        /// HashCode of 42 becomes the string "42".
        /// </summary>
        protected void TranformModelSignaler_DataBinding(object sender, EventArgs e)
        {
            var signaler = (TranformModelSignalerCtl)sender;
            signaler.TransformHash = Convert.ToString(this.GetTransformDef().HashCode, CultureInfo.CurrentCulture);
            signaler.UpdatePanelUniqueId = Convert.ToString(FieldMappingGridUpdatePanel.UniqueID, CultureInfo.CurrentCulture);
            signaler.FieldMappingGridUniqueId = Convert.ToString(FieldMappingGrid.UniqueID, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Binds the line delimiter choices taken from the eCSVWriterLineDelimiterType enumeration
        /// through ResourceEnumConverter.
        /// </summary>
        protected void LineDelimiterDropDown_DataBinding(object sender, EventArgs e)
        {
            ((DropDownList)sender).DataSource = ResourceEnumConverter.GetValues(typeof(eCSVWriterLineDelimiterType));
        }

        /// <summary>
        /// Supplies the transaction identifier list at bind time, read through the "text" and
        /// "value" fields set on the drop-down.
        /// </summary>
        protected void TransactionIdentifierDropDown_DataBinding(object sender, EventArgs e)
        {
            ((DropDownList)sender).DataSource = TransactionIdentifiers();
        }

        /// <summary>
        /// Creates a themed button. A null validation group leaves the default group, and a null
        /// click handler leaves the button without a server click subscription.
        /// </summary>
        private Button CreateButton(string id, string cssClass, string text, string validationGroup, EventHandler click)
        {
            var button = CreateControl<Button>();
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(this.Page);
            button.ID = id;
            button.CssClass = cssClass;
            button.Text = text;
            if (validationGroup != null)
            {
                button.ValidationGroup = validationGroup;
            }

            if (click != null)
            {
                button.Click += click;
            }

            return button;
        }

        /// <summary>
        /// Emits a left group holding the refresh button and a middle-right group holding the save
        /// and close buttons, padded with spaces. With indent 28, the divs start at 28 spaces, the
        /// buttons at 32, and the trailing text ends at 24 so the parent's closing tag lines up.
        /// </summary>
        private void AddButtonGroup(Control container, int indent, Button refreshButton, Button saveButton, Button closeButton)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(TemplateLiteral("\r\n" + Spaces(indent) + "<div class=\"leftbuttongrp\">\r\n" + Spaces(indent + 4)));
            parser.AddParsedSubObject(refreshButton);
            parser.AddParsedSubObject(TemplateLiteral("\r\n" + Spaces(indent) + "</div>\r\n" + Spaces(indent) + "<div class=\"middlerightgrp\">\r\n" + Spaces(indent + 4)));
            parser.AddParsedSubObject(saveButton);
            parser.AddParsedSubObject(TemplateLiteral("\r\n\r\n" + Spaces(indent + 4)));
            parser.AddParsedSubObject(closeButton);
            parser.AddParsedSubObject(TemplateLiteral("\r\n" + Spaces(indent) + "</div>\r\n" + Spaces(indent - 4)));
        }

        /// <summary>
        /// Fills the field mapping update panel: the transaction id selector, the grid wrapped in a
        /// div, and a nested update panel with its own button trio.
        /// </summary>
        private void BuildFieldMappingContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(TemplateLiteral("\r\n                    <div class=\"contentOuter\">\r\n                        <div class=\"inputarea\">\r\n                            "));
            parser.AddParsedSubObject(BuildHeirarchicalSelectionPanel());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                "));
            parser.AddParsedSubObject(BuildFieldMappingGrid());
            parser.AddParsedSubObject(TemplateLiteral("\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"groupbottombtn\">\r\n                            "));

            var buttonPanel = CreateControl<UpdatePanel>();
            FldMapButtonUpdatePanel = buttonPanel;
            // Controls created inside a template are tied to this control explicitly, in the same
            // way TemplateLiteral does for literals.
            buttonPanel.TemplateControl = this;
            buttonPanel.ContentTemplate = new CompiledTemplateBuilder(buttonContainer =>
            {
                FldMapRefreshBtn = CreateButton("FldMapRefreshBtn", "button refresh", "Refresh", null, RefreshPreview_Click);
                FldMapSaveBtn = CreateButton("FldMapSaveBtn", "button save", "Apply", "AllControls", SaveChangesButton_Click);
                FldMapCloseBtn = CreateButton("FldMapCloseBtn", "button close", "Close", null, null);
                // The indent of 36 matches the deeper nesting of this button group inside the
                // field mapping markup.
                AddButtonGroup(buttonContainer, 36, FldMapRefreshBtn, FldMapSaveBtn, FldMapCloseBtn);
            });
            buttonPanel.ID = "FldMapButtonUpdatePanel";
            buttonPanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            parser.AddParsedSubObject(buttonPanel);
            parser.AddParsedSubObject(TemplateLiteral("\r\n                        </div>\r\n                    </div>\r\n                "));
        }

        /// <summary>
        /// Builds the panel holding the transaction identifier drop-down; all its markup is emitted
        /// as children of the panel, so hiding the panel hides the whole selector.
        /// </summary>
        private Panel BuildHeirarchicalSelectionPanel()
        {
            var panel = CreateControl<Panel>();
            HeirarchicalSelectionPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "HeirarchicalSelectionPanel";

            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Current Transaction Id</span>\r\n                                    "));

            var dropDown = CreateControl<DropDownList>();
            TransactionIdentifierDropDown = dropDown;
            dropDown.ApplyStyleSheetSkin(this.Page);
            dropDown.ID = "TransactionIdentifierDropDown";
            // AutoPostBack posts the form as soon as the selection changes, which raises
            // TransactionIdentifierDropDown_SelectedIndexChanged on the server.
            dropDown.AutoPostBack = true;
            dropDown.DataTextField = "text";
            dropDown.DataValueField = "value";
            dropDown.DataBinding += TransactionIdentifierDropDown_DataBinding;
            dropDown.SelectedIndexChanged += TransactionIdentifierDropDown_SelectedIndexChanged;
            parser.AddParsedSubObject(dropDown);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                    <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                </p>\r\n                            "));
            return panel;
        }

        /// <summary>
        /// Configures the field mapping grid: full postbacks instead of callbacks, a hidden group
        /// drop area, pages of 15 rows with 7 page index buttons, and a postback on row
        /// double-click.
        /// </summary>
        private GridGroupingControl BuildFieldMappingGrid()
        {
            var grid = CreateControl<GridGroupingControl>();
            // The field is assigned before configuration, so the later lines that go through
            // this.FieldMappingGrid act on the same grid.
            FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(this.Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = BorderCollapse.Collapse;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            // The grid reads the "DefaultView" member of whatever data source it is given.
            grid.DataMember = "DefaultView";
            grid.DataSourceCachingMode = DataSourceCachingMode.None;
            grid.ShowGroupDropArea = false;
            grid.EnableCallbacks = false;
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            this.FieldMappingGrid.PostBackOnRowDblClick = true;
            BuildFieldMappingTable(grid.TableDescriptor);
            // The pager bar's button clicks reach the server through
            // FieldMappingGrid_BarButtonItemClicked, subscribed below.
            grid.ButtonBars.Add(BuildPagerBar());
            this.FieldMappingGrid.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            this.FieldMappingGrid.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;
            return grid;
        }

        /// <summary>
        /// Turns off the grid's built-in add, edit and remove actions, then lists the visible
        /// columns and adds column descriptors, most of which use templated cells.
        /// </summary>
        private void BuildFieldMappingTable(GridTableDescriptor table)
        {
            table.AllowNew = false;
            table.AllowEdit = false;
            table.AllowRemove = false;

            foreach (var name in new[] { "name", "type", "export", "leftjustify", "allowtruncate", "position", "length", "mapto" })
            {
                table.VisibleColumns.Add(new GridVisibleColumnDescriptor { Name = name });
            }

            // "hashcode" receives a descriptor but is not in the visible column list, so it is
            // carried with each row without being shown.
            table.Columns.Add(CreateColumn("hashcode", "HashCode", 80, null));
            table.Columns.Add(CreateColumn("name", "Field Name", 80, null));
            table.Columns.Add(CreateColumn("export", "Export", 40, CheckBoxTemplate("ExportFldChkBox")));
            table.Columns.Add(CreateColumn("leftjustify", "Left Justify", 40, CheckBoxTemplate("LeftJustifyChkBox")));
            table.Columns.Add(CreateColumn("allowtruncate", "Allow Truncation", 40, CheckBoxTemplate("AllowTruncateChkBox")));
            table.Columns.Add(CreateColumn("position", "Position", 40, NumericTemplate("PositionNumTextBox")));
            table.Columns.Add(CreateColumn("length", "Length", 40, NumericTemplate("LengthNumTextBox")));
            table.Columns.Add(CreateColumn("mapto", "Field Heading", 80, MapToTemplate()));

            // Sets the grid's edit form settings to a dialog form.
            table.EditFormSettings = new EditFormSettings { FormEditMode = TableEditMode.DialogForm };
        }

        /// <summary>
        /// Name and MappingName are both set to the same value, so each column binds to the data
        /// field with its own name. A null template keeps the grid's default cell rendering.
        /// </summary>
        private static GridColumnDescriptor CreateColumn(string name, string headerText, int width, ITemplate itemTemplate)
        {
            var column = new GridColumnDescriptor();
            if (itemTemplate != null)
            {
                column.ItemTemplate = itemTemplate;
            }

            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            column.Width = width;
            return column;
        }

        /// <summary>
        /// Returns a template that creates a fresh check box for every cell it is instantiated in;
        /// the export, left justify and truncation columns each get their own ID but share the same
        /// binding handler.
        /// </summary>
        private ITemplate CheckBoxTemplate(string id)
        {
            return new CompiledTemplateBuilder(container =>
            {
                IParserAccessor parser = container;
                parser.AddParsedSubObject(TemplateLiteral(CellContentOpen));
                var checkBox = CreateControl<CheckBox>();
                checkBox.TemplateControl = this;
                checkBox.ApplyStyleSheetSkin(this.Page);
                checkBox.ID = id;
                checkBox.DataBinding += GridCheckBox_DataBinding;
                parser.AddParsedSubObject(checkBox);
                parser.AddParsedSubObject(TemplateLiteral(CellContentClose));
            });
        }

        /// <summary>
        /// Numeric cells accept whole numbers only, from 0 to 10000, for position and length.
        /// </summary>
        private ITemplate NumericTemplate(string id)
        {
            return new CompiledTemplateBuilder(container =>
            {
                IParserAccessor parser = container;
                parser.AddParsedSubObject(TemplateLiteral(CellContentOpen));
                var textBox = CreateControl<NumericTextbox>();
                textBox.TemplateControl = this;
                textBox.ID = id;
                textBox.CssClass = "textfield verysmall";
                textBox.Decimals = 0;
                textBox.Minimum = 0m;
                textBox.Maximum = 10000m;
                textBox.DataBinding += GridNumericTextBox_DataBinding;
                parser.AddParsedSubObject(textBox);
                parser.AddParsedSubObject(TemplateLiteral(CellContentClose));
            });
        }

        /// <summary>
        /// The Field Heading column gets a plain text box with the fixed ID "MapToTxtBox", bound
        /// through MapToTxtBox_DataBinding.
        /// </summary>
        private ITemplate MapToTemplate()
        {
            return new CompiledTemplateBuilder(container =>
            {
                IParserAccessor parser = container;
                parser.AddParsedSubObject(TemplateLiteral(CellContentOpen));
                var textBox = CreateControl<TextBox>();
                textBox.TemplateControl = this;
                textBox.ApplyStyleSheetSkin(this.Page);
                textBox.ID = "MapToTxtBox";
                textBox.CssClass = "textfield small";
                textBox.DataBinding += MapToTxtBox_DataBinding;
                parser.AddParsedSubObject(textBox);
                parser.AddParsedSubObject(TemplateLiteral(CellContentClose));
            });
        }

        /// <summary>
        /// The control's BindingContainer is the templated grid cell, and GetBoolFieldValue reads
        /// that cell's value. Because the cell decides which field is read, one handler serves all
        /// three check box columns.
        /// </summary>
        protected void GridCheckBox_DataBinding(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            var cell = (GridCellTemplated)checkBox.BindingContainer;
            checkBox.Checked = this.GetBoolFieldValue(cell);
        }

        /// <summary>
        /// Reads the cell's value as a decimal for the position and length boxes.
        /// </summary>
        protected void GridNumericTextBox_DataBinding(object sender, EventArgs e)
        {
            var textBox = (NumericTextbox)sender;
            var cell = (GridCellTemplated)textBox.BindingContainer;
            textBox.Value = this.GetDecimalFieldValue(cell);
        }

        /// <summary>
        /// Shows the cell's raw value as text, formatted with the current culture.
        /// </summary>
        protected void MapToTxtBox_DataBinding(object sender, EventArgs e)
        {
            var textBox = (TextBox)sender;
            var cell = (GridCellTemplated)textBox.BindingContainer;
            textBox.Text = Convert.ToString(this.GetFieldValue(cell), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Builds nine bar items. Start Edit, the pager and the two custom arrow buttons keep their
        /// default visibility, while the save, cancel, add, delete and refresh items are hidden
        /// explicitly.
        /// </summary>
        private static PagerBar BuildPagerBar()
        {
            var pagerBar = new PagerBar();
            pagerBar.ButtonBackColor = SystemColors.Control;

            var items = pagerBar.BarItems;
            items.Add(new ButtonBarItem { Tooltip = "Start Edit" });
            items.Add(new ButtonBarItem { Tooltip = "Save Changes", Visible = false });
            items.Add(new ButtonBarItem { Tooltip = "Cancel Changes", Visible = false });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.AddNew, Visible = false });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Delete, Visible = false });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Refresh, Visible = false });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Pager });
            // The custom up and down arrows have empty text and show only their image and tooltip.
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Custom, Text = "", ImageUrl = "images/UpArrow.png", Tooltip = "Move Record Up" });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Custom, Text = "", ImageUrl = "images/DownArrow.png", Tooltip = "Move Record Down" });
            return pagerBar;
        }
    }
}

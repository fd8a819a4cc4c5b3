/*
 * Builds the full server-side control tree of a transform setup user control and attaches it when
 * the framework initializes the control. FrameworkInitialize starts a chain of builder methods.
 * Each builder creates its control, stores it in an inherited field so the base class can reach
 * it, and sets its properties. It then wires events to inherited handlers and adds children and
 * literal markup in render order. A tab strip switches a multipage of file layout, field mapping,
 * audit and flow pages, which sit beside a preview grid, action buttons and an error report.
 * Values such as the transform definition reach child controls only through DataBinding handlers,
 * so they appear only after DataBind runs.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Tools = Syncfusion.Web.UI.WebControls.Tools;
using GridGrouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;
using GridGroupingCommon = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace ASP
{
    /// <summary>
    /// Takes its fields, event handlers and data helpers from the base class: GetTransformDef,
    /// SystemTypeName, GetFieldTypeList, GetBoolFieldValue and GetTypeDropDownValue. The builders
    /// below assign to those fields and call those helpers, and the class declares no state of its
    /// own.
    /// </summary>
    public class sagecrmreader_ascx : Pelrobex.IManWebUI.SageCRMReader
    {
        public sagecrmreader_ascx()
        {
            // The app-relative virtual path ties this control to its markup location. The
            // framework uses it as the base for resolving relative paths from this control, such
            // as those passed to ResolveUrl.
            AppRelativeVirtualPath = "~/SageCRMReader.ascx";
        }

        // tab strip
        private Tools.TabStripItem __BuildControlFileLayoutTab()
        {
            // A tab's PageViewID must equal the ID of a PageView inside the multipage named by the
            // strip's MultiPageID. Here it matches TransformSetupPage, and Selected makes File
            // Layout the tab shown on first render.
            Tools.TabStripItem item = new Tools.TabStripItem();
            item.Text = "File Layout";
            item.PageViewID = "TransformSetupPage";
            item.Selected = true;
            return item;
        }

        private Tools.TabStripItem __BuildControlFieldMappingTab()
        {
            Tools.TabStripItem item = new Tools.TabStripItem();
            // Matches the ID given to the field mapping PageView further down, so a click on this
            // tab shows that page.
            item.Text = "Field Mapping";
            item.PageViewID = "FieldMappingPage";
            return item;
        }

        private Tools.TabStripItem __BuildControlAuditTab()
        {
            Tools.TabStripItem item = new Tools.TabStripItem();
            item.Text = "Audit";
            item.PageViewID = "AuditSetupPage";
            return item;
        }

        private Tools.TabStripItem __BuildControlFlowTab()
        {
            Tools.TabStripItem item = new Tools.TabStripItem();
            item.Text = "Flow";
            item.PageViewID = "FlowSetupPage";
            return item;
        }

        /// <summary>
        /// The order in which tabs are added sets their left-to-right order. It also matches the
        /// order in which the page views are added to the multipage: file layout, field mapping,
        /// audit, flow.
        /// </summary>
        private void __BuildControlTabItems(Tools.TabItemCollection items)
        {
            items.Add(__BuildControlFileLayoutTab());
            items.Add(__BuildControlFieldMappingTab());
            items.Add(__BuildControlAuditTab());
            items.Add(__BuildControlFlowTab());
        }

        private Tools.TabStrip __BuildControlTransformSetupTabStrip()
        {
            Tools.TabStrip tabStrip = new Tools.TabStrip();
            // The inherited field is assigned before configuration, so base-class code sees this
            // exact instance. This method runs only inside the update panel's content template, so
            // the field is filled only once that template is instantiated.
            TransformSetupTabStrip = tabStrip;
            tabStrip.TemplateControl = this;
            // Applies the page theme's stylesheet skin, if any, before the explicit property
            // values below. Those values therefore win over skin values.
            tabStrip.ApplyStyleSheetSkin(Page);
            tabStrip.ID = "TransformSetupTabStrip";
            // Links the strip to the multipage by string ID rather than by reference. Renaming
            // TransformSetupMultiPage without changing this value would break tab switching.
            tabStrip.MultiPageID = "TransformSetupMultiPage";
            tabStrip.Width = new Unit(100d, UnitType.Percentage);
            tabStrip.Height = new Unit(45d, UnitType.Pixel);
            tabStrip.CustomCSS = "css/IntManWebSite.css";
            // Tab items are added last, after the strip is fully configured. This fills the
            // strip's own Items collection.
            __BuildControlTabItems(tabStrip.Items);
            return tabStrip;
        }

        /// <summary>
        /// Used as a template callback: the update panel passes its content container here. The tab
        /// strip is added between two whitespace literals, and parsed sub-objects render in the
        /// order they are added.
        /// </summary>
        private void __BuildControlTabStripContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            parser.AddParsedSubObject(__BuildControlTransformSetupTabStrip());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
        }

        private UpdatePanel __BuildControlTransformSetupTabStripUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            TransformSetupTabStripUpdatePanel = panel;
            // The content is built through a delegate when the panel instantiates its template,
            // not when the panel is created. The tab strip therefore does not exist until then.
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlTabStripContent);
            panel.ID = "TransformSetupTabStripUpdatePanel";
            // In conditional mode the panel re-renders on an async postback only when one of its
            // triggers or child controls causes the postback, or server code calls Update on it.
            // This panel declares no triggers.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }

        // file layout page
        private transformidcontrol_ascx __BuildControlTransformIdControl()
        {
            transformidcontrol_ascx control = new transformidcontrol_ascx();
            TransformIdControl = control;
            // Hooks the nested user control to the current page so it builds its own control tree
            // before it is added to the page view.
            control.InitializeAsUserControl(Page);
            control.ID = "TransformIdControl";
            // The transform definition is not set here but pushed in by the DataBinding handler.
            // The child receives it only when a DataBind call reaches it.
            control.DataBinding += __DataBindingTransformIdControl;
            return control;
        }

        /// <summary>
        /// Calls GetTransformDef again on every binding pass and hands the result to the identifier
        /// control. The sender is the control this handler was attached to, so the cast matches.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, EventArgs e)
        {
            transformidcontrol_ascx control = (transformidcontrol_ascx)sender;
            control.TransformDefinition = GetTransformDef();
        }

        private descriptioncontrol_ascx __BuildControlDescriptionControl()
        {
            descriptioncontrol_ascx control = new descriptioncontrol_ascx();
            DescriptionControl = control;
            control.InitializeAsUserControl(Page);
            control.ID = "DescriptionControl";
            control.DataBinding += __DataBindingDescriptionControl;
            return control;
        }

        /// <summary>
        /// Follows the same pattern as the identifier control: each binding pass fetches the
        /// current transform definition and passes it to the description control.
        /// </summary>
        public void __DataBindingDescriptionControl(object sender, EventArgs e)
        {
            descriptioncontrol_ascx control = (descriptioncontrol_ascx)sender;
            control.TransformDefinition = GetTransformDef();
        }

        private transformpriority_ascx __BuildControlTransformPriorityControl()
        {
            transformpriority_ascx control = new transformpriority_ascx();
            TransformPriorityControl = control;
            control.InitializeAsUserControl(Page);
            control.ID = "TransformPriorityControl";
            control.DataBinding += __DataBindingTransformPriorityControl;
            return control;
        }

        /// <summary>
        /// Follows the same pattern again, for the priority control. All three file layout child
        /// controls get their definition from the same GetTransformDef call site.
        /// </summary>
        public void __DataBindingTransformPriorityControl(object sender, EventArgs e)
        {
            transformpriority_ascx control = (transformpriority_ascx)sender;
            control.TransformDefinition = GetTransformDef();
        }

        private DataBoundLiteralControl __BuildControlSystemLabel()
        {
            // A DataBoundLiteralControl built with (2, 1) holds two static strings and one bound
            // string, and renders them interleaved: static 0, bound 0, static 1. If SystemTypeName
            // returned "Ledger", the inputname span would read "Select Ledger System".
            DataBoundLiteralControl label = new DataBoundLiteralControl(2, 1);
            label.TemplateControl = this;
            label.SetStaticString(0, "\r\n                        <p>\r\n                            <span class=\"inputname\">Select\r\n                                ");
            label.SetStaticString(1, "\r\n                                System</span>\r\n                            ");
            // The middle text is filled only when DataBind runs. Before that, only the two static
            // parts render.
            label.DataBinding += __DataBindSystemLabel;
            return label;
        }

        public void __DataBindSystemLabel(object sender, EventArgs e)
        {
            DataBoundLiteralControl label = (DataBoundLiteralControl)sender;
            // Converts whatever SystemTypeName returns into text using the current culture, and
            // places it in bound slot 0 between the two static strings.
            label.SetDataBoundString(0, Convert.ToString(SystemTypeName(), CultureInfo.CurrentCulture));
        }

        private ListItem __BuildControlERPSystemBlankItem()
        {
            ListItem item = new ListItem();
            // Gives the list one empty entry before any binding, so an empty dropdown still
            // renders a selectable item.
            item.Value = "";
            item.Text = "";
            return item;
        }

        private void __BuildControlERPSystemItems(ListItemCollection items)
        {
            // Only the blank item is added statically. Real systems come from data binding.
            items.Add(__BuildControlERPSystemBlankItem());
        }

        private DropDownList __BuildControlERPSystemDD()
        {
            DropDownList dropDown = new DropDownList();
            ERPSystemDD = dropDown;
            dropDown.TemplateControl = this;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "ERPSystemDD";
            // AutoPostBack posts back as soon as the selection changes, which raises the handler
            // wired below. The list sits inside SystemUpdatePanel, so that postback refreshes the
            // panel asynchronously.
            dropDown.AutoPostBack = true;
            // With AppendDataBoundItems false, a DataBind call clears the existing items,
            // including the static blank entry, before adding the bound ones.
            dropDown.AppendDataBoundItems = false;
            // Text comes from a "Value" member and the value from a "Key" member. Bound items must
            // expose both, as key/value pair entries do.
            dropDown.DataTextField = "Value";
            dropDown.DataValueField = "Key";
            __BuildControlERPSystemItems(dropDown.Items);
            dropDown.SelectedIndexChanged += ERPSystemDD_SelectedIndexChanged;
            return dropDown;
        }

        /// <summary>
        /// Content order is: data-bound label opening the paragraph, system dropdown, closing
        /// paragraph markup. The label's static text opens the span and paragraph that the closing
        /// literal ends.
        /// </summary>
        private void __BuildControlSystemContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(__BuildControlSystemLabel());
            parser.AddParsedSubObject(__BuildControlERPSystemDD());
            parser.AddParsedSubObject(new LiteralControl("\r\n                        </p>\r\n                    "));
        }

        private UpdatePanel __BuildControlSystemUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            SystemUpdatePanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlSystemContent);
            // This panel is conditional and has no triggers. It refreshes only from postbacks
            // raised by its children, such as the system dropdown, or from an explicit Update
            // call.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            panel.ID = "SystemUpdatePanel";
            return panel;
        }

        private ListItem __BuildControlImportTypeBlankItem()
        {
            ListItem item = new ListItem();
            // The empty placeholder for the top-level entity list has the same role as the blank
            // system entry.
            item.Value = "";
            item.Text = "";
            return item;
        }

        private void __BuildControlImportTypeItems(ListItemCollection items)
        {
            items.Add(__BuildControlImportTypeBlankItem());
        }

        private DropDownList __BuildControlImportTypeDD()
        {
            DropDownList dropDown = new DropDownList();
            ImportTypeDD = dropDown;
            dropDown.TemplateControl = this;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "ImportTypeDD";
            // As with the system list, binding replaces the static blank item instead of keeping
            // it on top.
            dropDown.AppendDataBoundItems = false;
            // Bound items must expose Id for the value and Name for the text, unlike the system
            // list's Key and Value.
            dropDown.DataValueField = "Id";
            dropDown.DataTextField = "Name";
            // A selection change posts back at once and raises ImportTypeDD_SelectedIndexChanged.
            // Because the list is a child of ImportTypeUpdatePanel, the panel refreshes.
            dropDown.AutoPostBack = true;
            __BuildControlImportTypeItems(dropDown.Items);
            dropDown.SelectedIndexChanged += ImportTypeDD_SelectedIndexChanged;
            return dropDown;
        }

        private savecallback_savecallbackcontrol_ascx __BuildControlImportTypeSaveCallBack()
        {
            savecallback_savecallbackcontrol_ascx callBack = new savecallback_savecallbackcontrol_ascx();
            ImportTypeSaveCallBack = callBack;
            callBack.InitializeAsUserControl(Page);
            callBack.ID = "ImportTypeSaveCallBack";
            // The text warns that changing the top table id invalidates the transform setup. The
            // user's answer comes back through the Save or Cancel handler wired below.
            callBack.ConfirmationText = "Changing the top table id will invalidate the Transform Setup. Do you wish to continue?";
            callBack.ConfirmationTitle = "Confirmation";
            // The target control is assigned only in the DataBinding handler, so this callback has
            // no control set by this class until DataBind runs.
            callBack.DataBinding += __DataBindingImportTypeSaveCallBack;
            callBack.Save += ImportTypeSaveCallBack_Save;
            callBack.Cancel += ImportTypeSaveCallBack_Cancel;
            return callBack;
        }

        public void __DataBindingImportTypeSaveCallBack(object sender, EventArgs e)
        {
            savecallback_savecallbackcontrol_ascx callBack = (savecallback_savecallbackcontrol_ascx)sender;
            // Points the confirmation callback at the top-level entity dropdown. ImportTypeDD must
            // already exist, which holds because the dropdown is added to the same container just
            // before this callback.
            callBack.Control = ImportTypeDD;
        }

        private void __BuildControlImportTypeContent(Control container)
        {
            IParserAccessor parser = container;
            // Adds the Top Level Entity label paragraph before the dropdown. The callback control
            // is placed after the closing paragraph, outside it.
            parser.AddParsedSubObject(new LiteralControl("\r\n                        <p>\r\n                            <span class=\"inputname\">Top Level Entity</span>\r\n                            "));
            // The dropdown must be built before the callback. The callback's binding handler reads
            // the ImportTypeDD field that this call sets.
            parser.AddParsedSubObject(__BuildControlImportTypeDD());
            parser.AddParsedSubObject(new LiteralControl("\r\n                        </p>\r\n                        "));
            parser.AddParsedSubObject(__BuildControlImportTypeSaveCallBack());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
        }

        private AsyncPostBackTrigger __BuildControlImportTypeRefreshTrigger()
        {
            AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
            // The trigger names the Refresh button by string ID, and that button lives in
            // ButtonP1UpdatePanel. A click on it refreshes this panel too. If the button's ID
            // changes, this trigger and the two others like it can no longer find it.
            trigger.ControlID = "RefreshPreviewButton";
            return trigger;
        }

        private void __BuildControlImportTypeTriggers(UpdatePanelTriggerCollection triggers)
        {
            triggers.Add(__BuildControlImportTypeRefreshTrigger());
        }

        private UpdatePanel __BuildControlImportTypeUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            ImportTypeUpdatePanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlImportTypeContent);
            // Conditional mode limits refreshes of this panel to its children's postbacks, the
            // Refresh trigger added next, or explicit Update calls.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            panel.ID = "ImportTypeUpdatePanel";
            __BuildControlImportTypeTriggers(panel.Triggers);
            return panel;
        }

        private CheckBox __BuildControlAllFieldsCheckBox()
        {
            CheckBox checkBox = new CheckBox();
            // This checkbox is labelled "Force field selection on top level entity". It has no
            // AutoPostBack or handler, so its state is read only when some other control posts
            // back.
            AllFieldsCheckBox = checkBox;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "AllFieldsCheckBox";
            return checkBox;
        }

        private TextBox __BuildControlFilterTextBox()
        {
            TextBox textBox = new TextBox();
            FilterTextBox = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "FilterTextBox";
            textBox.CssClass = "textfield large";
            textBox.Height = new Unit(110d, UnitType.Pixel);
            // Multi-line, 110 pixels high, for a result filter statement. Like the checkbox, its
            // text reaches the server only with another control's postback.
            textBox.TextMode = TextBoxMode.MultiLine;
            return textBox;
        }

        private savecallback_savecallbackcontrol_ascx __BuildControlDestructiveChangesSaveCallBack()
        {
            savecallback_savecallbackcontrol_ascx callBack = new savecallback_savecallbackcontrol_ascx();
            // This callback asks for confirmation before fields are deleted and is reachable
            // through the inherited field.
            DestructiveChangesSaveCallBack = callBack;
            callBack.InitializeAsUserControl(Page);
            callBack.ID = "DestructiveChangesSaveCallBack";
            callBack.ConfirmationTitle = "Changes Detected";
            callBack.ConfirmationText = "Are you sure you want to delete these fields?";
            // Save and Cancel are both routed to DestructiveChangesSaveCallBack_Confirm, so that
            // one handler receives either outcome.
            callBack.Save += DestructiveChangesSaveCallBack_Confirm;
            // This callback has no DataBinding handler, so, unlike ImportTypeSaveCallBack, no
            // target control is assigned to it here.
            callBack.Cancel += DestructiveChangesSaveCallBack_Confirm;
            return callBack;
        }

        private Tools.PageView __BuildControlTransformSetupPage()
        {
            Tools.PageView pageView = new Tools.PageView();
            TransformSetupPage = pageView;
            pageView.ApplyStyleSheetSkin(Page);
            pageView.ID = "TransformSetupPage";
            IParserAccessor parser = pageView;
            // The file layout page stacks, inside one inputarea div: identifier, description,
            // priority, system panel, top-level entity panel, force-selection checkbox and filter
            // box. The destructive-changes callback comes after that div.
            parser.AddParsedSubObject(new LiteralControl("\r\n            <div class=\"inputarea\">\r\n                "));
            parser.AddParsedSubObject(__BuildControlTransformIdControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
            parser.AddParsedSubObject(__BuildControlDescriptionControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
            parser.AddParsedSubObject(__BuildControlTransformPriorityControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
            // The system and top-level entity selectors sit in separate update panels, so each can
            // refresh without re-rendering the rest of the page.
            parser.AddParsedSubObject(__BuildControlSystemUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
            parser.AddParsedSubObject(__BuildControlImportTypeUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                <p>\r\n                    <span class=\"inputname\">Force field selection on top level entity.</span>\r\n                    "));
            parser.AddParsedSubObject(__BuildControlAllFieldsCheckBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </p>\r\n                <p>\r\n                    <span class=\"inputname\">Result Filter Statement</span>\r\n                    "));
            parser.AddParsedSubObject(__BuildControlFilterTextBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    <span class=\"formhelp\"></span>\r\n                </p>\r\n            </div>\r\n            "));
            parser.AddParsedSubObject(__BuildControlDestructiveChangesSaveCallBack());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            return pageView;
        }

        // field mapping page
        private DropDownList __BuildControlTransactionIdentifierDropDown()
        {
            DropDownList dropDown = new DropDownList();
            TransactionIdentifierDropDown = dropDown;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "TransactionIdentifierDropDown";
            // AutoPostBack raises the handler below on every change. The dropdown's ID is also
            // named as a trigger of FieldMappingGridUpdatePanel, so a change refreshes the grid
            // panel as well as its own panel.
            dropDown.AutoPostBack = true;
            // No data text or value fields are set here, so any binding uses the list control's
            // defaults.
            dropDown.CssClass = "small";
            dropDown.SelectedIndexChanged += TransactionIdentifierDropDown_OnSelectedIndexChanged;
            return dropDown;
        }

        private Panel __BuildControlHeirarchicalSelectionPanel()
        {
            Panel panel = new Panel();
            // The panel holds the Entity label and dropdown as one control, reachable through the
            // inherited field.
            HeirarchicalSelectionPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "HeirarchicalSelectionPanel";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Entity</span>\r\n                                    "));
            parser.AddParsedSubObject(__BuildControlTransactionIdentifierDropDown());
            // The help text tells the user to pick the transaction id to edit. That choice drives
            // the grid refresh through the trigger described above.
            parser.AddParsedSubObject(new LiteralControl("\r\n                                    <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                </p>\r\n                            "));
            return panel;
        }

        private TextBox __BuildControlParentIdTextBox()
        {
            TextBox textBox = new TextBox();
            ParentIdTextBox = textBox;
            textBox.ApplyStyleSheetSkin(Page);
            textBox.ID = "ParentIdTextBox";
            textBox.CssClass = "textfield small";
            // Disabled, so it is shown read-only. Browsers do not submit disabled inputs, so the
            // user cannot change the parent entity through the form.
            textBox.Enabled = false;
            return textBox;
        }

        private Panel __BuildControlTransactionControlsPanel()
        {
            Panel panel = new Panel();
            TransactionControlsPanel = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "TransactionControlsPanel";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                            "));
            // The hierarchical selection panel is nested inside the transaction panel, so both the
            // Entity row and the Parent Entity row belong to TransactionControlsPanel.
            parser.AddParsedSubObject(__BuildControlHeirarchicalSelectionPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                            <p>\r\n                                <span class=\"inputname\">Parent Entity</span>\r\n                                "));
            parser.AddParsedSubObject(__BuildControlParentIdTextBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                            </p>\r\n                        "));
            return panel;
        }

        /// <summary>
        /// Template callback for TransactionUpdatePanel. It adds the transaction controls panel
        /// between whitespace literals.
        /// </summary>
        private void __BuildControlTransactionContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            parser.AddParsedSubObject(__BuildControlTransactionControlsPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
        }

        private AsyncPostBackTrigger __BuildControlTransactionRefreshTrigger()
        {
            AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
            // Also targets the Refresh button by string ID, so a click on Refresh re-renders the
            // Entity and Parent Entity rows.
            trigger.ControlID = "RefreshPreviewButton";
            return trigger;
        }

        private void __BuildControlTransactionTriggers(UpdatePanelTriggerCollection triggers)
        {
            triggers.Add(__BuildControlTransactionRefreshTrigger());
        }

        private UpdatePanel __BuildControlTransactionUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            TransactionUpdatePanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlTransactionContent);
            panel.ID = "TransactionUpdatePanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            // Triggers are added to the panel's own collection. The template itself is
            // instantiated later.
            __BuildControlTransactionTriggers(panel.Triggers);
            return panel;
        }

        private GridGrouping.GridVisibleColumnDescriptor __BuildControlNameVisibleColumn()
        {
            // This column is listed among the visible columns. Its name must match a column
            // defined in Columns below.
            GridGrouping.GridVisibleColumnDescriptor column = new GridGrouping.GridVisibleColumnDescriptor();
            column.Name = "name";
            return column;
        }

        private GridGrouping.GridVisibleColumnDescriptor __BuildControlImportVisibleColumn()
        {
            GridGrouping.GridVisibleColumnDescriptor column = new GridGrouping.GridVisibleColumnDescriptor();
            column.Name = "import";
            return column;
        }

        private GridGrouping.GridVisibleColumnDescriptor __BuildControlTypeVisibleColumn()
        {
            GridGrouping.GridVisibleColumnDescriptor column = new GridGrouping.GridVisibleColumnDescriptor();
            column.Name = "type";
            return column;
        }

        /// <summary>
        /// Only name, import and type are listed as visible columns, in that order. The hashcode
        /// column is defined in Columns but left out here, so it is not displayed.
        /// </summary>
        private void __BuildControlVisibleColumns(GridGrouping.GridVisibleColumnDescriptorCollection columns)
        {
            columns.Add(__BuildControlNameVisibleColumn());
            columns.Add(__BuildControlImportVisibleColumn());
            columns.Add(__BuildControlTypeVisibleColumn());
        }

        private GridGrouping.GridColumnDescriptor __BuildControlHashCodeColumn()
        {
            GridGrouping.GridColumnDescriptor column = new GridGrouping.GridColumnDescriptor();
            column.Name = "hashcode";
            // MappingName ties the column to the hashcode field of the bound data. Name is what
            // VisibleColumns refers to.
            column.MappingName = "hashcode";
            column.HeaderText = "HashCode";
            column.Width = 80;
            return column;
        }

        private GridGrouping.GridColumnDescriptor __BuildControlNameColumn()
        {
            GridGrouping.GridColumnDescriptor column = new GridGrouping.GridColumnDescriptor();
            column.Name = "name";
            column.MappingName = "name";
            column.HeaderText = "Field Name";
            column.Width = 80;
            return column;
        }

        /// <summary>
        /// Built once per templated cell, so each row gets its own checkbox instance bound to that
        /// row.
        /// </summary>
        private CheckBox __BuildControlImportCheckBox()
        {
            CheckBox checkBox = new CheckBox();
            checkBox.TemplateControl = this;
            checkBox.ApplyStyleSheetSkin(Page);
            checkBox.ID = "ImportCheckBox";
            checkBox.Width = new Unit(100d, UnitType.Percentage);
            // The checked state is set only during binding, so the box shows the row's value only
            // after the grid binds.
            checkBox.DataBinding += __DataBindingImportCheckBox;
            return checkBox;
        }

        public void __DataBindingImportCheckBox(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            // Inside an item template, BindingContainer is the grid's templated cell. The cast
            // would throw if this template were used in any other container.
            GridGrouping.GridCellTemplated cell = (GridGrouping.GridCellTemplated)checkBox.BindingContainer;
            // GetBoolFieldValue reads the import value of the row behind this cell and sets the
            // checkbox from it.
            checkBox.Checked = GetBoolFieldValue(cell);
        }

        private void __BuildControlImportColumnTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                            "));
            parser.AddParsedSubObject(__BuildControlImportCheckBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
        }

        private GridGrouping.GridColumnDescriptor __BuildControlImportColumn()
        {
            GridGrouping.GridColumnDescriptor column = new GridGrouping.GridColumnDescriptor();
            // ItemTemplate replaces the plain cell text with the checkbox template. Every cell in
            // the import column instantiates it separately.
            column.ItemTemplate = new CompiledTemplateBuilder(__BuildControlImportColumnTemplate);
            column.Name = "import";
            column.MappingName = "import";
            column.HeaderText = "Import";
            column.Width = 80;
            return column;
        }

        private DropDownList __BuildControlFieldTypeDropDown()
        {
            DropDownList dropDown = new DropDownList();
            dropDown.TemplateControl = this;
            dropDown.ApplyStyleSheetSkin(Page);
            dropDown.ID = "FieldTypeDropDown";
            dropDown.Width = new Unit(100d, UnitType.Percentage);
            // Only DataValueField is set, and it reads a "Value" member from each item returned by
            // GetFieldTypeList.
            dropDown.DataValueField = "Value";
            dropDown.DataBinding += __DataBindingFieldTypeDropDown;
            return dropDown;
        }

        public void __DataBindingFieldTypeDropDown(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            GridGrouping.GridCellTemplated cell = (GridGrouping.GridCellTemplated)dropDown.BindingContainer;
            // DataSource is set inside the DataBinding event. The list reads its data after this
            // event, so it fills from GetFieldTypeList in the same binding pass.
            dropDown.DataSource = GetFieldTypeList();
            // GetTypeDropDownValue returns a position in the field type list, not a value. The
            // list control holds a selected index that is set before its items exist and applies
            // it once binding has added them, so the index must fall within that list's item
            // count.
            dropDown.SelectedIndex = GetTypeDropDownValue(cell);
        }

        private void __BuildControlTypeColumnTemplate(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                            "));
            parser.AddParsedSubObject(__BuildControlFieldTypeDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
        }

        private GridGrouping.GridColumnDescriptor __BuildControlTypeColumn()
        {
            GridGrouping.GridColumnDescriptor column = new GridGrouping.GridColumnDescriptor();
            // As with the import column, each type cell builds its own dropdown from this
            // template.
            column.ItemTemplate = new CompiledTemplateBuilder(__BuildControlTypeColumnTemplate);
            column.Name = "type";
            column.MappingName = "type";
            column.HeaderText = "Type";
            column.Width = 80;
            return column;
        }

        private void __BuildControlColumns(GridGrouping.GridColumnDescriptorCollection columns)
        {
            // Defines four columns: hashcode, name, import and type. Only the last three are
            // listed as visible above.
            columns.Add(__BuildControlHashCodeColumn());
            columns.Add(__BuildControlNameColumn());
            columns.Add(__BuildControlImportColumn());
            columns.Add(__BuildControlTypeColumn());
        }

        private void __BuildControlTableDescriptor(GridGrouping.GridTableDescriptor tableDescriptor)
        {
            // New, edit and remove are turned off at the table level, so the grid offers no
            // built-in row editing.
            tableDescriptor.AllowNew = false;
            tableDescriptor.AllowEdit = false;
            tableDescriptor.AllowRemove = false;
            // Visible columns are set before the column definitions. Both refer to columns by the
            // same names.
            __BuildControlVisibleColumns(tableDescriptor.VisibleColumns);
            __BuildControlColumns(tableDescriptor.Columns);
        }

        private GridGrouping.ButtonBarItem __BuildControlStartEditItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.Tooltip = "Start Edit";
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlSaveChangesItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.Tooltip = "Save Changes";
            // This button is hidden along with cancel, add, delete and refresh. Start Edit leaves
            // Visible at its default.
            item.Visible = false;
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlCancelChangesItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.Tooltip = "Cancel Changes";
            item.Visible = false;
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlAddNewItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.ButtonBarItemType = GridGrouping.ButtonBarItemType.AddNew;
            item.Visible = false;
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlDeleteItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.ButtonBarItemType = GridGrouping.ButtonBarItemType.Delete;
            item.Visible = false;
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlRefreshItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.ButtonBarItemType = GridGrouping.ButtonBarItemType.Refresh;
            item.Visible = false;
            return item;
        }

        private GridGrouping.ButtonBarItem __BuildControlPageNumbersItem()
        {
            GridGrouping.ButtonBarItem item = new GridGrouping.ButtonBarItem();
            item.ButtonBarItemType = GridGrouping.ButtonBarItemType.PageNumbers;
            // Page numbers is the one item set visible explicitly, so the bar mainly serves to
            // page through the 15-row pages.
            item.Visible = true;
            return item;
        }

        /// <summary>
        /// The add order sets the button order on the pager bar.
        /// </summary>
        private void __BuildControlPagerBarItems(GridGrouping.BarItemCollection items)
        {
            items.Add(__BuildControlStartEditItem());
            items.Add(__BuildControlSaveChangesItem());
            items.Add(__BuildControlCancelChangesItem());
            items.Add(__BuildControlAddNewItem());
            items.Add(__BuildControlDeleteItem());
            items.Add(__BuildControlRefreshItem());
            items.Add(__BuildControlPageNumbersItem());
        }

        private GridGrouping.PagerBar __BuildControlPagerBar()
        {
            GridGrouping.PagerBar pagerBar = new GridGrouping.PagerBar();
            // Button background uses the system control colour taken from System.Drawing.
            pagerBar.ButtonBackColor = SystemColors.Control;
            __BuildControlPagerBarItems(pagerBar.BarItems);
            return pagerBar;
        }

        private void __BuildControlButtonBars(GridGrouping.ButtonBarCollection buttonBars)
        {
            buttonBars.Add(__BuildControlPagerBar());
        }

        private GridGrouping.GridGroupingControl __BuildControlFieldMappingGrid()
        {
            GridGrouping.GridGroupingControl grid = new GridGrouping.GridGroupingControl();
            FieldMappingGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(Page);
            grid.ID = "FieldMappingGrid";
            grid.BorderCollapse = GridGrouping.BorderCollapse.Collapse;
            grid.DragSelectionBackColor = Color.Yellow;
            grid.AutoFormat = "VS 2008";
            // DataMember selects which member of the bound data source the grid reads rows from.
            grid.DataMember = "DefaultView";
            // The grid keeps its data source in view state, so it can rebuild rows on postback
            // without rebinding. Page size grows with the number of rows held.
            grid.DataSourceCachingMode = GridGroupingCommon.DataSourceCachingMode.ViewState;
            grid.ShowGroupDropArea = false;
            // With callbacks disabled, grid actions such as paging use regular postbacks. Because
            // the grid is inside FieldMappingGridUpdatePanel, those postbacks refresh that panel
            // asynchronously.
            grid.EnableCallbacks = false;
            // With 15 rows per page and 7 page buttons: 100 rows make 7 pages (100 / 15 = 6.67,
            // rounded up), so every number fits. 200 rows make 14 pages, and only seven page
            // buttons show at a time.
            grid.PageSize = 15;
            grid.PageIndexButtonCount = 7;
            grid.PostBackOnRowDblClick = false;
            __BuildControlTableDescriptor(grid.TableDescriptor);
            __BuildControlButtonBars(grid.ButtonBars);
            // Pager button clicks go to FieldMappingGrid_BarButtonItemClicked in the base class.
            grid.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            // Row update events from the grid's data source handling go to
            // FieldMappingGrid_DataSourceControlRowUpdating.
            grid.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;
            return grid;
        }

        private void __BuildControlFieldMappingGridContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            parser.AddParsedSubObject(__BuildControlFieldMappingGrid());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
        }

        private AsyncPostBackTrigger __BuildControlFieldMappingRefreshTrigger()
        {
            AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
            trigger.ControlID = "RefreshPreviewButton";
            return trigger;
        }

        private AsyncPostBackTrigger __BuildControlTransactionIdentifierTrigger()
        {
            AsyncPostBackTrigger trigger = new AsyncPostBackTrigger();
            // Names the entity dropdown by string ID. Changing the transaction to edit refreshes
            // the grid panel even though the dropdown sits in another update panel.
            trigger.ControlID = "TransactionIdentifierDropDown";
            return trigger;
        }

        /// <summary>
        /// With two triggers, the mapping grid re-renders after a Refresh click or an entity
        /// change, besides its own postbacks.
        /// </summary>
        private void __BuildControlFieldMappingGridTriggers(UpdatePanelTriggerCollection triggers)
        {
            triggers.Add(__BuildControlFieldMappingRefreshTrigger());
            triggers.Add(__BuildControlTransactionIdentifierTrigger());
        }

        private UpdatePanel __BuildControlFieldMappingGridUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            FieldMappingGridUpdatePanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlFieldMappingGridContent);
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            panel.ID = "FieldMappingGridUpdatePanel";
            __BuildControlFieldMappingGridTriggers(panel.Triggers);
            return panel;
        }

        private Tools.PageView __BuildControlFieldMappingPage()
        {
            Tools.PageView pageView = new Tools.PageView();
            FieldMappingPage = pageView;
            pageView.ApplyStyleSheetSkin(Page);
            pageView.ID = "FieldMappingPage";
            IParserAccessor parser = pageView;
            // The field mapping page holds the transaction panel above the grid panel, both inside
            // one inputarea div.
            parser.AddParsedSubObject(new LiteralControl("\r\n            <div class=\"inputarea\">\r\n                "));
            parser.AddParsedSubObject(__BuildControlTransactionUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                "));
            parser.AddParsedSubObject(__BuildControlFieldMappingGridUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </div>\r\n        "));
            return pageView;
        }

        // audit page
        private auditcontrol_ascx __BuildControlAuditControl()
        {
            auditcontrol_ascx control = new auditcontrol_ascx();
            AuditControl = control;
            // The audit user control takes no binding handler or properties here; only its page
            // and ID are set.
            control.InitializeAsUserControl(Page);
            control.ID = "AuditControl";
            return control;
        }

        private Tools.PageView __BuildControlAuditSetupPage()
        {
            Tools.PageView pageView = new Tools.PageView();
            AuditSetupPage = pageView;
            pageView.ApplyStyleSheetSkin(Page);
            pageView.ID = "AuditSetupPage";
            IParserAccessor parser = pageView;
            parser.AddParsedSubObject(new LiteralControl("\r\n            <div>\r\n                "));
            parser.AddParsedSubObject(__BuildControlAuditControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </div>\r\n        "));
            return pageView;
        }

        // flow page
        private workflowsetup_ascx __BuildControlWorkflowSetup()
        {
            workflowsetup_ascx control = new workflowsetup_ascx();
            WorkflowSetup = control;
            control.InitializeAsUserControl(Page);
            control.ID = "WorkflowSetup";
            ((IAttributeAccessor)control).SetAttribute("WorkflowEditModeChange", "WorkflowSetup_WorkflowEditModeChange");
            return control;
        }

        private Tools.PageView __BuildControlFlowSetupPage()
        {
            Tools.PageView pageView = new Tools.PageView();
            FlowSetupPage = pageView;
            pageView.ApplyStyleSheetSkin(Page);
            pageView.ID = "FlowSetupPage";
            IParserAccessor parser = pageView;
            parser.AddParsedSubObject(new LiteralControl("\r\n            "));
            parser.AddParsedSubObject(__BuildControlWorkflowSetup());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            return pageView;
        }

        private Tools.MultiPage __BuildControlTransformSetupMultiPage()
        {
            Tools.MultiPage multiPage = new Tools.MultiPage();
            TransformSetupMultiPage = multiPage;
            multiPage.ApplyStyleSheetSkin(Page);
            multiPage.ID = "TransformSetupMultiPage";
            ((IAttributeAccessor)multiPage).SetAttribute("EnableXHTML", "False");
            multiPage.Height = new Unit(368d, UnitType.Pixel);
            // A fixed 644 by 368 pixel area holds whichever page view the tab strip selects.
            multiPage.Width = new Unit(644d, UnitType.Pixel);
            multiPage.PageCount = 3;
            IParserAccessor parser = multiPage;
            // Page views are added in the same order as the tabs and carry the IDs that the tabs'
            // PageViewID values name.
            parser.AddParsedSubObject(__BuildControlTransformSetupPage());
            parser.AddParsedSubObject(__BuildControlFieldMappingPage());
            parser.AddParsedSubObject(__BuildControlAuditSetupPage());
            parser.AddParsedSubObject(__BuildControlFlowSetupPage());
            return multiPage;
        }

        // buttons
        private Button __BuildControlSaveChangesButton()
        {
            Button button = new Button();
            SaveChangesButton = button;
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "SaveChangesButton";
            button.CssClass = "button groupbottombtn save";
            // Only validators in the RequiredReadCtls group run before SaveChangesButton_Click.
            // The Refresh button shares this group.
            button.ValidationGroup = "RequiredReadCtls";
            button.Text = "Apply";
            button.Click += SaveChangesButton_Click;
            return button;
        }

        private Button __BuildControlRefreshPreviewButton()
        {
            Button button = new Button();
            RefreshPreviewButton = button;
            button.TemplateControl = this;
            button.ApplyStyleSheetSkin(Page);
            // Three update panel triggers refer to this ID as a string.
            button.ID = "RefreshPreviewButton";
            button.CssClass = "button groupbottombtn refresh";
            button.Width = new Unit(90d, UnitType.Pixel);
            button.Text = "Refresh";
            button.ValidationGroup = "RequiredReadCtls";
            // Clicks run RefreshPreviewButton_Click on the server. Through the triggers they also
            // re-render the top-level entity, transaction and mapping grid panels.
            button.Click += RefreshPreviewButton_Click;
            return button;
        }

        private void __BuildControlButtonContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n            <p>\r\n                "));
            parser.AddParsedSubObject(__BuildControlSaveChangesButton());
            // The Close button is plain markup that calls a client-side closeWindow function. It
            // is not a server control, so server code cannot reach it.
            parser.AddParsedSubObject(new LiteralControl("\r\n            </p>\r\n            <p>\r\n                <button id=\"CloseChangesButton\" class=\"button groupbottombtn close\" onclick=\" javascript:closeWindow(); \">\r\n                    Close</button>\r\n            </p>\r\n            <p>\r\n                "));
            parser.AddParsedSubObject(__BuildControlRefreshPreviewButton());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </p>\r\n        "));
        }

        private UpdatePanel __BuildControlButtonP1UpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            ButtonP1UpdatePanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(__BuildControlButtonContent);
            panel.ID = "ButtonP1UpdatePanel";
            // Conditional and without triggers: postbacks from its own buttons refresh it, and the
            // Refresh button's triggers also update the other three panels.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }

        // preview and errors
        private previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl()
        {
            previewgrid_previewgridcontrol_ascx control = new previewgrid_previewgridcontrol_ascx();
            PreviewGridControl = control;
            // The preview grid user control fills the right-hand column. It is set up only with
            // page and ID.
            control.InitializeAsUserControl(Page);
            control.ID = "PreviewGridControl";
            return control;
        }

        private errorreport_ascx __BuildControlErrorReport()
        {
            errorreport_ascx control = new errorreport_ascx();
            ErrorReport = control;
            control.InitializeAsUserControl(Page);
            // The error report sits in its own div below both columns.
            control.ID = "ErrorReport";
            return control;
        }

        /// <summary>
        /// Lays out the whole control: a header table with the tab strip panel, a left column with
        /// the multipage and button panel, a right column with the preview grid, and a closing div
        /// with the error report.
        /// </summary>
        private void __BuildControlTree(sagecrmreader_ascx container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div id=\"masterheader\">\r\n    <table width=\"100%\">\r\n        <tr>\r\n            <td>\r\n                "));
            parser.AddParsedSubObject(__BuildControlTransformSetupTabStripUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n            </td>\r\n        </tr>\r\n    </table>\r\n</div>\r\n<div class=\"content contentleft\">\r\n    "));
            parser.AddParsedSubObject(__BuildControlTransformSetupMultiPage());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            parser.AddParsedSubObject(__BuildControlButtonP1UpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div class=\"content contentright\">\r\n    "));
            parser.AddParsedSubObject(__BuildControlPreviewGridControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div>\r\n    "));
            parser.AddParsedSubObject(__BuildControlErrorReport());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        protected override void FrameworkInitialize()
        {
            // The base initialization runs first. The control tree is then built here, before the
            // control's lifecycle events, so every child exists before view state and posted data
            // are loaded.
            base.FrameworkInitialize();
            __BuildControlTree(this);
        }
    }
}

/*
 * Builds, at run time, the control tree for a screen that edits a form-URL-encoded writer
 * transform, in three tabbed sections plus a preview area and an error report. FrameworkInitialize
 * calls __BuildControlTree, which appends static HTML literals and child controls in render order.
 * Each __BuildControl factory creates one control, stores it in the matching inherited member,
 * applies the page skin, sets its ID and wires its handlers. Update panels and the field mapping
 * grid's edit form get their content from CompiledTemplateBuilder delegates, so those children
 * exist only once the framework instantiates the templates. The __DataBinding handlers run when
 * each control is bound and copy values from base-class members into the controls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace ASP
{
    // ReSharper disable once UnusedMember.Global
    public class formurlencodedwriter_ascx : FormURLEncodedWriter
    {
        /// <summary>
        /// Records the app-relative path of the markup this class stands for, which the
        /// TemplateControl machinery uses as the base when resolving relative paths for this
        /// control.
        /// </summary>
        public formurlencodedwriter_ascx()
        {
            AppRelativeVirtualPath = "~/FormURLEncodedWriter.ascx";
        }

        /// <summary>
        /// Typed view of the request's profile; the cast throws InvalidCastException if
        /// Context.Profile is not a DefaultProfile.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile) this.Context.Profile;

        /// <summary>
        /// Typed view of the running application object; the cast throws InvalidCastException if
        /// the application instance is not global_asax.
        /// </summary>
        protected global_asax ApplicationInstance => (global_asax) this.Context.ApplicationInstance;


        /// <summary>
        /// Runs when the signaler is data-bound. It gives the signaler the transform definition's
        /// hash plus the unique IDs of the field mapping update panel and grid, as strings.
        /// FieldMappingGrid is only assigned when the update panel's content template is built, so
        /// it must exist before binding reaches the signaler.
        /// </summary>
        public void __DataBindingTranformModelSignaler(object sender, EventArgs e)
        {
            TranformModelSignalerCtl target = (TranformModelSignalerCtl) sender;
            object container = target.BindingContainer;
            // If HashCode is numeric, the current culture's number format is applied, so a
            // negative hash takes that culture's negative sign.
            target.TransformHash = Convert.ToString(GetTransformDef().HashCode, CultureInfo.CurrentCulture);
            target.UpdatePanelUniqueId = Convert.ToString(FieldMappingGridUpdatePanel.UniqueID, CultureInfo.CurrentCulture);
            target.FieldMappingGridUniqueId = Convert.ToString(FieldMappingGrid.UniqueID, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Each of these three binding handlers passes the result of GetTransformDef to one child
        /// user control. The call is made once per handler, so one bind of the whole tree calls
        /// GetTransformDef several times.
        /// </summary>
        public void __DataBindingTransformIdControl(object sender, EventArgs e)
        {
            transformidcontrol_ascx target = (transformidcontrol_ascx) sender;
            object container = target.BindingContainer;
            target.TransformDefinition = GetTransformDef();
        }

        public void __DataBindingDescriptionControl(object sender, EventArgs e)
        {
            descriptioncontrol_ascx target = (descriptioncontrol_ascx) sender;
            object container = target.BindingContainer;
            target.TransformDefinition = GetTransformDef();
        }

        public void __DataBindingTransformPriorityControl(object sender, EventArgs e)
        {
            transformpriority_ascx target = (transformpriority_ascx) sender;
            object container = target.BindingContainer;
            target.TransformDefinition = GetTransformDef();
        }

        
        /// <summary>
        /// Fills the post type list from the PostURLType enum. The builder maps DataTextField to
        /// "value" and DataValueField to "key", so every item GetValues returns must expose members
        /// with those names.
        /// </summary>
        public void __DataBindingPostURLTypeDropDown(object sender, EventArgs e)
        {
            DropDownList target = (DropDownList) sender;
            object container = target.BindingContainer;
            target.DataSource = ResourceEnumConverter.GetValues(typeof(PostURLType));
        }

        /// <summary>
        /// Same key/value mapping as the post type list, but over WriterRewriteType. This list
        /// posts back as soon as it changes, which raises
        /// ResponseTypeDropDown_SelectedIndexChanged.
        /// </summary>
        public void __DataBindingResponseTypeDropDown(object sender, EventArgs e)
        {
            DropDownList target = (DropDownList) sender;
            object container = target.BindingContainer;
            target.DataSource = ResourceEnumConverter.GetValues(typeof(WriterRewriteType));
        }


        /// <summary>
        /// Binds the Field Name box inside the grid's edit form. The binding container must be a
        /// GridFormEditCell; if the box were bound anywhere else the cast would throw
        /// InvalidCastException. The text comes from the edited record's "name" column through
        /// GetFieldText.
        /// </summary>
        public void __DataBinding__control34(object sender, EventArgs e)
        {
            TextBox target = (TextBox) sender;
            GridFormEditCell container = (GridFormEditCell) target.BindingContainer;
            target.Text = Convert.ToString(GetFieldText("name", container), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Sets up the per-field editor from the record under edit. Enabled comes from the "export"
        /// column, Name from the "xpath" column and the parameter type from
        /// GetFormUrlParameterType. IsMultipart is the writer-wide flag, so every edited row
        /// receives the same value.
        /// </summary>
        public void __DataBinding__control36(object sender, EventArgs e)
        {
            formurlwriterfieldcontrol_ascx target = (formurlwriterfieldcontrol_ascx) sender;
            GridFormEditCell container = (GridFormEditCell) target.BindingContainer;
            target.Enabled = GetBoolFieldValue("export", container);
            target.Name = Convert.ToString(GetFieldText("xpath", container), CultureInfo.CurrentCulture);
            target.ParameterType = GetFormUrlParameterType(container);
            target.IsMultipart = IsMultipart;
        }

        /// <summary>
        /// Fills the Response JPath box from the edited record's "returnpath" column.
        /// </summary>
        public void __DataBinding__control40(object sender, EventArgs e)
        {
            TextBox target = (TextBox) sender;
            GridFormEditCell container = (GridFormEditCell) target.BindingContainer;
            target.Text = Convert.ToString(GetFieldText("returnpath", container), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Shows or hides the Response JPath panel from ResponseWriteEnabled. A panel with Visible
        /// false renders neither itself nor its children, so ReturnPathTB is also left out of the
        /// page.
        /// </summary>
        public void __DataBinding__control38(object sender, EventArgs e)
        {
            Panel target = (Panel) sender;
            GridFormEditCell container = (GridFormEditCell) target.BindingContainer;
            target.Visible = ResponseWriteEnabled;
        }

        /// <summary>
        /// Fills the transaction list from TransactionIdentifiers. Unlike the two enum lists, this
        /// one maps text to "text" and value to "value".
        /// </summary>
        public void __DataBindingTransactionIdentifierDropDown(object sender, EventArgs e)
        {
            DropDownList target = (DropDownList) sender;
            object container = target.BindingContainer;
            target.DataSource = TransactionIdentifiers();
        }

        /// <summary>
        /// Fills the record return path box with ReturnRecordPath. Convert.ToString turns a null
        /// result into an empty box.
        /// </summary>
        public void __DataBindingRecordPathReturnTextBox(object sender, EventArgs e)
        {
            TextBox target = (TextBox) sender;
            object container = target.BindingContainer;
            target.Text = Convert.ToString(ReturnRecordPath(), CultureInfo.CurrentCulture);
        }


        /// <summary>
        /// Fills the initial return path box with ReturnInitPath, following the same rule as the
        /// record path box.
        /// </summary>
        public void __DataBindingInitPathReturnTextBox(object sender, EventArgs e)
        {
            TextBox target = (TextBox) sender;
            object container = target.BindingContainer;
            target.Text = Convert.ToString(ReturnInitPath(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The base call has to run first. The tree is then built here, before Init, so every child
        /// control takes part in view state and postback processing from the start of the request.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            __BuildControlTree(this);
        }

        /// <summary>
        /// Literals made inside template build methods go through this helper so their
        /// TemplateControl is this writer. Top-level literals and those added by the panel builders
        /// use a plain constructor instead.
        /// </summary>
        private LiteralControl CreateTemplateLiteral(string text)
        {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }

        /// <summary>
        /// The order of AddParsedSubObject calls is the render order. Each literal closes and opens
        /// the HTML around the next control, so moving a call moves the control into a different
        /// div or tab. The setup, field mapping and audit tab divs all start with display:none.
        /// </summary>
        private void __BuildControlTree(formurlencodedwriter_ascx root)
        {
            IParserAccessor parser = root;
            // The signaler comes before the layout div, so it renders outside every tab.
            parser.AddParsedSubObject(__BuildControlTranformModelSignaler());
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));
            parser.AddParsedSubObject(__BuildControlTransformIdControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
            parser.AddParsedSubObject(__BuildControlDescriptionControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
            parser.AddParsedSubObject(__BuildControlTransformPriorityControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
            // The coordinator is the only user control in the setup tab without a DataBinding
            // handler.
            parser.AddParsedSubObject(__BuildControlIOControllerCoordinator());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    <br />\r\n                    <p>\r\n                        <span class=\"inputname\">Post Type</span>\r\n                        "));
            parser.AddParsedSubObject(__BuildControlPostURLTypeDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Rewrite Response Transaction</span>\r\n                        "));
            parser.AddParsedSubObject(__BuildControlResponseTypeDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Make File as Attachment</span>\r\n                        "));
            parser.AddParsedSubObject(__BuildControlMakeFileAsAttachmentChkBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                        <span class=\"formhelp\">When selected will mark the file as downloadable when writing the output to WebAPI.</span>\r\n                    </p>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "));
            // The setup tab's Refresh, Apply and Close buttons sit inside this update panel's
            // template.
            parser.AddParsedSubObject(__BuildControlButtonUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            "));
            // The whole field mapping tab body comes from this update panel's template. The
            // signaler gets this panel's UniqueID.
            parser.AddParsedSubObject(__BuildControlFieldMappingGridUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    "));
            parser.AddParsedSubObject(__BuildControlAuditControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    "));
            parser.AddParsedSubObject(__BuildControlAuditUpdatePanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        "));
            // The preview grid sits in a second content div after the tabs, so it renders no
            // matter which tab div is shown.
            parser.AddParsedSubObject(__BuildControlPreviewGridControl());
            parser.AddParsedSubObject(new LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    "));
            // The error report sits in its own div after the main layout.
            parser.AddParsedSubObject(__BuildControlErrorReport());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }

        /// <summary>
        /// The signaler is a plain control, so it is skinned with ApplyStyleSheetSkin rather than
        /// set up with InitializeAsUserControl as the user controls are.
        /// </summary>
        private TranformModelSignalerCtl __BuildControlTranformModelSignaler()
        {
            TranformModelSignalerCtl control = new TranformModelSignalerCtl();
            TranformModelSignaler = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "TranformModelSignaler";
            control.DataBinding += __DataBindingTranformModelSignaler;
            return control;
        }

        /// <summary>
        /// InitializeAsUserControl ties the child user control to this page so it builds its own
        /// tree before it is added here. The field is assigned first so the member points to the
        /// same instance that gets added.
        /// </summary>
        private transformidcontrol_ascx __BuildControlTransformIdControl()
        {
            transformidcontrol_ascx control = new transformidcontrol_ascx();
            TransformIdControl = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "TransformIdControl";
            control.DataBinding += __DataBindingTransformIdControl;
            return control;
        }

        private descriptioncontrol_ascx __BuildControlDescriptionControl()
        {
            descriptioncontrol_ascx control = new descriptioncontrol_ascx();
            DescriptionControl = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "DescriptionControl";
            control.DataBinding += __DataBindingDescriptionControl;
            return control;
        }

        private transformpriority_ascx __BuildControlTransformPriorityControl()
        {
            transformpriority_ascx control = new transformpriority_ascx();
            TransformPriorityControl = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "TransformPriorityControl";
            control.DataBinding += __DataBindingTransformPriorityControl;
            return control;
        }

        /// <summary>
        /// No DataBinding handler is wired, so binding this writer passes no transform definition
        /// to the coordinator.
        /// </summary>
        private iocontrollercoordinator_ascx __BuildControlIOControllerCoordinator()
        {
            iocontrollercoordinator_ascx control = new iocontrollercoordinator_ascx();
            IOControllerCoordinator = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "IOControllerCoordinator";
            return control;
        }

        /// <summary>
        /// Without AutoPostBack, a new post type reaches the server only with the next postback
        /// raised by another control.
        /// </summary>
        private DropDownList __BuildControlPostURLTypeDropDown()
        {
            DropDownList control = new DropDownList();
            PostURLTypeDropDown = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "PostURLTypeDropDown";
            control.DataTextField = "value";
            control.DataValueField = "key";
            control.DataBinding += __DataBindingPostURLTypeDropDown;
            return control;
        }

        /// <summary>
        /// AutoPostBack makes each change post back at once, and SelectedIndexChanged then runs
        /// ResponseTypeDropDown_SelectedIndexChanged.
        /// </summary>
        private DropDownList __BuildControlResponseTypeDropDown()
        {
            DropDownList control = new DropDownList();
            ResponseTypeDropDown = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "ResponseTypeDropDown";
            control.AutoPostBack = true;
            control.DataTextField = "value";
            control.DataValueField = "key";
            control.DataBinding += __DataBindingResponseTypeDropDown;
            control.SelectedIndexChanged += ResponseTypeDropDown_SelectedIndexChanged;
            return control;
        }

        /// <summary>
        /// No handler or binding is attached; the checkbox's state reaches the server only with
        /// postbacks raised by other controls.
        /// </summary>
        private CheckBox __BuildControlMakeFileAsAttachmentChkBox()
        {
            CheckBox control = new CheckBox();
            MakeFileAsAttachmentChkBox = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "MakeFileAsAttachmentChkBox";
            return control;
        }

        /// <summary>
        /// Each tab has its own Refresh, Apply and Close trio. The three Refresh buttons share
        /// RefreshPreview_Click, and the three Apply buttons share SaveChangesButton_Click.
        /// </summary>
        private Button __BuildControlButton1()
        {
            Button control = new Button();
            Button1 = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "Button1";
            control.CssClass = "button refresh";
            control.Text = "Refresh";
            control.Click += RefreshPreview_Click;
            return control;
        }

        /// <summary>
        /// With ValidationGroup "AllControls", a click runs only the validators in that group
        /// before SaveChangesButton_Click. Validators outside the group do not block the save.
        /// </summary>
        private Button __BuildControlSaveChangesButton()
        {
            Button control = new Button();
            SaveChangesButton = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "SaveChangesButton";
            control.CssClass = "button save";
            control.Text = "Apply";
            control.ValidationGroup = "AllControls";
            control.Click += SaveChangesButton_Click;
            return control;
        }

        /// <summary>
        /// No server Click handler is attached to Close; the same goes for the other two Close
        /// buttons.
        /// </summary>
        private Button __BuildControlCloseButton()
        {
            Button control = new Button();
            CloseButton = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "CloseButton";
            control.CssClass = "button close";
            control.Text = "Close";
            return control;
        }

        /// <summary>
        /// Content template of ButtonUpdatePanel. The framework calls it with the panel's template
        /// container when it instantiates the template, and that is when the three buttons and
        /// their fields are created.
        /// </summary>
        private void __BuildControl__control10(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            <div class=\"leftbuttongrp\">\r\n                                "));
            parser.AddParsedSubObject(__BuildControlButton1());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                "));
            parser.AddParsedSubObject(__BuildControlSaveChangesButton());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n\r\n                                "));
            parser.AddParsedSubObject(__BuildControlCloseButton());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            </div>\r\n                        "));
        }

        /// <summary>
        /// Conditional mode means that on an asynchronous postback the panel re-renders only when a
        /// postback from inside it triggers it or when Update is called on it.
        /// </summary>
        private UpdatePanel __BuildControlButtonUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            ButtonUpdatePanel = control;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control10));
            control.ID = "ButtonUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// The initial return path box is filled only through its DataBinding handler.
        /// </summary>
        private TextBox __BuildControlInitPathReturnTextBox()
        {
            TextBox control = new TextBox();
            InitPathReturnTextBox = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "InitPathReturnTextBox";
            control.CssClass = "textfield large";
            control.DataBinding += __DataBindingInitPathReturnTextBox;
            return control;
        }

        /// <summary>
        /// Wraps the initial return path box together with its "Return Path" label.
        /// </summary>
        private Panel __BuildControlInitPathReturnPanel()
        {
            Panel control = new Panel();
            InitPathReturnPanel = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "InitPathReturnPanel";
            IParserAccessor parser = control;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                                    <p>\r\n                                                        <span class=\"inputname\">Return Path</span>\r\n                                                        "));
            parser.AddParsedSubObject(__BuildControlInitPathReturnTextBox());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                                    </p>\r\n                                                "));
            return control;
        }

        /// <summary>
        /// Content template of InitPathReturnUpdatePanel. It places the path panel inside the
        /// expandable "Initial Return JPath" section.
        /// </summary>
        private void __BuildControl__control18(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                    <p>\r\n                                        <div class=\"ExpandableHeader\">\r\n                                            <img alt=\"plus\" src=\"images/plus.svg\" />\r\n                                            Initial Return JPath\r\n                                        </div>\r\n                                        <div class=\"ExpandableBody\">\r\n                                            <div id=\"InitJSONPathOptions\">\r\n                                                "));
            parser.AddParsedSubObject(__BuildControlInitPathReturnPanel());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                            </div>\r\n                                        </div>\r\n                                    </p>\r\n                                "));
        }

        /// <summary>
        /// This panel is nested in the field mapping panel. With Conditional mode, it can refresh
        /// without redrawing the grid panel's other content.
        /// </summary>
        private UpdatePanel __BuildControlInitPathReturnUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            InitPathReturnUpdatePanel = control;
            control.TemplateControl = this;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control18));
            control.ID = "InitPathReturnUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// Posts back on each change so TransactionIdentifierDropDown_SelectedIndexChanged runs at
        /// once.
        /// </summary>
        private DropDownList __BuildControlTransactionIdentifierDropDown()
        {
            DropDownList control = new DropDownList();
            TransactionIdentifierDropDown = control;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "TransactionIdentifierDropDown";
            control.AutoPostBack = true;
            control.DataTextField = "text";
            control.DataValueField = "value";
            control.DataBinding += __DataBindingTransactionIdentifierDropDown;
            control.SelectedIndexChanged += TransactionIdentifierDropDown_SelectedIndexChanged;
            return control;
        }

        /// <summary>
        /// Holds the transaction selector and its help text. Being a panel, it can be hidden as one
        /// unit.
        /// </summary>
        private Panel __BuildControlHeirarchicalSelectionPanel()
        {
            Panel control = new Panel();
            HeirarchicalSelectionPanel = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "HeirarchicalSelectionPanel";
            IParserAccessor parser = control;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Current Transaction Id</span>\r\n                                    "));
            parser.AddParsedSubObject(__BuildControlTransactionIdentifierDropDown());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                    <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                </p>\r\n                            "));
            return control;
        }

        /// <summary>
        /// The record return path box is filled only through its DataBinding handler.
        /// </summary>
        private TextBox __BuildControlRecordPathReturnTextBox()
        {
            TextBox control = new TextBox();
            RecordPathReturnTextBox = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "RecordPathReturnTextBox";
            control.CssClass = "textfield large";
            control.DataBinding += __DataBindingRecordPathReturnTextBox;
            return control;
        }

        /// <summary>
        /// Content template of RecordPathReturnUpdatePanel. It places the record path box inside
        /// the expandable "Transaction Type Return JPath" section.
        /// </summary>
        private void __BuildControl__control27(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                    <p>\r\n                                        <div class=\"ExpandableHeader\">\r\n                                            <img alt=\"plus\" src=\"images/plus.svg\" />\r\n                                            Transaction Type Return JPath\r\n                                        </div>\r\n                                        <div class=\"ExpandableBody\">\r\n                                            <div id=\"TransactionJSONPathOptions\">\r\n                                                <p>\r\n                                                    <span class=\"inputname\">Return Path</span>\r\n                                                    "));
            parser.AddParsedSubObject(__BuildControlRecordPathReturnTextBox());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                                </p>\r\n                                            </div>\r\n                                        </div>\r\n                                    </p>\r\n                                "));
        }

        /// <summary>
        /// Same Conditional nesting as the initial path panel, so the record path section can
        /// refresh by itself.
        /// </summary>
        private UpdatePanel __BuildControlRecordPathReturnUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            RecordPathReturnUpdatePanel = control;
            control.TemplateControl = this;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control27));
            control.ID = "RecordPathReturnUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// Field Name box in the grid's edit form. It is not stored in a member, because a new
        /// instance is built each time the form template is instantiated, so it has to be found
        /// through its container. Being disabled, it shows the name read-only; browsers do not
        /// submit disabled inputs, so the name never comes back from the form.
        /// </summary>
        private TextBox __BuildControl__control34()
        {
            TextBox control = new TextBox();
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "NameTB";
            control.CssClass = "textfield small";
            control.Enabled = false;
            control.DataBinding += __DataBinding__control34;
            return control;
        }

        /// <summary>
        /// Per-field editor in the edit form. Like the other form controls it has no member field
        /// and is set up entirely by __DataBinding__control36.
        /// </summary>
        private formurlwriterfieldcontrol_ascx __BuildControl__control36()
        {
            formurlwriterfieldcontrol_ascx control = new formurlwriterfieldcontrol_ascx();
            control.InitializeAsUserControl(this.Page);
            control.ID = "FormUrlWriterFieldControl";
            control.DataBinding += __DataBinding__control36;
            return control;
        }

        /// <summary>
        /// Response JPath box. Unlike NameTB it is enabled, so its value is posted back with the
        /// edit.
        /// </summary>
        private TextBox __BuildControl__control40()
        {
            TextBox control = new TextBox();
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "ReturnPathTB";
            control.CssClass = "textfield large";
            control.Enabled = true;
            control.DataBinding += __DataBinding__control40;
            return control;
        }

        /// <summary>
        /// The box is added before the DataBinding handler is hooked. On bind, the handler switches
        /// the panel's visibility, so the box shows or hides with it.
        /// </summary>
        private Panel __BuildControl__control38()
        {
            Panel control = new Panel();
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "ReturnFieldPathPanel";
            IParserAccessor parser = control;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                                    <span class=\"inputname\">Response JPath</span>\r\n                                                    "));
            parser.AddParsedSubObject(__BuildControl__control40());
            parser.AddParsedSubObject(new LiteralControl("\r\n                                                "));
            control.DataBinding += __DataBinding__control38;
            return control;
        }

        /// <summary>
        /// Edit form template for a grid record: the name box, the field editor and the response
        /// path panel, in that order.
        /// </summary>
        private void __BuildControl__control32(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                            <div class=\"contentfld\">\r\n                                                <span class=\"inputname\">Field Name</span>\r\n                                                "));
            parser.AddParsedSubObject(__BuildControl__control34());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n\r\n                                                "));
            parser.AddParsedSubObject(__BuildControl__control36());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n\r\n                                                "));
            parser.AddParsedSubObject(__BuildControl__control38());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                            </div>\r\n                                        "));
        }

        /// <summary>
        /// Sets which columns the grid shows and in what order: name, type, export, xpath,
        /// returnpath.
        /// </summary>
        private void __BuildControl__control43(GridVisibleColumnDescriptorCollection columns)
        {
            columns.Add(new GridVisibleColumnDescriptor { Name = "name" });
            columns.Add(new GridVisibleColumnDescriptor { Name = "type" });
            columns.Add(new GridVisibleColumnDescriptor { Name = "export" });
            columns.Add(new GridVisibleColumnDescriptor { Name = "xpath" });
            columns.Add(new GridVisibleColumnDescriptor { Name = "returnpath" });
        }

        /// <summary>
        /// Column definitions with headers and pixel widths. The five widths, 80+80+40+80+80, add
        /// up to 360. The hashcode column is defined here but is not in the visible list built
        /// above.
        /// </summary>
        private void __BuildControl__control49(GridColumnDescriptorCollection columns)
        {
            columns.Add(new GridColumnDescriptor { Name = "hashcode", MappingName = "hashcode", HeaderText = "HashCode", Width = 80 });
            columns.Add(new GridColumnDescriptor { Name = "name", MappingName = "name", HeaderText = "Field Name", Width = 80 });
            columns.Add(new GridColumnDescriptor { Name = "export", MappingName = "export", HeaderText = "Export", Width = 40 });
            columns.Add(new GridColumnDescriptor { Name = "xpath", MappingName = "xpath", HeaderText = "Parameter", Width = 80 });
            columns.Add(new GridColumnDescriptor { Name = "type", MappingName = "type", HeaderText = "Type", Width = 80 });
        }

        /// <summary>
        /// Records can be edited but not added or removed. FormTemplate mode edits a record through
        /// the FormModeTemplate set first, instead of editing inline.
        /// </summary>
        private void __BuildControl__control31(GridTableDescriptor tableDescriptor)
        {
            tableDescriptor.FormModeTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control32));
            tableDescriptor.AllowNew = false;
            tableDescriptor.AllowEdit = true;
            tableDescriptor.AllowRemove = false;
            __BuildControl__control43(tableDescriptor.VisibleColumns);
            __BuildControl__control49(tableDescriptor.Columns);
            EditFormSettings editFormSettings = new EditFormSettings();
            editFormSettings.FormEditMode = TableEditMode.FormTemplate;
            tableDescriptor.EditFormSettings = editFormSettings;
            // A change of the grid's current record runs
            // FieldMappingGrid_CurrentRecordContextChange.
            tableDescriptor.CurrentRecordContextChange += FieldMappingGrid_CurrentRecordContextChange;
        }

        /// <summary>
        /// Pager bar items: the standard Edit, Update, Cancel and Refresh actions, then two
        /// image-only custom items for moving a record up or down. Custom items reach the grid's
        /// BarButtonItemClicked event.
        /// </summary>
        private void __BuildControl__control58(BarItemCollection items)
        {
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Edit });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Update });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Cancel });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Refresh });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Custom, Text = "", ImageUrl = "images/UpArrow.png", Tooltip = "Move Record Up" });
            items.Add(new ButtonBarItem { ButtonBarItemType = ButtonBarItemType.Custom, Text = "", ImageUrl = "images/DownArrow.png", Tooltip = "Move Record Down" });
        }

        /// <summary>
        /// A single pager bar, given the system control colour for its buttons, hosts the items
        /// above.
        /// </summary>
        private void __BuildControl__control56(ButtonBarCollection buttonBars)
        {
            PagerBar pagerBar = new PagerBar();
            pagerBar.ButtonBackColor = SystemColors.Control;
            __BuildControl__control58(pagerBar.BarItems);
            buttonBars.Add(pagerBar);
        }

        /// <summary>
        /// Field mapping grid. It is built inside the update panel's template, so FieldMappingGrid
        /// is assigned only when that template is instantiated.
        /// </summary>
        private GridGroupingControl __BuildControlFieldMappingGrid()
        {
            GridGroupingControl control = new GridGroupingControl();
            FieldMappingGrid = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "FieldMappingGrid";
            control.BorderCollapse = BorderCollapse.Collapse;
            control.DragSelectionBackColor = Color.Yellow;
            control.AutoFormat = "VS 2008";
            control.DataMember = "DefaultView";
            // The grid is told not to cache its data source.
            control.DataSourceCachingMode = DataSourceCachingMode.None;
            control.ShowGroupDropArea = false;
            // With grid callbacks off, grid actions use ordinary postbacks. Because the grid sits
            // inside an update panel, these postbacks are handled asynchronously and refresh that
            // panel.
            control.EnableCallbacks = false;
            // 15 rows per page. For example, 40 mappings split into pages of 15, 15 and 10, and at
            // most 7 page number buttons are shown at once.
            control.PageSize = 15;
            control.PageIndexButtonCount = 7;
            // Double-clicking a row posts back.
            control.PostBackOnRowDblClick = true;
            __BuildControl__control31(control.TableDescriptor);
            __BuildControl__control56(control.ButtonBars);
            // Bar item clicks, pre-render and row updates from the data source control each go to
            // their own base-class handler.
            control.BarButtonItemClicked += FieldMappingGrid_BarButtonItemClicked;
            control.PreRender += FieldMappingGrid_PreRender;
            control.DataSourceControlRowUpdating += FieldMappingGrid_DataSourceControlRowUpdating;
            return control;
        }

        /// <summary>
        /// Field mapping copy of the setup tab's Refresh button, on the same handler.
        /// </summary>
        private Button __BuildControlFldMapRefreshBtn()
        {
            Button control = new Button();
            FldMapRefreshBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "FldMapRefreshBtn";
            control.CssClass = "button refresh";
            control.Text = "Refresh";
            control.Click += RefreshPreview_Click;
            return control;
        }

        /// <summary>
        /// Field mapping copy of the Apply button, with the same validation group and handler.
        /// </summary>
        private Button __BuildControlFldMapSaveBtn()
        {
            Button control = new Button();
            FldMapSaveBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "FldMapSaveBtn";
            control.CssClass = "button save";
            control.Text = "Apply";
            control.ValidationGroup = "AllControls";
            control.Click += SaveChangesButton_Click;
            return control;
        }

        /// <summary>
        /// Field mapping copy of the Close button, again with no server handler.
        /// </summary>
        private Button __BuildControlFldMapCloseBtn()
        {
            Button control = new Button();
            FldMapCloseBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "FldMapCloseBtn";
            control.CssClass = "button close";
            control.Text = "Close";
            return control;
        }

        /// <summary>
        /// Content template of FldMapButtonUpdatePanel, using the same layout as the setup tab's
        /// buttons.
        /// </summary>
        private void __BuildControl__control66(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                    <div class=\"leftbuttongrp\">\r\n                                        "));
            parser.AddParsedSubObject(__BuildControlFldMapRefreshBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                    </div>\r\n                                    <div class=\"middlerightgrp\">\r\n                                        "));
            parser.AddParsedSubObject(__BuildControlFldMapSaveBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n\r\n                                        "));
            parser.AddParsedSubObject(__BuildControlFldMapCloseBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                                    </div>\r\n                                "));
        }

        /// <summary>
        /// Conditional mode, so the buttons refresh only when triggered from inside this panel or
        /// updated explicitly.
        /// </summary>
        private UpdatePanel __BuildControlFldMapButtonUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            FldMapButtonUpdatePanel = control;
            control.TemplateControl = this;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control66));
            control.ID = "FldMapButtonUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// Content template of the field mapping tab. In order it holds the initial path section,
        /// the transaction selector, the record path section, the grid and the button bar. Every
        /// control named in it is created only when this template is instantiated.
        /// </summary>
        private void __BuildControl__control16(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                    <div class=\"contentOuter\">\r\n                        <div class=\"inputarea\">\r\n                            "));
            parser.AddParsedSubObject(__BuildControlInitPathReturnUpdatePanel());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            "));
            parser.AddParsedSubObject(__BuildControlHeirarchicalSelectionPanel());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            "));
            parser.AddParsedSubObject(__BuildControlRecordPathReturnUpdatePanel());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                "));
            parser.AddParsedSubObject(__BuildControlFieldMappingGrid());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"groupbottombtn\">\r\n                            "));
            parser.AddParsedSubObject(__BuildControlFldMapButtonUpdatePanel());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                        </div>\r\n                    </div>\r\n                "));
        }

        /// <summary>
        /// Its UniqueID and the grid's UniqueID are passed to the signaler when the signaler is
        /// bound.
        /// </summary>
        private UpdatePanel __BuildControlFieldMappingGridUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            FieldMappingGridUpdatePanel = control;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control16));
            control.ID = "FieldMappingGridUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// Audit user control for the audit tab. It has no binding handler, unlike the setup tab's
        /// user controls.
        /// </summary>
        private auditcontrol_ascx __BuildControlAuditControl()
        {
            auditcontrol_ascx control = new auditcontrol_ascx();
            AuditControl = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "AuditControl";
            return control;
        }

        /// <summary>
        /// Audit tab copy of the Refresh button, wired to RefreshPreview_Click.
        /// </summary>
        private Button __BuildControlAuditRefreshBtn()
        {
            Button control = new Button();
            AuditRefreshBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "AuditRefreshBtn";
            control.CssClass = "button refresh";
            control.Text = "Refresh";
            control.Click += RefreshPreview_Click;
            return control;
        }

        /// <summary>
        /// Audit tab copy of the Apply button, validating the "AllControls" group before the save
        /// handler runs.
        /// </summary>
        private Button __BuildControlAuditSaveBtn()
        {
            Button control = new Button();
            AuditSaveBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "AuditSaveBtn";
            control.CssClass = "button save";
            control.Text = "Apply";
            control.ValidationGroup = "AllControls";
            control.Click += SaveChangesButton_Click;
            return control;
        }

        /// <summary>
        /// Audit tab copy of the Close button, with no server handler.
        /// </summary>
        private Button __BuildControlAuditCloseBtn()
        {
            Button control = new Button();
            AuditCloseBtn = control;
            control.TemplateControl = this;
            control.ApplyStyleSheetSkin(this.Page);
            control.ID = "AuditCloseBtn";
            control.CssClass = "button close";
            control.Text = "Close";
            return control;
        }

        /// <summary>
        /// Content template of AuditUpdatePanel, using the same layout as the other tabs' button
        /// groups.
        /// </summary>
        private void __BuildControl__control74(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            <div class=\"leftbuttongrp\">\r\n                                "));
            parser.AddParsedSubObject(__BuildControlAuditRefreshBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                "));
            parser.AddParsedSubObject(__BuildControlAuditSaveBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n\r\n                                "));
            parser.AddParsedSubObject(__BuildControlAuditCloseBtn());
            parser.AddParsedSubObject(CreateTemplateLiteral("\r\n                            </div>\r\n                        "));
        }

        /// <summary>
        /// The audit buttons live in their own Conditional panel, so they refresh apart from the
        /// audit control above them.
        /// </summary>
        private UpdatePanel __BuildControlAuditUpdatePanel()
        {
            UpdatePanel control = new UpdatePanel();
            AuditUpdatePanel = control;
            control.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(__BuildControl__control74));
            control.ID = "AuditUpdatePanel";
            control.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return control;
        }

        /// <summary>
        /// The preview grid user control, built once and placed below the tabs.
        /// </summary>
        private previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl()
        {
            previewgrid_previewgridcontrol_ascx control = new previewgrid_previewgridcontrol_ascx();
            PreviewGridControl = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "PreviewGridControl";
            return control;
        }

        /// <summary>
        /// Save callback control, held as ErrorReport. ClientObjectID gives it the client-side
        /// object name "errorReport".
        /// </summary>
        private savecallback_savecallbackcontrol_ascx __BuildControlErrorReport()
        {
            savecallback_savecallbackcontrol_ascx control = new savecallback_savecallbackcontrol_ascx();
            ErrorReport = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "ErrorReport";
            control.ClientObjectID = "errorReport";
            return control;
        }

    }

}

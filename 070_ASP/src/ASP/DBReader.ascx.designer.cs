namespace ASP {

    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class dbreader_ascx : Pelrobex.IManWebUI.DBReader {

        [System.Diagnostics.DebuggerNonUserCode()]
        public dbreader_ascx() {
            base.AppRelativeVirtualPath = "~/DBReader.ascx";
        }

        /// <summary>
        /// Profile property.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        private Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __BuildControlTranformModelSignaler() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else {
                __ctrl = new Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            this.TranformModelSignaler = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TranformModelSignaler";
            __ctrl.DataBinding += new System.EventHandler(__DataBindingTranformModelSignaler);
            return __ctrl;
        }

        public void __DataBindingTranformModelSignaler(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler = ((Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            System.Web.UI.Control __BindingContainer = TranformModelSignaler.BindingContainer;
            TranformModelSignaler.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
            TranformModelSignaler.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
            TranformModelSignaler.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
        }

        private System.Web.UI.LiteralControl __BuildControl__control2() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            return __ctrl;
        }

        private transformidcontrol_ascx __BuildControlTransformIdControl() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            transformidcontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((transformidcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformidcontrol_ascx))));
            }
            else {
                __ctrl = new transformidcontrol_ascx();
            }
            this.TransformIdControl = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "TransformIdControl";
            __ctrl.DataBinding += new System.EventHandler(__DataBindingTransformIdControl);
            return __ctrl;
        }

        public void __DataBindingTransformIdControl(object sender, System.EventArgs e) {
            transformidcontrol_ascx TransformIdControl = ((transformidcontrol_ascx)(sender));
            System.Web.UI.Control __BindingContainer = TransformIdControl.BindingContainer;
            TransformIdControl.TransformDefinition = this.GetTransformDef();
        }

        private System.Web.UI.LiteralControl __BuildControl__control3() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            return __ctrl;
        }

        private descriptioncontrol_ascx __BuildControlDescriptionControl() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            descriptioncontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((descriptioncontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(descriptioncontrol_ascx))));
            }
            else {
                __ctrl = new descriptioncontrol_ascx();
            }
            this.DescriptionControl = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "DescriptionControl";
            __ctrl.DataBinding += new System.EventHandler(__DataBindingDescriptionControl);
            return __ctrl;
        }

        public void __DataBindingDescriptionControl(object sender, System.EventArgs e) {
            descriptioncontrol_ascx DescriptionControl = ((descriptioncontrol_ascx)(sender));
            System.Web.UI.Control __BindingContainer = DescriptionControl.BindingContainer;
            DescriptionControl.TransformDefinition = this.GetTransformDef();
        }

        private System.Web.UI.LiteralControl __BuildControl__control4() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            return __ctrl;
        }

        private transformpriority_ascx __BuildControlTransformPriorityControl() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            transformpriority_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((transformpriority_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(transformpriority_ascx))));
            }
            else {
                __ctrl = new transformpriority_ascx();
            }
            this.TransformPriorityControl = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "TransformPriorityControl";
            __ctrl.DataBinding += new System.EventHandler(__DataBindingTransformPriorityControl);
            return __ctrl;
        }

        public void __DataBindingTransformPriorityControl(object sender, System.EventArgs e) {
            transformpriority_ascx TransformPriorityControl = ((transformpriority_ascx)(sender));
            System.Web.UI.Control __BindingContainer = TransformPriorityControl.BindingContainer;
            TransformPriorityControl.TransformDefinition = this.GetTransformDef();
        }

        private System.Web.UI.LiteralControl __BuildControl__control5() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            return __ctrl;
        }

        private iocontrollercoordinator_ascx __BuildControlIOControllerCoordinator() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            iocontrollercoordinator_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((iocontrollercoordinator_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(iocontrollercoordinator_ascx))));
            }
            else {
                __ctrl = new iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "IOControllerCoordinator";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control6() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">SQL Statement</span>\r\n                        ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.TextBox __BuildControlSQLStatementTextBox() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.TextBox();
            }
            this.SQLStatementTextBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "SQLStatementTextBox";
            __ctrl.CssClass = "textfield large";
            __ctrl.Height = new System.Web.UI.WebControls.Unit(110d, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control7() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                        ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlSQLStatementTextBoxValidator() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.RequiredFieldValidator __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.SQLStatementTextBoxValidator = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "SQLStatementTextBoxValidator";
            __ctrl.ErrorMessage = "*";
            __ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            __ctrl.SetFocusOnError = true;
            __ctrl.ControlToValidate = "SQLStatementTextBox";
            __ctrl.ValidationGroup = "RequiredReadCtls";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control8() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\"></span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Query Timeout (s)</span>\r\n                        ");
            return __ctrl;
        }

        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlSQLQueryTimeoutTextBox() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            Pelrobex.IManWebUI.Controls.NumericTextbox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                __ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.SQLQueryTimeoutTextBox = __ctrl;
            __ctrl.ID = "SQLQueryTimeoutTextBox";
            __ctrl.CssClass = "textfield small";
            __ctrl.Decimals = 0;
            __ctrl.Minimum = new decimal(new int[] {
                0,
                0,
                0,
                0});
            __ctrl.Maximum = new decimal(new int[] {
                999,
                0,
                0,
                0});
            __ctrl.DataBinding += new System.EventHandler(__DataBindingSQLQueryTimeoutTextBox);
            return __ctrl;
        }

        public void __DataBindingSQLQueryTimeoutTextBox(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.NumericTextbox SQLQueryTimeoutTextBox = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            System.Web.UI.Control __BindingContainer = SQLQueryTimeoutTextBox.BindingContainer;
            SQLQueryTimeoutTextBox.Value = this.QueryTimeout;
        }

        private System.Web.UI.LiteralControl __BuildControl__control9() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The value in seconds before the query times out. Long running queries (anything greater than 15 seconds)\r\n                    will cause instability within the designer. It is recommended that queries are optimised before they're used within IMan.\r\n                        </span>\r\n                    </p>\r\n                    <p>\r\n                        <div class=\"ExpandableHeader\">\r\n                            <img src=\"images/plus.svg\" alt=\"plus\" />\r\n                            Heirarchical Dataset Options\r\n                        </div>\r\n                        <div class=\"ExpandableBody\">\r\n                            <p>\r\n                                <span class=\"inputname\">Heirarchical Dataset</span>\r\n                                ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.CheckBox __BuildControlHeirarchicalCheckBox() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.CheckBox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            this.HeirarchicalCheckBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "HeirarchicalCheckBox";
            __ctrl.EnableViewState = true;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control10() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                <span class=\"formhelp\">Enable heirarchical dataset.</span>\r\n                            </p>\r\n                            ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control12() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    <div>\r\n                                        <p>\r\n                                            <span class=\"inputname\">Heirarchical Field Id</span>\r\n                                            ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.DropDownList __BuildControlHeirarchyFldDropDown() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.DropDownList __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.HeirarchyFldDropDown = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "HeirarchyFldDropDown";
            __ctrl.Height = new System.Web.UI.WebControls.Unit(21d, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.Width = new System.Web.UI.WebControls.Unit(152d, System.Web.UI.WebControls.UnitType.Pixel);
            __ctrl.EnableViewState = true;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control13() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                        </p>\r\n                                    </div>\r\n                                    <div class=\"hierarchy-preview\" title=\"Hierarchy Detection Results\">\r\n                                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Label __BuildControlHeirarchyStatus() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Label __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Label)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Label))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Label();
            }
            this.HeirarchyStatus = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "HeirarchyStatus";
            __ctrl.Width = new System.Web.UI.WebControls.Unit(100d, System.Web.UI.WebControls.UnitType.Percentage);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control14() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    </div>\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control11(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control12());
            __parser.AddParsedSubObject(this.__BuildControlHeirarchyFldDropDown());
            __parser.AddParsedSubObject(this.__BuildControl__control13());
            __parser.AddParsedSubObject(this.__BuildControlHeirarchyStatus());
            __parser.AddParsedSubObject(this.__BuildControl__control14());
        }

        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control16() {
            System.Web.UI.AsyncPostBackTrigger __ctrl = new System.Web.UI.AsyncPostBackTrigger();
            __ctrl.ControlID = "RefreshPreviewButton";
            return __ctrl;
        }

        private void __BuildControl__control15(System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            System.Web.UI.AsyncPostBackTrigger __ctrl1 = this.__BuildControl__control16();
            __ctrl.Add(__ctrl1);
        }

        private System.Web.UI.UpdatePanel __BuildControlUpdatePanel2() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.UpdatePanel2 = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control11));
            __ctrl.ID = "UpdatePanel2";
            __BuildControl__control15(__ctrl.Triggers);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control17() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                        </div>\r\n                    </p>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control19() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlRefreshPreviewButton() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.RefreshPreviewButton = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "RefreshPreviewButton";
            __ctrl.CssClass = "button refresh";
            __ctrl.Text = "Refresh";
            __ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            __ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control20() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlSaveChangesButton() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "SaveChangesButton";
            __ctrl.CssClass = "button save";
            __ctrl.Text = "Apply";
            __ctrl.ValidationGroup = "AllControls";
            __ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            __ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control21() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlCloseButton() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.CloseButton = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "CloseButton";
            __ctrl.CssClass = "button close";
            __ctrl.Text = "Close";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control22() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control18(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control19());
            __parser.AddParsedSubObject(this.__BuildControlRefreshPreviewButton());
            __parser.AddParsedSubObject(this.__BuildControl__control20());
            __parser.AddParsedSubObject(this.__BuildControlSaveChangesButton());
            __parser.AddParsedSubObject(this.__BuildControl__control21());
            __parser.AddParsedSubObject(this.__BuildControlCloseButton());
            __parser.AddParsedSubObject(this.__BuildControl__control22());
        }

        private System.Web.UI.UpdatePanel __BuildControlButtonUpdatePanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control18));
            __ctrl.ID = "ButtonUpdatePanel";
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control23() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control25() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control26() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control27() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Transaction Identifier</span>\r\n                                        ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.DropDownList __BuildControlTransactionIdentifierDropDown() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.DropDownList __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TransactionIdentifierDropDown";
            __ctrl.AutoPostBack = true;
            __ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            __ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control28() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                    </p>\r\n                                ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.Panel __BuildControlHeirarchicalSelectionPanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Panel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "HeirarchicalSelectionPanel";

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control27());
            __parser.AddParsedSubObject(this.__BuildControlTransactionIdentifierDropDown());
            __parser.AddParsedSubObject(this.__BuildControl__control28());
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control29() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Transaction Id</span>\r\n                                    ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.TextBox __BuildControlTransactionIdTextBox() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.TextBox();
            }
            this.TransactionIdTextBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TransactionIdTextBox";
            __ctrl.CssClass = "textfield medium";
            __ctrl.CausesValidation = true;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control30() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.RegularExpressionValidator __BuildControlTranIdRegExValidator() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.RegularExpressionValidator __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.RegularExpressionValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.RegularExpressionValidator();
            }
            this.TranIdRegExValidator = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TranIdRegExValidator";
            __ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            __ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
            __ctrl.SetFocusOnError = true;
            __ctrl.ControlToValidate = "TransactionIdTextBox";
            __ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            __ctrl.ValidationGroup = "AllControls";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control31() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    <span class=\"formhelp\">Enter a transaction Id for import to use in subsequent transformations.</span>\r\n                                </p>\r\n                                ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control32() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Parent Id</span>\r\n                                        ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.DropDownList __BuildControlParentIdentifierDropDown() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.DropDownList __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            this.ParentIdentifierDropDown = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ParentIdentifierDropDown";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control33() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">If this is a child transaction select the parent transaction\r\n                                        identifier, otherwise</span> <span class=\"formhelp\">select blank if transaction is topmost\r\n                                            in heirarchy. NB Only one transaction may be designated topmost.</span>\r\n                                    </p>\r\n                                ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.Panel __BuildControlParentIdentifierPanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Panel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.ParentIdentifierPanel = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ParentIdentifierPanel";

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control32());
            __parser.AddParsedSubObject(this.__BuildControlParentIdentifierDropDown());
            __parser.AddParsedSubObject(this.__BuildControl__control33());
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control34() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            ");
            return __ctrl;
        }

        private System.Web.UI.WebControls.Panel __BuildControlTransactionControlsPanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Panel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Panel();
            }
            this.TransactionControlsPanel = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "TransactionControlsPanel";

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control26());
            __parser.AddParsedSubObject(this.__BuildControlHeirarchicalSelectionPanel());
            __parser.AddParsedSubObject(this.__BuildControl__control29());
            __parser.AddParsedSubObject(this.__BuildControlTransactionIdTextBox());
            __parser.AddParsedSubObject(this.__BuildControl__control30());
            __parser.AddParsedSubObject(this.__BuildControlTranIdRegExValidator());
            __parser.AddParsedSubObject(this.__BuildControl__control31());
            __parser.AddParsedSubObject(this.__BuildControlParentIdentifierPanel());
            __parser.AddParsedSubObject(this.__BuildControl__control34());
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control35() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control24(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control25());
            __parser.AddParsedSubObject(this.__BuildControlTransactionControlsPanel());
            __parser.AddParsedSubObject(this.__BuildControl__control35());
        }

        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control37() {
            System.Web.UI.AsyncPostBackTrigger __ctrl = new System.Web.UI.AsyncPostBackTrigger();
            __ctrl.ControlID = "RefreshPreviewButton";
            return __ctrl;
        }

        private void __BuildControl__control36(System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            System.Web.UI.AsyncPostBackTrigger __ctrl1 = this.__BuildControl__control37();
            __ctrl.Add(__ctrl1);
        }

        private System.Web.UI.UpdatePanel __BuildControlTransactionUpdatePanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.TransactionUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control24));
            __ctrl.ID = "TransactionUpdatePanel";
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __BuildControl__control36(__ctrl.Triggers);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control38() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control40() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"fieldMappingGrid\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control43() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            __ctrl.Name = "position";
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control44() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            __ctrl.Name = "name";
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control45() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            __ctrl.Name = "import";
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control46() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            __ctrl.Name = "type";
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control47() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            __ctrl.Name = "key";
            return __ctrl;
        }

        private void __BuildControl__control42(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl1 = this.__BuildControl__control43();
            __ctrl.Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl2 = this.__BuildControl__control44();
            __ctrl.Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl3 = this.__BuildControl__control45();
            __ctrl.Add(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl4 = this.__BuildControl__control46();
            __ctrl.Add(__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __ctrl5 = this.__BuildControl__control47();
            __ctrl.Add(__ctrl5);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control49() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.Name = "onchangepos";
            __ctrl.MappingName = "onchangepos";
            __ctrl.HeaderText = "On Change Position";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control50() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.Name = "hashcode";
            __ctrl.MappingName = "hashcode";
            __ctrl.HeaderText = "HashCode";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control51() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.Name = "name";
            __ctrl.MappingName = "name";
            __ctrl.HeaderText = "Field Name";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control54() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.CheckBox __BuildControl__control55() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.CheckBox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.CheckBox();
            }
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ImportCheckBox";
            __ctrl.Width = new System.Web.UI.WebControls.Unit(100d, System.Web.UI.WebControls.UnitType.Percentage);
            __ctrl.DataBinding += new System.EventHandler(__DataBinding__control55);
            return __ctrl;
        }

        public void __DataBinding__control55(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox importCheckBox = ((System.Web.UI.WebControls.CheckBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated cell = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)((object)(importCheckBox.BindingContainer)));
            importCheckBox.Checked = this.GetBoolFieldValue(cell);
        }

        private System.Web.UI.LiteralControl __BuildControl__control56() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control53(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control54());
            __parser.AddParsedSubObject(this.__BuildControl__control55());
            __parser.AddParsedSubObject(this.__BuildControl__control56());
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control52() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control53));
            __ctrl.Name = "import";
            __ctrl.MappingName = "import";
            __ctrl.HeaderText = "Import";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control59() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.DropDownList __BuildControl__control60() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.DropDownList __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.DropDownList();
            }
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "FieldTypeDropDown";
            __ctrl.Width = new System.Web.UI.WebControls.Unit(100d, System.Web.UI.WebControls.UnitType.Percentage);
            __ctrl.DataValueField = "Value";
            __ctrl.DataBinding += new System.EventHandler(__DataBinding__control60);
            return __ctrl;
        }

        public void __DataBinding__control60(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList fieldTypeDropDown = ((System.Web.UI.WebControls.DropDownList)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated cell = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)((object)(fieldTypeDropDown.BindingContainer)));
            fieldTypeDropDown.DataSource = this.GetFieldTypeList();
            fieldTypeDropDown.SelectedIndex = this.GetTypeDropDownValue(cell);
        }

        private System.Web.UI.LiteralControl __BuildControl__control61() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control58(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control59());
            __parser.AddParsedSubObject(this.__BuildControl__control60());
            __parser.AddParsedSubObject(this.__BuildControl__control61());
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control57() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control58));
            __ctrl.Name = "type";
            __ctrl.MappingName = "type";
            __ctrl.HeaderText = "Type";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control64() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                    ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControl__control65() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            Pelrobex.IManWebUI.Controls.NumericTextbox __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                __ctrl = new Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ID = "KeyNumTextBox";
            ((System.Web.UI.IAttributeAccessor)(__ctrl)).SetAttribute("DecimalDigits", "0");
            __ctrl.Minimum = new decimal(new int[] {
                0,
                0,
                0,
                0});
            __ctrl.Maximum = new decimal(new int[] {
                99,
                0,
                0,
                0});
            __ctrl.CssClass = "textfield";
            __ctrl.DataBinding += new System.EventHandler(__DataBinding__control65);
            return __ctrl;
        }

        public void __DataBinding__control65(object sender, System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.NumericTextbox keyNumTextBox = ((Pelrobex.IManWebUI.Controls.NumericTextbox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated cell = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)((object)(keyNumTextBox.BindingContainer)));
            keyNumTextBox.Value = System.Convert.ToDecimal(this.GetFieldText(cell));
        }

        private System.Web.UI.LiteralControl __BuildControl__control66() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control63(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control64());
            __parser.AddParsedSubObject(this.__BuildControl__control65());
            __parser.AddParsedSubObject(this.__BuildControl__control66());
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control62() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            __ctrl.ItemTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control63));
            __ctrl.Name = "key";
            __ctrl.MappingName = "key";
            __ctrl.HeaderText = "Key";
            __ctrl.Width = 80;
            return __ctrl;
        }

        private void __BuildControl__control48(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl1 = this.__BuildControl__control49();
            __ctrl.Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl2 = this.__BuildControl__control50();
            __ctrl.Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl3 = this.__BuildControl__control51();
            __ctrl.Add(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl4 = this.__BuildControl__control52();
            __ctrl.Add(__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl5 = this.__BuildControl__control57();
            __ctrl.Add(__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl6 = this.__BuildControl__control62();
            __ctrl.Add(__ctrl6);
        }

        private void __BuildControl__control41(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl) {
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowNew = false;
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowEdit = false;
            ((Syncfusion.Grouping.TableDescriptor)(__ctrl)).AllowRemove = false;
            this.__BuildControl__control42(__ctrl.VisibleColumns);
            this.__BuildControl__control48(__ctrl.Columns);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control70() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.Tooltip = "Start Edit";
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control71() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.Tooltip = "Save Changes";
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = false;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control72() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.Tooltip = "Cancel Changes";
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = false;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control73() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType)(10));
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = false;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control74() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType)(14));
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = false;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control75() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType)(15));
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = false;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control76() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType)(7));
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItem)(__ctrl)).Visible = true;
            return __ctrl;
        }

        private void __BuildControl__control69(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl1 = this.__BuildControl__control70();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl2 = this.__BuildControl__control71();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl3 = this.__BuildControl__control72();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl4 = this.__BuildControl__control73();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl5 = this.__BuildControl__control74();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl6 = this.__BuildControl__control75();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl7 = this.__BuildControl__control76();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl7);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __BuildControl__control68() {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            ((Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBar)(__ctrl)).ButtonBackColor = System.Drawing.SystemColors.Control;
            this.__BuildControl__control69(((Syncfusion.Web.UI.WebControls.Grid.Grouping.Bar)(__ctrl)).BarItems);
            return __ctrl;
        }

        private void __BuildControl__control67(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __ctrl1 = this.__BuildControl__control68();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl1);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlFieldMappingGrid() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "FieldMappingGrid";
            __ctrl.BorderCollapse = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse)(1));
            __ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            __ctrl.AutoFormat = "VS 2008";
            __ctrl.DataMember = "DefaultView";
            __ctrl.DataSourceCachingMode = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode)(0));
            __ctrl.ShowGroupDropArea = false;
            __ctrl.EnableCallbacks = false;
            __ctrl.PageSize = 15;
            __ctrl.PageIndexButtonCount = 7;
            __ctrl.PostBackOnRowDblClick = false;
            this.__BuildControl__control41(__ctrl.TableDescriptor);
            this.__BuildControl__control67(__ctrl.ButtonBars);
            __ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            __ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            __ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            __ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control77() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control39(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control40());
            __parser.AddParsedSubObject(this.__BuildControlFieldMappingGrid());
            __parser.AddParsedSubObject(this.__BuildControl__control77());
        }

        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control79() {
            System.Web.UI.AsyncPostBackTrigger __ctrl = new System.Web.UI.AsyncPostBackTrigger();
            __ctrl.ControlID = "RefreshPreviewButton";
            return __ctrl;
        }

        private System.Web.UI.AsyncPostBackTrigger __BuildControl__control80() {
            System.Web.UI.AsyncPostBackTrigger __ctrl = new System.Web.UI.AsyncPostBackTrigger();
            __ctrl.ControlID = "TransactionIdentifierDropDown";
            return __ctrl;
        }

        private void __BuildControl__control78(System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            System.Web.UI.AsyncPostBackTrigger __ctrl1 = this.__BuildControl__control79();
            __ctrl.Add(__ctrl1);
            System.Web.UI.AsyncPostBackTrigger __ctrl2 = this.__BuildControl__control80();
            __ctrl.Add(__ctrl2);
        }

        private System.Web.UI.UpdatePanel __BuildControlFieldMappingGridUpdatePanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control39));
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __ctrl.ID = "FieldMappingGridUpdatePanel";
            __BuildControl__control78(__ctrl.Triggers);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control81() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                    ");
            return __ctrl;
        }

        private savecallback_savecallbackcontrol_ascx __BuildControlDestructiveChangesSaveCallBack() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            savecallback_savecallbackcontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
            }
            else {
                __ctrl = new savecallback_savecallbackcontrol_ascx();
            }
            this.DestructiveChangesSaveCallBack = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "DestructiveChangesSaveCallBack";
            __ctrl.ConfirmationTitle = "Changes Detected";
            __ctrl.ConfirmationText = "Are you sure you want to delete these fields?";
            __ctrl.IsSaveDialog = true;
            __ctrl.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            __ctrl.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            __ctrl.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            __ctrl.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control82() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control84() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlFldMapRefreshBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "FldMapRefreshBtn";
            __ctrl.CssClass = "button refresh";
            __ctrl.Text = "Refresh";
            __ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            __ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control85() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlFldMapSaveBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "FldMapSaveBtn";
            __ctrl.CssClass = "button save";
            __ctrl.Text = "Apply";
            __ctrl.ValidationGroup = "AllControls";
            __ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            __ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control86() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlFldMapCloseBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "FldMapCloseBtn";
            __ctrl.CssClass = "button close";
            __ctrl.Text = "Close";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control87() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control83(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control84());
            __parser.AddParsedSubObject(this.__BuildControlFldMapRefreshBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control85());
            __parser.AddParsedSubObject(this.__BuildControlFldMapSaveBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control86());
            __parser.AddParsedSubObject(this.__BuildControlFldMapCloseBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control87());
        }

        private System.Web.UI.UpdatePanel __BuildControlFldMapButtonUpdatePanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control83));
            __ctrl.ID = "FldMapButtonUpdatePanel";
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control88() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            return __ctrl;
        }

        private auditcontrol_ascx __BuildControlAuditControl() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            auditcontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((auditcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(auditcontrol_ascx))));
            }
            else {
                __ctrl = new auditcontrol_ascx();
            }
            this.AuditControl = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "AuditControl";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control89() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control91() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlAuditRefreshBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "AuditRefreshBtn";
            __ctrl.CssClass = "button refresh";
            __ctrl.Text = "Refresh";
            __ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            __ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control92() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlAuditSaveBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "AuditSaveBtn";
            __ctrl.CssClass = "button save";
            __ctrl.Text = "Apply";
            __ctrl.ValidationGroup = "AllControls";
            __ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            __ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control93() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n\r\n                                ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private System.Web.UI.WebControls.Button __BuildControlAuditCloseBtn() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = new System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = __ctrl;
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "AuditCloseBtn";
            __ctrl.CssClass = "button close";
            __ctrl.Text = "Close";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control94() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            __ctrl.TemplateControl = ((System.Web.UI.TemplateControl)(this));
            return __ctrl;
        }

        private void __BuildControl__control90(System.Web.UI.Control __ctrl) {
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(this.__BuildControl__control91());
            __parser.AddParsedSubObject(this.__BuildControlAuditRefreshBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control92());
            __parser.AddParsedSubObject(this.__BuildControlAuditSaveBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control93());
            __parser.AddParsedSubObject(this.__BuildControlAuditCloseBtn());
            __parser.AddParsedSubObject(this.__BuildControl__control94());
        }

        private System.Web.UI.UpdatePanel __BuildControlAuditUpdatePanel() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = new System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = __ctrl;
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControl__control90));
            __ctrl.ID = "AuditUpdatePanel";
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control95() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            return __ctrl;
        }

        private previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            previewgrid_previewgridcontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((previewgrid_previewgridcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(previewgrid_previewgridcontrol_ascx))));
            }
            else {
                __ctrl = new previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "PreviewGridControl";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control96() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            return __ctrl;
        }

        private savecallback_savecallbackcontrol_ascx __BuildControlErrorReport() {
            System.IServiceProvider serviceProvider = System.Web.HttpRuntime.WebObjectActivator;
            savecallback_savecallbackcontrol_ascx __ctrl;
            if (serviceProvider != null) {
                __ctrl = ((savecallback_savecallbackcontrol_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(savecallback_savecallbackcontrol_ascx))));
            }
            else {
                __ctrl = new savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "ErrorReport";
            __ctrl.ClientObjectID = "errorReport";
            return __ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control97() {
            System.Web.UI.LiteralControl __ctrl = new System.Web.UI.LiteralControl("\r\n</div>\r\n");
            return __ctrl;
        }

        private void __BuildControlTree(dbreader_ascx __ctrl) {

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));

            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __ctrl1 = this.__BuildControlTranformModelSignaler();
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.LiteralControl __ctrl2 = this.__BuildControl__control2();
            __parser.AddParsedSubObject(__ctrl2);

            transformidcontrol_ascx __ctrl3 = this.__BuildControlTransformIdControl();
            __parser.AddParsedSubObject(__ctrl3);

            System.Web.UI.LiteralControl __ctrl4 = this.__BuildControl__control3();
            __parser.AddParsedSubObject(__ctrl4);

            descriptioncontrol_ascx __ctrl5 = this.__BuildControlDescriptionControl();
            __parser.AddParsedSubObject(__ctrl5);

            System.Web.UI.LiteralControl __ctrl6 = this.__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl6);

            transformpriority_ascx __ctrl7 = this.__BuildControlTransformPriorityControl();
            __parser.AddParsedSubObject(__ctrl7);

            System.Web.UI.LiteralControl __ctrl8 = this.__BuildControl__control5();
            __parser.AddParsedSubObject(__ctrl8);

            iocontrollercoordinator_ascx __ctrl9 = this.__BuildControlIOControllerCoordinator();
            __parser.AddParsedSubObject(__ctrl9);

            System.Web.UI.LiteralControl __ctrl10 = this.__BuildControl__control6();
            __parser.AddParsedSubObject(__ctrl10);

            System.Web.UI.WebControls.TextBox __ctrl11 = this.__BuildControlSQLStatementTextBox();
            __parser.AddParsedSubObject(__ctrl11);

            System.Web.UI.LiteralControl __ctrl12 = this.__BuildControl__control7();
            __parser.AddParsedSubObject(__ctrl12);

            System.Web.UI.WebControls.RequiredFieldValidator __ctrl13 = this.__BuildControlSQLStatementTextBoxValidator();
            __parser.AddParsedSubObject(__ctrl13);

            System.Web.UI.LiteralControl __ctrl14 = this.__BuildControl__control8();
            __parser.AddParsedSubObject(__ctrl14);

            Pelrobex.IManWebUI.Controls.NumericTextbox __ctrl15 = this.__BuildControlSQLQueryTimeoutTextBox();
            __parser.AddParsedSubObject(__ctrl15);

            System.Web.UI.LiteralControl __ctrl16 = this.__BuildControl__control9();
            __parser.AddParsedSubObject(__ctrl16);

            System.Web.UI.WebControls.CheckBox __ctrl17 = this.__BuildControlHeirarchicalCheckBox();
            __parser.AddParsedSubObject(__ctrl17);

            System.Web.UI.LiteralControl __ctrl18 = this.__BuildControl__control10();
            __parser.AddParsedSubObject(__ctrl18);

            System.Web.UI.UpdatePanel __ctrl19 = this.__BuildControlUpdatePanel2();
            __parser.AddParsedSubObject(__ctrl19);

            System.Web.UI.LiteralControl __ctrl20 = this.__BuildControl__control17();
            __parser.AddParsedSubObject(__ctrl20);

            System.Web.UI.UpdatePanel __ctrl21 = this.__BuildControlButtonUpdatePanel();
            __parser.AddParsedSubObject(__ctrl21);

            System.Web.UI.LiteralControl __ctrl22 = this.__BuildControl__control23();
            __parser.AddParsedSubObject(__ctrl22);

            System.Web.UI.UpdatePanel __ctrl23 = this.__BuildControlTransactionUpdatePanel();
            __parser.AddParsedSubObject(__ctrl23);

            System.Web.UI.LiteralControl __ctrl24 = this.__BuildControl__control38();
            __parser.AddParsedSubObject(__ctrl24);

            System.Web.UI.UpdatePanel __ctrl25 = this.__BuildControlFieldMappingGridUpdatePanel();
            __parser.AddParsedSubObject(__ctrl25);

            System.Web.UI.LiteralControl __ctrl26 = this.__BuildControl__control81();
            __parser.AddParsedSubObject(__ctrl26);

            savecallback_savecallbackcontrol_ascx __ctrl27 = this.__BuildControlDestructiveChangesSaveCallBack();
            __parser.AddParsedSubObject(__ctrl27);

            System.Web.UI.LiteralControl __ctrl28 = this.__BuildControl__control82();
            __parser.AddParsedSubObject(__ctrl28);

            System.Web.UI.UpdatePanel __ctrl29 = this.__BuildControlFldMapButtonUpdatePanel();
            __parser.AddParsedSubObject(__ctrl29);

            System.Web.UI.LiteralControl __ctrl30 = this.__BuildControl__control88();
            __parser.AddParsedSubObject(__ctrl30);

            auditcontrol_ascx __ctrl31 = this.__BuildControlAuditControl();
            __parser.AddParsedSubObject(__ctrl31);

            System.Web.UI.LiteralControl __ctrl32 = this.__BuildControl__control89();
            __parser.AddParsedSubObject(__ctrl32);

            System.Web.UI.UpdatePanel __ctrl33 = this.__BuildControlAuditUpdatePanel();
            __parser.AddParsedSubObject(__ctrl33);

            System.Web.UI.LiteralControl __ctrl34 = this.__BuildControl__control95();
            __parser.AddParsedSubObject(__ctrl34);

            previewgrid_previewgridcontrol_ascx __ctrl35 = this.__BuildControlPreviewGridControl();
            __parser.AddParsedSubObject(__ctrl35);

            System.Web.UI.LiteralControl __ctrl36 = this.__BuildControl__control96();
            __parser.AddParsedSubObject(__ctrl36);

            savecallback_savecallbackcontrol_ascx __ctrl37 = this.__BuildControlErrorReport();
            __parser.AddParsedSubObject(__ctrl37);

            System.Web.UI.LiteralControl __ctrl38 = this.__BuildControl__control97();
            __parser.AddParsedSubObject(__ctrl38);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}

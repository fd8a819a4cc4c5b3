namespace ASP {
    /// <summary>
    /// excelreader_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class excelreader_ascx : global::Pelrobex.IManWebUI.ExcelReader {
        
        /// <summary>
        /// __initialized field.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        private static bool @__initialized;
        
        /// <summary>
        /// excelreader_ascx constructor.
        /// </summary>
        /// <remarks>
        /// Auto-generated constructor.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public excelreader_ascx() {
            this.AppRelativeVirtualPath = "~/ExcelReader.ascx";
            if ((global::ASP.excelreader_ascx.@__initialized == false)) {
                global::ASP.excelreader_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Profile property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        /// <remarks>
        /// Auto-generated property.
        /// </remarks>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// __BuildControlTranformModelSignaler() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl __BuildControlTranformModelSignaler() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl();
            }
            this.TranformModelSignaler = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranformModelSignaler";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTranformModelSignaler);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1152,
                        250,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingTranformModelSignaler method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingTranformModelSignaler(object sender, global::System.EventArgs e) {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl = ((global::Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformHash = System.Convert.ToString(this.GetTransformDef().HashCode, System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.UpdatePanelUniqueId = System.Convert.ToString(this.FieldMappingGridUpdatePanel.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
            @__ctrl.FieldMappingGridUniqueId = System.Convert.ToString(this.FieldMappingGrid.UniqueID, System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// __PageInspector_LoadHelper method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            global::System.Type helper = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.Brow" +
                    "serLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3" +
                    "a", false);
            if ((helper != null)) {
                return helper.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// __PageInspector_SetTraceData method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// __BuildControl__control2() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control2() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n<div id=\"formlayout\">\r\n    <div class=\"content\">\r\n        <div id=\"tabElement\" style=\"overflow: hidden;\"></div>\r\n        <div id=\"setupTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1402,
                        287,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTransformIdControl() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformidcontrol_ascx __BuildControlTransformIdControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformidcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformidcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformidcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformidcontrol_ascx();
            }
            this.TransformIdControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformIdControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformIdControl);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1689,
                        111,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingTransformIdControl method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingTransformIdControl(object sender, global::System.EventArgs e) {
            global::ASP.transformidcontrol_ascx @__ctrl = ((global::ASP.transformidcontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// __BuildControl__control3() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control3() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1800,
                        22,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlDescriptionControl() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.descriptioncontrol_ascx __BuildControlDescriptionControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.descriptioncontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.descriptioncontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.descriptioncontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.descriptioncontrol_ascx();
            }
            this.DescriptionControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DescriptionControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingDescriptionControl);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1822,
                        111,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingDescriptionControl method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingDescriptionControl(object sender, global::System.EventArgs e) {
            global::ASP.descriptioncontrol_ascx @__ctrl = ((global::ASP.descriptioncontrol_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// __BuildControl__control4() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control4() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1933,
                        22,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTransformPriorityControl() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.transformpriority_ascx __BuildControlTransformPriorityControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.transformpriority_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.transformpriority_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.transformpriority_ascx))));
            }
            else {
                @__ctrl = new global::ASP.transformpriority_ascx();
            }
            this.TransformPriorityControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "TransformPriorityControl";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingTransformPriorityControl);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        1955,
                        123,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingTransformPriorityControl method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingTransformPriorityControl(object sender, global::System.EventArgs e) {
            global::ASP.transformpriority_ascx @__ctrl = ((global::ASP.transformpriority_ascx)(sender));
            global::System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.TransformDefinition = this.GetTransformDef();
        }
        
        /// <summary>
        /// __BuildControl__control5() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control5() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2078,
                        22,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlIOControllerCoordinator() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.iocontrollercoordinator_ascx __BuildControlIOControllerCoordinator() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.iocontrollercoordinator_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.iocontrollercoordinator_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.iocontrollercoordinator_ascx))));
            }
            else {
                @__ctrl = new global::ASP.iocontrollercoordinator_ascx();
            }
            this.IOControllerCoordinator = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "IOControllerCoordinator";
            @__ctrl.IsBinary = true;
            @__ctrl.DisplayEncodingMethod = false;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2100,
                        145,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control6() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control6() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <p>\r\n                        <span class=\"inputname\">Worksheet Id</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2245,
                        120,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlWorksheetTB() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlWorksheetTB() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.WorksheetTB = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "WorksheetTB";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.Text = "0";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2365,
                        95,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control7() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control7() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The worksheet id to read the data from. Enter a number for the\r\n                        worksheet index or<br />\r\n                            the id referring to the worksheet.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Header Records</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2460,
                        380,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlFieldHeaderTextBox() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlFieldHeaderTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.FieldHeaderTextBox = @__ctrl;
            @__ctrl.ID = "FieldHeaderTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                    0,
                    0,
                    0,
                    0});
            @__ctrl.Maximum = new decimal(new int[] {
                    99,
                    0,
                    0,
                    0});
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2840,
                        126,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control8() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control8() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The number of header records or lines.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Footer Records</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        2966,
                        242,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlFooterTextBox() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControlFooterTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            this.FooterTextBox = @__ctrl;
            @__ctrl.ID = "FooterTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                    0,
                    0,
                    0,
                    0});
            @__ctrl.Maximum = new decimal(new int[] {
                    99,
                    0,
                    0,
                    0});
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        3208,
                        121,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control9() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control9() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">The number of footer records or lines.</span>\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Mapping Style</span>\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        3329,
                        241,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlMappingStyleDropDown() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlMappingStyleDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.MappingStyleDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "MappingStyleDropDown";
            @__ctrl.CssClass = "small";
            @__ctrl.DataValueField = "Key";
            @__ctrl.DataTextField = "Value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingMappingStyleDropDown);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        3570,
                        186,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingMappingStyleDropDown method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingMappingStyleDropDown(object sender, global::System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.MappingStyles();
        }
        
        /// <summary>
        /// __BuildControl__control10() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control10() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        <span class=\"formhelp\">How field mapping is processed when the file schema changes.</span>\r\n                    </p>\r\n                    <div class=\"ExpandableHeader\">\r\n                        <img src=\"images/plus.svg\" alt=\"plus\" />\r\n                        Hierarchical Dataset Options\r\n                    </div>\r\n                    <div class=\"ExpandableBody\">\r\n                        <p>\r\n                            <span class=\"inputname\">Hierarchical Dataset</span>\r\n                            ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        3756,
                        532,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlHeirarchicalTypeDropDown() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlHeirarchicalTypeDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.HeirarchicalTypeDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalTypeDropDown";
            @__ctrl.DataValueField = "key";
            @__ctrl.DataTextField = "value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingHeirarchicalTypeDropDown);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        4288,
                        180,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBindingHeirarchicalTypeDropDown method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBindingHeirarchicalTypeDropDown(object sender, global::System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control Container = ((global::System.Web.UI.Control)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.HierarchicalStyles;
        }
        
        /// <summary>
        /// __BuildControl__control11() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control11() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <span class=\"formhelp\">Enable hierarchical read.</span>\r\n                        </p>\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        4468,
                        141,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control13() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control13() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                <div>\r\n                                    <p>\r\n                                        <span class=\"inputname\">Record Type Field Id</span>\r\n                                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        4706,
                        215,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlHeirarchyFldDropDown() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlHeirarchyFldDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.HeirarchyFldDropDown = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchyFldDropDown";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.EnableViewState = true;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        4921,
                        215,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control14() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control14() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    </p>\r\n                                </div>\r\n                                <div class=\"hierarchy-preview\" title=\"Hierarchy Detection Results\">\r\n                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5136,
                        221,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlHeirarchyStatus() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Label __BuildControlHeirarchyStatus() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Label @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Label)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Label))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Label();
            }
            this.HeirarchyStatus = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchyStatus";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100D, System.Web.UI.WebControls.UnitType.Percentage);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5357,
                        62,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control15() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control15() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                </div>\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5419,
                        70,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control12() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control12(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control13();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlHeirarchyFldDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control14();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Label @__ctrl4;
            @__ctrl4 = this.__BuildControlHeirarchyStatus();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control15();
            @__parser.AddParsedSubObject(@__ctrl5);
        }
        
        /// <summary>
        /// __BuildControl__control17() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger __BuildControl__control17() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control16() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control16(global::System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control17();
            __ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// __BuildControlUpdatePanel2() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlUpdatePanel2() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.UpdatePanel2 = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control12);
            @__ctrl.ID = "UpdatePanel2";
            this.__BuildControl__control16(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        4609,
                        1118,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control18() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control18() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </div>\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5727,
                        120,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control20() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control20() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5970,
                        91,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlRefreshPreviewButton() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlRefreshPreviewButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.RefreshPreviewButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "RefreshPreviewButton";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6061,
                        175,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control21() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control21() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6236,
                        128,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlSaveChangesButton() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlSaveChangesButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.SaveChangesButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "SaveChangesButton";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6364,
                        200,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control22() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control22() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6564,
                        36,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlCloseButton() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlCloseButton() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.CloseButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CloseButton";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6600,
                        132,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control23() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control23() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6732,
                        62,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control19() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control19(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control20();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlRefreshPreviewButton();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control21();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlSaveChangesButton();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control22();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlCloseButton();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control23();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// __BuildControlButtonUpdatePanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlButtonUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.ButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control19);
            @__ctrl.ID = "ButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        5847,
                        1005,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control24() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control24() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"fieldMappingTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        6852,
                        239,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control26() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control26() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7219,
                        30,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control27() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control27() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7305,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control28() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control28() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Transaction Identifier</span>\r\n                                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7397,
                        178,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTransactionIdentifierDropDown() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlTransactionIdentifierDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.TransactionIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdentifierDropDown";
            @__ctrl.AutoPostBack = true;
            @__ctrl.SelectedIndexChanged -= new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            @__ctrl.SelectedIndexChanged += new System.EventHandler(this.TransactionIdentifierDropDown_OnSelectedIndexChanged);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7575,
                        272,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control29() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control29() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">Select the transaction id to edit.</span>\r\n                                    </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7847,
                        182,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlHeirarchicalSelectionPanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlHeirarchicalSelectionPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.HeirarchicalSelectionPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "HeirarchicalSelectionPanel";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control28();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlTransactionIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control29();
            @__parser.AddParsedSubObject(@__ctrl3);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7339,
                        702,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control30() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control30() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                <p>\r\n                                    <span class=\"inputname\">Transaction Id</span>\r\n                                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8041,
                        158,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTransactionIdTextBox() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControlTransactionIdTextBox() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            this.TransactionIdTextBox = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionIdTextBox";
            @__ctrl.CssClass = "textfield medium";
            @__ctrl.CausesValidation = true;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8199,
                        161,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control31() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control31() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8360,
                        38,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTranIdRegExValidator() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.RegularExpressionValidator __BuildControlTranIdRegExValidator() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.RegularExpressionValidator)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.RegularExpressionValidator();
            }
            this.TranIdRegExValidator = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TranIdRegExValidator";
            @__ctrl.ErrorMessage = "Transaction Ids can only contain alphanumeric characters.";
            @__ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
            @__ctrl.SetFocusOnError = true;
            @__ctrl.ControlToValidate = "TransactionIdTextBox";
            @__ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            @__ctrl.ValidationGroup = "AllControls";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8398,
                        411,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control32() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control32() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8809,
                        72,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control33() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control33() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                    <p>\r\n                                        <span class=\"inputname\">Parent Id</span>\r\n                                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8934,
                        165,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlParentIdentifierDropDown() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlParentIdentifierDropDown() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            this.ParentIdentifierDropDown = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ParentIdentifierDropDown";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        9099,
                        124,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control34() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control34() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                        <span class=\"formhelp\">If this is a child transaction select the parent transaction\r\n                                        identifier, otherwise</span> <span class=\"formhelp\">select blank if transaction is topmost\r\n                                            in heirarchy. NB Only one transaction may be designated topmost.</span>\r\n                                    </p>\r\n                                ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        9223,
                        450,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlParentIdentifierPanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlParentIdentifierPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.ParentIdentifierPanel = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ParentIdentifierPanel";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control33();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlParentIdentifierDropDown();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control34();
            @__parser.AddParsedSubObject(@__ctrl3);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        8881,
                        804,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control35() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control35() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        9685,
                        30,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTransactionControlsPanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Panel __BuildControlTransactionControlsPanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Panel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Panel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Panel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Panel();
            }
            this.TransactionControlsPanel = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TransactionControlsPanel";
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control27();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2;
            @__ctrl2 = this.__BuildControlHeirarchicalSelectionPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control30();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.TextBox @__ctrl4;
            @__ctrl4 = this.__BuildControlTransactionIdTextBox();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control31();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.RegularExpressionValidator @__ctrl6;
            @__ctrl6 = this.__BuildControlTranIdRegExValidator();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control32();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.WebControls.Panel @__ctrl8;
            @__ctrl8 = this.__BuildControlParentIdentifierPanel();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::System.Web.UI.LiteralControl @__ctrl9;
            @__ctrl9 = this.__BuildControl__control35();
            @__parser.AddParsedSubObject(@__ctrl9);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7249,
                        2478,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control36() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control36() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        9727,
                        26,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control25() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control25(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control26();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Panel @__ctrl2;
            @__ctrl2 = this.__BuildControlTransactionControlsPanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control36();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control38() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger __BuildControl__control38() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control37() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control37(global::System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control38();
            __ctrl.Add(@__ctrl1);
        }
        
        /// <summary>
        /// __BuildControlTransactionUpdatePanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlTransactionUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.TransactionUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control25);
            @__ctrl.ID = "TransactionUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__BuildControl__control37(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        7091,
                        2884,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control39() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control39() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    <div class=\"fieldMappingGrid\">\r\n                        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        9975,
                        78,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control41() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control41() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        10190,
                        34,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control44() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control44() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "position";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control45() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control45() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "datafield";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control46() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control46() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "name";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control47() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control47() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "import";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control48() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control48() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "type";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control49() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor __BuildControl__control49() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor();
            @__ctrl.Name = "key";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control43() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control43(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptorCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl1;
            @__ctrl1 = this.__BuildControl__control44();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl2;
            @__ctrl2 = this.__BuildControl__control45();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl3;
            @__ctrl3 = this.__BuildControl__control46();
            __ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl4;
            @__ctrl4 = this.__BuildControl__control47();
            __ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl5;
            @__ctrl5 = this.__BuildControl__control48();
            __ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridVisibleColumnDescriptor @__ctrl6;
            @__ctrl6 = this.__BuildControl__control49();
            __ctrl.Add(@__ctrl6);
        }
        
        /// <summary>
        /// __BuildControl__control51() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control51() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "onchangepos";
            @__ctrl.MappingName = "onchangepos";
            @__ctrl.HeaderText = "On Change Position";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control52() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control52() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "hashcode";
            @__ctrl.MappingName = "hashcode";
            @__ctrl.HeaderText = "HashCode";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control53() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control53() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "position";
            @__ctrl.MappingName = "position";
            @__ctrl.HeaderText = "Position";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control54() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control54() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.Name = "datafield";
            @__ctrl.MappingName = "datafield";
            @__ctrl.HeaderText = "Name in Data";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control56() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control56(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control57();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.TextBox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control58();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control59();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control57() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control57() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        13399,
                        54,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control58() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.TextBox __BuildControl__control58() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.TextBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldNameTextBox";
            @__ctrl.CssClass = "textfield small";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control58);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        13453,
                        173,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBinding__control58 method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBinding__control58(object sender, global::System.EventArgs e) {
            System.Web.UI.WebControls.TextBox @__ctrl = ((global::System.Web.UI.WebControls.TextBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
            @__ctrl.Text = System.Convert.ToString(GetFieldText(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(Container))), System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// __BuildControl__control59() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control59() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        13626,
                        50,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control55() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control55() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control56);
            @__ctrl.Name = "name";
            @__ctrl.MappingName = "name";
            @__ctrl.HeaderText = "Field Name";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control62() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control62() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        14029,
                        54,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control63() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.CheckBox __BuildControl__control63() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.CheckBox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.CheckBox))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.CheckBox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ImportCheckBox";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100D, System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control63);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        14083,
                        179,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBinding__control63 method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBinding__control63(object sender, global::System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox @__ctrl = ((global::System.Web.UI.WebControls.CheckBox)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
            @__ctrl.Checked = GetBoolFieldValue(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(Container)));
        }
        
        /// <summary>
        /// __BuildControl__control64() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control64() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        14262,
                        50,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control61() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control61(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control62();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.CheckBox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control63();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control64();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control60() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control60() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control61);
            @__ctrl.Name = "import";
            @__ctrl.MappingName = "import";
            @__ctrl.HeaderText = "Import";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control67() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control67() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        14659,
                        54,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control68() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControl__control68() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.DropDownList))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldTypeDropDown";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100D, System.Web.UI.WebControls.UnitType.Percentage);
            @__ctrl.DataValueField = "Value";
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBinding__control68);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        14713,
                        314,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __DataBinding__control68 method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        public void __DataBinding__control68(object sender, global::System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList @__ctrl = ((global::System.Web.UI.WebControls.DropDownList)(sender));
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated Container = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCellTemplated)(@__ctrl.BindingContainer));
            @__ctrl.DataSource = this.GetFieldTypeList();
            @__ctrl.SelectedIndex = GetTypeDropDownValue(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)(Container)));
        }
        
        /// <summary>
        /// __BuildControl__control69() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control69() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        15027,
                        50,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control66() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control66(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control67();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControl__control68();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control69();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control65() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control65() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control66);
            @__ctrl.Name = "type";
            @__ctrl.MappingName = "type";
            @__ctrl.HeaderText = "Type";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control72() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control72() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                    ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        15372,
                        54,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control73() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Pelrobex.IManWebUI.Controls.NumericTextbox __BuildControl__control73() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Pelrobex.IManWebUI.Controls.NumericTextbox)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Pelrobex.IManWebUI.Controls.NumericTextbox))));
            }
            else {
                @__ctrl = new global::Pelrobex.IManWebUI.Controls.NumericTextbox();
            }
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "FieldKeyNumTextBox";
            @__ctrl.CssClass = "textfield verysmall";
            @__ctrl.Decimals = 0;
            @__ctrl.Minimum = new decimal(new int[] {
                    0,
                    0,
                    0,
                    0});
            @__ctrl.Maximum = new decimal(new int[] {
                    99,
                    0,
                    0,
                    0});
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        15426,
                        130,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control74() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control74() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        15556,
                        50,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control71() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control71(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control72();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl2;
            @__ctrl2 = this.__BuildControl__control73();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control74();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control70() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control70() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            @__ctrl.ItemTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control71);
            @__ctrl.Name = "key";
            @__ctrl.MappingName = "key";
            @__ctrl.HeaderText = "Key";
            @__ctrl.Width = 80;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control50() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control50(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl1;
            @__ctrl1 = this.__BuildControl__control51();
            __ctrl.Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl2;
            @__ctrl2 = this.__BuildControl__control52();
            __ctrl.Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl3;
            @__ctrl3 = this.__BuildControl__control53();
            __ctrl.Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl4;
            @__ctrl4 = this.__BuildControl__control54();
            __ctrl.Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl5;
            @__ctrl5 = this.__BuildControl__control55();
            __ctrl.Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl6;
            @__ctrl6 = this.__BuildControl__control60();
            __ctrl.Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl7;
            @__ctrl7 = this.__BuildControl__control65();
            __ctrl.Add(@__ctrl7);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor @__ctrl8;
            @__ctrl8 = this.__BuildControl__control70();
            __ctrl.Add(@__ctrl8);
        }
        
        /// <summary>
        /// __BuildControl__control42() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control42(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl) {
            __ctrl.AllowNew = false;
            __ctrl.AllowEdit = false;
            __ctrl.AllowRemove = false;
            this.__BuildControl__control43(__ctrl.VisibleColumns);
            this.__BuildControl__control50(__ctrl.Columns);
        }
        
        /// <summary>
        /// __BuildControl__control78() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control78() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Start Edit";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control79() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control79() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Save Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control80() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control80() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.Tooltip = "Cancel Changes";
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control81() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control81() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Spring;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control82() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control82() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CustomBar;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control83() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control83() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Ticker;
            @__ctrl.Visible = false;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control84() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control84() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            @__ctrl.ButtonBarItemType = global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Assistance;
            @__ctrl.Visible = true;
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control77() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control77(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl1;
            @__ctrl1 = this.__BuildControl__control78();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl2;
            @__ctrl2 = this.__BuildControl__control79();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl3;
            @__ctrl3 = this.__BuildControl__control80();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl4;
            @__ctrl4 = this.__BuildControl__control81();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl5;
            @__ctrl5 = this.__BuildControl__control82();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl6;
            @__ctrl6 = this.__BuildControl__control83();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem @__ctrl7;
            @__ctrl7 = this.__BuildControl__control84();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl7);
        }
        
        /// <summary>
        /// __BuildControl__control76() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar __BuildControl__control76() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl;
            @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar();
            @__ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.__BuildControl__control77(@__ctrl.BarItems);
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control75() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control75(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl) {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.PagerBar @__ctrl1;
            @__ctrl1 = this.__BuildControl__control76();
            ((System.Collections.ArrayList)(__ctrl)).Add(@__ctrl1);
        }
        
        /// <summary>
        /// __BuildControlFieldMappingGrid() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlFieldMappingGrid() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else {
                @__ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            this.FieldMappingGrid = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FieldMappingGrid";
            @__ctrl.BorderCollapse = Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate;
            @__ctrl.DragSelectionBackColor = System.Drawing.Color.Yellow;
            @__ctrl.AutoFormat = "VS 2008";
            @__ctrl.DataMember = "DefaultView";
            @__ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.NonCacheable;
            @__ctrl.ShowGroupDropArea = false;
            @__ctrl.EnableCallbacks = false;
            @__ctrl.PageSize = 15;
            @__ctrl.PageIndexButtonCount = 7;
            @__ctrl.PostBackOnRowDblClick = false;
            this.__BuildControl__control42(@__ctrl.TableDescriptor);
            this.__BuildControl__control75(@__ctrl.ButtonBars);
            @__ctrl.BarButtonItemClicked -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(this.FieldMappingGrid_BarButtonItemClicked);
            @__ctrl.DataSourceControlRowUpdating -= new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            @__ctrl.DataSourceControlRowUpdating += new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventHandler(this.FieldMappingGrid_DataSourceControlRowUpdating);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        10224,
                        7366,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control85() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control85() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        17590,
                        30,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control40() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control40(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control41();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl @__ctrl2;
            @__ctrl2 = this.__BuildControlFieldMappingGrid();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control85();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        /// <summary>
        /// __BuildControl__control87() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger __BuildControl__control87() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "RefreshPreviewButton";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control88() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.AsyncPostBackTrigger __BuildControl__control88() {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new global::System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "TransactionIdentifierDropDown";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control86() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control86(global::System.Web.UI.UpdatePanelTriggerCollection __ctrl) {
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl1;
            @__ctrl1 = this.__BuildControl__control87();
            __ctrl.Add(@__ctrl1);
            global::System.Web.UI.AsyncPostBackTrigger @__ctrl2;
            @__ctrl2 = this.__BuildControl__control88();
            __ctrl.Add(@__ctrl2);
        }
        
        /// <summary>
        /// __BuildControlFieldMappingGridUpdatePanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlFieldMappingGridUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FieldMappingGridUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control40);
            @__ctrl.ID = "FieldMappingGridUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            this.__BuildControl__control86(@__ctrl.Triggers);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        10053,
                        7909,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control89() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control89() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                    </div>\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        17962,
                        50,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlDestructiveChangesSaveCallBack() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx __BuildControlDestructiveChangesSaveCallBack() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.DestructiveChangesSaveCallBack = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DestructiveChangesSaveCallBack";
            @__ctrl.ConfirmationTitle = "Changes Detected";
            @__ctrl.ConfirmationText = "Are you sure you want to delete these fields?";
            @__ctrl.IsSaveDialog = true;
            @__ctrl.Save -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Save += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel -= new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            @__ctrl.Cancel += new Pelrobex.IManWebUI.SaveEvalDelegate(this.DestructiveChangesSaveCallBack_Confirm);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18012,
                        340,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control90() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control90() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18352,
                        92,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control92() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control92() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18573,
                        91,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlFldMapRefreshBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapRefreshBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18664,
                        171,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control93() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control93() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18835,
                        128,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlFldMapSaveBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapSaveBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18963,
                        196,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control94() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control94() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19159,
                        36,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlFldMapCloseBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlFldMapCloseBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.FldMapCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FldMapCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19195,
                        135,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control95() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control95() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19330,
                        62,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control91() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control91(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control92();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlFldMapRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control93();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlFldMapSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control94();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlFldMapCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control95();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// __BuildControlFldMapButtonUpdatePanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlFldMapButtonUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.FldMapButtonUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control91);
            @__ctrl.ID = "FldMapButtonUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        18444,
                        1006,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control96() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control96() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <div id=\"auditTab\" style=\"display: none\" class=\"designTab\">\r\n            <div class=\"contentOuter\">\r\n                <div class=\"inputarea\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19450,
                        232,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlAuditControl() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.auditcontrol_ascx __BuildControlAuditControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.auditcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.auditcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.auditcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.auditcontrol_ascx();
            }
            this.AuditControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "AuditControl";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19682,
                        64,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control97() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control97() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n                <div class=\"groupbottombtn\">\r\n                    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19746,
                        92,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control99() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control99() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            <div class=\"leftbuttongrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19960,
                        91,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlAuditRefreshBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditRefreshBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditRefreshBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditRefreshBtn";
            @__ctrl.CssClass = "button refresh";
            @__ctrl.Text = "Refresh";
            @__ctrl.Click -= new System.EventHandler(this.RefreshPreview_Click);
            @__ctrl.Click += new System.EventHandler(this.RefreshPreview_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20051,
                        170,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control100() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control100() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                            <div class=\"middlerightgrp\">\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20221,
                        128,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlAuditSaveBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditSaveBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditSaveBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditSaveBtn";
            @__ctrl.CssClass = "button save";
            @__ctrl.Text = "Apply";
            @__ctrl.ValidationGroup = "AllControls";
            @__ctrl.Click -= new System.EventHandler(this.SaveChangesButton_Click);
            @__ctrl.Click += new System.EventHandler(this.SaveChangesButton_Click);
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20349,
                        195,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control101() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control101() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n\r\n                                ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20544,
                        36,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlAuditCloseBtn() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button __BuildControlAuditCloseBtn() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.Button @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.WebControls.Button)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.WebControls.Button))));
            }
            else {
                @__ctrl = new global::System.Web.UI.WebControls.Button();
            }
            this.AuditCloseBtn = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "AuditCloseBtn";
            @__ctrl.CssClass = "button close";
            @__ctrl.Text = "Close";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20580,
                        134,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control102() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control102() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                            </div>\r\n                        ");
            @__ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20714,
                        62,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control98() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control98(global::System.Web.UI.Control __ctrl) {
            global::System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control99();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.WebControls.Button @__ctrl2;
            @__ctrl2 = this.__BuildControlAuditRefreshBtn();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control100();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.WebControls.Button @__ctrl4;
            @__ctrl4 = this.__BuildControlAuditSaveBtn();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control101();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.WebControls.Button @__ctrl6;
            @__ctrl6 = this.__BuildControlAuditCloseBtn();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control102();
            @__parser.AddParsedSubObject(@__ctrl7);
        }
        
        /// <summary>
        /// __BuildControlAuditUpdatePanel() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel __BuildControlAuditUpdatePanel() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.UpdatePanel @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::System.Web.UI.UpdatePanel)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::System.Web.UI.UpdatePanel))));
            }
            else {
                @__ctrl = new global::System.Web.UI.UpdatePanel();
            }
            this.AuditUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new global::System.Web.UI.CompiledTemplateBuilder(this.__BuildControl__control98);
            @__ctrl.ID = "AuditUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        19838,
                        996,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control103() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control103() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"content\">\r\n        ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20834,
                        109,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlPreviewGridControl() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.previewgrid_previewgridcontrol_ascx __BuildControlPreviewGridControl() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.previewgrid_previewgridcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.previewgrid_previewgridcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.previewgrid_previewgridcontrol_ascx();
            }
            this.PreviewGridControl = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "PreviewGridControl";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        20943,
                        64,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control104() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control104() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        21007,
                        33,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlErrorReport() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.savecallback_savecallbackcontrol_ascx __BuildControlErrorReport() {
            global::System.IServiceProvider serviceProvider = global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl;
            if ((serviceProvider != null)) {
                @__ctrl = ((global::ASP.savecallback_savecallbackcontrol_ascx)(global::System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(global::ASP.savecallback_savecallbackcontrol_ascx))));
            }
            else {
                @__ctrl = new global::ASP.savecallback_savecallbackcontrol_ascx();
            }
            this.ErrorReport = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ErrorReport";
            @__ctrl.ClientObjectID = "errorReport";
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        21040,
                        80,
                        false});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control105() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control105() {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] {
                        ((object)(@__ctrl)),
                        null,
                        21120,
                        10,
                        true});
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlTree() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(excelreader_ascx __ctrl) {
            Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl @__ctrl1;
            @__ctrl1 = this.__BuildControlTranformModelSignaler();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::System.Web.UI.LiteralControl @__ctrl2;
            @__ctrl2 = this.__BuildControl__control2();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.transformidcontrol_ascx @__ctrl3;
            @__ctrl3 = this.__BuildControlTransformIdControl();
            @__parser.AddParsedSubObject(@__ctrl3);
            global::System.Web.UI.LiteralControl @__ctrl4;
            @__ctrl4 = this.__BuildControl__control3();
            @__parser.AddParsedSubObject(@__ctrl4);
            global::ASP.descriptioncontrol_ascx @__ctrl5;
            @__ctrl5 = this.__BuildControlDescriptionControl();
            @__parser.AddParsedSubObject(@__ctrl5);
            global::System.Web.UI.LiteralControl @__ctrl6;
            @__ctrl6 = this.__BuildControl__control4();
            @__parser.AddParsedSubObject(@__ctrl6);
            global::ASP.transformpriority_ascx @__ctrl7;
            @__ctrl7 = this.__BuildControlTransformPriorityControl();
            @__parser.AddParsedSubObject(@__ctrl7);
            global::System.Web.UI.LiteralControl @__ctrl8;
            @__ctrl8 = this.__BuildControl__control5();
            @__parser.AddParsedSubObject(@__ctrl8);
            global::ASP.iocontrollercoordinator_ascx @__ctrl9;
            @__ctrl9 = this.__BuildControlIOControllerCoordinator();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::System.Web.UI.LiteralControl @__ctrl10;
            @__ctrl10 = this.__BuildControl__control6();
            @__parser.AddParsedSubObject(@__ctrl10);
            global::System.Web.UI.WebControls.TextBox @__ctrl11;
            @__ctrl11 = this.__BuildControlWorksheetTB();
            @__parser.AddParsedSubObject(@__ctrl11);
            global::System.Web.UI.LiteralControl @__ctrl12;
            @__ctrl12 = this.__BuildControl__control7();
            @__parser.AddParsedSubObject(@__ctrl12);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl13;
            @__ctrl13 = this.__BuildControlFieldHeaderTextBox();
            @__parser.AddParsedSubObject(@__ctrl13);
            global::System.Web.UI.LiteralControl @__ctrl14;
            @__ctrl14 = this.__BuildControl__control8();
            @__parser.AddParsedSubObject(@__ctrl14);
            Pelrobex.IManWebUI.Controls.NumericTextbox @__ctrl15;
            @__ctrl15 = this.__BuildControlFooterTextBox();
            @__parser.AddParsedSubObject(@__ctrl15);
            global::System.Web.UI.LiteralControl @__ctrl16;
            @__ctrl16 = this.__BuildControl__control9();
            @__parser.AddParsedSubObject(@__ctrl16);
            global::System.Web.UI.WebControls.DropDownList @__ctrl17;
            @__ctrl17 = this.__BuildControlMappingStyleDropDown();
            @__parser.AddParsedSubObject(@__ctrl17);
            global::System.Web.UI.LiteralControl @__ctrl18;
            @__ctrl18 = this.__BuildControl__control10();
            @__parser.AddParsedSubObject(@__ctrl18);
            global::System.Web.UI.WebControls.DropDownList @__ctrl19;
            @__ctrl19 = this.__BuildControlHeirarchicalTypeDropDown();
            @__parser.AddParsedSubObject(@__ctrl19);
            global::System.Web.UI.LiteralControl @__ctrl20;
            @__ctrl20 = this.__BuildControl__control11();
            @__parser.AddParsedSubObject(@__ctrl20);
            global::System.Web.UI.UpdatePanel @__ctrl21;
            @__ctrl21 = this.__BuildControlUpdatePanel2();
            @__parser.AddParsedSubObject(@__ctrl21);
            global::System.Web.UI.LiteralControl @__ctrl22;
            @__ctrl22 = this.__BuildControl__control18();
            @__parser.AddParsedSubObject(@__ctrl22);
            global::System.Web.UI.UpdatePanel @__ctrl23;
            @__ctrl23 = this.__BuildControlButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl23);
            global::System.Web.UI.LiteralControl @__ctrl24;
            @__ctrl24 = this.__BuildControl__control24();
            @__parser.AddParsedSubObject(@__ctrl24);
            global::System.Web.UI.UpdatePanel @__ctrl25;
            @__ctrl25 = this.__BuildControlTransactionUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl25);
            global::System.Web.UI.LiteralControl @__ctrl26;
            @__ctrl26 = this.__BuildControl__control39();
            @__parser.AddParsedSubObject(@__ctrl26);
            global::System.Web.UI.UpdatePanel @__ctrl27;
            @__ctrl27 = this.__BuildControlFieldMappingGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl27);
            global::System.Web.UI.LiteralControl @__ctrl28;
            @__ctrl28 = this.__BuildControl__control89();
            @__parser.AddParsedSubObject(@__ctrl28);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl29;
            @__ctrl29 = this.__BuildControlDestructiveChangesSaveCallBack();
            @__parser.AddParsedSubObject(@__ctrl29);
            global::System.Web.UI.LiteralControl @__ctrl30;
            @__ctrl30 = this.__BuildControl__control90();
            @__parser.AddParsedSubObject(@__ctrl30);
            global::System.Web.UI.UpdatePanel @__ctrl31;
            @__ctrl31 = this.__BuildControlFldMapButtonUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl31);
            global::System.Web.UI.LiteralControl @__ctrl32;
            @__ctrl32 = this.__BuildControl__control96();
            @__parser.AddParsedSubObject(@__ctrl32);
            global::ASP.auditcontrol_ascx @__ctrl33;
            @__ctrl33 = this.__BuildControlAuditControl();
            @__parser.AddParsedSubObject(@__ctrl33);
            global::System.Web.UI.LiteralControl @__ctrl34;
            @__ctrl34 = this.__BuildControl__control97();
            @__parser.AddParsedSubObject(@__ctrl34);
            global::System.Web.UI.UpdatePanel @__ctrl35;
            @__ctrl35 = this.__BuildControlAuditUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl35);
            global::System.Web.UI.LiteralControl @__ctrl36;
            @__ctrl36 = this.__BuildControl__control103();
            @__parser.AddParsedSubObject(@__ctrl36);
            global::ASP.previewgrid_previewgridcontrol_ascx @__ctrl37;
            @__ctrl37 = this.__BuildControlPreviewGridControl();
            @__parser.AddParsedSubObject(@__ctrl37);
            global::System.Web.UI.LiteralControl @__ctrl38;
            @__ctrl38 = this.__BuildControl__control104();
            @__parser.AddParsedSubObject(@__ctrl38);
            global::ASP.savecallback_savecallbackcontrol_ascx @__ctrl39;
            @__ctrl39 = this.__BuildControlErrorReport();
            @__parser.AddParsedSubObject(@__ctrl39);
            global::System.Web.UI.LiteralControl @__ctrl40;
            @__ctrl40 = this.__BuildControl__control105();
            @__parser.AddParsedSubObject(@__ctrl40);
        }
        
        /// <summary>
        /// FrameworkInitialize() method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
        
        /// <summary>
        /// __PageInspector_SetTraceDataMethod field.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// </remarks>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}

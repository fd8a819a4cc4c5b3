#pragma warning disable 1591

using System;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using WebControls = System.Web.UI.WebControls;
using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace ASP {
    
    
    /// <summary>
    /// setup_connectorlicensing_ascx class.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScope]
    public class setup_connectorlicensing_ascx : global::Pelrobex.IManWebUI.Setup.ConnectorLicensing {
        
        /// <summary>
        /// ExceptionLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ExceptionLabel;
        
        public setup_connectorlicensing_ascx() {
            base.AppRelativeVirtualPath = "~/Setup/ConnectorLicensing.ascx";
        }
        
        /// <summary>
        /// Current Profile instance.
        /// </summary>
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Application instance.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            BuildControlTree();
        }
        
        private static T CreateControl<T>() where T : class, new() {
            IServiceProvider activator = HttpRuntime.WebObjectActivator;
            if (activator != null) {
                return (T)activator.GetService(typeof(T));
            }
            return new T();
        }
        
        private LiteralControl Literal(string text) {
            LiteralControl literal = new LiteralControl(text);
            literal.TemplateControl = this;
            return literal;
        }
        
        private void BuildControlTree() {
            IParserAccessor parser = this;
            parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>\r\n        Connector Licensing\r\n    </h3>\r\n    "));
            parser.AddParsedSubObject(BuildGridPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div>\r\n    "));
            parser.AddParsedSubObject(BuildExceptionDisplayHandler());
            parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
        }
        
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
            parser.AddParsedSubObject(Literal("\r\n            "));
            parser.AddParsedSubObject(BuildConnectorGrid());
            parser.AddParsedSubObject(Literal("\r\n        "));
        }
        
        private Grouping.GridGroupingControl BuildConnectorGrid() {
            Grouping.GridGroupingControl grid = CreateControl<Grouping.GridGroupingControl>();
            ConnectorGrid = grid;
            grid.TemplateControl = this;
            grid.ApplyStyleSheetSkin(this.Page);
            grid.EnableCallbacks = false;
            grid.ID = "ConnectorGrid";
            grid.Width = new WebControls.Unit(450d, WebControls.UnitType.Pixel);
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            grid.DataSourceCachingMode = Grouping.Common.DataSourceCachingMode.ViewState;
            grid.PostBackOnRowDblClick = true;
            BuildTableDescriptor(grid.TableDescriptor);
            grid.ButtonBars.Add(BuildNavigatorBar());
            grid.BarButtonItemClicked += ConnectorGrid_BarButtonItemClicked;
            grid.PreRender += ConnectorGrid_PreRender;
            grid.ExceptionRaised += ConnectorGrid_ExceptionRaised;
            grid.RecordDeleting += ConnectorGrid_RecordDeleting;
            return grid;
        }
        
        private void BuildTableDescriptor(Grouping.GridTableDescriptor table) {
            table.FormModeTemplate = new CompiledTemplateBuilder(BuildEditForm);
            table.AllowNew = false;
            table.AllowEdit = true;
            table.AllowRemove = false;
            table.TopLevelGroupOptions.CaptionText = "";
            table.TopLevelGroupOptions.ShowCaption = false;
            
            Grouping.GridColumnDescriptor assemblyColumn = CreateColumn("Assembly", "Assembly");
            assemblyColumn.Width = 220;
            table.Columns.Add(assemblyColumn);
            Grouping.GridColumnDescriptor assemblyNameColumn = CreateColumn("AssemblyName", "Description");
            assemblyNameColumn.Width = 280;
            table.Columns.Add(assemblyNameColumn);
            table.Columns.Add(CreateColumn("IManMachineCode", "IManMachineCode"));
            table.Columns.Add(CreateColumn("LicensedTo", "LicensedTo"));
            table.Columns.Add(CreateColumn("SerialNumber", "SerialNumber"));
            table.Columns.Add(CreateColumn("Activation", "Activation"));
            Grouping.GridColumnDescriptor loadColumn = CreateColumn("Load", "Load");
            loadColumn.Width = 100;
            table.Columns.Add(loadColumn);
            
            table.VisibleColumns.Add(CreateVisibleColumn("Assembly"));
            table.VisibleColumns.Add(CreateVisibleColumn("AssemblyName"));
            
            Grouping.EditFormSettings editFormSettings = new Grouping.EditFormSettings();
            editFormSettings.FormEditMode = Grouping.TableEditMode.InlineForm;
            table.EditFormSettings = editFormSettings;
            
            table.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }
        
        private static Grouping.GridColumnDescriptor CreateColumn(string name, string headerText) {
            Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
            column.Name = name;
            column.MappingName = name;
            column.HeaderText = headerText;
            return column;
        }
        
        private static Grouping.GridVisibleColumnDescriptor CreateVisibleColumn(string name) {
            Grouping.GridVisibleColumnDescriptor column = new Grouping.GridVisibleColumnDescriptor();
            column.Name = name;
            return column;
        }
        
        private static Grouping.NavigatorBar BuildNavigatorBar() {
            Grouping.NavigatorBar bar = new Grouping.NavigatorBar();
            bar.ButtonBackColor = SystemColors.Control;
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.First));
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.Last));
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.Edit));
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.Update));
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.Cancel));
            bar.BarItems.Add(CreateButton(Grouping.ButtonBarItemType.Refresh));
            return bar;
        }
        
        private static Grouping.ButtonBarItem CreateButton(Grouping.ButtonBarItemType type) {
            Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
            item.ButtonBarItemType = type;
            return item;
        }
        
        private void BuildEditForm(Control container) {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(Literal("\r\n                        "));
            parser.AddParsedSubObject(Literal("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\">\r\n                                    </th>\r\n                                    <th scope=\"row\" class=\"values\">\r\n                                    </th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Assembly\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox assemblyTextBox = CreateTextBox("AssemblyTB", false, 12, "textfield small");
            assemblyTextBox.DataBinding += (sender, e) => BindTextBox(sender, "Assembly");
            parser.AddParsedSubObject(assemblyTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Connector Name\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox connectorNameTextBox = CreateTextBox("ConnectorNameTB", false, 60, "textfield small");
            connectorNameTextBox.DataBinding += (sender, e) => BindTextBox(sender, "AssemblyName");
            parser.AddParsedSubObject(connectorNameTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        IMan Serial Number\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox serialNumberTextBox = CreateTextBox("IManSerialNumberTB", false, 60, "textfield large");
            serialNumberTextBox.DataBinding += (sender, e) => BindTextBox(sender, "IManSerialNumber");
            parser.AddParsedSubObject(serialNumberTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        IMan Maximum Integration Count\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox maxIntegrationTextBox = CreateTextBox("IManMaxIntegrationCountTB", false, 60, "textfield large");
            maxIntegrationTextBox.DataBinding += (sender, e) => BindTextBox(sender, "IManMaxIntegrations");
            parser.AddParsedSubObject(maxIntegrationTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Connector Licensed To\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox licensedToTextBox = CreateTextBox("ConnectorLicenseToTB", true, 300, "textfield large");
            licensedToTextBox.DataBinding += (sender, e) => BindTextBox(sender, "LicensedTo");
            parser.AddParsedSubObject(licensedToTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Connector Serial Number\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox connectorSerialTextBox = CreateTextBox("ConnectorSerialNumberTB", true, 300, "textfield large");
            connectorSerialTextBox.DataBinding += (sender, e) => BindTextBox(sender, "SerialNumber");
            parser.AddParsedSubObject(connectorSerialTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Connector Activation\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
            
            WebControls.TextBox activationTextBox = CreateTextBox("ConnectorActivationTB", true, 300, "textfield large");
            activationTextBox.Text = "";
            parser.AddParsedSubObject(activationTextBox);
            
            parser.AddParsedSubObject(Literal("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    "));
            parser.AddParsedSubObject(BuildLoadConnectorPanel());
            parser.AddParsedSubObject(Literal("\r\n                                </tr>\r\n                            </table>\r\n                            "));
            parser.AddParsedSubObject(BuildExceptionPanel());
            parser.AddParsedSubObject(Literal("\r\n                        </div>\r\n                    "));
        }
        
        private WebControls.TextBox CreateTextBox(string id, bool enabled, int maxLength, string cssClass) {
            WebControls.TextBox textBox = CreateControl<WebControls.TextBox>();
            textBox.TemplateControl = this;
            textBox.ApplyStyleSheetSkin(this.Page);
            textBox.ID = id;
            textBox.Enabled = enabled;
            textBox.MaxLength = maxLength;
            textBox.CssClass = cssClass;
            return textBox;
        }
        
        private void BindTextBox(object sender, string fieldName) {
            WebControls.TextBox textBox = (WebControls.TextBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
            object value = cell.CurrentRecord is Grouping.GridRecord ? GetFieldValue(fieldName, cell) : string.Empty;
            textBox.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }
        
        private WebControls.Panel BuildLoadConnectorPanel() {
            WebControls.Panel panel = CreateControl<WebControls.Panel>();
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(this.Page);
            panel.ID = "LoadConnectorDiv";
            panel.Visible = false;
            
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                                        <td>\r\n                                            Load Connector\r\n                                        </td>\r\n                                        <td>\r\n                                            "));
            
            WebControls.CheckBox loadCheckBox = CreateControl<WebControls.CheckBox>();
            loadCheckBox.ApplyStyleSheetSkin(this.Page);
            loadCheckBox.ID = "LoadChkBox";
            loadCheckBox.DataBinding += LoadCheckBox_DataBinding;
            parser.AddParsedSubObject(loadCheckBox);
            
            parser.AddParsedSubObject(new LiteralControl("\r\n                                        </td>\r\n                                    "));
            return panel;
        }
        
        private void LoadCheckBox_DataBinding(object sender, EventArgs e) {
            WebControls.CheckBox checkBox = (WebControls.CheckBox)sender;
            Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)checkBox.BindingContainer;
            checkBox.Checked = GetBooleanValue("Load", cell);
        }
        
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
            parser.AddParsedSubObject(Literal("\r\n                                    "));
            
            WebControls.Label label = CreateControl<WebControls.Label>();
            ExceptionLabel = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(this.Page);
            label.ID = "ExceptionLabel";
            label.Text = "";
            label.ForeColor = Color.Red;
            parser.AddParsedSubObject(label);
            
            parser.AddParsedSubObject(Literal("\r\n                                "));
        }
        
        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler() {
            setup_exceptiondisplayhandler_ascx handler = CreateControl<setup_exceptiondisplayhandler_ascx>();
            ExceptionDisplayHandler = handler;
            handler.InitializeAsUserControl(this.Page);
            handler.ID = "ExceptionDisplayHandler";
            return handler;
        }
    }
}

#pragma warning restore 1591

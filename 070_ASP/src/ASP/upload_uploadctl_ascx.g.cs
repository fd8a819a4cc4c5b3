namespace ASP {
    using Pelrobex.IManWeb;
    using Pelrobex.Membership;
    using Pelrobex.IManWebUI.Assemble;
    using Pelrobex.IManWebUI.CsvFileManagement;
    using Pelrobex.IManWebUI.DocMan;
    using Pelrobex.IManWebUI.Downloads;
    using Pelrobex.IManWebUI.Editing;
    using Pelrobex.IManWebUI.Forensics;
    using Pelrobex.IManWebUI.FormsManagement;
    using Pelrobex.IManWebUI.FormsManagement.SubmitForms;
    using Pelrobex.IManWebUI.IndependentPopUp;
    using Pelrobex.IManWebUI.Logging;
    using Pelrobex.IManWebUI.MainFrame;
    using Pelrobex.IManWebUI.Membership;
    using Pelrobex.IManWebUI.MetadataManager;
    using Pelrobex.IManWebUI.MetadataManager.FieldEntry;
    using Pelrobex.IManWebUI.MultipleXmlFileAdmin;
    using Pelrobex.IManWebUI.PostXml;
    using Pelrobex.IManWebUI.PrintXml;
    using Pelrobex.IManWebUI.Reconcile;
    using Pelrobex.IManWebUI.Report;
    using Pelrobex.IManWebUI.SearchForms;
    using Pelrobex.IManWebUI.SendDoc;
    using Pelrobex.IManWebUI.Settings;
    using Pelrobex.IManWebUI.SpecialFile;
    using Pelrobex.IManWebUI.Translate;
    using Pelrobex.IManWebUI.Upload;
    using Pelrobex.IManWebUI.ViewState;
    using Pelrobex.IManWebUI.Workflow;
    using Pelrobex.IManWebUI.Workflow.Batch;
    using Pelrobex.IManWebUI.Workflow.Job;
    using Pelrobex.IManWebUI.Workflow.WfControls;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Compilation;
    using System.Diagnostics.CodeAnalysis;
    using Syncfusion.JavaScript;
    using Syncfusion.JavaScript.Models;
    using Syncfusion.JavaScript.Export;
    using Newtonsoft.Json.Linq;
    using Syncfusion.JavaScript.DataSources;
    using Syncfusion.JavaScript.RenderingOptions;
    using Rotativa;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class upload_uploadctl_ascx : Pelrobex.IManWebUI.Upload.UploadCtl {
        
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public upload_uploadctl_ascx() {
            this.AppRelativeVirtualPath = "~/Upload/UploadCtl.ascx";
            if ((global::ASP.upload_uploadctl_ascx.@__initialized == false)) {
                global::ASP.upload_uploadctl_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.upload_uploadctl_ascx.@__initialized = true;
            }
        }
        
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlInputFile @__BuildControlFileInput() {
            global::System.Web.UI.HtmlControls.HtmlInputFile @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlInputFile();
            this.FileInput = @__ctrl;
            @__ctrl.ID = "FileInput";
            @__ctrl.Name = "File1";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "file");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("class", "customFileInput");
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Button @__BuildControlbtnUpload() {
            global::System.Web.UI.WebControls.Button @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Button();
            this.btnUpload = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "btnUpload";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "display: none");
            @__ctrl.CssClass = "hiddenUploadButton";
            @__ctrl.Click -= new System.EventHandler(this.Upload_Click);
            @__ctrl.Click += new System.EventHandler(this.Upload_Click);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.errorreport_ascx @__BuildControlUploadStatus() {
            global::ASP.errorreport_ascx @__ctrl;
            @__ctrl = new global::ASP.errorreport_ascx();
            this.UploadStatus = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "UploadStatus";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            global::ASP.errorreport_ascx @__ctrl1 = this.__BuildControlUploadStatus();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.UpdatePanel @__BuildControlErrorReportUpdatePanel() {
            global::System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new global::System.Web.UI.UpdatePanel();
            this.ErrorReportUpdatePanel = @__ctrl;
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2));
            @__ctrl.ID = "ErrorReportUpdatePanel";
            @__ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            @__ctrl.RenderMode = System.Web.UI.UpdatePanelRenderMode.Inline;
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.upload_uploadctl_ascx @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(532, 4062, true));
            global::System.Web.UI.HtmlControls.HtmlInputFile @__ctrl1 = this.@__BuildControlFileInput();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            global::System.Web.UI.WebControls.Button @__ctrl2 = this.@__BuildControlbtnUpload();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n</span>\r\n\r\n"));
            global::System.Web.UI.UpdatePanel @__ctrl3 = this.@__BuildControlErrorReportUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl3);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.upload_uploadctl_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}

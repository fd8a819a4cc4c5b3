/*
 * Builds and renders a document viewer user control made of a panel, four clickable div buttons
 * (view, scan, attach and upload) and a file upload field, with an inline jQuery script that
 * styles them. FrameworkInitialize first points the control at a string resource that is loaded
 * once and shared by every instance, then builds the child tree. The tree builder adds the
 * children in a fixed order and installs a render delegate. That delegate writes the script using
 * each button's client ID and then renders the children by index. The scan and attach buttons are
 * shown or hidden during data binding, based on the base class's CanAttachDocuments.
 */
#pragma warning disable 1591

namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    /// Concrete control class for the DocumentViewer.ascx markup; the inherited DocumentViewer base
    /// supplies the member fields assigned here and CanAttachDocuments.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_documentviewer_ascx : Pelrobex.IManWebUI.Workflow.DocumentViewer {
        
        /// <summary>
        /// Static flag shared by all instances, so the string resource is read only by the first
        /// instance constructed in the app domain.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Resource object read once in the constructor and handed to SetStringResourcePointer in
        /// FrameworkInitialize, so WriteUTF8ResourceString can draw text from it while rendering.
        /// </summary>
        private static object __stringResource;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_documentviewer_ascx()  {
            // Tells the framework where this control lives, so that app-relative paths used by the
            // control resolve against the Workflow folder.
            this.AppRelativeVirtualPath = "~/Workflow/DocumentViewer.ascx";
            if ((ASP.workflow_documentviewer_ascx.__initialized == false)) {
                ASP.workflow_documentviewer_ascx.__stringResource = this.ReadStringResource();
                ASP.workflow_documentviewer_ascx.__initialized = true;
            }
        }
        
        protected ProfileCommon Profile {
            get {
                // Direct cast, so an InvalidCastException is thrown if the context's profile is
                // not a ProfileCommon.
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                // Direct cast of the running application object, which throws if the application
                // instance is not global_asax.
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private Panel __BuildControlViewPanel() {
            Panel @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Panel();
            // Stored in the ViewPanel member so the rest of the class can fill or read the panel
            // after the tree is built.
            this.ViewPanel = @__ctrl;
            // The stylesheet skin is applied before ID and other properties are set, so any value
            // set explicitly afterwards overrides the skin.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ViewPanel";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The panel's only parsed child is a line break, so any content must be added to it at
            // run time.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private HtmlGenericControl __BuildControlviewButton() {
            HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.viewButton = @__ctrl;
            @__ctrl.ID = "viewButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    View\r\n"));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private HtmlGenericControl __BuildControlscanButton() {
            HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.scanButton = @__ctrl;
            @__ctrl.ID = "scanButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:startScan();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    Scan\r\n"));
            // Visibility is decided only when data binding runs; if DataBind never reaches this
            // control, it keeps the default Visible value of true.
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingscanButton);
            return @__ctrl;
        }
        
        public void __DataBindingscanButton(object sender, System.EventArgs e) {
            HtmlGenericControl @__ctrl;
            @__ctrl = ((System.Web.UI.HtmlControls.HtmlGenericControl)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            // When CanAttachDocuments is false, the button becomes invisible and renders no markup
            // at all.
            @__ctrl.Visible = base.CanAttachDocuments;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private HtmlGenericControl __BuildControlattachButton() {
            HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.attachButton = @__ctrl;
            @__ctrl.ID = "attachButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:openUploadWindow();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    Attach\r\n"));
            @__ctrl.DataBinding += new System.EventHandler(this.__DataBindingattachButton);
            return @__ctrl;
        }
        
        public void __DataBindingattachButton(object sender, System.EventArgs e) {
            HtmlGenericControl @__ctrl;
            @__ctrl = ((System.Web.UI.HtmlControls.HtmlGenericControl)(sender));
            System.Web.UI.Control BindingContainer;
            BindingContainer = ((System.Web.UI.Control)(@__ctrl.BindingContainer));
            // Uses the same condition as the scan button, so scan and attach always appear or
            // disappear together.
            @__ctrl.Visible = base.CanAttachDocuments;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private FileUpload __BuildControlFileUpload() {
            FileUpload @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.FileUpload();
            this.FileUpload = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "FileUpload";
            @__ctrl.CssClass = "textfield medium";
            // The fixed 250-pixel width sits alongside a raw Size attribute of 40 and an inline
            // 18px height that are written straight into the tag.
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Pixel(250);
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Size", "40");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("Style", "height: 18px");
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private HtmlGenericControl __BuildControluploadButton() {
            HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.uploadButton = @__ctrl;
            @__ctrl.ID = "uploadButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:__doPostBack(\'processUploadFile\');return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        Upload\r\n    "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(workflow_documentviewer_ascx __ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            System.Web.UI.WebControls.Panel ViewPanel;
            // The order in which children are added fixes their indexes: 0 ViewPanel, 1
            // viewButton, 2 scanButton, 3 attachButton, 4 FileUpload, 5 uploadButton.
            // __Render__control1 relies on exactly these indexes, so reordering these calls would
            // place the wrong controls in the markup.
            ViewPanel = this.__BuildControlViewPanel();
            @__parser.AddParsedSubObject(ViewPanel);
            System.Web.UI.HtmlControls.HtmlGenericControl viewButton;
            viewButton = this.__BuildControlviewButton();
            @__parser.AddParsedSubObject(viewButton);
            System.Web.UI.HtmlControls.HtmlGenericControl scanButton;
            scanButton = this.__BuildControlscanButton();
            @__parser.AddParsedSubObject(scanButton);
            System.Web.UI.HtmlControls.HtmlGenericControl attachButton;
            attachButton = this.__BuildControlattachButton();
            @__parser.AddParsedSubObject(attachButton);
            System.Web.UI.WebControls.FileUpload FileUpload;
            FileUpload = this.__BuildControlFileUpload();
            @__parser.AddParsedSubObject(FileUpload);
            System.Web.UI.HtmlControls.HtmlGenericControl uploadButton;
            uploadButton = this.__BuildControluploadButton();
            @__parser.AddParsedSubObject(uploadButton);
            // The delegate replaces default child rendering, so children appear only where
            // __Render__control1 explicitly renders them.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            // The script runs on document ready and reads the id of the element with the
            // documentListMenu class.
            __w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    jQuery(document).ready(function() {\r\n" +
                    "        var id = jQuery(\'.documentListMenu\').attr(\'id\');\r\n\r\n        // Sh" +
                    "ow menu when #viewButton is clicked\r\n        jQuery(\'#");
            // Using ClientID rather than the server ID keeps the jQuery selectors matching the ids
            // as actually rendered inside naming containers.
            __w.Write(this.viewButton.ClientID);
            // Writes a block of text from the shared string resource, which continues the script
            // between the client ID writes.
            base.WriteUTF8ResourceString(__w, 19806, 509, true);
            __w.Write(this.viewButton.ClientID);
            base.WriteUTF8ResourceString(__w, 20315, 592, true);
            __w.Write(this.viewButton.ClientID);
            // Turns the view button into a jQuery UI button that shows a document icon and a
            // triangle icon.
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-docum" +
                    "ent\',\r\n                secondary: \'ui-icon-triangle-1-n\'\r\n            }\r\n   " +
                    "     });\r\n        jQuery(\'#");
            __w.Write(this.scanButton.ClientID);
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-scanner" +
                    "\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            __w.Write(this.attachButton.ClientID);
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-attach\'\r" +
                    "\n            }\r\n        });\r\n        jQuery(\'#");
            __w.Write(this.uploadButton.ClientID);
            __w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-circle-tr" +
                    "iangle-n\'\r\n            }\r\n        });\r\n    });\r\n\r\n</script>\r\n\r\n");
            // After the script, the panel and the three buttons are rendered in index order,
            // separated by line breaks.
            parameterContainer.Controls[0].RenderControl(__w);
            __w.Write("\r\n");
            parameterContainer.Controls[1].RenderControl(__w);
            __w.Write("\r\n");
            parameterContainer.Controls[2].RenderControl(__w);
            __w.Write("\r\n");
            parameterContainer.Controls[3].RenderControl(__w);
            // The file field at index 4 and the upload button at index 5 are placed inside the
            // dialog-form div titled Attach File.
            __w.Write("\r\n<div id=\"dialog-form\" title=\"Attach File\">\r\n    <p>\r\n        ");
            parameterContainer.Controls[4].RenderControl(__w);
            __w.Write("\r\n    </p>\r\n    ");
            parameterContainer.Controls[5].RenderControl(__w);
            __w.Write("\r\n</div>");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer must be set before the tree is built and rendered, because the
            // render method's WriteUTF8ResourceString calls read from it.
            this.SetStringResourcePointer(ASP.workflow_documentviewer_ascx.__stringResource, 0);
            // The tree is built after base initialization, with this instance passed as the parent
            // that receives every child.
            this.__BuildControlTree(this);
        }
    }
}

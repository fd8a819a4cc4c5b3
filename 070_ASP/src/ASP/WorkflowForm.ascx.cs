/*
 * Builds the workflow form user control on its WorkflowForm base: a header, an EditForm, a
 * WorkflowNote, a DocumentViewer and six div buttons. BuildControlTree adds these ten controls as
 * children in a fixed order and registers Render__control1, which writes their markup and the
 * surrounding layout and script itself, reaching each child by its index in Controls. The three
 * child user controls receive their values only through DataBinding handlers, which copy
 * TransformDefinition, CurrentDocument and the attach and delete permissions from this control
 * when DataBind runs. The string resource read once by the constructor supplies the opening block
 * of the rendered script.
 */
namespace ASP {
    using Pelrobex.IManWebUI.Workflow;
    
    
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class workflow_workflowform_ascx : global::Pelrobex.IManWebUI.Workflow.WorkflowForm {
        
        /// <summary>
        /// Set after the first instance has read the string resource, so later instances skip the
        /// read and share the static copy.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// The resource block from which the render method copies its opening text;
        /// FrameworkInitialize must attach it before rendering.
        /// </summary>
        private static object @__stringResource;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public workflow_workflowform_ascx() {
            this.AppRelativeVirtualPath = "~/Workflow/WorkflowForm.ascx";
            if ((global::ASP.workflow_workflowform_ascx.@__initialized == false)) {
                global::ASP.workflow_workflowform_ascx.@__stringResource = this.ReadStringResource();
                global::ASP.workflow_workflowform_ascx.@__initialized = true;
            }
        }
        
        protected ProfileCommon Profile {
            get {
                return ((ProfileCommon)(this.Context.Profile));
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlHeaderLabel() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            // An h3 element holding only a newline literal, stored in HeaderLabel so the base
            // class can reach it.
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("h3");
            this.HeaderLabel = @__ctrl;
            @__ctrl.ID = "HeaderLabel";
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n"));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_editform_ascx @__BuildControlEditForm() {
            workflow_editform_ascx @__ctrl;
            @__ctrl = new workflow_editform_ascx();
            this.EditForm = @__ctrl;
            // InitializeAsUserControl makes the child build its own control tree against the
            // hosting page before it joins this control's children.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "EditForm";
            // TransformDefinition is not set here; it reaches the EditForm only when DataBind
            // raises this event, so a form that is never data-bound leaves it unset.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingEditForm);
            return @__ctrl;
        }

        /// <summary>
        /// Runs during the EditForm's DataBinding event and passes TransformDefinition as a string
        /// attribute through IAttributeAccessor rather than as a typed property, converting it with
        /// the current culture.
        /// </summary>
        public void __DataBindingEditForm(object sender, global::System.EventArgs e) {
            workflow_editform_ascx @__ctrl;
            @__ctrl = ((workflow_editform_ascx)(sender));
            System.Web.UI.Control container = @__ctrl.BindingContainer;
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("TransformDefinition", System.Convert.ToString(this.TransformDefinition, System.Globalization.CultureInfo.CurrentCulture));
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_workflownote_ascx @__BuildControlWorkflowNote() {
            workflow_workflownote_ascx @__ctrl;
            @__ctrl = new workflow_workflownote_ascx();
            this.WorkflowNote = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "WorkflowNote";
            // The WorkflowNote's Document comes from the DataBinding handler, so it holds the
            // current document only after DataBind has run.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingWorkflowNote);
            return @__ctrl;
        }

        /// <summary>
        /// Copies CurrentDocument into the WorkflowNote at data-binding time; a later change to
        /// CurrentDocument is not passed on unless DataBind is called again.
        /// </summary>
        public void __DataBindingWorkflowNote(object sender, global::System.EventArgs e) {
            workflow_workflownote_ascx @__ctrl;
            @__ctrl = ((workflow_workflownote_ascx)(sender));
            System.Web.UI.Control container = @__ctrl.BindingContainer;
            @__ctrl.Document = this.CurrentDocument;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private workflow_documentviewer_ascx @__BuildControlDocumentViewer() {
            workflow_documentviewer_ascx @__ctrl;
            @__ctrl = new workflow_documentviewer_ascx();
            this.DocumentViewer = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "DocumentViewer";
            // The viewer gets its permissions and document through the DataBinding handler below,
            // not at construction.
            @__ctrl.DataBinding += new global::System.EventHandler(this.__DataBindingDocumentViewer);
            return @__ctrl;
        }

        /// <summary>
        /// Copies the two permission flags and CurrentDocument from this form into the viewer each
        /// time it is data-bound, so the viewer follows the form's settings instead of fixed
        /// values.
        /// </summary>
        public void __DataBindingDocumentViewer(object sender, global::System.EventArgs e) {
            workflow_documentviewer_ascx @__ctrl;
            @__ctrl = ((workflow_documentviewer_ascx)(sender));
            System.Web.UI.Control container = @__ctrl.BindingContainer;
            @__ctrl.CanAttachDocuments = this.CanAttachDocuments;
            @__ctrl.CanDeleteDocuments = this.CanDeleteDocuments;
            @__ctrl.Document = this.CurrentDocument;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlclearButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            // Each action button is a div, not a submit control; its onclick calls a client-side
            // function.
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.clearButton = @__ctrl;
            @__ctrl.ID = "clearButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:clearDocument();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Clear\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlsaveButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.saveButton = @__ctrl;
            @__ctrl.ID = "saveButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:saveDocument();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Save\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlpostButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.postButton = @__ctrl;
            @__ctrl.ID = "postButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:postDocument();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Post\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlprintButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.printButton = @__ctrl;
            @__ctrl.ID = "printButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:printDocument();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Print\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlacceptButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.acceptButton = @__ctrl;
            @__ctrl.ID = "acceptButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:acceptAuthorisation();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Accept\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControlrejectButton() {
            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.rejectButton = @__ctrl;
            @__ctrl.ID = "rejectButton";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onclick", "javascript:rejectAuthorisation();return false;");
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\r\n            Reject\r\n        "));
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.workflow_workflowform_ascx @__ctrl) {
            // The order of the AddParsedSubObject calls below fixes each child's index in
            // Controls: header 0, EditForm 1, WorkflowNote 2, DocumentViewer 3, then clear 4, save
            // 5, post 6, print 7, accept 8, reject 9. Render__control1 depends on exactly these
            // indices.
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl1;
            __ctrl1 = this.@__BuildControlHeaderLabel();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(__ctrl1);
            workflow_editform_ascx __ctrl2;
            __ctrl2 = this.@__BuildControlEditForm();
            @__parser.AddParsedSubObject(__ctrl2);
            workflow_workflownote_ascx __ctrl3;
            __ctrl3 = this.@__BuildControlWorkflowNote();
            @__parser.AddParsedSubObject(__ctrl3);
            workflow_documentviewer_ascx __ctrl4;
            __ctrl4 = this.@__BuildControlDocumentViewer();
            @__parser.AddParsedSubObject(__ctrl4);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl5;
            __ctrl5 = this.@__BuildControlclearButton();
            @__parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl6;
            __ctrl6 = this.@__BuildControlsaveButton();
            @__parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl7;
            __ctrl7 = this.@__BuildControlpostButton();
            @__parser.AddParsedSubObject(__ctrl7);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl8;
            __ctrl8 = this.@__BuildControlprintButton();
            @__parser.AddParsedSubObject(__ctrl8);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl9;
            __ctrl9 = this.@__BuildControlacceptButton();
            @__parser.AddParsedSubObject(__ctrl9);
            global::System.Web.UI.HtmlControls.HtmlGenericControl __ctrl10;
            __ctrl10 = this.@__BuildControlrejectButton();
            @__parser.AddParsedSubObject(__ctrl10);
            // No literal controls are added between the children, because this render delegate
            // writes all surrounding markup itself; adding one would shift every index it uses.
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }

        /// <summary>
        /// Writes the control's whole markup: a script block that follows the resource text, then
        /// the layout divs with each child rendered by its index in parameterContainer.Controls.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            // Copies 4641 characters of stored text from offset 29043 of this control's string
            // resource; the true argument marks the text as a literal block to write as-is.
            WriteUTF8ResourceString(@__w, 29043, 4641, true);
            // Each ClientID is written between literal fragments, so the jQuery selectors target
            // the rendered IDs of the button divs rather than their server IDs.
            @__w.Write(this.postButton.ClientID);
            // This first branch sets disabled on post, save, clear, accept and reject; printButton
            // is not in either branch, so its state is never changed here.
            @__w.Write("\').attr(\'disabled\', \'disabled\');\r\n            jQuery(\'#");
            @__w.Write(this.saveButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'disabled\');\r\n            jQuery(\'#");
            @__w.Write(this.clearButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'disabled\');\r\n            jQuery(\'#");
            @__w.Write(this.acceptButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'disabled\');\r\n            jQuery(\'#");
            @__w.Write(this.rejectButton.ClientID);
            // The else branch clears the disabled attribute on the same five buttons that the
            // first branch disabled.
            @__w.Write("\').attr(\'disabled\', \'disabled\');\r\n        } else {\r\n            jQuery(\'#");
            @__w.Write(this.postButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'\');\r\n            jQuery(\'#");
            @__w.Write(this.saveButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'\');\r\n            jQuery(\'#");
            @__w.Write(this.clearButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'\');\r\n            jQuery(\'#");
            @__w.Write(this.acceptButton.ClientID);
            @__w.Write("\').attr(\'disabled\', \'\');\r\n            jQuery(\'#");
            @__w.Write(this.rejectButton.ClientID);
            // Inside the document ready handler each of the six buttons is turned into a jQuery UI
            // button with its own icon.
            @__w.Write("\').attr(\'disabled\', \'\');\r\n        }\r\n    }\r\n\r\n    jQuery(document).ready(function() {\r\n        jQuery(\'#");
            @__w.Write(this.clearButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-document\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            @__w.Write(this.saveButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-disk\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            @__w.Write(this.postButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-check\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            @__w.Write(this.printButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-print\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            @__w.Write(this.acceptButton.ClientID);
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-circle-check\'\r\n            }\r\n        });\r\n        jQuery(\'#");
            @__w.Write(this.rejectButton.ClientID);
            // Closes the script block before the header is rendered, so the script precedes all
            // visible markup.
            @__w.Write("\').button({\r\n            icons: {\r\n                primary: \'ui-icon-circle-close\'\r\n            }\r\n        });\r\n\r\n    });\r\n\r\n</script>\r\n\r\n");
            // Index 0 is the header, rendered above the content layout.
            parameterContainer.Controls[0].RenderControl(@__w);
            @__w.Write("\r\n<div class=\"editformcontent\">\r\n    <div>\r\n        <div class=\"editformcontentleft\">\r\n            ");
            // Index 1, the EditForm, goes in the left column.
            parameterContainer.Controls[1].RenderControl(@__w);
            @__w.Write("\r\n        </div>\r\n        <div class=\"editformcontentright\">\r\n            ");
            // Index 2, the WorkflowNote, goes in the right column.
            parameterContainer.Controls[2].RenderControl(@__w);
            @__w.Write("\r\n        </div>\r\n    </div>\r\n    <div style=\"clear: both; height: 40px; padding-top: 20px;\">\r\n        ");
            // Index 3, the DocumentViewer, leads the bottom row, whose clear: both style puts it
            // below both columns.
            parameterContainer.Controls[3].RenderControl(@__w);
            // The inline div of non-breaking spaces separates the viewer from the buttons that
            // follow.
            @__w.Write("\r\n        <div style=\"display: inline\">\r\n            &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</div>\r\n        ");
            // Indices 4 to 9 are the clear, save, post, print, accept and reject buttons, rendered
            // in that order.
            parameterContainer.Controls[4].RenderControl(@__w);
            @__w.Write("\r\n        ");
            parameterContainer.Controls[5].RenderControl(@__w);
            @__w.Write("\r\n        ");
            parameterContainer.Controls[6].RenderControl(@__w);
            @__w.Write("\r\n        ");
            parameterContainer.Controls[7].RenderControl(@__w);
            @__w.Write("\r\n        ");
            parameterContainer.Controls[8].RenderControl(@__w);
            @__w.Write("\r\n        ");
            parameterContainer.Controls[9].RenderControl(@__w);
            @__w.Write("\r\n    </div>\r\n</div>");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer must be set before the tree is built and rendered, since
            // Render__control1 reads from it.
            this.SetStringResourcePointer(global::ASP.workflow_workflowform_ascx.@__stringResource, 0);
            this.@__BuildControlTree(this);
        }
    }
}

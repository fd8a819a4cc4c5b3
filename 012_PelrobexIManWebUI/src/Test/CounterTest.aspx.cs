/*
 * Test page that builds a counter field in code on every request, sets its length and counter id,
 * and places it in a placeholder; the button shows its current value in a label. Page_Init stores
 * the session builder that CreateWorkflowDocument uses to make a workflow document current when
 * none exists yet.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Utils.Entities;
using Pelrobex.Membership;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Test
{
    public partial class CounterTest : System.Web.UI.Page
    {
        /// <summary>
        /// Names the control when it is created and finds it again in the click handler.
        /// </summary>
        private const string CTR_CTL_ID = "counterCtl";
        private ISessionBuilder _builder;

        protected void Page_Init( object sender, EventArgs e )
        {
            _builder = SessionBuilderFactory.CurrentBuilder;
        }

        protected void Page_Load( object sender, EventArgs e )
        {
            // Built again on every request, including postbacks, so the control exists when its
            // posted data is loaded and the click handler runs.
            CounterUIControl ctlCtl = ( CounterUIControl )DynamicUIFactory.GenerateUIInstance( DynamicFieldType.eCounter );
            ctlCtl.ID = CTR_CTL_ID;

            ctlCtl.InternalFieldId = "CounterCtl";
            ctlCtl.FormatControlType = eRuntimeFormat.eFormFormat; // Standard Form layout is the default
            ctlCtl.IsContextual = true;
            ctlCtl.FieldLength = 12;
            ctlCtl.CounterId = "YCOPO";

            DynUIPlaceholder.Controls.Add( ctlCtl ); // Dynamically add it to the page if not there

            bool isPosback = IsPostBack; // Must make this call first as IsPostBack changes it behavior
                                         // after its called!
            if( WorkflowDocumentHelper.CurrentWorkflowDocument == null )
                CreateWorkflowDocument();
        }

        protected void DynUIBtn_Click( object sender, EventArgs e )
        {
            UIControl ctlCtl = ( UIControl )DynUIPlaceholder.FindControl( CTR_CTL_ID );
            // Value never returns null, because an empty field reads back as the control's
            // NEW_VALUE marker.
            DynUIValue.Text = ctlCtl.Value.ToString();
        }

        //
        // Fetches the Workflow instance defn and rules
        //
        private void CreateWorkflowDocument()
        {
            // First() fails if no instance has this job id.
            WorkflowInstance instance = HibernateQuery.Query<WorkflowInstance>( _builder ).Where( t => t.JobId == "YCOPO" )
                                                                          .First();

            WorkflowDocumentHelper.CurrentWorkflowDocument = WorkflowDocumentHelper.GenerateNewDocument( instance );
        }
    }
}

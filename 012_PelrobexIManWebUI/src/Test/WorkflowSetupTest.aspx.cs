/*
 * Test page that picks a workflow instance from a drop-down, builds its transform definition and
 * hands it to the WorkflowSetup control, whose Save runs on the button click. The chosen
 * definition is cached in session under TFM_DEF_SESS_ID. On every load SetTransformDefinition
 * reads that cache back, or falls back to the first workflow instance when nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ServiceModel;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Workflow;
namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowSetupTest : System.Web.UI.Page
    {
        /// <summary>
        /// Session key written by InstanceDropDown_Changed and read by SetTransformDefinition.
        /// </summary>
        private const string TFM_DEF_SESS_ID = "WorkflowSetupTestTfmDef";
        public IList<WorkflowInstance> Instances
        {
            // Runs a fresh retrieval on every access; nothing is kept between calls.
            get { return HibernateQuery.RetrieveAll<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder); }
        }

        public IList<string> Fields
        {
            // Field ids come from the top record definition of the currently selected instance.
            get { return GetTopRecordDef().FieldIds(); }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {


            // Binding only on the first request keeps the posted selection on postbacks.
            if (!IsPostBack)
            {
                InstanceDropDown.DataBind();
            }

            // Runs on postbacks too, so WorkflowSetup has a definition before control events such
            // as SaveBtn_Click fire.
            SetTransformDefinition();

        }

        protected void SaveBtn_Click(object sender, EventArgs e)
        {
            WorkflowSetup.Save();

        }

        private TransformRecordDefinition GetTopRecordDef()
        {
            // The selected value is converted to an int instance id.
            return TransformDefinitionFactory.GetDefinitionForWorkflow(HibernateQuery.Retrieve<WorkflowInstance>(
                SessionBuilderFactory.CurrentBuilder, Converter.ConvertTo<int>(InstanceDropDown.SelectedValue)))
                .TopRecordDefinition;
            
        }
        protected void InstanceDropDown_Changed(object sender, EventArgs e)
        {
            TransformDefinition tfmDef=TransformDefinitionFactory.GetDefinitionForWorkflow(HibernateQuery.Retrieve<WorkflowInstance>(
                SessionBuilderFactory.CurrentBuilder, Converter.ConvertTo<int>(InstanceDropDown.SelectedValue)));
            
            // Caching makes later requests reuse this definition instead of the first-instance
            // default.
            HttpSessionHelper.SetSessionVariable(TFM_DEF_SESS_ID, tfmDef);
            SetTransformDefinition();

        }

        private void SetTransformDefinition()
        {
            TransformDefinition def = HttpSessionHelper.GetSessionVariable(TFM_DEF_SESS_ID) as TransformDefinition;
            // With no cached definition the first instance is used, and an empty Instances list
            // makes the index throw.
            WorkflowSetup.TransformDefinition = def == null ?TransformDefinitionFactory.GetDefinitionForWorkflow(Instances[0]) : def;
        }
    }
}

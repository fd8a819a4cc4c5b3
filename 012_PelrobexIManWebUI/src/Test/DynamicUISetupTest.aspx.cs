/*
 * A test page lets the user pick a workflow instance and then a field, and passes the chosen field
 * to a dynamic UI setup control. Instances reads every WorkflowInstance through the current
 * session builder, and Fields lists the field ids of the top record definition. Changing the
 * instance rebinds the field list. Changing the field wraps its definition in a
 * TransformRecordFieldDynamicField and starts the setup control with it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DynamicUISetupTest : Page
    {
        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                InstanceDropDown.DataBind();
                DynamicUICtlSetup.DataBind();
            }
            // This is set on every request, including postbacks, and after the first-request bind.
            DynamicUICtlSetup.IsWorkflowField = true;
        }

        public IList<WorkflowInstance> Instances {
            get
            {
                // A new query runs on each read of this property.
                return HibernateQuery.RetrieveAll<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder);
            }
        }

        public IList<string> Fields
        {
            get
            {
				return GetTopRecordDef().FieldIds();
            }
        }
		private JobDefinition.TransformRecordDefinition GetTopRecordDef()
		{
			return null;
		}

        protected void InstanceDropDown_Changed(object sender, EventArgs e)
        {
            FieldListDropDown.DataBind();
        }

        protected void FieldListDropDown_Changed(object sender, EventArgs e)
        {
            string selectedField = FieldListDropDown.SelectedValue;

			Pelrobex.JobDefinition.TransformRecordField field = GetTopRecordDef().FieldByName(selectedField);
			TransformRecordFieldDynamicField instance = 
				new TransformRecordFieldDynamicField(field);

            // The selected field's wrapper is passed with true as the second argument of
            // InitialiseSetup.
            DynamicUICtlSetup.InitialiseSetup(instance, true);
        }
    }
}

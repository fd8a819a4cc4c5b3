/*
 * Edits the settings of a workflow instance, taken by default from
 * WorkflowDocumentHelper.CurrentInstance on first access unless another is assigned. Read-only
 * properties expose that instance's values for data binding in the markup. The first load binds
 * the controls and selects the posting interval; saving copies the controls back and calls Update.
 * A separate button builds a DataTable from the instance and recreates a matching SQL table, with
 * errors from either action shown in the status label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Workflow.WorkflowControls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class InstanceAdmin : UserControl
    {
        /// <summary>
        /// Stays null until first read or assignment; the getter fetches again only while it is
        /// null.
        /// </summary>
        private WorkflowInstance _wkflwInstance;

        public WorkflowInstance WorkflowInstance
        {
            get
            {
                if (_wkflwInstance == null)
                {
                    _wkflwInstance = WorkflowDocumentHelper.CurrentInstance;
                }
      
                return _wkflwInstance;
            }

            set
            {
                _wkflwInstance = value;
            }
        }

        protected string Description
        {
            get
            {
                return this.WorkflowInstance.Description;
            }
        }

        protected bool AllowFormsPrinting
        {
            get
            {
                return this.WorkflowInstance.FormPrinting;
            }
        }

        protected List<KeyValuePair<Enum, string>> PostingFrequency
        {
            get
            {
                // Pairs each WorkflowInstancePost member with its resource text for the dropdown.
                return ResourceEnumConverter.GetValues(typeof(WorkflowInstancePost));
            }
        }

        protected string FormName
        {
            get
            {
                return this.WorkflowInstance.FormName;
            }
        }

        protected bool AllowEditAfterPrint
        {
            get
            {
                return this.WorkflowInstance.AllowEditAfterPrint;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // An empty dropdown stands for the first load; once items exist, later requests skip
            // binding so the user's edits are not overwritten.
            if (PostingFrequencyDD.Items.Count == 0)
            {
                this.DataBind();
                // The selection is matched against the interval's enum name text.
                ControlHelperFunctions.SetDropDownSelectedItem(this.PostingFrequencyDD, this.WorkflowInstance.PostInterval.ToString());
            }

            this.SetHeader();
        }

        protected void GenerateFormTableBtn_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable table = ReportDataTransformer.GenerateReportDatabaseTable(this.WorkflowInstance);
                SqlTableCreator creator = new SqlTableCreator();
                creator.Connection = new PelrobexDataUtils().IntegrationManagerDatabase();
                // Any existing table of the same name is dropped and recreated from the
                // DataTable's layout.
                creator.DropExistingTable = true;
                creator.CreateFromDataTable(table);
                GenerateStatusLabel.Text = "Success";
            }
            catch(Exception ex)
            {
                GenerateStatusLabel.ForeColor = System.Drawing.Color.Red;
                // The caught exception's message is appended after a line break.
                GenerateStatusLabel.Text = string.Format("Error whilst generating forms table.<br />{0}", ex.Message);
            }
            

        }

        protected void SaveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.WorkflowInstance.Description = this.DescriptionTb.Text;
                this.WorkflowInstance.AllowEditAfterPrint = this.AllowEditAfterPrintChkBox.Checked;
                this.WorkflowInstance.FormName = this.FormNameTb.Text;
                this.WorkflowInstance.FormPrinting = this.AllowFormsPrintingChkBox.Checked;
                
                // Enum.Parse throws on an unknown name; the earlier assignments stay on the
                // in-memory instance but Update is skipped.
                this.WorkflowInstance.PostInterval = (WorkflowInstancePost)Enum.Parse(typeof(WorkflowInstancePost), 
                this.PostingFrequencyDD.SelectedValue);
                this.WorkflowInstance.Update();
            }
            catch (Exception ex)
            {
                GenerateStatusLabel.ForeColor = System.Drawing.Color.Red;
                GenerateStatusLabel.Text = string.Format("Error whilst saving instance settings.<br />{0}", ex.Message);
            }
        
        }

        private void SetHeader()
        {
            // Reads CurrentInstance directly, so the header follows the helper even when
            // WorkflowInstance was set to another instance.
            HeaderLabel.InnerText = string.Format(Pelrobex.IManWebUI.Resources.IManAdmin.WKFLOW_HDR_INSTANCE_ADMIN,
                            WorkflowDocumentHelper.CurrentInstance.Description);
        }
    }
}

/*
 * Renders a report file from the customisation directory in a ReportViewer, filled with a single
 * table built from the control's Transaction. FormLocation and Transaction must be set before the
 * first load, because the report is configured only on the initial, non-postback request.
 */
using System;
using System.IO;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using System.Data;
using Pelrobex.Workflow;
using Pelrobex.Data.Transform;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class FormViewer : UserControl
    {
        #region Public Properties

        public string FormLocation { get; set; }

        public Transaction Transaction { get; set; }

        #endregion

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.LoadDataSource();
            }
        }

        #endregion

        #region Private Functions

        private void LoadDataSource()
        {
            // Path.Combine returns FormLocation unchanged when it is an absolute path, so the
            // directory prefix applies only to relative locations.
            string filePath = Path.Combine(ConfigurationUtil.CustomisationDirectory, this.FormLocation);
            if (!File.Exists(filePath))
            {
                // A missing report file stops the load with an exception naming the full path.
                throw new Exception(String.Format(Exceptions.WKFLOW_FORM_INVALID_PATH, filePath));
            }

            DataTable dataSource = this.GetDataTable();

            var lRep = ReportViewer.LocalReport;
            lRep.ReportPath = filePath;
            lRep.DataSources.Clear();
            // The data source is named after the table's TableName, which must match the dataset
            // name the report file expects.
            lRep.DataSources.Add(new ReportDataSource(dataSource.TableName, dataSource));
            lRep.Refresh(); // we will always refresh to get new data
           
        }

        private DataTable GetDataTable()
        {
            ReportDataTransformer dataTransformer = new ReportDataTransformer();
            return dataTransformer.TransformTransactionToTable(this.Transaction);
        }
        #endregion
    }
}

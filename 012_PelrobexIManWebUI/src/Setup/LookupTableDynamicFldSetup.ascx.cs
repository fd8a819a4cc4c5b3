/*
 * Builds and edits the set of definable dynamic fields for one lookup table. DataBind turns
 * BindableRecord into an in-memory table with one row per field, and that table becomes the grid's
 * data source. When an edit ends, the DynamicUICtlSetup in the grid's form edit cell writes its
 * settings into the current grid row. Writes from the grid to the data source are cancelled, so
 * edits stay in the grid rows until Save copies every row into the caller's record. LookupId sits
 * in ViewState so it survives postbacks, and grid exceptions are kept as a message and shown in
 * PreRender.
 */
#region WEB REFERENCES

using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

#endregion

namespace Pelrobex.IManWebUI.Setup
{
    /// <since>5.0.0</since> 
    /// <established>5.0.0</established> 
    public class LookupTableDynamicFldSetup : System.Web.UI.UserControl
    {
        #region FIELDS

        protected System.Web.UI.UpdatePanel GridPanel;
        protected GridGroupingControl FieldSetup;
        protected ExceptionHandler ExceptionDisplayHandler;

        /// <summary>
        /// ID of the DynamicUICtlSetup inside the form edit cell, which FindControl looks up in
        /// both the edit handler and PreRender.
        /// </summary>
        private string EDIT_CTL_DYNAMIC_FLD_SETUP = "DynamicFldSetup";

        private string VIEWSTATE_VAR_LOOKUP_ID = "LookupId"; 
        /// <summary>
        /// Message set by the grid exception handler and shown in PreRender of the same request. It
        /// is not persisted, so each new request starts with null.
        /// </summary>
        private string exception;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Getter returns String.Empty when nothing is stored. Setting String.Empty removes the key
        /// rather than storing it, so both cases read back the same way.
        /// </summary>
        public string LookupId
        {
            get
            {
                object value = ViewState[VIEWSTATE_VAR_LOOKUP_ID];
                if (value != null)
                {
                    return (string)value;
                }
                return String.Empty;
            }
            set
            {
                if (value == String.Empty)
                {
                    ViewState.Remove(VIEWSTATE_VAR_LOOKUP_ID);
                    return;
                }
                ViewState[VIEWSTATE_VAR_LOOKUP_ID] = value;
            }
        }
       
        /// <summary>
        /// Record that DataBind builds the field rows from, so it must be assigned before DataBind
        /// is called.
        /// </summary>
        public Record BindableRecord { get; set; }

        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Assigns the grid's data source from BindableRecord after the base binding; any failure
        /// is routed to ExceptionDisplayHandler.
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();
            BindConnectionToDataSources(BindableRecord);
        }

        /// <summary>
        /// For each grid row, reads FieldId and wraps both the grid row and the target record as
        /// dynamic-field views with that id. It then copies type, name, enabled flag and definition
        /// from the row and saves. A FieldId that is not numeric makes Convert.ToInt32 throw.
        /// </summary>
        public void Save(Record record)
        {
            string lookupId = LookupId;            
            foreach(Record fieldRow in FieldSetup.Table.Records)
            {
                int fieldId = Convert.ToInt32(fieldRow.GetValue("FieldId"));                
                GridRowRecordDynamicField fldRowRecord = new GridRowRecordDynamicField(lookupId, fieldRow, fieldId);
                GridRecordDynamicField fldRecord = new GridRecordDynamicField(lookupId, record, fieldId);

                fldRecord.FieldType = fldRowRecord.FieldType;
                fldRecord.FormattedName = fldRowRecord.FormattedName;
                fldRecord.IsEnabled = fldRowRecord.IsEnabled;
                fldRecord.FieldDefinition = fldRowRecord.FieldDefinition;
                fldRecord.Save();
            }
            
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every load, because event subscriptions made in code are
            // not kept across postbacks.
            FieldSetup.ExceptionRaised += new ExceptionRaisedEventHandler(LookupTablesGrid_ExceptionRaised);
        }

        void LookupTablesGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, e.Exception.Message);
            // Cancelling marks the grid exception as handled here; the formatted message waits in
            // the exception field for PreRender.
            e.Cancel = true;
        }

        protected void LookupTablesGrid_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // Acts only when an edit is ending and a form edit cell exists; other record actions
            // are ignored.
            if (e.Action == CurrentRecordAction.EndEditCalled)
            {
                if (FieldSetup.FormEditCell != null)
                {
                    Record record = FieldSetup.Table.CurrentRecord;

                    int fieldId = Convert.ToInt32(record.GetValue("FieldId"));
                    GridRowRecordDynamicField fieldRecord = new GridRowRecordDynamicField(LookupId, record, fieldId);

                    // persist all controls settings in control group
                    DynamicUIFactory.PersistUIControlSetup(((DynamicUICtlSetup)FieldSetup.FormEditCell.FindControl(EDIT_CTL_DYNAMIC_FLD_SETUP)).GetFieldSetup(), fieldRecord);

                    // set indicator if this is enabled
                    FieldSetup.Table.CurrentRecord.SetValue("IsReadOnly", fieldRecord.IsEnabled);
                    // Mirrors the edited values into the grid row. IsReadOnly holds the IsEnabled
                    // value, the same mapping BindConnectionToDataSources uses, so Save later
                    // reads consistent data.
                    FieldSetup.Table.CurrentRecord.SetValue("FormattedName", fieldRecord.FormattedName);
                }
            }
        }

        protected void FieldSetupGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // Stops the grid from writing the row to its data source, so edits live only in the
            // grid's rows until Save.
            e.Cancel = true;
            e.Handled = true;
        }

        protected void FieldSetupGrid_PreRender(object sender, EventArgs e)
        {
            // Refills the setup control from the current row on every render, so the form shows
            // that row's stored values after each postback.
            if (FieldSetup.FormEditCell != null)
            {
                Record record = FieldSetup.Table.CurrentRecord;
                int fieldId = Convert.ToInt32(record.GetValue("FieldId"));
                GridRowRecordDynamicField fieldRecord = new GridRowRecordDynamicField(LookupId, record, fieldId);

                // initialise all controls in the control group with the current state
                ((DynamicUICtlSetup)FieldSetup.FormEditCell.FindControl(EDIT_CTL_DYNAMIC_FLD_SETUP)).InitialiseSetup(fieldRecord, true);
                // show the exception if any exception.
                if (!string.IsNullOrEmpty(exception))
                    ((Label)FieldSetup.FormEditCell.FindControl("ExceptionLabel")).Text = exception;
            }
        }

        #endregion

        #region METHODS


        /// <summary>
        /// Column names here must match the names read by Save and the edit handlers. On an
        /// exception the data source is left unassigned and the error is handed to
        /// ExceptionDisplayHandler.
        /// </summary>
        private void BindConnectionToDataSources(Record record)
        {
            try
            {
                // create a dynamic list.
                System.Data.DataTable dataTable = new System.Data.DataTable("Fields");
                // Columns are added without a type, so they hold strings, which is why FieldId is
                // read back through Convert.ToInt32.
                dataTable.Columns.Add("FieldId");
                dataTable.Columns.Add("InternalFieldId");
                dataTable.Columns.Add("IsReadOnly");
                dataTable.Columns.Add("FormattedName");
                dataTable.Columns.Add("FieldDefinition");
                dataTable.Columns.Add("FieldType");

                foreach (DynamicField recordDynamicField in GenerateDynamicFieldList(record))
                {
                    System.Data.DataRow newDataRow = dataTable.NewRow();
                    newDataRow["FieldId"] = recordDynamicField.FieldId;
                    newDataRow["InternalFieldId"] = recordDynamicField.InternalFieldId;
                    newDataRow["IsReadOnly"] = recordDynamicField.IsEnabled;
                    newDataRow["FormattedName"] = recordDynamicField.FormattedName;
                    newDataRow["FieldDefinition"] = recordDynamicField.FieldDefinition;
                    newDataRow["FieldType"] = recordDynamicField.FieldType;
                    dataTable.Rows.Add(newDataRow);
                }

                FieldSetup.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                ExceptionDisplayHandler.Exception = ex;
            }
        }

        /// <summary>
        /// Creates field ids 1 to the configured count inclusive; for example, a count of 5 gives
        /// ids 1 through 5. A count that is not numeric throws, and the caller's catch picks that
        /// up.
        /// </summary>
        private List<DynamicField> GenerateDynamicFieldList(Record record)
        {
            List<DynamicField> recordDynamicFields = new List<DynamicField>();
            for (int i = 1; i <= Convert.ToInt32(GlobalResources.LKUP_TABLE_SETUP_DEFINABLE_FLD_CNT); i++)
            {
                recordDynamicFields.Add(new GridRecordDynamicField(LookupId, record, i));
            }
            return recordDynamicFields;
        }
        #endregion

    }
}

/*
 * Provides the lookup-table setup screen: a grid of lookup tables that swaps to an edit panel when
 * a row enters edit mode. When the grid begins an edit,
 * LookupTablesGrid_CurrentRecordContextChange hides the grid and shows the panel;
 * SaveLookupButton_Click or CancelLookupButton_Click ends the edit and ToggleDisplayToGrid swaps
 * back. A ViewState flag marks an open editor across postbacks. The exception field is filled by
 * the grid's exception handler and decides whether the save goes on to store security settings and
 * close the editor.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Trirand.Web.UI.WebControls;
using MessageRes = Pelrobex.IManWebUI.Resources.Exceptions;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class LookupTables : UserControl
    {
        /// <summary>
        /// ViewState key for the edit-mode flag; it must stay the same across requests, or an open
        /// editor would be taken as closed.
        /// </summary>
        private String VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "LookupTableEditMode";
        private const string FIELD_LOOKUP_VALUE_DESC = "LKUPVALDESC";
        private const string FIELD_SHOW_LOOOKUP_KEY = "SHOWKEY";
        private string exception;

        /// <summary>
        /// True while the edit panel is open; it guards LookupTablesGrid_CurrentRecordContextChange
        /// so the panel is set up only once per edit.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object state = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                // A missing entry reads as false, so a fresh page starts in grid mode.
                return (state != null) && ((bool)state);
            }

            set
            {
                // Clearing removes the key rather than storing false, which keeps ViewState
                // smaller and still reads back as false through the getter.
                if (!value)
                {
                    this.ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
            }
        }


        /// <summary>
        /// Turns a grid data error into an HTML-encoded message in ExceptionLabel, and leaves it in
        /// the exception field so SaveLookupButton_Click can see the save failed.
        /// </summary>
        private void LookupTablesGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs e)
        {
            Exception gridException = e.Exception;
            // Exact type comparison, so only a SqlException itself takes the SQL branch and any
            // other exception gets the general grid-to-SQL message.
            if (gridException.GetType() == typeof(SqlException))
            {
                SqlException sqlException = (SqlException)gridException;

                if (sqlException.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION)
                {
                    // On a duplicate key the message names the id typed in the edit panel; it is
                    // encoded because the label renders its text as HTML.
                    exception = String.Format(MessageRes.SETUP_CTL_DUPLICATE_PKEY, HttpUtility.HtmlEncode(LookupTablesIdTB.Text));
                }
                else
                {
                    exception = HttpUtility.HtmlEncode(sqlException.Message);
                }
            }
            else
            {
                exception = String.Format(MessageRes.GENERAL_GRID_TO_SQL_EXCEPTION, HttpUtility.HtmlEncode(gridException.Message));
            }
            ExceptionLabel.Text = exception;
            // Cancels the event once the message has been shown.
            e.Cancel = true;
        }


        /// <summary>
        /// Handlers added with += are not kept across requests, so the subscription is repeated on
        /// every load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            BindConnectionToDataSources();

            /// Setup Events
            LookupTablesGrid.ExceptionRaised += LookupTablesGrid_ExceptionRaised;
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            /// This script will create a tabcontrol object and make sure the lookup panel is shown on a postback.
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Setup/LookupTables.js", true);
        }

        protected void LookupTablesGrid_RecordDeleting(object sender, Syncfusion.Grouping.RecordEventArgs e)
        {
            e.Record.GetValue(GlobalResources.LKUP_TABLE_SETUP_FLD_LOOKUPID);
        }

        /// <summary>
        /// Copies the edit panel's values into the current or add-new record, saves the dynamic
        /// fields, and commits the grid edit. SHOWKEY is always set to true here.
        /// </summary>
        protected void SaveLookupButton_Click(object sender, EventArgs e)
        {
            Syncfusion.Grouping.Record record = GetCurrentRecord();
            record.SetValue(GlobalResources.LKUP_TABLE_SETUP_FLD_LOOKUPID, LookupTablesIdTB.Text);
            record.SetValue(GlobalResources.LKUP_TABLE_SETUP_FLD_DESC, DescriptionTB.Text);
            record.SetValue(FIELD_LOOKUP_VALUE_DESC, LookupResultLabelTB.Text);
            record.SetValue(FIELD_SHOW_LOOOKUP_KEY, true);
            // GetLookupId reads the LOOKUPID just written to the record, so security is tied to
            // the id being saved, including a changed one.
            LookupSecurity.LookupId = GetLookupId();
            DynamicFieldSetup.Save(record);
            // Any exception reported through LookupTablesGrid_ExceptionRaised while the record is
            // committed fills the exception field checked below.
            LookupTablesGrid.Table.EndEdit();

            /// Save the security after we save the data to the database.
            if (String.IsNullOrEmpty(exception))
            {
                // On failure the security settings are not saved and the panel stays open with the
                // message showing.
                LookupSecurity.Save();
                ToggleDisplayToGrid();
            }
        }


        /// <summary>
        /// Hides the edit panel, shows the grid, refreshes its update panel, and clears the edit
        /// flag so the next BeginEdit opens the panel again.
        /// </summary>
        private void ToggleDisplayToGrid()
        {
            ToggleLookupPanelDisplay(false);
            GridPanel.Style.Remove("display");
            GridUpdatePanel.Update();
            FieldMappingGridEditMode = false;
        }


        protected void CancelLookupButton_Click(object sender, EventArgs e)
        {
            // Drops the pending edit before switching back, so the grid shows the stored values.
            LookupTablesGrid.Table.CancelEdit();
            ToggleDisplayToGrid();
        }


        protected void LookupTablesGrid_CurrentRecordContextChange(object sender, Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e)
        {
            // Reacts only to BeginEdit while no edit is open; other record actions, or a repeated
            // BeginEdit during an open edit, leave the display alone.
            if (e.Action == Syncfusion.Grouping.CurrentRecordAction.BeginEdit && !FieldMappingGridEditMode)
            {
                ExceptionLabel.Text = string.Empty;
                // Binding the panel pulls the current record's values into its fields through
                // GetFieldValue and GetLookupId.
                LookupSetupPanel.DataBind();
                GridPanel.Style.Add("display", "none");
                ToggleLookupPanelDisplay(true);
                LookupTableSetupUpdatePanel.Update();
                FieldMappingGridEditMode = true;
            }
        }

        /// <summary>
        /// This method calls the tab control object passing in the client id of the panel to be hidden or shown and 
        /// a Boolean value to indicate whether to show or hide the panel.
        /// </summary>
        /// <param name="show">Boolean value that indicates whether the panel should be shown to the user or not.</param>
        private void ToggleLookupPanelDisplay(bool show)
        {
            // bool.ToString gives "True" or "False"; lowercasing makes a JavaScript literal, so
            // show = false yields "switchPanel('<clientId>', false);".
            string script = "_tabCtl = new tabControl(); _tabCtl.switchPanel('" + LookupSetupPanel.ClientID + "', " + show.ToString().ToLowerInvariant() + ");";
            // A new GUID in the key makes every call a separate startup script, so a hide and a
            // show in one request are both sent.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "LookupGridScript" + Guid.NewGuid().ToString(), script, true);
        }


        /// <summary>
        /// Returns the named field of the current or add-new record as a string, or an empty string
        /// when there is no record, the value is not a string, or it is empty.
        /// </summary>
        protected string GetFieldValue(string fieldName)
        {
            Syncfusion.Grouping.Record record = GetCurrentRecord();
            if (record != null)
            {
                String fldValue = record.GetValue(fieldName) as String;
                if (!string.IsNullOrEmpty(fldValue))
                {
                    return fldValue;
                }
            }
            return String.Empty;
        }

        protected string GetLookupId()
        {
            return GetFieldValue(GlobalResources.LKUP_TABLE_SETUP_FLD_LOOKUPID);
        }


        /// <summary>
        /// A failure to get the connection string is passed to ExceptionDisplayHandler and does not
        /// stop the page load.
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                string connString = PelrobexDataUtils.ConnectionString();
                LookupTablesDS.ConnectionString = connString;
            }
            catch (Exception e)
            {
                ExceptionDisplayHandler.Exception = e;
            }
        }


        /// <summary>
        /// Returns the grid's current record, or its add-new record when none is current; it can
        /// still be null if neither exists.
        /// </summary>
        protected Syncfusion.Grouping.Record GetCurrentRecord()
        {
            /// If the add new has been clicked the current record will be the insert row
            Syncfusion.Grouping.Record recordToEdit = LookupTablesGrid.Table.CurrentRecord;
            if (recordToEdit == null)
            {
                recordToEdit = LookupTablesGrid.Table.AddNewRecord;
            }
            return recordToEdit;
        }
    }
}

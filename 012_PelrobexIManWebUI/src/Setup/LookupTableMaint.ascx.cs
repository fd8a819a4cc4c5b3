/*
 * Maintains the rows of one lookup table at a time. A dropdown picks the table, and its rows load
 * into a grid whose edit form holds fixed key, result and description boxes plus per-table dynamic
 * fields stored in columns FLD01, FLD02 and so on. Load sets the connection strings, fills the
 * dropdown and the grid on the first request, and wires the grid handlers. The dynamic controls
 * are rebuilt during the grid's Load and again at PreRender with the edited record's values, and
 * on commit the fixed and dynamic values are copied into the record. The dropdown is locked while
 * a record is being edited, and commit errors are kept as text for the form's ExceptionLabel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Pelrobex.IManWebUI.DynamicUI;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class LookupTableMaint : UserControl
    {
        #region Privates ========================================================================

        /// <summary>
        /// Key column of LOOKUPTABLES, read by AllowedJobs.
        /// </summary>
        private const string FIELD_LOOKUP_ID = "LOOKUPID";      // What we call it in the database
        /// <summary>
        /// Result column whose header text is replaced for each selected table.
        /// </summary>
        private const string FIELD_LOOKUP_RESULT = "LKUPRESULT";
        /// <summary>
        /// ViewState key behind LookupGridEditMode.
        /// </summary>
        private const string VIEWSTATE_VAR_GRID_EDIT_MODE = "LookupGridEditMode";

        private const string EDIT_CTL_LKUPKEY_TB = "LookupKeyTextBox";
        private const string EDIT_CTL_LKUP_RESULT_TB = "LookupResultTextBox";
        private const string EDIT_CTL_LKUP_DESC_TB = "LookupDescTextBox";
        /// <summary>
        /// Template for placeholder ids: the double underscore is replaced by a two-digit field
        /// number, so field 1 uses DynamicFld01Placeholder.
        /// </summary>
        private const string EDIT_CTL_DYN_FLD_PLACEHOLDER = "DynamicFld__Placeholder";

        /// <summary>
        /// Edit state is kept in ViewState so it survives postbacks, and the setter locks or
        /// unlocks the table dropdown to match.
        /// </summary>
        private bool LookupGridEditMode
        {
            get
            {
                object editmodeobj = ViewState[VIEWSTATE_VAR_GRID_EDIT_MODE];
                // A missing key reads as false, which is why the setter removes the key rather
                // than storing false.
                return (editmodeobj != null) && (bool)editmodeobj;
            }
            set
            {
                if (!value)
                {
                    LookupTablesDropDown.Enabled = true;
                    ViewState.Remove(VIEWSTATE_VAR_GRID_EDIT_MODE);
                }
                else
                {
                    LookupTablesDropDown.Enabled = false;
                    ViewState[VIEWSTATE_VAR_GRID_EDIT_MODE] = true;
                }
            }
        }

        #endregion Privates

        #region Page driven methods =============================================================

        protected void Page_Load(Object sender, EventArgs e)
        {
            // Connection strings must be set on every request before any data source selects.
            BindConnectionToDataSources();

            if (!IsPostBack)
            {
                // On the first request only, the dropdown is filled and the grid is loaded for its
                // default selection.
                LookupTablesDropDown.DataBind();                
                LookupTablesDropDown_SelectedIndexChanged(null, null);
            }

            // Attached on every request, since handlers added in code do not persist across
            // postbacks.
            LookupGrid.BarButtonItemClicked += LookupGrid_BarButtonItemClicked;
            LookupGrid.ExceptionRaised += LookupGrid_ExceptionRaised;
            LookupGrid.PreRender += LookupGrid_PreRender;
            LookupGrid.CurrentRecordContextChange += LookupGrid_CurrentRecordContextChange;
        }

        /// <summary>
        /// Public rebind: it repeats the first-load steps and then runs the base bind of the child
        /// controls.
        /// </summary>
        public override void DataBind()
        {
            // Re-establish database connections.
            BindConnectionToDataSources();
            
            LookupTablesDropDown.DataBind();                
            LookupTablesDropDown_SelectedIndexChanged(null, null);

            base.DataBind();
            return;
        }

        protected void LookupGrid_Load(Object sender, EventArgs e)
        {
            // The dynamic controls must exist again on each request before postback values are
            // read. No record is passed, so no values are set here.
            GenerateDynamicControls(LookupTablesDropDown.SelectedValue, null);
        }

        private void LookupGrid_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                // Starting an edit locks the dropdown so the record cannot be committed into a
                // different table.
                if (e.Action == CurrentRecordAction.StartEdit)
                {
                    LookupTablesDropDown.Enabled = false;
                    return;
                }

                if (e.Action == CurrentRecordAction.CommitChanges)
                {
                    // CommitChanges get's called for a row edit and a row add
                    Record achangedrecord = LookupGrid.FormEditCell.CurrentEditRecord;

                    // A null edit record means the commit follows an add, so the new row is given
                    // the selected table's id.
                    if (achangedrecord == null)
                    {
                        // Is CommitChanges following a row add
                        achangedrecord = LookupGrid.FormEditCell.CurrentAddNewRecord;
                        achangedrecord.SetValue(GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID, LookupTablesDropDown.SelectedValue);
                    }

                    TextBox txtbox = LookupGrid.FormEditCell.FindControl(EDIT_CTL_LKUPKEY_TB) as TextBox;
                    // A disabled key box leaves the stored key unchanged.
                    if (txtbox.Enabled)
                        achangedrecord.SetValue(GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_PKEY, txtbox.Text);

                    achangedrecord.SetValue(GlobalResources.LOOKUP_INTERNAL_FLD_RESULT, GetEditControlValue(EDIT_CTL_LKUP_RESULT_TB));
                    achangedrecord.SetValue(GlobalResources.LOOKUP_INTERNAL_FLD_DESC, GetEditControlValue(EDIT_CTL_LKUP_DESC_TB));
                    
                    // The dynamic values are written after the fixed ones, into columns FLD01
                    // onward.
                    SaveDynamicControls(LookupTablesDropDown.SelectedValue, achangedrecord);
                    
                    return;
                }

                // The dropdown is unlocked once the edit ends or a discard succeeds. A failed
                // discard keeps it locked.
                if (((e.Action == CurrentRecordAction.DiscardChanges) && e.Success)
                    || (e.Action == CurrentRecordAction.EndEdit))
                {
                    LookupTablesDropDown.Enabled = true;
                    return;
                }
            }
            catch (Exception) 
            {
                // Any failure while copying values, such as a missing form control, cancels the
                // record action.
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Text of the last commit error in this request, written to ExceptionLabel in PreRender.
        /// </summary>
        private string exception;
        void LookupGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            Exception evexception = e.Exception;
            if (evexception.GetType() == typeof(SqlException))
            {
                SqlException ex = (SqlException)evexception;
                if (ex.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION)
                {
                    // The key is taken from the table's pending new record. If there is none, the
                    // message names an empty id.
                    var currecord = e.Table.AddNewRecord;
                    var lookupId = string.Empty;
                    if (currecord != null)
                        lookupId  = (string)currecord.GetValue(GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_PKEY);
                    this.exception = string.Format(Exceptions.SETUP_CTL_DUPLICATE_PKEY, lookupId);
                }
                else
                {
                    this.exception = ex.Message;
                }
            }
            else
            {
                this.exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, evexception.Message);
            }

            // The dropdown stays locked because the form remains open after the failure.
            LookupTablesDropDown.Enabled = false;
            e.Cancel = true;
        }

        protected void LookupGrid_PreRender(object sender, EventArgs e)
        {
            if (LookupGrid.FormEditCell != null)
            {
                Label exceptionlabel = LookupGrid.FormEditCell.FindControl("ExceptionLabel") as Label;
                exceptionlabel.Text = this.exception;  
                // Rebuilt with the edited record so its FLD values are shown. When adding,
                // CurrentEditRecord is null and the controls start empty.
                GenerateDynamicControls(LookupTablesDropDown.SelectedValue, LookupGrid.FormEditCell.CurrentEditRecord);
            }
        }

        protected void LookupGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Buttons pressed outside add or edit mode keep the grid's default handling.
            if ((LookupGrid.TableDescriptor.FormEditMode != TableEditMode.AddMode) 
                && (LookupGrid.TableDescriptor.FormEditMode != TableEditMode.EditMode))
                return;

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.OkButton)
            {
                if (LookupGrid.FormEditCell == null)
                    return;

                // This only commits; the values are copied in the CommitChanges branch of
                // LookupGrid_CurrentRecordContextChange.
                LookupGrid.Table.EndEdit();       // Commit changes
                e.Handled = true;
                return;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
            {
                LookupGrid.Table.CancelEdit();    // Cancel changes
                e.Handled = true;
                return;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.RefreshButton)
            {
                LookupGrid.DataBind();    // Refresh data from DataSource
                e.Handled = true;
                return;
            }

            return;
        }

        #endregion Page driven methods

        #region Grid control generation


        /// <summary>
        /// Reads an edit form control's value according to its type. A control of any other type
        /// yields null, and a missing id throws, which cancels the commit in the caller.
        /// </summary>
        private object GetEditControlValue(string controlId)
        {
            // First retrieve the control value
            Control control = LookupGrid.FormEditCell.FindControl(controlId);
            if (control == null)
                throw new ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
  
            if (control is CheckBox)
                return (control as CheckBox).Checked;
            else if (control is TextBox)
                return (control as TextBox).Text;
            else if (control is NumericTextBox)
                return (control as NumericTextBox).Value;
            else if (control is DropDownList)
                return (control as DropDownList).SelectedValue;
            else
                return null;
        }

        /// <summary>
        /// Also called directly with null arguments on the first load and from DataBind.
        /// </summary>
        protected void LookupTablesDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The previous table id parameter is removed by position, so it must be the data
            // source's only select parameter before the new one is added.
            string lookupId = LookupTablesDropDown.SelectedValue;

            // Remove old
            if (LookupDS.SelectParameters.Count > 0)
                LookupDS.SelectParameters.RemoveAt(0);

            // Add new
            LookupDS.SelectParameters.Add(GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID, lookupId);
            
            // Refresh the data grid as well
            DataView view = (DataView)LookupDS.Select(new DataSourceSelectArguments());
            // The select runs immediately, and the grid is given the resulting DataTable rather
            // than a data source id.
            if (view != null)
            {
                LookupGrid.DataSource = view.Table;
                // Each lookup table supplies its own header text for the result column.
                LookupGrid.TableDescriptor.GetColumnDescriptor(FIELD_LOOKUP_RESULT).HeaderText = new LookupTable(LookupTablesDropDown.SelectedValue).GetLookupResultLabel;
            }
        }

        protected string GetLookupResultLabel()
        {
            return new LookupTable(LookupTablesDropDown.SelectedValue).GetLookupResultLabel;
        }

        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // A DBNull value becomes an empty string through ToString.
            return container.CurrentRecord.GetValue(fieldName).ToString();
        }

        /// <summary>
        /// Builds the dropdown items for the lookup tables the user may maintain. Everyone counts
        /// as an administrator when forms authentication is off; otherwise the membership user's
        /// IsAdmin decides. A non-admin sees a table only if they hold the eMaintainLookups role
        /// for at least one JOBID linked to it in LOOKUPSEC, so tables with no LOOKUPSEC rows are
        /// hidden from them.
        /// </summary>
        protected ListItemCollection AllowedJobs()
        {
            PelrobexDataUtils dataUtil = new PelrobexDataUtils();

            bool isAdmin = false;
            string username = String.Empty;
            Membership.PelrobexRoleProvider provider = null;

            // First check if we even care.  If not using forms authentication, then we don't.
            if (!Membership.MembershipHelper.IsFormsAuthentication())
            {
                // Without forms authentication, no user is looked up and every table is listed.
                isAdmin = true;
            }

            // First we need to determine if the current user is an administrator
            if (!isAdmin)
            {
                Membership.PelrobexMembershipUser curuser = (Membership.PelrobexMembershipUser)System.Web.Security.Membership.GetUser();
                isAdmin = curuser.IsAdmin;
                username = curuser.UserName;
            }

            // Then get our role provider up and running
            if (!isAdmin)
            {
                // Only non-admins need role checks, so the provider is fetched just for them.
                provider = System.Web.Security.Roles.Provider as Membership.PelrobexRoleProvider;
            }

            // Retrieve all the lookup fields regardless
            ListItemCollection items = new ListItemCollection();
            DataTable table = dataUtil.RetrieveTable("LOOKUPTABLES");
            DataTable seclookups = dataUtil.RetrieveTable("LOOKUPSEC");

            // Remove those the user is not in one of the security roles for if they aren't an administrator
            foreach (DataRow aLookupRow in table.Rows)
            {
                string aljId = aLookupRow.Field<string>(FIELD_LOOKUP_ID).Trim();
                bool inrole = false;

                // Quotes in the id are doubled for the DataTable filter expression, so an id O'X
                // is matched as 'O''X'.
                if (!isAdmin)
                {
                    // If this lookup table has restricted usage, find out if the user belongs to one of the SecLookup roles.
                    DataRow[] sljrows = seclookups.Select("LOOKUPID = '" + aljId.Replace("'", "''") + "'");
                    // GetUpperBound(0) is Length - 1, so when there are no rows the loop never
                    // runs and inrole stays false.
                    for (int idx = 0; idx <= sljrows.GetUpperBound(0); idx++)
                    {
                        string sljId = sljrows[idx].Field<string>("JOBID").Trim();                        
                        // The role check is scoped to the job id, and the first match is enough.
                        inrole = provider.IsUserInRole(username, eSecurityRoles.eMaintainLookups.ToString(), sljId);
                        if (inrole)
                            break;
                    }
                }

                // The item's text is the trimmed description, and its value is the trimmed table
                // id.
                if (isAdmin || inrole)
                    items.Add(new ListItem(aLookupRow.Field<string>("LOOKUPDESC").Trim(), aLookupRow.Field<string>(FIELD_LOOKUP_ID).Trim()));
            }                        

            // Whatever is left is what is acceptable for viewing and possibly updating
            return items;
        }

        /// <summary>
        /// Writes a column for every definable field, so a field that is disabled or has no
        /// placeholder in the form is stored as an empty string.
        /// </summary>
        private void SaveDynamicControls(string tableId, Record record)
        {
            List<DynamicField> dfields = new LookupTable(tableId).DefinableFields;
            for (int i = 0; i < dfields.Count; i++)
            {
                DynamicField dfield = dfields[i];
                // Field positions are 1-based and zero-padded: index 0 becomes 01, giving column
                // FLD01 and placeholder DynamicFld01Placeholder.
                string fldIdx = (i + 1).ToString("00");
                string fldField = "FLD" + fldIdx;

                // Determine the the value for the field
                string fldValue = string.Empty;
                if (dfield.IsEnabled)
                {
                    string editFld = EDIT_CTL_DYN_FLD_PLACEHOLDER.Replace("__", fldIdx);
                    PlaceHolder placeHolder = LookupGrid.FormEditCell.FindControl(editFld) as PlaceHolder;
                    if (placeHolder != null)
                    {
                        // A UI instance built from the field definition reads the value back from
                        // the placeholder's controls.
                        fldValue = DynamicUIFactory.GenerateUIInstance(dfield).GetControlValue(placeHolder).ToString();
                    }
                }

                // Set the appropriate field
                record.SetValue(fldField, fldValue);
            }
        }

        private void GenerateDynamicControls(string tableId, Record record)
        {
            // Does nothing unless the edit form is open.
            if (LookupGrid.FormEditCell == null)
                return;

            List<DynamicField> dfields = new LookupTable(tableId).DefinableFields;
            for (int i = 0; i < dfields.Count; i++)
            {
                DynamicField dfield = dfields[i];
                string fldIdx = (i + 1).ToString("00");
                string fldField = "FLD" + fldIdx;

                // Get the PlaceHolder control that we are to use to hold our dynamic fields
                string editFld = EDIT_CTL_DYN_FLD_PLACEHOLDER.Replace("__", fldIdx);
                PlaceHolder placeHolder = LookupGrid.FormEditCell.FindControl(editFld) as PlaceHolder;

                // The form may have fewer placeholders than the table has fields, and the extra
                // fields get no control.
                if (placeHolder == null)
                {
                    continue;
                }

                if (dfield.IsEnabled)
                {
                    UIControl userControl = DynamicUIFactory.GenerateUIInstance(dfield);
                    userControl.FormatControlType = eRuntimeFormat.eTableCellFormat;
                    userControl.IsEnabled = true;
                    // Controls are recreated in the placeholder on each call, and values are
                    // filled in only when a record is given.
                    userControl.GenerateControl(placeHolder);
                    if (record != null)
                        userControl.SetControlValue(placeHolder, record.GetValue(fldField));
                }
                else
                {
                    // A disabled field hides its placeholder instead of showing an empty slot.
                    placeHolder.Visible = false;
                    continue;
                }
            }
        }

        #endregion Grid control generation

        #region Database Access =================================================================

        #region BindConnectionToDataSources
        /// <summary>
        /// The dropdown's and the grid's data sources share one connection string. A failure goes
        /// to ExceptionDisplayHandler instead of being thrown.
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                string conn = PelrobexDataUtils.ConnectionString();
                LookupTableDS.ConnectionString = conn;
                LookupDS.ConnectionString = conn;
            }
            catch (Exception e)
            {
                ExceptionDisplayHandler.Exception = e;
            }

            return;
        }
        #endregion

        #endregion  Database Access
    }
}

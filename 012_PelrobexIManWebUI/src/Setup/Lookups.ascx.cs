/*
 * Manages lookup definitions in a grid edited through a form cell, with each lookup either
 * internal (pointing at a lookup table) or SQL-based. Page_Load wires the grid's toolbar,
 * exception and pre-render events each request. The toolbar handler copies form controls into the
 * edited record and commits it. The pre-render handler shows any error stored by the exception
 * handler and adds client script to the internal-lookup checkbox. The binding helpers
 * GetFieldValue, GetEncryptedValue and GetInternalLookupIdx fill the form; the connection string
 * is stored encrypted and decrypted for display.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ChkControl = System.Web.UI.WebControls.CheckBox;
using MessageRes = Pelrobex.IManWebUI.Resources.Exceptions;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class Lookups : UserControl
    {
        /// <summary>
        /// Set by LookupsGrid_ExceptionRaised and shown by LookupsGrid_PreRender in the form's
        /// label; it is empty on a request with no grid error.
        /// </summary>
        private string exception;


        /// <summary>
        /// Builds an HTML-encoded message for a grid data error; it is displayed later in
        /// pre-render rather than here.
        /// </summary>
        private void LookupsGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs e)
        {
            Exception gridException = e.Exception;
            if (gridException.GetType() == typeof(SqlException))
            {
                SqlException sqlException = (SqlException)gridException;

                if (sqlException.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION)
                {
                    // The duplicate-key message names the id typed in the form cell's LookupsIdTB
                    // box.
                    TextBox lockupsIdTB = LookupsGrid.FormEditCell.FindControl("LookupsIdTB") as TextBox;
                    exception = String.Format(MessageRes.SETUP_CTL_DUPLICATE_PKEY, HttpUtility.HtmlEncode(lockupsIdTB.Text));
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
            // Cancels the event once the message is stored.
            e.Cancel = true;
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            BindConnectionToDataSources();
            LookupsGrid.BarButtonItemClicked += LookupsGrid_BarButtonItemClicked;
            LookupsGrid.ExceptionRaised += LookupsGrid_ExceptionRaised;
            LookupsGrid.PreRender += LookupsGrid_PreRender;
        }


        /// <summary>
        /// Runs only while the edit form is open, because every control it reads lives in the form
        /// cell.
        /// </summary>
        private void LookupsGrid_PreRender(object sender, EventArgs e)
        {
            /// Renders the java script to enable / disable the SQL fields and the database connection
            /// when the internal lookup option is clicked.
            if (LookupsGrid.FormEditCell != null)
            {
                Label exceptionLabel = LookupsGrid.FormEditCell.FindControl("ExceptionLabel") as Label;
                exceptionLabel.Text = exception;

                TextBox sqlSelectTB = LookupsGrid.FormEditCell.FindControl("SqlSelectTB") as TextBox;
                // Builds an onclick script: the SQL select, from and where boxes are enabled only
                // when the checkbox is cleared, and the internal-table dropdown only when it is
                // checked; the database connection selector is also driven from the checkbox
                // state.
                string jsStr = "EnableDisableFormElements(['" + sqlSelectTB.ClientID + "','";
                TextBox sqlFromTB = LookupsGrid.FormEditCell.FindControl("SqlFromTB") as TextBox;
                jsStr += sqlFromTB.ClientID + "','";
                TextBox sqlWhereTB = LookupsGrid.FormEditCell.FindControl("SqlWhereTB") as TextBox;
                jsStr += sqlWhereTB.ClientID + "'], !this.checked); databaseConnectionSelector.enableDisableDatabaseConnection(this.checked);";

                DropDownList internalLookupTableDD = LookupsGrid.FormEditCell.FindControl("InternalLookupTableDD") as DropDownList;
                jsStr += "EnableDisableFormElements(['" + internalLookupTableDD.ClientID + "'], this.checked); databaseConnectionSelector.enableDisableDatabaseConnection(!this.checked)";
                ChkControl chkControl = LookupsGrid.FormEditCell.FindControl("InternalLookupChkBox") as ChkControl;
                chkControl.Attributes.Add("onclick", jsStr);
 
            }
        }


        /// <summary>
        /// Acts only in form edit modes; in other modes the grid handles its toolbar buttons
        /// itself.
        /// </summary>
        protected void LookupsGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
        {
            /// Handles clicks on the edit toobar buttons
            if (LookupsGrid.TableDescriptor.FormEditMode != Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.SimpleForm &&
                LookupsGrid.TableDescriptor.FormEditMode != Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.ExtendedForm)
            {
                return;
            }

            /// Save changes
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveChanges)
            {
                /// Refresh datasource after save
                LookupsGrid.DataBind();
            }

            /// Endedit with changes
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.EndEditWithChanges)
            {
                // An existing row being edited supplies CurrentEditRecord; a new row has none, so
                // the add-new record is used instead.
                Syncfusion.Grouping.Record record = LookupsGrid.FormEditCell.CurrentEditRecord;
                if (record == null)
                {
                    record = LookupsGrid.FormEditCell.CurrentAddNewRecord;
                }
                TextBox lookupsIdTB = LookupsGrid.FormEditCell.FindControl("LookupsIdTB") as TextBox;

                String lookupId = lookupsIdTB.Text;
                if (lookupsIdTB.Enabled) //Only update the lookupId if the text box is enabled
                {
                    record.SetValue("LOOKUPID", lookupId);
                }

                TextBox lookupDescTB = LookupsGrid.FormEditCell.FindControl("DescriptionTB") as TextBox;
                record.SetValue("LOOKUPDESC", lookupDescTB.Text);

                ChkControl internalLookupChkBx = LookupsGrid.FormEditCell.FindControl("InternalLookupChkBox") as ChkControl;
                // The internal-lookup flag picks which fields are written: SQL text, connection
                // and safe-read for an external lookup, or only the lookup table id for an
                // internal one. Fields of the other kind keep their previous values.
                bool isInternalLookup = internalLookupChkBx.Checked;
                record.SetValue("INTLOOKUP", isInternalLookup);

                ChkControl cacheChkBx = LookupsGrid.FormEditCell.FindControl("CacheResultsChkBox") as CheckBox;
                bool cacheResults = cacheChkBx.Checked;
                record.SetValue("CACHERESULT", cacheResults);

                if (!isInternalLookup)
                {
                    TextBox sqlSelectTB = LookupsGrid.FormEditCell.FindControl("SqlSelectTB") as TextBox;
                    record.SetValue("SQLSELECT", sqlSelectTB.Text);
                    TextBox sqlFromTB = LookupsGrid.FormEditCell.FindControl("SqlFromTB") as TextBox;
                    record.SetValue("SQLFROM", sqlFromTB.Text);
                    TextBox sqlWhereTB = LookupsGrid.FormEditCell.FindControl("SqlWhereTB") as TextBox;
                    record.SetValue("SQLWHERE", sqlWhereTB.Text);

                    DatabaseConnectionSelector dbConnectionSelector = LookupsGrid.FormEditCell.FindControl("DatabaseConnectionSelector") as DatabaseConnectionSelector;
                    // The connection is stored encrypted; GetEncryptedValue reverses this when the
                    // form is filled.
                    record.SetValue("DBCONNECT", EncryptValue(dbConnectionSelector.DatabaseConnection));

                    ChkControl useSafeChkBx = LookupsGrid.FormEditCell.FindControl("UseSafeChkBox") as CheckBox;
                    bool useSafeRead = useSafeChkBx.Checked;
                    record.SetValue("USESAFE", useSafeRead);
                }
                else
                {
                    DropDownList lookupsDD = LookupsGrid.FormEditCell.FindControl("InternalLookupTableDD") as DropDownList;
                    // SelectedItem is taken as present here, so the dropdown needs a selection
                    // whenever the lookup is internal.
                    record.SetValue("INTLKUPTABLE", lookupsDD.SelectedItem.Value);
                }
                // Commits the record and rebinds so the grid shows the saved row, then marks the
                // click handled.
                LookupsGrid.Table.EndEdit();
                LookupsGrid.DataBind();
                e.Handled = true;
            }

            /// Cancel changes
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CancelEdit)
            {
                LookupsGrid.Table.CancelEdit();
                e.Handled = true;
            }

            /// Refresh grid
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.RefreshGrid)
            {
                LookupsGrid.DataBind();
                e.Handled = true;
            }
        }


        /// <summary>
        /// Names of eSystemTypeEnum members, in declaration order, for the form's type list.
        /// </summary>
        protected string[] GetFieldTypeList()
        {
            return Enum.GetNames(typeof(eSystemTypeEnum));
        }


        /// <summary>
        /// Reads the named field of the form's current record as text.
        /// </summary>
        protected string GetFieldValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell container)
        {
            return container.CurrentRecord.GetValue(fieldName).ToString();
        }


        /// <summary>
        /// Decrypts a stored field, such as the DBCONNECT value written through EncryptValue, for
        /// display in the form.
        /// </summary>
        protected string GetEncryptedValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell container)
        {
            return Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
        }


        private string EncryptValue(string value)
        {
            return Encryption.EncryptString(value);
        }


        /// <summary>
        /// Gives the position of the record's INTLKUPTABLE value among the rows of LookupTablesDS,
        /// for selecting the dropdown item. Row ids are trimmed before comparing: value "ABC"
        /// against rows "XYZ " and "ABC  " returns 1. The first match wins, and -1 comes back when
        /// no row matches or no record is being edited.
        /// </summary>
        protected int GetInternalLookupIdx(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell container)
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord record = LookupsGrid.FormEditCell.CurrentEditRecord;
            if (record != null)
            {
                String value = record.GetValue("INTLKUPTABLE") as string;
                DataView lookupsDataView = (DataView) LookupTablesDS.Select(new DataSourceSelectArguments());
                for (int i = 0; i < lookupsDataView.Count; i++)
                {
                    if (value == lookupsDataView[i]["LOOKUPID"].ToString().Trim())
                    {
                        return i;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Both data sources share one connection string; if getting it fails, the error goes to
        /// ExceptionDisplayHandler and neither source is set.
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                string connString = PelrobexDataUtils.ConnectionString();
                LookupsDS.ConnectionString = connString;
                LookupTablesDS.ConnectionString = connString;
            }
            catch (Exception e)
            {
                ExceptionDisplayHandler.Exception = e;
            }
        }
    }
}

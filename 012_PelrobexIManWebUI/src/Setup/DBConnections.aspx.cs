/*
 * Lists database connection entities in a Syncfusion grouping grid and lets the user add, edit,
 * delete and test them, reading and writing them through HibernateQuery. On the first request
 * Page_Load fills the grid. The Save button copies the edit form's text boxes into both the grid
 * record and a DatabaseConnection entity, encrypting the connection string, then saves or updates
 * the entity and reloads the grid. The grid handlers and the Save handler record failures in the
 * `exception` field, which lasts only for the current request. Table_CurrentRecordContextChange
 * refuses a commit while that field holds text, and PreRender shows the text in the edit form. The
 * Test button checks the typed connection string through a tester proxy and shows either an OK
 * image or an error in ErrorReport.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class DBConnections : UserControl, IErrorReport
    {
        #region Constants

        /// <summary>
        /// Field names passed to the grid records' SetValue and GetValue. The grid is bound to
        /// DatabaseConnection objects, so these must match that type's property names.
        /// </summary>
        private const string FIELD_ID = "Id";
        private const string FIELD_DESC = "Description";
        private const string FIELD_CONNECT_STR = "ConnectionString";
        // The controls
        private const string CTL_ID = "ConnectionIdTB";
        /// <summary>
        /// IDs of controls inside the grid's form edit cell, looked up with FindControl. A wrong ID
        /// gives null, which GetEditControl turns into an ArgumentException.
        /// </summary>
        private const string CTL_DESC = "DescriptionTB";
        private const string CTL_CONNECT_STR = "ConnectionStrTB";
        /// <summary>
        /// The test image and label start hidden. TestBtn_Click shows them on success and hides
        /// them with script on failure.
        /// </summary>
        private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
        private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";
        /// <summary>
        /// Label in the edit form where PreRender writes any error text recorded during this
        /// request.
        /// </summary>
        private const string CTL_EXCEPTION_LBL = "ExceptionLabel";

        #endregion

        // Final vars.
        private string exception;

        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks are not rebound here. Save, Refresh and an outside DataBind call reload
            // the grid explicitly.
            if ( !IsPostBack )
            {
                BindConnectionToDataSources();
            }
        }

        /// <summary>
        /// Assigned by the hosting page. A failed connection test calls AddError on it, so it has
        /// to be set before a test can fail.
        /// </summary>
        public SaveCallBackControl ErrorReport
        {
            get; set;
        }

        /// <summary>
        /// Reloads the entities before the base binding, so a DataBind call from a parent always
        /// reflects the database.
        /// </summary>
        public override void DataBind()
        {
            BindConnectionToDataSources();
            base.DataBind();
        }

        /// <summary>
        /// PreRender runs after the postback event handlers, so an error recorded by
        /// ExceptionRaised, Save or delete in this request is shown in the form that is still open.
        /// </summary>
        protected void DBConnectionsGrid_PreRender(object sender, EventArgs e)
        {
            // Check if we have a exception in the cell
            if ( !String.IsNullOrEmpty(exception) && DBConnectionsGrid.FormEditCell != null )
            {
                ( DBConnectionsGrid.FormEditCell.FindControl(CTL_EXCEPTION_LBL) as Label).Text = exception;
            }
        }

        protected void DBConnectionsGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            var genericEx = e.Exception;
            // Setting Cancel stops the grid from rethrowing. The stored text also makes
            // Table_CurrentRecordContextChange refuse the commit.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, genericEx.Message);
            e.Cancel = true;
        }

        protected void DBConnectionsGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                if ( e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save )
                {
                    if ( DBConnectionsGrid.FormEditCell != null )
                    {
                        // The mode comes from the form edit cell: a current edit record means an
                        // existing row, and otherwise the form is adding a new row.
                        bool addMode = false;
                        Syncfusion.Grouping.Record newRecord = null;
                        DatabaseConnection newEntry = null;

                        // Get the Id record
                        TextBox item = DBConnectionsGrid.FormEditCell.FindControl(CTL_ID) as TextBox;
                  

                        // If we are in an edit mode
                        if ( DBConnectionsGrid.FormEditCell.CurrentEditRecord != null )
                        {
                            newRecord = DBConnectionsGrid.FormEditCell.CurrentEditRecord;
                            // Edit mode reloads the stored entity using the ID text box. Only the
                            // description and the connection string are written back, and the ID
                            // is never reassigned.
                            newEntry = HibernateQuery.Retrieve<DatabaseConnection>(SessionBuilderFactory.CurrentBuilder, item.Text );
                        }
                        else // Or add new mode
                        {
                            addMode = true;
                            newRecord = DBConnectionsGrid.FormEditCell.CurrentAddNewRecord;
                            newEntry = new DatabaseConnection();
                        }
                      
                        // Now begin an edit in table.
                        DBConnectionsGrid.Table.BeginEdit();

                        if ( addMode )
                        {
                            // Get and set the Id
                            newRecord.SetValue(FIELD_ID, item.Text);
                            // The key is written only for a new row; an existing row keeps its ID.
                            newEntry.Id = item.Text;
                        }

                        // Get the Description
                        item = (DBConnectionsGrid.FormEditCell.FindControl(CTL_DESC) as TextBox);
                        string text = item.Text;
                        newRecord.SetValue(FIELD_DESC, text);
                        newEntry.Description = text;

                        // Get the Connection String
                        item = (DBConnectionsGrid.FormEditCell.FindControl(CTL_CONNECT_STR) as TextBox);
                        text = item.Text;
                        // The connection string is stored encrypted in both the grid record and
                        // the entity. GetEncryptedValue decrypts it again when the edit form
                        // displays it.
                        newRecord.SetValue(FIELD_CONNECT_STR, EncryptValue(text));
                        newEntry.ConnectionString = EncryptValue(text);

                        // Save the entry
                        if ( addMode )
                            newEntry.Save();
                        else newEntry.Update();

                        // End the edit.
                        DBConnectionsGrid.Table.EndEdit();

                        // Rebind datasource
                        BindConnectionToDataSources();

                        // And set handled.
                        e.Handled = true;
                    }
                }

                // Drops the pending form values without touching the database.
                if ( e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelEdit )
                {
                    DBConnectionsGrid.Table.CancelEdit();
                    e.Handled = true;
                }
                if ( e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh )
                {
                    BindConnectionToDataSources();
                    e.Handled = true;
                }
            }
            catch (Exception ex) 
            {
                // This error stems from two people editing the same record at the same time.
                if (ex.GetType().FullName == "NHibernate.StaleObjectStateException")
                {
                    // A stale-object error from a concurrent edit gets a readable message instead
                    // of the raw exception text.
                    exception = "This record has been modified by another user. Please refresh your page and try again.";
                }
                else 
                {
                    exception = ex.Message;
                }
                // Handled is left false, and the recorded message is shown at PreRender.
                e.Handled = false;
            }
        }

        protected void DBConnectionsGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                // The entity is deleted before the grid removes its row. If the lookup or the
                // delete throws, Cancel keeps the row and the message is recorded.
                DatabaseConnection dbConn = HibernateQuery.Retrieve<DatabaseConnection>(
                        SessionBuilderFactory.CurrentBuilder, e.Record.GetValue(FIELD_ID));

                // Remove the db connection.
                dbConn.Delete();
            }
            catch (Exception ex) 
            {
                exception = ex.Message;
                e.Cancel = true;
            }
        }

        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // If we validated okay, save.
            if ( e.Action == CurrentRecordAction.Commit )
            {
                // A commit is refused while an error from this request is pending.
                if ( !String.IsNullOrEmpty(exception) )
                    e.Cancel = true;
            }
        }

        protected void TestBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Save the current databse info to a new entity.
                DatabaseConnection tmpDb = new DatabaseConnection();
                // A throwaway entity with the fixed ID "TEST" is never saved. It carries the
                // connection string exactly as typed, not encrypted.
                tmpDb.Id = "TEST";
                tmpDb.ConnectionString = GetEditControl<TextBox>(CTL_CONNECT_STR).Text;

                // Now open the client and perform test.
                ConnectionTesterProxy client = new ConnectionTesterProxy();
                // Any exception from opening the client or from the test goes to the catch.
                // Reaching the next line is treated as success.
                client.OpenClient().DatabaseTest(tmpDb);

                // Show a success image
                Image img = GetEditControl<Image>(CTL_TEST_SUCESS_IMG);
                // Removing the inline display style makes the initially hidden image visible.
                img.Style.Remove("display");
                img.ImageUrl = "~/" + GlobalResources.DIR_IMAGES + "/" + GlobalResources.IMAGE_ICON_OK  ;

                GetEditControl<Label>(CTL_TEST_SUCESS_LBL).Text = IManAdmin.SETUP_CONNECTION_TEST_OK;
            }
            catch (Exception ex )
            {
                // Hide the sucess image
                var imageClientId = GetEditControl<Image>(CTL_TEST_SUCESS_IMG).ClientID;
                var labelClientId = GetEditControl<Label>(CTL_TEST_SUCESS_LBL).ClientID;

                this.ErrorReport.AddError(ex.Message);

                // The failure path hides the image and label in the browser, so an OK shown by an
                // earlier successful test disappears.
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "clearImage", "jQuery('#" + imageClientId + "').hide();"+ "jQuery('#" + labelClientId + "').hide();" , true);
            }
        }

        /// <summary>
        /// Finds a control in the form edit cell. A missing ID throws ArgumentException, and a
        /// control of another type throws InvalidCastException at the cast.
        /// </summary>
        private T GetEditControl<T>(string controlId) where T : Control
        {
            var ctl = DBConnectionsGrid.FormEditCell.FindControl(controlId);
            if ( ctl == null )
                throw new ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));

            return (T) ctl;
        }

        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // Reads a field of the edit cell's current record as text and expects both the record
            // and the value to be present.
            return container.CurrentRecord.GetValue(fieldName).ToString();
        }

        protected string GetEncryptedValue(string fieldName, GridFormEditCell container)
        {
            // The inverse of EncryptValue, used so the form shows the plain connection string.
            return Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
        }

        private string EncryptValue(string value)
        {
            return Encryption.EncryptString(value);
        }

        private void BindConnectionToDataSources()
        {
            try
            {
                // Reads every DatabaseConnection on each call. On failure the exception goes to
                // ExceptionDisplayHandler instead of propagating.
                DBConnectionsGrid.DataSource = HibernateQuery.RetrieveAll<DatabaseConnection>(SessionBuilderFactory.CurrentBuilder);
                DBConnectionsGrid.DataBind();
            }
            catch ( Exception e )
            {
                this.ExceptionDisplayHandler.Exception = e;
            }
        }
    }
}

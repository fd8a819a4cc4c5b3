/*
 * Lists basic HTTP authentication entries in a Syncfusion grouping grid and lets the user add,
 * edit, delete and test them. Entities are loaded through HibernateQuery and flattened into
 * BasicAuthDTO rows, with each header dictionary turned into one key-value string, before being
 * bound to the grid. On Save, the button-bar handler copies the form-edit controls into the grid
 * record. The grid's record-validated context change then looks the entity up by ID and saves or
 * updates it; the _addingNew flag carries the handler's new-or-edit decision into that step. Any
 * handler's error is kept in _exception, which cancels later validation and is shown in the form's
 * exception label at pre-render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Grouping;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class BasicAuth : System.Web.UI.UserControl, IErrorReport
    {
        /// <summary>
        /// Grid record column names; they match the BasicAuthDTO property names, which is how
        /// SetValue and GetValue reach the bound rows' values.
        /// </summary>
        private const string FIELD_ID = "BasicAuthId";
        private const string FIELD_DESCRIPTION = "Description";
        private const string FIELD_HDRS = "Tokens";
        private const string FIELD_URL = "TestUrl";

        /// <summary>
        /// IDs of controls inside the grid's form-edit cell, resolved with GetEditControl.
        /// </summary>
        private const string CTL_ID = "BasicAuthIdTB";
        private const string CTL_DESC = "DescriptionTB";
        private const string CTL_HTTP_HEADERS = "HttpHeaderControl";
        private const string CTL_TEST_URL = "TestUrlTB";

        private const string PASSWORD_CTL_ID = "PasswordCtl";  // from base class
        private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
        private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";

        /// <summary>
        /// Error text for the current request; when non-empty it cancels record validation and is
        /// written into the form's exception label by BasicAuthGrid_PreRender.
        /// </summary>
        private string _exception;

        /// <summary>
        /// Set by the Save handler so the validation handler can refuse a new entry whose ID is
        /// already stored.
        /// </summary>
        private bool _addingNew;

        public SaveCallBackControl ErrorReport { get; set; }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Binds only on the first request; postbacks rebind explicitly after Save and Refresh.
            if (!IsPostBack)
            {
                BindConnectionToDataSources();
            }

        }

        protected void BasicAuthGrid_QueryValue(object sender, FieldValueEventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {

        }
        protected void BasicAuthGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
  
            try
            {
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save)
                {

                    Record formEditCellRecord;
                    bool isNew = false;

                    // A current edit record means an existing row is being edited; otherwise the
                    // form belongs to the add-new row.
                    if( BasicAuthGrid.FormEditCell.CurrentEditRecord != null)
                    {
                        formEditCellRecord = BasicAuthGrid.FormEditCell.CurrentEditRecord;
                    } else {

                        isNew = true;
                        formEditCellRecord = BasicAuthGrid.FormEditCell.CurrentAddNewRecord;
                    }
                   
                    _addingNew = isNew;
                    BasicAuthGrid.Table.BeginEdit();
                    if (isNew)
                    {
                        // The ID is copied only for new rows, so editing cannot change an existing
                        // entry's key.
                        formEditCellRecord.SetValue(FIELD_ID, GetEditControl<TextBox>(CTL_ID).Text);
                    }

                    formEditCellRecord.SetValue(FIELD_DESCRIPTION, GetEditControl<TextBox>(CTL_DESC).Text);
                    formEditCellRecord.SetValue(FIELD_URL, GetEditControl<TextBox>(CTL_TEST_URL).Text);

                    HttpHeaderCtl hdrs = GetEditControl<HttpHeaderCtl>(CTL_HTTP_HEADERS);
                    // pass along the http header control
                    string tokens = ConnectionStringParser.ToKeyValueString(hdrs.DataSource.ToDictionary(i => i.HeaderName, i => i.Value), true);
                    
                    formEditCellRecord.SetValue(FIELD_HDRS, tokens);

                    BasicAuthGrid.Table.EndEdit();

                    // Rebinding from the store makes the grid show what was actually persisted.
                    BindConnectionToDataSources();
                    e.Handled = true;

                }



                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
                {
                    BasicAuthGrid.Table.CancelEdit();
                    e.Handled = true;
                }

                // do the refresh
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
                {
                    BindConnectionToDataSources();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // The message is shown by BasicAuthGrid_PreRender, and it also cancels the record
                // validation that follows in this request.
                _exception = ex.Message;
                e.Handled = false;
            }
        }

        // delete event 
        protected void BasicAuthGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                // If no entity has this ID, the null result makes Delete throw; the catch then
                // stores the message and cancels the row's removal.
                string id = e.Record.GetValue(FIELD_ID).ToString();
                BasicHttpAuthEntity httpAuthEntity = HibernateQuery.Retrieve<BasicHttpAuthEntity>(SessionBuilderFactory.CurrentBuilder, id);
                httpAuthEntity.Delete();
            }
            catch (Exception ex)
            {
                this._exception = ex.Message;
                e.Cancel = true;
            }
        }

        // save event 
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                if (e.Action == CurrentRecordAction.RecordValidated)
                {
                    // An error recorded earlier in this request, such as a duplicate header name
                    // in the Save handler, stops the record from being accepted.
                    if (!String.IsNullOrEmpty(_exception))
                    {
                        e.Cancel = true;
                        return;
                    }

                    Record changedRecord = e.Record.GetRecord();
                    BasicHttpAuthEntity httpAuthEntity = HibernateQuery.Retrieve<BasicHttpAuthEntity>(SessionBuilderFactory.CurrentBuilder, changedRecord.GetValue(FIELD_ID));
                    // A null result means no stored entity has this ID, which decides between Save
                    // and Update below.
                    bool isNew = httpAuthEntity == null;

                    // Example: adding ID "X" while "X" exists finds an entity, so isNew is false
                    // while _addingNew is true; the throw is caught, the message is stored and
                    // validation is cancelled.
                    if (!isNew && _addingNew)
                    {
                        throw new InvalidOperationException("An entry with this ID already exists.");
                    }

                    if (httpAuthEntity == null)
                    {
                        httpAuthEntity = new BasicHttpAuthEntity();
                        httpAuthEntity.BasicAuthId = changedRecord.GetValue(FIELD_ID).ToString();
                    }

                    httpAuthEntity.Description = changedRecord.GetValue(FIELD_DESCRIPTION).ToString();
                    // The Tokens string is parsed back into the header dictionary with the same
                    // flag used when it was built, so the round trip keeps the headers.
                    httpAuthEntity.Headers = ConnectionStringParser.ParseStringIntoTokens(changedRecord.GetValue(FIELD_HDRS).ToString(), true);
                    httpAuthEntity.TestUrl = changedRecord.GetValue(FIELD_URL).ToString();

                    if (isNew)
                    {
                        httpAuthEntity.Save();
                    } else {
                        httpAuthEntity.Update();
                    }


                }

            }
            catch (Exception ex)
            {
                this._exception = ex.Message;
                e.Cancel = true;
            }
        }
        protected void BasicAuthGrid_PreRender(object sender, EventArgs e)
        {


            // The label is read from the form-edit cell, so the message appears only while an edit
            // form is open.
            if (!String.IsNullOrEmpty(_exception))
            {
                if (BasicAuthGrid.FormEditCell != null)
                {
                    Label exceptionLabel = BasicAuthGrid.FormEditCell.FindControl("ExceptionLabel") as Label;
                    exceptionLabel.Text = _exception;

                }

            }
        }

        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // With no current record, as on the add-new form, the template gets empty text instead
            // of an exception.
            Record record = container.CurrentRecord;
            if (record == null)
                return string.Empty;

            object val = record.GetValue(fieldName);

            if (val == null)
                return string.Empty;

            return val.ToString();
        }

        protected T GetFieldValue<T>(string fieldName, GridFormEditCell container)
        {
            // Converts the string form, so a missing value reaches Converter as an empty string.
            return Converter.ConvertTo<T>(GetFieldValue(fieldName, container));
        }

        protected List<HttpHeaderItem> Items(GridFormEditCell container)
        {

            // A new entry's header editor starts with one Authorization header preset to "Basic".
            if (container.CurrentAddNewRecord != null)
            {
                return new List<HttpHeaderItem>() { new HttpHeaderItem() { HeaderName = "Authorization", Value = "Basic" } };
            }

            // For an existing row, the stored Tokens string is split back into header rows for the
            // editor.
            return ConnectionStringParser.ParseStringIntoTokens(GetFieldValue(FIELD_HDRS, container), true).Select(kp => new HttpHeaderItem() { HeaderName = kp.Key, Value = kp.Value }).ToList();
        }

        protected string GetEncryptedFieldValue(string fieldName, GridFormEditCell container)
        {
            // Reads the stored string and returns the result of Encryption.DecryptString on it.
            return Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
        }

        protected void TestBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // get the tests values from the grid
                BasicHttpAuthEntity basicAuth = new BasicHttpAuthEntity();
                // Fixed placeholder ID; the entity is never saved, only sent to the tester, so
                // unsaved form values can be tested.
                basicAuth.BasicAuthId = "TEST";
                basicAuth.Description = GetEditControl<TextBox>(CTL_DESC).Text;
                basicAuth.TestUrl = GetEditControl<TextBox>(CTL_TEST_URL).Text;

                HttpHeaderCtl hdrs = GetEditControl<HttpHeaderCtl>(CTL_HTTP_HEADERS);
                basicAuth.Headers = hdrs.DataSource.ToDictionary(i => i.HeaderName, i => i.Value);

                // do the test 
                ConnectionTesterProxy connectionTester = new ConnectionTesterProxy();
                // Any exception from the service call skips the success display and is handled in
                // the catch.
                connectionTester.OpenClient().HttpBasicAuthTest(basicAuth);

                var imageCtl = GetEditControl<System.Web.UI.WebControls.Image>(CTL_TEST_SUCESS_IMG);
                // Removing the inline display style lets the OK image show.
                imageCtl.Style.Remove("display");
                imageCtl.ImageUrl = @"~/" + GlobalResources.DIR_IMAGES + @"/" + GlobalResources.IMAGE_ICON_OK;

                GetEditControl<Label>(CTL_TEST_SUCESS_LBL).Text = IManAdmin.SETUP_CONNECTION_TEST_OK;

            }
            catch (Exception ex)
            {
                var imageName = GetEditControl<System.Web.UI.WebControls.Image>(CTL_TEST_SUCESS_IMG).ClientID;
                var labelId = GetEditControl<System.Web.UI.WebControls.Label>(CTL_TEST_SUCESS_LBL).ClientID;

                // The error goes to the hosting page's ErrorReport rather than to _exception, so
                // it does not block saving.
                this.ErrorReport.AddError(ex.Message); 

                // A startup script hides the OK image and label on the client, so an earlier
                // success is not left visible beside the error.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "clearImage", "jQuery('#" + imageName + "').hide();jQuery('#" + labelId + "').hide();", true);

            }


        }

        protected void BasicAuthGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            Exception ex = e.Exception;

            // Grid data errors are formatted into _exception for display, and cancelling keeps the
            // exception from propagating further.
            _exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, e.Exception.Message);

            e.Cancel = true;
        }

        private string GetPasswordCtlValue()
        {
            return GetEditControl<PasswordCtl.PasswordField>(PASSWORD_CTL_ID).Password;
        }

        /// <summary>
        /// Throws an ArgumentException naming the ID when the form-edit cell has no such control; a
        /// control of the wrong type fails at the cast instead.
        /// </summary>
        private T GetEditControl<T>(string controlId) where T : System.Web.UI.Control
        {
            System.Web.UI.Control foundControl = null;

            foundControl = BasicAuthGrid.FormEditCell.FindControl(controlId);
            if (foundControl == null)
            {
                throw new System.ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
            }
            return (T)(object)foundControl;
        }

        /// <summary>
        /// Loads the data source first so the base binding works on fresh rows.
        /// </summary>
        public override void DataBind()
        {
            //Any Additional grids that are bound from this pages datasource are in here
            BindConnectionToDataSources();
            base.DataBind();

        }

        private void BindConnectionToDataSources()
        {
            // On failure the exception goes to ExceptionDisplayHandler and the grid keeps its
            // previous data source.
            try
            {
                // query the DTO list and store that in the datasource, that will allow queryValue and rowConditionFormating to work as is. 
                BasicAuthGrid.DataSource = HibernateQuery.RetrieveAll<BasicHttpAuthEntity>(SessionBuilderFactory.CurrentBuilder).Select(i =>

                                              new BasicAuthDTO()
                                              {
                                                  BasicAuthId = i.BasicAuthId,
                                                  Description = i.Description,
                                                  TestUrl = i.TestUrl,
                                                  Tokens = ConnectionStringParser.ToKeyValueString(i.Headers, true)
                                              }).ToList();

            }
            catch (Exception ex)
            {
                ExceptionDisplayHandler.Exception = ex;
            }
        }


    }
}




// For Serialization purposes, to validate the form 
namespace Pelrobex.IManWebUI.Setup
{

    /// <summary>
    /// Grid row DTO; the keys written in GetObjectData must match the keys read in the
    /// deserializing constructor.
    /// </summary>
    [Serializable]
    public class BasicAuthDTO: System.Runtime.Serialization.ISerializable
    {

        public string BasicAuthId { get; set; }

        public string Description { get; set; }

        public string Tokens{ get; set; }

        public string TestUrl { get; set; }


        public BasicAuthDTO()
        {
        }

        // this deserializes it 
        public BasicAuthDTO(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // These keys must stay equal to the ones in GetObjectData, or deserialization will not
            // find the values.
            BasicAuthId = info.GetString("basauthId");
            Tokens = info.GetString("tokens");
            Description = info.GetString("description");
            TestUrl = info.GetString("testurl");
       
        }

        // this serializes it 
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("basauthId", this.BasicAuthId, typeof(string));
            info.AddValue("description", this.Description, typeof(string));
            info.AddValue("tokens", this.Tokens, typeof(string));
            info.AddValue("testurl", this.TestUrl, typeof(string));
        }
    }
}

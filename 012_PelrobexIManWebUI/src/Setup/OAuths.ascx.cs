namespace Pelrobex.IManWebUI.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Linq;

    using Pelrobex.IManWebUI.Controls;
    using Pelrobex.IManWebUI.PasswordCtl;
    using Pelrobex.IManWebUI.Resources;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Utils.Exceptions;
    using Pelrobex.Utils.OM;

    using Syncfusion.Grouping;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    
    /// <summary>
    /// A control to handle OAuth definitions.
    /// </summary>
    /// <remarks>
    /// The id of the section to be configured is expected to be passed on the querystring using the FIELD_ID as the
    /// argument key.
    /// </remarks>
    public partial class OAuths : UserControl, IErrorReport
    {
        public MediatR.IMediator Mediator { get; set; }

        #region ERROR CONSTANTS

        /// <summary>
        /// Constant string holding the id field name
        /// </summary>
        private const string FIELD_ID = "OAuthId";                                            //Id field name

        /// <summary>
        /// Constant string holding the refresh id field name
        /// </summary>
        private const string FIELD_REFRESH_ID = "RefereshId";                                          //Refresh Id field name

        /// <summary>
        /// Constant string holding the description field name
        /// </summary>
        private const string FIELD_DESCRIPTION = "Description";                   //Description field name

        /// <summary>
        /// Constant string holding the consumer key field name
        /// </summary>
        private const string FIELD_CONSUMER_KEY = "ConsumerKey";                                //Consumer Key field name

        /// <summary>
        /// Constant string holding the consumer secret field name
        /// </summary>
        private const string FIELD_CONSUMER_SECRET = "ConsumerSecret";                            //Consumer Secret field name

        /// <summary>
        /// Constant string holding the token url field name
        /// </summary>
        private const string FIELD_TOKEN_URL = "TokenURL";                                  //Token url field name

        /// <summary>
        /// Constant string holding the authorise url field name
        /// </summary>
        private const string FIELD_AUTHORISE_URL = "AuthoriseURL";                            //authorise url field name

        /// <summary>
        /// Constant string holding the consumer as basic field name
        /// </summary>
        public const string FIELD_CONSUMER_AS_BASIC = "ConsumerAsBasic";                      //Consumer as basic field name

        /// <summary>
        /// Constant string holding the user as basic field name
        /// </summary>
        public const string FIELD_USER_AS_BASIC = "UserAsBasic";                                 //User as basic field name

        /// <summary>
        /// Constant string holding the username field name
        /// </summary>
        public const string FIELD_USERNAME = "UserName";                                            //Username field name

        /// <summary>
        /// Constant string holding the password field name
        /// </summary>
        public const string FIELD_PASSWORD = "Password";                                            //Password field name

        /// <summary>
        /// Constant string holding the token basic field name
        /// </summary>
        public const string FIELD_TOKEN_BASIC_AUTH = "TokenBasicHttpAuth";                      //BasicHttpAuth field name


        /// <summary>
        /// Constant string holding the xpath for token retrieval field name
        /// </summary>
        public const string FIELD_TOKEN_XPATH = "TokenPath";                              //Token xpath retreival field name

        /// <summary>
        /// Constant string holding the request type field name
        /// </summary>
        public const string FIELD_TOKEN_REQUEST_TYPE = "TokenRequestType";                      //get/post field name


        /// <summary>
        /// Constant string holding the Token Request Headers field name
        /// </summary>
        public const string FIELD_TOKEN_REQUEST_HEADERS = "TokenRequestHeaders";                //Token Request Headers field name

        /// <summary>
        /// Constant string holding the Token Request Settings field name
        /// </summary>
        public const string FIELD_TOKEN_REQUEST_SETTINGS = "TokenRequestSettings";              //Token Request Settings field name


        /// <summary>
        /// Constant string holding the Refresh Request Settings field name
        /// </summary>
        public const string FIELD_REFRESH_REQUEST_SETTINGS = "RefreshRequestSettings";          //Refresh Request Settings field name


        /// <summary>
        /// Constant string holding the Token Request User Agent field name
        /// </summary>
        public const string FIELD_TOKEN_REQUEST_AGENT = "TokenRequestUserAgent";                //Token Request Agent field name

        /// <summary>
        /// Constant string holding the persist token field name
        /// </summary>
        public const string FIELD_PERSIST_TOKEN = "PersistToken";                         //Persist token field name

        /// <summary>
        /// Constant string holding the persistent token field name
        /// </summary>
        public const string FIELD_PERSISTENT_TOKEN = "PersistentToken";                         //Persistent token field name

        /// <summary>
        /// Constant string holding the Refresh path field name
        /// </summary>
        public const string FIELD_REFRESH_PATH = "RefreshPath";                           //Xpath  - refresh path field name

        /// <summary>
        /// Constant string holding the Expires path field name
        /// </summary>
        public const string FIELD_EXPIRY_PATH = "ExpiryPath";                             //Xpath  - expires path field name

        /// <summary>
        /// Constant string holding the Refresh Token field name
        /// </summary>
        public const string FIELD_REFRESH_TOKEN = "RefreshToken";                               //Refresh token field name


        /// <summary>
        /// Constant string holding the Token Expiry field name
        /// </summary>
        public const string FIELD_TOKEN_EXPIRY = "TokenExpiry";                                 //Token expiry field name

        /// <summary>
        /// Constant string holding the Autheicated Headers field name
        /// </summary>
        public const string FIELD_AUTH_HEADERS = "AuthenticatedHeaders";                        //Autheicated Header field name

        /// <summary>
        /// Constant string holding the Autheicated Token field name
        /// </summary>
        public const string FIELD_AUTH_HEADER_TOKEN = "AuthHeaderToken";                        //Autheicated Token Header field name

        /// <summary>
        /// Constant string holding the Autheicated Token Prefix field name
        /// </summary>
        public const string FIELD_AUTH_TOKEN_PREFIX = "AuthenticatedPrefix";                    //Autheicated Token Prefix field name

        /// <summary>
        /// Constant string holding the Error xpath field name
        /// </summary>
        public const string FIELD_ERROR_XPATH = "ErrorPath";                              //Error xpath field name
        public const string FIELD_RESPONSE_MIMETYPE = "ResponseMimeType";

        /// <summary>
        /// Constant string holding the connection timeout field name
        /// </summary>
        public const string FIELD_CONNECTION_TIMEOUT = "ConnectionTimeout";                     //Connection timeout field name

        /// <summary>
        /// Constant string holding the neither as basic field name
        /// </summary>
        public const string FIELD_NEITHER_AS_BASIC = "NeitherAsBasicCB";                        //Neither as basic field name

        /// <summary>
        /// Constant string holding the test url field name
        /// </summary>
        public const string FIELD_TEST_URL = "TestURL";                        //Test url field name

        /// <summary>
        /// Constant string holding the tracing field name
        /// </summary>
        public const string FIELD_TRACE = "Trace";                               //Tracing field name


        /// <summary>
        /// The string used to replace the text in a secure text box
        /// </summary>
        private const string PASSWORD_REPLACE_STRING = "*";
        
        /// <summary>
        /// Constant string holding the JSON resource type
        /// </summary>
       private const string MIME_TYPE_JSON = "application/json";                            //Json rsource type

        /// <summary>
        /// Constant string holding the XML resource type
        /// </summary>
       private const string MIME_TYPE_XML = "application/xml";                              //Xml rsource type

       /// <summary>
       /// The update panel that contains the persistent token
       /// </summary>
       private const string CTL_PERISTENT_TOKEN_UPD_PNL = "PersistentTokenUpdatePanel";

        /// <summary>
        /// The control id of the test success image
        /// </summary>
        private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";

        /// <summary>
        /// The control id of the test success message label
        /// </summary>
        private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";
            
        #endregion
      
        #region Member Variables

        /// <summary>
        /// Holds any errors that may have occured during the save/update process
        /// </summary>
        private string exception;                                   //Exception
        
        #endregion
        
        #region AspNet Generated Controls

        /// <summary>
        /// The group panel control containing the grid control
        /// </summary>
        protected UpdatePanel GridPanel;

        /// <summary>
        /// The syncfusion grid control rendering the OAuth definitions
        /// </summary>
        protected GridGroupingControl OAuthGrid;

        /// <summary>
        /// The outer error handling update panel containing main page and final error catch.
        /// </summary>
        protected UpdatePanel OuterExceptionPanel;

        /// <summary>
        /// The error display label
        /// </summary>
        protected Label OuterExceptionLabel;

        /// <summary>
        /// The user control used to accept the error handling
        /// </summary>
        protected ExceptionHandler ExceptionDisplayHandler;

        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Method to handle page load event
        /// </summary>
        /// <remarks>
        /// The id of the record to be edited are passed over the querystring with the key FIELD_ID.
        /// </remarks>
        /// <param name="sender">Object invoking the method. Leave it empty.</param>
        /// <param name="e">EventArgs arguments. Leave it empty.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //IF event target is the fake button 
            if (Request["__EVENTTARGET"] == "HandleAuthoriseBtnClick")
            {
                // The authorise button posts back with this event target instead of a server click
                // event, so the handler is invoked by hand here; with null arguments it only
                // stores the model, and it returns early when no grid form is open.
                AuthoriseBtn_Click(null, null); //Call the method to handle the request
            }

            // Binding only on the first request keeps the grid's edit state across postbacks;
            // rebinding here on every postback would drop the form being edited before the button
            // handlers run.
            if (!IsPostBack)
            {
                // Data source failures are passed to the exception display handler, not thrown, so
                // the page still renders with an empty grid.
                BindConnectionToDataSources(); //Load connection to grid database
            }
        }

        /// <summary>
        /// Method to handle the grid querying a field value
        /// </summary>
        /// <param name="sender">Object invoking the event</param>
        /// <param name="e">Field value arguments</param>
        protected void OAuthGrid_QueryValue(object sender, FieldValueEventArgs e)
        {
        }
        
        /// <summary>
        /// Method to handle the user checking the test button.
        /// </summary>
        /// <remarks>
        /// The settings and record being mapped are loaded in order to build up an OAuth object in order for the
        /// connection tester proxy to test the availability of the connectivity details for transmission. If there a problem
        /// an error is raised through returning an error from the proxy, else a successful message is displayed.
        /// </remarks>
        /// <param name="sender">Object invoking the event. Leave it empty.</param>
        /// <param name="e">Event arguments. Leave it empty.</param>
        protected void TestBtn_Click(object sender, EventArgs e)
        {
            // Any failure from reading the form, calling the tester or refreshing the entity ends
            // in the catch below, which reports the message and hides any earlier success
            // indicator.
            try
            {
                bool isAdding;                                                      //Is adding record 
                // The flag is not needed here; the settings are built from the form as it stands,
                // so a record can be tested before it is ever saved.
                OAuth auth = SetAuthSettings(out isAdding);     //Set connect settings

                // The test runs through this proxy client, and the entity is passed to it with
                // whatever the form currently holds.
                ConnectionTesterProxy proxy = new ConnectionTesterProxy();          //Instantiate a connection tester proxy

                //Evict the object from cache, test the connection, and then refresh the values
                auth.Evict();
                // The entity is evicted before this call, so the unsaved form values go to the
                // tester and are not written back through the session cache.
                proxy.OpenClient().HttpOAuthTest(auth);                             //Open the client and test connection
                // Refresh reloads the entity after the test, so any token or expiry the test
                // stored becomes visible on this object.
                auth.Refresh();

                // Only a persisted token can change during a test, so the token panel is redrawn
                // only when persistence is ticked.
                if (GetControl<CheckBox>("PersistTokenCB").Checked)
                {
                    //Reload grid because the Token string may have been returned and is updateable
                    GetControl<UpdatePanel>(CTL_PERISTENT_TOKEN_UPD_PNL).Update();
                }
                // This is the same image that the catch block hides with a client script, so the
                // inline display style is removed before it is shown again.
                var img = GetControl<Image>(CTL_TEST_SUCESS_IMG);                     //Get the success image control
                img.Style.Remove("display");                                        //Just in case we are waiting on a JQuery update

                // The image path is rooted at the application so it resolves the same way from any
                // page that hosts this control.
                img.ImageUrl = "~/" + GlobalResources.DIR_IMAGES + "/" + GlobalResources.IMAGE_ICON_OK;
                // The success label is filled only when the whole test has succeeded; on failure
                // the catch hides it instead.
                GetControl<Label>(CTL_TEST_SUCESS_LBL).Text = IManAdmin.SETUP_CONNECTION_TEST_OK; //Display success message
            }
            catch (Exception ex)                                                    //Catch any exception thrown
            {
                // Client ids are read here because the startup script addresses the elements
                // directly in the browser.
                string imgId = GetControl<Image>(CTL_TEST_SUCESS_IMG).ClientID;                       //Get the success image control id
                string messageLabelId = GetControl<Label>(CTL_TEST_SUCESS_LBL).ClientID;              //Get the success label control id

                // The error goes to the page's error report, not to the grid form label, because
                // this is not a grid save.
                ErrorReport.AddError(ex.Message);                               //Display error from service
                
                //Server seems to disregard the JQuery visibility scripting so must use a less known mechanism
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "clearImage", "jQuery('#" + imgId + "').hide();jQuery('#" + messageLabelId + "').hide();", true);  
            }
        }

        /// <summary>
        /// Method to handle the bar button items clicked on the grid control
        /// </summary>
        /// <param name="source">The GridGroupingControl</param>
        /// <param name="e">Bar button pressed</param>
        protected void OAuthGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Errors are kept in the exception field rather than thrown, and are shown in the form
            // label during PreRender.
            try
            {
                //If the update button was pressed
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Update)
                {
                    // The flag picks between Save and Update below; it is true when the grid form
                    // holds a new, not yet stored row.
                    bool isAdding;                                              //Is adding record 
                    // SetAuthSettings reads FormEditCell without a null check, so if no form is
                    // open it throws before the check below is reached.
                    OAuth auth = SetAuthSettings(out isAdding);              //Set connect settings
                    // Nothing is stored unless a form edit cell is open; without one, the event is
                    // left for the grid to handle itself.
                    if (OAuthGrid.FormEditCell != null)
                    {
                        // Calling Update for a new row, or Save for an existing one, would hit the
                        // wrong persistence path.
                        if (isAdding)                                                                       //If adding record
                        {
                            // The id given in the form becomes the key of the new row; if that id
                            // already exists, the error ends up in the catch below.
                            auth.Save();                                             //Add the connection to the database making it persistent
                        }
                        else                                                                                //Else editing existing record
                        {
                             // For existing rows the id box is ignored and the entity is the one
                             // already loaded under that id.
                             auth.Update();                                                       //Update record in database
                        }
                        //Force refresh of Grid FROM DATABASE
                        BindConnectionToDataSources();                                  //Reload all connections from the database
                        // Marking the event handled stops the grid from applying its own update
                        // over the data reloaded from the database.
                        e.Handled = true;                                               //Declare event has been handled
                    }
                }

                //If the cancel button was pressed
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelUpdate)
                {
                    // A cancel only drops the form's changes; nothing is written, so the grid
                    // needs no reload.
                    OAuthGrid.Table.CancelEdit();                                       //Cancel the edit and revert back to uneditable grid
                    e.Handled = true;                                                   //Declare that the event has been handled
                }

                //If the reload button was pressed
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Reload)
                {
                    // A reload discards any unsaved form edits and shows what the database
                    // currently holds.
                    BindConnectionToDataSources();                                      //Reload all connections from the database
                    e.Handled = true;                                                   //Declare that the event has been handled
                }
            }
            catch (Exception ex)                                                        //Catch any exception thrown
            {
                // Only the message is kept; the form label shows it during PreRender, and while it
                // is set, record switches in Table_CurrentRecordContextChange are cancelled.
                exception = ex.Message;                                                 //Save exception
                // Leaving the event unhandled keeps the grid in edit mode, so the user sees the
                // error next to the form.
                e.Handled = false;                                                      //Treat event as unhandled for visible error message
            }
        }

        /// <summary>
        /// Method to handle the user pressing the authorise server button. The authorise URL will be opened in new
        /// window.
        /// </summary>
        /// <remarks>
        /// This method just stores the required data in the viewstate model. A fake controller will then be called
        /// which will handle the display.
        /// </remarks>
        /// <param name="sender">Object invoking the event. Leave it empty.</param>
        /// <param name="e">Event arguments. Leave it empty.</param>
        protected void AuthoriseBtn_Click(object sender, EventArgs e)
        {
            //If form edit cell of the grid is null ie the user is not actually authorising
            if (OAuthGrid.FormEditCell == null)
            {
                // The manual call from Page_Load also ends up here when no form is open, so the
                // authorise postback is then ignored without error.
                return;                                                                                         //Exit now
            }

            // Authorising does not save anything, so whether the row is new does not matter here.
            bool isAdding;                                                                                      //Is adding flag (not used)
            // Edits are read into the entity first so that the authorisation uses the values
            // currently in the form.
            OAuth auth = SetAuthSettings(out isAdding);                                                      //Set connect settings
            // The entity is evicted so the form values are kept on it and are not written back
            // through the session cache.
            auth.Evict();                                                                                       //Evict the object from cache
            // The built model is stored for the separate page that runs authorisation in a new
            // window; only its most recent value is kept.
            OAuthAuthorisationModel.Instance = new OAuthViewstateModel { OAuth = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(() => Mediator.Send(new Data.Repository.OAuth.GetOAuthByIdRequest(auth.OAuthId))) }; //Get the settings encapsulation
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Sets the common auths settings that for editing and adding
        /// </summary>
        /// <param name="isAdding">Outputs what mode the auth was in add or edit</param>
        /// <returns>Returns the updated entity</returns>
        private OAuth SetAuthSettings(out bool isAdding)
        {
            // The null start values are always replaced by one of the two branches below.
            OAuth auth = null;                                                              //Instantiate an auth 
            Record curRecord = null;                                                        //Current record

            // Edit mode is assumed until the check below finds no current edit record.
            isAdding = false;                                                               //Declare is editing
            // FormEditCell is used here without a null check, so callers must only call this while
            // a grid form is open.
            TextBox uriTextbox = OAuthGrid.FormEditCell.FindControl(FIELD_ID + "TB") as TextBox;       //Get the edited text box
           
            //IF editing existing record
            if (OAuthGrid.FormEditCell.CurrentEditRecord != null)
            {
                // For edits the id is read from the form text box and the record is required to
                // exist.
                auth = GetEntity<OAuth>(uriTextbox.Text, true);                             //Get the existing auth
                // The grid record is passed on so SetTextBoxSettings can write the id back to the
                // row when adding.
                curRecord = OAuthGrid.FormEditCell.CurrentEditRecord;                       //Update the grid record
            }
            else                                                                            //Else add new record
            {
                // With no edit record, the form is treated as the grid's add-new row.
                isAdding = true;
                // The add-new record takes the id typed into the form, so the grid row and the
                // entity share the same key.
                curRecord = OAuthGrid.FormEditCell.CurrentAddNewRecord;                     //Get the current grid record
                // The new entity is not stored here; the caller decides whether to save it, test
                // it or only read it.
                auth = new OAuth();                                                         //Create new auth
            }

            //IF there is an active form edit cell
            if (OAuthGrid.FormEditCell != null)
            {           
                // The order of the setters matters in one case: SetTextBoxSettings has a case for
                // the mime type, but the mime type is not in its list, so the dropdown value set
                // here is the one kept.
                SetDropDownSettings(auth);                                //Update dropdown settings
                // The id is written only when adding, so an existing record's key is never changed
                // by editing the text box.
                SetTextBoxSettings(auth, curRecord, isAdding);            //Update from all textboxes edited

                // Password controls give back plain text, so the secret, password and token are
                // stored on the entity as typed.
                SetPasswordControlSettings(auth);                         //Update from all password controls
                // The neither-as-basic option is not in the list read here; it follows from both
                // basic flags being false.
                SetCheckBoxSettings(auth);                                //Update from all checkboxes edited
                // This always runs last and overwrites any timeout the entity had before.
                ConnectionTimeOut(auth);                                  //Set connection settings
            }

            // The returned entity may be changed but not stored; only the bar button handler saves
            // it.
            return auth;
        }

        /// <summary>
        /// Method to iterate through te dropdown settings setting them off the DD
        /// </summary>
        /// <param name="auth">Auth being white</param>
        private void SetDropDownSettings(OAuth auth)
        {
            // Each id here is suffixed with DD to find its control, so the markup ids must follow
            // that pattern.
            string[] arrDDList = new string[]
                                 {
                                     FIELD_TOKEN_REQUEST_TYPE,                      //Token request type
                                     FIELD_RESPONSE_MIMETYPE                        //Response resource mimetype
                                 };

            foreach (string fieldId in arrDDList)   
            {
                // SelectedItem is assumed to be set; a list with no items would make this throw.
                string value = GetControl<DropDownList>(fieldId + "DD").SelectedItem.Value;         //Get value

                // Any id not matched below falls through to the mime type branch, so a new
                // dropdown id needs its own case.
                switch (fieldId)
                {
                    case FIELD_TOKEN_REQUEST_TYPE:
                        // The stored value must convert to the enum; the list comes from
                        // OAuthTokenRequestTypes, so its values convert back.
                        auth.TokenRequestType = value.ConvertTo<OAuthTokenRequestType>();    //Set request type
                        break;

                    // The None option carries the key None as its value, so choosing it stores the
                    // text None, not an empty string.
                    default:                        //Response mimetype
                        auth.ResponseMimeType = value;                                       //Set response mimetype
                        break;
                }
            }
        }

        /// <summary>
        /// Method to iterate through te checkbox settings setting them off the CB
        /// </summary>
        /// <param name="auth">Auth being white</param>
        private void SetCheckBoxSettings(OAuth auth)
        {
            // Each id is suffixed with CB; the suffix must match the checkbox ids in the grid form
            // markup.
            string[] arrCBList = new string[]
                              {
                                  FIELD_CONSUMER_AS_BASIC,                      //Consumer as basic
                                  FIELD_USER_AS_BASIC,                          //Passowrd as basic
                                  FIELD_TRACE,                                  //Trace
                                  FIELD_PERSIST_TOKEN,                          //Persist the retrieved token
                                 
                              };
            // Every checkbox is read on each save, so an unticked box always clears its flag.
            foreach (string fieldId in arrCBList)                       
            {
                // A checkbox missing from the form gives null here and then throws on .Checked.
                bool value = GetControl<CheckBox>(fieldId + "CB").Checked;       //Get checked value

                // The default branch covers persist token only; any new checkbox id needs its own
                // case or it will overwrite that flag.
                switch (fieldId)
                {
                    // Both basic flags may be set together; the form's neither option is not
                    // stored, only derived from them when read.
                    case FIELD_USER_AS_BASIC:                      //Basic username/password authentication
                        auth.UserAsBasic = value;                  //Set settings
                        break;

                    case FIELD_CONSUMER_AS_BASIC:                  //Basic username/consumer key authentication
                        auth.ConsumerAsBasic = value;              //Set  settings
                        break;

                    case FIELD_TRACE:                              //Trace
                        auth.Trace = value;                        //Set settings
                        break;

                    default:                                       //Persist token
                        auth.PersistToken = value;                 //Set settings
                        break;
                }
            }
        }
        
        /// <summary>
        /// Method to iterate through te textbox settings setting them off the TB
        /// </summary>
        /// <param name="auth">Auth being white</param>
        /// <param name="curRecord">Current grid record</param>
        /// <param name="isAdding">Whether a new record is being added</param>
        private void SetTextBoxSettings(OAuth auth, Record curRecord, bool isAdding)
        {
            // The ids are suffixed with TB to find the text boxes; the list order has no effect.
            string[] arrTBList = new string[]
                              {
                                  FIELD_ID,                                 //Id
                                  FIELD_DESCRIPTION,                        //Description
                                  FIELD_CONSUMER_KEY,                       //Consumer key
                                  FIELD_AUTHORISE_URL,                      //Authorise url
                                  FIELD_TOKEN_URL,                          //Token url
                                  FIELD_USERNAME,                           //Username

                                  FIELD_TOKEN_XPATH,                        //Token xpath
                                  FIELD_TOKEN_REQUEST_HEADERS,              //Token request Headers
                                  FIELD_REFRESH_REQUEST_SETTINGS,           //Refresh request setting
                                  FIELD_TOKEN_REQUEST_SETTINGS,             //Token request settings
                                  FIELD_TOKEN_REQUEST_AGENT,                //Token request user agent settings

                                  FIELD_AUTH_HEADERS,                       //Authorised headers
                                  FIELD_AUTH_HEADER_TOKEN,                  //Authorised header token
                                  FIELD_AUTH_TOKEN_PREFIX,                  //Authorised header token tag
                                  FIELD_ERROR_XPATH,                        //Error xpath

                                  FIELD_TEST_URL                            //Test URL
                             };

            // Every listed box is read on every save, so an empty box clears its field instead of
            // keeping the old value.
            foreach (string fieldId in arrTBList)                       //Iterate through all textboxes
            {
                // A text box missing from the form gives null here and then throws a
                // NullReferenceException.
                string value = GetControl<TextBox>(fieldId + "TB").Text;         //Get text value

                // The mime type case below is never reached because that id is not in the list;
                // the default branch catches only the test URL.
                switch (fieldId)
                {
                    case FIELD_ID:                                   //Id field
                        // The id is the key of the record, so it is only taken from the form for
                        // new rows; for edits the typed value is ignored.
                        if (isAdding)
                        {
                            // The grid row gets the id as well, so the new row matches the stored
                            // entity after saving.
                            curRecord.SetValue(FIELD_ID, value);             //Set value
                            auth.OAuthId = value;                            //Set auth id
                        }
                        break;

                    case FIELD_DESCRIPTION:                                    //Description field
                        auth.Description = value;                              //Set value
                        break;

                    case FIELD_CONSUMER_KEY:                                   //Consumer key field
                        auth.ConsumerKey = value;                              //Set value
                        break;

                    case FIELD_TOKEN_URL:                                   //Token url
                        auth.TokenURL = value;                             //Set value
                        break;

                    case FIELD_AUTHORISE_URL:                                   //Authorise url
                        auth.AuthoriseURL = value;                              //Set value
                        break;

                    case FIELD_USERNAME:                                       //user name
                        auth.UserName = value;                                 //Set value
                        break;

                    case FIELD_TOKEN_XPATH:                                    //token xpath
                        auth.TokenPath = value;                                //Set value
                        break;

                    case FIELD_TOKEN_REQUEST_HEADERS:                          //Token request headers
                        auth.TokenRequestHeaders = value;                      //Set value
                        break;

                    case FIELD_TOKEN_REQUEST_SETTINGS:                          //Token request settings
                        auth.TokenRequestSettings = value;                      //Set value
                        break;

                    case FIELD_REFRESH_REQUEST_SETTINGS:                        //Refresh request settings
                        auth.RefreshRequestSettings = value;                    //Set value
                        break;

                    case FIELD_TOKEN_REQUEST_AGENT:                            //Token request user agent
                        auth.TokenRequestUserAgent = value;                    //Set value
                        break;

                    case FIELD_AUTH_HEADERS:                                   //Authorised headers
                        auth.AuthenticatedHeaders = value;                     //Set value
                        break;

                    case FIELD_AUTH_HEADER_TOKEN:                              //Raw authorised header token
                        auth.AuthHeaderToken = value;                          //Set value
                        break;

                    case FIELD_AUTH_TOKEN_PREFIX:                              //Authorised header token tag
                        auth.AuthenticatedPrefix = value;                      //Set value
                        break;

                    case FIELD_ERROR_XPATH:                                    //error xpath
                        auth.ErrorPath = value;                                //Set value
                        break;

                    case FIELD_RESPONSE_MIMETYPE:                              //Response mimetype
                        auth.ResponseMimeType = value;                         //Set response mimetype
                        break;
                    
                    // Only the test URL may fall through to here; any id added to the list without
                    // its own case would overwrite TestUrl.
                    default:                                                   //Test URL
                        auth.TestUrl = value;                                  //Set value
                        break;
                }
            }
        }

        /// <summary>
        /// Method to iterate through te password control settings setting their unencrypted password
        /// </summary>
        /// <param name="auth">Auth being white</param>
        private void SetPasswordControlSettings(OAuth auth)
        {
            // These fields come from password controls with the PwdCtl suffix, not from text
            // boxes.
            string[] arrPasswordList = new string[]
                              {
                                  FIELD_CONSUMER_SECRET,                    //Consumer secret
                                  FIELD_PASSWORD,                           //Password
                                  FIELD_PERSISTENT_TOKEN                    //Persistent token
                              };

            // Each value is read from its control on every save, so an empty control stores an
            // empty value.
            foreach (string fieldId in arrPasswordList)                 //Iterate through all password controls
            {
                // The default branch covers the persistent token; a new id added to the list needs
                // its own case.
                switch (fieldId)
                {
                    case FIELD_CONSUMER_SECRET:                                 //Consumer secret field
                        auth.ConsumerSecret = GetPasswordCtlValue(fieldId + "PwdCtl");   //Set value
                        break;

                    case FIELD_PASSWORD:                                        //Password field
                        auth.Password = GetPasswordCtlValue(fieldId + "PwdCtl");         //Set value
                        break;

                    // A token returned by a test is shown again in this control, so saving after a
                    // test keeps that token.
                    default:                                                    //Persistent token
                        auth.PersistentToken = GetPasswordCtlValue(fieldId + "PwdCtl");  //Set value
                        break;
                }
            }
        }
        
        /// <summary>
        /// Method to override default connection timeout data types
        /// </summary>
        /// <remarks>
        /// Uses a numeric textbox that needs converting to an integer value
        /// </remarks>
        /// <param name="auth">Auth being white</param>
        private void ConnectionTimeOut(OAuth auth)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest integer, with halves going
            // to the even number, so 2.5 becomes 2; an empty value that converts to null gives 0,
            // and an out-of-range value throws.
            auth.ConnectionTimeout = Convert.ToInt32(GetControl<NumericTextbox>(FIELD_CONNECTION_TIMEOUT + "NumTB").Value); //Set the timeout of the connection
        }

        /// <summary>
        /// Method to handle the deleting the record on user delete request
        /// </summary>
        /// <param name="sender">Object invoking the event</param>
        /// <param name="e">Delete record arguments</param>
        protected void OAuthGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            // A failure here cancels the grid's delete, so the row stays shown while it remains in
            // the database.
            try
            {
                // The id is required to exist because the row came from the database; GetValue on
                // a missing field would throw here and cancel the delete.
                OAuth auth = GetEntity<OAuth>(e.Record.GetValue(FIELD_ID).ToString(), true); //Get the appropriate auth
                // The database row is deleted first, so a failed delete never removes the row from
                // the grid alone.
                auth.Delete();                                                      //Delete from database before changing grid table
            }
            catch (Exception ex)                                                    //Catch any exception thrown
            {
                // The message is shown in the form label during PreRender, and it also blocks
                // record switches until a new request starts.
                exception = ex.Message;                                             //Pass to error handling on preender
                e.Cancel = true;                                                    //Cancel the delete
            }
        }
        
        /// <summary>
        /// This method sets the index of the selected item.
        /// </summary>
        /// <param name="container">The grid form edit cell</param>
        /// <returns>Returns the index position of the currently selected token request type from the list</returns>
        protected int GetRequestTypeIndex(GridFormEditCell container)
        {
            // New rows always start at the first entry; for existing rows the stored value is
            // converted and matched by enum name.
            if (OAuthGrid.FormEditCell.CurrentEditRecord != null)                //If updating existing record
            {
                // Converting and then calling ToString makes the stored text match the name format
                // of the list keys.
                string value = this.GetFieldValue(FIELD_TOKEN_REQUEST_TYPE, container).ConvertTo<OAuthTokenRequestType>().ToString();

                List<KeyValuePair<Enum, string>> list = OAuthTokenRequestTypes();    //Get list of options

                // The index is positional, so it only matches the dropdown when the dropdown is
                // built from the same list in the same order.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Key.ToString() == value)
                    {
                        return i;
                    }
                }

            }

            // A value with no match also falls back to the first entry, so saving without a change
            // stores that first type.
            return 0;                                                           //Return default index
        }

        /// <summary>
        /// This method sets the index of the selected item.
        /// </summary>
        /// <param name="container">The grid form edit cell</param>
        /// <returns>Returns the index position of the currently selected response mimetype from the list</returns>
        protected int GetMimeTypeTypeIndex(GridFormEditCell container)
        {
            // New rows start on the first entry, which is None.
            if (OAuthGrid.FormEditCell.CurrentEditRecord != null)                   //If updating existing record
            {
                // The stored text is compared to the keys directly, so any text other than the
                // exact keys gives index 0.
                string value = this.GetFieldValue(FIELD_RESPONSE_MIMETYPE, container);

                List<KeyValuePair<string, string>> list = ResponseMimetypes();     //Get list of options

                // Index 0 is None, 1 is JSON and 2 is XML, matching the order in
                // ResponseMimetypes.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Key.ToString() == value)
                    {
                        return i;
                    }
                }

            }

            // When no key matches, the first entry, None, is shown, and a save then stores None.
            return 0;                                                           //Return default index
        }
        
        /// <summary>
        /// Method to handle the new field being database being updated before applying to connection table
        /// </summary>
        /// <param name="sender">Object invoking the method. Leave it empty.</param>
        /// <param name="e">Event arguments. Leave it empty.</param>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // Errors here cancel the record change, keep the user on the current row and show the
            // message.
            try
            {
                // Only moves of the current cell into a data record are acted on; other actions
                // pass through.
                if (e.Action == CurrentRecordAction.SetCurrentCellInDataRecord)
                {
                    // While an earlier error message is kept, the user is held on the failing row
                    // instead of a second save being tried.
                    if (!string.IsNullOrEmpty(exception))                               //If there has previously been an exception
                    {
                        e.Cancel = true;                                                //Just cancel switching off record
                    }
                    else
                    {
                        // The row used is the one the current cell moves to; its values are
                        // written back below.
                        Record row = e.Record.GetRecord();                              //Get the selected record from grid
                        bool isAdd = false;                                             //Flag to declare if add or update
                        // Retrieve is called with expected set to true, yet a null result is then
                        // handled; whether that happens depends on Retrieve.
                        OAuth auth = GetEntity<OAuth>(row.GetValue(FIELD_ID).ToString(), true);//Get the existing entity

                        //IF entity does not exist create it
                        if (auth == null)
                        {
                            auth = new OAuth();                                          //Create it
                            auth.OAuthId = row.GetValue(FIELD_ID).ToString();           //Set id
                            isAdd = true;                                                   //Set adder
                        }
                        // Only these four fields are copied from the row; a null value in any of
                        // them throws here, and the error goes to the catch below.
                        auth.Description = row.GetValue(FIELD_DESCRIPTION).ToString();
                        auth.ConsumerKey = row.GetValue(FIELD_CONSUMER_KEY).ToString();
                        auth.ConsumerSecret = row.GetValue(FIELD_CONSUMER_SECRET).ToString();
                        auth.TokenURL = row.GetValue(FIELD_TOKEN_URL).ToString();

                        // The flag chooses between Save and Update, as in the bar button handler.
                        if (isAdd)                                                          //If adding new entity
                        {
                            auth.Save();
                        }
                        else                                                                //Else editing existing one
                        {
                            auth.Update();                                      //Save entity
                        }
                    }
                }
            }
            catch (Exception ex)                                                    //Catch any exception thrown
            {
                // The message is also shown in the form label by PreRender.
                exception = ex.Message;                                             //Pass to error handling on preender
                // Cancelling keeps the grid on the previous record, so the user stays on the row
                // that failed.
                e.Cancel = true;                                                    //Cancel the record change
            }
        }

        /// <summary>
        /// Method to handle before the controls are rendered to CSS/HTML
        /// </summary>
        /// <param name="sender">Sender object that invoked this method</param>
        /// <param name="e">Eventargs. Leave it empty.</param>
        protected void OAuthGrid_PreRender(object sender, EventArgs e)
        {
            //If error occured in validation then display in message box
            if (!string.IsNullOrEmpty(exception) && OAuthGrid.FormEditCell != null)     //If error not empty and there is cell for input
            {
                // The label is looked up by id in the form template; a template without it makes
                // the next line throw.
                Label errorLbl = OAuthGrid.FormEditCell.FindControl("ExceptionLabel") as Label; //Get the error label from display area
                // The kept message is cleared by nothing shown here; each request starts with a
                // new control instance, so it lasts one request.
                errorLbl.Text = exception;                                              //Set exception message into failure label
            }
        }

        /// <summary>
        /// Method to handle the getting the field value for display
        /// </summary>
        /// <param name="fieldName">Field name to be retreived</param>
        /// <param name="container">GridFormEditCell container</param>
        /// <returns>Returns the value as a string. If there is no current record it will return an empty string</returns>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // The container's current record is used, which may be the add-new row or the record
            // being edited.
            Record record = container.CurrentRecord;                            //Get the current record

            // An empty string is returned so templates can bind without null checks.
            if (record == null)                                                 //If record is nothing
            {
                return string.Empty;                                            //Just return empty string
            }

            // The entity is only loaded when editing; GetEntity is called with expected false, so
            // a null auth is possible and is dereferenced below.
            if (OAuthGrid.FormEditCell.CurrentEditRecord != null)              //IF we are editing a record
            {
                string primKey = record.GetValue(FIELD_ID).ToString();      //Extract primary key
                OAuth auth = GetEntity<OAuth>(primKey, false);           //Get passed in auth
         
                // The neither option is not a stored field; it is true only when both basic flags
                // are false.
                if ((fieldName == FIELD_NEITHER_AS_BASIC))   
                {
                    // Example: UserAsBasic false and ConsumerAsBasic false give "True"; either
                    // flag set gives "False".
                    return (!auth.UserAsBasic && !auth.ConsumerAsBasic).ToString();         //Return the booleen string value
                }                                                           
            }

            // For the neither field on a new row this asks the record for a field it does not
            // have; a null result gives an empty string.
            object value = record.GetValue(fieldName);                          //Get the value from the record in question
            if (value == null)                                                  //If value could not be retrieved
            {
                return string.Empty;                                            //Just return empty string. Default to string if non-existant
            }

            return value.ToString();                                            //Return the converted string
        }

        /// <summary>
        /// Method to handle the getting the field value for display
        /// </summary>
        /// <param name="fieldName">Field name to be retreived</param>
        /// <returns>Returns the value as a string. If there is no current record it will return an empty string</returns>
        protected string GetFieldValue(string fieldName)
        {
            // Without an edit record, every field reads as empty, so a new row's form starts
            // blank.
            if (OAuthGrid.FormEditCell.CurrentEditRecord != null)              //IF we are editing a record
            {
                // The entity is read from the database, not the grid row, so the token shown is
                // the stored one, which the test may have just updated.
                string primKey = ((Record)OAuthGrid.FormEditCell.CurrentEditRecord).GetValue(FIELD_ID).ToString();  //Extract primary key
                OAuth auth = GetEntity<OAuth>(primKey, false);           //Get passed in auth

                // Only the persistent token and id are served here; every other name gives an
                // empty string.
                switch (fieldName)
                {
                    case FIELD_PERSISTENT_TOKEN:
                        return auth.PersistentToken;                                    //Return the persistent token

                    case FIELD_ID:
                        return auth.OAuthId;

                    default:
                        return string.Empty;
                }
            }

            return string.Empty;                                                //Return empty string
        }

        /// <summary>
        /// Method to handle the exception thrown by GRID control
        /// </summary>
        /// <remarks>
        /// Exception only triggered by add/edit/delete methods excluding the preexisting delete method as it
        /// handles exceptions itself. Exceptions thrown by the connection table or update panel are wrapped
        /// because of frameworks reasons (sic).
        /// </remarks>
        /// <param name="sender">Sender object that invoked this event</param>
        /// <param name="e">Parameters for exception</param>
        protected void OAuthGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            // The grid raises this for add, edit and delete failures; the original exception is
            // not kept, only its message.
            Exception ex = e.Exception;
            
            // The grid message is wrapped in a general message and then shown in the form label
            // during PreRender.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, ex.Message); //Concat with message
            // Cancelling stops the grid from throwing the exception and leaves it in its current
            // state.
            e.Cancel = true;
        }

        #endregion
        
        #region IErrorReport implementation

        /// <summary>
        /// Exposes the error report used when certain methods are called
        /// </summary>
        public SaveCallBackControl ErrorReport { get; set; }

        #endregion
        
        /// <summary>
        /// Method to handle the user form having new data bound to the controls
        /// </summary>
        public override void DataBind()
        {
            // The data source is set before base.DataBind so the grid binds to freshly loaded
            // rows.
            BindConnectionToDataSources(); //Load connection to grid database
            base.DataBind();               //Call ancestor
        }

        #region Dropdown Item Formatting/Retrieval
        
        /// <summary>
        /// Method to get all the possible token request types available
        /// </summary>
        /// <returns>Returns the string enumerations</returns>
        protected List<KeyValuePair<Enum, string>> OAuthTokenRequestTypes()
        {
            // GetRequestTypeIndex relies on this list having the same order as the dropdown built
            // from it.
            return ResourceEnumConverter.GetValues(typeof(OAuthTokenRequestType));                      //Get all enums as a list
        }

        /// <summary>
        /// Method to return all the possible return mimetypes available
        /// </summary>
        /// <returns>Returns the mimetypes and their display names</returns>
        protected List<KeyValuePair<string, string>> ResponseMimetypes()
        {
            // The order here sets the dropdown indexes used by GetMimeTypeTypeIndex: 0 None, 1
            // JSON, 2 XML.
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("None", string.Empty),
                new KeyValuePair<string, string>(MIME_TYPE_JSON, GlobalResources.HttpContentType_eJSON),
                new KeyValuePair<string, string>(MIME_TYPE_XML, GlobalResources.HttpContentType_eXml)
            };

            // A new list is built on each call, so callers can change it freely.
            return list;
        }
        
        #endregion
        
        #region Support

        /// <summary>
        /// Support method to bind the grid to the source of OAuth data
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                // All definitions are loaded every time; there is no paging or filtering here.
                OAuthGrid.DataSource = HibernateQuery.RetrieveAll<OAuth>(SessionBuilderFactory.CurrentBuilder); //Bind connections to datasource
            }
            catch (Exception ex)                                                //Catch any exceptions thrown
            {
                // Errors are shown by the handler control instead of thrown, so the caller carries
                // on with the old data source.
                ExceptionDisplayHandler.Exception = ex;                         //Get the handler to display it server side
            }
        }

        /// <summary>
        /// Support method to get the password from the password control
        /// </summary>
        /// <param name="controlId">Password control containing the unencrypted password</param>
        /// <returns>Returns the value of the password in plain text</returns>
        private string GetPasswordCtlValue(string controlId)
        {
            // The control holds the password in plain text; nothing here encrypts it before it is
            // stored on the entity.
            return GetControl<PasswordField>(controlId).Password;              //Return unencrypted password
        }

        /// <summary>
        /// Support method that can be used to get an entity directly from the database.
        /// </summary>
        /// <typeparam name="T">The type of database entity to load</typeparam>
        /// <param name="id">The id of the entity.</param>
        /// <param name="expected">States the id of the entity is expected to be in the database.</param>
        /// <returns>Returns the database entity.</returns>
        private T GetEntity<T>(string id, bool expected)
        {
            // The expected flag is passed on to Retrieve; the current session builder is used, so
            // entities share the request's session.
            return HibernateQuery.Retrieve<T>(SessionBuilderFactory.CurrentBuilder, id, expected);
        }

        /// <summary>
        /// Method to get a control from within the component grid form edit cell control
        /// </summary>
        /// <remarks>
        /// The control scoping breaks when you exit the GridFormEditCell control so have forced the
        /// control search to remain within the cell area.
        /// </remarks>
        /// <typeparam name="T">Type of control</typeparam>
        /// <param name="controlId">Id of control to search for</param>
        /// <returns>Requested type control</returns>
        private T GetControl<T>(string controlId) where T : Control
        {
            // The search is kept inside the form edit cell because ids in the grid template are
            // not found from the page.
            if (OAuthGrid.FormEditCell != null)                    //If there is an active form
            {
                // The direct cast throws InvalidCastException if the id names a control of another
                // type; a missing id gives null.
                return (T)OAuthGrid.FormEditCell.FindControl(controlId);    //Find the control
            }

            // This throws whenever no form is open, so every form reader above needs an active
            // edit or add row.
            throw new ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId)); //Throw this
        }

        #endregion
    }
}

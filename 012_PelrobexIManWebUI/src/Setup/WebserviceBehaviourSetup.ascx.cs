// Missing class (070's precompiled setup_webservicebehaviour_ascx derives from it; declared nowhere): the code-behind of
// the setup panel's "Webservice Behaviour" item, the stored webservice behaviours (base URL, error path, headers,
// authentication, throttling, paging, trace) in a grid with an inline edit form, in the form of the webservice lookups'
// setup beside it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI.Setup
{
    /// <summary>
    /// Lets an administrator list, add, edit and delete the stored webservice behaviours in a
    /// Syncfusion grouping grid with an inline edit form. BindConnectionToDataSources loads every
    /// behaviour through HibernateQuery and turns each one into a WebserviceBehaviourDTO row, with
    /// enums and headers held as strings. When Update is pressed, the bar-button handler copies the
    /// form's controls into the grid record between BeginEdit and EndEdit. The commit handler then
    /// turns that record back into a WebserviceBehaviour entity and saves it or updates it. The
    /// handlers pass state to each other within one request through the exception message and the
    /// addingRecord flag, and PreRender shows any message that was collected. A delete goes
    /// straight to the stored entity.
    /// </summary>
    public class WebserviceBehaviourSetup : System.Web.UI.UserControl
    {
        // Fields
        private const string FIELD_ID = "BehaviourId";
        private const string FIELD_DESCRIPTION = "Description";
        private const string FIELD_BASE_URL = "BaseUrl";
        private const string FIELD_ERROR_MSG_PATH = "ErrorMessagePath";
        private const string FIELD_AUTH_TYPE = "AuthenticationType";
        private const string FIELD_AUTH_ID = "AuthenticationId";
        private const string FIELD_THROTTLE_TYPE = "HttpThrottleType";
        private const string FIELD_THROTTLE_SETTINGS = "HttpThrottleSettings";
        private const string FIELD_PAGING_TYPE = "PagingType";
        private const string FIELD_PAGE_SETTINGS = "PageSettings";
        private const string FIELD_TRACE = "Trace";
        /// <summary>
        /// The headers are held in the grid under the DTO's Tokens property, not under a field
        /// named Headers.
        /// </summary>
        private const string FIELD_HDRS = "Tokens";

        // Controls
        private const string CTL_ID_TB = "BehaviourIdTB";
        /// <summary>
        /// These are the IDs of the controls inside the grid's edit form, found by GetEditControl.
        /// If the markup renames one of them, Update throws ArgumentException and the message is
        /// shown in the form.
        /// </summary>
        private const string CTL_DESCRIPTION_TB = "DescriptionTB";
        private const string CTL_BASE_URL_TB = "BaseUrlTB";
        private const string CTL_ERROR_MSG_PATH_TB = "ErrorMsgPathTB";
        private const string CTL_HTTP_HEADERS = "HttpHeaderControl";
        private const string CTL_AUTH_SELECTOR = "HttpAuthenticationSelector";
        private const string CTL_THROTTLING = "HttpThrottlingSetup";
        private const string CTL_PAGING = "HttpPagingSetup";
        private const string CTL_TRACE_CHK_BOX = "TraceChkBox";

        /// <summary>
        /// This holds the message of the first failure in this request. The commit handler reads it
        /// to refuse the save, and PreRender displays it. It is a plain field, so it starts empty
        /// on every request.
        /// </summary>
        private string exception;
        /// <summary>
        /// The Update handler sets this flag before EndEdit so that the commit handler can tell a
        /// new record from an edit of a stored one.
        /// </summary>
        private bool addingRecord;

        protected System.Web.UI.UpdatePanel GridPanel;
        protected GridGroupingControl WebserviceBehaviourGrid;
        protected System.Web.UI.UpdatePanel OuterExceptionPanel;
        protected Label OuterExceptionLabel;
        protected ExceptionHandler ExceptionDisplayHandler;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid is bound only on the first load. On a postback it keeps its rows in view
            // state, and it is bound again explicitly after Update, after Refresh and by DataBind.
            if (!IsPostBack)
            {
                BindConnectionToDataSources();
            }
        }

        protected void WebserviceBehaviourGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Update)
                {
                    // If no form is open, nothing is copied, but the grid is still rebound below.
                    if (WebserviceBehaviourGrid.FormEditCell != null)
                    {
                        // An edited record keeps its id; a new one takes the id typed in the form.
                        bool addMode = WebserviceBehaviourGrid.FormEditCell.CurrentEditRecord == null;
                        Record currentRecord = addMode ? WebserviceBehaviourGrid.FormEditCell.CurrentAddNewRecord
                                                       : WebserviceBehaviourGrid.FormEditCell.CurrentEditRecord;
                        addingRecord = addMode;

                        // The record's fields are written inside BeginEdit/EndEdit so that EndEdit
                        // commits them together as one change.
                        WebserviceBehaviourGrid.Table.BeginEdit();

                        // The id is only written for a new record. An edited record keeps its
                        // stored id, which is the key the commit handler looks the entity up by.
                        if (addMode)
                            currentRecord.SetValue(FIELD_ID, GetEditControl<TextBox>(CTL_ID_TB).Text);

                        currentRecord.SetValue(FIELD_DESCRIPTION, GetEditControl<TextBox>(CTL_DESCRIPTION_TB).Text);
                        currentRecord.SetValue(FIELD_BASE_URL, GetEditControl<TextBox>(CTL_BASE_URL_TB).Text);
                        currentRecord.SetValue(FIELD_ERROR_MSG_PATH, GetEditControl<TextBox>(CTL_ERROR_MSG_PATH_TB).Text);

                        var auth = GetEditControl<HttpAuthenticationSelector>(CTL_AUTH_SELECTOR);
                        // Enum values are stored by name, because the grid fields are strings. The
                        // commit handler parses them back with ConvertTo.
                        currentRecord.SetValue(FIELD_AUTH_TYPE, auth.HttpAuthenticationType.ToString());
                        currentRecord.SetValue(FIELD_AUTH_ID, auth.AuthenticationId);

                        var throttling = GetEditControl<HttpThrottlingSetup>(CTL_THROTTLING);
                        currentRecord.SetValue(FIELD_THROTTLE_TYPE, throttling.ThrottleType.ToString());
                        currentRecord.SetValue(FIELD_THROTTLE_SETTINGS, throttling.ThrottleSettings);

                        var paging = GetEditControl<HttpPagingSetup>(CTL_PAGING);
                        currentRecord.SetValue(FIELD_PAGING_TYPE, paging.PagingType.ToString());
                        currentRecord.SetValue(FIELD_PAGE_SETTINGS, paging.PagingSettings);

                        currentRecord.SetValue(FIELD_TRACE, GetEditControl<CheckBox>(CTL_TRACE_CHK_BOX).Checked);

                        // Headers are kept on the record as one key/value string, as the webservice lookups keep theirs.
                        var hdrsCtl = GetEditControl<HttpHeaderCtl>(CTL_HTTP_HEADERS);
                        // If two header rows have the same HeaderName, ToDictionary throws
                        // ArgumentException. The catch below records that message, and the commit
                        // handler then refuses the save.
                        currentRecord.SetValue(FIELD_HDRS, ConnectionStringParser.ToKeyValueString(hdrsCtl.DataSource.ToDictionary(i => i.HeaderName, i => i.Value), true));

                        WebserviceBehaviourGrid.Table.EndEdit();
                        e.Handled = true;
                    }

                    // Rebinding reloads from the database, so the grid shows what was actually
                    // stored, including after a commit that was refused.
                    BindConnectionToDataSources();
                }

                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
                {
                    // Cancel drops the form's changes to the grid record. Nothing has been stored
                    // at this point.
                    WebserviceBehaviourGrid.Table.CancelEdit();
                    e.Handled = true;
                }
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
                {
                    BindConnectionToDataSources();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Handled is set to false so the grid carries out its default handling of the
                // button. The message is shown by PreRender.
                exception = ex.Message;
                e.Handled = false;
            }
        }

        protected void WebserviceBehaviourGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                // The entity is looked up by the row's id. If no stored behaviour has that id,
                // calling Delete throws, and the delete is cancelled with that message.
                var behaviour = HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder, e.Record.GetValue(FIELD_ID));
                behaviour.Delete();
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                // Cancelling keeps the row in the grid, and PreRender shows the message above it.
                e.Cancel = true;
            }
        }

        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                // Only a commit is handled here; the other record actions pass through unchanged.
                if (e.Action == CurrentRecordAction.Commit)
                {
                    // A record whose form values could not be copied is not stored.
                    if (!string.IsNullOrEmpty(exception))
                    {
                        // When copying the form failed in the Update handler, the commit is
                        // cancelled so that half-copied values are never stored.
                        e.Cancel = true;
                        return;
                    }

                    Record updateRec = e.Record.GetRecord();
                    var behaviour = HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder, updateRec.GetValue(FIELD_ID));
                    // A new record whose id is already stored is refused as a duplicate key.
                    if (behaviour != null && addingRecord)
                    {
                        exception = string.Format(Exceptions.SETUP_CTL_DUPLICATE_PKEY, updateRec.GetValue(FIELD_ID));
                        e.Cancel = true;
                        return;
                    }
                    // A record is also saved as new when it is an edit whose id is no longer in
                    // the database.
                    bool newSave = behaviour == null;
                    if (newSave)
                    {
                        behaviour = new WebserviceBehaviour();
                        behaviour.BehaviourId = updateRec.GetValue(FIELD_ID).ToString();
                    }

                    behaviour.Description = Convert.ToString(updateRec.GetValue(FIELD_DESCRIPTION));
                    behaviour.BaseUrl = Convert.ToString(updateRec.GetValue(FIELD_BASE_URL));
                    behaviour.ErrorMessagePath = Convert.ToString(updateRec.GetValue(FIELD_ERROR_MSG_PATH));
                    // Each enum name that was stored on the record is parsed back into its enum,
                    // reversing the ToString calls in the Update handler and in the binding.
                    behaviour.AuthenticationType = Convert.ToString(updateRec.GetValue(FIELD_AUTH_TYPE)).ConvertTo<HttpAuthenticationType>();
                    behaviour.AuthenticationId = Convert.ToString(updateRec.GetValue(FIELD_AUTH_ID));
                    behaviour.HttpThrottleType = Convert.ToString(updateRec.GetValue(FIELD_THROTTLE_TYPE)).ConvertTo<HttpThrottle>();
                    behaviour.HttpThrottleSettings = Convert.ToString(updateRec.GetValue(FIELD_THROTTLE_SETTINGS));
                    behaviour.PagingType = Convert.ToString(updateRec.GetValue(FIELD_PAGING_TYPE)).ConvertTo<Paging>();
                    behaviour.PageSettings = Convert.ToString(updateRec.GetValue(FIELD_PAGE_SETTINGS));
                    behaviour.Trace = updateRec.GetValue(FIELD_TRACE).ConvertTo<bool>();
                    // The headers go back from the key/value string into a dictionary; this is the
                    // reverse of the conversion done in the Update handler.
                    behaviour.Headers = ConnectionStringParser.ParseStringIntoTokens(Convert.ToString(updateRec.GetValue(FIELD_HDRS)), true);

                    // A new entity is inserted with Save, and a stored entity is written with
                    // Update.
                    if (newSave) behaviour.Save();
                    else behaviour.Update();
                }
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                e.Cancel = true;
            }
        }

        protected void WebserviceBehaviourGrid_PreRender(object sender, EventArgs e)
        {
            // In the edit form while it is open; otherwise (a refused delete, the grid's own errors) above the grid.
            if (!string.IsNullOrEmpty(exception))
            {
                // The edit form is expected to contain a Label named ExceptionLabel, where the
                // message is shown while the form is open.
                if (WebserviceBehaviourGrid.FormEditCell != null)
                    (WebserviceBehaviourGrid.FormEditCell.FindControl("ExceptionLabel") as Label).Text = exception;
                else
                    OuterExceptionLabel.Text = exception;
            }
        }

        protected void WebserviceBehaviourGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            // Errors raised by the grid itself are cancelled and replaced by a formatted message,
            // which PreRender shows above the grid.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, e.Exception.Message);
            e.Cancel = true;
        }

        #region UI Methods

        /// <summary>The record's header rows for the edit form, from its key/value string.</summary>
        protected List<HttpHeaderItem> Items(GridFormEditCell container)
        {
            // This reverses the conversion done on Update. Each key/value pair of the record's
            // Tokens string becomes one HttpHeaderItem row, and an empty string gives no rows.
            return ConnectionStringParser.ParseStringIntoTokens(GetFieldValue(FIELD_HDRS, container), true)
                .Select(kp => new HttpHeaderItem { HeaderName = kp.Key, Value = kp.Value })
                .ToList();
        }

        protected HttpAuthenticationType GetAuthenticationType(GridFormEditCell container)
        {
            // The form binds this to choose the selector's type. A new record shows eNone.
            return GetEnumFieldValue(FIELD_AUTH_TYPE, container, HttpAuthenticationType.eNone);
        }

        protected HttpThrottle GetThrottleType(GridFormEditCell container)
        {
            return GetEnumFieldValue(FIELD_THROTTLE_TYPE, container, HttpThrottle.eNone);
        }

        protected Paging GetPagingType(GridFormEditCell container)
        {
            return GetEnumFieldValue(FIELD_PAGING_TYPE, container, Paging.eNone);
        }

        /// <summary>A new record (no stored value) takes the new behaviour's default.</summary>
        private T GetEnumFieldValue<T>(string fieldName, GridFormEditCell container, T newRecordValue)
        {
            // For a record being added, GetFieldValue returns an empty string, so the default is
            // used. A stored name such as the one written from HttpThrottle.eNone is parsed with
            // ConvertTo.
            string value = GetFieldValue(fieldName, container);
            return string.IsNullOrEmpty(value) ? newRecordValue : value.ConvertTo<T>();
        }

        /// <summary>A missing record (add mode) and a null field both give an empty string.</summary>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // While a record is being added, CurrentRecord is null, so the form fields start
            // empty.
            var record = container.CurrentRecord;
            if (record == null)
                return string.Empty;
            object value = record.GetValue(fieldName);
            return value == null ? string.Empty : value.ToString();
        }

        private T GetEditControl<T>(string controlId) where T : System.Web.UI.Control
        {
            var ctl = WebserviceBehaviourGrid.FormEditCell.FindControl(controlId);
            if (ctl == null)
                throw new ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
            // If the control found does not have type T, the cast throws InvalidCastException,
            // which the Update handler catches.
            return (T)ctl;
        }

        #endregion

        public override void DataBind()
        {
            // The data source is set before base.DataBind so that the binding works on the freshly
            // loaded rows.
            BindConnectionToDataSources();
            base.DataBind();
        }

        private void BindConnectionToDataSources()
        {
            try
            {
                // Every call reads all stored behaviours and replaces the grid's source with a new
                // list.
                WebserviceBehaviourGrid.DataSource = (from b in HibernateQuery.RetrieveAll<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder)
                                                      select new WebserviceBehaviourDTO
                                                      {
                                                          BehaviourId = b.BehaviourId,
                                                          Description = b.Description,
                                                          BaseUrl = b.BaseUrl,
                                                          ErrorMessagePath = b.ErrorMessagePath,
                                                          AuthenticationType = b.AuthenticationType.ToString(),
                                                          AuthenticationId = b.AuthenticationId,
                                                          HttpThrottleType = b.HttpThrottleType.ToString(),
                                                          HttpThrottleSettings = b.HttpThrottleSettings,
                                                          PagingType = b.PagingType.ToString(),
                                                          PageSettings = b.PageSettings,
                                                          Trace = b.Trace,
                                                          Tokens = ConnectionStringParser.ToKeyValueString(b.Headers, true)
                                                      }).ToList();
            }
            catch (Exception e)
            {
                // If loading fails, the error goes to the exception display, and the grid keeps
                // whatever source it had before.
                this.ExceptionDisplayHandler.Exception = e;
            }
        }
    }

    /// <summary>A grid row of the behaviour setup; the grid keeps its rows in view state, so each field is written
    /// under a fixed key.</summary>
    [Serializable]
    public class WebserviceBehaviourDTO : ISerializable
    {
        public virtual string BehaviourId { get; set; }
        public virtual string Description { get; set; }
        public virtual string BaseUrl { get; set; }
        public virtual string ErrorMessagePath { get; set; }
        public virtual string AuthenticationType { get; set; }
        public virtual string AuthenticationId { get; set; }
        public virtual string HttpThrottleType { get; set; }
        public virtual string HttpThrottleSettings { get; set; }
        public virtual string PagingType { get; set; }
        public virtual string PageSettings { get; set; }
        public virtual bool Trace { get; set; }
        public string Tokens { get; set; }

        public WebserviceBehaviourDTO()
        {
        }

        /// <summary>
        /// Rows kept in view state are rebuilt here from the keys written by GetObjectData. The two
        /// lists of keys must stay the same, or the values are lost when a row is read back.
        /// </summary>
        public WebserviceBehaviourDTO(SerializationInfo info, StreamingContext context)
        {
            BehaviourId = info.GetString("behaviourid");
            Description = info.GetString("description");
            BaseUrl = info.GetString("baseurl");
            ErrorMessagePath = info.GetString("errormsgpath");
            AuthenticationType = info.GetString("authtype");
            AuthenticationId = info.GetString("authid");
            HttpThrottleType = info.GetString("throttletype");
            HttpThrottleSettings = info.GetString("throttlesettings");
            PagingType = info.GetString("pagingtype");
            PageSettings = info.GetString("pagesettings");
            Trace = info.GetBoolean("trace");
            Tokens = info.GetString("tokens");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key is written once with an explicit type, and the constructor reads it back
            // with the matching Get method.
            info.AddValue("behaviourid", BehaviourId, typeof(string));
            info.AddValue("description", Description, typeof(string));
            info.AddValue("baseurl", BaseUrl, typeof(string));
            info.AddValue("errormsgpath", ErrorMessagePath, typeof(string));
            info.AddValue("authtype", AuthenticationType, typeof(string));
            info.AddValue("authid", AuthenticationId, typeof(string));
            info.AddValue("throttletype", HttpThrottleType, typeof(string));
            info.AddValue("throttlesettings", HttpThrottleSettings, typeof(string));
            info.AddValue("pagingtype", PagingType, typeof(string));
            info.AddValue("pagesettings", PageSettings, typeof(string));
            // Trace is the only field that is not a string. It is written as bool and read back
            // with GetBoolean.
            info.AddValue("trace", Trace, typeof(bool));
            info.AddValue("tokens", Tokens, typeof(string));
        }
    }
}

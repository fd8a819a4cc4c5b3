/*
 * Maintains webservice lookup definitions in a grouping grid. Stored WebserviceLookupEntity
 * objects are projected into WebserviceLookupDTO rows, with their headers flattened into one
 * key-value string, and bound to the grid. The Save button only copies the edit form's controls
 * into the grid record between BeginEdit and EndEdit. Persistence happens in
 * Table_CurrentRecordContextChange: on a commit it reloads the entity by LookupId, refuses an
 * existing ID when adding, copies the record's values back (parsing headers and content type), and
 * saves or updates. The `exception` and `addingRecord` fields pass state between these handlers
 * within one request, and PreRender shows any error text. The remaining protected helpers supply
 * the edit form's header items, dropdown lists and selected indexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI.Setup
{
    /// <summary>
    /// Unlike a designer-split control, this class declares its grid, panels and labels as fields
    /// itself.
    /// </summary>
    public class WebserviceLookupSetup : System.Web.UI.UserControl
    {
        // Fields
        private const string FIELD_ID = "LookupId";
        /// <summary>
        /// Field names used with Record.SetValue and GetValue. The grid is bound to
        /// WebserviceLookupDTO rows, so these must match that type's property names.
        /// </summary>
        private const string FIELD_DESCRIPTION = "Description";
        private const string FIELD_WS_BEHAVIOUR_ID = "WebserviceBehaviourId";
        private const string FIELD_CONTENT_TYPE = "ContentType";
        private const string FIELD_QUERY_URL = "QueryUrl";
        private const string FIELD_RETURN_PATH = "ReturnPath";
        private const string FIELD_CACHE_LOOKUP = "CacheLookup";
        /// <summary>
        /// Headers travel through the grid as one flattened string in the DTO's Tokens property.
        /// </summary>
        private const string FIELD_HDRS = "Tokens";

        // Controls
        private const string CTL_LOOKUP_ID_TB = "LookupIdTB";
        /// <summary>
        /// IDs of controls inside the grid's form edit cell, resolved through GetEditControl.
        /// </summary>
        private const string CTL_DESCRIPTION_TB = "DescriptionTB";
        private const string CTL_CONTENT_DD = "ContentTypeDropDown";
        private const string CTL_QUERY_URL_TB = "QueryUrlTB";
        private const string CTL_RTN_PATH_TB = "ReturnPathTB";
        private const string CTL_WS_BEHAVIOUR_DD = "WSBehavioursDD";
        private const string CTL_WS_CACHE_RES_CHK_BOX = "CacheResultsChkBox";
        /// <summary>
        /// The header editor control, whose DataSource supplies the name and value pairs on save.
        /// </summary>
        private const string CTL_HTTP_HEADERS = "HttpHeaderControl";

        // Final vars.
        private string exception;
        /// <summary>
        /// Set when Save enters add mode and read at commit to refuse a LookupId that already
        /// exists.
        /// </summary>
        private bool addingRecord;
        /// <summary>
        /// Shown in OuterExceptionLabel at PreRender when it holds text.
        /// </summary>
        private string outerException;

        protected System.Web.UI.UpdatePanel GridPanel;
        protected GridGroupingControl WebserviceLookupGrid;
        protected System.Web.UI.UpdatePanel OuterExceptionPanel;
        protected Label OuterExceptionLabel;
        protected ExceptionHandler ExceptionDisplayHandler;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds here. Save, Refresh and DataBind reload the grid
            // explicitly.
            if ( !IsPostBack )
            {
                BindConnectionToDataSources();
            }
        }

        protected void WebserviceLookupGrid_QueryValue(object sender, Syncfusion.Grouping.FieldValueEventArgs e)
        {
        }

        // Event Handlers

        protected void WebserviceLookupGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // Save fills the grid record only; the commit handler writes it to the database.
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save)
                {
                    Syncfusion.Grouping.Record currentRecord = null;
                    bool addMode = false;

                    // If we are in an edit mode
                    if (WebserviceLookupGrid.FormEditCell.CurrentEditRecord != null)
                    {
                        // An existing row is being edited, so its LookupId is left unchanged.
                        currentRecord = WebserviceLookupGrid.FormEditCell.CurrentEditRecord;
                    }
                    else // Or add new mode
                    {
                        addMode = true;
                        // This records add mode for Table_CurrentRecordContextChange, which runs
                        // later in the same request.
                        addingRecord = true;
                        currentRecord = WebserviceLookupGrid.FormEditCell.CurrentAddNewRecord;
                    }

                    // Make sure we have a cell form.
                    if (WebserviceLookupGrid.FormEditCell != null)
                    {
                        // Now begin an edit in table.
                        WebserviceLookupGrid.Table.BeginEdit();

                        if (addMode)
                            // Get and set the Id
                            currentRecord.SetValue(FIELD_ID, GetEditControl<TextBox>(CTL_LOOKUP_ID_TB).Text);

                        currentRecord.SetValue(FIELD_DESCRIPTION, GetEditControl<TextBox>(CTL_DESCRIPTION_TB).Text);
                        currentRecord.SetValue(FIELD_WS_BEHAVIOUR_ID, GetEditControl<DropDownList>(CTL_WS_BEHAVIOUR_DD).SelectedValue);
                        currentRecord.SetValue(FIELD_CONTENT_TYPE, GetEditControl<DropDownList>(CTL_CONTENT_DD).SelectedValue);
                        currentRecord.SetValue(FIELD_QUERY_URL, GetEditControl<TextBox>(CTL_QUERY_URL_TB).Text);
                        currentRecord.SetValue(FIELD_RETURN_PATH, GetEditControl<TextBox>(CTL_RTN_PATH_TB).Text);
                        // The checkbox state is stored as a bool and read back at commit with
                        // ConvertTo<bool>.
                        currentRecord.SetValue(FIELD_CACHE_LOOKUP, GetEditControl<CheckBox>(CTL_WS_CACHE_RES_CHK_BOX).Checked);

                        // Get the Headers
                        var hdrsCtl = GetEditControl<HttpHeaderCtl>(CTL_HTTP_HEADERS);
                        // Two headers with the same name, or a null name, make ToDictionary throw.
                        // The catch then records the message and the save stops.
                        var hdrDict = hdrsCtl.DataSource.ToDictionary(i => i.HeaderName, i=> i.Value);
                        // Flattens the headers into the same string format that
                        // BindConnectionToDataSources produces and that ParseStringIntoTokens
                        // reads back.
                        var srtHdrs = ConnectionStringParser.ToKeyValueString(hdrDict, true);
                        currentRecord.SetValue(FIELD_HDRS, srtHdrs);

                        // End the edit.
                        WebserviceLookupGrid.Table.EndEdit();

                        // And set handled.
                        e.Handled = true;
                    }

                    // This rebind runs even when no form edit cell was present.
                    BindConnectionToDataSources();
                }

                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelEdit)
                {
                    // Discards the pending form values without touching the database.
                    WebserviceLookupGrid.Table.CancelEdit();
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
                // The recorded text is shown at PreRender and blocks a later commit in this
                // request.
                exception = ex.Message;
                e.Handled = false;
            }
        }

        #region UI Methods

        /// <summary>
        /// Rebuilds header items for the header control from the current record's Tokens string. A
        /// form with no current record yields an empty string.
        /// </summary>
        protected List<HttpHeaderItem> Items(GridFormEditCell container)
        {
            var rtnVal = ConnectionStringParser.ParseStringIntoTokens(GetFieldValue(FIELD_HDRS, container), true);
            return rtnVal
                .Select(kp => new HttpHeaderItem { HeaderName = kp.Key, Value = kp.Value })
                .ToList();
        }

        /// <summary>
        /// Lists HttpContentType values paired with text. Their order decides the dropdown indexes
        /// that GetContentTypeIndex returns.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> ContentTypes()
        {
            return Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.HttpContentType));
        }

        protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
        {
            // Turns the stored description text back into the HttpContentType value and returns it
            // as an integer.
            return Convert.ToInt32(Pelrobex.Resources.ResourceEnumConverter.ConvertDescriptionToEnum(typeof(Pelrobex.Resources.HttpContentType), gridCell.CurrentRecord.GetValue(fieldName).ToString()));
        }

        protected void WebserviceLookupGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                // The entity is deleted before the grid removes its row. If the lookup or the
                // delete throws, Cancel keeps the row and the message is recorded.
                WebserviceLookupEntity setup = HibernateQuery.Retrieve<WebserviceLookupEntity>(
                        SessionBuilderFactory.CurrentBuilder, e.Record.GetValue(FIELD_ID));

                // Remove the lookup.
                setup.Delete();
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The commit of the grid's current record is where lookups are actually saved.
        /// </summary>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                // If we validated okay, save.
                if (e.Action == CurrentRecordAction.Commit)
                {
                    // An error already recorded in this request, for example from Save, vetoes the
                    // commit.
                    if (!String.IsNullOrEmpty(exception))
                        e.Cancel = true;
                    else
                    {
                        // The committed record holds the values that Save copied from the form.
                        Syncfusion.Grouping.Record updateRec = e.Record.GetRecord();

                        // Retrieve the entity based on the DataGrid's key.
                        var setup = HibernateQuery.Retrieve<WebserviceLookupEntity>(SessionBuilderFactory.CurrentBuilder,
                            updateRec.GetValue(FIELD_ID));

                        // A new record whose id is already stored is refused as a duplicate key.
                        if (setup != null && addingRecord)
                        {
                            // A new record whose LookupId is already stored is refused. The
                            // formatted message is shown at PreRender and the grid keeps the edit
                            // open.
                            exception = string.Format(Exceptions.SETUP_CTL_DUPLICATE_PKEY, updateRec.GetValue(FIELD_ID));
                            e.Cancel = true;
                            return;
                        }

                        // If not available, create it.
                        var newSave = setup == null;
                        // When no stored entity exists, a new one is created with the record's
                        // LookupId. An edited record whose entity has gone missing is therefore
                        // saved as new.
                        if (setup == null)
                        {
                            setup = new WebserviceLookupEntity();
                            setup.LookupId = updateRec.GetValue(FIELD_ID).ToString();
                        }

                        // Update it with any changes
                        setup.Description = updateRec.GetValue(FIELD_DESCRIPTION).ToString();
                        // The behaviour is looked up by the ID string chosen in the dropdown.
                        setup.WebserviceBehaviour =
                            HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder,
                                updateRec.GetValue(FIELD_WS_BEHAVIOUR_ID).ToString());
                        // The record holds the content type as text, which ConvertTo turns back
                        // into the enum.
                        setup.ContentType = updateRec.GetValue(FIELD_CONTENT_TYPE).ToString().ConvertTo<Pelrobex.Resources.HttpContentType>();
                        setup.QueryUrl = updateRec.GetValue(FIELD_QUERY_URL).ToString();
                        setup.ReturnPath = updateRec.GetValue(FIELD_RETURN_PATH).ToString();
                        setup.CacheLookup = updateRec.GetValue(FIELD_CACHE_LOOKUP).ConvertTo<bool>();
                        // Parses the flattened header string into tokens, reversing the
                        // ToKeyValueString call in Save.
                        setup.Headers = ConnectionStringParser.ParseStringIntoTokens(updateRec.GetValue(FIELD_HDRS).ToString(), true);

                        // Update/Save it
                        if (newSave) setup.Save();
                        else setup.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading, converting or saving cancels the commit and records the
                // message.
                exception = ex.Message;
                e.Cancel = true;
            }
        }

        #endregion

        #region Page/User Ctl Methods

        protected void WebserviceLookupGrid_PreRender(object sender, EventArgs e)
        {
            // Check if we have a exception in the cell
            if (!string.IsNullOrEmpty(exception) && WebserviceLookupGrid.FormEditCell != null)
            {
                (WebserviceLookupGrid.FormEditCell.FindControl("ExceptionLabel") as Label).Text = exception;
            }

            if (!string.IsNullOrEmpty(outerException))
            {
                OuterExceptionLabel.Text = outerException;
            }
        }

        /// <summary>
        /// Returns the position of the record's content type in ContentTypes(), so the dropdown can
        /// preselect it. If the value matches the third entry, the result is 2. No match, or adding
        /// a new row, gives 0. ContentTypes() is rebuilt on every loop step.
        /// </summary>
        protected int GetContentTypeIndex(GridFormEditCell container)
        {
            // If we are actually editing a record
            if (WebserviceLookupGrid.FormEditCell.CurrentEditRecord != null)
            {
                var contentType = GetFieldValue(FIELD_CONTENT_TYPE, container).ConvertTo<Pelrobex.Resources.HttpContentType>().ToString();
                for (int i = 0; i < ContentTypes().Count; ++i)
                {
                    if (ContentTypes()[i].Key.ToString() == contentType)
                        return i;
                }

                // Already set the same
                return 0;
            }

            // Not editing.
            return 0;
        }

        /// <summary>
        /// Unlike DBConnections.GetFieldValue, this version returns an empty string when there is
        /// no current record or the value is null. This lets add mode bind the form without errors.
        /// </summary>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            var record = container.CurrentRecord;
            if (record == null)
            {
                return string.Empty;
            }
            object value = record.GetValue(fieldName);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// Returns the position of the record's behaviour ID among the keys of
        /// WebserviceBehaviours(). The blank first key sits at 0, so an unmatched or empty ID
        /// selects the blank entry.
        /// </summary>
        protected int GetBehaviourIndex(GridFormEditCell container)
        {
            // If we are actually editing a record
            if (WebserviceLookupGrid.FormEditCell.CurrentEditRecord != null)
            {
                var behaviourId = GetFieldValue(FIELD_WS_BEHAVIOUR_ID, container);
                var behaviours = WebserviceBehaviours();
                int i = 0;
                foreach (var wsBehaviourId in behaviours.Keys)
                {
                    if (wsBehaviourId == behaviourId)
                        return i;

                    ++i;
                }
                // Already set the same
                return 0;
            }

            // Not editing.
            return 0;
        }

        protected Dictionary<string, string> WebserviceBehaviours()
        {
            var hash = new Dictionary<string, string>();
            // The blank first entry lets a lookup have no behaviour. Two behaviours sharing an ID
            // would make Add throw.
            hash.Add(string.Empty, string.Empty);
            foreach (var wsb in HibernateQuery.RetrieveAll<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder))
            {
                hash.Add(wsb.BehaviourId, wsb.Description);
            }
            return hash;
        }

        protected void WebserviceLookupGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs e)
        {
            var genericEx = e.Exception;
            // Setting Cancel stops the grid from rethrowing. The stored text also vetoes the next
            // commit.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, genericEx.Message);
            e.Cancel = true;
        }

        /// <summary>
        /// Finds a control in the form edit cell. A missing ID throws ArgumentException, and a
        /// control of the wrong type fails at the cast.
        /// </summary>
        private T GetEditControl<T>(string controlId) where T : System.Web.UI.Control
        {
            var ctl = WebserviceLookupGrid.FormEditCell.FindControl(controlId);
            if (ctl == null)
                throw new ArgumentException(string.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));

            return (T)ctl;
        }

        public override void DataBind()
        {
            // Reloads from the database before the base binding runs.
            BindConnectionToDataSources();
            base.DataBind();
        }

        private void BindConnectionToDataSources()
        {
            try
            {
                // Projects each entity into a DTO. The null-conditional keeps a lookup with no
                // behaviour, giving a null WebserviceBehaviourId. ToList builds the list once, so
                // the grid does not query again. On failure the exception goes to
                // ExceptionDisplayHandler.
                WebserviceLookupGrid.DataSource = (from i in HibernateQuery.RetrieveAll<WebserviceLookupEntity>(SessionBuilderFactory.CurrentBuilder)
                                            select new WebserviceLookupDTO
                                            {
                                                LookupId = i.LookupId,
                                                Description = i.Description,
                                                WebserviceBehaviourId = i.WebserviceBehaviour?.BehaviourId,
                                                ContentType = i.ContentType,
                                                QueryUrl = i.QueryUrl,
                                                ReturnPath = i.ReturnPath,
                                                CacheLookup = i.CacheLookup,
                                                Tokens = ConnectionStringParser.ToKeyValueString(i.Headers, true)
                                            }).ToList();
            }
            catch (Exception e)
            {
                this.ExceptionDisplayHandler.Exception = e;
            }
        }

        #endregion
    }

    /// <summary>
    /// Grid row type with custom serialization. ContentType is written as the enum's name and
    /// converted back on load.
    /// </summary>
    [Serializable]
    public class WebserviceLookupDTO : ISerializable
    {
        #region Properties

        public virtual string LookupId { get; set; }
        public virtual string Description { get; set; }
        public virtual string WebserviceBehaviourId { get; set; }
        public virtual Pelrobex.Resources.HttpContentType ContentType { get; set; }
        public virtual string QueryUrl { get; set; }
        public virtual string ReturnPath { get; set; }
        public virtual bool CacheLookup { get; set; }
        public string Tokens { get; set; }

        #endregion

        public WebserviceLookupDTO()
        {
        }

        /// <summary>
        /// The deserialization constructor; its keys must match those written in GetObjectData.
        /// </summary>
        public WebserviceLookupDTO(SerializationInfo info, StreamingContext context)
        {
            LookupId = info.GetString("lookupid");
            Description = info.GetString("description");
            WebserviceBehaviourId = info.GetString("wsbehaveid");
            ContentType = info.GetString("contentType").ConvertTo<Pelrobex.Resources.HttpContentType>();
            QueryUrl = info.GetString("queryurl");
            ReturnPath = info.GetString("returnpath");
            CacheLookup = info.GetBoolean("cache");
            Tokens = info.GetString("tokens");
        }

        /// <summary>
        /// Writes every property under a fixed key, with the content type as text so the
        /// constructor can convert it back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("lookupid", this.LookupId, typeof(string));
            info.AddValue("description", this.Description, typeof(string));
            info.AddValue("wsbehaveid", this.WebserviceBehaviourId, typeof(string));
            info.AddValue("contentType", this.ContentType.ToString(), typeof(string));
            info.AddValue("queryurl", this.QueryUrl, typeof(string));
            info.AddValue("returnpath", this.ReturnPath, typeof(string));
            info.AddValue("cache", this.CacheLookup, typeof(bool));
            info.AddValue("tokens", this.Tokens, typeof(string));
        }
    }
}

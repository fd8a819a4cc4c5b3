using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;

using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

using Pelrobex.Resources;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.IManWebUI.Controls;
using System.Diagnostics.CodeAnalysis;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Reader;


namespace Pelrobex.IManWebUI
{
    public partial class ExcelReader : System.Web.UI.UserControl, ITransformUISetup
    {
        /// <summary>
        /// Common prefix of the three state keys below. The grid-state key is used with the
        /// session, not ViewState, even though its constant name says VIEWSTATE.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "ExcelReaderTransform";

        /// <summary>
        /// ViewState key for the grid's boolean edit flag. A missing entry reads as false.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
        /// <summary>
        /// ViewState key holding the hash code of the record shown in the mapping grid.
        /// InitialiseFieldGrid and ProcessPostBack reload the grid from it on every request.
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";
        /// <summary>
        /// Key for the FieldMappingGridState object. It is stored through HttpSessionHelper
        /// together with _transformDef, so it lasts across the postbacks between Start Edit and
        /// Save or Cancel.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";

        /// <summary>
        /// Set by ITransformUISetup.Transform. When true, first-load binding skips reading existing
        /// settings and only binds the two style drop-downs.
        /// </summary>
        private bool _isNewTransform;
        /// <summary>
        /// Supplied by ITransformUISetup.JobDefinition. DisplayResults validates through it, and
        /// HandleTransformError reads its Errors list.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef = null;
        /// <summary>
        /// Created on first use by the ReadInitiator property and then reused for the rest of the
        /// request.
        /// </summary>
        private IReadInitiator _readInitiator = null;
        /// <summary>
        /// The transform being edited, supplied by ITransformUISetup.Transform. Almost every member
        /// reads it, so it must be set before Page_Load runs.
        /// </summary>
        private TransformDefinition _transformDef = null;
        private readonly List<ITemplate> templatesList = new List<ITemplate>();

        /// <summary>
        /// Edit flag kept in ViewState so it survives postbacks. Every assignment, even of an
        /// unchanged value, also calls SetControlStatus, which registers a new client script.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                // The flag is stored boxed. A null entry, meaning it was never set, counts as not
                // editing.
                var bEdit = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return bEdit != null && (bool)bEdit;
            }
            set
            {
                this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Builds a TransformLayoutModel and sends it to the browser as a startup script calling
        /// _tfmLayout.enableControls. While editing, tabs 0 and 2 and the four listed controls are
        /// disabled and tab 1 stays enabled. For example, gridEditMode true gives TabsEnabled
        /// {false, true, false} and Enabled false for every control.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            var js = "";

            var tfmLayout = new TransformLayoutModel();
            tfmLayout.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            tfmLayout.Controls = new List<CtlEnable> {
                new CtlEnable() {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable() {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable() {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable() {Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode}};

            // The layout is serialised to JSON so it can be embedded directly as the argument of
            // the client call.
            js = JSONConverter.SerializeObject(tfmLayout);

            // The guard makes the script do nothing on a page where _tfmLayout is not defined.
            var script = "if (_tfmLayout) { _tfmLayout.enableControls(" + js + "); };";

            // The key joins ClientID with a fresh Guid, so several calls in one request each
            // register a script instead of later ones being dropped as duplicate keys.
            ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), ClientID + Guid.NewGuid().ToString(), script, true);

        }

        /// <summary>
        /// Holds the grid's old and new tables during an edit. The getter returns null when
        /// nothing, or an object of another type, is stored under the key; setting null clears the
        /// edit state.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get { return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState; }
            set { HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value); }
        }

        /// <summary>
        /// True once the mapping grid has been given a data source during this request.
        /// </summary>
        private bool TransactionControlsPopulated
        {
            get { return FieldMappingGrid.DataSource != null; }
        }

        /// <summary>
        /// Hash code of the record the grid shows. It is an empty string when nothing has been
        /// stored, which InitialiseFieldGrid treats as no record to load.
        /// </summary>
        private String HeirarchyFieldDropDownValue
        {
            get
            {
                Object ret = this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return (ret != null) ? (string)ret : string.Empty;
            }
            set { this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value; }
        }

        /// <summary>
        /// Delegates functionality to the factory. used to Generate the data.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }

        /// <summary>
        /// Used to delegate create methods to the correct table adapter concret 
        /// implementation which generates the data.
        /// </summary>
        public TableAdapterFactory TableAdapterFactory { get; set; }


        /// <summary>
        /// The ReadInitiator Object which provides information about the input source.
        /// </summary>
        public IReadInitiator ReadInitiator
        {
            get
            {
                // Created once per control instance from TableAdapterFactory for the current
                // transform. TableAdapterFactory and _transformDef must both be set before the
                // first access.
                if (_readInitiator == null)
                {
                    // The factory returns a table adapter. The cast throws if that adapter does
                    // not also implement IReadInitiator.
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                }
                return _readInitiator;
            }
        }


        #region  Web Form Designer generated code


        #region Page Events, Delegate Methods

        #region  Page / Transform Load

        /// <summary>
        /// The child controls get the current transform on every request, postbacks included,
        /// before any binding or event handler below uses them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;

            PreviewGridControl.TransformDefinition = _transformDef;

            // First request only. On postbacks the controls keep their values from ViewState and
            // the posted form.
            if (!IsPostBack)
            {
                // Existing transform: all reader settings, records and the grid are bound from the
                // transform's Options and records.
                if (!_isNewTransform)
                {
                    BindSettingsToControls();
                }
                else
                {
                    // New transform: only the mapping-style and hierarchy-style drop-downs are
                    // bound. The other controls keep the values the markup gives them.
                    BindMappingStyle();
                    BindHierarchicalStyle();
                }

                TranformModelSignaler.DataBind();
                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
            }

            // The grid is rebuilt on every request before postback events run, so handlers such as
            // the bar-button click find rows for the record shown.
            InitialiseFieldGrid();
            // Runs after InitialiseFieldGrid, so a panel-triggered postback reloads the same
            // record a second time.
            ProcessPostBack();
        }

        /// <summary>
        /// Reads the standard ASP.NET __EVENTTARGET form field to find which control raised the
        /// postback. If it was the mapping-grid update panel itself, the grid is reloaded for the
        /// stored record.
        /// </summary>
        private void ProcessPostBack()
        {
            string controlPostBackId = Request.Params.Get("__EVENTTARGET");
            string controlPostBackArgument = Request.Params.Get("__EVENTARGUMENT");

            // A postback from a plain submit button sends no __EVENTTARGET. That case becomes an
            // empty string, which does not match the panel's UniqueID.
            controlPostBackId = controlPostBackId == null ? string.Empty : controlPostBackId;

            //Update panel that PostBacked has new update panel id
            if (controlPostBackId == FieldMappingGridUpdatePanel.UniqueID)
            {
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {

        }

        #endregion

        #region Delegate Methods

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Screen edits are copied into the transform before committing, so they become
                // part of the commit.
                CommitPendingChanges();

                DescriptionControl.Save();

                // Commits the open transaction and then immediately begins a new one for the edits
                // that follow.
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                // Errors collected on the job definition are reported in preference to the
                // exception's own message.
                HandleTransformError(ex);
            }
        }

        /// <summary>
        /// CommitPendingChanges runs outside the try block below, so an exception it throws is not
        /// reported through HandleSingleError here.
        /// </summary>
        protected void RefreshPreview_Click(Object sender, EventArgs e)
        {            
            //Step 1. Save Pending Changes.
            CommitPendingChanges();
            
            try
            {
                var heirarchicalDataFileType = this.HeirarchicalDataSet;
                // True when the field drop-down was filled earlier, which decides whether its
                // selection can be used as the on-change position.
                bool secondaryTransactionDataExists = (HeirarchyFldDropDown.Items.Count > 0);

                // 1-based position of the field whose change starts a new record; 0 means no
                // position. For example, a drop-down SelectedIndex of 2 gives 3.
                var jeepersCreepersTxHeaderCursor = 0;

                
                try
                {
                    // With a valid read controller the position comes from the drop-down;
                    // otherwise the position already stored in Options is kept. An empty drop-down
                    // has SelectedIndex -1, which gives 0.
                    jeepersCreepersTxHeaderCursor = ReadInitiator.IsValidReadController()
                        ? this.HeirarchyFldDropDown.SelectedIndex + 1
                        : _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                }
                catch
                {
                    // Any failure while checking the controller or reading the drop-down falls
                    // back to the stored position.
                    jeepersCreepersTxHeaderCursor = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                }

                // The old hierarchy type is read before SetReaderSettings overwrites it, because
                // GenerateDifferenceList below compares against it.
                var previousType = (eInputReaderHeirarchyType)_transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);

                //Saves changes in Worksheet ID before 
                //creating revision list so that difference list is correct
                _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID, WorksheetTB.Text, false);
                // Writes the IO coordinator's settings again after the worksheet id has been
                // stored.
                IOControllerCoordinator.Save();

                //If hierarchical, parse out heirarchy tran values from drop down list
                //Then set the read settings depending on if dealing with hierarchical or non
                //hierarchical data
                eInputReaderHeirarchyType heirarchyType;

                // The hierarchical branch is decided by the hierarchy drop-down's current value,
                // not the value stored in Options.
                if (heirarchicalDataFileType)
                {
                    heirarchyType = this.HierarchicalType;

                    ShowKeyColumn(heirarchyType);

                    //Transaction ID has changed group by path
                    if (previousType != heirarchyType)
                    {
                        // The hierarchy type has changed, so the stored position no longer applies
                        // and the first field is used. For example, a switch from flat to implicit
                        // sets the cursor to 1.
                        jeepersCreepersTxHeaderCursor = 1;
                    }
                    else if (!secondaryTransactionDataExists)
                    {
                        // Same type but the field drop-down is still empty, so its index is not
                        // meaningful and the stored position is used.
                        jeepersCreepersTxHeaderCursor = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                    }

                    // Fills the field drop-down if its item count differs and selects the position
                    // worked out above.
                    PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), jeepersCreepersTxHeaderCursor);
                    DisplayHeirarchyFields();
                }
                else
                {
                    // Flat data: the cursor value worked out above is still written to Options
                    // below.
                    heirarchyType = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
                }

                //Save settings
                ShowKeyColumn(heirarchyType);

                MappingStylesType mappingStyleType = MappingStyleDropDown.SelectedValue.ConvertTo<MappingStylesType>();

                // Writes all six reader options together before the difference list is generated.
                SetReaderSettings(WorksheetTB.Text, heirarchyType, HeaderLength(), FooterLength(), jeepersCreepersTxHeaderCursor, mappingStyleType);

                // When the read controller is not valid, nothing further happens: no revision list
                // is built, and neither the grid nor the preview is refreshed.
                if (ReadInitiator.IsValidReadController())
                {
                    RevisionList revisionList = ReadInitiator.GenerateDifferenceList(previousType);

                    // No revisions: the transaction controls and preview are updated directly,
                    // with no child signal and no confirmation.
                    if (revisionList.Count == 0)
                    {
                        UpdateTransactionControls(heirarchicalDataFileType);
                        return;
                    }

                    // Descendant transforms are signalled before the user confirms anything.
                    TriggerChildTransformUIRefresh(revisionList);

                    // Only revisions that carry a message are shown to the user. The whole list
                    // travels in Tag so the Confirm handler can propagate it.
                    var warningsAndDestructiveCautions = (
                        from revision in revisionList
                        where !string.IsNullOrEmpty(revision.Message)
                        select revision.Message).ToList();

                    if (warningsAndDestructiveCautions.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(warningsAndDestructiveCautions);
                        DestructiveChangesSaveCallBack.Tag = revisionList;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                    }
                    else
                    {
                        // Revisions exist but none carries a message: the screen is updated
                        // without asking for confirmation.
                        UpdateTransactionControls(heirarchicalDataFileType);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the refresh steps are reported as a single message rather than
                // through the job's error list.
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Runs for each cell the grid styles. Only data-row cells of the "Type" column are
        /// changed.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            if (e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell
                || e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell)
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    // The combo box lists every IntManFieldTypeEnum value. The list is rebuilt for
                    // each cell this applies to.
                    e.Style.DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Item values are record hash codes, set by SetTransactionIdentifiers.
            string hashCode = TransactionIdentifierDropDown.SelectedItem.Value;

            //Save any changes to record in memory
            SaveTransactionId();
            // Both saves use HeirarchyFieldDropDownValue, which still holds the old record's hash
            // at this point. They must run before that value is changed below, or the old record's
            // edits would be written to the newly chosen record.
            SaveParentTransactionId();

            //Populate Grid
            LoadMappingGrid(hashCode);

            // The text box now shows the newly selected record's id.
            TransactionIdTextBox.Text = _transformDef.RecordDefByHash(hashCode).RecordId;

            //Update current records textualid
            HeirarchyFieldDropDownValue = hashCode;

            //Bind drop down list to potential parent record ids 
            SetParentDataSource();

            // ParentRecordId holds a record id as text, so it is matched against the items' Text,
            // not their Value.
            string parentHashId = _transformDef.RecordDefByHash(hashCode).ParentRecordId;

            // The loop does not stop at a match, so the last matching item is selected. If nothing
            // matches, the blank first item added by SetParentDataSource stays selected.
            for (int i = 0; i < ParentIdentifierDropDown.Items.Count; ++i)
            {
                if (parentHashId == ParentIdentifierDropDown.Items[i].Text)
                {
                    ParentIdentifierDropDown.SelectedIndex = i;
                }
            }
        }

        #endregion

        #region Field Mapping Grid Events

        /// <summary>
        /// Chooses an action by the button's tooltip text, or by its type for navigation buttons.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // Handled stays true, suppressing the grid's own handling, for every button except
                // navigation.
                e.Handled = true;
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    // Start Edit: snapshots the current table with DataTable.Copy, which copies
                    // structure and data, so Cancel can restore it.
                    FieldMappingGridEditMode = true;

                    var fmgs = new FieldMappingGridState();
                    fmgs.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();

                    FieldMappingGridState = fmgs;

                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // SaveChanges copies the editors' values into the records only while the edit
                    // flag is true, so it must run before the flag is cleared.
                    SaveChanges();
                    var fmgs = FieldMappingGridState;
                    fmgs.NewTable = (DataTable)FieldMappingGrid.DataSource;

                    // SaveGridToTransform returns false when a confirmation dialog is pending.
                    // Edit mode then stays on until the Confirm handler ends it.
                    var callBackPending = !SaveGridToTransform(fmgs);
                    FieldMappingGridEditMode = callBackPending;
                }
                else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.NavigationButton)
                {
                    // Navigation: the current page's editor values are written back before the
                    // grid changes page, and Handled false lets the grid carry out the navigation.
                    SaveChanges();
                    e.Handled = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Cancel: the grid gets back the snapshot taken at Start Edit, and the session
                    // state is cleared.
                    var fmgs = FieldMappingGridState;
                    FieldMappingGrid.DataSource = fmgs.OldTable;
                    FieldMappingGridState = null;

                    FieldMappingGridEditMode = false;
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        //Prevents Row being added or Deleted
        protected void FieldMappingGrid_DataSourceControlRowUpdating(
            object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // Updates raised by the grid's data source control are always cancelled. Edits reach
            // the table only through the record.SetValue calls in SaveChanges.
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion

        #region Destructive Changes CallBack

        /// <summary>
        /// Tag holds one of two things: a FieldMappingGridState set by SaveGridToTransform, or a
        /// RevisionList set by RefreshPreview_Click.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            // The adapter is fetched before the try block, so a failure here is not reported by
            // this handler.
            ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
            try
            {
                //Where Field Mapping changes has been requested as a tag
                if (e.Tag is FieldMappingGridState)
                {
                    var state = e.Tag as FieldMappingGridState;

                    //Field Mapping revisions have been confirmed
                    //therefore we can now generate changes that need to be made
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        // The new table's TableName is used as the record hash, to find which
                        // record the field-map revisions belong to.
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, tableAdapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);

                        // Forces the grid to rebuild its child controls so the propagated changes
                        // are shown.
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = false;
                        FieldMappingGridState = null;
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        FieldMappingGrid.ReCreateChildControls = true;
                        // Cancel keeps the grid in edit mode with the session state intact, so the
                        // user can carry on editing or cancel.
                        FieldMappingGridEditMode = true;
                    }
                    // Descendant transforms are signalled whatever the callback type, confirm or
                    // cancel.
                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else
                {
                    // RevisionList path: on any callback other than save, nothing is propagated
                    // and the controls are left as they are.
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        var revisionList = (RevisionList)e.Tag;
                        var propagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                        propagator.PropagateRevision(revisionList, true, null);

                        // The transaction controls are refreshed only after the revisions have
                        // been applied to the transform.
                        UpdateTransactionControls(HeirarchicalDataSet);
                        TriggerChildTransformUIRefresh(revisionList);
                    }
                }
                // Both update panels are refreshed for every outcome that gets this far without an
                // exception.
                FieldMappingGridUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        #endregion

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Runs on every request, including partial postbacks, after the event handlers.
            RegisterScript();
        }

        private void RegisterScript()
        {
            ScriptUtils.RegisterClientScript(this, "/js/headerMappingManager.js", true);
            // Passes the client ids of the mapping-style drop-down and the header-length box to
            // the client function.
            var startupScript = "headerMappingManager('" + MappingStyleDropDown.ClientID + "','" + FieldHeaderTextBox.ClientID + "');";
            var startupKey = "HeaderMappingManagerStartup";

            // The fixed key means repeated registrations under it within one request add the
            // script only once.
            ScriptManager.RegisterStartupScript(this, this.GetType(), startupKey, startupScript, true);
        }

        private void DisplayResults()
        {
            // Job-wide checks run before the preview refresh, since records in this transform may
            // have been renamed or re-parented.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport;
            // The preview is refreshed only for this transform's hash code.
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();

            foreach (TransformRecordDefinition record in _transformDef)
            {
                // Text is the editable RecordId and Value is the record's HashCode. Lookups go by
                // hash, so they still work after SaveTransactionId renames a record.
                TransactionIdentifierDropDown.Items.Add(new ListItem(record.RecordId, record.HashCode));
            }
        }


        /// <summary>
        /// If data source has been heirarchically based update relevant data sources and
        /// rebind so that new heirarchical option is updated.
        /// </summary>
        private void UpdateTransactionControls(bool heirarchicalDataSet)
        {
            //If new heirarchical type set valid keys and populate it with data
            if (heirarchicalDataSet)
            {
                // Reuses the field drop-down's current selection plus one as the 1-based position.
                // The list is refilled only if its item count differs.
                PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), HeirarchyFldDropDown.SelectedIndex + 1);
            }

            // Both panels are shown only for hierarchical data.
            HeirarchicalSelectionPanel.Visible = heirarchicalDataSet;
            ParentIdentifierPanel.Visible = heirarchicalDataSet;

            SetTransactionIdentifiers();

            // The screen is reset to the first record. _transformDef[0] needs at least one record,
            // and any exception is caught by the calling handler.
            TransactionIdTextBox.Text = _transformDef[0].RecordId;
            // The stored hash follows the first drop-down item, which SetTransactionIdentifiers
            // has just rebuilt from the records.
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;

            SetParentDataSource();

            // The grid is regenerated for the first record and bound straight away, unlike
            // LoadMappingGrid, which only assigns the data source.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, _transformDef[0].HashCode);
            ((Control)this.FieldMappingGrid).DataBind();

            DisplayHeirarchyFields();

            // The preview is refreshed last, after the records and controls have been settled.
            DisplayResults();
        }

        /// <summary>
        /// Builds an HTML table of the values the read initiator reports for the on-change field,
        /// numbered from 1. Flat data leaves the label empty.
        /// </summary>
        private void DisplayHeirarchyFields()
        {
            StringBuilder str = new StringBuilder();

            if (HeirarchicalDataSet)
            {
                List<string> onChangeFieldValueList = ReadInitiator.OnChangeFieldValues();
                // The on-change values list is read once and its count drives the rows below.
                int onChangeLevelCount = onChangeFieldValueList.Count;
                str.Append("<table border=\"0\" width=\"100%\" cellspacing=\"0\" cellpadding=\"0\">");
                str.Append("<tr><th width=\"30%\">ID</th><th width=\"70%\">Record Type [" + HttpUtility.HtmlEncode(HeirarchyFldDropDown.SelectedValue) + "]</th></tr>");
                for (int i = 0; i < onChangeLevelCount; ++i)
                {
                    String s = onChangeFieldValueList[i];

                    // Row classes alternate. The first row (i = 0, shown as 1) gets "odd", so
                    // values ["A","B"] produce "1 A" with class odd and "2 B" with class even.
                    if (i % 2 != 0)
                    {
                        str.Append("<tr class=\"even\"><td>");
                    }
                    else
                    {
                        str.Append("<tr class=\"odd\"><td>");
                    }

                    // Only the numeric index is written without HtmlEncode; the field value and
                    // the drop-down value are encoded.
                    str.Append(String.Format("{0}</td>", i + 1));
                    str.Append(String.Format("<td>{0}</td></tr>", HttpUtility.HtmlEncode(s)));
                }
                str.Append("</table>");
            }

            // Runs in both cases, so switching to flat data clears any earlier table.
            HeirarchyStatus.Text = str.ToString();
        }

        /// <summary>
        /// onChangeFldPos is 1-based. A value of 0 or less leaves the current selection unchanged;
        /// for example, 3 selects index 2.
        /// </summary>
        private void PopulateFieldListForHeirarchy(List<String> fieldNames, int onChangeFldPos)
        {
            //Two different entry points create different scenarios.  This one accounts for the direct
            //UI request, as it is known interworking between text boxes and drop downs can be invalid
            //Datasource is already created at this point, but invalid
            if (fieldNames.Count != HeirarchyFldDropDown.Items.Count)
            {
                // Rebinds only when the number of names differs from the number of items. With an
                // equal count the existing items are kept as they are.
                HeirarchyFldDropDown.Items.Clear();
                HeirarchyFldDropDown.DataSource = fieldNames;
                HeirarchyFldDropDown.DataBind();
            }
            //If its a valid option set it
            if (onChangeFldPos > 0)
            {
                // A position beyond the item count makes DropDownList.SelectedIndex throw
                // ArgumentOutOfRangeException.
                HeirarchyFldDropDown.SelectedIndex = onChangeFldPos - 1;
            }
        }


        /// <summary>
        /// Header row count from the numeric box, converted with Convert.ToInt32.
        /// </summary>
        private int HeaderLength()
        {
            return Convert.ToInt32(FieldHeaderTextBox.Value);
        }

        /// <summary>
        /// Footer row count, read the same way as the header count.
        /// </summary>
        private int FooterLength()
        {
            return Convert.ToInt32(FooterTextBox.Value);
        }


        private void SetParentDataSource()
        {
            ParentIdentifierDropDown.Items.Clear();
            // The blank first item stands for no parent. SaveParentTransactionId then stores an
            // empty ParentRecordId.
            ParentIdentifierDropDown.Items.Add(new ListItem(string.Empty, string.Empty));

            foreach (String recordId in _transformDef.RecordIdList())
            {
                // Each item's text is the record's RecordId. The parent lookups compare against
                // this text.
                ParentIdentifierDropDown.Items.Add(new ListItem(_transformDef.RecordDefById(recordId).RecordId, recordId));
            }
        }

        private void LoadMappingGrid(String hashId)
        {
            // Only assigns the data source without calling DataBind. The hash selects which
            // record's field mappings the table holds.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, hashId);
        }

        /// <summary>
        /// Returns true if the drop down is configured on a hierarchical setting.
        /// Otherwise false if it is singleton set
        /// </summary>
        private bool HeirarchicalDataSet
        {
            // Any type other than flat counts as hierarchical.
            get { return HierarchicalType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat; }
        }

        /// <summary>
        /// Returns Hierarchical Status as enumerated Type
        /// </summary>
        private eInputReaderHeirarchyType HierarchicalType
        {
            get
            {
                // Parsed from the drop-down's current selected value, not from Options.
                return HeirarchicalTypeDropDown.SelectedValue.ConvertTo<eInputReaderHeirarchyType>();
            }
        }

        protected List<KeyValuePair<Enum, String>> MappingStyles()
        {
            // Exactly two mapping styles, loose and strict, are offered, each with its resource
            // display text.
            return new List<KeyValuePair<Enum, String>> {
                                                  new KeyValuePair<Enum,String>(
                                                      MappingStylesType.eByFieldHeadingLoose, ResourceEnumConverter.ConvertToString(MappingStylesType.eByFieldHeadingLoose)),
                                                  new KeyValuePair<Enum,String>(
                                                      MappingStylesType.eByFieldHeadingStrict, ResourceEnumConverter.ConvertToString(MappingStylesType.eByFieldHeadingStrict))
            };
        }

        /// <summary>
        /// Returns a collection of Enumerated Heirarchy Styles that the underlying read initiator supports.
        /// </summary>
        protected Dictionary<eInputReaderHeirarchyType, string> HierarchicalStyles
        {
            get
            {
                // Reading this property creates the ReadInitiator if needed. ToDictionary throws
                // ArgumentException if the initiator reports the same style twice.
                return ReadInitiator.SupportedHierarchicalStyles.ToDictionary(
                    style => style,
                    style => ResourceEnumConverter.ConvertToString(style)
                );
            }
        }


        /// <summary>
        /// Saves the user settings to the job definition
        /// before invoking a refresh of the sample
        /// 
        /// Only called after a change event or pre-exiting save
        /// </summary>
        private void SetReaderSettings(string worksheetId, eInputReaderHeirarchyType heirarchyType, int headerLength,
            int footerLength, int onChangePos, MappingStylesType mappingStyle)
        {
            // Each value is stored as text. Enums are stored as their integer value, so mapping
            // style is written as ((int)mappingStyle).ToString().
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID, worksheetId, false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, headerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, footerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)heirarchyType).ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, onChangePos.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, ((int)mappingStyle).ToString(), false);
        }


        protected string GetFieldText(GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }

        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }

        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            // The cell shows the enum's description text. This maps that text back to an
            // IntManFieldTypeEnum member and returns its integer value.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, String>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }


        #region Save Changes

        /// <summary>
        /// Only clears the edit flag, which also re-enables the client controls. The grid's data is
        /// left as it is.
        /// </summary>
        private void CancelChanges()
        {
            FieldMappingGridEditMode = false;
        }

        /// <summary>
        /// Walks the rendered top-level rows. For each row bound to a record it reads the edit
        /// controls in the cells and writes their values back between BeginEdit and EndEdit.
        /// Outside edit mode it does nothing.
        /// </summary>
        private void SaveChanges()
        {
            // The key-id column is read back only for the implicit hierarchy type, matching
            // ShowKeyColumn, which shows it only then.
            bool importHeirarchyRow = (HierarchicalType == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit);


            //If in Edit mode get all field mappings in grid and Cancel Edit mode to write back
            //changes to data source
            if (FieldMappingGridEditMode)
            {
                foreach (TableRow tableRow in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tableRow is GridRow)
                    {
                        var gridRow = tableRow as GridRow;
                        // Rows without a record are passed over; only record rows are written
                        // back.
                        if (gridRow.Record != null)
                        {
                            Syncfusion.Grouping.Record record = gridRow.Record;
                            record.BeginEdit();
                            bool firstCell = false;

                            // The first cell of every row is skipped, whatever its column, and the
                            // remaining cells are matched by column name.
                            foreach (GridCell gridCell in gridRow.Cells)
                            {
                                //Skip First Cell
                                if (!firstCell) { firstCell = true; continue; }

                                if ((importHeirarchyRow) && (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID))
                                {
                                    NumericTextbox numericTextbox = null;
                                    // In each of the four cases the editor is the first control of
                                    // the expected type among the children of the cell's first
                                    // child control.
                                    foreach (Control control in gridCell.Controls[0].Controls)
                                    {
                                        if (control is NumericTextbox)
                                        {
                                            numericTextbox = control as NumericTextbox;
                                            break;
                                        }
                                    }

                                    record.SetValue(gridCell.ColumnDescriptor.MappingName, numericTextbox.Value);
                                }
                                else if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
                                {
                                    DropDownList ddl = null;
                                    foreach (Control dropDown in gridCell.Controls[0].Controls)
                                    {
                                        if (dropDown is DropDownList)
                                        {
                                            ddl = dropDown as DropDownList;
                                            break;
                                        }
                                    }

                                    // The field type is stored as the selected item's Value, not
                                    // its display text.
                                    record.SetValue(gridCell.ColumnDescriptor.MappingName, ddl.SelectedItem.Value);
                                }
                                else if (gridCell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                                {
                                    CheckBox cb = null;
                                    foreach (Control checkbox in gridCell.Controls[0].Controls)
                                    {
                                        if (checkbox is CheckBox)
                                        {
                                            cb = checkbox as CheckBox;
                                            break;
                                        }
                                    }

                                    record.SetValue(gridCell.ColumnDescriptor.MappingName, cb.Checked);
                                }
                                else if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_NAME)
                                {
                                    TextBox tb = null;
                                    foreach (Control textbox in gridCell.Controls[0].Controls)
                                    {
                                        if (textbox is TextBox)
                                        {
                                            tb = textbox as TextBox;
                                            break;
                                        }
                                    }

                                    record.SetValue(gridCell.ColumnDescriptor.MappingName, tb.Text);
                                }
                            }

                            // EndEdit commits the record's new values to the table behind the
                            // grid.
                            record.EndEdit();
                        }
                    }
                }

            }
        }


        #endregion

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // Copies the transform id, audit, priority and IO settings into the transform. Record
            // ids, parent ids and grid edits are saved by their own handlers.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            IOControllerCoordinator.Save();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // An empty stored hash means no record has been chosen, so the grid gets no data
            // source.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            //if there has been a change in the data
            if (state.NewTable != null)
            {
                // The adapter is fetched only when there is a new table to save.
                ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
                //Collect destructive changes here

                RevisionList rl = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter, state.NewTable, false);

                // Destructive revisions that carry messages stop the save here and wait for the
                // user. Without messages they continue as if non-destructive.
                if (rl.HasDestructiveRevisions)
                {
                    var _callBackMessageList = (from revision in rl
                                                where !string.IsNullOrEmpty(revision.Message)
                                                select revision.Message).ToList();

                    // The revision list is kept on the state, so the Confirm handler can propagate
                    // it with the new table.
                    state.RevisionList = rl;

                    if (_callBackMessageList.Count > 0)
                    {
                        //Display CallBack with out DataReader changes
                        DestructiveChangesSaveCallBack.SetMessages(_callBackMessageList);
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                        // Returning false keeps the grid in edit mode. The child-transform signal
                        // is left to the Confirm handler.
                        return false;
                    }
                }

                TriggerChildTransformUIRefresh(rl);
            }
            // Also returned when no new table was captured, so the caller leaves edit mode.
            return true;
        }

        private void SaveTransactionId()
        {
            // Writes to the record named by the stored hash, so it must run before that hash is
            // changed.
            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdTextBox.Text;
        }

        private void SaveParentTransactionId()
        {
            String hashCode = HeirarchyFieldDropDownValue;
            // The parent is stored as the selected item's Text. The blank item gives an empty
            // parent.
            _transformDef.RecordDefByHash(hashCode).ParentRecordId = ParentIdentifierDropDown.SelectedItem.Text;
        }


        private void BindSettingsToControls()
        {
            try
            {
                // Each setting is parsed on its own, and a failure is added here instead of
                // stopping, so other settings still bind. All failures are reported together at
                // the end.
                var err = new ArrayList();
                // Header length is read from Options as text and parsed below.
                string headerValue = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
                
                decimal decHeaderValue;
				// On a failed parse decimal.TryParse leaves 0, so the box shows 0. For example,
				// "abc" records a format error and shows 0.
				if (!decimal.TryParse(headerValue, out decHeaderValue))				
					err.Add(new FormatException(String.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_HDRLEN, headerValue, typeof(int).Name)));					
                FieldHeaderTextBox.Value = decHeaderValue;
                
                
                string footerValue = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
                
                decimal decFooterValue;
				if (!decimal.TryParse(footerValue, out decFooterValue))
                    err.Add(new FormatException(String.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_FILE_READ_FTRLEN, footerValue, typeof(int).Name))); 
                // The footer length follows the same rule: unparseable text gives 0 plus a
                // recorded error.
                FooterTextBox.Value = decFooterValue;


                // A failure while binding the mapping style records the stored raw value in the
                // error.
                try { BindMappingStyle(); }
                catch (Exception) { err.Add(new FormatException(String.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE), typeof(MappingStylesType).Name))); }

                //Bind to hierarchical styles drop down
                eInputReaderHeirarchyType hierarchyType = 0;
                // If binding throws, hierarchyType keeps the 0 assigned above, and that value
                // decides the panel and hierarchy steps below.
                try { BindHierarchicalStyle(); hierarchyType = this.HierarchicalType; }
                catch (Exception) { err.Add(new FormatException(String.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS), typeof(eInputReaderHeirarchyType).Name))); ; }

                // The parent-id panel is shown only for non-flat types.
                ParentIdentifierPanel.Visible = (hierarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat);


                //Bind Controls that are data bound based on transform record
                IOControllerCoordinator.TransformDefinition = _transformDef;
                // The coordinator is bound here, after its transform has been set.
                IOControllerCoordinator.DataBind();


                string worksheetId = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID);
                // The worksheet id is shown exactly as stored, with no parsing.
                WorksheetTB.Text = worksheetId;

                //Initialise Record settings
                if (_transformDef.TransformRecordCount() > 0)
                {
                    //set transform settings before merging with filters
                    var transDef = _transformDef.RecordDefByIndex(0);

                    //Set default to first record
                    TransactionIdTextBox.Text = transDef.RecordId;
                    // The grid starts on the first record, matching the first item of the
                    // drop-down built next.
                    LoadMappingGrid(transDef.HashCode);

                    SetTransactionIdentifiers();

                    // After rebinding with no explicit selection, a DropDownList's SelectedItem is
                    // its first item, so this stores the first record's hash.
                    HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                    // Parent items are rebuilt so the selection loop below can find the first
                    // record's parent.
                    SetParentDataSource();

                    //Heirarchy Initialisation
                    if (hierarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
                    {
                        // The -1 start value is always replaced: int.TryParse sets 0 on failure,
                        // and PopulateFieldListForHeirarchy treats 0 as leaving the selection
                        // unchanged.
                        int fieldPos = -1;
                        var onChangePos = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
						if(!int.TryParse(onChangePos, out fieldPos))
                            err.Add(new FormatException(String.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, onChangePos, typeof(int).Name))); 
                        // Fills the field drop-down from the read initiator and selects the stored
                        // on-change position.
                        PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), fieldPos);
                        
                        string parentId = transDef.ParentRecordId;

                        // Unlike the selection handler's loop, this one stops at the first
                        // matching item.
                        for (int i = 0; i < ParentIdentifierDropDown.Items.Count; i++)
                        {
                            if (ParentIdentifierDropDown.Items[i].Text == parentId)
                            {
                                ParentIdentifierDropDown.SelectedIndex = i;
                                break;
                            }
                        }
                    }

                    // The key column's visibility is set only when the transform has at least one
                    // record.
                    ShowKeyColumn(hierarchyType);
                }


                if (err.Count > 0)
                {
                    // A general heading message goes first in the list, ahead of the individual
                    // format errors.
                    err.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(err);
                }

            }
            catch (Exception ex)
            {
                // Any exception outside the guarded steps stops the remaining binding and is
                // reported as an invalid definition.
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }



        private void TriggerChildTransformUIRefresh(RevisionList revisionList)
        {            
            // An empty revision list signals nothing.
            if (revisionList.Count != 0)
            {
                // Signals every descendant transform of this one, by hash, so their UIs refresh.
                TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }

        #region Binding helper methods


        private void BindMappingStyle()
        {
            // The drop-down is bound first so its items exist before one is selected.
            MappingStyleDropDown.DataBind();

            MappingStylesType mappingStyle = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE).ConvertTo<MappingStylesType>();

            // The item is chosen by the enum member's name produced by ToString.
            ControlHelperFunctions.SetDropDownSelectedItem(MappingStyleDropDown, mappingStyle.ToString());
        }

        private void BindHierarchicalStyle()
        {
            HeirarchicalTypeDropDown.DataBind();

            eInputReaderHeirarchyType heirarchyType =
                _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)
                    .ConvertTo<eInputReaderHeirarchyType>();

            // Same pattern as BindMappingStyle: bind, parse the stored value, then select by the
            // enum's name.
            ControlHelperFunctions.SetDropDownSelectedItem(HeirarchicalTypeDropDown, heirarchyType.ToString());
        }

        #endregion


        /// <summary>
        /// Adds Header Key to Field Mapping Grid so that records can be Archived
        /// if hierarchical in nature
        /// </summary>
        /// <param name="hierarchyType">The settings on how to determine heirarchical type.</param>
        private void ShowKeyColumn(eInputReaderHeirarchyType hierarchyType)
        {
            if (hierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit)
            {
                // The key-id column is visible only for the implicit hierarchy type and removed
                // for every other type.
                FieldMappingGrid.TableDescriptor.VisibleColumns.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
            }
            else
            {
                FieldMappingGrid.TableDescriptor.VisibleColumns.Remove(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
            }
        }

        /// <summary>
        /// Populates the Transform Area with a composed message from the errors held in the 
        /// <see cref="JobDefinition.JobDefinition"/> instance
        /// </summary>
        /// <param name="ex">The originating exception</param>
        private void HandleTransformError(Exception ex)
        {
            // Errors collected on the job definition take priority over the exception's message.
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }
            // The job's error list is cleared in both cases, so the same errors are not reported
            // again on a later failure.
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            // Both error helpers report through the ErrorReport control.
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(String message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        #region ITransformUISetup Members

        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            // Must be called before Page_Load, which reads _transformDef straight away.
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            // Returns the same instance that was passed in and edited in place.
            return _transformDef;
        }


        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            // Needed by DisplayResults and HandleTransformError.
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// Nothing is taken from the previous transform.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }
        #endregion
    }
}

/*
 * Setup screen for a transform that reads HTTP requests. The host passes in the transform and job
 * definitions through ITransformUISetup. Page_Load then binds the shared child controls, fills the
 * endpoint drop-down asynchronously on the first load, and reloads the field-mapping grid on every
 * request. Refresh preview saves the endpoint choice and asks the read initiator for revisions; it
 * either refreshes the transaction controls or shows destructive-change messages for confirmation.
 * Grid editing keeps edit mode in ViewState and a table snapshot in session. Saving the grid can
 * pause on the same confirmation dialog, and its Confirm handler either completes the save or
 * keeps editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Web.UI;
using System.Web.UI.WebControls;
using MediatR;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Xml;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
    public partial class HttpRequestReader : UserControl, ITransformUISetup
    {

        #region Vars
        /// <summary>
        /// Both the ViewState key and the session key below are built from this prefix.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "HttpRequestReaderTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";

        readonly List<ITemplate> templatesList = new List<ITemplate>();
        
        /// <summary>
        /// Set through ITransformUISetup.Transform; when true, Page_Load skips loading the stored
        /// settings into the controls.
        /// </summary>
        private bool _isNewTransform;
        private JobDefinition.JobDefinition _jobDef;
        private IReadInitiator _readInitiator;
        /// <summary>
        /// Every handler dereferences this, so the host must call ITransformUISetup.Transform
        /// before Page_Load runs.
        /// </summary>
        private TransformDefinition _transformDef;
        #endregion

        #region Properties
        public IMediator Mediator { get; set; }

        /// <summary>
        /// Kept in ViewState so it survives postbacks; a missing entry reads as false.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object temp = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return temp != null && (bool)temp;
            }
            set { ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value; }
        }
        /// <summary>
        /// Stored in session through HttpSessionHelper, keyed by the transform definition and the
        /// key above; the getter's "as" cast yields null when nothing of this type is stored.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get { return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState; }
            set { HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value); }
        }
        private bool TransactionControlsPopulated { get { return FieldMappingGrid.DataSource != null; } }

        private void SetControlStatus(Boolean gridEditMode)
        {
            TransformLayoutModel layoutModel = new TransformLayoutModel();
            layoutModel.TabsEnabled = new[] { !gridEditMode, true, !gridEditMode };
            layoutModel.Controls = new List<CtlEnable>() 
                {
                    new CtlEnable() {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                    new CtlEnable() {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                    new CtlEnable() {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode}
                };

            String strLayoutModel = JSONConverter.SerializeObject(layoutModel);

            String strScript =
                String.Format(
                    "if (_tfmLayout) {{ _tfmLayout.enableControls({0}); }};"
                    , strLayoutModel
                    );

            ScriptManager.RegisterStartupScript(this.Page
                , typeof(Page)
                , this.ClientID + Guid.NewGuid().ToString()
                , strScript
                , true);
        }
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        /// <summary>
        /// Created on first use from TableAdapterFactory for the current transform and cached for
        /// the rest of the request. The cast throws if the adapter does not implement
        /// IReadInitiator, and LoadMappingGrid also casts the same object to
        /// ITransformTableAdapter.
        /// </summary>
        public IReadInitiator ReadInitiator
        {
            get
            {
                if (_readInitiator == null)
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                return _readInitiator;
            }
        }
        #endregion

        #region Life Cycle
        protected void Page_Load(object sender, EventArgs e)
        {
            //Bind Controls that are shared between multiple transforms
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                // The endpoint query runs as a registered page async task rather than inline, and
                // only on the first load; on postbacks EndpointDD keeps its items through its own
                // view state.
                Page.RegisterAsyncTask(
                    new PageAsyncTask(GetHttpListenerEndpoints)
                );

                if (!_isNewTransform)
                {   
                    BindSettingsToControls();
                }

                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
            }
            // Runs on postbacks as well, so handlers such as Start Edit can cast
            // FieldMappingGrid.DataSource to a DataTable.
            InitialiseFieldGrid();


            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            // __EVENTTARGET holds the UniqueID of the control that raised the postback; when it is
            // the field-mapping update panel, the grid is loaded again for the top record.
            String sTargetId = Request.Params.Get("__EVENTTARGET");
            String sArgumentId = Request.Params.Get("__EVENTARGUMENT");;
            sTargetId = (sTargetId == null) ? String.Empty : sTargetId;

            if (sTargetId == FieldMappingGridUpdatePanel.UniqueID)
            {
                LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }
        #endregion

        #region Events

        /// <summary>
        /// Pending edits are copied into the definition and committed, and then a new transaction
        /// is opened straight away for further edits. Failures go to HandleTransformError, which
        /// prefers the job's collected errors over the exception message.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                DescriptionControl.Save();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            CommitPendingChanges();
            try
            {
                // RunSync blocks until the async SaveOptions finishes. SaveOptions reports its own
                // errors to ErrorReport, so a failed endpoint association does not stop the
                // refresh.
                Utils.AsyncUtils.AsyncHelpers.RunSync(SaveOptions);
                RevisionList revisionList = ReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType.eInputReaderHeirarchyFlat);
                // When nothing changed, only the transaction controls and the preview are
                // refreshed, and descendant transforms are not signalled.
                if (revisionList.Count == 0)
                {
                    UpdateTransactionControls();
                    return;
                }

                // Here a revision counts as destructive when it carries a message. The messages
                // are shown for confirmation with the whole list as Tag, and
                // DestructiveChangesSaveCallBack_Confirm propagates the list only if the user
                // confirms. Descendant transforms are signalled before that answer arrives.
                List<string> destructiveRevisionsMessages = revisionList.Where(revision => !String.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();
                TriggerChildTransformUIRefresh(revisionList); //Table transform might cascade down to the other transforms
                if (destructiveRevisionsMessages.Count > 0)
                {
                    DestructiveChangesSaveCallBack.SetMessages(destructiveRevisionsMessages);
                    DestructiveChangesSaveCallBack.Tag = revisionList;
                    DestructiveChangesSaveCallBack.ShowSave();
                }
                else
                {
                    UpdateTransactionControls();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }

        }

        /// <summary>
        /// Does nothing when the selection equals the endpoint id already stored. Otherwise it
        /// stores the id in the transform options and sends AssociateJobCommand to link that
        /// endpoint to this job. Choosing the blank first entry also takes this path, with an empty
        /// id.
        /// </summary>
        private async Task SaveOptions()
        {
            try
            {
                if (EndpointDD.SelectedValue == HttpEndPointId)
                {
                    return;
                }

                _transformDef.Options.SetProperty("httplistener", EndpointDD.SelectedValue, false);
                await
                    Mediator.Send(
                        new Data.Repository.HttpListenerEndpoints.AssociateJobCommand(
                            EndpointDD.SelectedValue, _transformDef.JobDefinition.JobId));
            }
            catch (Exception e)
            {
                ErrorReport.AddError(e.Message);
            }
        }

        /// <summary>
        /// Cells of the Type column render as a combo box listing the IntManFieldTypeEnum
        /// descriptions.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            if ((e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell) ||
                e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell)
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    e.Style.DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }
        /// <summary>
        /// Dispatches on the button's tooltip. The generic SaveButton type is tested after "Save
        /// Changes", so a save button with that tooltip takes the grid-save path. Handled is set to
        /// true first, and only the SaveButton branch clears it so that the grid performs its own
        /// save. Start Edit stores a copy of the current table in session so Cancel Changes can
        /// restore it. After Save Changes, edit mode stays on when SaveGridToTransform returns
        /// false because confirmation is pending.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(Object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                e.Handled = true;
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                    FieldMappingGridState state = new FieldMappingGridState();
                    state.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();
                    FieldMappingGridState = state;
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    SaveChanges();
                    FieldMappingGridState state = FieldMappingGridState;
                    state.NewTable = (DataTable)FieldMappingGrid.DataSource;
                    FieldMappingGridEditMode = !SaveGridToTransform(state);
                }
                else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.SaveButton)
                {
                    SaveChanges();
                    e.Handled = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    FieldMappingGridState state = FieldMappingGridState;
                    FieldMappingGrid.DataSource = state.OldTable;
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;

                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Row updates coming from the grid's data source control are cancelled. Grid edits reach
        /// the transform only through SaveChanges and SaveGridToTransform.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// Tag is either a FieldMappingGridState set by SaveGridToTransform or a RevisionList set
        /// by RefreshPreview_Click. For grid state, Save propagates the revisions for the record
        /// whose hash equals the table's TableName and then leaves edit mode, while Cancel stays in
        /// edit mode. For a RevisionList, only Save does anything; Cancel leaves the revisions
        /// unpropagated. Both update panels are redrawn in every case.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                if (e.Tag is FieldMappingGridState)
                {
                    FieldMappingGridState state = (FieldMappingGridState)e.Tag;

                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, 
                            _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = false;
                        FieldMappingGridState = null;
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = true;
                    }
                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    RevisionList revisionList = (RevisionList)e.Tag;
                    RevisionPropagator revisionPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                    revisionPropagator.PropagateRevision(revisionList, true);
                    UpdateTransactionControls();
                    TriggerChildTransformUIRefresh(revisionList);
                }
                FieldMappingGridUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }
        #endregion

        #region Display Update
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            
            // The preview shares this screen's ErrorReport and is refreshed for this transform's
            // hash.
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }
        /// <summary>
        /// The order matters: the transaction id is shown, the grid source is rebuilt and bound,
        /// and then the preview is refreshed.
        /// </summary>
        private void UpdateTransactionControls()
        {
            TransactionIdTextBox.Text = _transformDef.TopRecordDefinition.RecordId;
            LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
            FieldMappingGrid.DataBind();
            DisplayResults();
        }

        /// <summary>
        /// The table is generated from the record with this hash; the cast requires the read
        /// initiator to also be an ITransformTableAdapter.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator,
                                                                                      hashId);
        }

        protected string GetFieldText(GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }

        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }

        /// <summary>
        /// Turns the cell's description text back into the IntManFieldTypeEnum member and returns
        /// its integer value.
        /// </summary>
        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        #endregion

        #region HttpListenerEndPts

        /// <summary>
        /// The result starts with a blank entry, so index 0 means that no endpoint is chosen. The
        /// list holds endpoints that have no JobId, plus the stored endpoint if the repository
        /// still has it. For example, with A unassigned, B assigned to this job and stored, and C
        /// assigned elsewhere, the list is blank, A, B.
        /// </summary>
        protected async Task GetHttpListenerEndpoints()
        {
            var result = new Dictionary<string, string>() { { string.Empty, string.Empty } };
            var endpoints =
                await Mediator.Send(new Data.Repository.HttpListenerEndpoints.GetAllRequest());

            bool associatedEndpointIsPresent =
                    await
                        Mediator.Send(new Data.Repository.HttpListenerEndpoints.GetByIdRequest(HttpEndPointId)) != null;

            string currentAssociatedEndpoint =
                associatedEndpointIsPresent
                    ? HttpEndPointId
                    : string.Empty;

            Pelrobex.Utils.DictionaryExtensions.AddRange(result,
                endpoints.Where(
                    endpoint =>
                        string.IsNullOrEmpty(endpoint.JobId) ||
                        endpoint.HttpListenerEndpointId == currentAssociatedEndpoint)
                    .ToDictionary(endpoint => endpoint.HttpListenerEndpointId, endpoint => endpoint.Description),
                Pelrobex.Utils.DictionaryExtensions.DuplicateItemHandling.Stop);

            EndpointDD.DataSource = result;
            EndpointDD.SelectedIndex = await GetHttpEndpointIndex(result);
            EndpointDD.DataBind();
        }

        /// <summary>
        /// Returns the stored id's position among the keys, and 0 when no id is stored. For
        /// example, with keys "", "A" and "B" and stored "B", the result is 2. When the id is not
        /// found, the repository is checked and an error is reported if the endpoint is gone; 0 is
        /// returned either way.
        /// </summary>
        protected async Task<int> GetHttpEndpointIndex(Dictionary<string, string> httpListenerEndpoints)
        {
            string endpointId = HttpEndPointId;

            if (string.IsNullOrEmpty(endpointId))
            {
                return 0;
            }

            int index = 0;
            foreach (var endpointIdKey in httpListenerEndpoints.Keys)
            {
                if (endpointIdKey == endpointId)
                {
                    return index;
                }

                index++;
            }

            await AssertHttpEndpoint(endpointId);
            return 0;
        }

        /// <summary>
        /// Read from the transform options on every access, using the same "httplistener" key that
        /// SaveOptions writes.
        /// </summary>
        private string HttpEndPointId
        {
            get
            {
                return _transformDef.Options.GetProperty("httplistener");
            }
        }

        private async Task AssertHttpEndpoint(string endpointId)
        {
            if (
                await
                    Mediator.Send(new Data.Repository.HttpListenerEndpoints.GetByIdRequest(endpointId)) ==
                null)
            {
                ErrorReport.AddError(
                    string.Format(
                        Resources.Exceptions
                            .HTTP_IO_CTL_WS_BEHAVE_BIND,
                        "No matching HttpListenerEndpoint for [" +
                        endpointId + "]"));
            }
        }

        #endregion

        #region Data Functions

        private void CancelChanges()
        {
            FieldMappingGridEditMode = false;
        }

        /// <summary>
        /// Only runs in edit mode. For each grid row that has a record, it copies the chosen type
        /// from the drop-down and the import flag from the check box into the record between
        /// BeginEdit and EndEdit. Each control is found as the first child of its kind under the
        /// cell's first control.
        /// </summary>
        private void SaveChanges()
        {
            if (!FieldMappingGridEditMode)
                return;

            foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
            {
                if (row is GridRow)
                {
                    GridRow gridRow = row as GridRow;
                    if (gridRow.Record != null)
                    {
                        Syncfusion.Grouping.Record record = gridRow.Record;
                        record.BeginEdit();
                        // The first cell of every row is skipped.
                        Boolean first = false;
                        foreach (GridCell cell in gridRow.Cells)
                        {
                            if (!first)
                            {
                                first = true;
                                continue;
                            }
                            if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
                            {
                                DropDownList dropDownList = null;
                                foreach (Control ctlMember in cell.Controls[0].Controls)
                                {
                                    if (ctlMember is DropDownList)
                                    {
                                        dropDownList = ctlMember as DropDownList;
                                        break;
                                    }
                                }
                                record.SetValue(cell.ColumnDescriptor.MappingName, dropDownList.SelectedItem.Value);
                            }
                            else if (cell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                            {
                                CheckBox checkBox = null;
                                foreach (Control ctlMember in cell.Controls[0].Controls)
                                {
                                    if (ctlMember is CheckBox)
                                    {
                                        checkBox = ctlMember as CheckBox;
                                        break;
                                    }
                                }
                                record.SetValue(cell.ColumnDescriptor.MappingName, checkBox.Checked);
                            }
                        }
                        record.EndEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveTransactionId();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            if (_transformDef.TopRecordDefinition != null) LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// Returns true when the save is complete, or when there is no new table. It returns false
        /// when destructive revisions that carry messages are waiting for confirmation; in that
        /// case, the child refresh and the propagation happen in
        /// DestructiveChangesSaveCallBack_Confirm. Destructive revisions without messages continue
        /// as if they were non-destructive.
        /// </summary>
        private Boolean SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
                RevisionList revisionList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef,
                                                                                                        adapter, state.NewTable, false);
                if (revisionList.HasDestructiveRevisions)
                {
                    List<string> destructiveRevisionsMessages = revisionList.Where(revision => !String.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();
                    state.RevisionList = revisionList;
                    if (destructiveRevisionsMessages.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(destructiveRevisionsMessages);
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave();
                        return false;
                    }
                }
                TriggerChildTransformUIRefresh(revisionList);
            }
            return true;
        }

        private void TriggerChildTransformUIRefresh(RevisionList revisionList)
        {
            // Descendant transforms are signalled only when at least one revision exists.
            if (revisionList.Count > 0)
            {
                TranformModelSignaler.SignalChange(
                    _transformDef.DescendentTransformHashes().ToArray()
                    );
            }
        }

        private void SaveTransactionId()
        {
            _transformDef.TopRecordDefinition.RecordId = TransactionIdTextBox.Text;
        }

        private void BindSettingsToControls()
        {
            try
            {
                // A transform without records leaves the controls empty.
                if (_transformDef.TransformRecordCount() > 0)
                {

                    TransactionIdTextBox.Text = _transformDef.TopRecordDefinition.RecordId;
                    LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading is reported as an invalid definition, with the
                // exception text after a line break.
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }

        private void HandleTransformError(Exception ex)
        {
            // The job's collected errors are reported in preference to the exception message, and
            // they are cleared afterwards so they do not appear again in the next report.
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(String message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        #region ITransformUISetup Members

        /// <summary>
        /// Together with JobDefinition, this must be called by the host before Page_Load runs.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// The previous transform is not used by this screen.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {

        }
        #endregion

    }
}

/*
 * Backs a web user control that sets up a Sage CRM reader transform. The host passes in the
 * transform and job definitions through ITransformUISetup before the page loads, and the adapter
 * and factory properties are set from outside. On first load the control either fills the system
 * list for a new transform or binds the saved options, and on every request it rebuilds the
 * field-mapping grid for the record last chosen. Picking a system or import type runs Refresh,
 * which loads the metadata presenter, writes the reader options and the SData schema URL, and asks
 * the read initiator for a difference list; the result leads to a preview, a confirmation dialog
 * listing the change messages, or a rebuilt record list and grid. Grid edits follow a start, save
 * and cancel cycle: the table as it was before editing is held in the session and the edit flag in
 * view state, and destructive revisions go through the same confirmation control as Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Connectors;
using Pelrobex.Globalisation;
using Pelrobex.IManUICommon;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Controls.Wizard;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.IManWebUI.Resources.Admin;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.CustomReaderHelpers;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Resources.Exceptions;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using TableTransformAdapter = Pelrobex.JobDefinition.TableTransformAdapter;

namespace Pelrobex.IManWebUI
{
    public partial class SageCRMReader : UserControl, ITransformUISetup
    {
        #region Class Variables
        /// <summary>
        /// Shared prefix for the state keys. The edit-mode and dropdown keys are used with
        /// ViewState, while the grid-state key is used as a session key by the
        /// FieldMappingGridState property.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "CustomReader";
        private const string VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_FIELD_HEIR_DDVAL = SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";

        /// <summary>
        /// Set by ITransformUISetup.Transform; on the first load it decides whether saved settings
        /// are bound or only the system list is filled.
        /// </summary>
        private bool _isNewTransform;
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Replaced by each LoadConnector call; GetImportTypes and Refresh read the system's
        /// supported imports through it and check the chosen import type against it.
        /// </summary>
        private MetaDataPresenter _metaDataPresenter;
        /// <summary>
        /// A per-request field, so Refresh, UpdateTransactionControls and BindSettingsToControls
        /// each create it from TableAdapterFactory when it is still null in that request.
        /// </summary>
        private IReadInitiator _readInitiator;
        private eSystemTypeEnum _sysType;
        private TransformDefinition _transformDef;

        // Injected, as on the other transform editors.
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }
        public Pelrobex.Connectors.SystemConnectorFactory SystemConnectorFactory { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Held in view state so the flag survives postbacks; a missing value reads as false, so
        /// the grid starts outside edit mode.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object vsVal = ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE];
                return vsVal != null && (bool) vsVal;
            }
            set { ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE] = value; }
        }
        /// <summary>
        /// Holds the grid table copied at Start Edit, so Cancel can restore it and Save can pass
        /// both tables on. The getter uses "as", so a missing entry or one of another type reads as
        /// null.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get
            {
                return HttpSessionHelper.GetSessionVariable(VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE)
                    as FieldMappingGridState;
            }
            set { HttpSessionHelper.SetSessionVariable(VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value); }
        }
        private bool TransactionControlsPopulated
        {
            get { return FieldMappingGrid.DataSource != null; }
        }
        /// <summary>
        /// Hash code of the record whose fields the grid shows; an empty string means no record is
        /// chosen and InitialiseFieldGrid loads nothing.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object vsVal = ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL];
                return vsVal != null ? (string) vsVal : string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL] = value; }
        }
        #endregion

        #region Event Handlers
        #region Page
        /// <summary>
        /// Expects Transform and JobDefinition to have been called already, because _transformDef
        /// is used at once and its AuditDefinition is read from it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            WorkflowSetup.TransformDefinition = _transformDef;
            WorkflowSetup.ErrorReport = ErrorReport;

            // Hides the fourth tab item on every request, postbacks included.
            TransformSetupTabStrip.Items[3].Visible = false;
            if (!IsPostBack)
            {
                if(!_isNewTransform)
                {
                    // For an existing transform, BindSettingsToControls fills both the system list
                    // and the import-type list itself.
                    BindSettingsToControls();
                }
                else
                {
                    // For a new transform, only the systems are listed; import types follow once a
                    // system is picked and Refresh runs.
                    ERPSystemDD.DataSource = GetERPSystems();
                    ERPSystemDD.DataBind();
                }
                TransformPriorityControl.DataBind();
                AuditControl.DataBind();
                DescriptionControl.DataBind();
            }

            // Runs after the first-load binding. On a first load it therefore reuses the record
            // hash that BindSettingsToControls has just stored and regenerates that record's table
            // a second time.
            InitialiseFieldGrid();
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
            // Writes _jobDef back to the session at the end of each request, so the next request
            // sees the changes made to the transform in this one.
            SaveSessionVars();
        }

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The screen values (ID, audit, priority) go into the transform first, so they are
                // part of what CommitChanges commits.
                CommitPendingChanges();
                _transformDef.CommitChanges();
                // A new transaction is begun straight after the commit, so later edits again run
                // inside one.
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                // Errors collected on the job definition are preferred over the exception's own
                // message.
                HandleTransformError(ex);
            }
        }

        protected void RefreshPreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                // Passing false for both flags keeps the saved import type; Refresh falls back to
                // the first listed type only when none is saved.
                Refresh(false, false);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }
        #endregion

        #region Source Page
        /// <summary>
        /// updatingViewDropDown is true only when the user has confirmed a new import type. In that
        /// case the type is taken from ImportTypeDD and all existing records are deleted before the
        /// difference list is built. Otherwise the import list is rebound from the presenter and
        /// the saved type is reselected. Any exception, including the rethrow below, ends in this
        /// method's own catch and shows only its message.
        /// </summary>
        private void Refresh(bool updatingSystemDropDown, bool updatingViewDropDown)
        {
            try
            {
                string curSelection = ERPSystemDD.SelectedValue;
                string orgIdentifier = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
                updatingSystemDropDown = updatingSystemDropDown || curSelection != orgIdentifier;
                // With no system selected, nothing is loaded and no panel is updated.
                if(curSelection != string.Empty)
                {
                    // The connector is loaded before GetImportTypes so the list comes from the
                    // newly selected system, not from a presenter loaded earlier.
                    LoadConnector(curSelection);
                    string IdToUse = string.Empty;
                    List<SystemImport> li = GetImportTypes();
                    if(updatingViewDropDown)
                    {
                        IdToUse = ImportTypeDD.SelectedValue;
                    }
                    else
                    {
                        // For example, with no saved type and three supported imports, the first
                        // import's Id is used and selected in the dropdown.
                        IdToUse = _transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
                        if(li.Count > 0 && string.IsNullOrEmpty(IdToUse))
                        {
                            IdToUse = li[0].Id;
                        }
                        ImportTypeDD.DataSource = li;
                        ImportTypeDD.DataBind();
                        ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, IdToUse);
                    }
                    // When there is no import type at all (an empty list and none saved), the
                    // reader settings are not written and the record list and grid stay as they
                    // were.
                    if(!string.IsNullOrEmpty(IdToUse))
                    {
                        //Validate MetaData Connector Availability
                        try
                        {
                            // Setting ImportType throws when the selected system cannot serve that
                            // type.
                            _metaDataPresenter.ImportType = IdToUse;
                        }
                        catch (Exception)
                        {
                            // If a system was saved before, the dropdowns are put back to that
                            // system and its import list before the error is rethrown. With no
                            // saved system, the new selection stays.
                            if (!string.IsNullOrEmpty(orgIdentifier))
                            {
                                LoadConnector(orgIdentifier);
                                ControlHelperFunctions.SetDropDownSelectedItem(ERPSystemDD, orgIdentifier);
                                ImportTypeDD.DataSource = GetImportTypes();
                                ImportTypeDD.DataBind();
                                ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, IdToUse);
                                ImportTypeUpdatePanel.Update();
                            }
                            throw;
                        }

                        if (_readInitiator == null)
                        {
                            //Used when instantiating reader as part of a standard Set up
                            _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                        }
                        // The options must be written before IsValidReadController and
                        // GenerateDifferenceList, which work from this transform's settings.
                        SetReaderSettings(curSelection, IdToUse, FilterTextBox.Text);
                        if (_readInitiator.IsValidReadController())
                        {
                            if (updatingViewDropDown)
                            {
                                // Dropping every record definition here means a newly confirmed
                                // import type is compared against an empty transform.
                                _transformDef.DeleteAllRecords();
                            }
                            // The saved hierarchy type option decides how the read initiator
                            // builds the revision list.
                            RevisionList revisionList = _readInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));
                            List<string> msgList = new List<string>();
                            // An empty revision list only refreshes the preview. It returns before
                            // ImportTypeUpdatePanel.Update, and the record list and grid are left
                            // as they were.
                            if(revisionList.Count == 0)
                            {
                                //Reader will not have an update effect.
                                DisplayResults();
                                return;
                            }
                            foreach (RecordRevision record in revisionList)
                            {
                                if(!string.IsNullOrEmpty(record.Message))
                                {
                                    msgList.Add(record.Message);
                                }
                            }
                            // If any revision carries a message, the user must confirm. The list
                            // rides in Tag and is applied by the RevisionPropagator branch of
                            // DestructiveChangesSaveCallBack_Confirm, which then rebuilds the
                            // controls.
                            if(msgList.Count > 0)
                            {
                                DestructiveChangesSaveCallBack.SetMessages(msgList);
                                DestructiveChangesSaveCallBack.Tag = revisionList;
                                DestructiveChangesSaveCallBack.ShowSave(null);
                                return;
                            }
                            else
                            {
                                // With revisions but no messages, the record list, grid and
                                // preview are rebuilt straight from the transform.
                                UpdateTransactionControls();
                            }
                        }
                    }

                    // Reached when the reader is not a valid read controller or after the
                    // transaction controls were rebuilt.
                    ImportTypeUpdatePanel.Update();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }
        #endregion

        #region Field Mapping Grid
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            // Only data cells of the Type column are changed; header and other cell types keep
            // their default style.
            if ((e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell) || (e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell))
            {
                if (e.TableCellIdentity.Column.Name == @"Type")
                {
                    ((GridStyleInfo)e.Style).DataSource = Enum.GetNames(typeof(IntManFieldTypeEnum));
                    // The combo box offers the raw enum member names of IntManFieldTypeEnum.
                    e.Style.CellType = @"ComboBox";
                }
            }
        }
        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The item value is a record hash code, as set by SetTransactionIdentifiers.
            string selValue = TransactionIdentifierDropDown.SelectedItem.Value;
            LoadMappingGrid(selValue);
            ParentIdTextBox.Text = _transformDef.RecordDefByHash(selValue).ParentRecordId;
            // Storing the hash makes InitialiseFieldGrid reload this record's table on the
            // following postbacks.
            HeirarchyFieldDropDownValue = selValue;
        }
        #endregion

        #region ITransformSetup
        protected void ERPSystemDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Refresh(true, false) reports its own errors, so this catch only sees failures
                // from the panel updates.
                Refresh(true, false);
                ImportTypeUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void ImportTypeDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The change is not applied yet: Save runs Refresh(false, true) and Cancel puts the
            // previous selection back.
            ImportTypeSaveCallBack.ShowSave(ImportTypeDD);
        }

        protected void ImportTypeSaveCallBack_Cancel(object sender, SaveCallBackEventArgs e)
        {
            ImportTypeSaveCallBack.RevertChangeCallback(ImportTypeDD, e);
        }

        protected void ImportTypeSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            Refresh(false, true);
        }
        #endregion

        /// <summary>
        /// Buttons are told apart by tooltip text, so changing a tooltip in the markup disconnects
        /// its branch. Every button except a label is marked handled, which stops the grid's own
        /// processing.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            e.Handled = true;
            if (e.ButtonBarItem.Tooltip == @"Start Edit")
            {
                FieldMappingGridEditMode = true;
                FieldMappingGridState newState = new FieldMappingGridState();
                // DataTable.Copy copies both schema and rows, so later edits to the live grid
                // table leave this snapshot unchanged.
                newState.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();
                FieldMappingGridState = newState;
            }
            else if (e.ButtonBarItem.Tooltip == @"Save Changes")
            {
                // Values from the cell controls are first pushed into the grid records so the live
                // table holds them.
                SaveChanges();
                FieldMappingGridState oldState = FieldMappingGridState;
                oldState.NewTable = (DataTable) FieldMappingGrid.DataSource;
                // Edit mode stays on when SaveGridToTransform returns false, meaning a
                // confirmation dialog is waiting.
                FieldMappingGridEditMode = !SaveGridToTransform(oldState);
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Label)
            {
                SaveChanges();
                // After the values are saved, a label item is left unhandled so the grid's default
                // handling still runs.
                e.Handled = false;
            }
            else if (e.ButtonBarItem.Tooltip == @"Cancel Changes")
            {
                FieldMappingGridState oldState = FieldMappingGridState;
                // The session snapshot becomes the grid's source again and the session state is
                // cleared.
                FieldMappingGrid.DataSource = oldState.OldTable;
                FieldMappingGridState = null;
                FieldMappingGridEditMode = false;
            }
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid's own row update is cancelled; rows reach the transform only through
            // SaveGridToTransform.
            e.Cancel = true;
            e.Handled = true;
        }
        /// <summary>
        /// The Tag type shows which flow raised the dialog. A FieldMappingGridState comes from
        /// SaveGridToTransform and a RevisionList comes from Refresh.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                if (e.Tag is FieldMappingGridState)
                {
                    FieldMappingGridState state = e.Tag as FieldMappingGridState;
                    switch (e.CallBackType)
                    {
                        case SaveCallBackEventTypeEnum.CallBackSave:
                            // The record definition is found by the table's name, so this relies
                            // on the generated table being named after the record's hash code.
                            TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, TableAdapterFactory.Get(_transformDef), state.NewTable,
                                                                             _transformDef.RecordDefByHash(
                                                                                 state.NewTable.TableName), null, state.RevisionList);
                            FieldMappingGrid.ReCreateChildControls = true;
                            FieldMappingGridEditMode = false;
                            FieldMappingGridState = null;
                            break;
                        case SaveCallBackEventTypeEnum.CallBackCancel:
                            FieldMappingGrid.ReCreateChildControls = true;
                            // On cancel, edit mode stays on so the user can keep changing the
                            // grid; the session state is kept.
                            FieldMappingGridEditMode = true;
                            break;
                    }
                }
                else
                {
                    // In the Refresh flow only Save acts. A cancel leaves the transform untouched
                    // and the controls as they were.
                    switch (e.CallBackType)
                    {
                        case SaveCallBackEventTypeEnum.CallBackSave:
                            RevisionPropagator propagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                            propagator.PropagateRevision((RevisionList) e.Tag, true);
                            UpdateTransactionControls();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void WorkflowSetup_WorkflowEditModeChange(object sender, WorkflowEditModeChangeEventArgs e)
        {
            // The grid's edit flag follows the workflow editor, turning on while it edits and off
            // otherwise.
            FieldMappingGridEditMode = e.WorkflowEditModeChange == WorkflowEditModeChangeEnum.Editing;
        }
        #endregion

        #region Helper Methods
        private void DisplayResults()
        {
            // These validator calls run before the preview refresh; their outcome is not read
            // here.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.TransformDefinition = _transformDef;
            PreviewGridControl.Refresh(_transformDef.TransformId);
        }
        #region Souce Handlers

        /// <summary>
        /// Cleared first so that repeated calls do not add duplicate items. Each record is listed
        /// with its RecordId as text and its hash code as value, in the transform's enumeration
        /// order.
        /// </summary>
        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();
            foreach (TransformRecordDefinition recordDef in _transformDef)
            {
                TransactionIdentifierDropDown.Items.Add(new ListItem(recordDef.RecordId, recordDef.HashCode));
            }
        }
        private void SetSystemTypeFromTransformType()
        {
            // Fixed to Sage CRM whatever the transform holds; SystemTypeName reads this value.
            _sysType = eSystemTypeEnum.eSageCRM;
        }
        private void LoadConnector(string systemId)
        {
            ConnectorEssence connEssence = new ConnectorEssence();
            connEssence.SystemConnectorType = eSystemTypeEnum.eSageCRM;
            // The assembly name is the literal "Pelrobex.SageCRM" and the connector type is fixed
            // to SageCRMConnectorType, so this control can only ever load the Sage CRM metadata
            // presenter, whatever system id is passed in.
            connEssence.Assembly = "Pelrobex.SageCRM";
            // The presenter is keyed by job ID, transform hash and the passed system ID, and
            // replaces any presenter loaded before.
            _metaDataPresenter = MetaPresenterFactory.LoadMetaDataPresenter(_transformDef.JobDefinition.JobId,
                _transformDef.HashCode, systemId, connEssence);
        }
        /// <summary>
        /// Assumes the transform has at least one record, because it reads index 0 and the first
        /// dropdown item. It selects that first record for the parent ID, the stored hash and the
        /// grid, then refreshes the preview.
        /// </summary>
        private void UpdateTransactionControls()
        {
            if (_readInitiator == null)
            {
                //Used when instantiating reader as part of a standard Set up
                _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
            }
            SetTransactionIdentifiers();
            ParentIdTextBox.Text = _transformDef[0].ParentRecordId;
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), _transformDef[0].HashCode);

            DisplayResults();
        }
        private void LoadMappingGrid(string hashId)
        {
            // A fresh table is generated from the transform each time, so grid edits not yet saved
            // to the transform are replaced.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
        }

        private void SetIOControllerSettings(string connectString)
        {
        }

        private void SetReaderSettings(string systemId, string importType, string queryFilter)
        {
            _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importType, false);
            _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId, false);
            _transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_QUERY_FILTER, queryFilter, false);
            // The translated filter is reset to empty whenever the query filter is written.
            _transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_TRANSLATED_FILTER, string.Empty, false);
            string connectionString =
                SystemConnectorFactory.GetSystemConnector(systemId).ConnectionString; // the repository hands it decrypted
            // A connection string that is not an absolute URI throws here, and Refresh reports the
            // message.
            Uri theUri = new Uri(connectionString);
            string sdataUri = string.Format(@"http://{0}/sdata/{1}j/sagecrm/-/$schema", theUri.Host,
                                                     theUri.AbsolutePath.Substring(1));
            _transformDef.IOController.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL, sdataUri);
        }
        #endregion

        #region Gets
        protected Dictionary<string, string> GetERPSystems()
        {
            // Lists only connectors of the Sage CRM system type.
            return SystemConnectorFactory.GetSystemConnectors(eSystemTypeEnum.eSageCRM);
        }
        protected string SystemTypeName()
        {
            return ResourceEnumConverter.ConvertToString(_sysType);
        }
        protected List<SystemImport> GetImportTypes()
        {
            // The presenter is loaded only when missing, so a presenter that is already loaded is
            // not swapped for the current selection; Refresh calls LoadConnector itself for that
            // reason.
            if(_metaDataPresenter == null)
            {
                LoadConnector(ERPSystemDD.SelectedValue);
            }
            return _metaDataPresenter.SupportedImports();
        }
        #endregion

        #region Datagrid Gets
        protected string GetFieldText(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }
        protected bool GetBoolFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // Convert.ToBoolean returns false for a null cell value.
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }
        protected int GetTypeDropDownValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // The cell holds the enum's description text, which is mapped back to the enum and
            // returned as its integer value.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),
                                                                                  gridCell.StyleInfo.CellValue.
                                                                                      ToString()));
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

        private void SaveChanges()
        {
            // Outside edit mode the grid records are left as they are.
            if (FieldMappingGridEditMode)
            {
                foreach (TableRow topRow in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (topRow is GridRow)
                    {
                        GridRow row = topRow as GridRow;
                        if (row.Record != null)
                        {
                            Record gRecord = row.Record;
                            gRecord.BeginEdit();
                            // Despite its name, the flag is false only for a row's first cell,
                            // which is skipped; every later cell is checked.
                            bool firstRun = false;
                            foreach (GridCell cell in row.Cells)
                            {
                                if (!firstRun)
                                {
                                    firstRun = true;
                                    continue;
                                }
                                if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
                                {
                                    DropDownList dropDown = null;
                                    // The value is read from the first DropDownList nested in the
                                    // cell's first child control.
                                    foreach (Control ctrl in cell.Controls[0].Controls)
                                    {
                                        if (ctrl is DropDownList)
                                        {
                                            dropDown = ctrl as DropDownList;
                                            break;
                                        }
                                    }
                                    // Other columns are not copied back; only the type and
                                    // import-flag cells are read from their controls.
                                    gRecord.SetValue(cell.ColumnDescriptor.MappingName, dropDown.SelectedItem.Value);
                                }
                                else if (cell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                                {
                                    CheckBox cb = null;
                                    foreach (Control ctrl in cell.Controls[0].Controls)
                                    {
                                        if (ctrl is CheckBox)
                                        {
                                            cb = ctrl as CheckBox;
                                            break;
                                        }
                                    }
                                    gRecord.SetValue(cell.ColumnDescriptor.MappingName, cb.Checked);
                                }
                            }
                            // BeginEdit and EndEdit bracket the row so its changed values are
                            // applied to the record together.
                            gRecord.EndEdit();
                        }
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
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // The getter turns a missing view-state value into an empty string, so the grid stays
            // unloaded until a record has been chosen.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// Returns whether edit mode may end. It returns false only when destructive revisions
        /// carry messages, and then a confirmation dialog is shown. A null NewTable, or destructive
        /// revisions without messages, returns true.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                RevisionList revList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, TableAdapterFactory.Get(_transformDef),
                                                                                          state.NewTable,
                                                                                          false);
                if (revList.HasDestructiveRevisions)
                {
                    List<string> msgList = new List<string>();
                    foreach (RecordRevision record in revList)
                    {
                        if (!string.IsNullOrEmpty(record.Message))
                        {
                            msgList.Add(record.Message);
                        }
                    }
                    // The revisions are stored on the state so the confirm handler can pass them
                    // to PropagateRevisionsCallBack.
                    state.RevisionList = revList;
                    if (msgList.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(msgList);
                        // The whole state goes into Tag, so the confirm handler gets both the new
                        // table and its revisions.
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                        return false;
                    }
                }
            }
            return true;
        }

        private void SaveSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(this, IManAdmin.SESS_VAR_JOB_DEFINITION, _jobDef);
        }
        #region Binding Code

        /// <summary>
        /// The filter, the all-fields flag and the system list are bound first. Without a saved
        /// system the method returns early, leaving the import list, record list and grid unbound.
        /// Failures in the connector part are collected rather than thrown, so the rest of the
        /// binding still runs.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                ArrayList errs = new ArrayList();
                if (_readInitiator == null)
                {
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                }
                FilterTextBox.Text =
                    _transformDef.Options.GetProperty(GlobalResources.SAGE_CRM_QUERY_FILTER);
                // Convert.ToBoolean reads a null option as false but throws on other text, which
                // lands in the outer catch as an invalid-definition message.
                AllFieldsCheckBox.Checked =
                    Convert.ToBoolean(
                        _transformDef.Options.GetProperty(
                            GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS));
                ERPSystemDD.DataSource = GetERPSystems();
                ERPSystemDD.DataBind();
                string orgIdentifier =
                _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
                if(string.IsNullOrEmpty(orgIdentifier))
                {
                    return;
                }
                try
                {
                    LoadConnector(orgIdentifier);
                    ControlHelperFunctions.SetDropDownSelectedItem(ERPSystemDD, orgIdentifier);
                
                    if (errs.Count == 0 && !string.IsNullOrEmpty(orgIdentifier))
                    {
                        ImportTypeDD.DataSource = GetImportTypes();
                        ImportTypeDD.DataBind();
                    }
                    try
                    {
                        // A failure here is only recorded, so the import dropdown is still set to
                        // whatever the presenter then reports.
                        _metaDataPresenter.ImportType =
                        _transformDef.Options.GetProperty<string>(
                            GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
                    }
                    catch (Exception exc)
                    {
                        errs.Add(exc.Message);
                    }
                    ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD,
                                                                   _metaDataPresenter.ImportType);
                }
                catch (Exception exc)
                {
                    // The inner catch stores the message string, this one the exception itself, so
                    // the list holds both kinds.
                    errs.Add(exc);
                }
                // When records exist, the first one drives the parent ID, the grid and the stored
                // hash.
                if(_transformDef.TransformRecordCount() > 0)
                {
                    TransformRecordDefinition recordDef = _transformDef.RecordDefByIndex(0);
                    ParentIdTextBox.Text = recordDef.ParentRecordId;
                    LoadMappingGrid(recordDef.HashCode);
                    SetTransactionIdentifiers();
                    HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                    // The import type can no longer be changed once this transform has child
                    // transforms.
                    ImportTypeDD.Enabled = _transformDef.ChildrenTransforms.Count == 0;
                }
                if(errs.Count > 0)
                {
                    // A leading exception carries the bind message as a heading for the collected
                    // errors.
                    errs.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(errs);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }
        #endregion

        #region Error Handling
        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }
            // The job's errors are cleared after being shown so they are not reported again on the
            // next request.
            _jobDef.Errors.Clear();
        }
        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
            ErrorReport.Display = true;
        }
        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
            ErrorReport.Display = true;
        }
        #endregion
        #endregion
        #region ITransformUISetup

        /// <summary>
        /// Called by the host before Page_Load, which uses _transformDef at once.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            _isNewTransform = isNew;
            _transformDef = tranDef;
            SetSystemTypeFromTransformType();
        }
        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            // Needed by DisplayResults, HandleTransformError and SaveSessionVars; each
            // dereferences it.
            _jobDef = jobDefinition;
        }
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }
        #endregion
    }
}

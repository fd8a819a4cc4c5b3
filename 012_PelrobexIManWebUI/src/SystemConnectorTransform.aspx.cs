/*
 * Edits a custom system-connector transform in an ASP.NET WebForms user control. The user picks a
 * connector system, an import type and an update operation, chooses for each record of the
 * transform the view it maps to, and then maps fields in a Syncfusion grid. Connector metadata
 * (imports, views, field descriptions) comes from the metadata client, keyed by job id and
 * transform hash and run synchronously through AsyncHelpers.RunSync, and the choices are written
 * back into the transform's options and record definitions. ITransformUISetup.Transform must run
 * before Page_Load. On the first request, Page_Load then calls either Refresh for a new transform
 * or BindSettingsToControl for an existing one. Between postbacks, the selected record hash, the
 * view id and the grid edit mode live in ViewState, and the grid snapshot taken when editing
 * starts lives in session state.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Connectors;
using Pelrobex.Log;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils.AsyncUtils;

#endregion

namespace Pelrobex.IManWebUI
{
    public partial class SystemConnectorTransform : UserControl, ITransformUISetup
    {
        /// <summary>
        /// Connector descriptor built by SetSystemTypeFromTransformType from the transform's
        /// assembly option. Its Assembly is what RefreshConnectorButton_Click invalidates and what
        /// SystemTypeName resolves.
        /// </summary>
        private Pelrobex.Connectors.ConnectorEssence _connectorType;
        /// <summary>
        /// Per-request cache of field dropdown items keyed by view id. FieldsForCurrentViewId fills
        /// it lazily, so every grid row of the same view reuses one metadata lookup.
        /// </summary>
        private Dictionary<string, ListItemCollection> _fieldNames;
        /// <summary>
        /// Set by ITransformUISetup.Transform. It makes first load call Refresh instead of
        /// BindSettingsToControl, and it makes UpdateOperation skip parsing the stored option.
        /// </summary>
        private bool _isNewTransform;
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Parent transform, handed to CustomConnectorTransformSetup when this transform has no
        /// records yet.
        /// </summary>
        private TransformDefinition _parentTranDef;
        private Pelrobex.JobDefinition.TransformDefinition _transformDef;
        private const string SESSION_VAR_PREFIX = "SystemConnectorTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "SystemConnectorTransformFieldMappingGridEditMode";
        /// <summary>
        /// ViewState key for the hash code of the record currently shown in the mapping grid.
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL= "SystemConnectorTransformHeirarchyFieldDropDownValue";
        /// <summary>
        /// ViewState key for the view id last applied to that record, used to restore the view
        /// dropdown when a change fails.
        /// </summary>
        private const string VIEWSTATE_VAR_VIEW_DD_VAL = "SystemConnectorTransformViewIdFieldDropDownValue";
        /// <summary>
        /// Used as the session-variable key for the grid edit snapshot, not as a ViewState key.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "SystemConnectorTransformFieldMapDataState";
        private const string MAP_GRID_FLD_DESC_FLD = "maptofielddesc";
        private const string MAP_GRID_FLD_DESC_FLD_SFX_NAME = " Field";

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected UpdatePanel SystemUpdatePanel;
        protected DropDownList ERPSystemDD;
        protected Button RefreshConnectorButton;
        protected UpdatePanel ImportTypeUpdatePanel;
        protected DropDownList ImportTypeDD;
        protected DropDownList UpdateOpDropDown;
        protected SaveCallBackControl ImportTypeSaveCallBack;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button RefreshPreviewButton;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel TransactionUpdatePanel;
        protected Panel TransactionControlsPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected DropDownList ViewIdDD;
        protected Panel MappingVisualisation;
        protected SaveCallBackControl ViewIdSaveCallBack;
        protected GridGroupingControl FieldMappingGrid;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button FldMapRefreshBtn;
        protected Button FldMapSaveBtn;
        protected Button FldMapCloseBtn;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected AuditControl AuditControl;
        protected UpdatePanel AuditUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        private bool FieldMappingGridEditMode
        {
            get
            {
                // An absent key reads as false, so a fresh page starts outside edit mode.
                var editMode = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return editMode != null && (bool)editMode;
            }
            set
            {
                // Removing the key instead of storing false reads back the same and keeps the
                // value out of ViewState.
                if (!value)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
                // Every assignment, true or false, also queues the client script that locks or
                // unlocks the tabs and buttons.
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Every connector metadata call in this control goes through this client.
        /// </summary>
        public IMetaDataClient MetaDataClient { get; set; }
        public SystemConnectorFactory SystemConnectorFactory { get; set; }
        public ConfigurationServices ConfigurationServices { get; set; }
        /// <summary>
        /// Supplies the table adapter used to build the grid table and to work out and apply
        /// revisions.
        /// </summary>
        public TableAdapterFactory TableAdapterFactory { get; set; }


        public SystemConnectorTransform()
        {
        }

        private FieldMappingGridState FieldMappingGridState
        {
            get
            {
                // Kept in session, scoped to the transform definition, so the copy of the table
                // taken at Start Edit survives the postbacks until Save or Cancel. The as-cast
                // gives null when nothing is stored.
                return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
            }
            set
            {
                HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
            }
        }

        /// <summary>
        /// Hash code of the record shown in the grid, or empty when none has been chosen yet.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                var heirarchyField = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return heirarchyField!=null?(string) heirarchyField :string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value; }
        }

        /// <summary>
        /// View id last applied to the shown record; empty when that record is unmapped.
        /// </summary>
        private string ViewFieldDropDownValue
        {
            get
            {
                var viewField = ViewState[VIEWSTATE_VAR_VIEW_DD_VAL];
                return viewField != null ? (string)viewField : string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_VIEW_DD_VAL] = value; }
        }

        #region Page Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request and dereferences _transformDef, so ITransformUISetup.Transform
            // must have been called first, or the next line throws a NullReferenceException.
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;
            
            if (!IsPostBack)
            {
                try
                {
                    // Binds the markup expressions, such as GetMappingVisualisation and the grid
                    // helpers. A failure is reported, but loading continues.
                    DataBind();
                }
                catch (Exception ex)
                {
                    HandleSingleError(ex);
                }

                
                ERPSystemDD.DataSource = GetERPSystems();
                ERPSystemDD.DataBind();

                // A new transform has no saved system, so Refresh(true, false) uses whatever
                // ERPSystemDD now shows and writes it into the options. An existing transform
                // restores its saved settings instead.
                if (_isNewTransform)
                {
                    Refresh(true, false);
                }
                else
                {
                    BindSettingsToControl();
                }
                
                TranformModelSignaler.DataBind();
            }

            // Reloads the grid on every request, before control events fire, for the record kept
            // in ViewState, because the grid's data source is not kept between requests.
            InitialiseFieldGrid();
            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            var anyFieldEventTrigger = Request.Params.Get("__EVENTTARGET");
            var postbackArg = Request.Params.Get("__EVENTARGUMENT");

            // A null target, as on a plain form submit, becomes empty, so the comparison below
            // does not match.
            anyFieldEventTrigger = anyFieldEventTrigger == null ? String.Empty : anyFieldEventTrigger;

            //At this point mappingDs may be null, if so refresh the view for the field currently viewed
            if (anyFieldEventTrigger == TransactionUpdatePanel.UniqueID)
            {
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        protected void FieldMappingGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs e)
        {
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            // The description is saved before the rest, so the commit in SaveChangesToTransform
            // includes it.
            DescriptionControl.Save();
            SaveChangesToTransform();
        }

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            Refresh(false, false);
        }

        protected void RefreshConnectorButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A null connector or an empty assembly skips invalidation, but the settings are
                // still rebound.
                var assemblyLocation = _connectorType?.Assembly;

                if (!string.IsNullOrEmpty(assemblyLocation))
                {
                    // Asks the metadata service to invalidate this connector assembly and waits
                    // for the call to finish before the settings are rebound.
                    AsyncHelpers.RunSync(async () => await MetaDataClient.InvalidateConnector(assemblyLocation));
                }
                BindSettingsToControl();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }


        /// <summary>
        /// Reloads connector metadata for the system in ERPSystemDD and rebuilds the import, update
        /// operation, transaction and view dropdowns. updatingSystemDropDown marks a system change,
        /// and updatingViewDropDown marks an import type the user chose. Either flag forces the
        /// record lists to rebuild and holds back the preview. Every exception ends in
        /// HandleSingleError, so callers never see one.
        /// </summary>
        private void Refresh(bool updatingSystemDropDown, bool updatingViewDropDown)
        {
            try
            {
                var erpSystem = ERPSystemDD.SelectedValue;
                var currentErpSystem = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);

                // Example: saved system "A" with "A" selected and false passed stays false; with
                // "B" selected it becomes true, so a changed system counts as a system update even
                // when the caller passed false.
                updatingSystemDropDown = !updatingSystemDropDown? erpSystem != currentErpSystem: updatingSystemDropDown;

                if (erpSystem != string.Empty)
                {
                    try
                    {
                        // On failure the dropdown goes back to the saved system, and the panel is
                        // updated so the browser sees the revert. The exception then reaches the
                        // outer catch.
                        LoadConnector(erpSystem);
                    }
                    catch (Exception ex)
                    {
                        if (!string.IsNullOrEmpty(currentErpSystem))
                        {
                            ControlHelperFunctions.SetDropDownSelectedItem(ERPSystemDD, currentErpSystem);
                        }
                        SystemUpdatePanel.Update();
                        throw;
                    }

                    // Starts from the saved import type; the branches below decide whether the
                    // user's choice or a default replaces it.
                    var importType = ImportId;
                    var importTypes = GetImportTypes();

                    //If we have refreshed due to the user selecting the importtype manualy we dont want to overwrite it with a new set.
                    if (updatingViewDropDown)
                    {
                        importType = ImportTypeDD.SelectedValue;
                    }
                    else
                    {
                        //Set the import drop down  to the first importType returned.
                        if (importTypes.Any())
                        {
                            // "0" is treated like an empty value, so an unset or zeroed option
                            // falls back to the first import the connector reports.
                            if (string.IsNullOrEmpty(importType) || importType == "0")
                            {
                                importType = (importTypes.First()).Id;
                            }
                        }

                        ImportTypeDD.DataSource = importTypes;
                        ImportTypeDD.DataBind();
                        // The import list is only rebound when the user did not change it, so a
                        // user's selection is never replaced here.
                        ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, importType);
                    }

                    if (! string.IsNullOrEmpty(importType))
                    {
                        try
                        {
                            // Registers the chosen import with the metadata presenter for this job
                            // and transform before the update operations, views and field
                            // descriptions are read for it.
                            AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, importType));
                        }
                        catch (Exception ex)
                        {
                            // Restores the previously saved connector and its import list. The
                            // options have not been overwritten yet, because SaveOptions runs only
                            // after this call succeeds.
                            if (!string.IsNullOrEmpty(currentErpSystem))
                            {
                                LoadConnector(currentErpSystem);
                                ControlHelperFunctions.SetDropDownSelectedItem(ERPSystemDD, currentErpSystem);

                                ImportTypeDD.DataSource = GetImportTypes();
                                ImportTypeDD.DataBind();
                                ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, importType);

                                ImportTypeUpdatePanel.Update();
                            }
                            throw;
                        }

                        // Options are written only after SetImport has succeeded, so a rejected
                        // import leaves the saved system and import type unchanged.
                        SaveOptions(erpSystem, importType);
                        UpdateOpDropDown.DataSource = SupportedUpdateOperations();
                        UpdateOpDropDown.DataBind();

                        // During a user import change, the update operation dropdown keeps what
                        // the rebinding selects instead of being set from the saved option.
                        if (!updatingViewDropDown)
                        {
                            ControlHelperFunctions.SetDropDownSelectedItem(UpdateOpDropDown, UpdateOperation().ToString());
                        }

                        // An empty transform is first populated from the parent transform, so the
                        // transaction dropdown below has records to list.
                        if (_transformDef.TransformRecordCount() == 0)
                        {
                            ITransformSetup tranSetup = new CustomConnectorTransformSetup();
                            tranSetup.InitialiseTransform(_transformDef, _parentTranDef);
                        }

                        // The non-short-circuit | on bools gives the same result as ||. The record
                        // list is rebuilt on first use or after any system or import change, and
                        // the import dropdown stays enabled only while no grid row is marked for
                        // import.
                        if (TransactionIdentifierDropDown.Items.Count == 0 | updatingSystemDropDown | updatingViewDropDown)
                        {
                            SetTransactionIdentifiers();
                            UpdateMappingGrid();
                            ImportTypeDD.Enabled = MatchedFieldCount() == 0;
                        }

                        // Uses the record kept in ViewState, which UpdateMappingGrid has just set
                        // whenever the lists were rebuilt.
                        TransformRecordDefinition mappedRecordDefinition = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
                        ViewIdDD.DataSource = GetViewList(mappedRecordDefinition);
                        ViewIdDD.DataBind();
                        SetViewIdDropDown(HeirarchyFieldDropDownValue);

                        MappingVisualisation.DataBind();

                        //if we updated either of these drop downs through user interaction wait until OK has been clicked before we
                        //show the results - there may have been changes to the transform def which are to be cancelled
                        if (!(updatingSystemDropDown | updatingViewDropDown))
                        {
                            DisplayResults();
                        }
                    }
                    // Both panels are pushed to the browser even when no import type was found.
                    TransactionUpdatePanel.Update();
                    ImportTypeUpdatePanel.Update();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        protected void ERPSystemDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Refresh(true, false);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        /// <summary>
        /// A new import type can leave existing field mappings invalid, so the user is asked first
        /// whenever any record has at least one field. The save callback then runs the same
        /// Refresh(false, true).
        /// </summary>
        protected void ImportTypeDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            var displaySafetyIfNeeded = false;

            foreach (TransformRecordDefinition rec in _transformDef)
            {
                // |= accumulates over all records; a single record with a field is enough to need
                // confirmation.
                displaySafetyIfNeeded |= rec.FieldCount() > 0;
            }

            if (displaySafetyIfNeeded)
            {
                ImportTypeSaveCallBack.ShowSave(ImportTypeDD);
            }
            else
            {
                Refresh(false, true);
            }
        }

        protected void ImportTypeSaveCallBack_Cancel(object sender, SaveCallBackEventArgs e)
        {
            // Puts the dropdown back to its previous value.
            ImportTypeSaveCallBack.RevertChangeCallback(ImportTypeDD, e);
        }

        protected void ImportTypeSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                Refresh(false, true);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        protected void ViewIdDD_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //Mapped fields will be cleared by the view refrsh  to avoid mapping fields from incorrect views
                //as such ask the user to confirm that they really wish to clear these

                //ViewIdSaveCallBack.Show...Shows the user the message (if any ) before calling ViewIdSaveCallBack_Save
                if (MatchedFieldCount() != 0)
                {
                    ViewIdSaveCallBack.ShowSave(ViewIdDD);
                }
                else
                {
                    // With nothing mapped in the grid, the new view is applied at once.
                    InvalidateCurrentRecordMapping();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        protected void ViewIdSaveCallBack_Cancel(object sender, SaveCallBackEventArgs e)
        {
            ViewIdSaveCallBack.RevertChangeCallback(ViewIdDD, e);
        }

        protected void ViewIdSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                // The panel is updated so the new view, visualisation and grid reach the browser
                // in the partial postback.
                InvalidateCurrentRecordMapping();
                MappingVisualisation.DataBind();
                TransactionUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        #endregion

        #region Field Mapping Grid Event Handlers

        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The event is marked handled by default; only the plain save button hands control
                // back to the grid.
                e.Handled = true;
                // Buttons are told apart by tooltip text, so renaming a tooltip stops its branch
                // from running.
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                    // Takes a copy, not the live table, so Cancel Changes can restore the rows as
                    // they were before editing.
                    var state = new FieldMappingGridState {OldTable = ((DataTable) FieldMappingGrid.DataSource).Copy()};
                    FieldMappingGridState = state;
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // The edit controls are copied into the grid records first, so NewTable holds
                    // the user's values.
                    SaveChanges();
                    var state = FieldMappingGridState;
                    state.NewTable = (DataTable) FieldMappingGrid.DataSource;
                    // Edit mode ends only when SaveGridToTransform returns true. False means
                    // destructive revisions are waiting for confirmation. If the session entry is
                    // gone, state is null, and the exception lands in the catch below.
                    FieldMappingGridEditMode = !SaveGridToTransform(state);
                    // Runs even while confirmation is still pending.
                    SaveDynamicSystemConnectorProperty(_transformDef.RecordDefByHash(state.NewTable.TableName));
                }
                else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.btSave)
                {
                    SaveChanges();
                    // Left unhandled so that the grid also performs its own save after the records
                    // are filled.
                    e.Handled = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    var state = FieldMappingGridState;
                    // Restores the snapshot, then discards it from the session.
                    FieldMappingGrid.DataSource = state.OldTable;
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        /// <summary>
        /// Answers the confirmation raised by SaveGridToTransform. e.Tag carries the session state
        /// that holds the edited table and the revision list that was held back.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                var state = e.Tag as FieldMappingGridState;
                if (state != null)
                {
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        TransformRecordDefinition recordDefinition = _transformDef.RecordDefByHash(state.NewTable.TableName);
                        ((ITableAdapter)TableAdapterFactory.Get(_transformDef)).PropagateRevisionsCallBack(_transformDef, state.NewTable, recordDefinition, null, state.RevisionList);
                        // After the stored revisions are applied, the grid is reloaded from the
                        // transform, so it shows the result rather than the edited table.
                        LoadMappingGrid(HeirarchyFieldDropDownValue);
                        SaveDynamicSystemConnectorProperty(recordDefinition);
                        FieldMappingGridEditMode = false;
                        // Makes the grid rebuild its controls for the new data and mode.
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridState = null;
                        TriggerChildTransformUIRefresh(state.RevisionList);
                        TransactionUpdatePanel.Update();
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        // Declining keeps the user's edits in edit mode, so they can be changed
                        // and saved again.
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = true;
                    }
                }
                else
                {
                    // Any other tag type is reported as an error through the catch below.
                    throw new Exception("Unknown object type in SaveCallBack");
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Captured before the change, so the catch can put both dropdowns back.
            var oldValue = HeirarchyFieldDropDownValue;
            try
            {   
                // Pending control values go into the transform before the screen leaves the
                // current record.
                CommitPendingChanges();
                string transactionIdentifier = TransactionIdentifierDropDown.SelectedItem.Value;
                TransformRecordDefinition mappedRecordDefinition = _transformDef.RecordDefByHash(transactionIdentifier);

                ViewIdDD.DataSource = GetViewList(mappedRecordDefinition);
                ViewIdDD.DataBind();
                SetViewIdDropDown(transactionIdentifier);

                MappingVisualisation.DataBind();

                LoadMappingGrid(transactionIdentifier);
                // Stored last, so if anything above throws, ViewState still names the previous
                // record.
                HeirarchyFieldDropDownValue = transactionIdentifier;
            }
            catch (Exception ex)
            {
                ControlHelperFunctions.SetDropDownSelectedItem(TransactionIdentifierDropDown, oldValue);
                SetViewIdDropDown(oldValue);
                MappingVisualisation.DataBind();
                HandleSingleError(ex);
            }
        }

        #endregion

        #region Data Methods
        /// <summary>
        /// Shows the preview only when some record of the transform has at least one field. The two
        /// job validators run first, and the preview reports its problems through the ErrorReport
        /// callback control.
        /// </summary>
        private void DisplayResults()
        {
            var fieldCount = 0;
            foreach (TransformRecordDefinition hash in _transformDef)
            {
                fieldCount += hash.FieldCount();
            }
            
            if (fieldCount > 0)
            {
                _jobDef.Validator.RecordIdsAreUnique();
                _jobDef.Validator.RecordsAreNonCyclical();

                PreviewGridControl.ErrorReport = ErrorReport;
                PreviewGridControl.Refresh(_transformDef.HashCode);
            }
        }

        private void UpdateMappingGrid()
        {
            // Selects the first record in the transaction dropdown. SetTransactionIdentifiers must
            // have added at least one item, or Items[0] throws.
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
            LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SetTransactionIdentifiers()
        {
            // Record ids of this transform. A push connector with none is rejected before the
            // dropdown is touched.
            var parentRecIds = _transformDef.RecordIdList();
            var parentRecordCount = parentRecIds.Count;
            // Connector transforms (030's eSageAccpac..eCustomConnector, as 061 ranges them) push into their system.
            var isPushConnector = _transformDef.TransformType >= TransformTypes.eSageAccpac &&
                                  _transformDef.TransformType <= TransformTypes.eCustomConnector;

            if ((parentRecordCount == 0) && (isPushConnector))
                throw new NotSupportedException("Push connectors must have records defined in the parent transform.");

            TransactionIdentifierDropDown.Items.Clear();
            var itemCollection = new ListItemCollection();
            // One item per record, with the import id attribute as text and the record hash code
            // as value, which is why HeirarchyFieldDropDownValue holds hash codes.
            foreach (TransformRecordDefinition recDef in _transformDef)
            {
                var hashCode = recDef.HashCode;
                string identifier = recDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
                itemCollection.Add(new ListItem(identifier, hashCode));
            }

            TransactionIdentifierDropDown.DataSource = itemCollection;
            TransactionIdentifierDropDown.DataBind();
        }

        private void SetViewIdDropDown(string recordHashCode)
        {
            // A record with this hash must exist.
            var mappedRecordDefinition = _transformDef.RecordDefByHash(recordHashCode);
            string mappedField = mappedRecordDefinition.RecordId;

            string mappedRecord = mappedRecordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            // A record whose id still equals its import id and that has no fields counts as
            // unmapped, so the blank entry is selected. Example: import "X", id "X" and 0 fields
            // give ""; an id of "Y" selects "Y".
            if (mappedField == mappedRecord && mappedRecordDefinition.FieldCount() == 0)
            {
                mappedField = String.Empty;
            }
            SetViewIdDropDownSelectedItem(mappedField);
            // Ties the view confirmation callback to this dropdown.
            ViewIdSaveCallBack.Control = ViewIdDD;
            // Remembers the shown view, so InvalidateCurrentRecordMapping can restore it if a
            // change fails.
            ViewFieldDropDownValue = mappedField;
        }

        /// <summary>
        /// Builds the HTML table of incoming against mapped records for the visualisation panel.
        /// Only the header row is produced when there is no top record.
        /// </summary>
        protected string GetMappingVisualisation()
        {
            var markup = new StringBuilder();
            markup.AppendLine("<table class=\"mapping-visualisation-table\">");
            markup.AppendLine("<tr><th>Incoming</th><th>Mapped</th></tr>");

            if (_transformDef?.TopRecordDefinition != null)
            {
                GetRecordMappingVisulisation(markup, _transformDef.TopRecordDefinition, 0);
            }
            markup.AppendLine("</table>");
            return markup.ToString();
        }

        private void GetRecordMappingVisulisation(StringBuilder sb, TransformRecordDefinition recDef, int indent)
        {
            // Four non-breaking spaces per level, so a record at indent 2 gets eight before its
            // box character.
            var spaces = string.Concat(Enumerable.Repeat("&nbsp;", indent * 4));
            var currentImport = recDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            // Same unmapped rule as SetViewIdDropDown, shown as "(none)".
            var currentMapped = recDef.RecordId == currentImport && recDef.FieldCount() == 0
                ? "(none)"
                : recDef.RecordId;

            // Top-level rows get no connector glyph; deeper rows get the up-right box-drawing
            // character.
            var indentBox = indent > 0
                ? "<span class=\"mapping-visualisation-boxur\">&boxur;</span>&nbsp;&nbsp;" 
                : String.Empty;

            sb.AppendLine("<tr class=\"mapping-visualisation-bb\"><td>" + spaces + indentBox + currentImport + "</td><td>" + spaces + indentBox + currentMapped + "</td></tr>");
            indent += 1;
            // The walk is depth-first, so each record's children follow it directly in the table.
            foreach (var childRec in recDef.ChildrenRecords)
            {
                GetRecordMappingVisulisation(sb, childRec, indent);
            }
        }

        private void LoadMappingGrid(string hashId)
        {
            //There must be a record of with the expected hash 
            TransformRecordDefinition mappedRecordDefinition = _transformDef.RecordDefByHash(hashId);
            
            // Builds a fresh table from the transform for the given record hash. Field
            // descriptions from the metadata service are then laid over it.
            DataTable dataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
            string viewId = _transformDef.RecordDefByHash(hashId).RecordId;

            // A null result means no description of this view is available, which the else branch
            // handles.
            RecordAttributes viewRecord = GetRecordAttributeForView(viewId);
            if (viewRecord != null)
            {
                MapCustomRecordAttributes(viewRecord, dataSource);

                foreach (DataRow row in dataSource.Rows)
                {
                    // Each row's map-to id is looked up among the view's fields; rows with unknown
                    // ids get no custom attributes.
                    var mappedId = row[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();

                    FieldAttributes fldDescriptor = null;
                    if (viewRecord.Contains(mappedId))
                    {
                        fldDescriptor = viewRecord[mappedId];
                        MapCustomFieldAttributes(fldDescriptor, dataSource, row);
                    }

                    //Update the Mapped description, this is not retrieved from the xml file, it is calculated
                    if (Convert.ToBoolean(row[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]) && (fldDescriptor != null))
                    {
                        // The description is only overwritten for rows that are both flagged for
                        // import and found in the view.
                        row[GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD] = fldDescriptor.Description;
                    }
                }
            }
            else
            {
                //If we have no fields clear all the mapped to description and import flags
                //They will not have been loaded and will still be in their previous state,
                //which can be appropriate (i.e. row not part of scheme, still can have a field mapped from source)
                foreach (DataRow row in dataSource.Rows)
                {
                    row[GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD] = string.Empty;
                    row[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD] = false;
                }
            }
            // InitialiseFieldGrid, MatchedFieldCount and the button-bar handlers read this data
            // source back later in the request.
            FieldMappingGrid.DataSource = dataSource;
        }

        /// <summary>
        /// Fetches field and record descriptions for viewId under the saved import type. Callers
        /// treat a null result as no description.
        /// </summary>
        private RecordAttributes GetRecordAttributeForView(string viewId)
        {
            return AsyncHelpers.RunSync(async () => await MetaDataClient.GetFieldDescriptions(_jobDef.JobId,
                                                                               _transformDef.HashCode,
                                                                               ImportId,
                                                                               viewId));

        }

        /// <summary>
        /// Each field attribute becomes a column of the same name, added the first time it is seen.
        /// Rows without that attribute keep DBNull in it.
        /// </summary>
        private void MapCustomFieldAttributes(FieldAttributes fldDescriptor, DataTable dataTable, DataRow row)
        {
            foreach (string key in fldDescriptor.Attributes.Keys)
            {
                if (!dataTable.Columns.Contains(key))
                {
                    dataTable.Columns.Add(key);
                }

                row[key] = fldDescriptor.Attributes[key];
            }
        }

        private void MapCustomRecordAttributes(RecordAttributes recordAttribute, DataTable dataTable)
        {
            foreach (string key in recordAttribute.Attributes.Keys)
            {
                // The identity attributes (import id, hash code, id and parent) are left out, so
                // only the connector's own record attributes reach the table.
                if (key != GlobalResources.XML_GENERIC_IMPORT_ID_ATTR 
                    && key != GlobalResources.XML_GENERIC_HASHCODE_ID
                    && key != GlobalResources.XML_GENERIC_ID_ATTR
                    && key!=GlobalResources.XML_GENERIC_PARENT_ATTR)
                {
                    // Overwrites existing keys instead of adding them, because ExtendedProperties
                    // is a Hashtable, and its Add throws on a duplicate key.
                    if (dataTable.ExtendedProperties.ContainsKey(key))
                    {
                        dataTable.ExtendedProperties[key] = recordAttribute.Attributes[key];
                    }
                    else
                    {
                        dataTable.ExtendedProperties.Add(key, recordAttribute.Attributes[key]);
                    }
                    
                }
            }
        }


        /// <summary>
        /// Counts grid rows whose import flag is true; for example, flags true, false, true give 2.
        /// Returns 0 when no grid data is loaded. Callers enable the import type dropdown only when
        /// this is 0.
        /// </summary>
        private int MatchedFieldCount()
        {
            int matchedCount = 0;
            DataTable gridData = (DataTable)FieldMappingGrid.DataSource;

            if (gridData == null)
                return 0;

            foreach (DataRow gridRow in gridData.Rows)
            {
                if (Convert.ToBoolean((gridRow)[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]))
                    matchedCount++;
            }
            return matchedCount;
        }

        private void InvalidateCurrentRecordMapping()
        {
            // Captured first, so a failed rename can put the view dropdown back.
            var viewId = ViewFieldDropDownValue;
            try
            {
                // Renames the current record to the chosen view, then reloads the grid for that
                // record's hash, which the rename leaves unchanged.
                SaveRecordId();
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
            catch (Exception)
            {
                SetViewIdDropDownSelectedItem(viewId);
                TransactionUpdatePanel.Update();
                throw;
            }
        }

        private void SaveOptions(string systemId, string importType)
        {
            // The same trailing false argument is passed to SetProperty for both options.
            _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importType, false);
            _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId, false);
        }

        /// <summary>
        /// Returns false as soon as any record has a field, and true for a transform with no
        /// fields.
        /// </summary>
        protected bool CanSetImportType()
        {
            // first check we have existing records
            foreach (TransformRecordDefinition hash in _transformDef)
            {
                if (hash.FieldCount() > 0)
                    return false;
            }
            return true;
        }

        protected Dictionary<string, string> GetERPSystems()
        {
            // The keys and values of this dictionary feed ERPSystemDD.
            return SystemConnectorFactory.GetSystemConnectors(_connectorType);
        }

        protected string SystemTypeName()
        {
            // Custom connectors are named by the connector factory from their assembly; other
            // types use the resource text of the enum value.
            if (_connectorType.SystemConnectorType == eSystemTypeEnum.eCustomConnector)
            {
                var csc = AsyncHelpers.RunSync(async () => await MetaDataClient.GetConnectorFactory());
                return csc.GetConnector(_connectorType.Assembly).PrettifiedName;
            }
            else
            {
                return ResourceEnumConverter.ConvertToString((Enum)_connectorType.SystemConnectorType);

            }
        }

        protected IEnumerable<SystemImport> GetImportTypes()
        {
            // Loads the connector for the selected system only if the presenter is neither loaded
            // nor has an import set.
            if (!PresenterLoaded())
            {
                LoadConnector(ERPSystemDD.SelectedValue);
            }

            return AsyncHelpers.RunSync(async () => await MetaDataClient.SupportedImports(_jobDef.JobId, _transformDef.HashCode));
        }

        /// <summary>
        /// The saved import type option, read from the transform each time it is used.
        /// </summary>
        private string ImportId => _transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

        #endregion

        #region Methods

        /// <summary>
        /// Grid template helper, called with the cell being rendered.
        /// </summary>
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
            // The cell holds the enum's description text, which is converted back to the enum and
            // then to its integer.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
        }

        protected int GetNumericFieldValue(GridCell gridCell)
        {
            // Non-numeric or empty text gives 0; for example, "12" gives 12 and "" gives 0.
            return int.TryParse(gridCell.StyleInfo.Text, out var value) ? value : 0;
        }

        /// <summary>
        /// Returns the position, counting from 1, of the row's map-to id among
        /// FieldsForCurrentViewId. It returns 0 when the row is not flagged, has no id, has an id
        /// that is not among the view's fields, or when an error was reported. Example: with fields
        /// A, B and C, an id of "B" gives 2.
        /// </summary>
        protected int GetFieldNameDropDownValue(GridCell gridCell)
        {
            try
            {
                //early out if the field is not marked for import
                if (Convert.ToBoolean(gridCell.Row.Record.GetValue(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)))
                {
                    string id = gridCell.Row.Record.GetValue(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD).ToString();

                    if (id != String.Empty)
                    {
                        var i = 1;
                        foreach (ListItem listItem in FieldsForCurrentViewId())
                        {
                            if (listItem.Value == id)
                                return i;
                            i++;
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
                return 0;
            }
        }

        protected ListItemCollection GetFieldNameList()
        {
            try
            {
                return FieldsForCurrentViewId();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
                return new ListItemCollection();
            }

        }

        /// <summary>
        /// Returns the field list for the view selected in ViewIdDD, filling the cache on first
        /// use.
        /// </summary>
        private ListItemCollection FieldsForCurrentViewId()
        {
            var fieldList = new ListItemCollection();

            if (_fieldNames == null)
            {
                _fieldNames = new Dictionary<string, ListItemCollection>();
            }

            var viewId = GetFieldFromViewIdDropDown();

            if (_fieldNames.ContainsKey(viewId))
            {
                return _fieldNames[viewId];
            }
            // The entry is added before loading, so later calls for the same view return at once.
            _fieldNames.Add(viewId, fieldList);

            // Descriptions are fetched only when the presenter state is PresenterLoaded; otherwise
            // this view's cached list stays empty.
            if (MetaDataClient.MetaPresenterState(_jobDef.JobId, _transformDef.HashCode) == PresenterState.PresenterLoaded)
            {
                var fieldDescriptor = GetRecordAttributeForView(viewId);
                if (fieldDescriptor != null)
                {
                    foreach (FieldAttributes field in fieldDescriptor.Fields)
                    {
                        var listItem = new ListItem(field.Description, field.Id);
                        // Each field attribute is also rendered as an HTML attribute on the list
                        // item.
                        AddAttributes(field, listItem.Attributes);
                        fieldList.Add(listItem);
                    }
                }
            }
            _fieldNames[viewId] = fieldList;
            return fieldList;
        }

        private void AddAttributes(FieldAttributes fldDescriptor, AttributeCollection attributeCollection)
        {
            foreach (var keyValue in fldDescriptor.Attributes)
            {
                attributeCollection.Add(keyValue.Key, keyValue.Value);
            }
        }

        private void SetSystemTypeFromTransformType()
        {
            // Passes ExceptionExtensions.Check the test that the transform type is
            // eCustomConnector, together with a NotSupportedException message naming the actual
            // type.
            Pelrobex.Utils.ExceptionExtensions.Check<System.NotSupportedException>(_transformDef.TransformType == TransformTypes.eCustomConnector, string.Format(Resources.Exceptions.SYSTEM_CONNECTOR_TYPE_NOT_SUPPORTED, (object)ResourceEnumConverter.ConvertToString((Enum) _transformDef.TransformType)));
            // The descriptor is always built as a custom connector, with the assembly taken from
            // the transform options.
            _connectorType = new ConnectorEssence
            {
                SystemConnectorType = eSystemTypeEnum.eCustomConnector,
                Assembly = _transformDef.Options.GetProperty<string>(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT)
            };
        }

        private void LoadConnector(string systemId)
        {
            // The presenter is keyed by job id and transform hash, which the later metadata calls
            // in this control also pass.
            var loadRequest = new LoadMetaPresenterRequest()
            {
                JobId = _jobDef.JobId,
                HashCode = _transformDef.HashCode,
                SystemId = systemId
            };

            AsyncHelpers.RunSync(async () => await MetaDataClient.LoadPresenter(loadRequest));
        }

        private bool PresenterLoaded()
        {
            var presenterState = MetaDataClient.MetaPresenterState(_jobDef.JobId, _transformDef.HashCode);
            // A presenter whose import is set also counts as loaded, so callers skip reloading it.
            return presenterState == PresenterState.PresenterLoaded ||
                   presenterState == PresenterState.ImportSet;
        }

        /// <summary>
        /// For an existing transform, an option of "1" returns value 1 if it is defined, or eInsert
        /// if it is not. An unparsable option leaves op at 0 and returns value 0. For a new
        /// transform TryParse is skipped, so op is 0, giving eInsert when 0 is undefined and value
        /// 0 otherwise.
        /// </summary>
        protected eERPUpdateOperation UpdateOperation()
        {
            int op = 0;
            var updateOpOption = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);

            if (_isNewTransform || int.TryParse(updateOpOption, out op))
            {

                if (!Enum.IsDefined(typeof(eERPUpdateOperation), op))
                {
                    return eERPUpdateOperation.eInsert;
                }
            }

            return (eERPUpdateOperation)op;
        }

        protected ListItemCollection SupportedUpdateOperations()
        {
            // Returns an empty list when the presenter is not loaded, when no import matches
            // ImportTypeDD, or when an error was reported.
            ListItemCollection upDateOps = new ListItemCollection();
            try
            {
                if (PresenterLoaded())
                {
                    var systemImports = AsyncHelpers.RunSync(async () => await MetaDataClient.SupportedImports(_jobDef.JobId, _transformDef.HashCode));
                    var importId = ImportTypeDD.SelectedValue;
                    foreach (var systemImport in systemImports)
                    {
                        if (systemImport.Id == importId)
                        {
                            var supportedOps = systemImport.UpdateOperations;
                            // UpdateOperations is a flag set. Each contained operation becomes an
                            // item whose text is its resource string and whose value is the enum
                            // name, which SaveUpdateOperation parses back.
                            foreach (var supportedOp in GetAllSelectedItems<eERPUpdateOperation>(supportedOps))
                            {
                                upDateOps.Add(new ListItem(ResourceEnumConverter.ConvertToString((Enum)supportedOp), supportedOp.ToString()));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }

            return upDateOps;
        }

        /// <summary>
        /// Yields every member of T whose bits are all set in value. Example: value 5 with members
        /// 1, 2 and 4 yields 1 and 4. A member equal to 0 always matches, since 5 &amp; 0 is 0.
        /// </summary>
        public IEnumerable<T> GetAllSelectedItems<T>(Enum value)
        {
            int valueAsInt = Convert.ToInt32(value);
            foreach (var item in Enum.GetValues(typeof(T)))
            {
                int itemAsInt = Convert.ToInt32(item);
                if (itemAsInt == (valueAsInt & itemAsInt))
                    yield return (T)item;
            }
        }

        /// <summary>
        /// Builds the view choices for one record: a leading blank entry, then the views that fit
        /// where the record sits in the hierarchy. Returns an empty list when the presenter is not
        /// loaded or an error was reported.
        /// </summary>
        protected ListItemCollection GetViewList(TransformRecordDefinition mappedRecordDefinition)
        {
            var listItems = new ListItemCollection();

            try
            {
                if (PresenterLoaded())
                {

                    listItems.Add(new ListItem(IManAdmin.NO_VALUE_DROP_DOWN, String.Empty));
                    // SetImport returns the import's record attributes, which are the candidate
                    // views, each with an Id and a ParentId.
                    var supportedImports = AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, ImportId));
                    var itemsToAdd = new List<RecordAttributes>();

                    var currentImport = mappedRecordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
                    var recordId = mappedRecordDefinition.RecordId;

                    // The record counts as mapped when its id is a known view or it already has
                    // fields.
                    var mappedImportFound = supportedImports.Any(i => i.Id == recordId) || mappedRecordDefinition.FieldCount() > 0;

                    //Calculate childrecords
                    if (mappedImportFound)
                    {
                        // Offers the record's own view plus any child views not yet used by a
                        // child record. Example: with views A, B and C, where B and C are children
                        // of A, record A with a child record B gets A and C.
                        var recAttrib = supportedImports.FirstOrDefault(i => i.Id == recordId);
                        if (recAttrib != null)
                        {
                            itemsToAdd.Add(recAttrib);
                        }

                        var childRecordDefinitions = mappedRecordDefinition.ChildrenRecords;
                        var unmappedViewRecordAttributes = supportedImports
                            .Where(i => i.ParentId == recordId)
                            .Where(i => !childRecordDefinitions.Any(r => r.RecordId == i.Id));

                        itemsToAdd.AddRange(unmappedViewRecordAttributes);
                    }

                    //Do the same for parent recs
                    var parentImportFound = false;
                    // An unmapped record is offered its parent's child views that no mapped
                    // sibling uses. Example: under parent A, with a sibling mapped to B, only C is
                    // offered.
                    if (!mappedImportFound)
                    {
                        var parentRecordDefinition = mappedRecordDefinition.ParentRecord;
                        if (parentRecordDefinition != null)
                        {
                            parentImportFound = supportedImports.Any(i => i.Id == parentRecordDefinition.RecordId);

                            if (parentImportFound)
                            {
                                var alreadyMapped = parentRecordDefinition.ChildrenRecords.Where(i => supportedImports.Any(recAttrib => recAttrib.Id == i.RecordId) || i.FieldCount() > 0);

                                var unmappedViewRecordAttributes = supportedImports
                                    .Where(i => i.ParentId == parentRecordDefinition.RecordId)
                                    .Where(i => !alreadyMapped.Any(r => r.RecordId == i.Id));
                                itemsToAdd.AddRange(unmappedViewRecordAttributes);
                            }
                        }
                    }
                    
                    // With no match at all, every view is offered. When the parent matched but all
                    // its child views are taken, only the blank entry remains.
                    if (itemsToAdd.Count == 0 && !parentImportFound)
                    {
                        itemsToAdd = supportedImports;
                    }


                    listItems.AddRange(itemsToAdd.Select(recAttrib => new ListItem(recAttrib.Description, recAttrib.Id)).ToArray());
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex);
            }

            return listItems;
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

        #region Save Data Methods

        /// <summary>
        /// Writes the pending control values, commits the transform, then opens the next
        /// transaction at once.
        /// </summary>
        private void SaveChangesToTransform()
        {
            try
            {
                CommitPendingChanges();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception Ex)
            {
                // Errors gathered on the job definition take precedence over the exception; they
                // are reported together and then cleared.
                if (_jobDef.Errors.Count > 0)
                {
                    HandleTransformError();
                }
                else
                {
                    HandleSingleError(Ex);
                }
            }
        }

        /// <summary>
        /// Copies the choices made in the grid's edit controls into the grid records; does nothing
        /// outside edit mode.
        /// </summary>
        private void SaveChanges()
        {
            if (FieldMappingGridEditMode)
            {
                foreach (TableRow tableRow in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tableRow is GridRow)
                    {
                        var gridRow = tableRow as GridRow;
                        if (gridRow.Record != null)
                        {
                            var record = gridRow.Record;
                            record.BeginEdit();
                            bool fieldNameColFound = false;
                            bool importValueMapped = false;

                            foreach (GridCell gridCell in gridRow.Cells)
                            {
                                // The first cell of each row is only noted and skipped.
                                if (!fieldNameColFound)
                                {
                                    fieldNameColFound = true;
                                }
                                else //Skip the description - it is taken from the listbox below and not the value of the field
                                {
                                    // The map-to description cell holds a dropdown whose selected
                                    // item supplies both the id and the description.
                                    if (gridCell.ColumnDescriptor.Name == GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD)
                                    {
                                        DropDownList descriptionListBox = null;
                                        foreach (Control control in gridCell.Controls[0].Controls)
                                            if (control is DropDownList)
                                            {
                                                descriptionListBox = control as DropDownList;
                                                break;
                                            }

                                        string savedId = descriptionListBox.SelectedValue;
                                        string savedDesc= descriptionListBox.Items[descriptionListBox.SelectedIndex].Text;

                                        //If a value is selected set importValueMapped 
                                        importValueMapped = (importValueMapped || savedId != string.Empty);

                                        // savedId can only be empty here when an earlier cell in
                                        // the same row, such as a non-zero log key, has already
                                        // set importValueMapped. The import field name then serves
                                        // as the map-to id.
                                        if (importValueMapped && string.IsNullOrEmpty(savedId))
                                        {
                                            savedId = record.GetValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME).ToString();
                                        }

                                        record.SetValue(gridCell.ColumnDescriptor.MappingName, savedDesc);

                                        // We cannot set save an empty value
                                        if (!string.IsNullOrEmpty(savedId))
                                        {
                                            record.SetValue(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD, savedId);
                                        }
                                    }

                                    // A non-zero log key also counts as a mapping.
                                    if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                                    {
                                        NumericTextbox editControl = null;
                                        foreach (Control control in gridCell.Controls[0].Controls)
                                            if (control is NumericTextbox)
                                            {
                                                editControl = control as NumericTextbox;
                                                break;
                                            }

                                        record.SetValue(gridCell.ColumnDescriptor.MappingName, editControl.Value);
                                        importValueMapped = importValueMapped || editControl.Value != 0;
                                    }
                                }
                            }
                            // The row's import flag ends up true when a description was selected
                            // or the log key is non-zero; a blank description with a log key of 0
                            // gives false.
                            record.SetValue(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, importValueMapped);
                            record.EndEdit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        /// <summary>
        /// Sends the client layout script that disables the first and third tabs and the field-map
        /// buttons while the screen is in edit mode; the second tab always stays enabled.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel model = new TransformLayoutModel();
            model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            model.Controls = new List<CtlEnable>
            {
                new CtlEnable { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
            };
            // The guard makes the script do nothing when the page has no _tfmLayout object.
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
            // A new GUID in the key gives every call its own registration, because
            // RegisterStartupScript emits only one script per type and key.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
        }

        private void CommitPendingChanges()
        {
            // The order is transform id, audit, priority, then update operation. An empty
            // UpdateOpDropDown makes the last step throw from Enum.Parse.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveUpdateOperation();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveRecordId()
        {
            ////set the recordID - this will rename the record
            var mappedRecord = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
            // Captured to detect whether the view actually changed.
            String oldRecId = mappedRecord.RecordId;
            String newRecId = GetFieldFromViewIdDropDown();

            var recordId = mappedRecord.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            // The parent transform's record whose id equals this record's import id supplies the
            // id to fall back to.
            var parentRecord = _transformDef.ParentTransform.RecordDefById(recordId);
            // A blank view selection restores the parent's record id, which makes the record
            // unmapped again under the rule in SetViewIdDropDown. Example: import "X" with parent
            // record "X" sets the id back to "X".
            if (newRecId == String.Empty)
            {
                mappedRecord.RecordId = parentRecord.RecordId;
                ViewFieldDropDownValue = newRecId;
            }
            else if (oldRecId != newRecId)
            {
                var hashCodes = mappedRecord.ChildrenRecords.Select(def => def.HashCode).ToList();
                // The record is renamed only when the selected view differs from its current id.
                mappedRecord.RecordId = newRecId;
                ViewFieldDropDownValue = newRecId;
            }
        }


        private void SaveUpdateOperation()
        {
            //Need to parse the selected value
            var erpUpdateOp = (eERPUpdateOperation)(Enum.Parse(typeof (eERPUpdateOperation), UpdateOpDropDown.SelectedValue));
            // The dropdown value is the enum name, but the option is stored as its integer, which
            // UpdateOperation parses back.
            _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)erpUpdateOp).ToString());
        }

        /// <summary>
        /// Applies the edited table to the current record and returns true. If there are
        /// destructive revisions, it holds them back for confirmation and returns false, so the
        /// caller keeps edit mode.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                // Record attributes for the selected view are copied into the table's extended
                // properties before the revisions are worked out.
                var recordAttribute = GetRecordAttributeForView(GetFieldFromViewIdDropDown());
                if (recordAttribute != null)
                {
                    MapCustomRecordAttributes(recordAttribute, state.NewTable);
                }

                var mappedRecord = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
                var revList = ((ITableAdapter)TableAdapterFactory.Get(_transformDef)).GenerateRevisionList(_transformDef, state.NewTable, mappedRecord);

                // Non-destructive revisions go straight into the transform, and the grid is
                // reloaded from it.
                if (!revList.HasDestructiveRevisions)
                {
                    ((ITableAdapter)TableAdapterFactory.Get(_transformDef)).PropagateRevisionsCallBack(_transformDef, state.NewTable, mappedRecord, null, revList);
                    LoadMappingGrid(mappedRecord.HashCode);
                }
                else
                {
                    var revisionMessages =
                        revList.DestructiveRevisions.Select(rev => rev.Message).ToList();

                    // The list is carried in the session state object, which travels as the
                    // callback's Tag to DestructiveChangesSaveCallBack_Confirm.
                    state.RevisionList = revList;

                    if (revisionMessages.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(revisionMessages);
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                        return false;
                    }
                }
                // Descendant transforms are signalled after an immediate save; on the confirmed
                // path, the confirm handler signals them.
                TriggerChildTransformUIRefresh(revList);
            }
            return true;
        }

        private void SaveDynamicSystemConnectorProperty(TransformRecordDefinition recordDefinition)
        {
            //Save the dynamic connection details
            if (recordDefinition.RecordId == _transformDef.TopRecordDefinition.RecordId)
            {
                // Stored as "True" or "False", according to whether the top record has the dynamic
                // company field.
                _transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT, recordDefinition.HasField(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD).ToString());
            }
        }

        /// <summary>
        /// Restores the saved system, import type, update operation, first record and that record's
        /// view into the controls. Problems are gathered so that as much as possible is bound
        /// before they are reported.
        /// </summary>
        private void BindSettingsToControl()
        {
            try
            {
                //Record exceptions and only throw at the end - this allows the user to up
                //upadate and re attempt the save - children controls must be in control mode to do this
                var saveExceptions = new ArrayList();
                var systemId = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);

                // With no saved system, as for a new transform, the controls keep what was bound
                // earlier.
                if (string.IsNullOrEmpty(systemId))
                {
                    //there will previous be a databind, for now just return
                    return;
                }
                try
                {
                    ControlHelperFunctions.SetDropDownSelectedItem(ERPSystemDD, systemId);
                    LoadConnector(systemId);
                    if (saveExceptions.Count == 0 && !string.IsNullOrEmpty(systemId))
                    {
                        ImportTypeDD.DataSource = GetImportTypes();
                        ImportTypeDD.DataBind();
                    }
                    
                    // A failing SetImport is recorded, but binding continues, so the import
                    // dropdown still shows the saved choice.
                    try
                    {
                        AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, ImportId));
                    }
                    catch (Exception setImportEx)
                    {
                        saveExceptions.Add(setImportEx);
                    }
                    
                    ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, ImportId);
                }
                catch (Exception ex)
                {
                    saveExceptions.Add(ex);
                    throw;
                }

                UpdateOpDropDown.DataSource = SupportedUpdateOperations();
                UpdateOpDropDown.DataBind();

                ControlHelperFunctions.SetDropDownSelectedItem(UpdateOpDropDown, UpdateOperation().ToString());

                string transactionHash = String.Empty;
                int transactionRecordCount = _transformDef.TransformRecordCount();
                if (transactionRecordCount > 0)
                {
                    // The first record is the one shown initially.
                    var transactionRecord = _transformDef.RecordDefByIndex(0);
                    transactionHash = transactionRecord.HashCode;

                    ViewIdDD.DataSource = GetViewList(transactionRecord);
                    ViewIdDD.DataBind();

                    string viewId = transactionRecord.RecordId;
                    // A view id that is not offered leaves the blank entry selected. This is
                    // recorded as an error only when the record already has fields, since an
                    // unmapped record keeps its import id.
                    if (!SetViewIdDropDownSelectedItem(viewId))
                    {
                        if (transactionRecord.FieldCount() > 0)
                        {
                            saveExceptions.Add(new Exception($"View id [{viewId}] is not a valid view."));
                        }
                    }
                    ViewFieldDropDownValue = viewId;
                    SetTransactionIdentifiers();
                    ControlHelperFunctions.SetDropDownSelectedItem(TransactionIdentifierDropDown, transactionHash);
                    HeirarchyFieldDropDownValue = transactionHash;

                    ImportTypeDD.Enabled = MatchedFieldCount() == 0;
                }

                // Gathered errors are listed, then the first is thrown into the catch below, which
                // reports it again wrapped in the invalid-definition message. The grid is not
                // loaded in that case.
                if (saveExceptions.Count > 0)
                {
                    HandleErrorList(saveExceptions);
                    throw (Exception)saveExceptions[0];
                }

                if (transactionRecordCount > 0)
                {
                    LoadMappingGrid(transactionHash);
                    ImportTypeDD.Enabled = MatchedFieldCount() == 0;
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(new Exception(string.Format(IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message), ex));
            }
        }

        /// <summary>
        /// Signals the descendent transforms of this transform that they have been updated
        /// </summary>
        /// <param name="revisionList"></param>
        private void TriggerChildTransformUIRefresh(Pelrobex.JobDefinition.Revisioning.RevisionList revisionList)
        {
            // There is nothing to signal for a null or empty list.
            if (revisionList == null || revisionList.Count == 0)
            {
                return;
            }
            TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid's own row update is cancelled and marked handled. Records are changed by
            // SaveChanges and reach the transform through SaveGridToTransform.
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion

        #region Get/Set From Controls

        string GetFieldFromViewIdDropDown()
        {
            return ViewIdDD.SelectedValue;
        }

        /// <summary>
        /// Selects value in ViewIdDD and returns true on success; otherwise it selects the blank
        /// entry and returns false. Example: "Z", which is not in the list, leaves "" selected.
        /// </summary>
        bool SetViewIdDropDownSelectedItem(string value)
        {
            bool uiSet = ControlHelperFunctions.SetDropDownSelectedItem(ViewIdDD, value);
            if (uiSet)
            {
                return uiSet;
            }
            ControlHelperFunctions.SetDropDownSelectedItem(ViewIdDD, String.Empty);
            return false;
        }

        #endregion

        #region Error Handler Methods

        private void HandleTransformError()
        {
            // The errors are copied before the list is cleared, so the report keeps them and they
            // are not reported twice.
            var list = new ArrayList(_jobDef.Errors);
            HandleErrorList(list);
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(Exception ex)
        {
            // Verbose logging also writes the exception to the log and adds the stack trace to the
            // message shown.
            if (ConfigurationUtil.VerboseUILogging)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex, this.ConfigurationServices);
                ErrorReport.AddError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            else
            {
                ErrorReport.AddError(ex.Message);
            }
        }

        #endregion
        #region ITransformUISetup Member functions

        /// <summary>
        /// Must be called before Page_Load, because it sets the transform, job and parent that
        /// nearly every member reads. For a transform type other than eCustomConnector,
        /// SetSystemTypeFromTransformType's check receives a false condition.
        /// </summary>
        void ITransformUISetup.Transform(Pelrobex.JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            _transformDef = tranDef;
            _jobDef = _transformDef.JobDefinition;
            _parentTranDef = _transformDef.ParentTransform;
            _isNewTransform = isNew;
            SetSystemTypeFromTransformType();
        }

        Pelrobex.JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.PreviousTransform(Pelrobex.JobDefinition.TransformDefinition parentTranDef)
        {
        }

        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
        }
        #endregion ITransformUISetup Member functions

        private readonly List<ITemplate> templatesList= new List<ITemplate>();
    }
}

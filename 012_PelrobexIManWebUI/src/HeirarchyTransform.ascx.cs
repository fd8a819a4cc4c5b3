/*
 * Sets up a hierarchy transform in a web user control. The user picks a record of the previous
 * transform as the hierarchy root, adds or removes records beneath it, sets each record's parent
 * and edits a record's field mapping in a Syncfusion grouping grid. The host passes in the
 * transform, the previous transform and the job definition through the ITransformUISetup members,
 * and Page_Load reads _transformDef at once, so these must be set first. The root id, the current
 * record id and the grid edit mode live in view state, while the grid table as it was before
 * editing is held in session for each transform. Saving moves pending choices into the transform
 * and writes the grid back through TableTransformAdapter. When revisions are destructive it first
 * asks for confirmation through a callback control, then commits and begins a new transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition.Revisioning.Cols;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI {

    public partial class HeirarchyTransform : UserControl, ITransformUISetup {
        /// <summary>
        /// The keys share one prefix. The data-state key is used with session storage through
        /// HttpSessionHelper, together with the transform, not with view state.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "HeirarchyTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";
        private const string VIEWSTATE_VAR_REC_ID_DD_VAL = SESSION_VAR_PREFIX + "CurrentRecIdDropDownValue";
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";
        /// <summary>
        /// Set through ITransformUISetup.Transform. While it is true, IsTransformSetup returns true
        /// whatever options the transform holds.
        /// </summary>
        private bool _isNewTransform;
        /// <summary>
        /// Used to validate the job before a preview and as the source of the error list that
        /// HandleTransformError reports.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// The previous transform. Its records supply the root record, the template for new records
        /// and the children that may be copied under a new parent.
        /// </summary>
        private TransformDefinition _parentTransformDef;
        private TransformDefinition _transformDef;
        /// <summary>
        /// Page_PreRender hands these templates to grid columns, taking from the front of the list
        /// so each template is used once.
        /// </summary>
        private readonly ArrayList templatesList = new ArrayList();

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button Button1;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel HeirarchySelectionUpdatePanel;
        protected Panel HeirarchySelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected TextBox NewTranIDTextBox;
        protected Button AddNewTranButton;
        protected DropDownList TransactionIdDropDown;
        protected DropDownList ParentTransactionIdDropDown;
        protected Panel CopyChildTranPanel;
        protected DropDownList CopyChildTransactionsDropDown;
        protected Button EditHeirRecordButton;
        protected DeleteWithConfirmButton DeleteButton;
        protected UpdatePanel ButtonHierUpdatePanel;
        protected Button RefreshPreviewHierButton;
        protected Button SaveHierButton;
        protected Button CloseHierButton;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel FieldMappingPanel;
        protected GridGroupingControl FieldMappingGrid;
        protected CheckBox ImportCheckBox;
        protected TextBox NameTextBox;
        protected NumericTextbox KeyNumTextBox;
        protected UpdatePanel ButtonP2FieldGridUpdatePanel;
        protected Button SaveFldMapButton;
        protected Button CloseFldMapButton;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected AuditControl AuditControl;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        /// <summary>
        /// An absent view-state entry reads as false. Setting false removes the entry instead of
        /// storing it. Every set also registers a script that enables or disables the tab strip to
        /// match.
        /// </summary>
        private bool FieldMappingGridEditMode {
            get {
                object gridEditModeNullable = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return gridEditModeNullable != null ? (bool) gridEditModeNullable : false;
            }
            set {
                if (!value) {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                } else {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
                EnableTabStrip(value);
            }
        }

        /// <summary>
        /// Builds three tab flags, so edit mode true gives [false, true, false] and false gives
        /// [true, true, true]: only the middle tab stays usable while the grid is edited. The model
        /// is sent as JSON to _tfmLayout.enableControls, which runs only if that object exists on
        /// the client. The script key adds a new Guid, so repeated calls in one request each
        /// register instead of being dropped as duplicates of the same key.
        /// </summary>
        private void EnableTabStrip(bool editMode) {
            TransformLayoutModel layoutModel = new TransformLayoutModel();

            layoutModel.TabsEnabled = new bool[] {!editMode, true, !editMode};
            layoutModel.Controls = new List<CtlEnable>();
            string json = JSONConverter.SerializeObject(layoutModel);
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + json + "); };";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid(), script, true);
        }


        /// <summary>
        /// Holds the grid table as it was when editing started, so Cancel can restore it and the
        /// save can pair it with the edited table. It is kept in session because a DataTable does
        /// not fit view state easily. The as cast yields null when nothing is stored, and
        /// SaveToggleSetupPanel clears it.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState {
            get {
                return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
            }
            set {
                HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
            }
        }

        /// <summary>
        /// Id of the root record chosen in TransactionIdentifierDropDown; reads as an empty string
        /// when unset.
        /// </summary>
        private string HeirarchyFieldDropDownValue {
            get {
                object heirarchyFieldNullable = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return heirarchyFieldNullable != null ? (string) heirarchyFieldNullable : string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value; }
        }

        /// <summary>
        /// Id of the record last selected in TransactionIdDropDown.
        /// TransactionIdDropDown_SelectedIndexChanged uses it to save the parent choice for the
        /// record being left.
        /// </summary>
        private string CurrentRecordIdDropDownValue {
            get {
                object currentRecordIdNullable = ViewState[VIEWSTATE_VAR_REC_ID_DD_VAL];
                return currentRecordIdNullable != null ? (string) currentRecordIdNullable : string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_REC_ID_DD_VAL] = value; }
        }

        /// <summary>
        /// Set by the host. Used to build the grid table for a record, to write it back and to
        /// propagate revisions.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        protected void Page_Load(object sender, EventArgs e) {

            //set the transform and audit properties on the peers - note this is done here because they only get set in page_load
            TransformIdControl.TransformDefinition = _transformDef;
            // Runs on every request, so the peers always edit the transform the host passed in.
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            DescriptionControl.TransformDefinition = _transformDef;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            // On the first request: IsTransformSetup is true for a new transform or one with no
            // root option stored. In that case only the root list is bound and the selection
            // handler seeds the record list with the root. Otherwise BindSettingsToControl
            // restores every saved choice.
            if (!IsPostBack) {
                if (!IsTransformSetup()) {
                    BindSettingsToControl();
                } else {
                    TransactionIdentifierDropDown.DataBind();
                    this.TransactionIdentifierDropDown_SelectedIndexChanged(null, null);
                }
                this.AuditControl.DataBind();
                this.DescriptionControl.DataBind();
                this.TransformPriorityControl.DataBind();
                this.TranformModelSignaler.DataBind();
            }
            // These run on postbacks too, so control states and the grid's data follow the current
            // selection before any event handler runs.
            SetRemoveControlStatus();
            InitialiseFieldGrid();
            ProcessPostBack();
        }

        /// <summary>
        /// A postback aimed at the grid's update panel itself carries that panel's UniqueID in
        /// __EVENTTARGET, and the grid is rebuilt again for it. A missing target is treated as
        /// empty so the comparison simply fails.
        /// </summary>
        private void ProcessPostBack() {
            string eventTarget = (Request.Params.Get("__EVENTTARGET"));
            eventTarget = eventTarget == null ? string.Empty : eventTarget;
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID) {
                UpdateMappingGrid();
            }
        }

        protected void Page_Unload(object sender, EventArgs e) {

        }

        /// <summary>
        /// Column 0 is skipped, as SaveChanges skips the first cell. In edit mode each column still
        /// without an ItemTemplate takes the next template from templatesList. Outside edit mode
        /// every template is cleared so the grid shows plain values. This runs after the event
        /// handlers, so it reflects the mode they set.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e) {
            for (int i = 1; i < FieldMappingGrid.TableDescriptor.Columns.Count; i++) {
                GridColumnDescriptor column = FieldMappingGrid.TableDescriptor.Columns[i];

                if (FieldMappingGridEditMode) {
                    if (column.ItemTemplate == null && templatesList.Count > 0) {
                        column.ItemTemplate = templatesList[0] as ITemplate;
                        templatesList.RemoveAt(0);
                    }
                } else {
                    column.ItemTemplate = null;
                }
            }
        }

        /// <summary>
        /// Outside edit mode the pending choices are committed at once. In edit mode the grid is
        /// written first, and the commit happens only if SaveChangesToMappingGrid returns true. A
        /// false result means a destructive-change prompt is showing, and
        /// DestructiveChangesSaveCallBack_Confirm does the commit instead. Both branches leave the
        /// transform in a new transaction for later edits.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e) {
            try {
                SaveTransformId();
                this.DescriptionControl.Save();
                if (!FieldMappingGridEditMode) {
                    CommitPendingChanges();
                    // A fresh validator is attached before each commit, as in the callback confirm
                    // path.
                    _transformDef.TransformValiditor =
                        new HeirarchyTransformValidator();
                    _transformDef.CommitChanges();
                    _transformDef.BeginTransaction();
                }
                if (FieldMappingGridEditMode) {
                    if (SaveChangesToMappingGrid()) {
                        CommitPendingChanges();
                        _transformDef.TransformValiditor =
                            new HeirarchyTransformValidator();
                        _transformDef.CommitChanges();
                        _transformDef.BeginTransaction();
                    }
                    
                } 
            } catch (Exception ex) {
                HandleTransformError(ex);
            }
        }


        /// <summary>
        /// The root id is put back in the record list if it is missing, and pending choices are
        /// moved into the transform before the preview is built. Without that, the preview would
        /// not show unsaved selections.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e) {
            try {
                string heirFieldValue = TransactionIdentifierDropDown.SelectedItem.Text;
                
                if (TransactionIdDropDown.Items.FindByText(heirFieldValue) == null) {
                    TransactionIdDropDown.Items.Add(new ListItem(heirFieldValue));
                }
                CommitPendingChanges();
                DisplayResults();
            } catch (Exception exception) {
                HandleSingleError(exception.Message);
            }
        }


        /// <summary>
        /// Swaps the old root for the new one in the record list. For example, with previous root
        /// "A" and new choice "B", the list loses "A" and gains "B". The new item's value is the
        /// root's text, not its hash. Page_Load calls this with null arguments to seed the list on
        /// a first request.
        /// </summary>
        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e) {
            string previousValue = HeirarchyFieldDropDownValue;

            string heirFieldValue = TransactionIdentifierDropDown.SelectedItem.Text;
            if (!string.IsNullOrEmpty(previousValue)) {
                TransactionIdDropDown.Items.Remove(TransactionIdDropDown.Items.FindByText(previousValue));
            }
            TransactionIdDropDown.Items.Add(new ListItem(TransactionIdentifierDropDown.SelectedItem.Text, heirFieldValue));
            HeirarchyFieldDropDownValue = heirFieldValue;
            CopyChildTranPanel.DataBind();           
        }
        
        
        protected void TransactionIdDropDown_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                string previousValue = CurrentRecordIdDropDownValue;
                // The parent picked for the record being left is written to it before the parent
                // list is rebound, which would otherwise lose that choice. Ids not yet in the
                // transform are skipped.
                if (_transformDef.HasRecord(previousValue)) {
                    SetParentIdOnRecord(_transformDef.RecordDefById(previousValue), ParentTransactionIdDropDown.SelectedItem.Text);
                }
                
                string currentTransNodeId = TransactionIdDropDown.SelectedItem.Text;
                CurrentRecordIdDropDownValue = currentTransNodeId;
                ParentTransactionIdDropDown.DataBind();
                // A saved record shows its stored parent. An id not yet saved defaults its parent
                // to the root.
                if (_transformDef.HasRecord(currentTransNodeId)) {
                    ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();
                } else {
                    ControlHelperFunctions.SetDropDownSelectedItem(ParentTransactionIdDropDown, HeirarchyFieldDropDownValue, true);
                }
                SetRemoveControlStatus();
            } catch (Exception exception) {
                HandleSingleError(exception.Message);
            }
        }

        protected void AddNewTranButton_Click(object sender, EventArgs e) {
            string newTranId = NewTranIDTextBox.Text.Trim();
            // Blank input adds nothing, and an existing id is selected instead of being added
            // again. The rest of the method is skipped for blank input, so
            // CopyChildTransactionsDropDown never receives an empty item.
            if (newTranId == string.Empty) {
                return;
            }
            if (newTranId != string.Empty) {
                if (TransactionIdDropDown.Items.FindByText(newTranId) == null) {
                    TransactionIdDropDown.Items.Add(new ListItem(newTranId));
                }
            }

            // Selects the new or existing id by text, so the record being added becomes current.
            for (int i = 0; i < TransactionIdDropDown.Items.Count; i++) {
                if (TransactionIdDropDown.Items[i].Text == newTranId) {
                    TransactionIdDropDown.SelectedIndex = i;
                    break;
                }
            }
            
            // A new record's parent defaults to the root. The record itself joins the transform
            // only when its field map is saved, in SaveGridToTransform.
            ParentTransactionIdDropDown.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(ParentTransactionIdDropDown, HeirarchyFieldDropDownValue, true);
                
                
            // Also offered as a target for the previous transform's root children.
            CopyChildTransactionsDropDown.Items.Add(newTranId);
            SetRemoveControlStatus();
            SetHeirarchyDropDownStatus();
            CurrentRecordIdDropDownValue = newTranId;
            NewTranIDTextBox.Text = string.Empty;
        }
        
        protected void EditHeirRecordButton_Click(object sender, EventArgs e) {
            // Options are saved before the grid is built, then edit mode locks the side tabs. A
            // copy of the table is kept as OldTable so Cancel can restore it, and the grid is
            // returned to its first page before the mapping panel is shown.
            if (TransactionIdDropDown.SelectedIndex != -1) {
                SaveOptions();
                FieldMappingGridEditMode = true;
                UpdateMappingGrid();
                FieldMappingGridState state = new FieldMappingGridState();
                state.OldTable = ((DataTable) FieldMappingGrid.DataSource).Copy();
                FieldMappingGridState = state;
                FieldMappingGrid.CurrentPage = 1;
                ToggleSetupEditHeirarchyPanel(true);
            }

        }

        protected void RemoveHeirRecordButton_Click(object sender, EventArgs e) { 
            try {
                string recordId = TransactionIdDropDown.SelectedItem.Text;
                // Records are removed by their displayed id.
                DeleteAndRebindControls(recordId);
            } catch (Exception exception) {
                HandleSingleError(exception.Message);
            }
        }
        
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e) {
            // Marking the event handled stops the grid's own handling. Buttons are matched by
            // their tooltip text, except refresh, which is matched by type. For refresh, the cell
            // edits are first pushed into the records and Handled is reset to false so the grid's
            // refresh still runs. Cancel puts back the table saved when editing started and leaves
            // the edit panel.
            e.Handled = true;
            if (e.ButtonBarItem.Tooltip == "Start Edit") {
                FieldMappingGridEditMode = true;
                FieldMappingGridState state = new FieldMappingGridState();
                state.OldTable = ((DataTable) FieldMappingGrid.DataSource).Copy();
                FieldMappingGridState = state;
            } else if (e.ButtonBarItem.Tooltip == "Save Changes") {
                SaveChangesToMappingGrid();
            } else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.RefreshButton) {
                SaveChanges();
                e.Handled = false;
                
            } else if (e.ButtonBarItem.Tooltip == "Cancel Changes") {
                FieldMappingGridState state = FieldMappingGridState;
                FieldMappingGrid.DataSource = state.OldTable;
                SaveToggleSetupPanel();
            }
        }

        /// <summary>
        /// The grid's own row update is cancelled. Edits are read from the cell controls by
        /// SaveChanges instead.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e) {
            e.Cancel = true;
            e.Handled = true;
        }

        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e) {
            try {
                // The Tag is the state stored by SaveGridToTransform when it asked for
                // confirmation. Any other object raises an error that ends up in the error report.
                if (e.Tag is FieldMappingGridState) {
                    FieldMappingGridState state = e.Tag as FieldMappingGridState;
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) {
                        // On confirm, the held revisions are propagated for the edited table. The
                        // record is found by using the table name as a hash. The panel is then
                        // closed and the transform committed in the same way as
                        // SaveChangesButton_Click. On cancel, edit mode is set again so the user
                        // stays in the grid with the tabs locked.
                        JobDefinition.ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
                        TableTransformAdapter.PropagateRevisionsCallBack
                            (_transformDef, tableAdapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
                        SaveToggleSetupPanel();
                        CommitPendingChanges();
                        _transformDef.TransformValiditor =
                            new HeirarchyTransformValidator();
                        _transformDef.CommitChanges();
                        _transformDef.BeginTransaction();
                        TriggerChildTransformUIRefresh(state.RevisionList);
                    } else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel) {
                        FieldMappingGridEditMode = true;
                    }
                } else {
                    throw new Exception("Unknown object type in SaveCallBack");
                }
            } catch (Exception exception) {
                HandleSingleError(exception.Message);
            }
        }


        /// <summary>
        /// Does nothing when no revisions were made. Otherwise it signals the hashes of all
        /// descendant transforms so their pages can refresh.
        /// </summary>
        private void TriggerChildTransformUIRefresh(RevisionList revisionList) {
            if (revisionList == null || revisionList.Count == 0) {
                return;
            }
            TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
        }

        /// <summary>
        /// Data source for the root list: each record's id as text and its hash as value. Code
        /// elsewhere compares this list's selection by text.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers() {
            ListItemCollection items = new ListItemCollection();
            foreach (TransformRecordDefinition transformRecordDefinition in _transformDef) {
                items.Add(new ListItem(transformRecordDefinition.RecordId, transformRecordDefinition.HashCode));
            }
            return items;
        }

        

        /// <summary>
        /// The parent list is the copy-children list with a blank first item meaning no parent. Its
        /// items are cleared before the new collection is built.
        /// </summary>
        protected ListItemCollection ParentTransactionIdentifiers() {
            ParentTransactionIdDropDown.Items.Clear();
            ListItemCollection items = GetRecordsToCopyChildren();
            items.Insert(0, new ListItem(string.Empty, string.Empty));
            return items;
        }

        /// <summary>
        /// Lists the root record, then its descendants depth first, leaving out any whose id also
        /// exists in the previous transform. For example, root R with a copied child C1 and a new
        /// child N1 gives R and N1. The root item's value is its id, while the others carry their
        /// hash.
        /// </summary>
        protected ListItemCollection GetRecordsToCopyChildren() {
            ListItemCollection items = new ListItemCollection();
            string heirarchyFldValue = HeirarchyFieldDropDownValue;
            TransformRecordDefinition heirRecDef = _transformDef[heirarchyFldValue];
            List<TransformRecordDefinition> childRecDefs = new List<TransformRecordDefinition>();
            items.Add(new ListItem(heirRecDef.RecordId, heirarchyFldValue));
            GetAllChildTransforms(heirRecDef, childRecDefs);
            for (int i = 0; i < childRecDefs.Count; i++) {
                TransformRecordDefinition childRecDef = childRecDefs[i];
                if (!_parentTransformDef.HasRecord(childRecDef.RecordId)) {
                    items.Add(new ListItem(childRecDef.RecordId, childRecDef.HashCode));
                }
            }
            return items;
        }

        /// <summary>
        /// Pre-order recursion: each child is added before its own children.
        /// </summary>
        private void GetAllChildTransforms(TransformRecordDefinition recDef, List<TransformRecordDefinition> result) {
            foreach (TransformRecordDefinition childRecDef in recDef.ChildrenRecords) {
                result.Add(childRecDef);
                GetAllChildTransforms(childRecDef, result);
            }
        }

        /// <summary>
        /// True when the previous transform has records whose parent is the root id. SaveOptions
        /// keeps the copy-children option only in that case.
        /// </summary>
        protected bool MakeTranIdHasChildren() {
            List<TransformRecordDefinition> parentRecords =
                _parentTransformDef.TransformRecordsByParent(HeirarchyFieldDropDownValue);
            return parentRecords.Count > 0;
        }

        public HeirarchyTransform() {
        }

        protected string GetFieldText(GridCell gridCell) {
            return gridCell.StyleInfo.FormattedText;
        }

        /// <summary>
        /// Converts the raw cell value to bool.
        /// </summary>
        protected bool GetBoolFieldValue(GridCell gridCell) {
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }

        /// <summary>
        /// A cell whose text does not parse, such as "abc", yields zero instead of an error.
        /// </summary>
        protected decimal GetNumericFieldValue(GridCell gridCell) {
            decimal value;
            if (decimal.TryParse(gridCell.StyleInfo.Text, out value)) {
                return value;
            }
            return decimal.Zero;
        }

        protected TransformDefinition GetTransformDef() {
            return _transformDef;
        }


        private void DisplayResults() {
            // The job is validated for unique record ids and non-cyclical records before the
            // preview is drawn. Errors from the refresh go to this control's ErrorReport.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport; 
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private bool IsTransformSetup() {
            // True when the transform is new or has no root id stored. Page_Load then skips
            // restoring saved settings.
            return _isNewTransform || _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT) == string.Empty;
        }

        private void SetRemoveControlStatus() {
            // Compares display texts: when the current record is the root, for example both "A",
            // its parent cannot be changed and it cannot be deleted.
            bool value = TransactionIdentifierDropDown.SelectedItem.Text != TransactionIdDropDown.SelectedItem.Text;
            ParentTransactionIdDropDown.Enabled = value;
            DeleteButton.Enabled = value;
        }

        private void SetHeirarchyDropDownStatus() {
            // The root can be changed only while nothing depends on it. That means no child
            // transforms, no records under the root and at most one top-level record. For example,
            // two records with an empty parent lock the list.
            bool value = true;
            
            if (_transformDef.ChildrenTransforms.Count > 0) {
                value = false;
            } else if (_transformDef.TransformRecordsByParent(HeirarchyFieldDropDownValue).Count != 0) {
                value = false;
            } else if (_transformDef.TransformRecordsByParent(string.Empty).Count > 1) {
                value = false;
            } 
            TransactionIdentifierDropDown.Enabled = value;
        }

        /// <summary>
        /// Swaps the setup and mapping panels and forces both update panels to redraw in the
        /// partial postback.
        /// </summary>
        private void ToggleSetupEditHeirarchyPanel(bool showEditPanel) {
            HeirarchySelectionPanel.Visible = !showEditPanel;
            FieldMappingPanel.Visible = showEditPanel;
            HeirarchySelectionUpdatePanel.Update();
            FieldMappingGridUpdatePanel.Update();
        }

        /// <summary>
        /// Finds the stored parent of the current record in the parent list by text. It returns -1
        /// when the parent is absent, which clears the selection. A blank parent matches the blank
        /// first item.
        /// </summary>
        private int ParentRecordIdSelectedIndex() {
            string parentRecordId = _transformDef[CurrentRecordIdDropDownValue].ParentRecordId;
            ListItem parentRecordIdListItem = ParentTransactionIdDropDown.Items.FindByText(parentRecordId);
            if (parentRecordIdListItem != null) {
                return ParentTransactionIdDropDown.Items.IndexOf(parentRecordIdListItem);
            }
            return -1;
        }

        /// <summary>
        /// A saved record builds its grid from its own hash. An id not yet in the transform takes
        /// the previous transform's root record as its layout, with a new hash from the job
        /// definition. SaveGridToTransform later looks the record up by the table's name as a hash.
        /// </summary>
        private void UpdateMappingGrid() {
            string transactionIdValue = TransactionIdDropDown.SelectedItem.Text;
            string recordHash = string.Empty;
            TransformRecordDefinition recDef;
            if (_transformDef.HasRecord(transactionIdValue)) {
                recDef = _transformDef[transactionIdValue];
                recordHash = recDef.HashCode;
            } else {
                recDef = _parentTransformDef.RecordDefById(TransactionIdentifierDropDown.SelectedItem.Text);
                recordHash = _transformDef.JobDefinition.GenerateHash();
            }
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), recDef, recordHash);
        }

        /// <summary>
        /// Cell edits are pushed into the records first, then the bound table is paired with the
        /// snapshot taken when editing started. That snapshot is in session only after Start Edit
        /// or the Edit button. A false result means a confirmation is pending or the write failed,
        /// and the edit panel stays open.
        /// </summary>
        private bool SaveChangesToMappingGrid() {
            bool success = false;
            SaveChanges();
            FieldMappingGridState state = FieldMappingGridState;
            state.NewTable = (DataTable)FieldMappingGrid.DataSource;
            success = SaveGridToTransform(state);
            if (success) {
                SaveToggleSetupPanel();
            }
            return success;
        }

        /// <summary>
        /// Leaving edit mode re-enables the tabs and drops the session snapshot. It also checks the
        /// root lock again, since a saved record may now hang under the root.
        /// </summary>
        private void SaveToggleSetupPanel() {
            ToggleSetupEditHeirarchyPanel(false);
            FieldMappingGridEditMode = false;
            FieldMappingGridState = null;
            SetHeirarchyDropDownStatus();
        }

        /// <summary>
        /// Does nothing outside edit mode. For each row bound to a record, the input control inside
        /// the first child of each cell is found by type. Name cells use a TextBox, key cells a
        /// NumericTextbox and import-flag cells a CheckBox. Each value is written under the
        /// column's mapping name between BeginEdit and EndEdit.
        /// </summary>
        private void SaveChanges() {
            if (FieldMappingGridEditMode) {
                
                foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows) {
                    if (row as GridRow != null) {
                        GridRow gridRow = row as GridRow;
                        if (gridRow.Record != null) {
                            Record record = gridRow.Record;
                            record.BeginEdit();
                            // The flag makes the loop skip only the first cell of each row.
                            bool first = false;
                            foreach (GridCell cell in ((TableRow) gridRow).Cells) {
                                if (!first) {
                                    first = true;
                                } else {

                                    if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_NAME) {
                                        TextBox txt = null;
                                        foreach (Control item in cell.Controls[0].Controls) {
                                            if (item as TextBox != null) {
                                                txt = item as TextBox;
                                                break;
                                            }
                                        }
                                        record.SetValue(cell.ColumnDescriptor.MappingName, txt.Text);
                                    }

                                    if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                                        NumericTextbox key = null;
                                        foreach (Control item in cell.Controls[0].Controls) {
                                            if (item as NumericTextbox != null) {
                                                key = item as NumericTextbox;
                                                break;
                                            }
                                        }
                                        record.SetValue(cell.ColumnDescriptor.MappingName, key.Value);
                                    } else if (cell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) {
                                        CheckBox importFlagChkBox = null;
                                        foreach (Control item in cell.Controls[0].Controls) {
                                            if (item as CheckBox != null) {
                                                importFlagChkBox = item as CheckBox;
                                                break;
                                            }
                                        }
                                        record.SetValue(cell.ColumnDescriptor.MappingName, importFlagChkBox.Checked);
                                    }
                                }
                                
                            }
                            record.EndEdit();
                        }
                    }
                }
            } 
        }

        private void CommitPendingChanges() {
            // Audit, priority and options are saved, then the parent chosen in the list is set on
            // the current record. When the list has no selection, the parent is left as it is.
            this.AuditControl.Save();
            TransformPriorityControl.Save();
            SaveOptions();
            if (ParentTransactionIdDropDown.SelectedItem != null) {
                SetParentIdOnRecord(_transformDef.RecordDefById(CurrentRecordIdDropDownValue), ParentTransactionIdDropDown.SelectedItem.Text);
            }
        }

        private void DeleteAndRebindControls(string recordId) {
            // A saved record is deleted through a DeleteRecord revision, so dependent data and
            // transforms follow the change. An id never saved is only removed from the lists.
            if (_transformDef.HasRecord(recordId)) {
                RevisionPropagator revisionPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                RecordRevision rev = new RecordRevision(RevisionType.DeleteRecord);
                rev.RecordId = recordId;
               
                RevisionList revList = new RevisionList();
                revList.Add(rev);
                
                revisionPropagator.PropagateRevision(revList, true, null);
            }
            TransactionIdDropDown.Items.Remove(TransactionIdDropDown.Items.FindByText(recordId));
            ParentTransactionIdDropDown.Items.Remove(ParentTransactionIdDropDown.Items.FindByText(recordId));

            // After rebinding, the root becomes the current record again, so the parent list and
            // the enabled states are worked out for the root.
            TransactionIdentifierDropDown.DataBind();
            CopyChildTransactionsDropDown.DataBind();
            ParentTransactionIdDropDown.DataBind();

            CurrentRecordIdDropDownValue = HeirarchyFieldDropDownValue;
            SetDropDownValue(TransactionIdentifierDropDown, HeirarchyFieldDropDownValue, true);
            ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();
            SetHeirarchyDropDownStatus();
            SetRemoveControlStatus();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record chosen in the transaction list.
        /// </summary>
        private void InitialiseFieldGrid() {
            if (TransactionIdDropDown.SelectedItem != null) UpdateMappingGrid();
        }

        private void SaveTransformId() {
            // Copies the id from the id control into the transform.
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveOptions() {
            // Stores the root id. When the previous transform's root has children and the copy
            // target has changed, each of those child records in this transform is re-parented to
            // the chosen target. For example, with children C1 and C2 and target N1, both get
            // parent N1. When the root has no children, the option is removed.
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT, 
                TransactionIdentifierDropDown.SelectedItem.Text, false);
            if (MakeTranIdHasChildren()) {
                string previousValue =
                    _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
                string currentValue = CopyChildTransactionsDropDown.SelectedItem.Text;
                if (previousValue != currentValue) {
                    List<TransformRecordDefinition> childRecords = _parentTransformDef.TransformRecordsByParent(HeirarchyFieldDropDownValue);
                    for (int i = 0; i < childRecords.Count; i++) {
                        string recordId = childRecords[i].RecordId;
                        _transformDef[recordId].ParentRecordId = currentValue;
                    }
                    _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT, currentValue, false);
                }
            } else {
                _transformDef.Options.DeleteProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
            }
        }

        private bool SaveGridToTransform(FieldMappingGridState state) {
            DataTable table = state.NewTable;
            string tableName = table.TableName;
            
            // The root keeps the parent it has in the previous transform. Any other record takes
            // the parent chosen in the list.
            string recordId = TransactionIdDropDown.SelectedItem.Text;
            string parentId = string.Empty;
            if (recordId == TransactionIdentifierDropDown.SelectedItem.Text) {
                parentId = _parentTransformDef.RecordDefById(recordId).ParentRecordId;
            } else {
                parentId = ParentTransactionIdDropDown.SelectedItem.Text;
            }

            TransformRecordDefinition recDef = null;
            RecordRevision rev = null;
            // The table name is matched as a record hash. With no match, the record is created,
            // and a NewRecord revision carries its id, parent and hash into the save.
            if (_transformDef.HasRecordByHash(tableName)) {
                recDef = _transformDef.RecordDefByHash(tableName);
            } else {
                recDef = _transformDef.CreateTransformRecord(recordId, parentId);
                rev = new RecordRevision(RevisionType.NewRecord);
                rev.RecordId = recordId;
                rev.ParentId = parentId;
                rev.RecordHash = recDef.HashCode;
            }
            SetParentIdOnRecord(recDef, parentId);

            JobDefinition.ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
            JobDefinition.Revisioning.RevisionList revList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter, table, recDef, rev, true, false);


            // Destructive revisions that carry messages hold the save back: the state goes to the
            // callback control's Tag, a confirmation is shown and false is returned. Destructive
            // revisions without messages continue like any other.
            if (revList.HasDestructiveRevisions) {
                List<string> msgs = new List<string>();
                foreach (RecordRevision revision in revList) {
                    if (!string.IsNullOrEmpty(revision.Message)) {
                        msgs.Add(revision.Message);
                    }
                }
                state.RevisionList = revList;
                if (msgs.Count > 0) {
                    DestructiveChangesSaveCallBack.SetMessages(msgs);
                    DestructiveChangesSaveCallBack.Tag = state;
                    DestructiveChangesSaveCallBack.ShowSave(null);
                    return false;
                }
               
            }
            TriggerChildTransformUIRefresh(revList);
            return true;
        }

        private void SetParentIdOnRecord(TransformRecordDefinition recDef, string parentId) {
            // The record named as the root in the stored options never has its parent changed
            // here.
            if (recDef.RecordId != _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT)) {
                recDef.ParentRecordId = parentId;
            }
        }

        

        private void BindSettingsToControl() {
            try {
                // Restores a saved setup when a root id is stored. It selects the root and checks
                // its lock, then fills the record list with the root and its new descendants and
                // makes the root current.
                TransactionIdentifierDropDown.DataBind();

                string heirarchyTransactionId =
                    _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT);
                if (heirarchyTransactionId != string.Empty) {
                    TransformRecordDefinition currRec = _transformDef.RecordDefById(heirarchyTransactionId);
                    SetDropDownValue(TransactionIdentifierDropDown, heirarchyTransactionId, true);
                    HeirarchyFieldDropDownValue = heirarchyTransactionId;
                    SetHeirarchyDropDownStatus();

                    TransactionIdDropDown.DataSource = GetRecordsToCopyChildren();
                    TransactionIdDropDown.DataBind();
                    TransactionIdDropDown.SelectedIndex = 0;
                    CurrentRecordIdDropDownValue = TransactionIdDropDown.SelectedItem.Text;

                    ParentTransactionIdDropDown.DataBind();
                    // The root has no parent in this list, so the blank item is selected.
                    for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++) {
                        if (ParentTransactionIdDropDown.Items[i].Text == string.Empty) {
                            ParentTransactionIdDropDown.SelectedIndex = i;
                        }
                    }

                    CopyChildTranPanel.DataBind();
                    string childTransaction =
                        _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
                    // Restores the stored copy-children target by matching item text; with no
                    // match, the list keeps its default selection.
                    if (childTransaction != string.Empty) {
                        for (int i = 0; i < CopyChildTransactionsDropDown.Items.Count; i++) {
                            if (CopyChildTransactionsDropDown.Items[i].Text == childTransaction) {
                                CopyChildTransactionsDropDown.SelectedIndex = i;
                            }
                        }
                    }
                    // The grid starts on the root record's table. Any error in a stored setup is
                    // reported with the setup-invalid message instead of breaking the page.
                    FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), currRec.HashCode);
                    HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Text;
                } 
            } catch (Exception ex) {
                HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Selects the first item whose text, or value when isText is false, equals the given
        /// string. It returns false and leaves the selection unchanged when none matches.
        /// </summary>
        private bool SetDropDownValue(DropDownList dd, string value, bool isText) {
            for (int i = 0; i < dd.Items.Count; i++) {
                string itemValue = isText ? dd.Items[i].Text : dd.Items[i].Value;
                if (itemValue == value) {
                    dd.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }



        private void HandleTransformError(Exception ex) {
            // Errors gathered on the job definition take priority over the exception message. The
            // list is copied before it is cleared, so the next save starts with no errors.
            if (_jobDef.Errors.Count > 0) {
                HandleErrorList(new ArrayList(_jobDef.Errors));
            } else {
                HandleSingleError(ex.Message);
            }
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs) {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message) {
            ErrorReport.AddError(message);
        }

        /// <summary>
        /// The host calls these setup members before Page_Load, which needs the transform, the
        /// previous transform and the job definition.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew) {
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition() {
            return _transformDef;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef) {
            _parentTransformDef = parentTranDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition) {
            _jobDef = jobDefinition;
        }
    }
}

/*
 * Provides the web user control for setting up a flatten transform: choosing which record of the
 * parent transform to flatten to, the join options, and the field-mapping grid. The host hands
 * over the transform, parent transform and job definition through ITransformUISetup before the
 * page loads. Page_Load then pushes the transform to the child controls, fills the drop-down on
 * the first request, and reloads the grid from the stored flatten target on every request. Grid
 * edits are tracked by a view-state edit flag and a session-held FieldMappingGridState, and
 * destructive saves wait for a confirmation callback. Any change that rebuilds records signals
 * every descendant transform to refresh its UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Autofac;
using Pelrobex.IManWebUI.Controls.TransformHelpers;
using Pelrobex.IManWebUI.Models;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.InternalServices.Client;
using Pelrobex.Resources;
using Pelrobex.Utils.Messaging;
using Pelrobex.Utils.Xml;
using Syncfusion.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using ITransformTableAdapter = Pelrobex.JobDefinition.ITransformTableAdapter;
using JobDefinition = Pelrobex.JobDefinition.JobDefinition;
using TransformDefinition = Pelrobex.JobDefinition.TransformDefinition;
using FlattenTransformSetup = Pelrobex.JobDefinition.FlattenTransformSetup;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition;
using Pelrobex.IManWebUI.Controls;
using AuditControl = Pelrobex.IManWebUI.AuditControl;
using DescriptionControl = Pelrobex.IManWebUI.DescriptionControl;

namespace Pelrobex.IManWebUI
{
    public partial class FlattenTransform : System.Web.UI.UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "FlattenTransform";
        /// <summary>
        /// View-state key for the grid's edit-mode flag, so the flag survives postbacks of the same
        /// page.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "FlattenTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "FlattenTransformHeirarchyFieldDropDownValue";
        /// <summary>
        /// Although named as a view-state key, it is passed to HttpSessionHelper together with the
        /// transform definition to hold the grid's edit-session state.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "FlattenTransformFieldMapDataState";

        private readonly List<ITemplate> templatesList = new List<ITemplate>();

        private bool _isNewTransform;
        /// <summary>
        /// Supplied through ITransformUISetup.JobDefinition; its validator runs before a preview
        /// and its error list is reported, then cleared, after a failed save.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Supplied through ITransformUISetup.PreviousTransform; its records fill the flatten-to
        /// drop-down, and the flatten setup is initialised against it.
        /// </summary>
        private TransformDefinition _parentTransformDef;
        /// <summary>
        /// Supplied through ITransformUISetup.Transform; Page_Load dereferences it at once, so the
        /// host must set it before the control loads.
        /// </summary>
        private TransformDefinition _transformDef;

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button RefreshPreviewButton;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel FlattenSelectionUpdatePanel;
        /// <summary>
        /// Item text is a parent record id and item value its hash code; the options store the
        /// text.
        /// </summary>
        protected DropDownList TransactionIdentifierDropDown;
        protected Panel V3Controls;
        protected CheckBox UseV3ChkBox;
        protected CheckBox StrictJoinChkBox;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected GridGroupingControl FieldMappingGrid;
        protected UpdatePanel ButtonP2UpdatePanel;
        protected Button FldMapRefreshBtn;
        protected Button FldMapSaveBtn;
        protected Button FldMapCloseBtn;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected AuditControl AuditControl;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        #region Properties accessible via viewstate

        /// <summary>
        /// A missing view-state entry reads as false, so a fresh page starts outside edit mode.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                var vsVal = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return vsVal != null && (bool) vsVal;
            }
            set { ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value; }
        }

        /// <summary>
        /// While editing, the first and third tabs and the three field-map buttons are disabled;
        /// the second tab stays enabled either way. The model is sent to the client as JSON inside
        /// a startup script.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel model = new TransformLayoutModel();
            model.TabsEnabled = new[] {!gridEditMode, true, !gridEditMode};
            model.Controls = new List<CtlEnable>()
            {
                new CtlEnable() {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable() {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable() {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode}
            };

            string jsonModel = JSONConverter.SerializeObject(model);

            // The script calls enableControls only when the client-side _tfmLayout object is
            // truthy.
            string scriptText = "if (_tfmLayout) { _tfmLayout.enableControls(" + jsonModel + "); };";

            // ScriptManager keeps one script per type and key, so the GUID makes the key unique
            // and lets repeated calls in one response all register.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), scriptText,
                true);
        }

        private bool V3LogicEnabled
        {
            get
            {
                // An absent option gives false without reading it as a bool; the option must exist
                // and read as true.
                return _transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT) 
                    && _transformDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT);
            }
        }

        private FieldMappingGridState FieldMappingGridState
        {
            // The as-cast yields null when nothing, or something of another type, is stored.
            get { return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState; }
            set { HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value); }
        }

        #endregion

        /// <summary>
        /// Both this and TableAdapterFactory must be assigned before load, since
        /// InitialiseFieldGrid uses them on every request.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each request builds new control instances, so the child controls receive the
            // transform definition every time, not only on the first load.
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                // The drop-down must be filled first, because BindSettingsToControl selects its
                // item by matching text.
                SetTransactionIdentifiers();

                BindSettingsToControl();

                DataBind();

                AuditControl.DataBind();
                DescriptionControl.DataBind();
                this.TranformModelSignaler.DataBind();
            }

            // Runs on postbacks too, so the grid has its table before event handlers read or
            // replace its data source.
            InitialiseFieldGrid();
            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            // These are the standard WebForms hidden fields that __doPostBack fills with the
            // control that raised the postback.
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");

            // A request with no event target becomes an empty string, which never equals the
            // panel's id.
            eventTarget = eventTarget == null ? string.Empty : eventTarget;

            // When the grid's own update panel raised the postback, the grid is regenerated for
            // the record whose id is stored as the flatten target.
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                string flattenTo = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);

                TransformRecordDefinition transRecDef = _transformDef[flattenTo];

                LoadMappingGrid(transRecDef.HashCode);
            }
        }

        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Regeneration happens only if the selection differs from the stored target; Update
            // then sends the panel's new content in the partial-page response.
            UpdateMappingGrid();
            FieldMappingGridUpdatePanel.Update();
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Screen values are copied into the definition first, so the commit includes them.
                CommitPendingChanges();

                DescriptionControl.Save();

                _transformDef.CommitChanges();
                // A new transaction is opened right after the commit so later edits are tracked
                // again.
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // The drop-down choice is applied first, so the preview uses the selected flatten
                // target; any failure is reported with its message only.
                UpdateMappingGrid();
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void TransformSetupTabStrip_OnClick(object sender, EventArgs e)
        {
            // Copies the screen's edits into the definition before the tab changes, so the other
            // tabs work on current values.
            CommitPendingChanges();
        }

        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Marked handled up front; only the break-item branch hands the event back to the
            // grid.
            e.Handled = true;

            // Branches are chosen by the button's tooltip text, so renaming a tooltip breaks its
            // branch.
            if (e.ButtonBarItem.Tooltip == "Start Edit")
            {
                FieldMappingGridEditMode = true;
                
                var state = new FieldMappingGridState();
                // Copy takes a separate snapshot, so Cancel Changes can restore it after the live
                // table has been edited.
                state.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();
                this.FieldMappingGridState = state;
            }
            else if (e.ButtonBarItem.Tooltip == "Save Changes")
            {
                // The values in the cell controls are read into the grid records before the table
                // is taken as the new state.
                SaveChanges();

                var state = this.FieldMappingGridState;
                state.NewTable = (DataTable)FieldMappingGrid.DataSource;
                // A false result means a confirmation dialog is pending, so the grid stays in edit
                // mode until the callback answers.
                FieldMappingGridEditMode = !SaveGridToTransform(state);
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.ButtonBarBreak)
            {
                SaveChanges();
                // Leaves the event unhandled so the grid runs its own processing after the cell
                // values are saved.
                e.Handled = false;
            }
            else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
            {
                var state = this.FieldMappingGridState;
                // Restores the snapshot taken at Start Edit; the session state is then dropped.
                FieldMappingGrid.DataSource = state.OldTable;
                this.FieldMappingGridState = null;
                FieldMappingGridEditMode = false;
            }
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender,
            GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid never writes rows itself; values are copied from the cell controls by
            // SaveChanges instead.
            e.Cancel = true;
            e.Handled = true;
        }

        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                // The tag is the state SaveGridToTransform attached before showing the dialog; any
                // other tag is reported as an error.
                if (e.Tag is FieldMappingGridState)
                {
                    var state = e.Tag as FieldMappingGridState;
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        ITransformTableAdapter tableAdpater = TableAdapterFactory.Get(_transformDef);

                        // The record definition is found by the new table's name, which is treated
                        // as a record hash.
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, tableAdpater,
                            state.NewTable,
                            _transformDef.RecordDefByHash(state.NewTable.TableName), null,
                            state.RevisionList);

                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = false;
                        this.FieldMappingGridState = null;
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        FieldMappingGrid.ReCreateChildControls = true;
                        // On cancel the state is kept and edit mode stays on, so the user can
                        // alter the grid and save again.
                        FieldMappingGridEditMode = true;
                    }

                    // Signals descendants after either choice; with a non-null list, only when the
                    // list has entries.
                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else
                {
                    throw new Exception("Unknown object type in SaveCallBack");
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        #region Help Functions

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The script file and startup call are registered only when the use-V3 option is
            // present and true; the fixed key keeps a single registration per page.
            if (V3LogicEnabled)
            {
                ScriptUtils.RegisterClientScript(this, "/js/FlattenTransformLogicControl.js", true);

                string scriptText = String.Format(
                    "var flattenTransformLogicControl = new FlattenTransformLogicControl('{0}', '{1}', '{2}');",
                    UseV3ChkBox.ClientID, StrictJoinChkBox.ClientID, IManAdmin.FLATTEN_V3_LOGIC_DISABLE);
                string startupFuncKey = "FlattenTransformLogicControlStartup";

                ScriptManager.RegisterStartupScript(this, typeof(FlattenTransform), startupFuncKey, scriptText, true);
            }
        }

        private void DisplayResults()
        {
            // Their return values are not read here; if either throws, the preview is not
            // refreshed and RefreshPreview_Click reports the message.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void SetFlattenToDropDownStatus()
        {
            // Locked once any child transform exists, because changing the target deletes and
            // rebuilds this transform's records.
            TransactionIdentifierDropDown.Enabled = _transformDef.ChildrenTransforms.Count == 0;
        }

        private void UpdateMappingGrid()
        {
            // Compared by text, the same form SaveOptions stores: with A stored, selecting B
            // rebuilds everything, while reselecting A does nothing.
            var selVal = TransactionIdentifierDropDown.SelectedItem.Text;

            // If the selected value has changed then need to regenerate the underlying 
            // transform table and the control display
            if (selVal != _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT))
            {
                // Stores the new target first, so the options already name it when the records are
                // rebuilt from the parent.
                SaveOptions();

                _transformDef.DeleteAllRecords();

                ((ITransformSetup) new FlattenTransformSetup()).InitialiseTransform(_transformDef, _parentTransformDef);

                FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef,
                    TableAdapterFactory.Get(_transformDef), _transformDef[selVal].HashCode);

                // Called with no revision list, so every descendant is always signalled.
                TriggerChildTransformUIRefresh();
            }
        }

        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();

            // Enumerating the parent transform yields its record definitions, one drop-down item
            // each.
            foreach (TransformRecordDefinition trd in _parentTransformDef)
            {
                TransactionIdentifierDropDown.Items.Add(new ListItem(trd.RecordId, trd.HashCode));
            }
        }

        private void LoadMappingGrid(string hashId)
        {
            // Replaces the grid's data source with a table generated for the record with the given
            // hash.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef,
                TableAdapterFactory.Get(_transformDef), hashId);
        }

        protected bool GetBooleanProperty(string propertyName)
        {
            bool boolValue = true;
            int intValue = 0;

            var strValue = _transformDef.Options.GetProperty(propertyName);

            // A failed TryParse sets its output to false, so the initial true never survives:
            // "True" gives true, "0" gives false, "5" gives true, and "yes" or a missing value
            // gives false.
            if (!Boolean.TryParse(strValue, out boolValue))
            {
                if (Int32.TryParse(strValue, out intValue))
                {
                    return Convert.ToBoolean(intValue);
                }
            }
            
            return boolValue;
        }


        protected string GetFieldText(GridCell gridCell)
        {
            // Returns the cell's text as the grid formats it for display, not its raw value.
            return ((GridStyleInfo) gridCell.StyleInfo).FormattedText;
        }

        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(((GridStyleInfo) gridCell.StyleInfo).CellValue);
        }

        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            // The cell holds the enum's description text, which is converted back to the
            // IntManFieldTypeEnum member and then to its integer value.
            return Convert.ToInt32(
                (IntManFieldTypeEnum) ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),
                    ((GridStyleInfo) gridCell.StyleInfo).CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            // Each pair holds an enum member and its description, the form the type cells display.
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        private void SaveChanges()
        {
            // Outside edit mode the cells hold no editing controls, so nothing is read.
            if (FieldMappingGridEditMode)
            {
                foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
                {
                    // If not real data row skip to next
                    if (row is GridRow)
                    {
                        var gridRow = row as GridRow;

                        // Rows without a record, such as caption or summary rows, are skipped.
                        if (gridRow.Record != null)
                        {
                            // We have a data row to interogate/save
                            var rec = gridRow.Record;
                            // BeginEdit and EndEdit bracket the writes, so each record takes its
                            // new values as one edit.
                            rec.BeginEdit();
                            bool isHeaderRow = false;

                            foreach (GridCell singleCell in gridRow.Cells)
                            {
                                if (!isHeaderRow)
                                {
                                    isHeaderRow = true; // Skip the first cell
                                    continue;
                                }

                                if (singleCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_NAME)
                                {
                                    TextBox box = null;

                                    // The cell's first child holds the editor; the first TextBox
                                    // found in it supplies the name.
                                    foreach (Control currentControl in singleCell.Controls[0].Controls)
                                    {
                                        if (currentControl is TextBox)
                                        {
                                            box = currentControl as TextBox;
                                            break;
                                        }
                                    }

                                    // The value is written under the column's mapping name, which
                                    // is the table column it is bound to.
                                    rec.SetValue(singleCell.ColumnDescriptor.MappingName, box.Text);
                                }
                                else if (singleCell.ColumnDescriptor.Name ==
                                         GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                                {
                                    CheckBox check = null;

                                    // The first CheckBox in the cell's first child supplies the
                                    // import flag.
                                    foreach (Control currentControl in singleCell.Controls[0].Controls)
                                    {
                                        if (currentControl is CheckBox)
                                        {
                                            check = currentControl as CheckBox;
                                            break;
                                        }
                                    }

                                    rec.SetValue(singleCell.ColumnDescriptor.MappingName, check.Checked);
                                }
                            }

                            rec.EndEdit();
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
            // SaveOptions here only records the drop-down text as the target; rebuilding records
            // for a new target is left to UpdateMappingGrid.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveOptions();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record stored as the flatten target.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            TransformRecordDefinition transRecDef = _transformDef.RecordDefById(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT));
            // When no record carries the stored id, no table is generated for the grid on this
            // request.
            if (transRecDef != null) LoadMappingGrid(transRecDef.HashCode);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = this.TransformIdControl.TransformId;
        }

        private void SaveOptions()
        {
            // The target is stored as the record id text, not the hash value of the drop-down
            // item.
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT,
                TransactionIdentifierDropDown.SelectedItem.Text, false);
            // Stored as the bool's string form, so a checked box gives "True" and an unchecked one
            // "False".
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT,
                StrictJoinChkBox.Checked.ToString(), false);

            // The V3 option is only updated when it already exists and its panel is shown; it is
            // never added here.
            if (_transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT) && V3Controls.Visible)
            {
                _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT,
                    UseV3ChkBox.Checked.ToString(), false);
            }
        }

        /// <summary>
        /// Returns true when the save needs no confirmation or there is no new table, and false
        /// when a confirmation dialog has been shown.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                var tableAdapter = TableAdapterFactory.Get(_transformDef);

                var revList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter,
                    state.NewTable, false);

                // Destructive revisions that carry no message do not stop the save; it goes on to
                // signal the descendants and return true.
                if (revList.HasDestructiveRevisions)
                {
                    var messageList = new List<string>();

                    foreach (RecordRevision record in revList)
                    {
                        if (!String.IsNullOrEmpty(record.Message))
                        {
                            messageList.Add(record.Message);
                        }
                    }

                    // Kept in the state so the confirmation callback can pass the same revisions
                    // on when it propagates them.
                    state.RevisionList = revList;

                    if (messageList.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(messageList);
                        DestructiveChangesSaveCallBack.Tag = state;
                        // The state rides on the dialog's Tag and comes back in
                        // DestructiveChangesSaveCallBack_Confirm.
                        DestructiveChangesSaveCallBack.ShowSave(null);

                        return false;
                    }
                }

                // Signals descendants only when the revision list has entries.
                TriggerChildTransformUIRefresh(revList);
            }

            return true;
        }

        private void SetFlattenTranIdDropDown(string flattenToRec)
        {
            // The loop does not stop at a match, so with duplicate texts the last one is selected;
            // with no match the selection is left unchanged.
            for (int i = 0; i < TransactionIdentifierDropDown.Items.Count; i++)
            {
                if (TransactionIdentifierDropDown.Items[i].Text == flattenToRec)
                {
                    TransactionIdentifierDropDown.SelectedIndex = i;
                }
            }
        }

        private void BindSettingsToControl()
        {
            try
            {
                // Read once and used both to select the drop-down item and to load the grid.
                var selVal = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
                SetFlattenTranIdDropDown(selVal);
                SetFlattenToDropDownStatus();

                if (V3LogicEnabled)
                {
                    V3Controls.Visible = true;
                    UseV3ChkBox.Enabled = true;

                    // With V3 logic on, the strict-join box starts disabled and the use-V3 box
                    // enabled; the client script built in OnPreRender receives both boxes' ids.
                    StrictJoinChkBox.Enabled = false;
                }
                else
                {
                    V3Controls.Visible = false;
                }

                StrictJoinChkBox.Checked =
                    _transformDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT);

                // The indexer looks the record up by id; a failure here is caught and reported as
                // an invalid definition.
                TransformRecordDefinition transRecDef = _transformDef[selVal];
                LoadMappingGrid(transRecDef.HashCode);
            }
            catch (Exception e)
            {
                HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine,
                    e.Message));
            }
        }

        // Notify ALL child transforms to rebuild their UI that depends on this data
        private void TriggerChildTransformUIRefresh(RevisionList revisionList = null)
        {
            // A null list always signals, while a list signals only when it has entries, so a save
            // that yields no revisions refreshes nothing.
            if (revisionList == null || revisionList.Count != 0)
            {
                // Sends the hashes of every descendant, not just the direct children.
                TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }

        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                // The job's collected errors are preferred over the exception message; ArrayList
                // copies them, so clearing afterwards does not empty the report.
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }

            // Cleared in either case, so old errors are not reported again after the next failure.
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        #region Interface Implementations

        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            // Called by the host before the control loads; Page_Load depends on this definition
            // being set.
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return this._transformDef;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
            // The parent must be set before the first load, since its records fill the drop-down.
            _parentTransformDef = parentTranDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        #endregion
    }
}

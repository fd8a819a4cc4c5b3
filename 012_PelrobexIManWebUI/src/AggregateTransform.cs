/*
 * Drives an editor page for an aggregate transform, where the user picks one of the transform's
 * records, keeps a set of calculated records under it and edits the field mapping of each one in a
 * Syncfusion grid. The host first hands over the transform, parent transform and job definition
 * through ITransformUISetup, and Page_Load then pushes the transform into the child controls and
 * binds the record drop-down and calculated-record list. Edit flags and the selected record hash
 * live in ViewState, while snapshots of the record being edited live in session through
 * HttpSessionHelper. Calculated records are XML nodes kept in a container node under the selected
 * record's XML. Saving copies control values into the transform definition and commits it, and
 * errors are routed to the ErrorReport control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Windows.Utils.Controls.Controls.Grid;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Control = System.Web.UI.Control;

namespace Pelrobex.IManWebUI
{
    public partial class AggregateTransform : UserControl, ITransformUISetup
    {
        private const string EDIT_CTL_VBSCRIPT_EVAL = "VBScriptEvaluatorCtrl";
        private const string EDIT_CTL_MULTIVAL_CHK_BOX = "MultiValChkBox";
        /// <summary>
        /// Keys for the session and ViewState entries used by the properties below; each key holds
        /// one value for the lifetime of the page state.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "AggregateTransform";
        private const string SESSION_VAR_FLD_MAP_DATASOURCE_STATE = "AggregateTransformFieldMapDataState";
        private const string SESSION_VAR_CALC_REC_STATE = "AggregateTransformCalcRecordState";
        private const string VIEWSTATE_VAR_CALC_REC_ID = "AggregateTransformCurrentCalcRecViewId";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "AggregateTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_CALC_REC_EDIT_MODE = "AggregateTransformCalcRecEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "AggregateTransformHeirarchyFieldDropDownValue";
        /// <summary>
        /// Tooltip text that marks the grid's Insert-type bar buttons as row move buttons;
        /// FieldMappingGrid_BarButtonItemClicked compares against the up text only.
        /// </summary>
        private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
        private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";
        protected const string DELETE_RECORD_POST_EVENT = "DeleteRecordEvent";
        /// <summary>
        /// Filter text given to a brand new calculated record, so it starts with a condition that
        /// passes every record until the user changes it.
        /// </summary>
        private const string CALC_REC_DEFAULT_RECORD_FILTER = "True";

        /// <summary>
        /// Snapshot of the multi-value flag, eval flag and eval text of the field-mapping row being
        /// edited, taken when grid editing begins and kept in session across postbacks.
        /// </summary>
        [Serializable]
        public class RecordState
        {
            public bool EvalTest
            {
                get;
                set;
            }

            public bool MultiVals
            {
                get;
                set;
            }

            public string EvalText
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Name and filter expression of the calculated record open in the edit panel, built by
        /// InitCalcRecSetupPanel and dropped on save or cancel.
        /// </summary>
        [Serializable]
        public class CalcRecordState
        {
            public string CalcRecordName
            {
                get;
                set;
            }

            public string EvalText
            {
                get;
                set;
            }
        }

        protected Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected CheckBox VerboseLogCheckBox;
        protected UpdatePanel ButtonP1UpdatePanel;
        protected Button Button3;
        protected Button SaveP1Button;
        protected Button CloseP1Button;
        protected UpdatePanel TransactionUpdatePanel;
        protected Panel CalcRecSetupPanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected CheckBox DeleteChildRecordsChkBox;
        protected Panel CalcRecordsPanel;
        protected DropDownList CalcRecordsDropDownList;
        protected Button AddNewCalcRecButton;
        protected Button EditCalcRecButton;
        protected Controls.DeleteWithConfirmButton RemoveCalcRecButton;
        protected UpdatePanel ButtonP2UpdatePanel;
        protected Button RefreshPreview;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel CalcRecGridUpdatePanel;
        protected Panel CalcRecEditPanel;
        protected TextBox CalcRecordDescTextBox;
        protected RequiredFieldValidator CalcRecordDescTextBoxValidator;
        protected VBScriptEvaluatorControl CalcRecordScriptEval;
        protected UpdatePanel FieldGridUpdatePanel;
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected TextBox NameTB;
        protected DropDownList FieldTypeDropDown;
        protected CheckBox MultiValChkBox;
        protected VBScriptEvaluatorControl VBScriptEvaluatorCtrl;
        protected UpdatePanel ButtonP2FieldGridUpdatePanel;
        protected Button SaveCalcRec;
        protected Button CancelCalcRec;
        protected AuditControl AuditControl;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button FldMapRefreshBtn;
        protected Button FldMapSaveBtn;
        protected Button FldMapCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        bool isNewTransform;
        JobDefinition.JobDefinition jobDef;
        TransformDefinition parentTransformDef;
        TransformDefinition transformDef;
        private ArrayList templatesList = new ArrayList();

        /// <summary>
        /// True while a field-mapping row is in edit. A missing ViewState entry reads as false, so
        /// clearing the flag removes the entry. Setting it also enables or disables the record
        /// drop-down on the server and sends the matching client layout script.
        /// </summary>
        private bool FieldMappingGridEditMode
        { 
            get
            {
                var viewState = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return viewState != null && (bool)viewState;
            }
            set
            {
                if (value == false)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                    TransactionIdentifierDropDown.Enabled = true;
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                    TransactionIdentifierDropDown.Enabled = false;
                }
                SetControlStatus(true, value);
            }
        }

        /// <summary>
        /// True while the calculated-record edit panel is open. It calls SetControlStatus with
        /// fieldGridEdit false, so the Add and Edit calculated-record buttons stay enabled on the
        /// client while this flag alone is set.
        /// </summary>
        private bool CalcRecEditMode
        {
            get
            {
                var viewState = ViewState[VIEWSTATE_VAR_CALC_REC_EDIT_MODE];
                return viewState != null && (bool)viewState;
            }
            set
            {
                if (value == false)
                {
                    ViewState.Remove(VIEWSTATE_VAR_CALC_REC_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_CALC_REC_EDIT_MODE] = true;
                }
                SetControlStatus(false, value);
            }
        }

        /// <summary>
        /// Name attribute of the calculated record being edited. An empty string removes the
        /// ViewState entry, and IsNewCalcRecord treats the resulting null as a new record.
        /// </summary>
        private string CurrentEditCalcRecordId
        {
            get
            {
                return (string)ViewState[VIEWSTATE_VAR_CALC_REC_ID];
            }
            set
            {
                if (value == string.Empty)
                {
                    ViewState.Remove(VIEWSTATE_VAR_CALC_REC_ID);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_CALC_REC_ID] = value;
                }
            }
        }

        /// <summary>
        /// Hash code of the record chosen in the record drop-down, because TransactionIdentifiers
        /// uses HashCode as each item's value. Reads as empty when nothing has been stored yet.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                var heirarchyCtlDDVal = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return heirarchyCtlDDVal != null ? (string)heirarchyCtlDDVal : string.Empty;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        /// <summary>
        /// Session-held snapshot for the grid row being edited; the transform definition is passed
        /// along with the key to HttpSessionHelper. Null means no row edit is in progress.
        /// </summary>
        protected RecordState FieldMappingGridState
        {
            get { return HttpSessionHelper.GetSessionVariable(transformDef, SESSION_VAR_FLD_MAP_DATASOURCE_STATE) as RecordState; }
            set { HttpSessionHelper.SetSessionVariable(transformDef, SESSION_VAR_FLD_MAP_DATASOURCE_STATE, value); }
        }

        protected CalcRecordState CalculatedRecordState
        {
            get { return HttpSessionHelper.GetSessionVariable(transformDef, SESSION_VAR_CALC_REC_STATE) as CalcRecordState; }
            set { HttpSessionHelper.SetSessionVariable(transformDef, SESSION_VAR_CALC_REC_STATE, value); }
        }

        #region ITransformUISetup Members

        /// <summary>
        /// The host must call these setup members before Page_Load, which dereferences transformDef
        /// and jobDef without null checks.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            transformDef = tranDef;
            isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return transformDef;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
            parentTransformDef = parentTranDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            jobDef = jobDefinition;
        }

        #endregion

        // This is the adaptor containing the logic to transform transform field map
        public TableTransformAdapter TableTransformAdapter { get; set; }
        /// <summary>
        /// Supplies the table adapter for this transform, used both to build the grid table and to
        /// write it back.
        /// </summary>
        public TableAdapterFactory TableAdapterFactory { get; set; }

        #region Event Handlers

        /// <summary>
        /// Child controls get the transform on every request, not only the first, because their
        /// fields are not kept between requests. On first load an existing transform binds all its
        /// settings, while a new one only binds the record drop-down and remembers the first
        /// selection.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = transformDef;
            DescriptionControl.TransformDefinition = transformDef;
            AuditControl.AuditDefinition = transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = transformDef;
            PreviewGridControl.TransformDefinition = transformDef;
            if (CalcRecordScriptEval != null)
            {
                CalcRecordScriptEval.TransformDef = transformDef;
            }
            if (!IsPostBack)
            {
                if (!isNewTransform)
                {
                    BindSettingsToControl();
                }
                else
                {
                    TransactionIdentifierDropDown.DataBind();
                    HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                }

                AuditControl.DataBind();
                TransformPriorityControl.DataBind();
                DescriptionControl.DataBind();
            }

            // Runs on every request, including the first, after the controls above are set up.
            ProcessPostBack();
        }

        #region Processing the Postback

        /// <summary>
        /// Reads the postback target from the request parameters; a missing target becomes empty so
        /// the comparison below simply fails. When the postback came from TransactionUpdatePanel,
        /// the grid is reloaded for the stored record hash.
        /// </summary>
        private void ProcessPostBack()
        {
            var eventTarget = Request.Params.Get("__EVENTTARGET");

            Request.Params.Get("__EVENTARGUMENT");
            eventTarget = eventTarget == null ? string.Empty : eventTarget;

            var control = eventTarget;

            if (control == TransactionUpdatePanel.UniqueID)
            {
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        #endregion

        #region Field Mapping Grid Event Handlers

        /// <summary>
        /// Target Syncfusion Grid controls are Read-Only by default.   Thus, it is required to subscribe to
        /// the FT Grouping Table's events.   More specifically, CurrentRecordContextChange is subscribed
        /// so that discovery of whether the grid is Read-Only or being edited is observed. 
        /// </summary>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // BeginEdit records the row's values only when no snapshot exists yet, so a repeated
            // BeginEdit keeps the first one.
            if (e.Action == CurrentRecordAction.BeginEditCalled)
            {
                FieldMappingGridEditMode = true;
                if (FieldMappingGridState == null)
                {
                    FieldMappingGridState = new RecordState
                    {
                        MultiVals = Convert.ToBoolean(e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_MULTIVALS)),
                        EvalTest = Convert.ToBoolean(e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_IS_EVAL)),
                        EvalText = e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_EVAL_VALUE).ToString(),
                    };
                }
            }
            else if (e.Action == CurrentRecordAction.EndEditCalled)
            {
                // EndEdit is allowed only if there is no eval control in the form cell or its Save
                // succeeds; otherwise the end is cancelled and the grid stays in edit mode.
                var evalControl = GetEvalControl();
                if (evalControl == null || evalControl.Save())
                {
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;
                }
                else
                {
                    e.Cancel = true;
                    FieldMappingGridEditMode = true;
                }
            }
        }

        #endregion

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The description is saved unconditionally, but the rest of the transform is committed
        /// only when the grid's eval control is absent or accepts its input.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            DescriptionControl.Save();
            var evalControl = GetEvalControl();
            if (evalControl == null || evalControl.Save())
            {
                SaveChangesToTransform();
            }
        }

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from validation or the preview refresh is shown as a single error
                // message instead of escaping the handler.
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // get description of current selection
            var recDesc = TransactionIdentifierDropDown.Items.FindByValue(HeirarchyFieldDropDownValue).Text;
            // HeirarchyFieldDropDownValue still holds the previous selection here, so the checkbox
            // state is saved against the record that was selected before the change, and only then
            // is the stored value moved to the new selection.
            SaveDeleteChildRecordsOption(recDesc);
            
            // update user selection for next time, and update transaction identifiers
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
            
            // update calc rec and delete child record options
            CalcRecordsDropDownList.DataBind();
            // Both bindings read the new selection: the calculated-record list through
            // HeirarchyFieldDropDownValue and the checkbox through the selected item text.
            DeleteChildRecordsChkBox.DataBind();
            
            // set calc record btn status
            SetCalcRecBtnStatus();
        }

        /// <summary>
        /// Edit and Remove need a selected calculated record, so they are enabled only when the
        /// list has at least one item.
        /// </summary>
        private void SetCalcRecBtnStatus()
        {
            var hasCalcRecs = CalcRecordsDropDownList.Items.Count > 0;
            EditCalcRecButton.Enabled = hasCalcRecs;
            RemoveCalcRecButton.Enabled = hasCalcRecs;
        }

        protected void AddNewCalcRecButton_Click(object sender, EventArgs e)
        {
            // CurrentEditCalcRecordId is left unset, so IsNewCalcRecord is true and the panel
            // starts with an empty description and the default filter.
            CalcRecEditMode = true;
            InitCalcRecSetupPanel();
            
            ToggleSetupEditCalcPanel(true);
        }

        protected void EditCalcRecButton_Click(object sender, EventArgs e)
        {
            CalcRecEditMode = true;
            // The id must be set before InitCalcRecSetupPanel, whose description, filter and grid
            // all look the record up by this id.
            CurrentEditCalcRecordId = CalcRecordsDropDownList.SelectedValue;
            InitCalcRecSetupPanel();
            
            ToggleSetupEditCalcPanel(true);
        }

        protected void RemoveCalcRecButton_Click(object sender, EventArgs e)
        {
            // The item value is the calculated record's name attribute, which DeleteCalcRecord
            // matches against.
            var calcRecID = CalcRecordsDropDownList.SelectedItem.Value;
            DeleteCalcRecord(calcRecID);
            CalcRecordsDropDownList.DataBind();
            SetCalcRecBtnStatus();
        }

        protected void SaveCalcRec_Click(object sender, EventArgs e)
        {
            // SaveCalcRecord runs before the id is cleared, because GetCalcRecordRecDef uses the
            // id to decide between adding a new node and updating the existing one.
            CalcRecEditMode = false;
            SaveCalcRecord();
            CalcRecordsDropDownList.DataBind();
            CurrentEditCalcRecordId = string.Empty;

            ToggleSetupEditCalcPanel(false);
            SetCalcRecBtnStatus();
            CalculatedRecordState = null;
        }

        protected void CancelCalcRec_Click(object sender, EventArgs e)
        {
            // Nothing is written to the transform; clearing the id and both session snapshots
            // means the next Add starts from scratch.
            CalcRecEditMode = false;
            CurrentEditCalcRecordId = string.Empty;
            FieldMappingGridState = null;
            CalculatedRecordState = null;
            ToggleSetupEditCalcPanel(false);
        }
        
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Add enters edit mode, NextRecord and Update copy the form values into the row, and
            // Cancel drops the snapshot and leaves edit mode.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Add)
            {
                FieldMappingGridEditMode = true;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.NextRecord)
            {
                SaveChanges();
                FieldMappingGridEditMode = false;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Update)
            {
                SaveChanges();
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
            {
                CancelChanges();
                FieldMappingGridState = null;
                FieldMappingGridEditMode = false;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Insert && !FieldMappingGridEditMode)
            {
                // Insert-type buttons act as move buttons, and any tooltip other than the up text
                // moves down. Moving is ignored while a row is being edited.
                var direction = e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP
                    ? GridRecordMoveDirection.Up
                    : GridRecordMoveDirection.Down;
                GridUtils.MoveRecordPosition(FieldMappingGrid, direction);
            }
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // Cancelling and marking the event handled stops the grid from writing rows to its
            // data source control; row values are instead written by SaveChanges and saved through
            // SaveGridToTransform.
            e.Cancel = true;
            e.Handled = true;
        }

        protected void FieldMappingGrid_DataSourceControlRowAdding(object sender, GridDataSourceControlRowAddingEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion

        #region VBScript Edit Control

        /// <summary>
        /// A script save in the evaluator commits the whole transform, then refreshes the
        /// calculated-record panel so it reflects the saved state.
        /// </summary>
        protected void VBScriptEvaluator_SaveCallBack(object sender, VBScriptSaveEventArgs e)
        {
            SaveChangesToTransform();
            CalcRecGridUpdatePanel.Update();
        }

        #endregion

        #region Misc Supporting Methods

        /// <summary>
        /// The job-level uniqueness and cycle checks run before the preview; if either throws,
        /// RefreshPreview_Click reports its message and no refresh happens.
        /// </summary>
        private void DisplayResults()
        {                    
            // validate
            jobDef.Validator.RecordIdsAreUnique();
            jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(transformDef.HashCode);
        }

        /// <summary>
        /// Method sets the Field Mapping Grid to an adaptor which represents the transform details populated
        /// as a table. Table adapters are the common interface to representing a set of transform details.
        /// </summary>
        private void UpdateMappingGrid()
        {
            // default transaction identifier text box
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;

            // Needs at least one item in the drop-down and at least one record in the transform,
            // since both take the first entry.
            FieldMappingGrid.DataSource = JobDefinition.TableTransformAdapter.GenerateTable(transformDef, TableAdapterFactory.Get(transformDef), transformDef[0].HashCode);
         }
        #endregion

        #region Data Binding Methods

        /// <summary>
        /// Each record becomes an item with its RecordId as text and its HashCode as value, so
        /// selection is tracked by hash while display uses the id.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            var collection = new ListItemCollection();
            foreach (TransformRecordDefinition tfmRecordDef in transformDef)
            {
                collection.Add(new ListItem(tfmRecordDef.RecordId, tfmRecordDef.HashCode));
            }
            return collection;
        }

        protected ListItemCollection CalcRecords()
        {
            var collection = new ListItemCollection();
            // GetCalcRecordNode creates an empty container when none exists, so binding this list
            // can add a node to the record's XML.
            var calcRecordsNode = GetCalcRecordNode(transformDef.RecordDefByHash(HeirarchyFieldDropDownValue));
            foreach (XmlNode node in calcRecordsNode)
            {
                // Item text is the calculated record's description attribute and the value is its
                // name attribute; every child node must carry both or this throws.
                collection.Add(new ListItem(node.Attributes.GetNamedItem(GlobalResources.XML_ATTR_TFM_AGG_REC_DESC).InnerText,
                                            node.Attributes.GetNamedItem(GlobalResources.XML_ATTR_FLD_NAME).InnerText));
            }
            return collection;
        }

        protected bool DeleteChildRecords()
        {
            // The delete-child option list is keyed by the record's display id, not by its hash.
            var recId = TransactionIdentifierDropDown.SelectedItem.Text;
            return transformDef.Options.GetPropertyList(GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT).Contains(recId);
        }

        #endregion

        private VBScriptEvaluatorControl GetEvalControl()
        {
            var editControl = GetEditControl(EDIT_CTL_VBSCRIPT_EVAL);
            return editControl as VBScriptEvaluatorControl;
        }

        private Control GetEditControl(string controlName)
        {
            // Returns null whenever the grid has no form edit cell, which callers treat as there
            // being no eval control to save.
            return FieldMappingGrid.FormEditCell != null ? FieldMappingGrid.FormEditCell.FindControl(controlName) : null;
        }
        
        #region Protected Methods

        protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
        {
            return gridCell.CurrentRecord.GetValue(fieldName).ToString();
        }

        protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
        {
            return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
        }

        protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
        {
            // Turns the description text stored in the row back into the enum member, then to its
            // integer value, for the field type drop-down.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.CurrentRecord.GetValue(fieldName).ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        #endregion

        protected TransformDefinition GetTransformDef()
        {
            return transformDef;
        }

        private void CancelChanges()
        {
            FieldMappingGridEditMode = false;
        }

        /// <summary>
        /// Commits control values, then the transform, then starts a new transaction. Any failure
        /// is reported through HandleTransformError, which prefers the job's collected error list.
        /// </summary>
        private void SaveChangesToTransform()
        {
            try
            {
                CommitPendingChanges();
                transformDef.CommitChanges();
                transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
            
        }

        /// <summary>
        /// Occurs as a result of the Edit (Gray Pen Paper) type button being pressed
        /// </summary>
        private void SaveChanges()
        {
            // If the grid is in edit mode i.e. engaged in changiong the record set on a row and
            // record is being deliberately changed replacing its current validation and eval details.
            if (FieldMappingGridEditMode)
            {
                // Does nothing outside edit mode or without a form cell. Inside, it expects
                // FieldMappingGridState to be set, as Table_CurrentRecordContextChange does on
                // BeginEdit.
                var formCell = FieldMappingGrid.FormEditCell;
                if (formCell != null)
                {
                    Record currentEditRecord = GetCurrentEditRecord();

                    // Values are written between the table's BeginEdit and EndEdit, and each is
                    // also copied into the session snapshot so it survives the next postback.
                    FieldMappingGrid.Table.BeginEdit();
                    var chkBox = formCell.FindControl(EDIT_CTL_MULTIVAL_CHK_BOX) as CheckBox;

                    // MultiVal Control
                    FieldMappingGridState.MultiVals = chkBox.Checked;
                    currentEditRecord.SetValue(GlobalResources.XML_ATTR_FLD_MULTIVALS, chkBox.Checked);

                    // Evaluation Control.
                    var evalControl = GetEvalControl();

                    FieldMappingGridState.EvalTest = evalControl.EvalTest;
                    FieldMappingGridState.EvalText = evalControl.EvalText;
                    currentEditRecord.SetValue(GlobalResources.XML_ATTR_FLD_IS_EVAL, evalControl.EvalTest);
                    currentEditRecord.SetValue(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, evalControl.EvalText);

                    FieldMappingGrid.Table.EndEdit();
                }
            }
        }

        private Record GetCurrentEditRecord()
        {
            // Get the current read only record
            if (FieldMappingGridEditMode)
            {
                var formCell = FieldMappingGrid.FormEditCell;
                if (formCell != null)
                {
                    // A row being added takes priority over a row being edited.
                    return formCell.CurrentAddNewRecord ?? formCell.CurrentEditRecord;
                }
            }
            return null;
        }

        private void StartEditing()
        {
            FieldMappingGridEditMode = true;
        }

        /// <summary>
        /// Sends the client layout script that disables the first and third tabs and the field-map
        /// buttons while the screen is in edit mode; the second tab always stays enabled.
        /// </summary>
        private void SetControlStatus(bool fieldGridEdit, bool editMode)
        {
            // With editMode true and fieldGridEdit false, tabs become false, true, false, the
            // three field-map buttons and the record drop-down are disabled, and the Add and Edit
            // calculated-record buttons stay enabled; with both true those two buttons are
            // disabled too.
            TransformLayoutModel model = new TransformLayoutModel();
            model.TabsEnabled = new bool[] { !editMode, true, !editMode };
            model.Controls = new List<CtlEnable>
            {
                new CtlEnable { Id = FldMapRefreshBtn.ClientID, Enabled = !editMode },
                new CtlEnable { Id = FldMapSaveBtn.ClientID, Enabled = !editMode },
                new CtlEnable { Id = FldMapCloseBtn.ClientID, Enabled = !editMode },
                // While one editor is open the other one cannot be started.
                new CtlEnable { Id = TransactionIdentifierDropDown.ClientID, Enabled = !editMode },
                new CtlEnable { Id = AddNewCalcRecButton.ClientID, Enabled = !(editMode && fieldGridEdit) },
                new CtlEnable { Id = EditCalcRecButton.ClientID, Enabled = !(editMode && fieldGridEdit) }
            };
            // The script checks that the client layout object exists before calling it. The Guid
            // makes each registration key unique, so several calls in one request each register
            // their own script.
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// Copies the id, priority, audit and option controls into the transform definition;
        /// SaveChangesToTransform runs this before committing.
        /// </summary>
        private void CommitPendingChanges()
        {
            SaveTransformId();
            TransformPriorityControl.Save();
            AuditControl.Save();
            SaveOptions();
        }

        private void SaveTransformId()
        {
            transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveOptions()
        {
            // The checkbox is stored as "1" or "0".
            var verboseLog = Convert.ToInt32(VerboseLogCheckBox.Checked).ToString();
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT, verboseLog, false);
            // Saves the delete-child choice for the record currently selected in the drop-down.
            SaveDeleteChildRecordsOption(TransactionIdentifierDropDown.SelectedItem.Text);
        }

        /// <summary>
        /// Adds the record id when the box is checked and not already present, so the list never
        /// holds duplicates; removes it when unchecked. For example a list of A,B with B unchecked
        /// becomes A, and is then written back.
        /// </summary>
        private void SaveDeleteChildRecordsOption(string recId)
        {
            var deleteChildRecords = transformDef.Options.GetPropertyList(GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT);
            if (DeleteChildRecordsChkBox.Checked)
            {
                if (!deleteChildRecords.Contains(recId))
                {
                    deleteChildRecords.Add(recId);
                }
            }
            else
            {
                deleteChildRecords.Remove(recId);
            }
            transformDef.Options.SetPropertyList(GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT, deleteChildRecords, true);
        }

        /// <summary>
        /// Returns the record's calculated-record container, creating and appending an empty one on
        /// first use so callers can always enumerate it.
        /// </summary>
        private XmlNode GetCalcRecordNode(TransformRecordDefinition recordDefinition)
        {
            var xmlNode = recordDefinition.GetXmlNode();
            var calcRecordsNode = xmlNode.SelectSingleNode(GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (calcRecordsNode == null)
            {
                calcRecordsNode = xmlNode.OwnerDocument.CreateNode(XmlNodeType.Element, GlobalResources.XML_NODE_TFM_AGG_CALC_REC, string.Empty);
                xmlNode.AppendChild(calcRecordsNode);
            }
            return calcRecordsNode;
        }

        private void DeleteCalcRecord(string calcRecID)
        {
            var calcRecords = GetCalcRecordNode(GetCurrentSelectedRecordDef());
            foreach (XmlNode node in calcRecords)
            {
                if (node.Attributes.GetNamedItem(GlobalResources.XML_ATTR_FLD_NAME).InnerText == calcRecID)
                {
                    calcRecords.RemoveChild(node);
                    // Returning at once removes only the first matching node and stops enumerating
                    // the child list after it has been changed.
                    return;
                }
            }
        }

        private void SaveCalcRecord()
        {
            var calcRecDef = GetCalcRecordRecDef();
            SaveGridToTransform(calcRecDef);
            SaveCalcRecordAttributes(calcRecDef);
        }

        /// <summary>
        /// The parent record is looked up from the drop-down's selected hash.
        /// </summary>
        private TransformRecordDefinition GetCalcRecordRecDef()
        {
            TransformRecordDefinition calcRecDef;
            var txmRecDef = transformDef.RecordDefByHash(TransactionIdentifierDropDown.SelectedValue);
            var calcRecordsNode = GetCalcRecordNode(txmRecDef);
                
            if (IsNewCalcRecord())
            {
                // copy the parent record node, remove any calc recs from the copy and use it as the
                // calculated record node
                var calcRecRecordDefXmlNode = txmRecDef.GetXmlNode().CloneNode(true);
                var aggregateCalcRecRemoveNode = calcRecRecordDefXmlNode.SelectSingleNode(GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
                if (aggregateCalcRecRemoveNode != null)
                {
                    calcRecRecordDefXmlNode.RemoveChild(aggregateCalcRecRemoveNode);
                }
                calcRecDef = new TransformRecordDefinition(jobDef.XmlHelper, transformDef, calcRecRecordDefXmlNode, null);
                calcRecordsNode.AppendChild(calcRecDef.GetXmlNode());
            }
            else
            {
                // get record by it's rec id.
                calcRecDef = GetCalcRecById(CurrentEditCalcRecordId);
            }
            return calcRecDef;
        }

        private void SaveGridToTransform(TransformRecordDefinition calcRecDef)
        {
            // The grid's data source must be the DataTable set by LoadMappingGrid on an earlier
            // step of this request.
            var inMemoryTable = (DataTable)FieldMappingGrid.DataSource;
            var tableAdapter = TableAdapterFactory.Get(transformDef);

            TableTransformAdapter.SaveFieldMapTableToTransform(transformDef, tableAdapter, inMemoryTable, calcRecDef, null, true, false);
         }

        private void SaveCalcRecordAttributes(TransformRecordDefinition calcRecDef)
        {
            calcRecDef.SetAttribute(GlobalResources.XML_ATTR_TFM_AGG_CONDITION, CalcRecordScriptEval.EvalText);
            // Each save gives the record a new 8-character random name, replacing any name it had.
            calcRecDef.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, RandomUtils.RandomString(8, true));
            calcRecDef.SetAttribute(GlobalResources.XML_ATTR_TFM_AGG_REC_DESC, CalcRecordDescTextBox.Text);
        }

        private void InitCalcRecSetupPanel()
        {
            // Both values depend on CurrentEditCalcRecordId, so callers must set or clear the id
            // before calling this.
            CalculatedRecordState = new CalcRecordState { CalcRecordName = CalcRecDescription(), EvalText = CalcRecFilterEval()};

            CalcRecordDescTextBox.DataBind();

            CalcRecordScriptEval.DataBind();
            // The filter text is set after DataBind so it is the value the evaluator shows.
            CalcRecordScriptEval.EvalText = CalculatedRecordState.EvalText;
            FieldGridUpdatePanel.Update();
            // Loads the grid from the parent record for a new calculated record, or from the
            // calculated record itself when editing.
            LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private TransformRecordDefinition GetCurrentSelectedRecordDef()
        {
            return transformDef.RecordDefByHash(TransactionIdentifierDropDown.SelectedValue);
        }

        /// <summary>
        /// Shows exactly one of the setup and edit panels and refreshes both update panels so the
        /// swap appears on a partial postback.
        /// </summary>
        private void ToggleSetupEditCalcPanel(bool showEditPanel)
        {
            CalcRecSetupPanel.Visible = !showEditPanel;
            CalcRecEditPanel.Visible = showEditPanel;
            TransactionUpdatePanel.Update();
            CalcRecGridUpdatePanel.Update();
        }

        /// <summary>
        /// New records get the default filter; existing ones return their stored condition
        /// attribute.
        /// </summary>
        protected string CalcRecFilterEval()
        {
            if (IsNewCalcRecord())
            {
                return CALC_REC_DEFAULT_RECORD_FILTER;
            }
            return GetCalcRecById(CurrentEditCalcRecordId).RecordAttributeByName(GlobalResources.XML_ATTR_TFM_AGG_CONDITION);
        }

        protected string CalcRecDescription()
        {
            if (IsNewCalcRecord())
            {
                return string.Empty;
            }
            return GetCalcRecById(CurrentEditCalcRecordId).RecordAttributeByName(GlobalResources.XML_ATTR_TFM_AGG_REC_DESC);
        }

        /// <summary>
        /// A new calculated record starts from the parent record's fields by hash; an existing one
        /// is built from its own definition and name. Paging is reset to the first page after
        /// binding.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            if (IsNewCalcRecord())
            {
                FieldMappingGrid.DataSource = JobDefinition.TableTransformAdapter.GenerateTable(transformDef, TableAdapterFactory.Get(transformDef), hashId);
            }
            else
            {
                var calcRecDef = GetCalcRecById(CurrentEditCalcRecordId);
                FieldMappingGrid.DataSource = JobDefinition.TableTransformAdapter.GenerateTable(transformDef, TableAdapterFactory.Get(transformDef), calcRecDef, calcRecDef.RecordAttributeByName(GlobalResources.XML_ATTR_FLD_NAME));
            }
            FieldMappingGrid.DataBind();
            FieldMappingGrid.CurrentPage = 1;
        }

        private bool IsNewCalcRecord()
        {
            return string.IsNullOrEmpty(CurrentEditCalcRecordId);
        }

        /// <summary>
        /// Searches only under the record selected in the drop-down and returns null when no node
        /// has the given name.
        /// </summary>
        private TransformRecordDefinition GetCalcRecById(string calcRecID)
        {
            var calcRecordsNode = GetCalcRecordNode(GetCurrentSelectedRecordDef());
            foreach (XmlNode node in calcRecordsNode)
            {
                if (node.Attributes.GetNamedItem(GlobalResources.XML_ATTR_FLD_NAME).InnerText == calcRecID)
                {
                    return new TransformRecordDefinition(jobDef.XmlHelper, transformDef, node, null);
                }
            }
            return null;
        }

        /// <summary>
        /// The drop-down is bound and its value stored before the calculated-record list, because
        /// that list reads HeirarchyFieldDropDownValue. Any failure is shown as one message with
        /// the exception text.
        /// </summary>
        private void BindSettingsToControl()
        {
            try
            {
                TransactionIdentifierDropDown.DataBind();
                HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                CalcRecordsDropDownList.DataBind();
                DeleteChildRecordsChkBox.DataBind();
                if (transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT))
                {
                    VerboseLogCheckBox.Checked = transformDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT);
                }
                SetCalcRecBtnStatus();
            }
            catch (Exception ex)
            {
                new JobDefinitionException("Error whilst loading transform definition.", ex);
                HandleSingleError("Error whilst loading transform definition." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// The job's error list is copied before it is cleared, so the report keeps the errors; the
        /// list is emptied in both branches so old errors do not show on the next save.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
            if (jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }
            jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

    }
}

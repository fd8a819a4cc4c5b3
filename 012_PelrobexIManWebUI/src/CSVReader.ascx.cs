/*
 * Edits the settings of a CSV reader transform: the delimiter, the header and footer lengths, the
 * mapping style, the hierarchy type, the record identifiers with their parent links, and a
 * per-record field mapping grid. Page_Load hands the shared _transformDef to the child controls
 * and binds the stored settings on the first request only. After that it reloads the mapping grid
 * on every request for the record whose hash is kept in view state. Refresh Preview writes the
 * on-screen settings into the transform options and asks the read initiator for a difference list.
 * It then either rebuilds the record controls and the preview, or shows
 * DestructiveChangesSaveCallBack, whose Confirm handler applies the revisions. The grid's edit
 * flag lives in view state and its before and after tables live in session. _transformDef and
 * _jobDef must be supplied through ITransformUISetup before Page_Load, which reads _transformDef
 * at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Pelrobex.IManWebUI.Controls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
    public partial class CSVReader : UserControl, ITransformUISetup
    {
        #region Private constants

        private const string SESSION_VAR_PREFIX = "CSVReaderTransform";
        /// <summary>
        /// View state key for the mapping grid's edit flag, which stays true from Start Edit until
        /// a save or cancel ends the edit.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "CSVReaderTransformFieldMappingGridEditMode";
        /// <summary>
        /// View state key holding the hash code of the record definition shown in the mapping grid
        /// and selected in TransactionIdentifierDropDown.
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "CSVReaderTransformHeirarchyFieldDropDownValue";
        /// <summary>
        /// Despite its name, this key is used for a session variable tied to the transform
        /// definition, not for view state.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "CSVReaderTransformFieldMapDataState";

        protected Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected TextBox TextFieldDelimiter;
        protected RequiredFieldValidator TextFieldDelimiterFldValidator;
        protected NumericTextbox FieldHeaderTextBox;
        protected NumericTextbox FooterTextBox;
        protected CheckBox RaggedRightChkBox; 
        protected DropDownList MappingStyleDropDown;
        protected DropDownList HeirarchicalTypeDropDown;
        protected UpdatePanel UpdatePanel2;
        protected DropDownList HeirarchyFldDropDown;
        protected Label HeirarchyStatus;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button RefreshPreviewButton;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel TransactionUpdatePanel;
        protected Panel TransactionControlsPanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected TextBox TransactionIdTextBox;
        protected RegularExpressionValidator TranIdRegExValidator;
        protected Panel ParentIdentifierPanel;
        protected DropDownList ParentIdentifierDropDown;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected GridGroupingControl FieldMappingGrid;
        protected TextBox FieldNameTextBox;
        protected CheckBox ImportCheckBox;
        protected DropDownList FieldTypeDropDown;
        protected NumericTextbox FieldKeyNumTextBox;
        /// <summary>
        /// Confirmation control for revisions that carry messages. Its Tag holds either a
        /// RevisionList from Refresh Preview or a FieldMappingGridState from a grid save, and the
        /// Confirm handler tells the two apart by type.
        /// </summary>
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button FldMapRefreshBtn;
        protected Button FldMapSaveBtn;
        protected Button FldMapCloseBtn;
        protected AuditControl AuditControl;
        protected UpdatePanel AuditUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        /// <summary>
        /// Shared error sink: besides this control's own handlers, it is passed to
        /// IOControllerCoordinator in Page_Load and to PreviewGridControl before each preview
        /// refresh.
        /// </summary>
        protected SaveCallBackControl ErrorReport;

        private bool FieldMappingGridEditMode
        {
            get
            {
                // A missing entry, as on the first request, reads as false, so the grid starts
                // outside edit mode.
                object obj = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return (obj != null && (bool)obj);
            }
            set
            {
                ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
            }
        }

        /// <summary>
        /// Builds a layout model and sends it to the client-side _tfmLayout object. In edit mode it
        /// turns off the first and third tabs, the three field map buttons and the record selector,
        /// while the second tab always stays enabled.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel layout = new TransformLayoutModel();
            layout.TabsEnabled = new bool[3] { !gridEditMode, true, !gridEditMode };
            layout.Controls = new List<CtlEnable>()
            {
                new CtlEnable() { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
            };
            string serialized = JSONConverter.SerializeObject(layout);
            // The script does nothing when _tfmLayout is not defined on the page.
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + serialized + "); };";
            // A new GUID in the key makes each call register its own startup script, so repeated
            // calls in one request are not merged by key.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
        }

        private FieldMappingGridState FieldMappingGridState
        {
            get
            {
                // Holds the table copy taken at Start Edit, which Cancel restores. It also holds
                // the edited table and its revision list for the destructive-change confirmation.
                // Kept in session so it survives the postbacks of one edit.
                return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
            }
            set
            {
                HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
            }
        }
        private bool TransactionControlsPopulated
        {
            get
            {
                return (FieldMappingGrid.DataSource != null);
            }
        }
        /// <summary>
        /// Returns an empty string until a record has been bound or selected. While it is empty,
        /// InitialiseFieldGrid loads no grid.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object obj = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                if (obj != null) 
                    return (string) obj;
                return string.Empty;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        #endregion

        #region Protected UI types

        public TableTransformAdapter TableTransformAdapter{ get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }
        /// <summary>
        /// Created on first use from TableAdapterFactory and then cached in _readInitiator. The
        /// same object is also cast to ITransformTableAdapter in LoadMappingGrid and
        /// UpdateTransactionControls, so the factory's result must implement both interfaces.
        /// </summary>
        public IReadInitiator ReadInitiator
        {
            get {
                if (_readInitiator == null)
                {
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);

                }
                return _readInitiator; 
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Child controls get the transform definition on every request, before any event handler
        /// runs, because their state is not kept between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            DescriptionControl.TransformDefinition = _transformDef;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                //if transform exists, bind controls to stored values
                if (_transformDef.TransformRecordCount() > 0)
                {
                    // An existing transform loads all its stored options, while a new one only
                    // binds the delimiter and the two style dropdowns from the options' current
                    // values.
                    BindSettingsToControls();
                }
                else
                {
                    BindDelimiter();
                    BindMappingStyle();
                    BindHierarchicalStyle();
                }
                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
                TranformModelSignaler.DataBind();
            }
            // Runs on every request, postbacks included, and after the first-load binding, so on
            // the first request it may load the grid a second time.
            InitialiseFieldGrid();
            ProcessPostBack();
        }

        /// <summary>
        /// Reloads the grid when the postback target is the mapping grid's update panel. This
        /// repeats the load done by InitialiseFieldGrid earlier in the same request.
        /// </summary>
        private void ProcessPostBack()
        {
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");
            // The target is null when the request was not raised through __doPostBack, and it is
            // set to empty so the comparison below is plain.
            eventTarget = (eventTarget == null) ? string.Empty : eventTarget;
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        protected void Page_Unload(object sender, EventArgs e) { }

        /// <summary>
        /// Copies the screen's edits into the definition, commits them, then begins a new
        /// transaction on the definition for the edits that follow. Any failure goes through
        /// HandleTransformError, which prefers the job's collected errors to the exception's
        /// message.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
}


        /// <summary>
        /// Applies the reader settings on screen and rebuilds whatever depends on them. The stored
        /// hierarchy type is read before SetReaderSettings overwrites it, because it is needed both
        /// for the change check below and for GenerateDifferenceList.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            CommitPendingChanges();
            try
            {
                bool heirarchicalData = HeirarchicalDataSet;
                bool onChangeSelected = (HeirarchyFldDropDown.Items.Count > 0);
                int onChangePos = 0;
                // Only the exception matters here: if the read controller check throws, the stored
                // on-change position replaces the one taken from the dropdown.
                try
                {
                    ReadInitiator.IsValidReadController();
                    // The position is 1-based: SelectedIndex 0 gives 1, and no selection (-1)
                    // gives 0, which PopulateFieldListForHeirarchy treats as leave the selection
                    // as it is.
                    onChangePos = HeirarchyFldDropDown.SelectedIndex + 1;
                }
                catch
                {
                    onChangePos = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                }
                //Retrieve stored values in transform model so that we can check for changes on rebuilding the on change strings
                eInputReaderHeirarchyType stored_hierarchiclType = (eInputReaderHeirarchyType)_transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);

                //Save Reader Specific Settings
                IOControllerCoordinator.Save();
                eInputReaderHeirarchyType heirarchicalType;

                // Hierarchical data needs the field list and the status table rebuilt from the
                // reader's current field names.
                if (heirarchicalData)
                {
                    heirarchicalType = HierarchicalType;
                    ShowKeyColumn(heirarchicalType);
                    //if the previously stored hierarchy type differs to that on screen
                    //we need to reset the the onChange pos to force the on change string to be rebuilt
                    if (stored_hierarchiclType != heirarchicalType)
                    {
                        // A new hierarchy type resets the on-change field to the first field
                        // (position 1), which forces the on-change values to be rebuilt.
                        onChangePos = 1;
                    } else if(!onChangeSelected)
                    {
                        //If no onchange is in use the position will always return to zero.
                        onChangePos = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                    }
                    PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), onChangePos);
                    DisplayHeirarchyFields();
                } else
                {
                    // Flat data stores the flat type even though the dropdown decides it.
                    heirarchicalType = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
                }
                ShowKeyColumn(heirarchicalType);
               //Save all other UI settings
                MappingStylesType mappingStyle = Converter.ConvertTo<MappingStylesType>(MappingStyleDropDown.SelectedValue);
                // Writes every option back to the definition. A delimiter typed as the two
                // characters backslash and t is stored as a real tab by TranslateDelimiter.
                SetReaderSettings(TextFieldDelimiter.Text,
                    heirarchicalType,
                   HeaderLength(),
                   FooterLength(),
                   onChangePos,
                   mappingStyle,
                  RaggedRightChkBox.Checked
                );
                //If read initiator not valid we can fall into a cyclic loops       
                if (ReadInitiator.IsValidReadController())
                { 
                    // The difference list is computed against the hierarchy type that was stored
                    // before this refresh.
                    RevisionList changes = ReadInitiator.GenerateDifferenceList(stored_hierarchiclType);
                    // With no revisions the settings change nothing structural, so the record
                    // controls and the preview are rebuilt at once.
                    if (changes.Count == 0)
                    {
                        UpdateTransactionControls(heirarchicalData);
                    }
                    else
                    {
                        // Descendant transforms are told about the revisions even when the
                        // confirmation below is still pending.
                        TriggerChildTransformUIRefresh(changes);
                        List<string> changeMessages = changes.Where(revision => !string.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();
                        if (changeMessages.Count > 0)
                        {
                            // Revisions with messages wait for confirmation. The RevisionList goes
                            // into Tag, and the record controls are rebuilt only in the Confirm
                            // handler's save branch.
                            DestructiveChangesSaveCallBack.SetMessages( changeMessages);
                            DestructiveChangesSaveCallBack.Tag = changes;
                            DestructiveChangesSaveCallBack.ShowSave(null);
                        }
                        else
                        {
                            UpdateTransactionControls(heirarchicalData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                 // Only the message reaches the report, not the job's collected errors.
                 HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// For each data cell of the Type column it sets a combo box whose items are the field type
        /// enum values with their resource texts. The list is rebuilt for every cell queried.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            if (
                e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell ||
                e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell
                )
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    ((GridStyleInfo)e.Style).DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // This reads the newly selected hash, while HeirarchyFieldDropDownValue still holds
            // the previous one.
            string recordHashId = TransactionIdentifierDropDown.SelectedItem.Value;
            //First save the value selected last time it.
            SaveTransactionId();
            // Both saves use HeirarchyFieldDropDownValue, so they write the text box and the
            // parent choice back to the record being left. They must run before that value is
            // updated below.
            SaveParentTransactionId();
            LoadMappingGrid(recordHashId);
            TransactionIdTextBox.Text = _transformDef.RecordDefByHash(recordHashId).RecordId;
            HeirarchyFieldDropDownValue = recordHashId;
            // The parent list is rebuilt and then matched by Text (the record id) against the new
            // record's ParentRecordId.
            SetParentDataSource();
            string parentRecordId = _transformDef.RecordDefByHash(recordHashId).ParentRecordId;
            // There is no break, so the last matching item wins. If nothing matches, the blank
            // first entry stays selected.
            for (int i = 0; i < ParentIdentifierDropDown.Items.Count; i++)
            {
                if (parentRecordId == ParentIdentifierDropDown.Items[i].Text)
                {
                    ParentIdentifierDropDown.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Dispatches grid toolbar clicks by tooltip text, apart from the collapse button, which is
        /// matched by its item type. Any exception goes to the error report.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {

                // Marked handled first so the grid's own action is skipped, except for collapse,
                // which sets this back to false.
                e.Handled = true;
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                    FieldMappingGridState state = new FieldMappingGridState();
                    // A copy is kept so Cancel can restore the table as it was before editing. The
                    // live table keeps receiving the edits.
                    state.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();
                    FieldMappingGridState = state;
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // Copies the values from the cells' edit controls into the grid records before
                    // the table is saved.
                    SaveChanges();
                    FieldMappingGridState state = FieldMappingGridState;
                    // NewTable is the grid's live table, not a copy.
                    state.NewTable = (DataTable)FieldMappingGrid.DataSource;
                    // Edit mode stays on while a destructive-change confirmation is pending,
                    // because SaveGridToTransform then returns false.
                    FieldMappingGridEditMode = !SaveGridToTransform(state);
                }
                else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CollapseOuterMostGroup)
                {
                    // Edits still in the cell controls are written to the records before the grid
                    // collapses the group.
                    SaveChanges();
                    e.Handled = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Restores the snapshot and drops the session state, so a later Start Edit
                    // takes a new copy.
                    FieldMappingGridState state = FieldMappingGridState;
                    FieldMappingGrid.DataSource = state.OldTable;
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;
                }
            }
            catch (Exception x)
            {
                HandleSingleError(x.Message);
            }
        }
        /// <summary>
        /// Every row update from the grid's data source is cancelled, so edits reach the records
        /// only through SaveChanges.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
            return;
        }

        /// <summary>
        /// Completes a change that was waiting on the confirmation control. A FieldMappingGridState
        /// tag comes from a grid save and a RevisionList tag comes from Refresh Preview.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            // Created before the try, so a failure here is not caught by the handler below.
            ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
            try
            {
                // For a grid save: on confirm the revisions are propagated and edit mode ends, and
                // on cancel the grid stays in edit mode so the user can keep editing.
                if (e.Tag is FieldMappingGridState)
                {
                    FieldMappingGridState state = e.Tag as FieldMappingGridState;
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = false;
                        FieldMappingGridState = null;
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = true;
                    }
                    // Runs for both confirm and cancel of a grid save.
                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else
                {
                    // For a Refresh Preview change, cancelling leaves the definition as it is, and
                    // only the two panels below are re-rendered.
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        RevisionList revisionList = (RevisionList)e.Tag;
                        new RevisionPropagator(TableAdapterFactory, _transformDef).PropagateRevision(revisionList, true, null);
                        UpdateTransactionControls(HeirarchicalDataSet);
                        TriggerChildTransformUIRefresh(revisionList);
                    }
                }
                // Both panels are re-rendered explicitly, whichever control raised the postback.
                FieldMappingGridUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (Exception x)
            {
                HandleSingleError(x.Message);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The header mapping script is registered on every request so that it also runs again
        /// after partial postbacks.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }
        private void RegisterScript()
        {
            // Adds the headerMappingManager.js file, and the startup call below passes it the
            // client IDs of the mapping style dropdown and the header length box.
            ScriptUtils.RegisterClientScript(this, "/js/headerMappingManager.js", true);
            string jsString = "headerMappingManager" +
                "('" + MappingStyleDropDown.ClientID + "'," +
                    "'" + FieldHeaderTextBox.ClientID + "');";

            string stScriptName = "HeaderMappingManagerStartup";
            ScriptManager.RegisterStartupScript(this, GetType(), stScriptName, jsString, true);
        }
        /// <summary>
        /// Runs the job-level checks for unique record ids and for non-cyclic records, then
        /// refreshes the preview for this transform's hash.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }
        /// <summary>
        /// One item per record definition, with the RecordId as text and the HashCode as value,
        /// which is the key that HeirarchyFieldDropDownValue and RecordDefByHash use.
        /// </summary>
        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();
            foreach (TransformRecordDefinition transformRecord in _transformDef)
            {
                TransactionIdentifierDropDown.Items.Add(new ListItem(transformRecord.RecordId, transformRecord.HashCode));
            }
        }
        /// <summary>
        /// Rebuilds the record controls after the reader settings change and selects the first
        /// record. It requires at least one record definition, since it reads index 0 of both the
        /// definition and the dropdown.
        /// </summary>
        private void UpdateTransactionControls( bool heirarchicalData)
        {
            if (heirarchicalData)
            {
                PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(),HeirarchyFldDropDown.SelectedIndex + 1);
            }
            // The hierarchy and parent panels show only for non-flat data.
            HeirarchicalSelectionPanel.Visible = heirarchicalData;
            ParentIdentifierPanel.Visible = heirarchicalData;
            SetTransactionIdentifiers();
            // The text box, the stored hash, the grid and the dropdown's default first item all
            // point at the first record.
            TransactionIdTextBox.Text = _transformDef[0].RecordId;
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
            SetParentDataSource();
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, _transformDef[0].HashCode);
            DisplayHeirarchyFields();
            DisplayResults();
        }

        /// <summary>
        /// Renders the on-change values as an HTML table whose rows are numbered from 1, with each
        /// value HTML-encoded. For flat data the text is set empty, which clears any earlier table.
        /// </summary>
        private void DisplayHeirarchyFields()
        {
            StringBuilder sb = new StringBuilder();
            if (HeirarchicalDataSet)
            {
                List<string> onChanges = ReadInitiator.OnChangeFieldValues();
                int cnt = onChanges.Count;
                sb.Append("<table border=\"0\" width=\"100%\" cellspacing=\"0\" cellpadding=\"0\">");
                sb.Append("<tr><th width=\"30%\">ID</th><th width=\"70%\">Record Type [" + System.Web.HttpUtility.HtmlEncode(HeirarchyFldDropDown.SelectedValue) + "]</th></tr>");
                for (int i = 0; i < cnt; i++)
                {
                    string val = onChanges[i];
                    // Row index 0 (shown as 1) gets the class odd and index 1 gets even, so the
                    // class follows the shown number.
                    if (i % 2 != 0)
                    {
                        sb.Append("<tr class=\"even\"><td>");
                    }
                    else
                    {
                        sb.Append("<tr class=\"odd\"><td>");
                    }
                    sb.Append(string.Format("{0}</td>", i + 1));
                    sb.Append(string.Format("<td>{0}</td></tr>", System.Web.HttpUtility.HtmlEncode(val)));
                }
                sb.Append("</table>");
            }
            HeirarchyStatus.Text = sb.ToString();
        }
   
        /// <summary>
        /// The onChangeFldPos argument is 1-based, so 3 selects index 2, and 0 or less leaves the
        /// current selection.
        /// </summary>
        private void PopulateFieldListForHeirarchy(List<string> fieldNames, int onChangeFldPos)
        {
            // The list is rebound only when the field count differs from the item count. With
            // equal counts the existing items stay in place.
            if (fieldNames.Count != HeirarchyFldDropDown.Items.Count)
            {
                HeirarchyFldDropDown.Items.Clear();
                HeirarchyFldDropDown.DataSource = fieldNames;
                HeirarchyFldDropDown.DataBind();
            }
            if (onChangeFldPos > 0)
            {
                HeirarchyFldDropDown.SelectedIndex = onChangeFldPos - 1;
            }
        }
        /// <summary>
        /// Both lengths are converted from the numeric box values to int when they are passed to
        /// SetReaderSettings.
        /// </summary>
        private int HeaderLength()
        {
                return Convert.ToInt32(FieldHeaderTextBox.Value);
        }
        private int FooterLength()
        {
                return Convert.ToInt32(FooterTextBox.Value);
       }

        /// <summary>
        /// Lists every record id as a possible parent, after a blank first entry that means no
        /// parent.
        /// </summary>
        private void SetParentDataSource()
        {
            ParentIdentifierDropDown.Items.Clear();
            // Choosing the blank entry makes SaveParentTransactionId store an empty
            // ParentRecordId.
            ParentIdentifierDropDown.Items.Add(new ListItem(string.Empty, string.Empty));

            foreach (string recordId in _transformDef.RecordIdList())
            {
                ParentIdentifierDropDown.Items.Add(new ListItem(_transformDef.RecordDefById(recordId).RecordId, recordId));
            }
        }
  
        /// <summary>
        /// Builds a new table from the definition for the record with this hash and replaces the
        /// grid's data source with it, dropping any unsaved grid edits.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, hashId);
        }

        /// <summary>
        /// Read from the dropdown, not from the stored options, so it reflects the screen before
        /// the settings are saved. Any type other than flat counts as hierarchical.
        /// </summary>
        private bool HeirarchicalDataSet
        {
            get
            {
                return HierarchicalType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
            }
        }
        private eInputReaderHeirarchyType HierarchicalType
        {
            get
            {
                return Converter.ConvertTo<eInputReaderHeirarchyType>(HeirarchicalTypeDropDown.SelectedValue);
            }
        }

        #endregion

        #region Protected helper methods

        /// <summary>
        /// Pairs each of the three mapping styles with its resource display text, in this fixed
        /// order.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> MappingStyles()
        {
            return new List<KeyValuePair<Enum, string>> {
                new KeyValuePair<Enum,string>(MappingStylesType.eByFieldHeadingLoose, ResourceEnumConverter.ConvertToString(MappingStylesType.eByFieldHeadingLoose) ),
                new KeyValuePair<Enum,string>(MappingStylesType.eByFieldHeadingStrict, ResourceEnumConverter.ConvertToString(MappingStylesType.eByFieldHeadingStrict)),
                new KeyValuePair<Enum,string>(MappingStylesType.eByPosition, ResourceEnumConverter.ConvertToString(MappingStylesType.eByPosition)) 
            };
        }
        /// <summary>
        /// Offers only the hierarchy styles that the current read initiator supports, so it creates
        /// the initiator if it does not exist yet.
        /// </summary>
        protected Dictionary<eInputReaderHeirarchyType, string> HierarchicalStyles
        {
            get
            {
                return ReadInitiator.SupportedHierarchicalStyles.ToDictionary(i => i, i => ResourceEnumConverter.ConvertToString(i));
            }
        }

        /// <summary>
        /// False only for the by-position mapping style.
        /// </summary>
        protected bool EnableFieldNameField
        {
            get
            {
                return Converter.ConvertTo<MappingStylesType>(MappingStyleDropDown.SelectedValue) != MappingStylesType.eByPosition;
            }
        }

        /// <summary>
        /// Every option is stored as a string. The two enums are stored as their integer values and
        /// ragged right as True or False.
        /// </summary>
        private void SetReaderSettings(string fieldDelim,
                                eInputReaderHeirarchyType heirarchyType,
                                int headerLength,
                                int footerLength,
                                int onChangePos,
                                MappingStylesType mappingStyle,
                                bool raggedRight)
        {
            // A typed backslash-t becomes a real tab here, and BindDelimiter reverses this when
            // the value is shown again.
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER, TranslateDelimiter(false, fieldDelim), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, headerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, footerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, Convert.ToInt32(heirarchyType).ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, onChangePos.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, Convert.ToInt32(mappingStyle).ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_RAGGED, raggedRight.ToString(), false);
        }

        protected string GetFieldText(GridCell gridCell)
        {
            return ((GridStyleInfo)gridCell.StyleInfo).FormattedText;
        }
        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(((GridStyleInfo)gridCell.StyleInfo).CellValue);
        }
        /// <summary>
        /// Turns the cell's shown description back into the field type enum, then into that enum's
        /// integer value.
        /// </summary>
        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), ((GridStyleInfo)gridCell.StyleInfo).CellValue.ToString()));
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


        /// <summary>
        /// Pushes the values from the edit controls inside each grid cell into that row's Record.
        /// It does nothing outside edit mode.
        /// </summary>
        private void SaveChanges()
        {
            // Only the implicit hierarchy counts here, matching ShowKeyColumn, which shows the key
            // column only for that type.
            bool heirarchicalData = HierarchicalType == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit;

            if (FieldMappingGridEditMode)
            {
                foreach (TableRow tr in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tr is GridRow)
                    {
                        GridRow gr = tr as GridRow;
                        if (gr.Record != null)
                        {
                            Record r = gr.Record;
                            // Each record's changes are bracketed by BeginEdit and EndEdit.
                            r.BeginEdit();
                            bool first = false;
                            //skip first cell as this is an indicator type null-valued cell
                            foreach (GridCell gc in gr.Cells)
                            {
                                // A key column cell is read only for the implicit type. For other
                                // types it matches none of the branches below and is left
                                // unchanged.
                                if (!first)
                                {
                                    first = true;
                                }
                                else if (heirarchicalData && gc.ColumnDescriptor.Name == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
                                {
                                    NumericTextbox num = null;
                                    // Each branch takes the first control of the expected type
                                    // inside the cell's first child control.
                                    foreach (Control ctrl in gc.Controls[0].Controls)
                                    {
                                        if (ctrl is NumericTextbox)
                                        {
                                            num = ctrl as NumericTextbox;
                                            break;
                                        }
                                    }
                                    r.SetValue(gc.ColumnDescriptor.MappingName, num.Value);
                                }
                                else if (gc.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
                                {
                                    DropDownList dropDown = null;
                                    foreach (Control ctrl in gc.Controls[0].Controls)
                                    {
                                        if (ctrl is DropDownList)
                                        {
                                            dropDown = ctrl as DropDownList;
                                            break;
                                        }
                                    }
                                    r.SetValue(gc.ColumnDescriptor.MappingName, dropDown.SelectedItem.Value);
                                }
                                else if (gc.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                                {
                                    CheckBox cb = null;
                                    foreach (Control ctrl in gc.Controls[0].Controls)
                                    {
                                        if (ctrl is CheckBox)
                                        {
                                            cb = ctrl as CheckBox;
                                            break;
                                        }
                                    }
                                    r.SetValue(gc.ColumnDescriptor.MappingName, cb.Checked);
                                }
                                else if (gc.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_NAME)
                                {
                                    TextBox txtBox = null;
                                    foreach (Control ctrl in gc.Controls[0].Controls)
                                    {
                                        if (ctrl is TextBox)
                                        {
                                            txtBox = ctrl as TextBox;
                                            break;
                                        }
                                    }
                                    r.SetValue(gc.ColumnDescriptor.MappingName, txtBox.Text);
                                }
                            }
                            // Any cell whose column matches none of the four names is left as it
                            // was.
                            r.EndEdit();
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
            IOControllerCoordinator.Save();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // Empty on the first request, so the grid is then filled by BindSettingsToControls or
            // left without data.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }
        /// <summary>
        /// Returns true when the grid can leave edit mode: there is no table, or the revisions are
        /// not destructive, or the destructive ones carry no messages. It returns false while a
        /// confirmation is pending.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
                RevisionList changes = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, state.NewTable, false);
                // The revision list is kept on the state so the Confirm handler can propagate it
                // later.
                if (changes.HasDestructiveRevisions)
                {
                    List<string> changeMessages = changes.Where(revision => !string.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();
                    state.RevisionList = changes;
                    if (changeMessages.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages( changeMessages);
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                        // The confirmation handler finishes the save, calls
                        // TriggerChildTransformUIRefresh and clears the edit state.
                        return false;
                    }
                }
                // Reached when nothing needs confirmation, so descendant transforms are signalled
                // at once.
                TriggerChildTransformUIRefresh(changes);
            }
            return true;
        }
        /// <summary>
        /// Writes the text box into the record named by HeirarchyFieldDropDownValue, so it must run
        /// before that value moves to another record.
        /// </summary>
        private void SaveTransactionId()
        {
            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdTextBox.Text;
        }
        /// <summary>
        /// Stores the selected item's Text, which is the parent record id, or an empty string for
        /// the blank entry.
        /// </summary>
        private void SaveParentTransactionId()
        {
            string hashCode = HeirarchyFieldDropDownValue;
            _transformDef.RecordDefByHash(hashCode).ParentRecordId = ParentIdentifierDropDown.SelectedItem.Text;
        }

        /// <summary>
        /// Fills the controls from the stored options of an existing transform. Format problems are
        /// collected and reported together, while any other exception stops binding and is reported
        /// as an invalid definition.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                // Collects format errors so that one bad option does not hide the others.
                ArrayList errors = new ArrayList();
                string hdrLenStr = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
                // When parsing fails, TryParse sets headerLength to 0, so the control shows 0 and the error
                // is reported with the others.
                decimal headerLength;
                if (!decimal.TryParse(hdrLenStr, out headerLength))
                {
                    errors.Add(new FormatException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_HDRLEN, hdrLenStr, typeof(int).Name)));
                }
                FieldHeaderTextBox.Value = headerLength;

                string ftrLenStr = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
                decimal footerLength;
                if (!decimal.TryParse(ftrLenStr, out footerLength))
                {
                    errors.Add(new FormatException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_FILE_READ_FTRLEN, ftrLenStr, typeof(int).Name)));
                }
                FooterTextBox.Value = footerLength;
                try
                {
                    // A mapping style value that fails to convert is added as a format error, and
                    // binding goes on.
                    BindMappingStyle();
                }
                catch(Exception)
                {
                    errors.Add(new FormatException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE), typeof(MappingStylesType).Name)));
                }
                // Defaults to flat, so a failed hierarchy binding hides the parent panel.
                eInputReaderHeirarchyType heirarchicalType = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
                try
                {
                    BindHierarchicalStyle();
                    heirarchicalType = HierarchicalType;
                }
                catch (Exception)
                {
                    errors.Add(new FormatException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS), typeof(eInputReaderHeirarchyType).Name)));
                }
                RaggedRightChkBox.Checked = _transformDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_CSV_READ_RAGGED);
                ParentIdentifierPanel.Visible = heirarchicalType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

                //Coordinator driven 
                IOControllerCoordinator.TransformDefinition = _transformDef;
                IOControllerCoordinator.DataBind();

                // The delimiter is shown in its escaped form.
                BindDelimiter();
                if(_transformDef.TransformRecordCount() > 0)
                { 
                    TransformRecordDefinition trdef = _transformDef.RecordDefByIndex(0);
                    TransactionIdTextBox.Text = trdef.RecordId;
                    LoadMappingGrid(trdef.HashCode);
                    SetTransactionIdentifiers();
                    // The dropdown was just rebuilt, so SelectedItem is its first item here.
                    HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                    SetParentDataSource();
                    if (heirarchicalType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
                    {
                        // On a parse failure TryParse sets the value to 0, so the list is still
                        // filled but its selection is left unchanged.
                        int onChangePos = -1;
                        string obChangePosStr = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                        if (!int.TryParse(obChangePosStr, out onChangePos))
                        {
                            errors.Add(new FormatException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, obChangePosStr, typeof(int).Name)));
                        }

                        PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(),onChangePos);
                        string parentRecordId = trdef.ParentRecordId;
                        // Unlike the selection handler, this stops at the first parent whose text
                        // matches.
                        for (int i = 0; i < ParentIdentifierDropDown.Items.Count; i++)
                        {
                            if (ParentIdentifierDropDown.Items[i].Text == parentRecordId)
                            {
                                ParentIdentifierDropDown.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    ShowKeyColumn(heirarchicalType);
                }

                if (errors.Count > 0)
                {
                    // A heading message goes first so the report shows it above the individual
                    // errors.
                    errors.Insert(0,new Exception(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_MSG) );
                    HandleErrorList(errors);
                }
            }
            catch (Exception ex)
            {
                // Wraps the exception's message in the invalid definition text, with a line break
                // between them.
                HandleSingleError(String.Format(Pelrobex.IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }
        /// <summary>
        /// Signals the hashes of all descendant transforms, but only when there is at least one
        /// revision. An empty list signals nothing.
        /// </summary>
        private void TriggerChildTransformUIRefresh(RevisionList revisionList)
        {
            if (revisionList.Count != 0)
            {
                TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }
        /// <summary>
        /// A stored tab is shown as the two characters backslash and t.
        /// </summary>
        private void BindDelimiter()
        {
            TextFieldDelimiter.Text = TranslateDelimiter(true, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER));
        }
        /// <summary>
        /// Items are bound before the stored value is selected. A value that cannot convert throws,
        /// which BindSettingsToControls records as a format error.
        /// </summary>
        private void BindMappingStyle()
        {
            MappingStyleDropDown.DataBind();
            MappingStylesType _testStyle = Converter.ConvertTo<MappingStylesType>(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE));
            ControlHelperFunctions.SetDropDownSelectedItem(MappingStyleDropDown, _testStyle.ToString());
        }
        private void BindHierarchicalStyle()
        {
            HeirarchicalTypeDropDown.DataBind();
            eInputReaderHeirarchyType hierarchicalStyle = Converter.ConvertTo<eInputReaderHeirarchyType>(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));
            ControlHelperFunctions.SetDropDownSelectedItem(HeirarchicalTypeDropDown, hierarchicalStyle.ToString());
        }
        /// <summary>
        /// The key column is visible only for the implicit hierarchy type, which is the only case
        /// in which SaveChanges reads it.
        /// </summary>
        private void ShowKeyColumn(eInputReaderHeirarchyType hierarchyType)
        {
            if (hierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit)
            {
                FieldMappingGrid.TableDescriptor.VisibleColumns.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
            }
            else
            {
                FieldMappingGrid.TableDescriptor.VisibleColumns.Remove(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
            }
        }

        /// <summary>
        /// A tab is the only delimiter translated, and every other value, such as a comma, passes
        /// through unchanged.
        /// </summary>
        private string TranslateDelimiter(bool escape, string delimiter)
        {
            // From the text box to storage: the two characters backslash and t become a tab.
            if (!escape && delimiter == "\\t")
            {
                return "\t";
            }

            // From storage to the text box: a tab becomes the two characters backslash and t.
            if (escape && delimiter == "\t")
            {
                return "\\t";
            }

            return delimiter;
        }

        /// <summary>
        /// Handles the error in one of 2 ways. If the JobDefinition errors collection has
        /// elements, it handles them via HandleErrorList, otherwise it handles the
        /// exception message via HandleSingleError.
        /// </summary>
        /// <param name="ex"></param>
        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                // The errors are copied into a new list before Clear, so the report keeps its
                // entries.
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }
            // The job's errors are cleared in both cases, so the next save starts with an empty
            // list.
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            this.ErrorReport.AddError(errs);
        }

        /// <summary>
        /// Takes a message which will then be displayed to the user and triggers the Save
        /// Callback Control.
        /// </summary>
        /// <param name="message">
        /// The is the message to display to the user.
        /// </param>
        private void HandleSingleError(string message)
        {
            this.ErrorReport.AddError(message);
        }

        #region ITransformUISetup Members
        /// <summary>
        /// Must run before Page_Load, which reads _transformDef straight away.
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
        /// <summary>
        /// The job definition supplies the validator used before each preview and the error list
        /// used by HandleTransformError.
        /// </summary>
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// The previous transform is ignored by this control.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }
        #endregion

        #region Private members

        private bool _isNewTransform;
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// The one definition shared by all child controls and read or written by every handler
        /// here.
        /// </summary>
        private TransformDefinition _transformDef;
        /// <summary>
        /// Cache for ReadInitiator. It is never reset here, so it keeps the first initiator created
        /// during a request.
        /// </summary>
        private IReadInitiator _readInitiator;

        #endregion

        private readonly List<System.Web.UI.ITemplate> templatesList = new List<System.Web.UI.ITemplate>();
    }

}

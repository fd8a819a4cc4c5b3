namespace Pelrobex.IManWebUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Controls;
    using Pelrobex.JobDefinition;
    using Pelrobex.JobDefinition.Revisioning;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Xml;
    using Syncfusion.Grouping;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
    using Syncfusion.Windows.Forms.Grid;

    /// <summary>
    /// Multiple Record, Ragged Right position transform definition control
    /// </summary>
    public partial class FixedWidthReader : UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "FixedWidthReaderTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "FixedWidthReaderTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "FixedWidthReaderTransformHeirarchyFieldDropDownValue";
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "FixedWidthReaderTransformFieldMapDataState";

        private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
        private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
        private const string EDIT_CTL_FLD_TYPE_DD = "FieldTypeDropDown";
        private const string EDIT_CTL_FLD_POSITION_TB = "StartingPositionTextBox";
        private const string EDIT_CTL_FLD_LENGTH_TB = "FieldLengthTextBox";
        private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";
        private const string FLD_MAP_GRID_BTN_DLT_FLD = "Delete Field";

        #region Fields
        private bool _isNewTransform;
        private JobDefinition _jobDef;
        private string _nameFieldExceptionText;
        private IReadInitiator _readInitiator;
        private TransformDefinition _transformDef;
        private List<ITemplate> templatesList = new List<ITemplate>();
        #endregion // Fields

        #region Controls
        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected NumericTextbox FieldHeaderTextBox;
        protected NumericTextbox FooterTextBox;
        protected CheckBox HierarchicalDSChkBox;
        protected UpdatePanel UpdatePanel2;
        protected NumericTextbox RecTypeFldLengthNumTB;
        protected Label HeirarchyStatus;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button RefreshPreviewButton;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel TransactionUpdatePanel;
        protected Panel TransactionControlsPanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected TextBox TransactionIdTextBox;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Panel ParentIdentifierPanel;
        protected DropDownList ParentIdentifierDropDown;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected GridGroupingControl FieldMappingGrid;
        protected SaveCallBackControl DeleteFieldCallBack;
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
        protected SaveCallBackControl ErrorReport;
        #endregion // Controls

        /// <summary>
        /// Gets or sets a value indicating whether field mapping grid is in edit mode.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                var objVal = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return (objVal != null) && (bool)objVal;
            }

            set { ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value; }
        }

        private void SetControlStatus(bool gridEditMode)
        {
            string clientScript;
            string func;

            // encapsulate control enabled properties
            TransformLayoutModel layoutEnable = new TransformLayoutModel();
            layoutEnable.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            layoutEnable.Controls = new List<CtlEnable>() {
                new CtlEnable() { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id =FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id =FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable() { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
            };

            clientScript = JSONConverter.SerializeObject(layoutEnable);
            func = "if (_tfmLayout) { _tfmLayout.enableControls(" + clientScript + "); };";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + System.Guid.NewGuid().ToString(), func, true);
        }

        /// <summary>
        /// Gets or sets the value of the current grid state in the session.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get
            {
                return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) 
                    as FieldMappingGridState;
            }

            set
            {
                HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether transaction controls (field mapping grid, transaction id control, etc.)
        /// have been populated
        /// </summary>
        private bool TransactionControlsPopulated
        {
            get { return FieldMappingGrid.DataSource != null; }
        }

        /// <summary>
        /// Gets or sets the heirarchy record type dropdown value.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {               
                object objVal             = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];               
                return objVal == null ? string.Empty : (string)objVal;
            }

            set { ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value; }
        }

        #region Accessors

        /// <summary>
        /// Gets or sets the InputTableAdapter used.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }

        /// <summary>
        /// Gets or sets the TableAdapaterFactory to use.
        /// </summary>
        public TableAdapterFactory TableAdapterFactory { get; set; }

        /// <summary>
        /// Gets the read controller.
        /// </summary>
        public IReadInitiator ReadInitiator
        {
            get
            {
                if (_readInitiator == null)
                {
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                }

                return _readInitiator;
            }
        }

        #endregion // Accessors

        /// <summary>
        /// Page load event handler
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // initialise composite controls
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            // Settings are bound from the transform only on the first request; on postbacks the
            // controls keep their posted values, so binding again here would overwrite the user's
            // unsaved edits.
            if (!IsPostBack)
            {
                // populate UI elements bound to the _inputDefinition
                BindSettingsToControls();
                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            // reinitialise grid (grid needs reinitialisation before partial-postbacks are handled)
            InitialiseFieldGrid();
            // Runs on every postback, after InitialiseFieldGrid, so a partial postback targeted at
            // the field mapping panel rebinds the grid to the record type held in view state
            // before grid events are handled.
            ProcessPostBack();
        }

        /// <summary>
        /// Updates controls if a partial postback is being triggered.
        /// </summary>
        private void ProcessPostBack()
        {
            string updatePanelId = this.Request.Params.Get("__EVENTTARGET");
            string eventArgument = this.Request.Params.Get("__EVENTARGUMENT");

            updatePanelId = updatePanelId == null ? string.Empty : updatePanelId;

            // Only a postback aimed at the field mapping update panel reloads the grid; a missing
            // __EVENTTARGET is treated as empty so the comparison never fails on null.
            if (updatePanelId == FieldMappingGridUpdatePanel.UniqueID)
            {
                LoadMappingGrid(this.HeirarchyFieldDropDownValue);
            }
        }

        /// <summary>
        /// Page unload event handler
        /// </summary>
        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Save changes button click event handler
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
        /// Refresh preview button click event handler
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            CommitPendingChanges();

            try
            {
                bool isNewHeirarchialDataSet = HeirarchicalDataSet;

                // The result of this first check is discarded and any exception is swallowed; the
                // call is made only for its side effects, before the heirarchy type and reader
                // settings change.
                try
                {
                    ReadInitiator.IsValidReadController();
                }
                catch
                {
                }

                // The heirarchy type is read before IOControllerCoordinator.Save and
                // SetReaderSettings overwrite it, because GenerateDifferenceList needs the old
                // value to work out which record types changed.
                eInputReaderHeirarchyType oldHeirarchyType = (eInputReaderHeirarchyType)_transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);
                IOControllerCoordinator.Save();
                eInputReaderHeirarchyType heirType = isNewHeirarchialDataSet ?
                    eInputReaderHeirarchyType.eInputReaderHeirarchyOrdered :
                    eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

                // Header, footer and record-type lengths come from the numeric boxes; an empty box
                // converts through Convert.ToInt32 and is written back as text, so the stored
                // options always hold whole numbers.
                SetReaderSettings(heirType, HeaderLength(), FooterLength(), Convert.ToInt32(RecTypeFldLengthNumTB.Value));

                if (isNewHeirarchialDataSet)
                {
                    DisplayHeirarchyFields();
                }

                if (ReadInitiator.IsValidReadController())
                {
                    RevisionList revisions = ReadInitiator.GenerateDifferenceList(oldHeirarchyType);
                    List<string> messageList = new List<string>();

                    // With no revisions nothing downstream changes, so the preview is refreshed at
                    // once and the transaction controls and child transforms are left as they are.
                    if (revisions.Count == 0)
                    {
                        DisplayResults();
                        return;
                    }

                    foreach (RecordRevision r in revisions)
                    {
                        if (!string.IsNullOrEmpty(r.Message))
                        {
                            messageList.Add(r.Message);
                        }
                    }

                    // Child transforms are signalled as soon as revisions exist, even if the user
                    // later cancels the destructive-change prompt.
                    TriggerChildTransformUIRefresh(revisions);

                    // Revisions that carry a message need the user's confirmation before they are
                    // applied; the list is kept on the callback's Tag and applied in
                    // DestructiveChangesSaveCallBack_Confirm. Revisions without messages are
                    // applied straight away.
                    if (messageList.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(messageList);
                        DestructiveChangesSaveCallBack.Tag = revisions;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                    }
                    else
                    {
                          RevisionPropagator propagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                          propagator.PropagateRevision(revisions, true, null);
                          UpdateTransactionControls(isNewHeirarchialDataSet);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the refresh is shown as one message; changes already written to
                // the transform options stay in place.
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Table record change event handler.
        /// </summary>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // Edit mode is kept in view state so the other grid handlers and SetControlStatus can
            // tell across postbacks whether an edit form is open.
            if (e.Action == CurrentRecordAction.BeginEditCalled)
            {
                FieldMappingGridEditMode = true;
            }
            else if (e.Action == CurrentRecordAction.EndEditCalled)
            {
                bool failsValidation;

                // validate field name
                ValidateFieldName(e.Record.Kind, out failsValidation);

                // A blank or duplicate name cancels EndEdit, so the form stays open and
                // _nameFieldExceptionText holds the text to show beside the name box.
                if (failsValidation)
                {
                    // stay in edit-mode and cancel the action
                    FieldMappingGridEditMode = true;
                    e.Cancel = true;
                }
                else
                {
                    FieldMappingGridEditMode = false;
                }
            }
        }

        /// <summary>
        /// Event handler method for the Grid/DataGrid's QueryCellStyleInfo event.
        /// This event handler is called to complete the creation of a style when one is required.
        /// </summary>
        /// <param name="sender">The Grid that fired the event.</param>
        /// <param name="e">A GridTableCellStyleInfoEventArgs that contains the event data.</param>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {           
            // The type column is turned into a combo box only in record cells, both normal and
            // alternate rows; header and caption cells keep their default style.
            if (e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell || e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell)
            {
                // bind dropdownlist to table cell
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    e.Style.DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        /// <summary>
        /// Heirarchical selection drop down index change event handler
        /// </summary>
        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The value is read before the saves below; SaveTransactionId and
            // SaveParentTransactionId still write to the previously selected record type, whose
            // hash is held in HeirarchyFieldDropDownValue.
            string selectedValue = TransactionIdentifierDropDown.SelectedItem.Value;

            SaveTransactionId();
            SaveParentTransactionId();

            LoadMappingGrid(selectedValue);

            TransactionIdTextBox.Text = _transformDef.RecordDefByHash(selectedValue).RecordId;
            // Stored only after the previous record's id and parent have been saved, so those
            // saves go to the record type being left.
            this.HeirarchyFieldDropDownValue = selectedValue;
            SetParentDataSource();
            
            string selectedParent = _transformDef.RecordDefByHash(selectedValue).ParentRecordId;

            // Parents are matched by display text, the record id, since ParentRecordId stores the
            // id and not the hash. With no break, the last matching item wins if ids repeat.
            for (int i = 0; i < this.ParentIdentifierDropDown.Items.Count; i++)
            {
                if (selectedParent == this.ParentIdentifierDropDown.Items[i].Text)
                {
                    this.ParentIdentifierDropDown.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Field mapping grid bar button item clicked event handler.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Insert and Update both go through SaveChanges, which copies the edit form into the
            // grid row and saves the grid to the transform only when edit mode is off.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.EditButton)
            {
                FieldMappingGridEditMode = true;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.InsertRecord)
            {
                SaveChanges();
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.UpdateButton)
            {
                SaveChanges();
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
            {
                FieldMappingGridEditMode = false;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.DeleteButton)
            {
                // only process if edit mode off and grid has records
                if (!FieldMappingGridEditMode && FieldMappingGrid.Table.CurrentRecord != null)
                {
                    // grid is bound to transaction table, if delete button then field is being deleted
                    if (e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_DLT_FLD)
                    {
                        DeleteFieldCallBack.ShowSave(null);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler - common save/delete/cancel event for validation callback for field mapping grid (delete operations only operate on transform by position and not this grid)
        /// </summary>
        protected void DeleteFieldCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            // Only confirmation deletes; a cancel leaves both the grid and the transform as they
            // were.
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
            {
                // delete field from grid
                FieldMappingGrid.Table.DeleteRecord(FieldMappingGrid.Table.CurrentRecord);

                // update transformdef and reloadgrid             
                SaveGridToTransform();
                LoadMappingGrid(HeirarchyFieldDropDownValue);
                FieldMappingGridUpdatePanel.Update();
            }
        }

        /// <summary>
        /// Field mapping grid add new row event handler. Used to override default behaviour, user only allowed to add new rows
        /// using BindData form
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowAdding(object sender, GridDataSourceControlRowAddingEventArgs e)
        {
            // intercept form new row event, so default behaviour is by-passed and grid uses current binding only
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// Field mapping grid update event handler. Used to override default behaviour, user only allowed to add new rows
        /// using BindData form
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // intercept form new row event, so default behaviour is by-passed and grid uses current binding only
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// Event handler generic save call back save event.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {           
            ITransformTableAdapter readController = TableAdapterFactory.Get(_transformDef);

            try
            {
                // The Tag type tells two uses of this callback apart: a FieldMappingGridState
                // comes from a grid edit, and a RevisionList comes from RefreshPreview_Click.
                if (e.Tag is FieldMappingGridState)
                {
                    FieldMappingGridState state = e.Tag as FieldMappingGridState;

                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        // Confirming applies the pending field-map table and its revisions to the
                        // transform and clears the session copy of the grid state.
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, readController,                           
                            state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);

                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = false;
                        this.FieldMappingGridState = null;
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        // Cancelling keeps the grid in edit mode so the user can correct the
                        // pending edit, and the child controls are rebuilt to show it again.
                        FieldMappingGrid.ReCreateChildControls = true;
                        FieldMappingGridEditMode = true;
                    }

                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {                   
                    // Applies the confirmed revisions from a preview refresh and then rebuilds the
                    // transaction controls, because record types may have been added or removed.
                    RevisionPropagator propagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                    propagator.PropagateRevision((RevisionList)e.Tag, true, null);

                    UpdateTransactionControls(HeirarchicalDataSet);
                    TriggerChildTransformUIRefresh((RevisionList)e.Tag);
                }

                // Both panels are refreshed explicitly because this handler runs inside a partial
                // postback and neither panel would otherwise be redrawn.
                FieldMappingGridUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Displays preview results.
        /// </summary>
        private void DisplayResults()
        {
            // Record ids must be unique and parent links free of cycles before the preview is
            // read; the outcome of these checks is left to the validator.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        /// <summary>
        /// Sets the list containing the transaction record identifiers
        /// </summary>
        private void SetTransactionIdentifiers()
        {
            this.TransactionIdentifierDropDown.Items.Clear();
         
            // Items are added in the transform's enumeration order with the record hash as value,
            // so item 0 is the first record definition; UpdateTransactionControls and
            // BindSettingsToControls rely on this.
            foreach (TransformRecordDefinition record in _transformDef)
            {
                this.TransactionIdentifierDropDown.Items.Add(new ListItem(record.RecordId, record.HashCode));
            }
        }

        /// <summary>
        /// Validates the specified field name.
        /// </summary>
        private void ValidateFieldName(DisplayElementKind recordType, out bool failsValidation)
        {
            failsValidation = false;

            if (GetEditControl(EDIT_CTL_FLD_NAME_TB) is TextBox fieldNameTextBox)
            {
                string fieldName = fieldNameTextBox.Text.Trim();

                // A name that is only spaces counts as empty; the marker "*" flags the required
                // field.
                if (fieldName == string.Empty)
                {
                    _nameFieldExceptionText = "*";
                    failsValidation = true;
                }
                else
                {
                    // Duplicates are checked against the fields of the record type selected in
                    // the dropdown.
                    TransformRecordDefinition transRecord = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
                    string hashCode = ((HiddenField)GetEditControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD)).Value;

                    // check name doesn't already exist in table 
                    foreach (TransformRecordField fld in transRecord)
                    {
                        // A field with the same hash is the row being edited, so keeping its own
                        // name is not a duplicate.
                        if (fld.Name == fieldName && fld.HashCode != hashCode)
                        {
                            _nameFieldExceptionText = Pelrobex.IManWebUI.Resources.IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
                            failsValidation = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the edit-cell control for the field-mapping grid.
        /// </summary>
        protected Control GetEditControl(string controlName)
        {
            // Returns null whenever no edit form is open, so callers must allow for that.
            return FieldMappingGrid.FormEditCell == null ? null : FieldMappingGrid.FormEditCell.FindControl(controlName);
        }

        /// <summary>
        /// Returns the preview header length.
        /// </summary>
        private int HeaderLength()
        {
            return Convert.ToInt32(FieldHeaderTextBox.Value);
        }

        /// <summary>
        /// Returns the preview footer length.
        /// </summary>
        private int FooterLength()
        {
            return Convert.ToInt32(FooterTextBox.Value);
        }

        /// <summary>
        /// Sets the parent dropdownlist data source
        /// </summary>
        private void SetParentDataSource()
        {
            ParentIdentifierDropDown.Items.Clear();
            // A blank first entry lets a record type have no parent.
            ParentIdentifierDropDown.Items.Add(new ListItem(string.Empty, string.Empty));

            foreach (string s in _transformDef.RecordIdList())
            {
                ParentIdentifierDropDown.Items.Add(new ListItem(_transformDef.RecordDefById(s).RecordId, s));
            }
        }

        /// <summary>
        /// reloads the field mapping grid missing a field or ADD/Editing fields
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, hashId);
        }

        /// <summary>
        /// Gets a value indicating whether the transaction data set is heirarchical.
        /// </summary>
        private bool HeirarchicalDataSet
        {
            get { return HierarchicalDSChkBox.Checked; }
        }

        /// <summary>
        /// Writes the reader settings to the transform options.
        /// </summary>
        private void SetReaderSettings(eInputReaderHeirarchyType hierarchyType, int headerLength, int footerLength, int recTypeFldLength)
        {
            // The last argument is passed as false for every option written here.
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, headerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, footerLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH, recTypeFldLength.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)hierarchyType).ToString(), false);
            // Any heirarchical type turns on the transaction-header-on-change-position option (1);
            // a flat layout turns it off (0).
            int tempHead = hierarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat ? 1 : 0;
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, (tempHead).ToString(), false);
        }

        /// <summary>
        /// Generate a new field hashcode for grid display
        /// </summary>
        /// <returns>New hashcode</returns>
        protected string GenerateNewFldHash()
        {           
            // New field hashes always come from the first record definition, even when another
            // record type is selected.
            return _transformDef[0].CreateFieldHashCode();
        }

        /// <summary>
        /// Return the field value as a string
        /// </summary>
        /// <param name="fieldName">name of field</param>
        /// <param name="gridCell">reference to grid</param>
        /// <returns>string value</returns>
        protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
        {
            return gridCell.CurrentRecord.GetValue(fieldName).ToString();
        }

        /// <summary>
        /// Return the boolean value of the specified field
        /// </summary>
        protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
        {
            return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
        }

        /// <summary>
        /// Return the drop-down index for specified grid value
        /// </summary>
        protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
        {
            // return the translated value for stored value field type ie NC=10
            IntManFieldTypeEnum type = (IntManFieldTypeEnum)ResourceEnumConverter.ConvertDescriptionToEnum(
                typeof(IntManFieldTypeEnum),
                gridCell.CurrentRecord.GetValue(fieldName).ToString());
            return Convert.ToInt32(type);
        }

        /// <summary>
        /// Return the int value from the gridcell for the specified field
        /// </summary>
        protected int GetIntFieldValue(string fieldName, GridFormEditCell gridCell)
        {
            return Convert.ToInt32(gridCell.CurrentRecord.GetValue(fieldName));
        }

        /// <summary>
        /// Returns the list of allowable field types
        /// </summary>
        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        /// <summary>
        /// Return the job definition inputdefinition property instance
        /// </summary>
        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Calls save changes if required.
        /// </summary>
        private void SaveChanges()
        {
            // table editing takes precendence
            if (FieldMappingGridEditMode)
            {
                // find edit cell
                GridFormEditCell editCell = FieldMappingGrid.FormEditCell;

                if (editCell != null)
                {
                    Record currEdit  = GetCurrentEditRecord();                   
                    DisplayElementKind displayKind = currEdit.Kind;

                    // begin a batch of updates, applied when EndEdit() is called
                    FieldMappingGrid.Table.BeginEdit();

                    // only need to save hashcode for new record
                    if (displayKind == DisplayElementKind.Record)
                    {
                        HiddenField hashField = ((Control)editCell).FindControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD) as HiddenField;
                        currEdit.SetValue(GlobalResources.XML_GENERIC_HASHCODE_ID, hashField.Value);
                    }

                    // save final edits to row
                    TextBox nameTb = ((Control)editCell).FindControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
                    currEdit.SetValue(GlobalResources.XML_ATTR_FLD_NAME, nameTb.Text);

                    DropDownList fieldTypeDd = ((Control)editCell).FindControl(EDIT_CTL_FLD_TYPE_DD) as DropDownList;
                    currEdit.SetValue(GlobalResources.XML_GENERIC_TYPE_ATTR, fieldTypeDd.SelectedItem.Value);

                    NumericTextbox startingPositionTb = ((Control)editCell).FindControl(EDIT_CTL_FLD_POSITION_TB) as NumericTextbox;
                    currEdit.SetValue(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, startingPositionTb.Value);

                    NumericTextbox lengthTb = ((Control)editCell).FindControl(EDIT_CTL_FLD_LENGTH_TB) as NumericTextbox;
                    currEdit.SetValue(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, lengthTb.Value);

                    // apply the batched updates
                    FieldMappingGrid.Table.EndEdit();
                }
            }

            if (!FieldMappingGridEditMode)
            {
                SaveGridToTransform();
            }
        }

        /// <summary>
        /// Returns the current record that is being added/edited in the field mapping grid
        /// </summary>
        /// <returns>Syncfusion record</returns>
        private Record GetCurrentEditRecord()
        {
            if (FieldMappingGridEditMode)
            {
                GridFormEditCell editCell = FieldMappingGrid.FormEditCell;

                if (editCell != null)
                {
                   // An add-new record takes priority over an edit record, so the same code path
                   // saves both inserts and updates.
                   return editCell.CurrentAddNewRecord == null ? editCell.CurrentEditRecord : editCell.CurrentAddNewRecord;
                }
            }

            return null;
        }

        /// <summary>
        /// Saves the field-mapping grid to the transform.
        /// </summary>
        private void SaveGridToTransform()
        {
            DataTable mapGridTable = (DataTable)FieldMappingGrid.DataSource;

            // Before the grid has been loaded there is no table to save, but child transforms are
            // still signalled.
            if (mapGridTable != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);

                // save map grid to transform definition
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, mapGridTable, true);
            }

            TriggerChildTransformUIRefresh();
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
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        /// <summary>
        /// Saves the transform id
        /// </summary>
        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// Saves the heirarchical transaction id
        /// </summary>
        private void SaveTransactionId()
        {
            // HeirarchyFieldDropDownValue must hold the hash of an existing record;
            // RecordDefByHash is given no fallback here.
            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdTextBox.Text;
        }

        /// <summary>
        /// Saves the parent heirarchical transaction id
        /// </summary>
        private void SaveParentTransactionId()
        {
            string heirarchyRecHash = HeirarchyFieldDropDownValue;
            // The parent is stored by display text, the record id; the blank first item stores an
            // empty parent.
            _transformDef.RecordDefByHash(heirarchyRecHash).ParentRecordId = ParentIdentifierDropDown.SelectedItem.Text;
        }

        /// <summary>
        /// Binds definition elements to the controls.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                ArrayList typeErrors = new ArrayList();

                string headerLen = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
                decimal hdrLength;

                // A value that fails to parse is shown as 0 and reported later along with the
                // other bind errors, so the rest of the form still binds.
                if (!decimal.TryParse(headerLen, out hdrLength))
                {
                    typeErrors.Add(new FormatException(string.Format(
                        Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION,
                        GlobalResources.XML_ATTR_CSV_READ_HDRLEN,
                        headerLen,
                        typeof(int).Name)));
                }

                FieldHeaderTextBox.Value = hdrLength;

                string footerLen = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
                decimal footerLength;

                if (!decimal.TryParse(footerLen, out footerLength))
                {
                    typeErrors.Add(new FormatException(string.Format(
                        Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION,
                        GlobalResources.XML_ATTR_FILE_READ_FTRLEN,
                        footerLen,
                        typeof(int).Name)));
                }

                FooterTextBox.Value = footerLength;

                // If the heirarchy option cannot be read, the form falls back to flat and reports
                // the bad value.
                bool isHeirarchyDataSet = false;

                try
                {
                    BindIsHierarchy();
                    isHeirarchyDataSet = HeirarchicalDataSet;
                }
                catch (Exception)
                {
                    typeErrors.Add(new FormatException(string.Format(
                        Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION,
                        GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS,
                        _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS),
                        typeof(eInputReaderHeirarchyType).Name)));
                }

                ParentIdentifierPanel.Visible = isHeirarchyDataSet;
                IOControllerCoordinator.TransformDefinition = _transformDef;
                IOControllerCoordinator.DataBind();

                // A transform with no record definitions leaves the grid and transaction controls
                // empty.
                if (_transformDef.TransformRecordCount() > 0)
                {
                    TransformRecordDefinition firstRec = _transformDef.RecordDefByIndex(0);

                    TransactionIdTextBox.Text = firstRec.RecordId;
                    LoadMappingGrid(firstRec.HashCode);
                    SetTransactionIdentifiers();
                    // SetTransactionIdentifiers has just refilled the list, so SelectedItem is the
                    // first item, which is the record just loaded into the grid.
                    this.HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                    SetParentDataSource();

                    if (isHeirarchyDataSet)
                    {
                        string selectedParent = firstRec.ParentRecordId;

                        // select the parent transaction id in the dropdown
                        for (int i = 0; i < this.ParentIdentifierDropDown.Items.Count; i++)
                        {
                            if (this.ParentIdentifierDropDown.Items[i].Text == selectedParent)
                            {
                                this.ParentIdentifierDropDown.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // handle type errors, if applicable
                if (typeErrors.Count > 0)
                {
                    // The general bind message is placed first, so it appears above the individual
                    // format errors.
                    typeErrors.Insert(0, new Exception(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(typeErrors);
                }   
            }
            catch (Exception ex)
            {               
                this.HandleSingleError(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Updates transaction controls based on new transform content.
        /// </summary>
        private void UpdateTransactionControls(bool heirarchicalData)
        {
            HeirarchicalSelectionPanel.Visible = heirarchicalData;
            ParentIdentifierPanel.Visible = heirarchicalData;
            SetTransactionIdentifiers();
            // At least one record definition must exist; the first record type is always the one
            // shown after the controls are rebuilt.
            TransactionIdTextBox.Text = _transformDef[0].RecordId;
            this.HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
            SetParentDataSource();
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, _transformDef[0].HashCode);
            this.FieldMappingGrid.DataBind();
            DisplayHeirarchyFields();
            DisplayResults();
        }

        /// <summary>
        /// Displays heirarchy fields for user reference
        /// </summary>
        private void DisplayHeirarchyFields()
        {
            StringBuilder sb = new StringBuilder();

            if (HeirarchicalDataSet)             
            {
                List<string> heirList = ReadInitiator.OnChangeFieldValues();

                int count = heirList.Count;

                // Entries alternate odd and even row classes starting at index 0, and each value
                // is HTML-encoded before it goes into the label.
                sb.Append("<table border=\"0\" width=\"100%\" cellspacing=\"0\" cellpadding=\"0\">");
                sb.Append("<tr><th width=\"30%\">ID</th><th width=\"70%\">Record Type [Field 1]</th></tr>");

                for (int i = 0; i < count; i++)
                {
                    string heir = heirList[i];

                    if (i % 2 != 0)
                    {
                        sb.Append("<tr class=\"even\"><td>");
                    }
                    else
                    {
                        sb.Append("<tr class=\"odd\"><td>");
                    }

                    sb.Append(string.Format("{0}</td>", (i + 1)));
                    sb.Append(string.Format("<td>{0}</td></tr>", HttpUtility.HtmlEncode(heir)));
                }

                sb.Append("</table>");
            }

            // When the data set is flat the label is cleared, because the builder is still empty.
            this.HeirarchyStatus.Text = sb.ToString();
        }

        /// <summary>
        ///Triggers child transform refresh
        /// </summary>
        private void TriggerChildTransformUIRefresh(RevisionList revisionList = null)
        {
            // A null list means an unconditional refresh; an empty list means nothing changed, and
            // no signal is sent.
            if (revisionList == null || revisionList.Count > 0)
            {
                // signal to partial post back
                TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }

        /// <summary>
        /// Binds is-a-header transaction dataset to the checkbox.
        /// </summary>       
        private void BindIsHierarchy()
        {
            HierarchicalDSChkBox.Checked = _transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS) != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

            if (HierarchicalDSChkBox.Checked)
            {   
                // The record-type length is loaded only for heirarchical data; for flat data the
                // box keeps whatever value it already has.
                RecTypeFldLengthNumTB.Value = _transformDef.Options.GetProperty<decimal>(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH);
            }
        }
        /// <summary>
        /// Handle transform specific exceptions.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
            // Errors gathered by the job definition are shown in place of the exception message,
            // and are then cleared so they do not appear again on the next save.
            if (_jobDef.Errors.Count > 0)
            {
                this.HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                this.HandleSingleError(ex.Message);
            }

            _jobDef.Errors.Clear();
        }

        /// <summary>
        /// Handle an error collection.
        /// </summary>
        private void HandleErrorList(ArrayList errs)
        {
            this.ErrorReport.AddError(errs);            
        }

        /// <summary>
        /// Handle single error
        /// </summary>
        private void HandleSingleError(string message)
        {            
            this.ErrorReport.AddError(message);
        }

        #region ITransformUISetup Members

        /// <summary>
        /// Set the record definition property instance for page if refreshing of properties required
        /// </summary>
        /// <remarks>Call before trying to initalise properties</remarks>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            // Must be called before Page_Load, which uses _transformDef straight away.
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        /// <summary>
        /// Returns the transform definition instance required for this UI control
        /// </summary>
        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        /// <summary>
        /// Set the job definition required
        /// </summary>       
        void ITransformUISetup.JobDefinition(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// Records the previous transform definition.
        /// </summary>        
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }

        #endregion ITransformUISetup Members
    }
}

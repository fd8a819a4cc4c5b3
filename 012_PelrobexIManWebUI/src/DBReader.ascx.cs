/*
 * Edits a database-reading transform definition. On the first request it copies the stored options
 * into the form, unless the transform is new. On every request it rebuilds the field-mapping grid
 * for the record being shown. Button handlers write the controls' values back into the transform
 * options. The host must call ITransformUISetup.Transform and ITransformUISetup.JobDefinition, and
 * set both adapter properties, before Page_Load runs, because almost every method reads
 * _transformDef through them. Grid editing runs as a start, save or cancel cycle: the edit flag
 * lives in view state, the pre-edit table copy lives in session, and destructive revisions are
 * confirmed through DestructiveChangesSaveCallBack before they are applied.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

namespace Pelrobex.IManWebUI {
  public partial class DBReader : System.Web.UI.UserControl, ITransformUISetup {
    /// <summary>
    /// Set by ITransformUISetup.Transform. When true, the first load skips BindSettingsToControls,
    /// but the child controls are still data-bound.
    /// </summary>
    bool _isNewTransform;
    Pelrobex.JobDefinition.JobDefinition _jobDef;
    /// <summary>
    /// Filled lazily by ReadInitiator and reused for the rest of this control instance's lifetime.
    /// </summary>
    IReadInitiator _readInitiator;
    TransformDefinition _transformDef;

    /// <summary>
    /// Shared prefix for the view-state and session keys below.
    /// </summary>
    const string SESSION_VAR_PREFIX = @"TransformDBReader"; 
    const string VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
    const string VIEWSTATE_VAR_FIELD_HEIR_DDVAL =  SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";
    const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";
    #region Properties
    /// <summary>
    /// Defaults to false when view state holds no entry. Every assignment also calls
    /// SetControlStatus, so each set registers a new client script, even when the value is
    /// unchanged.
    /// </summary>
    bool FieldMappingGridEditMode {
      get {
        object sessionState = ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE];
        if (sessionState == null) {
          return false;
        } else {
          return (bool)sessionState;
        }
      }
      set {
        ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE] = value;
        SetControlStatus(value);
      }
    }

    /// <summary>
    /// In edit mode this disables the first and third tabs, the refresh, save and close buttons,
    /// and the transaction dropdown. The second tab is always enabled. The model goes to the client
    /// as JSON and is applied only if the client object _tfmLayout exists. A fresh Guid in the
    /// script key keeps several registrations in one request from replacing each other.
    /// </summary>
    void SetControlStatus(bool gridEditMode) {
      TransformLayoutModel ctlModel = new TransformLayoutModel();
      ctlModel.TabsEnabled = new bool[]{!gridEditMode, true, !gridEditMode};
      ctlModel.Controls =
        new List<CtlEnable> {
            new CtlEnable(){Id=FldMapRefreshBtn.ClientID, Enabled=!gridEditMode}, 
            new CtlEnable(){Id=FldMapSaveBtn.ClientID, Enabled=!gridEditMode},
            new CtlEnable(){Id=FldMapCloseBtn.ClientID, Enabled=!gridEditMode},
            new CtlEnable(){Id=TransactionIdentifierDropDown.ClientID, Enabled=!gridEditMode}};

      string models = JSONConverter.SerializeObject(ctlModel);
      string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + models + "); };";
      ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
    }

    /// <summary>
    /// Kept in session and keyed by the transform, so the pre-edit table copy survives between
    /// requests while the grid is in edit mode. The 'as' cast returns null when nothing of this
    /// type is stored.
    /// </summary>
    FieldMappingGridState FieldMappingGridState {
      get {
        return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
      }
      set {
        HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
      }
    }

    /// <summary>
    /// True once LoadMappingGrid has given the grid a data source during this request.
    /// </summary>
    bool TransactionControlsPopulated {
      get {
        return FieldMappingGrid.DataSource != null;
      }
    }
    /// <summary>
    /// Read from the transform options as an int each time it is read. SaveQueryTimeout writes the
    /// same option as text.
    /// </summary>
    protected int QueryTimeout {
      get {
        return _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT);
      }
    } 
    
    /// <summary>
    /// Holds the hash code of the record shown in the grid; the values come from
    /// TransactionIdentifierDropDown items. It is empty until set, and InitialiseFieldGrid treats
    /// empty as no record to load.
    /// </summary>
    string HeirarchyFieldDropDownValue {
      get {
        object val = ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL];
        if (val != null)  {
          return (string)val;
        } else {
          return string.Empty;
        }          
      }
      set {
        ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL] = value;
      }
    }
    #endregion

    #region ITransformUISetup Members

    /// <summary>
    /// Both adapter properties are set by the host and must be present before ReadInitiator or
    /// LoadMappingGrid is used.
    /// </summary>
    public TableTransformAdapter TableTransformAdapter { get; set; }

    public TableAdapterFactory TableAdapterFactory { get; set; }

    /// <summary>
    /// Built on first use by the factory for the current transform. LoadMappingGrid casts the same
    /// object to ITransformTableAdapter.
    /// </summary>
    public IReadInitiator ReadInitiator {
      get {
        if (_readInitiator == null) {
          _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
        }
        return _readInitiator;
      }
    }
    #endregion

    #region PAGE Methods

    /// <summary>
    /// Child controls receive the transform on every request, because the references are not kept
    /// across postbacks. The grid is reloaded before ProcessPostBack so that it has rows when
    /// postback handling runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
      TransformIdControl.TransformDefinition         = _transformDef;
      AuditControl.AuditDefinition                   = _transformDef.AuditDefinition;
      DescriptionControl.TransformDefinition         = _transformDef;
      IOControllerCoordinator.TransformDefinition    = _transformDef;
      IOControllerCoordinator.ErrorReport            = ErrorReport;
      TransformPriorityControl.TransformDefinition   = _transformDef;
      PreviewGridControl.TransformDefinition         = _transformDef;
      if (!IsPostBack) {
        if (!_isNewTransform) {
          BindSettingsToControls();
        }
        
        SQLQueryTimeoutTextBox.DataBind();
        TransformPriorityControl.DataBind();
        AuditControl.DataBind(); 
        DescriptionControl.DataBind();
        TranformModelSignaler.DataBind();
      }
      InitialiseFieldGrid();
      ProcessPostBack();
    }
    /// <summary>
    /// Reads ASP.NET's standard __EVENTTARGET form field. A null target becomes empty, so it never
    /// matches. When the grid's update panel raised the postback, the grid is reloaded for the
    /// stored record hash.
    /// </summary>
    void ProcessPostBack() {
      string eventTarget = Request.Params.Get("__EVENTTARGET");
      var eventArgument = Request.Params.Get("__EVENTARGUMENT");
      eventTarget = eventTarget == null ? string.Empty : eventTarget;
      if (eventTarget == FieldMappingGridUpdatePanel.UniqueID) {
        LoadMappingGrid(HeirarchyFieldDropDownValue);
      }
    }
    protected void Page_Unload(object sender, EventArgs e) {
    }
    #endregion

    #region Click Events

    /// <summary>
    /// Copies the control values into the definition, commits it, and starts a new transaction on
    /// it. Any failure goes to HandleTransformError, which prefers the job's accumulated errors
    /// over the exception message.
    /// </summary>
    protected void SaveChangesButton_Click(object sender, EventArgs e) {
      try {
        CommitPendingChanges();
        _transformDef.CommitChanges();
        _transformDef.BeginTransaction();
      } catch (Exception ex) {
        HandleTransformError(ex);
      }
    }

    /// <summary>
    /// CommitPendingChanges runs outside the try, so its exceptions are not reported through
    /// HandleSingleError. The rest recomputes the hierarchy settings, saves them, and asks the read
    /// initiator what changed.
    /// </summary>
    protected void RefreshPreview_Click(object sender, EventArgs e) {      
      CommitPendingChanges();
      try {
        bool heirarchicalData = HeirarchicalDataSet();
        bool fieldsListed = HeirarchyFldDropDown.Items.Count != 0;
        int onChangePos = 0;

        try {
          //if things go wrong here... we dont care...
          // The dropdown is used only when the read controller is valid; the grid dropdown is
          // zero-based and the stored position one-based, so index 0 becomes position 1, and an
          // empty dropdown (index -1) gives 0.
          onChangePos = ReadInitiator.IsValidReadController()
            ? HeirarchyFldDropDown.SelectedIndex + 1
            : _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
        } catch {
          // An invalid read controller, or any failure talking to it, falls back to the position
          // already stored in the options.
          onChangePos = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
        }
        // The old hierarchy type is read before anything is saved, so that GenerateDifferenceList
        // can compare the old layout with the new settings.
        eInputReaderHeirarchyType oldHeirarchyType = (eInputReaderHeirarchyType)Convert.ToInt32(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));
        // The I/O controller is saved first, so the field names read below come from its current
        // settings.
        IOControllerCoordinator.Save();
        // populate field combo depending on upon heirarchical selection being changed
        eInputReaderHeirarchyType heirType;
        if (heirarchicalData) {
          heirType = eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit;
          FieldMappingGrid.TableDescriptor.VisibleColumns.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
          // A switch into the implicit hierarchy resets the position to 1, the first field. For
          // example, if the stored type was flat and the checkbox is now ticked, onChangePos
          // becomes 1 and the dropdown selects index 0. If the type is unchanged but the dropdown
          // is still empty, the stored position is used instead.
          if (oldHeirarchyType != heirType) {
            onChangePos = 1;
          } else if (!fieldsListed) {
            onChangePos = _transformDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
          }
          PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), onChangePos);

          DisplayHeirarchyFields();
        } else {
          // The flat branch hides the key column but still stores the onChangePos computed above.
          heirType = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
          FieldMappingGrid.TableDescriptor.VisibleColumns.Remove(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
        }

        SetReaderSettings(heirType, SQLStatementTextBox.Text, onChangePos);
        // Saved a second time so that the reader settings just written reach the controller.
        IOControllerCoordinator.Save();

        // Revision checks run only for a valid read controller. If any revision carries a message,
        // the user must confirm first, and the revision list travels as the callback Tag to
        // DestructiveChangesSaveCallBack_Confirm. Otherwise the transaction controls are rebuilt
        // straight away, and the preview is shown again when no revisions were produced.
        if (ReadInitiator.IsValidReadController()) {

          // Get revision list generated by change in controller
          RevisionList revisionList = ReadInitiator.GenerateDifferenceList(oldHeirarchyType);
          List<string> messages = (from i in revisionList where !String.IsNullOrEmpty(i.Message) select i.Message).ToList();

          TriggerChildTransformUIRefresh(revisionList);

          if (messages.Count > 0) {
            DestructiveChangesSaveCallBack.SetMessages(messages);
            DestructiveChangesSaveCallBack.Tag = revisionList;
            DestructiveChangesSaveCallBack.ShowSave(null);
          } else {
            UpdateTransactionControls(heirarchicalData);
            if (revisionList.Count == 0) {
              DisplayResults();
            }
          }
        } 
      } catch (Exception ex) {
        HandleSingleError(ex.Message);
      }
    }

    protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e) {
      if ((e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.RecordFieldCell
        || e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AlternateRecordFieldCell)) {
        // Only data cells in the "Type" column become combo boxes listing the names of
        // IntManFieldTypeEnum; header and other cells are left as they are.
        if (e.TableCellIdentity.Column.Name == "Type") {
          e.Style.DataSource = Enum.GetNames(typeof(IntManFieldTypeEnum));
          e.Style.CellType = "ComboBox";
        }
      }
    }

    /// <summary>
    /// The order matters. SaveTransactionId and SaveParentTransactionId write into the record named
    /// by the old HeirarchyFieldDropDownValue before it is replaced with hashId below. Afterwards
    /// the parent dropdown is rebuilt and selected by matching the new record's parent id against
    /// item text. With no break in the loop, the last matching item wins.
    /// </summary>
    protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e) {
      string hashId = TransactionIdentifierDropDown.SelectedItem.Value;
      SaveTransactionId();
      SaveParentTransactionId();
      LoadMappingGrid(hashId);
      TransactionIdTextBox.Text = _transformDef.RecordDefByHash(hashId).RecordId;
      HeirarchyFieldDropDownValue = hashId;
      SetParentDataSource();
      string parentId = _transformDef.RecordDefByHash(hashId).ParentRecordId;
      for (int i = 0; i < ParentIdentifierDropDown.Items.Count; i++) {
        if (parentId == ParentIdentifierDropDown.Items[i].Text) {
          ParentIdentifierDropDown.SelectedIndex = i;                
        }
      }
    }

    /// <summary>
    /// Marking the event handled stops the grid's own processing; only the Save-type branch hands
    /// control back to the grid. Buttons are told apart by their exact tooltip text. A button with
    /// the tooltip "Save Changes" takes that branch even if its type is Save.
    /// </summary>
    protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e) {
      e.Handled = true;
      if (e.ButtonBarItem.Tooltip == "Start Edit") {
        FieldMappingGridEditMode = true;
        // The copy is the snapshot that "Cancel Changes" restores.
        FieldMappingGridState = new FieldMappingGridState(){OldTable=((DataTable)FieldMappingGrid.DataSource).Copy()};
      } else if (e.ButtonBarItem.Tooltip == "Save Changes") {
        SaveChanges();
        FieldMappingGridState state = FieldMappingGridState;
        state.NewTable = (DataTable)FieldMappingGrid.DataSource;
        // Edit mode is left only when SaveGridToTransform returns true. It returns false while a
        // destructive-change confirmation is pending, and the confirmation handler then ends edit
        // mode.
        FieldMappingGridEditMode = !SaveGridToTransform(state);
      } else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save) {
        SaveChanges();
        e.Handled = false;
      } else if (e.ButtonBarItem.Tooltip == "Cancel Changes") {
        FieldMappingGridState state = FieldMappingGridState;
        // Restores the pre-edit snapshot and discards the session state.
        FieldMappingGrid.DataSource = state.OldTable;
        FieldMappingGridState = null;
        FieldMappingGridEditMode = false;
      }
    }

    /// <summary>
    /// The grid's own row update is cancelled; edited values reach the records only through
    /// SaveChanges, which reads them from the cell controls.
    /// </summary>
    protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e) {
      e.Cancel   = true;
      e.Handled  = true;
    }

    #endregion

    /// <summary>
    /// The Tag shows which flow asked for confirmation. A FieldMappingGridState comes from a grid
    /// save through SaveGridToTransform; a RevisionList comes from RefreshPreview_Click. Both
    /// update panels are refreshed afterwards so the client sees the changes.
    /// </summary>
    protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e) {
      ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
      try {
        if (e.Tag is FieldMappingGridState) {
          FieldMappingGridState state = e.Tag as FieldMappingGridState;
          // Confirming propagates the edited table and leaves edit mode. Declining keeps edit mode
          // on, with the session state intact, so the user can go on editing.
          if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) {
            
            // This routine causes the generation of all descendant tables
            TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, 
              _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
            FieldMappingGrid.ReCreateChildControls = true;

            FieldMappingGridEditMode = false;
            FieldMappingGridState = null;
          } else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel) {
            FieldMappingGrid.ReCreateChildControls = true;
            FieldMappingGridEditMode = true;
          }
          TriggerChildTransformUIRefresh(state.RevisionList);
        } else {          
          // For the refresh flow only a confirm does anything. The reader settings were already
          // stored by RefreshPreview_Click in either case.
          if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) {
            // Load previously derived revision list
            RevisionList revisionList = (RevisionList)e.Tag;
            // Propagate the changes
            RevisionPropagator revisionPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
            revisionPropagator.PropagateRevision(revisionList, true);

            UpdateTransactionControls(HeirarchicalDataSet());
            TriggerChildTransformUIRefresh(revisionList);
          }          
        }
        FieldMappingGridUpdatePanel.Update();
        TransactionUpdatePanel.Update();
      } catch (Exception ex) {
        HandleSingleError(ex.Message);
      }
    }


    #region Private Methods

    /// <summary>
    /// Runs the job validator's record-id uniqueness and cycle checks, then refreshes the preview
    /// for this transform's hash code.
    /// </summary>
    void DisplayResults() {
      _jobDef.Validator.RecordIdsAreUnique();
      _jobDef.Validator.RecordsAreNonCyclical();
      this.PreviewGridControl.ErrorReport = ErrorReport;
      this.PreviewGridControl.Refresh(_transformDef.HashCode);      
    }

    /// <summary>
    /// Item text is the record id and item value its hash code; handlers pass that value to
    /// RecordDefByHash.
    /// </summary>
    void SetTransactionIdentifiers() {
      TransactionIdentifierDropDown.Items.Clear();
      foreach (TransformRecordDefinition fd in _transformDef) {
        TransactionIdentifierDropDown.Items.Add(new ListItem(fd.RecordId, fd.HashCode));
      }
    }

    /// <summary>
    /// Resets the screen to the first record, so the transform must hold at least one record;
    /// _transformDef[0] and Items[0] are read unguarded. The current dropdown index + 1 is passed
    /// as the position, keeping the existing selection.
    /// </summary>
    void UpdateTransactionControls(bool heirarchicalData) {
      if (heirarchicalData) {
        PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), HeirarchyFldDropDown.SelectedIndex+1);
      }
      HeirarchicalSelectionPanel.Visible = heirarchicalData;
      ParentIdentifierPanel.Visible = heirarchicalData;

      SetTransactionIdentifiers();
      TransactionIdTextBox.Text = _transformDef[0].RecordId;
      HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
      SetParentDataSource();
      LoadMappingGrid(_transformDef[0].HashCode);
      TransactionUpdatePanel.Update();
      FieldMappingGridUpdatePanel.Update();
      DisplayHeirarchyFields();
      DisplayResults();
    }

    /// <summary>
    /// Builds an HTML table of the on-change values, numbered from 1. Row index 0 gets class "odd"
    /// and index 1 "even", matching the 1-based row number. Values and the selected field name are
    /// HTML-encoded. With flat data the label is set to an empty string.
    /// </summary>
    void DisplayHeirarchyFields() {
      StringBuilder strBuilder = new StringBuilder();
      if (HeirarchicalDataSet()) {        
        List<string> onChangeFieldValues = ReadInitiator.OnChangeFieldValues();

        int onChangeFieldCount = onChangeFieldValues.Count;

        strBuilder.Append("<table border=\"0\" width=\"100%\" cellspacing=\"0\" cellpadding=\"0\">");
        strBuilder.Append("<tr><th width=\"30%\">ID</th><th width=\"70%\">Record Type [" + System.Web.HttpUtility.HtmlEncode(HeirarchyFldDropDown.SelectedValue) + "]</th></tr>");
        for (int i = 0; i < onChangeFieldCount; i++)
        {
          string onChangeFieldValue = onChangeFieldValues[i];
          if (i % 2 != 0)
            strBuilder.Append("<tr class=\"even\"><td>");
          else
            strBuilder.Append("<tr class=\"odd\"><td>");

          strBuilder.Append(string.Format("{0}</td>", i + 1));
          strBuilder.Append(string.Format("<td>{0}</td></tr>", System.Web.HttpUtility.HtmlEncode(onChangeFieldValue)));
        }
        strBuilder.Append("</table>");
      }
      HeirarchyStatus.Text = strBuilder.ToString();
    }

    /// <summary>
    /// The list is rebound only when the count differs, so a list with the same count but different
    /// names keeps its old items. The position is 1-based: for example, 3 selects index 2, and 0 or
    /// below leaves the current selection alone.
    /// </summary>
    void PopulateFieldListForHeirarchy(List<string> fieldNames, int onChangeFldPos) {
      // set heirarchy field dropdown
      if (fieldNames.Count != HeirarchyFldDropDown.Items.Count) {
          HeirarchyFldDropDown.Items.Clear();
          HeirarchyFldDropDown.DataSource = fieldNames;
          HeirarchyFldDropDown.DataBind();
      }

      if (onChangeFldPos > 0) {
        HeirarchyFldDropDown.SelectedIndex = onChangeFldPos - 1;
      }
      
    }

    /// <summary>
    /// The blank first item stands for "no parent". Each remaining entry uses RecordDefById's
    /// RecordId as text and the list entry as value. Parent matching elsewhere compares the text.
    /// </summary>
    void SetParentDataSource() {
      ParentIdentifierDropDown.Items.Clear();
      ParentIdentifierDropDown.Items.Add(new ListItem(string.Empty, string.Empty));
      foreach (string hashId in _transformDef.RecordIdList()) {
        ParentIdentifierDropDown.Items.Add(new ListItem(_transformDef.RecordDefById(hashId).RecordId, hashId));
      }
    }

    /// <summary>
    /// Replaces the grid's data source with a freshly generated table for the given record hash;
    /// other handlers cast it back to DataTable.
    /// </summary>
    void LoadMappingGrid(string hashId) {
      FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, hashId);
    }

    /// <summary>
    /// Reads the posted checkbox state rather than the stored option, so it reflects the user's
    /// current choice.
    /// </summary>
    bool HeirarchicalDataSet() {
      return (HeirarchicalCheckBox.Checked);
    }    

    void SetIOControllerSettings(string connectString) {
      _transformDef.IOController.SetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, Encryption.EncryptString(connectString));
    }

    /// <summary>
    /// The hierarchy type is stored as the text of its integer value. BindSettingsToControls parses
    /// it back and treats any non-zero value as hierarchical.
    /// </summary>
    void SetReaderSettings(eInputReaderHeirarchyType heirarchyType, string sql, int onChangePos) {
      _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, Convert.ToInt32(heirarchyType).ToString());
      _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, onChangePos.ToString());
      _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT, sql);
    }

    #endregion
     
    #region Protected Methods
    protected string GetFieldText(GridCell gridCell) {
      return (string)gridCell.StyleInfo.FormattedText;
    }
    /// <summary>
    /// Convert.ToBoolean turns a null cell value into false.
    /// </summary>
    protected bool GetBoolFieldValue(GridCell gridCell) {
      return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
    }

    /// <summary>
    /// Maps the displayed enum description back to its IntManFieldTypeEnum value, then returns it
    /// as an int.
    /// </summary>
    protected int GetTypeDropDownValue(GridCell gridCell) {
      return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
    }

    protected List<KeyValuePair<Enum, string>> GetFieldTypeList() {
      return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
    }

    protected TransformDefinition GetTransformDef() {
      return _transformDef;
    }
    #endregion

    #region game time!!!
    /// <summary>
    /// Does nothing unless the grid is in edit mode. For each top-level record row, the first cell
    /// is skipped. Three columns are copied back into the record between BeginEdit and EndEdit: the
    /// hierarchy key (only for hierarchical data), the field type (the selected dropdown value) and
    /// the import flag (the checkbox state). Each value is taken from the first control of the
    /// expected type inside the cell's first child control. All other columns are left unchanged.
    /// </summary>
    void SaveChanges() {
      bool heirarchicalData = HeirarchicalDataSet();

      if (FieldMappingGridEditMode) {
        foreach (var row in FieldMappingGrid.TopLevelTable.Rows) {
          if (row is GridRow) {
            GridRow gridRow = row as GridRow;
            if (gridRow.Record != null) {
              Syncfusion.Grouping.Record record = gridRow.Record;
              record.BeginEdit();
              bool first = false;
              foreach (GridCell gridCell in gridRow.Cells) {
                if (!first) {
                  first = true;
                } else {
                  if (heirarchicalData && gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                    NumericTextbox txtbx = null;
                    foreach (System.Web.UI.Control c in gridCell.Controls[0].Controls) {
                      if (c is NumericTextbox) {
                        txtbx = c as NumericTextbox;
                        break;
                      }
                    }
                    record.SetValue(gridCell.ColumnDescriptor.MappingName, txtbx.Value);
                  } else if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE) {
                    DropDownList ddlbx = null;
                    foreach (var dd in gridCell.Controls[0].Controls) {
                      if (dd is DropDownList) {
                        ddlbx = dd as DropDownList;
                        break;
                      }
                    }
                    record.SetValue(gridCell.ColumnDescriptor.MappingName, ddlbx.SelectedItem.Value);
                  } else if (gridCell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) {
                    CheckBox ddlbx = null;
                    foreach (var dd in gridCell.Controls[0].Controls) {
                      if (dd is CheckBox) {
                        ddlbx = dd as CheckBox;
                        break;
                      }
                    }
                    record.SetValue(gridCell.ColumnDescriptor.MappingName, ddlbx.Checked);
                  }
                }
              }
              record.EndEdit();
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies the screen's pending edits into the transform definition without committing them.
    /// </summary>
    private void CommitPendingChanges() {
      SaveTransformId();
      AuditControl.Save();
      TransformPriorityControl.Save();
      SaveQueryTimeout();
    }

    /// <summary>
    /// The grid keeps no rows between requests: it is loaded again, before postback events, for
    /// the record the screen shows.
    /// </summary>
    private void InitialiseFieldGrid() {
      // On a first request BindSettingsToControls has already set the value, so the grid is loaded
      // here too.
      if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
    }

    void SaveTransformId() {
      _transformDef.TransformId = TransformIdControl.TransformId;
    }

    /// <summary>
    /// Written as text into the same option that QueryTimeout reads back as an int.
    /// </summary>
    void SaveQueryTimeout() {
      _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT, 
                                SQLQueryTimeoutTextBox.Value.ToString());
    }

    /// <summary>
    /// Returns false only when destructive revisions carry messages. The state then keeps the
    /// revision list for DestructiveChangesSaveCallBack_Confirm. Destructive revisions without
    /// messages, non-destructive saves and a null NewTable all return true.
    /// </summary>
    bool SaveGridToTransform(FieldMappingGridState state) {
      if (state.NewTable != null) {
        // save changes to the defintion
        ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
        RevisionList revisionList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter, state.NewTable, false);

        if (revisionList.HasDestructiveRevisions) {
          List<string> messages = new List<string>();
          foreach (RecordRevision rev in revisionList) {
            if (!String.IsNullOrEmpty(rev.Message)) {
              messages.Add(rev.Message);
            }
          }

          state.RevisionList = revisionList;
          if (messages.Count > 0) {
            DestructiveChangesSaveCallBack.SetMessages(messages);
            DestructiveChangesSaveCallBack.Tag = state;
            DestructiveChangesSaveCallBack.ShowSave(null);
            return false;
          }
        }

        // Descendant transforms are signalled only when the save produced revisions.
        TriggerChildTransformUIRefresh(revisionList);
      }
      return true;
    }

    void SaveTransactionId() {
        // Writes the text box into the record currently shown, identified by its stored hash.
        _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdTextBox.Text;
    }

    void SaveParentTransactionId() {
      string hash = HeirarchyFieldDropDownValue;
      // The parent is stored by the selected item's text; the blank item gives an empty string.
      _transformDef.RecordDefByHash(hash).ParentRecordId = ParentIdentifierDropDown.SelectedItem.Text;
    }

    /// <summary>
    /// Format problems are collected rather than thrown and are reported together, headed by a
    /// general binding message. Any other exception is reported as an invalid definition.
    /// </summary>
    void BindSettingsToControls() {
      try {
        ArrayList exceptList = new ArrayList();
        bool heirarchialDS;
        int heirarchialFmt = 0;
        {
          string value = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);
          // TryParse leaves 0 on failure, so an unreadable value binds as flat. For example, "1"
          // gives true, while "0" or "x" gives false.
          if (!int.TryParse(value, out heirarchialFmt)) {
            exceptList.Add(new FormatException(
              string.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION,
              GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS,
              value,
              typeof(bool).Name)));
          }
          heirarchialDS = Convert.ToBoolean(heirarchialFmt);
        }
        HeirarchicalCheckBox.Checked = heirarchialDS;
        ParentIdentifierPanel.Visible = heirarchialDS;

        IOControllerCoordinator.TransformDefinition = _transformDef;
        IOControllerCoordinator.DataBind();

        
        SQLStatementTextBox.Text = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

        // With at least one record, the first record is the one shown and edited.
        if (_transformDef.TransformRecordCount() > 0) {

          TransformRecordDefinition recordDef = _transformDef.RecordDefByIndex(0);
          TransactionIdTextBox.Text = recordDef.RecordId;

          // populate the field mapping grid
          LoadMappingGrid(recordDef.HashCode);
        
          SetTransactionIdentifiers();
          //store its value in case it changes...
          HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;

          SetParentDataSource();
          if (heirarchialDS) {
            // A failed parse sets onChangePos to 0, which leaves the field dropdown selection
            // unchanged.
            int onChangePos = -1;
            {
              string value = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
              if (!int.TryParse(value, out onChangePos)) {
                exceptList.Add(new FormatException(string.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION,
                GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS,
                value,
                typeof(int).Name)));
              }
            }
            PopulateFieldListForHeirarchy(ReadInitiator.FieldNames(), onChangePos);

            string parentId = recordDef.ParentRecordId;

            // The loop bound is the item count, which includes the blank entry, so every record
            // can be matched here.
            for (int i = 0; i < ParentIdentifierDropDown.Items.Count; i++) {
              if (ParentIdentifierDropDown.Items[i].Text == parentId) {
                ParentIdentifierDropDown.SelectedIndex = i;
                break;
              }
            }
          }
        }
        if (exceptList.Count > 0) {
          exceptList.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
          HandleErrorList(exceptList);
        }

        } catch (Exception ex) {
          HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
      }
    }

    /// <summary>
    /// An empty revision list raises no signal. Otherwise the hashes of all descendant transforms
    /// are sent so their screens refresh.
    /// </summary>
    void TriggerChildTransformUIRefresh(RevisionList revisionList) {
      if (revisionList.Count > 0) {
        TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
      }
    }

    #endregion

    #region Exception Handling Methods
    /// <summary>
    /// Accumulated job errors take precedence over the exception's own message. The list is cleared
    /// afterwards so the same errors are not reported again.
    /// </summary>
    void HandleTransformError(Exception ex) {
        if (_jobDef.Errors.Count > 0) {
          HandleErrorList(new ArrayList(_jobDef.Errors));
        } else {
          HandleSingleError(ex.Message);
        }
        _jobDef.Errors.Clear();
    }

    void HandleErrorList(ArrayList errs) {
      ErrorReport.AddError(errs);
    }

    void HandleSingleError(string message) {
      ErrorReport.AddError(message);
    }
    #endregion

    #region ITransformUISetup Methods
    /// <summary>
    /// Must run before Page_Load, which reads the transform on every request.
    /// </summary>
    void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew) {
      _isNewTransform = isNew;
      _transformDef = tranDef;
    }

    TransformDefinition ITransformUISetup.GetTransformDefinition()  {
      return _transformDef;
    }

    /// <summary>
    /// DisplayResults and HandleTransformError use the job definition stored here.
    /// </summary>
    void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition) {
      _jobDef = jobDefinition;
    }

    void ITransformUISetup.PreviousTransform(TransformDefinition tranDef) {
    }
    #endregion
  }
}

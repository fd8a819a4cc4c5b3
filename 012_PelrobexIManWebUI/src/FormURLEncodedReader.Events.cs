/*
 * Drives the setup screen for a form-URL-encoded read transform. Page_Load hands the shared
 * _transformDef to each child control, binds stored settings on the first load, and rebuilds the
 * field-mapping grid from the transform on every request. Saving copies pending edits into the
 * definition, commits them and opens a new transaction. Refreshing the preview gets a revision
 * list from the read initiator and either propagates it at once or, when any revision carries a
 * message, holds it in DestructiveChangesSaveCallBack until the user answers. The grid has its own
 * edit cycle: Start Edit snapshots the table into session-held FieldMappingGridState, Save Changes
 * copies the cell controls into records and writes the table back to the transform, and Cancel
 * Changes restores the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;

using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Utils.Xml;
using System.Data;

namespace Pelrobex.IManWebUI
{
  public partial class FormURLEncodedReader : System.Web.UI.UserControl, ITransformUISetup
  {
    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
      // Every child control gets the same _transformDef instance, so edits made through any of
      // them land in one definition; this runs on every request, before any postback event
      // handler.
      this.TransformIdControl.TransformDefinition = _transformDef;
      this.AuditControl.AuditDefinition = _transformDef.AuditDefinition;
      TransformPriorityControl.TransformDefinition = _transformDef;
      this.DescriptionControl.TransformDefinition = _transformDef;
      this.IOControllerCoordinator.TransformDefinition = _transformDef;
      this.IOControllerCoordinator.ErrorReport = ErrorReport;
      this.PreviewGridControl.TransformDefinition = _transformDef;
      // Stored settings are bound only on the first load and only for an existing transform; on
      // postback the controls keep their posted values.
      if (!IsPostBack)
      {
        if (!_isNewTransform)
        {
          BindSettingsToControls();
        }
        this.AuditControl.DataBind();
        this.DescriptionControl.DataBind();
        TransformPriorityControl.DataBind();
      }
      InitialiseFieldGrid();
      ProcessPostBack();
    }

    private void ProcessPostBack()
    {
      // __EVENTTARGET is the form field ASP.NET fills with the control that raised a __doPostBack;
      // it is absent on plain loads and button submits, hence the empty-string fallback.
      string eventTarget = this.Request.Params.Get("__EVENTTARGET") ?? string.Empty;
      // Only a postback raised for the grid's update panel, by its UniqueID, reloads the grid
      // here.
      if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
      {
        LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
      }
    }

    protected void Page_Unload(object sender, EventArgs e)
    {
    }
    #endregion

    #region Event Handlers

    #region Save/Prev/Close Button Events
    protected void SaveChangesButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Screen edits and the description are written into the definition first so that
        // CommitChanges persists them; a fresh transaction is then begun for further edits.
        CommitPendingChanges();
        DescriptionControl.Save();
        _transformDef.CommitChanges();
        _transformDef.BeginTransaction();
      }
      catch (Exception ex)
      {
        // HandleTransformError prefers errors the job definition collected over the exception's
        // own message.
        HandleTransformError(ex);
      }
    }

    protected void RefreshPreview_Click(object sender, EventArgs e)
    {
      // Edits are copied into the definition first so the difference list reflects what is on
      // screen; this call sits outside the try, so its exceptions don't reach HandleSingleError.
      CommitPendingChanges();
      try
      {
        // An empty revision list means nothing changed, and only the transaction id, grid and
        // preview are reloaded.
        RevisionList revisions = this.ReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType.eInputReaderHeirarchyFlat);

        if (revisions.Count == 0)
        {
          this.UpdateTransactionControls();
          return;
        }

        // Only revisions with a non-empty Message are shown; revisions without any message are
        // propagated without asking.
        List<string> messages = revisions.Where(revision => !string.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();

        // Descendants are signalled here, before any confirmation; the confirm handler signals
        // them again after a confirmed save.
        TriggerChildTransformUIRefresh(revisions);

        if (messages.Count > 0)
        {
          // The revision list rides in Tag so DestructiveChangesSaveCallBack_Confirm can propagate
          // it on confirmation; that handler tells this case apart from a grid save because Tag is
          // not a FieldMappingGridState.
          DestructiveChangesSaveCallBack.SetMessages(messages);
          DestructiveChangesSaveCallBack.Tag = revisions;
          DestructiveChangesSaveCallBack.ShowSave(null);
        }
        else
        {
          // With nothing to confirm, the revisions are applied at once and the controls are
          // reloaded from the updated definition.
          RevisionPropagator revisionPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
          revisionPropagator.PropagateRevision(revisions, true, null);
          this.UpdateTransactionControls();
        }
      }
      catch (Exception ex)
      {
        HandleSingleError(ex.Message);
      }
    }
    #endregion

    protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
    {
      try
      {
        // Marked handled up front so the grid runs no action of its own for the button; only the
        // script-button branch hands it back.
        e.Handled = true;
        // Buttons are told apart by tooltip text, so a changed tooltip in the markup stops its
        // branch from running.
        if (e.ButtonBarItem.Tooltip == "Start Edit")
        {
          // Setting edit mode also disables tabs and buttons on the client through
          // SetControlStatus.
          this.FieldMappingGridEditMode = true;
          FieldMappingGridState state = new FieldMappingGridState();
          // A copy is kept so Cancel Changes can restore the table as it was; the state lives in
          // session, not ViewState.
          state.OldTable = (FieldMappingGrid.DataSource as DataTable).Copy();
          this.FieldMappingGridState = state;
        }
        else if (e.ButtonBarItem.Tooltip == "Save Changes")
        {
          // The edited cell controls are copied into the grid records before the data source table
          // is taken as the new table.
          SaveChanges();
          FieldMappingGridState state = this.FieldMappingGridState;
          state.NewTable = FieldMappingGrid.DataSource as DataTable;
          // SaveGridToTransform returns false while a destructive-change confirmation is pending,
          // which keeps edit mode on until the confirm handler decides.
          this.FieldMappingGridEditMode = !SaveGridToTransform(state);
        }
        else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.ScriptButton)
        {
          // Edits are captured first, then Handled is reset so the grid runs the script button's
          // own action.
          SaveChanges();
          e.Handled = false;
        }
        else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
        {
          // The Start Edit snapshot becomes the data source again and the session state is
          // dropped.
          FieldMappingGridState state = this.FieldMappingGridState;
          FieldMappingGrid.DataSource = state.OldTable;
          this.FieldMappingGridState = null;
          this.FieldMappingGridEditMode = false;
        }
      }
      catch (Exception ex)
      {
        HandleSingleError(ex.Message);
      }
    }

    protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
    {
      // Row updates from the grid's data source control are cancelled; edits reach the transform
      // only through SaveChanges and SaveGridToTransform.
      e.Cancel = true;
      e.Handled = true;
    }

    protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
    {
      try
      {
        // Tag tells the two callers apart: a FieldMappingGridState comes from SaveGridToTransform,
        // a RevisionList from RefreshPreview_Click.
        if (e.Tag is FieldMappingGridState)
        {
          FieldMappingGridState state = e.Tag as FieldMappingGridState;

          if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
          {
            ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
            // The revisions from the grid save are propagated for the record whose hash equals the
            // edited table's TableName.
            this.TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
            FieldMappingGrid.ReCreateChildControls = true;
            // Edit mode ends and the session state is cleared only after a confirmed save.
            this.FieldMappingGridEditMode = false;
            this.FieldMappingGridState = null;
          }
          else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
          {
            FieldMappingGrid.ReCreateChildControls = true;
            // On cancel, edit mode is switched back on and the session state is kept, so a later
            // Save or Cancel Changes still finds it.
            this.FieldMappingGridEditMode = true;
          }
          // Descendants are signalled whatever the answer, provided the grid save produced any
          // revisions.
          TriggerChildTransformUIRefresh(state.RevisionList);
        }
        else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
        {
          RevisionList revisions =  (RevisionList) e.Tag;
          RevisionPropagator revisionPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
          revisionPropagator.PropagateRevision(revisions, true, null);
          UpdateTransactionControls();
          TriggerChildTransformUIRefresh(revisions);
        }

        // Both update panels are refreshed explicitly because the callback may have changed the
        // grid, the transaction id and the preview.
        FieldMappingGridUpdatePanel.Update();
        TransactionUpdatePanel.Update();
      }
      catch (Exception ex)
      {
        HandleSingleError(ex.Message);
      }
    }

    #endregion

    #region Methods
    private void DisplayResults()
    {
      // The job's record ids and record graph are checked before the preview is redrawn for this
      // transform's hash.
      _jobDef.Validator.RecordIdsAreUnique();
      _jobDef.Validator.RecordsAreNonCyclical();
      this.PreviewGridControl.ErrorReport = ErrorReport;

      this.PreviewGridControl.Refresh(_transformDef.HashCode);
    }

    /// <summary>
    /// Reloads the transaction id, mapping grid and preview from the definition after revisions
    /// have been applied; the refresh and confirm paths both end here.
    /// </summary>
    private void UpdateTransactionControls()
    {
      this.TransactionIdTextBox.Text = _transformDef.TopRecordDefinition.RecordId;

      this.LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
      this.FieldMappingGrid.DataBind();
      this.DisplayResults();
    }

    private void LoadMappingGrid(string hashId)
    {
      // The read initiator is passed as the table adapter, so the factory's object must implement
      // both interfaces or the cast throws.
      this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)ReadInitiator, hashId);
    }

    #region Grid Related Code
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
      // The cell holds the enum's resource description text, which is turned back into
      // IntManFieldTypeEnum and then into its integer value.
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

    private void SaveChanges()
    {
      // Nothing is copied unless the grid is in edit mode.
      if (!this.FieldMappingGridEditMode)
      {
        return;
      }

      foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
      {
        // Only grid rows that carry a record are written; any other table rows are skipped.
        if (row is GridRow)
        {
          GridRow gridRow = row as GridRow;
          if (gridRow.Record != null)
          {
            Syncfusion.Grouping.Record record = gridRow.Record;
            record.BeginEdit();

            // The flag skips each row's first cell; every later cell is matched by column name.
            bool firstTime = false;
            foreach (GridCell gridCell in gridRow.Cells)
            {
              if (!firstTime)
              {
                firstTime = true;
              }
              else if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
              {
                DropDownList ddl = null;
                // The drop-down is looked for among the children of the cell's first control, and
                // its selected value is written under the column's mapping name.
                foreach (Control control in gridCell.Controls[0].Controls)
                {
                  if (control is DropDownList)
                  {
                    ddl = control as DropDownList;
                    break;
                  }
                }
                record.SetValue(gridCell.ColumnDescriptor.MappingName, ddl.SelectedItem.Value);
              }
              else if (gridCell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
              {
                CheckBox cb = null;
                // Same search as for the type column, but for the import-flag checkbox, whose
                // checked state is written.
                foreach (Control control in gridCell.Controls[0].Controls)
                {
                  if (control is CheckBox)
                  {
                    cb = control as CheckBox;
                    break;
                  }
                }
                record.SetValue(gridCell.ColumnDescriptor.MappingName, cb.Checked);
              }
            }

            // BeginEdit and EndEdit bracket all changes to one row's record.
            record.EndEdit();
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
      // SaveTransactionId writes to TopRecordDefinition, so this path needs the transform to have
      // a top record.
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
      _transformDef.TransformId = this.TransformIdControl.TransformId;
    }

    private bool SaveGridToTransform(FieldMappingGridState state)
    {
      // A state with no NewTable saves nothing and reports success.
      if (state.NewTable is not null)
      {
        ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
        RevisionList revisions = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, state.NewTable, false);


        // Destructive revisions with at least one message pause the save: the state, now holding
        // the revisions, goes to the confirmation control, and false keeps the grid in edit mode.
        // Destructive revisions with no message carry on like ordinary ones.
        if (revisions.HasDestructiveRevisions)
        {
          List<string> messages = revisions.Where(revision => !string.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message).ToList();

          state.RevisionList = revisions;

          if (messages.Count > 0)
          {
            DestructiveChangesSaveCallBack.SetMessages(messages);
            DestructiveChangesSaveCallBack.Tag = state;
            DestructiveChangesSaveCallBack.ShowSave(null);
            return false;
          }
        }
        TriggerChildTransformUIRefresh(revisions);
      }

      return true;
    }

    private void TriggerChildTransformUIRefresh(RevisionList revisionList)
    {
      // An empty revision list signals nothing; otherwise the hashes of all descendant transforms
      // are sent in one call.
      if (revisionList.Count > 0)
      {
        TranformModelSignaler.SignalChange(this._transformDef.DescendentTransformHashes().ToArray());
      }
    }

    private void SaveTransactionId()
    {
      _transformDef.TopRecordDefinition.RecordId = this.TransactionIdTextBox.Text;
    }

    private bool TransactionControlsPopulated
    {
      get
      {
        return FieldMappingGrid.DataSource is not null;
      }
    }

    private void BindSettingsToControls()
    {
      try
      {
        // The transaction id and grid are filled only when the transform has at least one record;
        // any failure is shown as an invalid-definition message with the exception text.
        if (_transformDef.TransformRecordCount() > 0)
        {
          this.TransactionIdTextBox.Text = _transformDef.TopRecordDefinition.RecordId;
          this.LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
        }
      }
      catch (Exception ex)
      {
        this.HandleSingleError(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
      }
    }

    private bool FieldMappingGridEditMode
    {
      get
      {
        // ViewState holds nothing on the first request, which reads as not editing.
        object b = this.ViewState[FormURLEncodedReader.VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
        return b is null ? false : (bool)b;
      }
      set
      {
        this.ViewState[FormURLEncodedReader.VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
        // Every set, even to the current value, registers a new client script.
        this.SetControlStatus(value);
      }
    }

    private void SetControlStatus(bool gridEditMode)
    {
      string JSONString;
      string script;
      TransformLayoutModel model = new TransformLayoutModel();

      // Tab flags are positional: the first and third tabs are disabled while editing, and the
      // second always stays enabled.
      model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };

      model.Controls = new List<CtlEnable> {
        new CtlEnable { Id = this.FldMapRefreshBtn.ClientID,Enabled = !gridEditMode},
        new CtlEnable { Id = this.FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
        new CtlEnable { Id = this.FldMapCloseBtn.ClientID, Enabled = !gridEditMode }
      };


      JSONString = JSONConverter.SerializeObject(model);

      // The script checks that _tfmLayout exists, so nothing runs when the layout object isn't on
      // the page.
      script = "if (_tfmLayout) { _tfmLayout.enableControls(" + JSONString + "); };";

      // A new GUID in the key stops this registration from being dropped as a duplicate of an
      // earlier one with the same type and key.
      ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
    }

    private FieldMappingGridState FieldMappingGridState
    {
      get
      {
        // The state is held in session under the transform definition and this key, so it survives
        // postbacks; a missing or differently typed value reads as null.
        return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
      }
      set
      {
        HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
      }
    }
    #endregion
  
    #region Properties
    public TableTransformAdapter TableTransformAdapter { get; set; }

    public TableAdapterFactory TableAdapterFactory { get; set; }

    public IReadInitiator ReadInitiator
    {
      get
      {
        // Created from TableAdapterFactory on first use and reused for the rest of the request;
        // the factory's object must implement IReadInitiator or the cast throws.
        if (_readInitiator is null)
        {
          _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
        }
        return _readInitiator;
      }
    }
    #endregion

    #region Error Handling
    private void HandleTransformError(Exception ex)
    {
      // The collected errors are cleared in both branches, so they aren't reported again on a
      // later failure.
      if (_jobDef.Errors.Count > 0)
      {
        HandleErrorList(new System.Collections.ArrayList(_jobDef.Errors));
      }
      else
      {
        HandleSingleError(ex.Message);
      }
      _jobDef.Errors.Clear();
    }

    private void HandleErrorList(System.Collections.ArrayList errs)
    {
      ErrorReport.AddError(errs);
    }

    private void HandleSingleError(string message)
    {
      ErrorReport.AddError(message);
    }
    #endregion
  }

}

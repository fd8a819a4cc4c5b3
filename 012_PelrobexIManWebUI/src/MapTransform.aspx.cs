/*
 * Edits one transform's field map, one record level at a time, in a grouping grid, and saves the
 * map with the transform's other settings. The host must pass the transform and job definitions
 * through ITransformUISetup and set the adapter properties before Page_Load, because every request
 * uses them. Page_Load hands the transform to the child controls and binds settings only on the
 * first request. It then reloads the grid on every request from the level hash kept in view state,
 * so the grid events that follow have rows to act on. While a row is edited, an edit-mode flag
 * lives in view state and a RecordState snapshot lives in the session under a transform-specific
 * key. Saving copies the edit form into the grid row, writes the grid table back into the
 * transform, then commits and opens a new transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
	public partial class MapTransform : UserControl, ITransformUISetup
	{
		private const string SESSION_VAR_PREFIX = "TransformMap";

		/// <summary>
		/// View-state key for the edit-mode flag. An absent entry means not editing.
		/// </summary>
		private const string VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE = "TransformMapFieldMappingGridEditMode";
    private const string VIEWSTATE_VAR_FIELD_HEIR_DDVAL   = "TransformMapHeirarchyFieldDropDownValue";

    /// <summary>
    /// Session key for the RecordState of the row being edited. HttpSessionHelper prefixes it with
    /// the transform's hash.
    /// </summary>
    private const string SESSION_VAR_FLD_MAP_DATASOURCE_STATE = "TransformMapFieldMapDataState";

    /// <summary>
    /// Control IDs looked up with FindControl inside the grid's form edit cell. They must match the
    /// IDs in the edit template markup.
    /// </summary>
    private const string EDIT_CTL_VBSCRIPT_EVAL      = "VBScriptEvaluatorCtrl";
    private const string EDIT_CTL_FLD_NAME_TB        = "NameTB";
    private const string EDIT_CTL_FLD_TYPE_DD        = "FieldTypeDropDown";
    private const string EDIT_CTL_FLD_LOGKEY_NUM_TB  = "LogKeyNumTextBox";
    private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
    private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";

		/// <summary>
		/// Session flag set when Save is pressed but the evaluator has not saved yet.
		/// VBScriptEvaluator_SaveCallBack then completes the transform save and clears the flag.
		/// </summary>
		private const string SESSION_VAR_SAVE_CLICKED = "TransformMapSaveClicked";
		
		#region "Properties"
		
    /// <summary>
    /// The setter removes the key instead of storing false. Every assignment, even of an unchanged
    /// value, also queues the client layout script through SetControlStatus.
    /// </summary>
    private bool FieldMappingGridEditMode
		{
			get
			{
        object EditMode   = ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE];
        return EditMode!=null && (bool)EditMode;
			}
			set
			{
        if (value == false)
        {
          ViewState.Remove(VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE);
        }
			  else
			  {
			    ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE] = true;
			  }

        SetControlStatus(value);
			}
		}
		
    /// <summary>
    /// Hash code of the record definition whose fields the grid shows. It stays empty until
    /// BindFieldMappingPage or a drop-down change sets it, and InitialiseFieldGrid loads nothing
    /// while it is empty.
    /// </summary>
    private string HeirarchyFieldDropDownValue
		{
			get
			{
        object HashId   = ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL];
				return HashId!=null ? (string)HashId : String.Empty;
			}
			set
			{
        ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL]=value;
			}    
		}

    /// <summary>
    /// Keyed through the transform's hash so that two transforms edited in one session do not share
    /// a snapshot. Assigning null makes the getter return null, which is how the edit ends.
    /// </summary>
    protected RecordState FieldMappingGridState
    {
      get
      {
        return HttpSessionHelper.GetSessionVariable(_transformDef, SESSION_VAR_FLD_MAP_DATASOURCE_STATE) as RecordState;
      }
      set
      {
        HttpSessionHelper.SetSessionVariable(_transformDef, SESSION_VAR_FLD_MAP_DATASOURCE_STATE, value);
      }
    }

    /// <summary>
    /// Used by LoadMappingGrid and SaveGridToTransform on every request, so it must be assigned
    /// before Page_Load.
    /// </summary>
    public TableTransformAdapter TableTransformAdapter { get; set; }

    public TableAdapterFactory TableAdapterFactory { get; set; }

    #endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Child controls receive the transform on every request, while settings are bound only
			// on the first request.
			RetrieveSessionVars();

      TransformIdControl.TransformDefinition = _transformDef;
      DescriptionControl.TransformDefinition = _transformDef;
      AuditControl.AuditDefinition = _transformDef.AuditDefinition;
      TransformPriorityControl.TransformDefinition = _transformDef;
      PreviewGridControl.TransformDefinition = _transformDef;

			if (!IsPostBack)
      {
        BindSettingsToControl();
        DataBind();
        TranformModelSignaler.DataBind();
			}

      // The grid is reloaded before ProcessPostBack and before the control event handlers, which
      // run after Page_Load, so those handlers see the rows of the level being shown.
      InitialiseFieldGrid();
      ProcessPostBack();
    }

    private void ProcessPostBack()
    {
      // On a first request there is no __EVENTTARGET, so the null is replaced by an empty string
      // to keep the comparison below simple.
      string eventTarget   = Request.Params.Get("__EVENTTARGET");
      eventTarget          = eventTarget==null ? string.Empty : eventTarget;

      // A postback targeted at the grid's update panel rebinds the whole page for the current
      // level, which also rebuilds the level drop-down.
      if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
        BindFieldMappingPage(HeirarchyFieldDropDownValue);
    }

    /// <summary>
    /// RedirectToEditing enters edit mode and snapshots the row into session state. SaveCurrent
    /// validates the name, then saves the evaluator, and cancels the grid action if either step
    /// fails.
    /// </summary>
    protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
    {
      if (e.Action == CurrentRecordAction.RedirectToEditing)
			{
				FieldMappingGridEditMode = true;

        bool IsNewRow     = (e.Record.Kind==DisplayElementKind.AddNewRecord);
        string FieldHash  =  IsNewRow ? string.Empty : e.Record.GetRecord().GetValue(GlobalResources.XML_GENERIC_HASHCODE_ID).ToString();

        // The snapshot is rebuilt only when none exists, the row is new, the row has no hash, or a
        // different row is opened. Reopening the same row keeps the session snapshot, which
        // SaveChanges may have updated with earlier edits.
        bool hasKeyChanged = FieldMappingGridState==null || IsNewRow || string.IsNullOrEmpty(FieldHash) || FieldMappingGridState.FieldHash != FieldHash;
        if (hasKeyChanged)
        {
          if (!IsNewRow)
          {
            FieldMappingGridState = new RecordState
                                      {
                                        FieldHash = FieldHash,
                                        FieldName = e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_NAME).ToString(),
                                        EvalTest = Convert.ToBoolean(e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_IS_EVAL)),
                                        EvalText = e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_FLD_EVAL_VALUE).ToString(),
                                        FieldType =
                                          ConvertFieldToFieldType(e.Record.GetRecord().GetValue(GlobalResources.XML_GENERIC_TYPE_ATTR).ToString()),
                                        LogKey = Converter.ConvertTo<int>(e.Record.GetRecord().GetValue(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY).ToString())
                                      };
          }
          else
          {
            // A new row starts as a string field with log key 0 and no evaluation.
            FieldMappingGridState = new RecordState
            { 
              FieldHash = string.Empty, 
              FieldName = string.Empty, 
              EvalTest = false, 
              EvalText = string.Empty, 
              FieldType = IntManFieldTypeEnum.eString,
              LogKey = 0
            };
          }
        }
			}
      if (e.Action == CurrentRecordAction.SaveCurrent)
			{
				bool failsValidation;
        // A failed validation keeps the form open and leaves its message in
        // _nameFieldExceptionText for FieldMappingGrid_PreRender.
        ValidateFieldName(e.Record.Kind, out failsValidation);
        if(failsValidation)
				{
					FieldMappingGridEditMode = true;
					e.Cancel = true;
				}
				else
				{
					VBScriptEvaluatorControl ctrl = GetEvalControl();
					if (ctrl!=null)
					{
						// The evaluator is given the name text box so that it can see a renamed
						// field before it saves.
						ctrl.RenamedFieldControl = GetEditControl(EDIT_CTL_FLD_NAME_TB);
					}
					if (ctrl!=null && !ctrl.Save())
					{
						e.Cancel = true;
						FieldMappingGridEditMode = true;
						return;
					}
          // A successful save clears the snapshot and leaves edit mode.
          FieldMappingGridState = null;
					FieldMappingGridEditMode = false;
				}
			}
		}

    /// <summary>
    /// Rejects an empty name with the "*" marker. It also rejects a name used by any other field of
    /// the current level: a field with the same name but a different hash than the hidden field.
    /// For example, field H1 keeping the name "Amount" matches only itself and passes, but the edit
    /// fails if field H2 is already named "Amount". With no edit form present, the method passes.
    /// </summary>
    private void ValidateFieldName(DisplayElementKind recordType, out bool failsValidation)
		{
			failsValidation = false;

      TextBox NameTB  = GetEditControl(EDIT_CTL_FLD_NAME_TB) as TextBox;

      if (NameTB==null)
        return;

      // The trimmed text is used both for the empty check and for the duplicate comparison.
      string fieldId  = NameTB.Text.Trim();

			if(fieldId==string.Empty)
			{
        _nameFieldExceptionText = "*";
        failsValidation         = true;
			}
			else
			{
        TransformRecordDefinition transRecDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);

        string hashId = ((HiddenField) GetEditControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD)).Value;
        foreach (TransformRecordField trf in transRecDef)
				{
          if (trf.Name == fieldId && trf.HashCode!=hashId)
					{
            _nameFieldExceptionText = IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
						failsValidation = true;
            break;
          }
        }
      }
		}

    protected void Page_Unload(object sender, System.EventArgs e)
    { }

    protected void SaveChangesButton_Click(object sender, System.EventArgs e)
    {
			VBScriptEvaluatorControl ctrl = GetEvalControl();
			// Saves at once when there is no evaluator (no row form open), or when editing and the
			// evaluator saved. Otherwise the flag defers the transform save to the evaluator's
			// save callback.
			if (ctrl == null || (FieldMappingGridEditMode && ctrl.Save()))
      {
        SaveChangesToTransform();
				HttpSessionHelper.RemoveSessionVariable(_transformDef, SESSION_VAR_SAVE_CLICKED);
			}
			else
			{
				HttpSessionHelper.SetSessionVariable(_transformDef, SESSION_VAR_SAVE_CLICKED, true);
			}      
    }

    protected void RefreshPreview_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Preview failures are reported in ErrorReport instead of propagating.
        DisplayResults();	
      }
      catch (Exception ex)
      {
        HandleSingleError(ex.Message);
      }
    }

    protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, System.EventArgs e)
    {
      // The item value is a record definition's hash code, as SetTransactionIdentifiers fills it.
      // The grid is loaded for that level and the hash is remembered for later requests.
      string DataXPath    = TransactionIdentifierDropDown.SelectedItem.Value;
      LoadMappingGrid(DataXPath);
      HeirarchyFieldDropDownValue = DataXPath;
      string ParentId = _transformDef.RecordDefByHash(DataXPath).ParentRecordId;
    }
      
    protected void TransformSetupTabStrip_OnClick(object sender, System.EventArgs e)
    { }

		/// <summary>
		/// New sets edit mode, and that check is separate from the chain below. AddRecord and Save
		/// copy the form into the row, and ExitEditMode drops the snapshot. Custom buttons act only
		/// outside edit mode and only when a row is current.
		/// </summary>
		protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
		{
			if(e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.New)
			{
				FieldMappingGridEditMode = true;
			}
			if(e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.AddRecord)
			{
				SaveChanges();					
			}
			else if(e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save)
			{
				SaveChanges();
			}
      else if(e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.ExitEditMode)
			{
        FieldMappingGridState = null;
				FieldMappingGridEditMode = false;
			}
      else if(e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Custom)
			{
				if (!FieldMappingGridEditMode)
				{
          Record fieldMapRecord = ((Syncfusion.Grouping.Table) FieldMappingGrid.Table).CurrentRecord;
				  if (fieldMapRecord!=null)
				  {
				    if (e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_DLT_FLD)
				    {
				      TryDeleteField(fieldMapRecord);
				    }
				    else
				    {
              // Any custom tooltip other than delete and move-up moves the record down.
              GridRecordMoveDirection direction = e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP ? GridRecordMoveDirection.Up : GridRecordMoveDirection.Down;
				      GridUtils.MoveRecordPosition(FieldMappingGrid, direction);
				    }
				  }
				}
			}
		}

    /// <summary>
    /// The custom bar buttons are told apart by tooltip, so these strings must equal the tooltips
    /// set on the grid's button bar.
    /// </summary>
    private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
    private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";
    private const string FLD_MAP_GRID_BTN_DLT_FLD = "Delete Field";

    protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
		{
			//This event handler must be defined to cancel the default row update action. 
			e.Cancel = true;
			e.Handled = true;
		}

		protected void FieldMappingGrid_DataSourceControlRowAdding(object sender, GridDataSourceControlRowAddingEventArgs e)
		{
			//This event handler must be defined to cancel the default row update action. 
			e.Cancel = true;
			e.Handled = true;
		}

		protected void VBScriptEvaluator_SaveCallBack(object sender, VBScriptSaveEventArgs e)
		{
			// Runs after the evaluator has saved: the form is copied into the row, and the
			// transform save is completed when Save was pressed earlier.
			SaveChanges();
			if (HttpSessionHelper.GetSessionVariable(_transformDef, SESSION_VAR_SAVE_CLICKED) != null)
			{
				SaveChangesToTransform();
				HttpSessionHelper.RemoveSessionVariable(_transformDef, SESSION_VAR_SAVE_CLICKED);				
			}
			FieldMappingGridUpdatePanel.Update();
		}

    /// <summary>
    /// Acts only when the confirmation returns CallBackSave. It then deletes the current row,
    /// writes the grid into the transform, and reloads a fresh table from the transform before
    /// redrawing.
    /// </summary>
    protected void DeleteFieldCallBack_Save(object sender, SaveCallBackEventArgs e)
    {
      if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
      {
        FieldMappingGrid.Table.DeleteRecord(FieldMappingGrid.Table.CurrentRecord);
        SaveGridToTransform();
        LoadMappingGrid(HeirarchyFieldDropDownValue);
        FieldMappingGridUpdatePanel.Update();
        TriggerChildTransformUIRefresh();
      }      
    }

    private void TriggerChildTransformUIRefresh()
    {
      // Signals a change for the hash of every descendant transform of this one.
      TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
    }

		protected void FieldMappingGrid_PreRender(object sender, EventArgs e)
		{
			// If we are initializing a new edit cell, we need to forward
			// the information to the associate controls in the tabbed
			// element of the form.
			if (FieldMappingGrid.FormEditCell != null)
			{
        ((Label)FieldMappingGrid.FormEditCell.FindControl(EDIT_CTL_NAME_FLD_EXCEPT_LBL)).Text = _nameFieldExceptionText;

        VBScriptEvaluatorControl ctrl = GetEvalControl();
				if (ctrl != null)
				{
          ctrl.RenamedFieldControl = GetEditControl(EDIT_CTL_FLD_NAME_TB);
				}
			}
		}

    private void DisplayResults()
    {
      // Both validator checks run before the preview refreshes. Any exception reaches
      // RefreshPreview_Click, which reports it.
      _jobDef.Validator.RecordIdsAreUnique();
      _jobDef.Validator.RecordsAreNonCyclical();

			PreviewGridControl.ErrorReport = ErrorReport;
			PreviewGridControl.Refresh(_transformDef.HashCode);
    }

    #region "Delete Field Support"

    /// <summary>
    /// The confirmation is offered only for fields that have no import field name. Fields with an
    /// import name are left as they are.
    /// </summary>
    private void TryDeleteField(Record record)
    {
      string importFld  = record.GetValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME) as string;
      if (string.IsNullOrEmpty(importFld))
      {
        DeleteFieldCallBack.ShowSave(null);
      }
    }

    #endregion

    private void UpdateMappingGrid()
    {
      SetTransactionIdentifiers();
      HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
      FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef),
                                                                        _transformDef[0].HashCode);
    }

    /// <summary>
    /// The list is cleared first so that rebinding does not duplicate items. Each record definition
    /// gives one item, with RecordId as the text and HashCode as the value.
    /// </summary>
    private void SetTransactionIdentifiers()
    {
      TransactionIdentifierDropDown.Items.Clear();
      foreach (TransformRecordDefinition trd in _transformDef)
      {
        TransactionIdentifierDropDown.Items.Add(new ListItem(trd.RecordId, trd.HashCode));
      }
    }

    private int GetColumnIdFromColumnName(string name)
    {
      int iTemp;
      int i = 0;
      int j = name.Length - 1;

      while (i < name.Length)
      {
        if (!int.TryParse(name[j].ToString(), out iTemp))
        {
          return Convert.ToInt32(name.Substring(j + 1));
        }
        i++;
        j--;
      }
      return -1;
    }

    /// <summary>
    /// Builds a new DataTable from the transform on each call. Grid edits stay in that table until
    /// SaveGridToTransform writes them back.
    /// </summary>
    private void LoadMappingGrid(string hashId)
    {
      FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
    }

    private void RetrieveSessionVars()
    {
    }

    /// <summary>
    /// Returns null when no form edit cell is open or when the found control is not an evaluator.
    /// </summary>
    private VBScriptEvaluatorControl GetEvalControl()
    {
      Control ctrlEval = GetEditControl(EDIT_CTL_VBSCRIPT_EVAL);
      return ctrlEval != null ? ctrlEval as VBScriptEvaluatorControl : null;
    }

    protected Control GetEditControl(string controlName)
    {
      // FormEditCell exists only while a row's edit form is open.
      return FieldMappingGrid.FormEditCell != null ? FieldMappingGrid.FormEditCell.FindControl(controlName) : null;
    }

		protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
		{
			return gridCell.CurrentRecord.GetValue(fieldName).ToString();
		}

		protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
		{
			return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
		}

		protected int GetFieldTypeDDValue(IntManFieldTypeEnum fieldValue)
		{
			return Convert.ToInt32(fieldValue);
		}

		private static IntManFieldTypeEnum ConvertFieldToFieldType(string fieldValue)
		{
			// Maps the field type's resource description text, as stored in the row, back to the
			// enum value.
			return (IntManFieldTypeEnum)ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),fieldValue.ToString());
		}

		protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
		{
			Type EnumType = typeof(IntManFieldTypeEnum);
			return ResourceEnumConverter.GetValues(EnumType);
		}

    protected TransformDefinition GetTransformDef()
    {
      return _transformDef;
    }

    protected string GenerateNewFldHash()
    {
      // The new field hash comes from the record definition of the level currently shown.
      return _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).CreateFieldHashCode();
    }

    /// <summary>
    /// The order matters: the form goes into the row first, then each section saves, then the grid
    /// table goes into the transform, and only then are the changes committed. BeginTransaction
    /// follows so that later edits start a new transaction. A JobDefinitionException is reported
    /// through the job's collected errors, and any other exception as a single message.
    /// </summary>
    private void SaveChangesToTransform()
		{
      try
      {
        SaveChanges();
        SaveTransformId();
				AuditControl.Save();
				DescriptionControl.Save();
        TransformPriorityControl.Save();
        SaveOptions();
        SaveGridToTransform();
        _transformDef.CommitChanges();
        _transformDef.BeginTransaction();
      }
      catch (Exception ex)
      {
        if (ex is JobDefinitionException)
          HandleTransformError(ex);
        else
          HandleSingleError(ex.Message);
      }
    }

		// Saves any field map changes if in the user has selected cancel / save (in that order)
		private void SaveChanges()
		{
			try
			{
				// Nothing is copied outside edit mode. Each value is written both to the grid row
				// and to the session snapshot, so reopening the row shows the unsaved edits.
				if (FieldMappingGridEditMode)
				{
					GridFormEditCell FormCell = FieldMappingGrid.FormEditCell;
					if (FormCell!=null)
					{
						// This can either be Add New or Edited Record.						
            Record FldMapRecord = GetCurrentEditRecord();
            bool isNew          = FldMapRecord.Kind == DisplayElementKind.AddNewRecord;

            FieldMappingGrid.Table.BeginEdit();

            if (FldMapRecord.Kind == DisplayElementKind.AddNewRecord)
	          {
              // A new row takes the hash pre-generated in the hidden field, and the snapshot
              // records it.
              HiddenField HidHashCode = (HiddenField)FormCell.FindControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD);
              FldMapRecord.SetValue(GlobalResources.XML_GENERIC_HASHCODE_ID, HidHashCode.Value);
              FieldMappingGridState.FieldHash = HidHashCode.Value;
            }
            
						TextBox TB = (TextBox)FormCell.FindControl(EDIT_CTL_FLD_NAME_TB);
            FldMapRecord.SetValue(GlobalResources.XML_ATTR_FLD_NAME, TB.Text);
            FieldMappingGridState.FieldName = TB.Text;

            DropDownList DDList = (DropDownList) FormCell.FindControl(EDIT_CTL_FLD_TYPE_DD);
            FldMapRecord.SetValue(GlobalResources.XML_GENERIC_TYPE_ATTR, DDList.SelectedItem.Value);
            FieldMappingGridState.FieldType = ConvertFieldToFieldType(DDList.SelectedItem.Value);

            NumericTextbox NumTB = (NumericTextbox)FormCell.FindControl(EDIT_CTL_FLD_LOGKEY_NUM_TB);
            FldMapRecord.SetValue(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, NumTB.Value);
            FieldMappingGridState.LogKey = Converter.ConvertTo<int>(NumTB.Value);

            VBScriptEvaluatorControl EvalCtrl = GetEvalControl();

            FieldMappingGridState.EvalTest = EvalCtrl.EvalTest;
            FieldMappingGridState.EvalText = EvalCtrl.EvalText;

            FldMapRecord.SetValue(GlobalResources.XML_ATTR_FLD_IS_EVAL, EvalCtrl.EvalTest);
            FldMapRecord.SetValue(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, EvalCtrl.EvalText);

            FieldMappingGrid.Table.EndEdit();
					}

          if (!FieldMappingGridEditMode)
					{
						SaveGridToTransform();
					}

          // Descendant transforms are signalled after every copy from the form.
          TriggerChildTransformUIRefresh();
				}
			}
			catch (Exception Exc)
			{
        HandleSingleError(Exc.Message);
      }
    }

    /// <summary>
    /// The add-new record takes precedence over the edited record. Outside edit mode, or without a
    /// form, the method returns null.
    /// </summary>
    private Record GetCurrentEditRecord()
		{
			if (FieldMappingGridEditMode)
			{
				GridFormEditCell fCell = FieldMappingGrid.FormEditCell;
				if (fCell!=null)
					return fCell.CurrentAddNewRecord?? fCell.CurrentEditRecord;
			}
			return null;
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
      string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
      // The key includes a new Guid because ScriptManager registers a script only once per type
      // and key. Each state change therefore sends its own script, which runs only if _tfmLayout
      // exists on the client.
      ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
    }

    private void SaveTransformId()
    {
      _transformDef.TransformId = TransformIdControl.TransformId;
    }

    private void SaveOptions()
    {
      // The check box is stored as "1" or "0". BindSettingsToControl parses it as an integer, and
      // Convert.ToBoolean treats any non-zero value as checked.
      string verboseLogOption   = Convert.ToInt32(VerboseLogCheckBox.Checked).ToString();
      _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT, verboseLogOption, false);
    }

    private void SaveGridToTransform()
    {
      // Saves whichever table the grid holds, which is the one loaded earlier in this request.
      DataTable dt              = (DataTable) FieldMappingGrid.DataSource;
      ITransformTableAdapter ta = TableAdapterFactory.Get(_transformDef);
      TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, ta, dt, true);
    }

    private void BindSettingsToControl()
    {
      try
      {
        // The first record level is shown on the first load. A transform with no records leaves
        // the level hash empty, so later requests load no grid.
        if (_transformDef.TransformRecordCount() > 0)
        {
          TransformRecordDefinition rd = _transformDef.RecordDefByIndex(0);
          BindFieldMappingPage(rd.HashCode);
        }

        if (_transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT))
        {
          int verboseLogOption;
          if (int.TryParse(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT), out verboseLogOption))
            VerboseLogCheckBox.Checked = Convert.ToBoolean(verboseLogOption);
        }
      }
      catch (Exception ex)
      {
        new JobDefinitionException(
          "Error whilst loading transform definition.", ex);
        HandleSingleError("Error whilst loading transform definition." + Environment.NewLine + ex.Message);
      }
    }

    /// <summary>
    /// When the hash is missing from the rebuilt list, the selection stays where the list put it,
    /// and the value stored below is that of the selected item.
    /// </summary>
    private void BindFieldMappingPage(string recordHashCode)
    {
      LoadMappingGrid(recordHashCode);
      SetTransactionIdentifiers();
      if (TransactionIdentifierDropDown.Items.FindByValue(recordHashCode) != null)
        TransactionIdentifierDropDown.SelectedValue = recordHashCode;
      // Records the selected level after the drop-down is rebuilt and set to the level shown.
      HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
    }

    private void HandleTransformError(Exception ex)
    {
      // The job's collected errors take precedence over the exception message. They are cleared
      // afterwards so that they are not reported again.
      if (_jobDef.Errors.Count > 0)
        HandleErrorList(new ArrayList(_jobDef.Errors));
      else
        HandleSingleError(ex.Message);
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

    #region ITransformUISetup Members

    public void AddError(string Message)
    {
      HandleSingleError(Message);
    }

    /// <summary>
    /// Must run before Page_Load, which dereferences the transform immediately.
    /// </summary>
    void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
    {
      _transformDef = tranDef;
      _isNewTransform = isNew;
    }

    TransformDefinition ITransformUISetup.GetTransformDefinition()
    {
      return _transformDef;
    }

    void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
    { }

    /// <summary>
    /// The job definition is used by DisplayResults for validation and by HandleTransformError for
    /// the error list.
    /// </summary>
    void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
    {
      _jobDef = jobDefinition;
    }

    #endregion

		#region WebControls Controls

		protected TranformModelSignalerCtl TranformModelSignaler;
    protected TransformIdControl TransformIdControl;
    protected DescriptionControl DescriptionControl;
    protected TransformPriority TransformPriorityControl;
    protected CheckBox VerboseLogCheckBox;
    protected UpdatePanel ButtonUpdatePanel;
    protected Button RefreshPreviewButton;
    protected Button SaveChangesButton;
    protected Button CloseButton;
    protected UpdatePanel FieldMappingGridUpdatePanel;
    protected Panel HeirarchicalSelectionPanel;
    protected DropDownList TransactionIdentifierDropDown;
    protected GridGroupingControl FieldMappingGrid;
    protected HiddenField HashCodeHiddenFld;
    protected TextBox ImpNameTB;
    protected TextBox NameTB;
    protected Label NameFieldExceptionLabel;
    protected DropDownList FieldTypeDropDown;
    protected NumericTextbox LogKeyNumTextBox;
    protected VBScriptEvaluatorControl VBScriptEvaluatorCtrl;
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

		#endregion

    #region "Private Variables"

    private bool _isNewTransform;

    private Pelrobex.JobDefinition.JobDefinition _jobDef;
    /// <summary>
    /// Set only when ValidateFieldName fails, and lives for one request.
    /// </summary>
    private string _nameFieldExceptionText;
    private TransformDefinition _transformDef;

    /// <summary>
    /// Serializable so that it can be kept in the session under out-of-process session state modes.
    /// It mirrors the edited row's values between requests.
    /// </summary>
    [Serializable]
    public class RecordState
    {
      public string FieldHash { get; set; }
      public string FieldName { get; set; }
      public IntManFieldTypeEnum FieldType { get; set; }
      public int LogKey { get; set; }
      public bool EvalTest { get; set; }
      public string EvalText { get; set; }
    }

    #endregion
	}
}

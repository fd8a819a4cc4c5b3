/*
 * Edits the workflow settings of a transform definition and the per-field UI setup used for
 * workflow capture. On the first request it selects the stored settings in the dropdowns, lists
 * each record definition by hash code, and loads the field grid for the top record. Ticking
 * EnabledChkBox creates a WorkflowInstance, builds default UI setups for every field, and marks
 * the transform as supporting workflow; Save writes the form values back. Grid edit mode lives in
 * ViewState and locks the record dropdown, because field lookups during a save go through that
 * dropdown's selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
	public partial class WorkflowSetup : UserControl
	{
		/// <summary>
		/// Raised when the grid starts editing or saving a record, carrying Editing or Saving as
		/// the mode.
		/// </summary>
		public event WorkflowEditModeChange WorkflowEditModeChange;

		/// <summary>
		/// Starts with every WorkflowCaptureType value and its display text; SetCaptureTypes only
		/// appends, so an added value that is already present appears twice.
		/// </summary>
		private readonly List<KeyValuePair<Enum, string>> _captureTypes =
			ResourceEnumConverter.GetValues(typeof(WorkflowCaptureType));

		/// <summary>
		/// Column names of the field mapping table; FIELD_FMT_NAME and FIELD_FLD_TYPE are also the
		/// attribute names read from each field definition.
		/// </summary>
		private const string FIELD_HASHCODE = "hashcode";
		private const string FIELD_NAME = "name";
		private const string FIELD_FMT_NAME = "fmtname";
		private const string FIELD_FLD_TYPE = "wkflowtype";

		/// <summary>
		/// Custom grid buttons are told apart by tooltip: a match with the up text moves the record
		/// up, and any other custom button moves it down.
		/// </summary>
		private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
		private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

		private const string EDIT_CTL_DYN_UI_SETUP_CTL = "DynamicUICtlSetup";

		private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "WorkflowFieldMapDataState";

		/// <summary>
		/// Kept in ViewState so it survives postbacks; a missing key reads as false, and setting
		/// false removes the key. Every set also enables or disables the record dropdown.
		/// </summary>
		private bool FieldMappingGridEditMode
		{
			get
			{
				object obj = ViewState[VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE];
				return obj != null && ((bool) obj);
			}

			set
			{
				if (!value)
					ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE);
				else
					ViewState[VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE] = true;

				SetControlStatus(value);
			}
		}

		/// <summary>
		/// Must be set before Page_Load and before any public method is called, since nearly every
		/// member dereferences it.
		/// </summary>
		private TransformDefinition _tfmDef;

		// Injected, as on the transform editors.
		public TableAdapterFactory TableAdapterFactory { get; set; }

		public TransformDefinition TransformDefinition
		{
			get { return _tfmDef; }
			set { _tfmDef = value; }
		}

		/// <summary>
		/// Optional; when it is null, errors passed to HandleSingleError are dropped.
		/// </summary>
		public ErrorReport ErrorReport { get; set; }

		#region Properties

		protected bool WorkflowEnabled
		{
			get { return _tfmDef.SupportsWorkflow; }
		}

		protected bool WorkflowActive
		{
			get { return _tfmDef.SupportsWorkflow && _tfmDef.WorkflowOptions.Enabled; }
		}

		protected string WorkflowName
		{
			get { return (_tfmDef.SupportsWorkflow) ? WorkflowInstance.Description : string.Empty; }
		}

		protected string WorkflowFilter
		{
			get { return (_tfmDef.SupportsWorkflow) ? _tfmDef.WorkflowOptions.Filter : string.Empty; }
		}

		protected IList<WorkflowDefinition> WorkflowDefinitions
		{
			get { return HibernateQuery.RetrieveAll<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder); }
		}

		/// <summary>
		/// Queries for any WorkflowDocument whose Instance equals the loaded instance; returns
		/// false without workflow support.
		/// </summary>
		protected bool InstanceHasDocuments
		{
			get
			{
				if (!_tfmDef.SupportsWorkflow)
					return false;

				return HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
					.Where(t => t.Instance == WorkflowInstance)
					.Any();
			}
		}

		protected List<KeyValuePair<Enum, string>> CaptureTypes
		{
			get { return _captureTypes; }
		}

		public IList<WorkflowDefinition> WorkflowPermissions
		{
			get { return HibernateQuery.RetrieveAll<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder); }
		}

		/// <summary>
		/// Null without workflow support; otherwise each access loads the instance by the stored id
		/// through a fresh query call.
		/// </summary>
		private WorkflowInstance WorkflowInstance
		{
			get
			{
				if (!_tfmDef.SupportsWorkflow)
				{
					return null;
				}

				return HibernateQuery.Retrieve<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder,
					_tfmDef.WorkflowOptions.WorkflowInstanceId);
			}
		}

		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			// Settings are bound only on the first request; postbacks keep control values from
			// ViewState.
			if (!IsPostBack)
			{
				DataBind();
				BindSettingsToControl();	
			}
		}

		/// <summary>
		/// Does nothing until workflow is enabled for the transform. ActiveChkBox maps to
		/// WorkflowOptions.Enabled, and the capture type is parsed from the dropdown's value
		/// string.
		/// </summary>
		public void Save()
		{
			if (!_tfmDef.SupportsWorkflow)
				return;

			_tfmDef.WorkflowOptions.Enabled = ActiveChkBox.Checked;
			_tfmDef.WorkflowOptions.CaptureType = Converter.ConvertTo<WorkflowCaptureType>(CaptureTypeDropDown.SelectedValue);
			_tfmDef.WorkflowOptions.Filter = FilterTextBox.Text;

			WorkflowInstance.Definition = HibernateQuery.Retrieve<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder,
				WorkflowDefDropDown.SelectedValue);
			WorkflowInstance.Description = NameTextBox.Text;

			WorkflowInstance.Update();
		}

		public void Refresh()
		{
			LoadMappingGrid(TransactionIdentifierDropDown.SelectedItem.Value);
		}

		public void SetCaptureTypes(params WorkflowCaptureType[] captureTypes)
		{
			foreach (var captureType in captureTypes)
			{
				_captureTypes.Add(new KeyValuePair<Enum, string>(captureType, ResourceEnumConverter.ConvertToString(captureType)));
			}
		}

		private void BindSettingsToControl()
		{
			try
			{
				if (_tfmDef.SupportsWorkflow)
				{
					ControlHelperFunctions.SetDropDownSelectedItem(WorkflowDefDropDown, WorkflowInstance.Definition.Id);
					ControlHelperFunctions.SetDropDownSelectedItem(CaptureTypeDropDown,
						_tfmDef.WorkflowOptions.CaptureType.ToString());
				}

				BindTransactionIdentifiers();

				// The grid starts on the top record only when the transform has at least one
				// record.
				if (TransformDefinition.TransformRecordCount() > 0)
				{
					var topRecord = TransformDefinition.TopRecordDefinition;
					LoadMappingGrid(topRecord.HashCode);
				}
			}
			catch (Exception ex)
			{
				HandleSingleError(string.Format(Resources.Exceptions.WKFLOW_SETUP_ERROR_LOADING,
					Environment.NewLine, ex.Message));
			}
		}

		protected void WorkflowSetup_WorkflowEditModeChange(object sender, WorkflowEditModeChangeEventArgs e)
		{
			SetControlStatus(e.WorkflowEditModeChange == WorkflowEditModeChangeEnum.Editing);
		}

		/// <summary>
		/// While the grid is edited the record choice is locked, as on the transform screens.
		/// </summary>
		private void SetControlStatus(bool gridEditMode)
		{
			TransactionIdentifierDropDown.Enabled = !gridEditMode;
		}

		/// <summary>
		/// Item text is the RecordId and item value the HashCode; LoadMappingGrid and GetFieldSetup
		/// look records up by that hash.
		/// </summary>
		private void BindTransactionIdentifiers()
		{
			var listCollection = new ListItemCollection();

			foreach (var recordDefinition in TransformDefinition)
			{
				listCollection.Add(new ListItem(recordDefinition.RecordId, recordDefinition.HashCode));
			}

			TransactionIdentifierDropDown.DataSource = listCollection;
			TransactionIdentifierDropDown.DataBind();
		}

		/// <summary>
		/// Builds the grid table for the record with this hash code. With workflow support it adds
		/// a fmtname column and fills it, along with the workflow type column, from each field's
		/// attributes. For a record that needs its parent's field list, it drops rows that name
		/// fields the record lacks.
		/// </summary>
		private void LoadMappingGrid(string hashCode)
		{
			var fieldMappingTable = TableTransformAdapter.GenerateTable(TransformDefinition, TableAdapterFactory.Get(TransformDefinition), hashCode);

			if (_tfmDef.SupportsWorkflow)
			{
				var recordDefinition = TransformDefinition.RecordDefByHash(hashCode);
				var isChildRecordPath = TableAdapterFactory.Get(recordDefinition.TransformDefinition).RequiresParentRecordFieldList(recordDefinition.RecordId);

				fieldMappingTable.Columns.Add(FIELD_FMT_NAME);

				var removeIndexes = new List<int>();
				var tableCount = 0;
				foreach (DataRow row in fieldMappingTable.Rows)
				{
					var fieldName = row[FIELD_NAME].ToString();

					if ((!isChildRecordPath) || (isChildRecordPath && recordDefinition.HasField(fieldName)))
					{
						var fieldDefn = recordDefinition.FieldByName(fieldName);
						row[FIELD_FMT_NAME] = fieldDefn.Attributes.AttributeByName(FIELD_FMT_NAME);
						// The stored type attribute is parsed into DynamicFieldType and shown as
						// its resource text.
						row[FIELD_FLD_TYPE] = ResourceEnumConverter.ConvertToString(
							Converter.ConvertTo<DynamicFieldType>(fieldDefn.Attributes.AttributeByName(FIELD_FLD_TYPE)));
					}
					else
						removeIndexes.Add(tableCount);

					tableCount++;
				}
				
				// REMOVE ROW INDEXES

				removeIndexes.Reverse();

				// Indexes are removed highest first so that earlier removals don't shift later
				// ones: with rows 0 to 4 and indexes 1 and 3, removing 3 and then 1 deletes the
				// intended rows.
				removeIndexes.ForEach(idx =>
				{
					fieldMappingTable.Rows.RemoveAt(idx);
				});

			}

			// Only the data source is set here; EnabledChkBox_CheckedChanged calls DataBind on the
			// grid after loading.
			FieldMappingGrid.DataSource = fieldMappingTable;

		}

		protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
		{
			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Edit)
			{
				FieldMappingGridEditMode = true;
			}
			else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Update)
			{
				// SaveChanges runs before edit mode is cleared because it does nothing once the
				// mode is false.
				SaveChanges();

				FieldMappingGridEditMode = false;

				e.Handled = true;
			}
			else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
			{
				FieldMappingGridEditMode = false;
			}
			else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CustomButton)
			{
				// Rows move only outside edit mode and only when a current record exists.
				if (!FieldMappingGridEditMode && FieldMappingGrid.Table.CurrentRecord != null)
				{
					var moveDirection = (e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP)
						? GridRecordMoveDirection.Up
						: GridRecordMoveDirection.Down;
					GridUtils.MoveRecordPosition(FieldMappingGrid, moveDirection);
				}

				e.Handled = true;
			}
		}


		/// <summary>
		/// Cancels every update the grid's data source control would make, so changes reach the
		/// field definitions only through SaveChanges.
		/// </summary>
		protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender,
		                                                             GridDataSourceControlRowUpdateEventArgs e)
		{
			// ONLY ALLOW UPDATES THROUGH THE GRID SAVE
			e.Cancel = true;
			e.Handled = true;
		}

		/// <summary>
		/// Runs only while workflow is unsupported. It creates and stores an instance using the
		/// first WorkflowDefinition, which throws when none exist, then builds default field setups
		/// and links the instance id into the options.
		/// </summary>
		protected void EnabledChkBox_CheckedChanged(object sender, EventArgs e)
		{
			// IF THERE IS NO WORKFLOW DEFINITION, THEN CREATE ONE NOW
			if (!_tfmDef.SupportsWorkflow)
			{
				var instance = new WorkflowInstance
					{
						JobId = _tfmDef.JobDefinition.JobId,
						TransformHash = _tfmDef.HashCode,
						Description = NameTextBox.Text,
						Definition = WorkflowDefinitions.First()
					};
				instance.Update();

				InitialiseTransformForWorkflow(_tfmDef);

				_tfmDef.SupportsWorkflow = true;
				_tfmDef.WorkflowOptions.WorkflowInstanceId = instance.Id;

				// Disabling the checkbox keeps this one-time setup from being triggered again
				// through it.
				EnabledChkBox.Enabled = false;

				WorkflowSetupUpdatePanel.Update();

				// The grid is reloaded now that SupportsWorkflow is true, so the fmtname and type
				// columns get filled.
				LoadMappingGrid(TransactionIdentifierDropDown.SelectedItem.Value);

				FieldMappingGrid.DataBind();
				FieldMappingGridUpdatePanel.Update();
			}
		}

		protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			var hashCode = TransactionIdentifierDropDown.SelectedItem.Value;

			LoadMappingGrid(hashCode);
		}

		/// <summary>
		/// Add turns on grid edit mode directly; Edit and Save are passed on through
		/// WorkflowEditModeChange when a subscriber exists.
		/// </summary>
		protected void FieldMappingGrid_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
		{
			// ENTER EDIT MODE
			if (e.Action == CurrentRecordAction.Add)
			{
				this.FieldMappingGridEditMode = true;
			}
			else if (e.Action == CurrentRecordAction.Edit)
			{
				// ENTER WORKFLOW EDIT
				if (WorkflowEditModeChange != null)
				{
					WorkflowEditModeChange(this, new WorkflowEditModeChangeEventArgs
						{ WorkflowEditModeChange = WorkflowEditModeChangeEnum.Editing });
				}
			}
			else if (e.Action == CurrentRecordAction.Save)
			{
				// THIS HAPPENS AFTER CURRENT RECORD SAVE OPERATION
				if (WorkflowEditModeChange != null)
				{
					WorkflowEditModeChange(this, new WorkflowEditModeChangeEventArgs
						{WorkflowEditModeChange = WorkflowEditModeChangeEnum.Saving});
				}
			}
		}

		/// <summary>
		/// Builds a default UI setup for each field by type. Dates get a date-time control and
		/// booleans a checkbox. Decimals get a numeric box with 2 places and longs one with 0
		/// places, both limited to -9999999 through 9999999. Strings get a text box of length 60.
		/// </summary>
		private void InitialiseTransformForWorkflow(TransformDefinition tfmDef)
		{
			foreach (var recordDefinition in tfmDef)
			{
				foreach (var fieldDefn in recordDefinition)
				{
					UIControl uiControl = null;
					switch (fieldDefn.Type)
					{
						case IntManFieldTypeEnum.eDate:
							uiControl = DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eDateTime);
							break;
						case IntManFieldTypeEnum.eBoolean:
							uiControl = DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eCheckBox);
							break;
						case IntManFieldTypeEnum.eDecimal:
							var moneyTb = (DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld)) as NumericTextBoxUIControl;
							moneyTb.DecimalPlaces = 2;
							moneyTb.MinimumValue = -9999999;
							moneyTb.MaximumValue = 9999999;
							uiControl = moneyTb;
							break;
						case IntManFieldTypeEnum.eLongInt:
							var intTb = (DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld)) as NumericTextBoxUIControl;
							intTb.DecimalPlaces = 0;
							intTb.MinimumValue = -9999999;
							intTb.MaximumValue = 9999999;
							uiControl = intTb;
							break;
						case IntManFieldTypeEnum.eString:
							var txtBox = (DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eStringFld)) as TextBoxUIControl;
							txtBox.FieldLength = 60;
							uiControl = txtBox;
							break;
					}

					// The formatted name and internal id both start as the field name, with no
					// dependency group or formula.
					uiControl.FormattedName = fieldDefn.Name;
					uiControl.InternalFieldId = fieldDefn.Name;
					uiControl.IsEnabled = true;
					uiControl.DependencyGroup = string.Empty;
					uiControl.Formula = string.Empty;
					uiControl.ForceUpdate = false;
					uiControl.MustSelect = false;
					DynamicUIFactory.PersistUIControlSetup(uiControl, new TransformRecordFieldDynamicField(fieldDefn));
				}
			}
		}

		/// <summary>
		/// Acts only in grid edit mode with an open edit form. It takes the field name from the
		/// record being edited or added, stores the setup control's result on that field, and
		/// copies the new type text and formatted name into the grid row; errors go to the error
		/// report.
		/// </summary>
		private void SaveChanges()
		{
			try
			{
				if (FieldMappingGridEditMode)
				{
					// UPDATE FIELD SETUP
					if (FieldMappingGrid.FormEditCell != null)
					{
						var ctlSetup = GetSetupControl();
						var currRecord = GetCurrentEditRecord();
						var fieldId = currRecord.GetValue(FIELD_NAME) as string;

						FieldMappingGrid.Table.BeginEdit();

						var fieldSetup = GetFieldSetup(fieldId);

						DynamicUIFactory.PersistUIControlSetup(ctlSetup.GetFieldSetup(),
							fieldSetup);

						FieldMappingGrid.Table.CurrentRecord.SetValue(FIELD_FLD_TYPE,
							ResourceEnumConverter.ConvertToString(fieldSetup.FieldType));
						FieldMappingGrid.Table.CurrentRecord.SetValue(FIELD_FMT_NAME, fieldSetup.FormattedName);
						FieldMappingGrid.Table.EndEdit();
					}
				}
			}
			catch (Exception ex)
			{
				HandleSingleError(ex.Message);
			}
		}

		protected TransformRecordFieldDynamicField GetFieldSetup(GridFormEditCell gridCell)
		{
			var fieldId = gridCell.CurrentRecord.GetValue(FIELD_NAME) as string;
			return GetFieldSetup(fieldId);
		}

		/// <summary>
		/// Needs a selected record in TransactionIdentifierDropDown; the field is found by name
		/// within that record.
		/// </summary>
		protected TransformRecordFieldDynamicField GetFieldSetup(string fieldId)
		{
			var hashCode = TransactionIdentifierDropDown.SelectedItem.Value;
			return new TransformRecordFieldDynamicField(_tfmDef.RecordDefByHash(hashCode).FieldByName(fieldId));
		}

		/// <summary>
		/// A record being added takes precedence over one being edited; outside edit mode or
		/// without an edit form the result is null.
		/// </summary>
		private Record GetCurrentEditRecord()
		{
			if (FieldMappingGridEditMode && FieldMappingGrid.FormEditCell != null)
			{
				var eCell = FieldMappingGrid.FormEditCell;
				return eCell.CurrentAddNewRecord == null
					? eCell.CurrentEditRecord
					: eCell.CurrentAddNewRecord;
			}

			return null;
		}

		/// <summary>
		/// Finds the setup control by its id inside the edit form; returns null without a form or
		/// when the found control is not a DynamicUICtlSetup.
		/// </summary>
		protected DynamicUICtlSetup GetSetupControl()
		{
			if (FieldMappingGrid.FormEditCell != null)
				return FieldMappingGrid.FormEditCell.FindControl(EDIT_CTL_DYN_UI_SETUP_CTL) as DynamicUICtlSetup;

			return null;
		}

		private void HandleSingleError(string message)
		{
			if (this.ErrorReport == null)
				return;

			this.ErrorReport.AddError(message);
			this.ErrorReport.Display = true;
		}
	}
}

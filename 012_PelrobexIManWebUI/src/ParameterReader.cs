/*
 * An ASP.NET user control that edits one transform definition: its transform id, description,
 * priority, audit settings, transaction id and field mapping grid, plus a preview of the records
 * it reads. The host must call ITransformUISetup.Transform and JobDefinition before Page_Load,
 * since every handler works on _transformDef and _jobDef. The mapping grid has no rows of its own
 * between requests; InitialiseFieldGrid rebuilds its table each request from the top record
 * definition. Grid edits go through a Start Edit, Save Changes or Cancel Changes cycle, with the
 * before and after tables held in session. Saves and preview refreshes that yield revisions with
 * messages go first to DestructiveChangesSaveCallBack, whose Confirm handler applies them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Resources;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Scripting;
using Pelrobex.Scripting.Eval;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Log;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.Xml;
using System.Linq;
using Pelrobex.Utils.Model;
using Newtonsoft.Json.Linq;
using Pelrobex.Utils.Data;


namespace Pelrobex.IManWebUI
{
	public partial class ParameterReader : System.Web.UI.UserControl, ITransformUISetup
	{
		#region Private Constants
		private const String SESSION_VAR_PREFIX = "HttpRequestReaderTransform";
		/// <summary>
		/// ViewState key for the grid edit flag, so the flag survives postbacks of this page.
		/// </summary>
		private const String VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "HttpRequestReaderTransformFieldMappingGridEditMode";
		/// <summary>
		/// Despite the prefix, this is a session key, passed to HttpSessionHelper together with
		/// _transformDef.
		/// </summary>
		private const String VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "HttpRequestReaderTransformFieldMapDataState";
		#endregion

		#region Private Members
		/// <summary>
		/// Set through ITransformUISetup.Transform; when true, the first load skips binding stored
		/// settings.
		/// </summary>
		private bool _isNewTransform;
		private Pelrobex.JobDefinition.JobDefinition _jobDef;
		/// <summary>
		/// Created lazily from TableAdapterFactory; LoadMappingGrid also casts the same object to
		/// ITransformTableAdapter, so the factory's object must implement both interfaces.
		/// </summary>
		private IReadInitiator _readInitiator;
		private TransformDefinition _transformDef;

		protected TransformIdControl TransformIdControl;
		protected DescriptionControl DescriptionControl;
		protected TransformPriority TransformPriorityControl;

		protected UpdatePanel ButtonUpdatePanel;
		protected Button RefreshPreviewButton;
		protected Button SaveChangesButton;
		protected Button CloseButton;

		protected UpdatePanel TransactionUpdatePanel;
		protected Panel TransactionControlsPanel;
		protected TextBox TransactionIdTextBox;
		protected System.Web.UI.WebControls.RegularExpressionValidator TranIdRegExValidator;

		protected UpdatePanel FieldMappingGridUpdatePanel;
		protected GridGroupingControl FieldMappingGrid;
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
		protected SaveCallBackControl ErrorReport;
		#endregion

		#region Private Properties

		private bool FieldMappingGridEditMode
		{
			get
			{
				object gridMode = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
				// A missing entry, as on the first request, reads as not editing.
				return gridMode != null ? (bool)gridMode : false;

			}
			set
			{
				ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
			}
		}
		/// <summary>
		/// Holds the snapshot, edited table and revision list from Start Edit until the save is
		/// confirmed or cancelled; null outside that cycle.
		/// </summary>
		private FieldMappingGridState FieldMappingGridState
		{
			get
			{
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
				// True once a mapping table has been assigned to the grid.
				return FieldMappingGrid.DataSource != null;
			}
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Tells the client layout script which tabs and mapping buttons to enable. For example,
		/// gridEditMode true gives TabsEnabled {false, true, false} and disables all three mapping
		/// buttons. The new Guid in the script key registers a separate startup script on each
		/// call, and the script does nothing if _tfmLayout is undefined on the client.
		/// </summary>
		private void SetControlStatus(bool gridEditMode)
		{
			TransformLayoutModel model = new TransformLayoutModel();
			model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
			model.Controls = new List<CtlEnable>() 
			{
				new CtlEnable()	{Id = this.FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
				new CtlEnable()	{Id = this.FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
				new CtlEnable()	{Id = this.FldMapCloseBtn.ClientID, Enabled = !gridEditMode }
			};
			string jsonModel = JSONConverter.SerializeObject(model);
			string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + jsonModel + "); };";
			ScriptManager.RegisterStartupScript(Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
		}
		#endregion

		#region Public Properties
		public TableTransformAdapter TableTransformAdapter
		{
			get;
			set;
		}
		
		public TableAdapterFactory TableAdapterFactory
		{
			get;
			set;
		}
		#endregion


		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{
			// The read initiator must exist before InitialiseFieldGrid, which uses it to build the
			// grid table.
			LoadReadInitiator();
			this.TransformIdControl.TransformDefinition = _transformDef;
			this.AuditControl.AuditDefinition = _transformDef.AuditDefinition;			
			this.TransformPriorityControl.TransformDefinition = _transformDef;
			this.DescriptionControl.TransformDefinition = _transformDef;
			this.PreviewGridControl.TransformDefinition = _transformDef;

			if (!IsPostBack)
			{
				// A new transform has no stored settings to show.
				if (!_isNewTransform)
				{
					BindSettingsToControls();
				}
				AuditControl.DataBind();
				this.DescriptionControl.DataBind();
				this.TransformPriorityControl.DataBind();
			}
			
			// Runs on postbacks too, so the grid has a data source before postback event handlers
			// run.
			InitialiseFieldGrid();

		}

		protected void Page_Unload(object sender, EventArgs e)
		{
		}

		protected void SaveChangesButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Copies the screen's values into the definition before it is committed.
				// BeginTransaction then opens the next edit transaction.
				CommitPendingChanges();
				this.DescriptionControl.Save();
				_transformDef.CommitChanges();
				_transformDef.BeginTransaction();
			}
			catch (Exception ex)
			{
				// Reports the job definition's error list if it has one, otherwise the exception
				// message.
				HandleTransformError(ex);
			}
		}
		
		protected void RefreshPreview_Click(object sender, EventArgs e)
		{
			CommitPendingChanges();
			LoadReadInitiator();
			try
			{
				SaveOptions();
				// An empty difference list means the definition already matches the input, so only
				// the screen is refreshed.
				RevisionList rl = _readInitiator.GenerateDifferenceList(eInputReaderHeirarchyType.eInputReaderHeirarchyFlat);
				if (rl.Count == 0)
				{
					UpdateTransactionControls();
				}
				else
				{
					// Check our revisions for any necessary user interaction
					List<string> messages = (from revision in rl
											 where !string.IsNullOrEmpty(revision.Message)
											 select revision.Message).ToList();
					if (messages.Count > 0)
					{
						DestructiveChangesSaveCallBack.SetMessages(messages);
						// Cache our difference list
						DestructiveChangesSaveCallBack.Tag = (object)rl;
						DestructiveChangesSaveCallBack.ShowSave(null);

					}
					else
					{
						// Revisions without messages need no confirmation and are applied at once.
						RevisionPropagator prop = new RevisionPropagator(TableAdapterFactory, _transformDef);
						prop.PropagateRevision(rl, true, null);
						UpdateTransactionControls();
					}
				}
			}
			catch (Exception ex)
			{
				HandleSingleError(ex.Message);
			}

		}
		
		private void SaveOptions()
		{
		
		}
		
		protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
		{
			if ((e.TableCellIdentity.TableCellType == GridTableCellType.DefaultRecord
			     || e.TableCellIdentity.TableCellType == GridTableCellType.DefaultAddNewRecord))
			{
				if (e.TableCellIdentity.Column.Name == "Type")
				{
					// Shows the Type column in data rows and the add-new row as a combo box of the
					// field type enum's descriptions.
					e.Style.DataSource = GetFieldTypeList();
					e.Style.CellType = "ComboBox";
				}
			}
		}
		
		protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
		{
			try
			{
				// The grid's own handling is suppressed unless the generic button branch below
				// turns it back on.
				e.Handled = true;
				if (e.ButtonBarItem.Tooltip == "Start Edit")
				{
					FieldMappingGridEditMode = true;

					FieldMappingGridState tfState = new FieldMappingGridState();
					// A copy, so later edits to the grid's table leave the snapshot that Cancel
					// Changes restores unchanged.
					tfState.OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy();
					FieldMappingGridState = tfState;
				}
				else if (e.ButtonBarItem.Tooltip == "Save Changes")
				{
					SaveChanges();
					FieldMappingGridState state = FieldMappingGridState;
					state.NewTable = (DataTable)FieldMappingGrid.DataSource;
					// Edit mode stays on when SaveGridToTransform returns false, which means a
					// confirmation dialog is waiting.
					FieldMappingGridEditMode = !SaveGridToTransform(state);
				}
				else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Button && e.ButtonBarItem.Tooltip != "Cancel Changes")
				{
					SaveChanges();
					e.Handled = false;
				}
				else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
				{
					FieldMappingGridState state = FieldMappingGridState;
					FieldMappingGrid.DataSource = state.OldTable;
					this.FieldMappingGridState = null;
					FieldMappingGridEditMode = false;
				}
			}
			catch (Exception ex)
			{
				HandleSingleError(ex.Message);
			}
		}
		
		protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
		{
			// Row updates from the grid's data source control are dropped; SaveChanges writes cell
			// values into the records instead.
			e.Cancel = true;
			e.Handled = true;
		}
		
		protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
		{
			try
			{
				// Tag says which path raised the dialog: a FieldMappingGridState comes from a grid
				// save, a RevisionList from RefreshPreview_Click.
				if (e.Tag is FieldMappingGridState)
				{
					FieldMappingGridState state = e.Tag as FieldMappingGridState;
					if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
					{
						ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
						TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
						this.FieldMappingGrid.ReCreateChildControls = true;
						FieldMappingGridEditMode = false;
						this.FieldMappingGridState = null;
					}
					else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
					{
						this.FieldMappingGrid.ReCreateChildControls = true;
						// Declining a grid save leaves the grid in edit mode so the user can keep
						// changing it.
						FieldMappingGridEditMode = true;
					}
				}
				else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
				{
					RevisionList rl = (RevisionList)e.Tag;
					RevisionPropagator prop = new RevisionPropagator(TableAdapterFactory, _transformDef);
					prop.PropagateRevision(rl, true, null);
					UpdateTransactionControls();
				}
				// Both panels are refreshed whichever branch ran, including a cancelled preview
				// confirmation.
				FieldMappingGridUpdatePanel.Update();
				TransactionUpdatePanel.Update();
			}
			catch (Exception ex)
			{
				HandleSingleError(ex.Message);
			}

		}
		#endregion
		#region Protected Methods
				
		private void DisplayResults()
		{
			// Runs the job definition's uniqueness and cycle checks before the preview is
			// refreshed for this transform's hash.
			_jobDef.Validator.RecordIdsAreUnique();
			_jobDef.Validator.RecordsAreNonCyclical();
			PreviewGridControl.ErrorReport = this.ErrorReport;
			PreviewGridControl.Refresh(_transformDef.HashCode);
		}
		
		private void UpdateTransactionControls()
		{
			// Fills the controls from the first record definition after revisions have been
			// applied.
			TransactionIdTextBox.Text = _transformDef[0].RecordId;
			LoadMappingGrid(_transformDef[0].HashCode);
			this.FieldMappingGrid.DataBind();
			DisplayResults();
		}
		
		private void LoadMappingGrid(String hashId)
		{
			FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)_readInitiator, hashId);
		}
		
		protected String GetFieldText(GridCell gridCell)
		{
			return gridCell.StyleInfo.FormattedText;
		}
		
		protected bool GetBoolFieldValue(GridCell gridCell)
		{
			return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
		}
		
		protected int GetTypeDropDownValue(GridCell gridCell)
		{
			return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
		}
		
		protected List<KeyValuePair<Enum, String>> GetFieldTypeList()
		{
			return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
		}
		
		protected TransformDefinition GetTransformDef()
		{
			return _transformDef;
		}
		
		private void CancelChanges()
		{
			FieldMappingGridEditMode = false;
		}
		
		private void SaveChanges()
		{
			// Outside edit mode, the grid shows no editable controls to read from.
			if (!FieldMappingGridEditMode) 
			{
				return;
			}
			foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
			{
				if (row is GridRow)
				{
					GridRow gridRow = row as GridRow;
					if (gridRow.Record != null)
					{
						Syncfusion.Grouping.Record r = gridRow.Record;
						r.BeginEdit();
						// The first cell of each row is skipped; only the type and import flag
						// cells are read.
						bool firstHidden = false;
						foreach (GridCell cell in gridRow.Cells)
						{
							if (!firstHidden)
							{
								firstHidden = true;
								continue;
							}
							if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
							{
								DropDownList ddl = null;
								// The editor sits among the children of the cell's first control;
								// the first DropDownList found is used.
								foreach (System.Web.UI.Control ctg in cell.Controls[0].Controls)
								{
									if (ctg is DropDownList)
									{
										ddl = ctg as DropDownList;
										break;
									}
								}
								// Stores the selected item's Value, not its display text.
								r.SetValue(cell.ColumnDescriptor.MappingName, ddl.SelectedItem.Value);
							}
							else if (cell.ColumnDescriptor.Name == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
							{
								CheckBox chk = null;
								foreach (System.Web.UI.Control ctg in cell.Controls[0].Controls)
								{
									if (ctg is CheckBox)
									{
										chk = ctg as CheckBox;
										break;
									}
								}
								r.SetValue(cell.ColumnDescriptor.MappingName, chk.Checked);
							}
							else
							{
								continue;
							}
						}
						r.EndEdit();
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
			SaveTransactionId();
		}

		/// <summary>
		/// The grid keeps no rows between requests: it is loaded again, before postback events, for
		/// the record the screen shows.
		/// </summary>
		private void InitialiseFieldGrid()
		{
			// With no top record definition, the grid keeps no data source.
			if (_transformDef.TopRecordDefinition != null) LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
		}

		private void SaveTransformId()
		{
			_transformDef.TransformId = TransformIdControl.TransformId;
		}
		/// <summary>
		/// Returns true when the table was saved or nothing needs confirming, and false when the
		/// dialog was shown. For example, destructive revisions with two messages set
		/// state.RevisionList, show both messages and return false. Destructive revisions with no
		/// messages return true.
		/// </summary>
		private bool SaveGridToTransform(FieldMappingGridState state)
		{
			if (state.NewTable != null)
			{
				ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
				RevisionList rl = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, state.NewTable, false);
				if (rl.HasDestructiveRevisions)
				{
					List<string> messages = (from revision in rl
											 where !string.IsNullOrEmpty(revision.Message)
											 select revision.Message).ToList();
					// Kept on the state so the Confirm handler can propagate the same revisions.
					state.RevisionList = rl;
					if (messages.Count > 0)
					{
						this.DestructiveChangesSaveCallBack.SetMessages(messages);
						this.DestructiveChangesSaveCallBack.Tag = state;
						this.DestructiveChangesSaveCallBack.ShowSave(null);
						return false;
					}
				}
			}
			return true;
		}
		
		private void SaveTransactionId()
		{
			_transformDef.TopRecordDefinition.RecordId = TransactionIdTextBox.Text;
		}
		
		private void LoadReadInitiator()
		{
			// After Page_Load creates the reader, the call in RefreshPreview_Click reuses it.
			if (_readInitiator == null)
			{
				_readInitiator = (IReadInitiator)this.TableAdapterFactory.Get(_transformDef);
            }
		}
		
		private void BindSettingsToControls()
		{
			try
			{
				// A definition with no records leaves the transaction id and grid empty.
				if (_transformDef.TransformRecordCount() > 0)
				{
					TransactionIdTextBox.Text = _transformDef.TopRecordDefinition.RecordId;
					LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
				}
			}
			catch (Exception ex)
			{
				// The resource format receives a newline and the exception message, so the message
				// appears on its own line.
				HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, System.Environment.NewLine, ex.Message));
			}
		}
		
		private void HandleTransformError(Exception ex)
		{
			if (_jobDef.Errors.Count > 0)
			{
				// The errors are copied into an ArrayList before the list is cleared below.
				HandleErrorList(new System.Collections.ArrayList(_jobDef.Errors));
			}
			else
			{
				HandleSingleError(ex.Message);
			}
			// Cleared so the same errors are not reported again on the next save.
			_jobDef.Errors.Clear();
		}
		
		private void HandleErrorList(System.Collections.ArrayList errs)
		{
			ErrorReport.AddError(errs);
		}
		
		private void HandleSingleError(String message)
		{
			ErrorReport.AddError(message);

		}
		#endregion
		#region ITransformUISetup Members
		/// <summary>
		/// Must be called by the host before Page_Load, which reads _transformDef at once.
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
		void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
		{
			_jobDef = jobDefinition;
		}
		void ITransformUISetup.PreviousTransform(Pelrobex.JobDefinition.TransformDefinition tranDef)
		{
		}
		#endregion
	
	}
}

/*
 * Edits the settings of a form-URL-encoded writer transform: it shows the transform's options,
 * each record's return path and a field-mapping grid in page controls, and writes the edits back
 * into the transform definition. The host must call ITransformUISetup.Transform and
 * ITransformUISetup.JobDefinition before Page_Load, because Page_Load passes the stored definition
 * to the child controls and reads from it. On the first request BindSettingsToControls fills the
 * controls from the definition. On postbacks the save and refresh buttons copy the screen into the
 * definition, and switching records saves the current record before loading the next. The grid's
 * edit mode is kept in ViewState and sets which tabs and buttons are enabled in the browser
 * through startup scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using RExceptions = Pelrobex.Resources.Exceptions;
using TfmExceptions = Pelrobex.IManWebUI.Resources.Exceptions;

namespace Pelrobex.IManWebUI {
	public partial class FormURLEncodedWriter : System.Web.UI.UserControl, ITransformUISetup {
		protected Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
		protected TransformIdControl TransformIdControl;
		protected DescriptionControl DescriptionControl;
		protected TransformPriority TransformPriorityControl;
		protected IOControllerCoordinator IOControllerCoordinator;
		protected System.Web.UI.WebControls.DropDownList PostURLTypeDropDown;
		protected System.Web.UI.WebControls.DropDownList ResponseTypeDropDown;
		protected System.Web.UI.WebControls.CheckBox MakeFileAsAttachmentChkBox;
		protected System.Web.UI.UpdatePanel ButtonUpdatePanel;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button SaveChangesButton;
		protected System.Web.UI.WebControls.Button CloseButton;
		protected System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
		protected System.Web.UI.UpdatePanel InitPathReturnUpdatePanel;
		protected System.Web.UI.WebControls.Panel InitPathReturnPanel;
		protected System.Web.UI.WebControls.TextBox InitPathReturnTextBox;
		protected System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
		protected System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;
		protected System.Web.UI.UpdatePanel RecordPathReturnUpdatePanel;
		protected System.Web.UI.WebControls.TextBox RecordPathReturnTextBox;
		protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
		protected System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
		protected System.Web.UI.WebControls.Button FldMapRefreshBtn;
		protected System.Web.UI.WebControls.Button FldMapSaveBtn;
		protected System.Web.UI.WebControls.Button FldMapCloseBtn;
		protected AuditControl AuditControl;
		protected System.Web.UI.UpdatePanel AuditUpdatePanel;
		protected System.Web.UI.WebControls.Button AuditRefreshBtn;
		protected System.Web.UI.WebControls.Button AuditSaveBtn;
		protected System.Web.UI.WebControls.Button AuditCloseBtn;
		protected PreviewGridControl PreviewGridControl;
		protected SaveCallBackControl ErrorReport;
		private const string SESSION_VAR_PREFIX = "JSONWriterTransform";
		/// <summary>
		/// ViewState keys that keep the grid's edit mode and the hash of the shown record across
		/// postbacks.
		/// </summary>
		private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "JSONWriterTransformFieldMappingGridEditMode";
		private const string VIEWSTATE_VAR_HEIR_DD_VAL = "JSONWriterTransformHeirarchyFieldDropDownValue"; 
		/// <summary>
		/// Control IDs looked up with FindControl inside the grid's edit form; SaveChanges reads
		/// the name, field-control and return-path entries.
		/// </summary>
		private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
		private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
		private const string EDIT_CTL_FLD_FM_URL_CTL = "FormUrlWriterFieldControl";
		private const string EDIT_CTL_FLD_JSON_RTN_PATH_TB = "ReturnPathTB";
		private const string EDIT_CTL_FLD_JSON_PATH_REGEX_VAL = "JSONPathTBRegExpValidator";
		/// <summary>
		/// Tooltip text that BarButtonItemClicked compares against; any custom button whose tooltip
		/// differs from the up text moves the record down.
		/// </summary>
		private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
		private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down"; 

		private Boolean _isNewTransform;            
		/// <summary>
		/// Set through ITransformUISetup on every request; this control does not keep them between
		/// requests.
		/// </summary>
		private Pelrobex.JobDefinition.JobDefinition _jobDef;
		private Pelrobex.JobDefinition.TransformDefinition _transformDef;

		/// <summary>
		/// An absent ViewState entry means false. The setter removes the key instead of storing
		/// false, and every assignment, even one that repeats the current value, sends a client
		/// layout script through SetControlStatus.
		/// </summary>
		private bool FieldMappingGridEditMode {
			get {
				object objEditMode = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
				return objEditMode != null && (bool)objEditMode;
			} 
			set {
				if (!value) {
					ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
				} else {
					ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
				}

				SetControlStatus(value);
			}
		}

		/// <summary>
		/// Hash code of the record whose return path is bound; an empty string until
		/// BindRecordToControls runs.
		/// </summary>
		private string HeirarchyFieldDropDownValue {
			get {
				object objHierKey = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
				if (objHierKey != null) {
					return (string)objHierKey;
				} else {
					return String.Empty;
				}                
			}
			set {
				ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
			}
		}

		/// <summary>
		/// Supplied by the host; LoadMappingGrid and SaveGridToTransform use both of them.
		/// </summary>
		public Pelrobex.JobDefinition.TableTransformAdapter TableTransformAdapter {get;set;}
		public TableAdapterFactory TableAdapterFactory {get;set;}

		/// <summary>
		/// The definition is handed to the child controls on every request so that their postback
		/// handlers can use it; if no definition was supplied, reading its AuditDefinition throws.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e) {

			TransformIdControl.TransformDefinition = this._transformDef;
			DescriptionControl.TransformDefinition = this._transformDef;
			AuditControl.AuditDefinition = _transformDef.AuditDefinition;
			IOControllerCoordinator.TransformDefinition = this._transformDef;
			IOControllerCoordinator.ErrorReport = this.ErrorReport;
			TransformPriorityControl.TransformDefinition = this._transformDef;
			PreviewGridControl.TransformDefinition = this._transformDef;

			// On postbacks the controls keep their posted values, which CommitPendingChanges later
			// reads back.
			if (!this.IsPostBack) {
				BindSettingsToControls();
				this.AuditControl.DataBind();
				this.TransformPriorityControl.DataBind();
				this.DescriptionControl.DataBind();
			}
		}

		protected override void OnPreRender(EventArgs e) {
			base.OnPreRender(e);
			RegisterScript();
		}

		private void Page_PreRender(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Steps run in order: screen values go into the definition, the description is saved
		/// without raising its own event, the definition is committed, and a new transaction is
		/// opened for the next round of edits. A failure at any step goes to HandleTransformError.
		/// </summary>
		protected void SaveChangesButton_Click(object sender, EventArgs e) {
			try {
				this.CommitPendingChanges();
				// save the description without throwing an event because we 
				// need to save all the other changes and throw a single event.
				this.DescriptionControl.Save();
				this._transformDef.CommitChanges();
				this._transformDef.BeginTransaction();
			} catch (Exception ex) {
				HandleTransformError(ex);
			}
		}

		/// <summary>
		/// Pushes the screen into the definition without committing it, then checks and refreshes
		/// the preview; only the exception message is reported.
		/// </summary>
		protected void RefreshPreview_Click(object sender, System.EventArgs e) {
			try {
				this.CommitPendingChanges();
				DisplayResults();
			} catch (Exception ex) {
				this.HandleSingleError(ex.Message);
			}
		}

		protected void FieldMappingGrid_QueryCellStyleInfo(object sender,
			GridTableCellStyleInfoEventArgs e) {

			// The Type column becomes a combo box of IntManFieldTypeEnum descriptions, both in
			// normal cells and in the edit form.
			if (e.TableCellIdentity.TableCellType == GridTableCellType.Cell ||
				e.TableCellIdentity.TableCellType == GridTableCellType.FormEditCell) {

				if (e.TableCellIdentity.Column.Name == "Type") {
					e.Style.DataSource = this.GetFieldTypeList();
					e.Style.CellType = "ComboBox";
				}
			}
		}

		protected void FieldMappingGrid_CurrentRecordContextChange(object sender,
			Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e) {

			// Begin and end edit switch the edit mode; any other record action leaves it
			// unchanged.
			if (e.Action == Syncfusion.Grouping.CurrentRecordAction.BeginEdit) {
				this.FieldMappingGridEditMode = true;
			} else if (e.Action == Syncfusion.Grouping.CurrentRecordAction.EndEdit) {
				this.FieldMappingGridEditMode = false;
			} 
		}

		protected void ResponseTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindRewrite();
		}

		protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				// The order matters: HeirarchyFieldDropDownValue and the grid's DataSource still
				// belong to the previously shown record, so that record is saved before both
				// switch to the newly selected hash.
				SaveRecordAttributes();
				SaveGridToTransform();
				string selectedHash = TransactionIdentifierDropDown.SelectedValue;
				LoadMappingGrid(selectedHash);
				BindRecordToControls(_transformDef.RecordDefByHash(selectedHash));
			} catch (Exception ex) {
				HandleSingleError(ex.Message);
			}
		}

		protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e) {
			try {
				// New enters edit mode; Save and Edit both copy the form through SaveChanges,
				// which acts only while in edit mode; Cancel leaves edit mode. The move buttons
				// are ignored while a record is being edited.
				if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.NewRecord) {
					FieldMappingGridEditMode = true;

				} else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.SaveRecord) {
					SaveChanges();

				} else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.EditRecord) {
					SaveChanges();

				} else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelRecord) {
					FieldMappingGridEditMode = false;

				} else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Custom && !(this.FieldMappingGridEditMode)) {

					GridRecordMoveDirection dir = (e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP) ?
						GridRecordMoveDirection.Up : GridRecordMoveDirection.Down;

					GridUtils.MoveRecordPosition(this.FieldMappingGrid, dir);
				}
			} catch (Exception ex) {
				this.HandleSingleError(ex.Message);
			}
		}

		protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender,
			GridDataSourceControlRowUpdateEventArgs e) {
			
			// Stops the grid's own data-source update; SaveChanges writes the values into the
			// record instead.
			e.Cancel = true;
			e.Handled = true;
		}

		protected void FieldMappingGrid_PreRender(object sender, EventArgs e) {
		}

		/// <summary>
		/// Runs on every pre-render. Registers the setup script, then a startup call that passes
		/// the client IDs of the post-type list, the response-type list and the attachment check
		/// box, in that order. The fixed key keeps it to one registration per response.
		/// </summary>
		private void RegisterScript() {
			ScriptUtils.RegisterClientScript(this, "/js/FormURLEncodedWriterSetup.js", true);

			const string script = "var formURLEncodedWriter = new FormURLEncodedWriterSetup(" +
				"'{0}','{1}', '{2}');";                

			string formatScript = String.Format(script,
				this.PostURLTypeDropDown.ClientID,
				this.ResponseTypeDropDown.ClientID,
				this.MakeFileAsAttachmentChkBox.ClientID);

			const string scriptAtStartup = "FormURLEncodedWriterSetupStartup";
			System.Web.UI.ScriptManager.RegisterStartupScript(this,
				typeof(FormURLEncodedWriter), scriptAtStartup,
				formatScript, true);
		}

		private void DisplayResults() {
			// Runs the job validator's record-ID and cycle checks before the preview grid is
			// refreshed for this transform's hash code.
			_jobDef.Validator.RecordIdsAreUnique();
			_jobDef.Validator.RecordsAreNonCyclical();

			this.PreviewGridControl.ErrorReport = this.ErrorReport;
			this.PreviewGridControl.Refresh(this._transformDef.HashCode);
		}

		private void LoadMappingGrid(String hashId) {
			ITransformTableAdapter tableAdapter = this.TableAdapterFactory.Get(this._transformDef);
			// Builds the mapping DataTable for one record hash; SaveGridToTransform later casts
			// DataSource back to DataTable.
			this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(this._transformDef,
				tableAdapter, hashId);
		}

		/// <summary>
		/// One item per record definition, with RecordId as the text and HashCode as the value, so
		/// the list's SelectedValue is a hash.
		/// </summary>
		protected ListItemCollection TransactionIdentifiers() {
			ListItemCollection recordItems = new ListItemCollection();

			foreach (TransformRecordDefinition rd in this._transformDef) {
				recordItems.Add(new ListItem(rd.RecordId, rd.HashCode));
			}

			return recordItems;
		}

		protected Object ResponseTypes() {
			return ResourceEnumConverter.GetValues(typeof(WriterRewriteType));
		}

		protected String ReturnInitPath() {
			return _transformDef.Options.GetProperty("returnpath");
		}

		protected String ReturnRecordPath() {
			// Looks up the record by the hash stored in ViewState; if that hash is still empty
			// when this runs, the lookup uses an empty key.
			return _transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue).
				Attributes.AttributeByName("returnpath");
		}
		
		protected TransformDefinition GetTransformDef() {
			return _transformDef;
		}

		protected String GetFieldText(String fieldName, GridFormEditCell gridCell) {
			Object textValue = gridCell.CurrentRecord.GetValue(fieldName);
			// A DBNull value gives an empty string; a null value throws on ToString.
			return textValue.ToString();
		}

		protected Boolean GetBoolFieldValue(String fieldName, GridFormEditCell gridCell) {
			Object value = gridCell.CurrentRecord.GetValue(fieldName);
			return Convert.ToBoolean(value);
		}

		/// <summary>
		/// Turns the stored description text back into an IntManFieldTypeEnum value, then into its
		/// integer.
		/// </summary>
		protected int GetTypeDropDownValue(String fieldName, GridFormEditCell gridCell) {
			Object fieldValue = gridCell.CurrentRecord.GetValue(fieldName);
			Type type = typeof(IntManFieldTypeEnum);
			Enum typeVal = ResourceEnumConverter.ConvertDescriptionToEnum(type, fieldValue.ToString());
			return Convert.ToInt32(typeVal);
		}

		protected Pelrobex.Resources.FormUrlMultipartParameterType GetFormUrlParameterType(GridFormEditCell gridCell) {
			const string attrName = "formfldtype";
			Object value = gridCell.CurrentRecord.GetValue(attrName);
			// A missing, DBNull or empty-string value falls back to Field; any other value is
			// converted to the enum.
			if ((value == null) || (value is System.DBNull) || ((value as String) == "")) {
				return FormUrlMultipartParameterType.Field;
			}
			return Utils.Converter.ConvertTo<Pelrobex.Resources.FormUrlMultipartParameterType>(value);
		}

		protected List<KeyValuePair<Enum, String>> GetFieldTypeList() {
			return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
		}

		/// <summary>
		/// Copies the edit form into the record being edited between BeginEdit and EndEdit. Nothing
		/// happens outside edit mode or when there is no form cell. The parameter type is written
		/// only for multipart posts, and the return path is blank unless the response type is
		/// KeyedText.
		/// </summary>
		private void SaveChanges() {
			if (this.FieldMappingGridEditMode) {
				GridFormEditCell formEditCell = this.FieldMappingGrid.FormEditCell;
				if (formEditCell != null) {
					Syncfusion.Grouping.Record currentRecord = formEditCell.CurrentEditRecord;

					this.FieldMappingGrid.Table.BeginEdit();
					TextBox cctl = formEditCell.FindControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
					currentRecord.SetValue(GlobalResources.XML_ATTR_FLD_NAME, cctl.Text);
					FormUrlWriterFieldControl fldEditCtl = formEditCell.FindControl(EDIT_CTL_FLD_FM_URL_CTL) as
						FormUrlWriterFieldControl;

					currentRecord.SetValue(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, fldEditCtl.Enabled);
					currentRecord.SetValue(GlobalResources.XML_ATTR_XML_READ_XPATH, fldEditCtl.Name);
					if (IsMultipart) {
						// The parameter type is stored as its integer value.
						currentRecord.SetValue("formfldtype", ((int)fldEditCtl.ParameterType));
					}

					const string RTN_PATH_ATTR_NAME = "returnpath";
					cctl = formEditCell.FindControl(EDIT_CTL_FLD_JSON_RTN_PATH_TB) as TextBox;
					currentRecord.SetValue(RTN_PATH_ATTR_NAME, ResponseWriteEnabled ? cctl.Text : String.Empty);

					this.FieldMappingGrid.Table.EndEdit();
				}
			}
		}

		/// <summary>
		/// Writes the record return path onto the record named by HeirarchyFieldDropDownValue, or
		/// an empty string when the response type is not KeyedText.
		/// </summary>
		private void SaveRecordAttributes() {
			const string RTN_PATH_ATTR_NAME = "returnpath";
			String recKey = this.HeirarchyFieldDropDownValue;
			TransformRecordDefinition recDef = _transformDef.RecordDefByHash(recKey);
			recDef.SetAttribute(RTN_PATH_ATTR_NAME, this.ResponseWriteEnabled ? RecordPathReturnTextBox.Text : String.Empty);
		}

		/// <summary>
		/// Options are stored as strings: rewrite and posttype hold the enums' integer values. For
		/// example, a multipart post over a non-HTTP controller stores "False" for
		/// makefileattachment, whatever the check box shows.
		/// </summary>
		private void SaveOptions() {
			_transformDef.Options.
				SetProperty("returnpath", 
				this.ResponseWriteEnabled ? this.InitPathReturnTextBox.Text : String.Empty, false);

			this._transformDef.Options.SetProperty("rewrite",
				Convert.ToInt32(this.RewriteType()).ToString(), false);

			this._transformDef.Options.SetProperty("posttype",
				Convert.ToInt32(this.FormPostURLType()).ToString(), false);

			// The && binds tighter than ?:, so the check box is read only when both the multipart
			// test and the HTTP-controller test hold.
			bool v = this.IsMultipart && (this._transformDef.IOController.Type == IOControllerType.eHttpController) ? 
				this.MakeFileAsAttachmentChkBox.Checked : false;
			this._transformDef.Options.SetProperty("makefileattachment", v.ToString(), false);
		}

		/// <summary>
		/// Copies the screen's pending edits into the transform definition without committing them.
		/// </summary>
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
			// The _tfmLayout guard keeps the script from failing on pages that lack the layout
			// object.
			string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
			// The key contains a new GUID, so repeated toggles within one request each register
			// their own script instead of being dropped as duplicates, and they run in the order
			// they were registered.
			System.Web.UI.ScriptManager.RegisterStartupScript(Page, typeof(System.Web.UI.Page), ClientID + Guid.NewGuid().ToString(), script, true);
		}

		/// <summary>
		/// Writes the ID, audit, priority, options and IO controller into the definition in that
		/// order and commits nothing. The grid and the record return path are saved only when the
		/// record selection changes.
		/// </summary>
		private void CommitPendingChanges() {
			SaveTransformId();
			AuditControl.Save();
			TransformPriorityControl.Save();
			SaveOptions();
			IOControllerCoordinator.Save();
		}

		private void SaveTransformId() {
			this._transformDef.TransformId = this.TransformIdControl.TransformId;
		}

		private void SaveGridToTransform() {
			// A null DataSource skips the save; a DataSource that is not a DataTable makes the
			// cast throw.
			DataTable mappingTable = (DataTable) this.FieldMappingGrid.DataSource;

			if (mappingTable != null) {
				ITransformTableAdapter tableAdapter = this.TableAdapterFactory.Get(this._transformDef);
				this.TableTransformAdapter.SaveFieldMapTableToTransform(this._transformDef,
					tableAdapter, mappingTable, true);
			}
		}

		/// <summary>
		/// Both return path panels are shown only for KeyedText (the body rewrite), while the text boxes are
		/// rebound for any type other than None, so hidden boxes still hold the stored path.
		/// </summary>
		private void BindRewrite() {
			WriterRewriteType rewriteType = RewriteType();
			this.InitPathReturnUpdatePanel.Visible = ResponseWriteEnabled;
			if (rewriteType != WriterRewriteType.None) {
				InitPathReturnTextBox.DataBind();
			}
			// Update queues the panel's new content for the partial-page response.
			this.InitPathReturnUpdatePanel.Update();

			this.RecordPathReturnUpdatePanel.Visible = ResponseWriteEnabled;
			if (rewriteType != WriterRewriteType.None) {
				RecordPathReturnTextBox.DataBind();
			}
			this.RecordPathReturnUpdatePanel.Update();
		}

		/// <summary>
		/// Reads the posted list value rather than the stored option, so ResponseWriteEnabled and
		/// SaveOptions follow the user's current choice.
		/// </summary>
		protected Pelrobex.Resources.WriterRewriteType RewriteType() {
			return Pelrobex.Utils.Converter.
				ConvertTo<Pelrobex.Resources.WriterRewriteType>(this.ResponseTypeDropDown.SelectedValue);
		}

		protected bool ResponseWriteEnabled {
			get {
				return this.RewriteType() == Pelrobex.Resources.WriterRewriteType.KeyedText;
			}
		}

		protected bool IsMultipart {
			get {
				return this.FormPostURLType() == Pelrobex.Resources.PostURLType.MultipartFormData;
			}
		}

		protected Pelrobex.Resources.PostURLType FormPostURLType() {
			return Pelrobex.Utils.Converter.
				ConvertTo<Pelrobex.Resources.PostURLType>(this.PostURLTypeDropDown.SelectedValue);
		}
 
		/// <summary>
		/// On the first request this binds the options, the rewrite panels, the IO controller and
		/// the record list, then shows record index 0 and its grid. If any step throws, the rest
		/// stay unbound and one invalid-definition message is reported with the exception text
		/// after a newline.
		/// </summary>
		private void BindSettingsToControls() {
			try {
				ResponseTypeDropDown.DataBind();
				ControlHelperFunctions.SetDropDownSelectedItem(ResponseTypeDropDown,
				    _transformDef.Options.GetProperty<WriterRewriteType>("rewrite").ToString());

				PostURLTypeDropDown.DataBind();
				ControlHelperFunctions.SetDropDownSelectedItem(PostURLTypeDropDown,
				    _transformDef.Options.GetProperty<PostURLType>("posttype").ToString());

				this.InitPathReturnTextBox.Text = _transformDef.Options.
					GetProperty("returnpath");

				// Without this option the check box keeps its default from the markup.
				if (_transformDef.Options.HasProperty("makefileattachment")) {
					this.MakeFileAsAttachmentChkBox.Checked = _transformDef.Options.
						GetProperty<bool>("makefileattachment");
				}

				BindRewrite();

				this.IOControllerCoordinator.TransformDefinition = _transformDef;
				this.IOControllerCoordinator.DataBind();

				this.TransactionIdentifierDropDown.DataBind();
				TransformRecordDefinition firstRecordDef = _transformDef.RecordDefByIndex(0);
				BindRecordToControls(firstRecordDef);
				this.LoadMappingGrid(firstRecordDef.HashCode);
			} catch (Exception ex) {
				HandleSingleError(string.Format(TfmExceptions.TFM_SETUP_INVALID_DEFINITION,
					System.Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// ReturnRecordPath reads the stored hash, so the hash is set before the text box is bound.
		/// </summary>
		private void BindRecordToControls(TransformRecordDefinition recordDef) {
			this.HeirarchyFieldDropDownValue = recordDef.HashCode;
			this.RecordPathReturnTextBox.DataBind();
		}

		private void HandleTransformError(Exception ex) {
			// Errors collected on the job take priority over the exception message. The list is
			// cleared afterwards so the same errors are not reported again on the next save.
			if (this._jobDef.Errors.Count > 0) {
				this.HandleErrorList(new ArrayList(this._jobDef.Errors));
			} else {
				this.HandleSingleError(ex.Message);
			}
			this._jobDef.Errors.Clear();
		}

		private void HandleErrorList(ArrayList errs) {
			ErrorReport.AddError(errs);
		}

		private void HandleSingleError(String message) {
			this.ErrorReport.AddError(message);
		}

		#region ITransformUISetup Members

		/// <summary>
		/// Must run on each request before Page_Load; the new flag is only stored.
		/// </summary>
		void ITransformUISetup.Transform(Pelrobex.JobDefinition.TransformDefinition tranDef, Boolean isNew) {
			_isNewTransform = isNew;
			this._transformDef = tranDef;
		}

		Pelrobex.JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition() {
			return _transformDef;
		}

		void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition) {
			this._jobDef = jobDefinition;
		}

		void ITransformUISetup.PreviousTransform(Pelrobex.JobDefinition.TransformDefinition tranDef) {
			// do nothing because this transform type does not require a previous transform definition
		}

		#endregion               
	}
}

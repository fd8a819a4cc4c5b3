/*
 * Provides the page control for editing a transform that writes records to a database. The host
 * hands the control its transform and job definitions through the ITransformUISetup members before
 * Page_Load, which passes them to the child controls on every request. The first load binds every
 * setting from the definition. Later postbacks first copy the current record's table and where
 * clause back into the definition, then reload the field-mapping grid for the record whose hash is
 * kept in ViewState. Table and column lists come from a metadata client, called synchronously
 * through AsyncHelpers.RunSync, after a writer presenter has been loaded for the job and transform
 * hash. Grid edit mode lives in ViewState and the grid's before/after tables in session state.
 */
using Pelrobex.Data.Model;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.MetaData;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.Rules;
using Pelrobex.JobDefinition.Validation;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Logic;
using Pelrobex.Utils.Maths;
using Pelrobex.Utils.Services.Platform;
using Pelrobex.Utils.Xml;
using Pelrobex.Connectors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Resources.Logging;
using Pelrobex.Utils.Reflection;

// For Syncfusion grid
using GridStyleInfo = Syncfusion.Windows.Forms.Grid.GridStyleInfo;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils;
using Pelrobex.InternalServices.MetaData.Model;

namespace Pelrobex.IManWebUI
{
    public partial class DBWriter : UserControl, ITransformUISetup
    {
        #region Controls

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected DropDownList SQLOpDropDown;
        protected WriteCommitTransaction CommitTransaction;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button Button1;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected AutoCompletCtl MapToTableAutoComplete;
        protected UpdatePanel WhereClauseUpdatePanel;
        protected Panel WhereClausePanel;
        protected TextBox WhereClauseTextBox;
        protected GridGroupingControl FieldMappingGrid;
        protected AutoCompletCtl AutoCompletCtl;
        protected TextBox SQLOpTextBox;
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
        /// Shared sink for every message this control reports; Page_Load also hands it to the IO
        /// controller coordinator, and DisplayResults hands it to the preview grid.
        /// </summary>
        protected SaveCallBackControl ErrorReport;

        #endregion

        /// <summary>
        /// All three key constants below start with this prefix. The third is used as a session
        /// key, not a ViewState key.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "DBWriterTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = SESSION_VAR_PREFIX + "FieldMapDataState";

        private readonly List<ITemplate> _templatesList = new List<ITemplate>();
        private bool _isNewTransform;
        /// <summary>
        /// Set only through ITransformUISetup.JobDefinition, and read for the job id, the validator
        /// and the error list.
        /// </summary>
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Set only through ITransformUISetup.Transform. Page_Load dereferences it at once, so the
        /// host must supply it before the page's load stage.
        /// </summary>
        private TransformDefinition _transformDef;

        #region Internal Properties

        /// <summary>
        /// Kept in ViewState so the flag survives postbacks. A missing entry reads as false. Each
        /// assignment also registers client script that enables or disables the related controls.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object gridEditMode = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return gridEditMode != null && (bool)gridEditMode;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// While editing, the first and third tabs and the six listed controls are disabled and the
        /// second tab stays enabled; outside edit mode all of them are enabled. The model is sent
        /// as JSON and applied only if the client-side _tfmLayout object exists. A new Guid in the
        /// key stops the script manager from treating repeated calls as one script.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel layoutModel = new TransformLayoutModel();
            layoutModel.TabsEnabled = new bool[3] { !gridEditMode, true, !gridEditMode };
            layoutModel.Controls = new List<CtlEnable>()
            {
                new CtlEnable(){ Id=this.FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable(){ Id=this.FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable(){ Id=this.FldMapCloseBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable(){ Id=this.TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode},
                new CtlEnable(){ Id=this.MapToTableAutoComplete.ClientID, Enabled = !gridEditMode},
                new CtlEnable(){ Id=this.WhereClauseTextBox.ClientID, Enabled = !gridEditMode}
            };
            string str = JSONConverter.SerializeObject(layoutModel);
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + str + "); };";
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// Stored in session through HttpSessionHelper, keyed by the transform definition and the
        /// constant. It holds the table copy taken at Start Edit, the edited table and any revision
        /// list. Setting null drops it.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get { return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState; }
            set { HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, (object)value); }
        }

        /// <summary>
        /// Hash code of the record whose mapping the screen shows. Reads as an empty string until
        /// one has been stored, and InitialiseFieldGrid loads nothing in that case.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object heirFldVal = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                if (heirFldVal != null)
                    return (string)heirFldVal;
                return string.Empty;
            }
            set { ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = (object)value; }
        }

        /// <summary>
        /// Read from the IO controller's properties on every access, so a change made through the
        /// coordinator is seen at once.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                return _transformDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
            }
        }

        #endregion

        #region Setup Event Handlers
        /// <summary>
        /// Used to build and save the field-mapping table. Set from outside this control.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }

        public TableAdapterFactory TableAdapterFactory { get; set; }

        /// <summary>
        /// Every table, column and presenter lookup goes through this client, so it must be set
        /// before any of them runs.
        /// </summary>
        public Pelrobex.InternalServices.MetaData.Client.IMetaDataClient MetaDataClient { get; set; }

        /// <summary>
        /// The child controls are given the definitions again on every request, and the
        /// IO-controller-changed handler is subscribed on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.TransformIdControl.TransformDefinition = _transformDef;

            this.AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            this.DescriptionControl.TransformDefinition = _transformDef;

            this.IOControllerCoordinator.TransformDefinition = _transformDef;
            this.IOControllerCoordinator.ErrorReport = ErrorReport;
            this.TransformPriorityControl.TransformDefinition = _transformDef;
            this.CommitTransaction.TransformDefinition = _transformDef;
            this.PreviewGridControl.TransformDefinition = _transformDef;

            this.IOControllerCoordinator.IOControllerChanged += new EventHandler(IOControllerCoordinator_IOControllerChanged);

            // On first load everything binds from the definition. On postback the table list is
            // supplied as data source, and the current record's table and where clause are saved
            // under the hash stored before this request, before any change handler replaces that
            // hash.
            if (!IsPostBack)
            {
                BindSettingsToControls();
                this.AuditControl.DataBind();
                this.DescriptionControl.DataBind();
                this.TransformPriorityControl.DataBind();

                this.TranformModelSignaler.DataBind();

            }
            else
            {
                this.MapToTableAutoComplete.DataSource = this.Tables;
                SaveRecordOptions();
            }

            // The grid is reloaded for the stored record on every request, before postback events
            // such as its bar-button clicks run.
            InitialiseFieldGrid();

            ProcessPostBack();
        }

        /// <summary>
        /// Reads the standard ASP.NET postback target. When the postback was raised for the
        /// field-mapping update panel's UniqueID, every setting is rebound from the definition. A
        /// missing target becomes empty, so it never matches.
        /// </summary>
        private void ProcessPostBack()
        {
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");

            eventTarget = (eventTarget == null) ? string.Empty : eventTarget;

            if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
            {
                BindSettingsToControls();
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pending screen edits and the description are copied into the definition, which is then
        /// committed. A new transaction is opened straight away so later edits belong to it.
        /// Failures prefer the job definition's collected errors over the exception text.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                this.DescriptionControl.Save();

                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        /// <summary>
        /// Copies the screen into the definition without committing, so the preview reflects the
        /// current edits.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }
        #endregion

        #region Control Generation

        /*
         *  SQL Options
         */

        protected void SQLOpDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows or hides the where clause to match the newly chosen operation.
            BindSQLOperation();
        }

        /// <summary>
        /// Only Type cells in record rows (plain or alternate) are changed: each becomes a combo
        /// box whose items are the described values of IntManFieldTypeEnum. All other cells keep
        /// the grid's own style.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            if ((e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell ||
                e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell) &&
                e.TableCellIdentity.Column.Name == "Type")
            {
                ((GridStyleInfo)e.Style).DataSource = GetFieldTypeList();
                e.Style.CellType = "ComboBox";
            }
        }

        /*
         *  SQL Writer Setup
         */
        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Before changing Transaction Types record what has 
                // already been set
                SaveRecordOptions();

                // The drop-down's values are record hash codes (see TransactionIdentifiers). Once
                // the hash is stored, the table and where-clause controls are rebound and the grid
                // is loaded for the newly selected record.
                string selectedHash = this.TransactionIdentifierDropDown.SelectedValue;
                HeirarchyFieldDropDownValue = selectedHash;

                this.MapToTableAutoComplete.DataBind();
                this.WhereClauseTextBox.DataBind();
                LoadMappingGrid(selectedHash);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// The grid's bar buttons are told apart by their tooltips. Start Edit keeps a copy of the table for Cancel
        /// Changes; Save Changes writes the edited table through SaveGridToTransform(state).
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The three edit buttons are this control's own: the grid takes no default action for them.
                e.Handled = e.ButtonBarItem.Tooltip == "Start Edit" || e.ButtonBarItem.Tooltip == "Save Changes" || e.ButtonBarItem.Tooltip == "Cancel Changes";
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                    // A full copy of the table, rows included, so edits made to the live table do
                    // not change what Cancel Changes restores.
                    FieldMappingGridState = new FieldMappingGridState() { OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy() };
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // Values typed into the cell controls are first written into the grid records.
                    // SaveGridToTransform then applies the edited table to the definition.
                    SaveChanges();
                    FieldMappingGridState state = FieldMappingGridState;
                    state.NewTable = (DataTable)FieldMappingGrid.DataSource;
                    // In the shown code SaveGridToTransform returns true on every path, so a Save
                    // that throws nothing always leaves edit mode. If an exception is thrown, the
                    // catch reports it and edit mode stays on.
                    FieldMappingGridEditMode = !SaveGridToTransform(state);
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Restores the table copied at Start Edit and drops the session state before
                    // leaving edit mode.
                    FieldMappingGrid.DataSource = FieldMappingGridState.OldTable;
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Every row update the grid raises is cancelled and marked handled, so the grid never
        /// writes rows itself. Edited values reach the data only through SaveChanges.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        private void IOControllerCoordinator_IOControllerChanged(object sender, EventArgs e)
        {
            // The presenter for this job and transform is closed first, so later lookups cannot
            // use the previous connection. If the new connection string is empty, the method stops
            // with the presenter closed.
            AsyncHelpers.RunSync(async () =>
            {
                await MetaDataClient.ClosePresenter(_jobDef.JobId, _transformDef.HashCode);
            });

            if (!ConnectionStringPopulated)
                return;

            LoadConnector(ConnectionString);
            // The table name is captured before the table list is rebound and is then selected as
            // the import for the new connection. Any failure of that selection is discarded, and
            // the grid panel is still refreshed.
            string tableName = this.MapToTableAutoComplete.Value;
            
            
            this.MapToTableAutoComplete.DataBind();

            try
            {
                AsyncHelpers.RunSync(async () =>
                {
                    return await this.MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, tableName);
                });
            }
            catch (Exception ex)
            {
            }

            this.FieldMappingGridUpdatePanel.Update();
        }
        #endregion

        #region Template / Style Methods

        #region Refresh

        /// <summary>
        /// The uniqueness and cycle checks run before the preview, and any exception they throw
        /// ends the refresh and is reported by RefreshPreview_Click.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();      // Check to ensure reocord id's are unique
            _jobDef.Validator.RecordsAreNonCyclical();   // Check to ensure don't have any nested child-parent relationships

            this.PreviewGridControl.ErrorReport = ErrorReport;
            this.PreviewGridControl.Refresh(this._transformDef.HashCode);
        }
        
        private void LoadMappingGrid(string hashId)
        {
            // Replaces the grid's data source with a table the adapter builds for the record with
            // the given hash.
            this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId); 
        }

        /// <summary>
        /// The text is the record id and the value is the record's hash code. That is why the
        /// selected value can be stored directly as HeirarchyFieldDropDownValue.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection items = new ListItemCollection();

            foreach(TransformRecordDefinition recDef in _transformDef)
            {
                items.Add(new ListItem(recDef.RecordId, recDef.HashCode));
            }

            return items;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Unlike TransactionIdentifiers, both the text and the value of each item are the record
        /// id.
        /// </summary>
        protected ListItemCollection GetTransactionTypes()
        {
            ListItemCollection items = new ListItemCollection();

            foreach (TransformRecordDefinition recDef in _transformDef)
            {
                items.Add(new ListItem(recDef.RecordId));
            }

            return items;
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
        /// Reverses GetFieldTypeList: the combo cell shows an enum description, and this turns that
        /// description back into the enum's integer value.
        /// </summary>
        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), ((GridStyleInfo)gridCell.StyleInfo).CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        #endregion Refresh

        #region Save/Commit

        /// <summary>
        /// A null NewTable writes nothing. Otherwise the edited table is applied through the
        /// adapter, and destructive revisions are kept on the state object. The method returns true
        /// whatever happens in between.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
                RevisionList revisions = this.TableTransformAdapter.SaveFieldMapTableToTransform(
                    _transformDef,
                    adapter,
                    state.NewTable,
                    false);

                if (revisions.HasDestructiveRevisions)
                {
                    List<string> messages = new List<string>();

                    foreach (RecordRevision recordRevision in revisions)
                    {
                        if (!string.IsNullOrEmpty(recordRevision.Message))
                            messages.Add(recordRevision.Message);
                    }

                    state.RevisionList = revisions;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only in edit mode. Each top-level grid row that carries a record is edited between
        /// BeginEdit and EndEdit, and rows of other kinds or without a record are passed over.
        /// </summary>
        private void SaveChanges()
        {
            // Being in updateable mode the grid will have saved its intermediate values and updated its data state
            // so to find updated values you need to check the grids dataview record fields

            if (FieldMappingGridEditMode)
            {
                foreach (System.Web.UI.WebControls.TableRow tableRow in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tableRow is GridRow)
                    {
                        GridRow gridRow = tableRow as GridRow;
                        if (gridRow.Record != null)
                        {
                            Record dataRow = gridRow.Record;
                            dataRow.BeginEdit();

                            // The first cell of each row is skipped; only the cells after it are
                            // read.
                            bool first = false;
                            foreach (GridCell gridCell in gridRow.Cells)
                            {
                                if (first == false)
                                {
                                    first = true;
                                }
                                else
                                {
                                    // For the mapto column the value comes from the first
                                    // AutoCompletCtl inside the cell's first child control.
                                    if (gridCell.ColumnDescriptor.Name == "mapto")
                                    {
                                        AutoCompletCtl acCtl = null;
                                        foreach (Control c in gridCell.Controls[0].Controls)
                                        {
                                            if (c is AutoCompletCtl)
                                            {
                                                acCtl = c as AutoCompletCtl;
                                                break;
                                            }
                                        }

                                        dataRow.SetValue(gridCell.ColumnDescriptor.MappingName, acCtl.Value);
                                    }

                                    // For the SQL field-operation column the value is the text of
                                    // the first TextBox inside the cell's first child control.
                                    if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP)
                                    {
                                        TextBox textBoxCtl = null;
                                        foreach (Control c in gridCell.Controls[0].Controls)
                                        {
                                            if (c is TextBox)
                                            {
                                                textBoxCtl = c as TextBox;
                                                break;
                                            }
                                        }
                                        dataRow.SetValue(gridCell.ColumnDescriptor.MappingName, textBoxCtl.Text);
                                    }
                                }
                            }
                            dataRow.EndEdit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The chosen operation is stored as its integer value in string form.
        /// BindSettingsToControls parses that integer back and selects the drop-down item by the
        /// enum member's name.
        /// </summary>
        private void SaveOptions()
        {
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT, Convert.ToInt32(SQLUpdateOperation()).ToString(), false);
        }

        /// <summary>
        /// Both attributes are written to the record named by the stored hash, so this has to run
        /// before that hash changes to another record.
        /// </summary>
        private void SaveRecordOptions()
        {
            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.SetAttribute(GlobalResources.XML_ATTR_DB_WRITE_TABLE, this.MapToTableAutoComplete.Value);

            // Save the Where clause if this operation is not an Insert
            string whereClause = string.Empty;
            // Example: with the insert operation selected and "x" typed in the box, the stored
            // where clause becomes an empty string. Choosing insert therefore clears a saved where
            // clause the next time options are saved.
            if (SQLUpdateOperation() != eDBWriteSqlOperation.eSQLBldrInsert)
                whereClause = WhereClauseTextBox.Text;

            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.SetAttribute(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE, whereClause);
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // The grid's cell edits are copied last, after the header settings, audit, options and
            // IO controller.
            SaveTransformId();
            SavePriority();
            AuditControl.Save();
            SaveOptions();
            IOControllerCoordinator.Save();
            SaveChanges();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = this.TransformIdControl.TransformId;
        }

        private void SavePriority()
        {
            _transformDef.Priority = this.TransformPriorityControl.Priority;
        }

        private void SaveGridToTransform()
        {
            DataTable fieldMap = (DataTable)this.FieldMappingGrid.DataSource;

            if (fieldMap != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);

                this.TableTransformAdapter.SaveFieldMapTableToTransform(
                    _transformDef,
                    adapter,
                    fieldMap,
                    true);
            }
        }
        #endregion Save/Commit

        #region Bind Data to Controls
        /// <summary>
        /// The first record (index 0) becomes the current record. Its hash is stored, the grid is
        /// loaded for it, and its table name fills the table box.
        /// </summary>
        private void BindSettingsToControls()
        {
            // So at this point the transformDef needs to be analysed to set the appropriate
            // setting for the tabs controller
            try
            {
                TransformRecordDefinition rDef = _transformDef.RecordDefByIndex(0);

                HeirarchyFieldDropDownValue = rDef.HashCode;

                this.SQLOpDropDown.DataBind();

                // If the stored option is missing, not an integer, or not a defined
                // eDBWriteSqlOperation value, the drop-down keeps whatever its own binding
                // selected.
                string opType = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT);
                int opTypeInt = 0;
                if (int.TryParse(opType, out opTypeInt) && Enum.IsDefined(typeof(eDBWriteSqlOperation), opTypeInt))
                {
                    SetDropDownValue(this.SQLOpDropDown, ((eDBWriteSqlOperation)opTypeInt).ToString());
                }

                this.IOControllerCoordinator.TransformDefinition = _transformDef;
                this.IOControllerCoordinator.DataBind();
                this.TransactionIdentifierDropDown.DataBind();

               // Commit Transaction here

                this.CommitTransaction.DataBind();
                
                BindSQLOperation();

                LoadMappingGrid(rDef.HashCode);

                this.MapToTableAutoComplete.Value = MapToTable();

                // Without a connection string the table list and import selection are skipped and
                // binding ends here.
                if (string.IsNullOrEmpty(ConnectionString))
                    return;

                LoadConnector(ConnectionString);
                this.MapToTableAutoComplete.DataBind();

                try
                {
                    AsyncHelpers.RunSync(async () =>
                    {
                        // The import is selected using the top record's table name, and any
                        // failure of that call is ignored. Any other failure in this method is
                        // reported as an invalid definition, with the exception text added.
                        return await this.MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, _transformDef.TopRecordDefinition.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE));
                    });
                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex)
            { 
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }

        private void BindSQLOperation()
        {
            eDBWriteSqlOperation sqlOp = SQLUpdateOperation();

            // Hide or show the where clause control as required
            this.WhereClausePanel.Visible = (sqlOp != eDBWriteSqlOperation.eSQLBldrInsert);
            if (sqlOp != eDBWriteSqlOperation.eSQLBldrInsert)
                this.WhereClauseTextBox.DataBind();

            this.WhereClauseUpdatePanel.Update();
        }

        /// <summary>
        /// Selects the first item whose value equals the given value. If none matches, the
        /// selection is left unchanged and false is returned; the shown caller ignores the result.
        /// </summary>
        private bool SetDropDownValue(DropDownList dd, string value)
        {
            for (int idx = 0; idx < dd.Items.Count; idx++)
            {
                if (dd.Items[idx].Value == value)
                {
                    dd.SelectedIndex = idx;
                    return true;
                }
            }

            return false;
        }
        #endregion
        #endregion

        #region HTML Helper Methods

        #region AutoComplete Extensions
        /// <summary>
        /// Returns an empty list when there is no connection string. Otherwise it loads the
        /// presenter if needed and turns each supported import into an item whose label and value
        /// are both the import's Id, with an empty category. On failure the error is reported and
        /// an empty list is returned.
        /// </summary>
        protected List<AutoCompleteItem> Tables
        {
            get
            {
                try
                {
                    if (!ConnectionStringPopulated)
                        return new List<AutoCompleteItem>();

                    if (!PresenterLoaded)
                        LoadConnector(ConnectionString);

                    return AsyncHelpers.RunSync(async () =>
                    {
                        return await this.MetaDataClient.SupportedImports(_jobDef.JobId, _transformDef.HashCode);
                    }).Select(sysImp => new AutoCompleteItem() { Category = string.Empty, Label = sysImp.Id, Value = sysImp.Id }).ToList();
                }
                catch (Exception ex)
                {
                    this.HandleTransformError(ex);
                    return new List<AutoCompleteItem>();
                }
            }
        }

        /// <summary>
        /// Both this and WhereClause read from the record named by the stored hash, so they follow
        /// the transaction-identifier selection.
        /// </summary>
        protected string MapToTable()
        {
            return _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE);
        }

        protected string WhereClause()
        {
            return _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE);
        }
        #endregion

        #region AutoComplete Column Cache Implementation
        /// <summary>
        /// Built once per control instance, and the page re-creates its controls on every request,
        /// so the cache lasts for one request at most. The table typed in the map-to box is
        /// selected as the import before its field descriptions are fetched. Each item's category
        /// is the field's group.
        /// </summary>
        protected List<AutoCompleteItem> Columns
        {
            get
            {
                try
                {
                    if (!ConnectionStringPopulated)
                        return new List<AutoCompleteItem>();

                    if (_columnCache == null)
                    {
                        if (!PresenterLoaded)
                            LoadConnector(ConnectionString);

                        AsyncHelpers.RunSync(async () =>
                        {
                            return await this.MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, MapToTableAutoComplete.Value);
                        });

                        var metaData = AsyncHelpers.RunSync(async () =>
                        {
                            return await this.MetaDataClient.GetFieldDescriptions(_jobDef.JobId, _transformDef.HashCode, MapToTableAutoComplete.Value, MapToTableAutoComplete.Value);
                        });
                       
                        _columnCache = metaData.Fields.Select(fldImp => new AutoCompleteItem { Category = fldImp.Group, Label = fldImp.Id, Value = fldImp.Id }).ToList();
                    }

                    return _columnCache;
                }
                catch (Exception ex)
                {
                    // A failure also fills the cache, with an empty list, so later reads in the
                    // same request return it without calling the service again.
                    _columnCache = new List<AutoCompleteItem>();
                    return _columnCache;
                }
            }
        }

        private List<AutoCompleteItem> _columnCache;
        #endregion

        #region C#.NET Helper Methods
        /// <summary>
        /// Enum.Parse reads the selected value as an eDBWriteSqlOperation member name, which
        /// matches how BindSettingsToControls selects items by the member's ToString().
        /// </summary>
        private eDBWriteSqlOperation SQLUpdateOperation()
        {
            return (eDBWriteSqlOperation)Enum.Parse(typeof(eDBWriteSqlOperation), SQLOpDropDown.SelectedValue);
        }

        /// <summary>
        /// Same lookup as Tables, but it returns the service's import objects unchanged and lets
        /// exceptions reach the caller.
        /// </summary>
        protected IEnumerable<SystemImport> GetImportTypes()
        {
            if (!ConnectionStringPopulated)
               return new List<SystemImport>();

            if (!PresenterLoaded)
                LoadConnector(ConnectionString);

            var imports = AsyncHelpers.RunSync(async () =>
            {
                return await this.MetaDataClient.SupportedImports(_jobDef.JobId, _transformDef.HashCode);
            });

            return imports;
        }

        /// <summary>
        /// A missing or unparsable option gives false. For example "True" or "true" gives true,
        /// while "yes" or "1" gives false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            string recordCount = GetProperty(propertyName);
            bool value = false;
            bool.TryParse(recordCount, out value);
            return value;
        }

        /// <summary>
        /// Returns an empty string rather than a value when the option does not exist.
        /// </summary>
        protected string GetProperty(string propertyName)
        {
            if (_transformDef.Options.HasProperty(propertyName))
                return _transformDef.Options.GetProperty(propertyName);
            return string.Empty;
        }
        #endregion C#.NET Helper Methods

        #endregion

        #region Service Connection Methods

        private void LoadConnector(string connectionString)
        {
            SystemConnectorDTO connectDto = (SystemConnectorDTO)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SystemConnectorDTO));
            connectDto.GetType().GetProperty("SystemId").SetValue(connectDto, "DbConnector", System.Reflection.BindingFlags.NonPublic, null, null, null);
            connectDto.GetType().GetProperty("ConnectionString").SetValue(connectDto, Pelrobex.Utils.Encryption.DecryptString(connectionString, string.Empty), System.Reflection.BindingFlags.NonPublic, null, null, null);
            connectDto.GetType().GetProperty("SystemType").SetValue(connectDto, default(eSystemTypeEnum), System.Reflection.BindingFlags.NonPublic, null, null, null);
            
            // The request names the job, the transform hash, the connection string as stored in
            // the definition, a fixed connector id and the database writer type. The call below
            // waits for it to finish.
            var loadPresenterRequest = new LoadWriterPresenterRequest
            {
                JobId = _jobDef.JobId,
                HashCode = _transformDef.HashCode,
                ConnectorString = connectionString,
                ConnectorId = "DbConnector",
                WriterType = eOutputWriterType.eDBWriter
            };

            AsyncHelpers.RunSync(async () =>
            {
                await this.MetaDataClient.LoadWriterPresenter(loadPresenterRequest);
            });
        }

        private bool ConnectionStringPopulated
        {
            get
            {
                return !string.IsNullOrEmpty(ConnectionString);
            }
        }

        /// <summary>
        /// Asks the client for this job and transform's presenter state. Only the PresenterLoaded
        /// state counts, so callers load the connector in every other state.
        /// </summary>
        private bool PresenterLoaded
        {
            get
            {
                return this.MetaDataClient.MetaPresenterState(_jobDef.JobId, _transformDef.HashCode) == Pelrobex.InternalServices.MetaData.Client.PresenterState.PresenterLoaded;
            }
        }

        #endregion

        #region Error Handling

        /// <summary>
        /// Errors collected on the job definition take priority over the exception message. They
        /// are copied into a new ArrayList before the list is cleared, so the report keeps them and
        /// the next operation starts with no errors.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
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

        #endregion

        #region ITransformUISetup Interface Impementation
        /// <summary>
        /// Must be called before the page's load stage, because Page_Load and every binding step
        /// use the stored definition.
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
        /// Supplies the job whose id keys every metadata-client call and whose validator and error
        /// list this control uses.
        /// </summary>
        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// Accepted for the interface; this control ignores the previous transform.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }
        #endregion
    }
}

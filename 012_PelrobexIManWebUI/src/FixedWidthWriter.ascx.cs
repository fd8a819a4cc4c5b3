/*
 * Edits a fixed-width writer transform: its pad character, header output and line delimiter
 * options, its identity, priority, audit and I/O settings, and a grid that maps each record's
 * fields. The host supplies the transform and job definitions through ITransformUISetup before
 * Page_Load, which hands the transform to the child controls, binds settings on the first request
 * and reloads the field grid on every request. The save and refresh handlers copy screen values
 * into the definition through CommitPendingChanges. Grid edit mode lives in view state, and its
 * pre-edit copy lives in session.
 */
using Pelrobex.IManWebUI.Services;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Data;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.Validator;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class FixedWidthWriter : System.Web.UI.UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "FixedWidthWriterTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "FixedWidthWriterTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "FixedWidthWriterTransformHeirarchyFieldDropDownValue";
        /// <summary>
        /// This key names a session variable stored under the transform definition, not a view
        /// state entry.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "FixedWidthWriterTransformFieldMapDataState";

        private const string EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX = "ExportFldChkBox";
        private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
        private const string EDIT_CTL_FLD_LEFT_JUST_CHK_BOX = "LeftJustifyChkBox";
        private const string EDIT_CTL_FLD_ALLOW_TRUNCATE_CHK_BOX = "AllowTruncateChkBox";
        private const string EDIT_CTL_FLD_POSITION_TB = "PositionNumTextBox";
        private const string EDIT_CTL_FLD_LENGTH_TB = "LengthNumTextBox";
        private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";
        /// <summary>
        /// Tooltip that marks the move-up custom bar button; any other custom button tooltip is
        /// treated as move down.
        /// </summary>
        private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
        private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

        private bool _isNewTransform;
        /// <summary>
        /// Set through ITransformUISetup.JobDefinition; used for validation and for collecting
        /// errors after a failed save.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Set through ITransformUISetup.Transform, which has to happen before Page_Load
        /// dereferences it.
        /// </summary>
        private TransformDefinition _transformDef;

        /// <summary>
        /// Edit mode is kept in view state, so it survives postbacks, and an absent entry reads as
        /// false. Every set also resends the client-side enable state of the surrounding controls.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                Object o = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return o == null ? false : (bool)o;
            }
            set
            {
                this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Builds a layout model and hands it to the client-side _tfmLayout object through a
        /// startup script, which does nothing if that object is absent. In edit mode the first and
        /// third tabs, the refresh, save and close buttons and the record dropdown are disabled.
        /// The second tab stays enabled in both modes.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel model = new TransformLayoutModel();
            model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            model.Controls = new List<CtlEnable>()
                {
                    new CtlEnable() { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable() { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable() { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable() { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode },
                };
            string json = JSONConverter.SerializeObject(model);
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + json + "); };";
            // A fresh GUID in the key makes each call register its own script, so it is not
            // dropped as a duplicate of an earlier registration under the same key.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + System.Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// Holds the pre-edit copy of the grid table, the edited table and any revision list, kept
        /// in session under the current transform definition. It is null until Start Edit and again
        /// after Cancel Changes.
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


        /// <summary>
        /// Returns an empty string when nothing is stored; InitialiseFieldGrid then loads no grid.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                Object o = this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                if (o != null)
                {
                    return (string)o;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        /// <summary>
        /// Set from outside; LoadMappingGrid and both SaveGridToTransform overloads need this and
        /// TableAdapterFactory.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }


        /// <summary>
        /// Child controls are created again on each request, so they get the transform on every
        /// request; only the first request binds data to them. The field grid is reloaded before
        /// postback events run, so the grid handlers find a populated data source.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;

            TransformPriorityControl.TransformDefinition = _transformDef;
            CommitTransaction.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                BindSettingsToControls();

                AuditControl.DataBind();
                DescriptionControl.DataBind();

                TransformPriorityControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            InitialiseFieldGrid();
            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            // The raw postback target is null on requests not raised through __doPostBack, hence
            // the empty-string substitute below.
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");

            eventTarget = eventTarget == null ? string.Empty : eventTarget;


            // A postback aimed at the grid's update panel rebinds every setting, which also
            // reloads the grid for the top record.
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                BindSettingsToControls();
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies pending edits and saves the description, then commits the definition and opens a
        /// new transaction so later edits are tracked again. Failures go through
        /// HandleTransformError, which prefers errors the job definition collected.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();

                DescriptionControl.Save();

                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }

        }

        /// <summary>
        /// Copies pending edits into the definition without committing them, then validates and
        /// refreshes the preview; any exception becomes one error message.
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

        /// <summary>
        /// Only data cells in the Type column become combo boxes listing the field type values;
        /// header cells and other columns keep their style.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellStyleInfoEventArgs e)
        {
            if (e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.RecordFieldCell
                || e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AlternateRecordFieldCell)
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    e.Style.DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }


        /// <summary>
        /// The selected value is a record hash code, as built by TransactionIdentifiers, so the
        /// grid switches to that record's field mappings.
        /// </summary>
        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string recordHashCode = TransactionIdentifierDropDown.SelectedValue;
                LoadMappingGrid(recordHashCode);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Cancels the data source control's own row update. Grid edits reach the table through
        /// SaveChanges, and they reach the transform through SaveGridToTransform instead.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// Runs the job-wide checks for unique record ids and non-cyclical records, then refreshes
        /// the preview for this transform's hash code.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            // update preview grid
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        #region Business Logic

        /// <summary>
        /// The grid's bar buttons are told apart by their tooltips. Start Edit keeps a copy of the table for Cancel
        /// Changes; Save Changes writes the edited table through SaveGridToTransform(state).
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The three edit buttons are this control's own: the grid takes no default action for them.
                e.Handled = e.ButtonBarItem.Tooltip == "Start Edit" || e.ButtonBarItem.Tooltip == "Save Changes" || e.ButtonBarItem.Tooltip == "Cancel Changes";
                // The snapshot is stored in session so that a later Cancel Changes postback can
                // restore it.
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                    FieldMappingGridState = new FieldMappingGridState() { OldTable = ((DataTable)FieldMappingGrid.DataSource).Copy() };
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // SaveChanges must run while edit mode is still true, because it does nothing
                    // otherwise. It copies the edit controls' values into the grid records before
                    // the table is taken.
                    SaveChanges();
                    FieldMappingGridState state = FieldMappingGridState;
                    state.NewTable = (DataTable)FieldMappingGrid.DataSource;
                    // SaveGridToTransform(state) returns true on every path, so edit mode is
                    // switched off here.
                    FieldMappingGridEditMode = !SaveGridToTransform(state);
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Restores the table snapshot taken at Start Edit, then drops the session
                    // state.
                    FieldMappingGrid.DataSource = FieldMappingGridState.OldTable;
                    FieldMappingGridState = null;
                    FieldMappingGridEditMode = false;
                }
                else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Custom && !FieldMappingGridEditMode)
                {
                    // Any custom button other than the move-up one moves the record down.
                    GridUtils.MoveRecordPosition(FieldMappingGrid, e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP
                        ? GridRecordMoveDirection.Up : GridRecordMoveDirection.Down);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }


        /// <summary>
        /// Builds a DataTable of field mappings for the record with the given hash code, using the
        /// adapter the factory picks for this transform. It rebuilds the table on every call.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
        }

        #endregion


        #region Utility Methods

        /// <summary>
        /// Each item shows a record id and carries that record's hash code as its value, which is
        /// what LoadMappingGrid expects. Records come from enumerating the transform definition.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection lic = new ListItemCollection();
            foreach (TransformRecordDefinition rt in _transformDef)
            {
                lic.Add(new ListItem(rt.RecordId, rt.HashCode));
            }
            return lic;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        public string GetFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return gridCell.StyleInfo.CellValue.ToString();
        }

        /// <summary>
        /// Converts the string form of the cell value, such as "True", through Converter.
        /// </summary>
        public bool GetBoolFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return Converter.ConvertTo<bool>(gridCell.StyleInfo.CellValue.ToString());
        }

        public decimal GetDecimalFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return Converter.ConvertTo<decimal>(gridCell.StyleInfo.CellValue.ToString());
        }

        /// <summary>
        /// Pairs each IntManFieldTypeEnum member with a string from ResourceEnumConverter; serves
        /// as the Type column's combo box data source.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.IntManFieldTypeEnum));
        }

        #endregion





        /// <summary>
        /// Works only in edit mode. It walks the top-level table's rows, skipping non-GridRow rows
        /// and rows without a record, and copies edit control values into each record between
        /// BeginEdit and EndEdit. Export, leftjustify and allowtruncate take the first CheckBox's
        /// state; position and length take the first NumericTextbox's Value; mapto takes the first
        /// TextBox's text. Other columns are left unchanged.
        /// </summary>
        private void SaveChanges()
        {
            if (FieldMappingGridEditMode)
            {
                // re work through the grid and update anything edited
                foreach (System.Web.UI.WebControls.TableRow rowinfo in this.FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (rowinfo is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow)
                    {
                        var row = rowinfo as Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow;
                        var record = row.Record;
                        if (record != null)
                        {
                            record.BeginEdit();

                            // Skips the first cell of each row; the remaining cells are matched by
                            // column name.
                            bool first = false;
                            foreach (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell cell in row.Cells)
                            {
                                if (!first)
                                {
                                    first = true;
                                    continue;
                                }

                                var colName = cell.ColumnDescriptor.Name;

                                if ("export".Equals(colName)
                                    || "leftjustify".Equals(colName)
                                    || "allowtruncate".Equals(colName))
                                {
                                    System.Web.UI.WebControls.CheckBox cb = null;
                                    foreach (var item in cell.Controls[0].Controls)
                                    {
                                        if (item is System.Web.UI.WebControls.CheckBox)
                                        {
                                            cb = item as System.Web.UI.WebControls.CheckBox;
                                            break;
                                        }
                                    }
                                    // The value is written under the column's mapping name rather
                                    // than the name used for matching above.
                                    record.SetValue(cell.ColumnDescriptor.MappingName, cb.Checked);
                                }
                                else if ("position".Equals(colName) || "length".Equals(colName))
                                {
                                    Controls.NumericTextbox textbox = null;
                                    foreach (var item in cell.Controls[0].Controls)
                                    {
                                        if (item is Controls.NumericTextbox)
                                        {
                                            textbox = item as Controls.NumericTextbox;
                                            break;
                                        }
                                    }
                                    record.SetValue(cell.ColumnDescriptor.MappingName, textbox.Value);
                                }
                                else if ("mapto".Equals(colName))
                                {
                                    foreach (var item in cell.Controls[0].Controls)
                                    {
                                        if (item is System.Web.UI.WebControls.TextBox)
                                        {
                                            record.SetValue(cell.ColumnDescriptor.MappingName, (item as System.Web.UI.WebControls.TextBox).Text);
                                            break;
                                        }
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
        /// Returns the add-new record if one is open, otherwise the record being edited. It returns
        /// null outside edit mode or when there is no form edit cell.
        /// </summary>
        private Syncfusion.Grouping.Record GetCurrentEditRecord()
        {
            if (FieldMappingGridEditMode)
            {
                var cell = this.FieldMappingGrid.FormEditCell;
                if (cell != null)
                {
                    if (cell.CurrentAddNewRecord == null)
                    {
                        return cell.CurrentEditRecord;
                    }
                    else
                    {
                        return cell.CurrentAddNewRecord;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes every option as a string. The pad text is stored as typed and the header flag as
        /// "True" or "False". The line delimiter is stored as the integer value of the
        /// eCSVWriterLineDelimiterType member that the dropdown value parses to; for example, a
        /// member whose value is 2 is stored as "2". A value that parses to no member makes
        /// Enum.Parse throw, and the calling handler reports it.
        /// </summary>
        private void SaveOptions()
        {
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_PAD_OPT, PadCharacterTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT, WriteHeadersChkBox.Checked.ToString(), false);
            int index = (int)Enum.Parse(typeof(eCSVWriterLineDelimiterType), LineDelimiterDropDown.SelectedValue);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT, index.ToString(), false);
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // Order: transform id, priority, audit, options, I/O settings, then grid edits.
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
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SavePriority()
        {
            _transformDef.Priority = TransformPriorityControl.Priority;
        }

        /// <summary>
        /// Saves the grid's current table with the last flag set to true; a null data source saves
        /// nothing.
        /// </summary>
        private void SaveGridToTransform()
        {
            DataTable dt = (DataTable)this.FieldMappingGrid.DataSource;
            if (dt != null)
            {
                var tats = TableAdapterFactory.Get(_transformDef);
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tats, dt, true);
            }
        }

        /// <summary>
        /// Saves the edited table with the last flag set to false. When the result has destructive
        /// revisions, the revision list is kept on the session state so it outlives the request.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                var tats = TableAdapterFactory.Get(_transformDef);
                var rl = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tats, state.NewTable, false);
                if (rl.HasDestructiveRevisions)
                {
                    List<string> sl = new List<string>();
                    foreach (RecordRevision rr in rl)
                    {
                        if (!string.IsNullOrEmpty(rr.Message))
                        {
                            sl.Add(rr.Message);
                        }
                    }

                    state.RevisionList = rl;
                }
            }

            return true;
        }

        #region Binding Code

        /// <summary>
        /// Fills the option controls from the definition and binds the delimiter, I/O, record and
        /// commit controls. It then loads the grid for the transform's top record. Any exception
        /// becomes one error built from TFM_SETUP_INVALID_DEFINITION with a newline and the
        /// exception message.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                // A missing pad option leaves the text box empty; a missing or unparsable header
                // option leaves the box unchecked.
                PadCharacterTextBox.Text = GetProperty(GlobalResources.XML_ATTR_FIX_WRITE_PAD_OPT);
                WriteHeadersChkBox.Checked = GetBooleanProperty(GlobalResources.XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT);

                LineDelimiterDropDown.DataBind();
                ControlHelperFunctions.SetDropDownSelectedItem(LineDelimiterDropDown, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT));

                this.IOControllerCoordinator.TransformDefinition = _transformDef;
                this.IOControllerCoordinator.DataBind();

                TransactionIdentifierDropDown.DataBind();

                CommitTransaction.DataBind();

                TransformRecordDefinition rootelement = _transformDef.TopRecordDefinition;
                LoadMappingGrid(rootelement.HashCode);
            }
            catch (Exception e)
            {
                HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, e.Message));
            }
        }

        #endregion

        /// <summary>
        /// A missing option, or a value bool.TryParse rejects such as "yes", gives false; "True"
        /// and "true" give true.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            string v = GetProperty(propertyName);
            bool b = false;
            bool.TryParse(v, out b);
            return b;
        }

        /// <summary>
        /// An absent option reads as an empty string.
        /// </summary>
        protected string GetProperty(string propertyName)
        {
            if (_transformDef.Options.HasProperty(propertyName))
            {
                return _transformDef.Options.GetProperty(propertyName);
            }
            return string.Empty;
        }


        private readonly List<System.Web.UI.ITemplate> _templatesList = new List<System.Web.UI.ITemplate>();

        #region Error Handling

        /// <summary>
        /// Errors the job definition collected take precedence over the exception's message and are
        /// copied into an ArrayList for the report. The list is cleared in both cases so a later
        /// failure does not report them again.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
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

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        protected Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected global::System.Web.UI.WebControls.DropDownList LineDelimiterDropDown;
        protected global::System.Web.UI.WebControls.TextBox PadCharacterTextBox;
        protected global::System.Web.UI.WebControls.CheckBox WriteHeadersChkBox;
        protected WriteCommitTransaction CommitTransaction;
        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button SaveChangesButton;
        protected global::System.Web.UI.WebControls.Button CloseButton;
        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
        protected global::System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;
        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected global::System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
        protected global::System.Web.UI.WebControls.Button FldMapRefreshBtn;
        protected global::System.Web.UI.WebControls.Button FldMapSaveBtn;
        protected global::System.Web.UI.WebControls.Button FldMapCloseBtn;
        protected AuditControl AuditControl;
        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;
        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        /// <summary>
        /// Receives every message from the error handlers and is shared with the I/O coordinator
        /// and the preview grid.
        /// </summary>
        protected SaveCallBackControl ErrorReport;

        /// <summary>
        /// Must be called before Page_Load, which hands this definition to each child control.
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
        /// Needed before DisplayResults or HandleTransformError runs, because both dereference the
        /// job definition.
        /// </summary>
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {

        }


    }
}

/*
 * Edits one Excel-writer transform: its workbook options, the header and whitespace attributes of
 * each record, and the field map of the record on screen. The host passes the transform and job
 * definitions in through ITransformUISetup. This must happen before Page_Load, which hands the
 * transform to the child controls on every request and reads its audit definition. The first
 * request fills the controls from the definition; later requests restore them from view state and
 * reload the grid for the record hash kept there. Save and preview both copy the screen's edits
 * into the definition first. Save then commits, and preview validates the job and refreshes the
 * preview grid; failures go to ErrorReport.
 */
using System;
using System.Data;
using System.Web.UI;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Grouping;
using Pelrobex.JobDefinition;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Pelrobex.Utils.Xml;
using Pelrobex.Resources;
using System.Collections;
using Pelrobex.IManWebUI.Controls;
using GridStyleInfo = Syncfusion.Windows.Forms.Grid.GridStyleInfo;

namespace Pelrobex.IManWebUI
{
    public partial class ExcelWriter : UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "ExcelWriterTransform";
        /// <summary>
        /// The getter tests whether this key exists, so removing it means "not in edit mode".
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "ExcelWriterTransformFieldMappingGridEditMode";
        /// <summary>
        /// Holds the hash code of the record shown on screen, so later postbacks know which record
        /// to save to and which grid to reload.
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "ExcelWriterTransformHeirarchyFieldDropDownValue";

        // Constants for field Map Columns
        private const string EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX = "ExportFldChkBox";
        /// <summary>
        /// Tooltips of the grid's custom move buttons; only the move-up text is ever compared, and
        /// any other custom button moves the record down.
        /// </summary>
        private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
        private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

        private bool _isNewTransform = false;
        /// <summary>
        /// Instance fields are not kept between requests, so the host must set these again on every
        /// request before Page_Load runs.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        private TransformDefinition _transformDef;
        private readonly System.Collections.Generic.List<System.Web.UI.ITemplate> _templatesList = new System.Collections.Generic.List<System.Web.UI.ITemplate>();

        /// <summary>
        /// Controls from the control's markup; ASP.NET assigns each one by matching its ID.
        /// </summary>
        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected TextBox TemplateWorkbookTextBox;
        protected DropDownList ExcelVersionDropDown;
        protected NumericTextbox StartWritingRowTextBox;
        protected UpdatePanel WriteHeaderRowsUpdatePanel;
        protected DropDownList WriteHeaderRowsDropDown;
        protected TextBox WorksheetIdTextBox;
        protected WriteCommitTransaction CommitTransaction;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button Button1;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected UpdatePanel WriteHeaderRecordUpdatePanel;
        protected Panel WriteHeadersPanel;
        protected CheckBox WriteHeaderAtGroupStartChkBox;
        protected NumericTextbox RowsWhitespaceNumTextBox;
        protected GridGroupingControl FieldMappingGrid;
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

        /// <summary>
        /// Kept in view state so the mode lasts across postbacks; each assignment also queues a
        /// client script that updates the layout.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                var value = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                // A key that was never set or has been removed reads as false.
                return value != null && (bool)value;
            }

            set
            {
                if (value)
                {
                    this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
                else
                {
                    this.ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }

                // Runs on every assignment, even when the value does not change, so the client
                // layout always matches the mode.
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Builds a layout model for the client's _tfmLayout object. In edit mode (true) the tabs
        /// become {false, true, false}, so only the second tab stays usable, and the grid's
        /// refresh, save and close buttons and the record drop-down are disabled. Leaving edit mode
        /// enables them all again.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel tfmModel = new TransformLayoutModel
            {
                TabsEnabled = new[] { !gridEditMode, true, !gridEditMode },
                Controls = new System.Collections.Generic.List<CtlEnable>
                {
                    new CtlEnable { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                    new CtlEnable { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
                }
            };

            string jsonModel = JSONConverter.SerializeObject(tfmModel);
            // The guard stops the script from failing on a page where _tfmLayout is not defined.
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + jsonModel + "); };";
            // A new Guid in the key keeps ScriptManager from dropping a second registration with
            // the same key, so two mode changes in one request both run in order and the last one
            // wins.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// Returns an empty string until BindRecordToControls has stored a record hash.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object value = this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                if (value != null)
                {
                    return (string)value;
                }

                return string.Empty;
            }

            set
            {
                this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        /// <summary>
        /// Used to build the grid's table for a record and to write it back. Both must be set
        /// before Page_Load whenever a record hash is stored, because InitialiseFieldGrid uses
        /// them.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        #region Page methods

        protected void Page_Load(object sender, EventArgs e)
        {
            // These assignments run on every request because the definition lives only in fields,
            // which are not kept between requests.
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            DescriptionControl.TransformDefinition = _transformDef;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            CommitTransaction.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            // Only on the first request are settings and child controls bound from the definition;
            // postbacks rely on the controls' view state, so the definition is not re-read over
            // unsaved edits.
            if (!IsPostBack)
            {
                BindSettingsToControls();
                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            // Here so it doesn't get reset.
            InitialiseFieldGrid();

            // This runs after the grid has been reloaded. A postback from the grid's update panel
            // then rebinds all settings, and that binds and loads the first record again.
            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            // ASP.NET's __doPostBack fills this field; a plain button submit or a first request
            // leaves it null, which becomes empty and matches no panel.
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            Request.Params.Get("__EVENTARGUMENT");
            eventTarget = eventTarget == null ? string.Empty : eventTarget;

            // In the case of the event being triggered by any interaction with the Mapping Grid. That is anything which 
            // may have triggered the UpdatePanel.
            if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
            {
                // Re-reads every option from the definition and resets the record on screen to the
                // one at index 0.
                BindSettingsToControls();
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Pending edits must be copied in before CommitChanges, or the commit would miss them. A
        /// new transaction is started at once, so later edits fall inside it.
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
                // Errors the job definition has collected are reported before the exception's own
                // message.
                HandleTransformError(ex);
            }
        }

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // The preview is built from the definition, so the screen's edits are copied in
                // first; they are not committed here.
                CommitPendingChanges();
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        #endregion

        #region Grid Methods

        // Field Mapping Grid methods.
        protected void FieldMappingGrid_QueryCellStyleInfo(Object sender, GridTableCellStyleInfoEventArgs e)
        {
            // Only data cells are styled; header and caption cells keep their default style.
            if (e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell || e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell)
            {
                // The Type column is shown as a combo box listing the resource descriptions of
                // IntManFieldTypeEnum; GetTypeDropDownValue maps a chosen description back to its
                // number.
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    ((GridStyleInfo)e.Style).DataSource = GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        protected void TransactionIdentifierDropDown_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                // Save previous record attributes.
                SaveRecordAttributes();

                // Now select the record attributes for the new hash code
                string hashCode = TransactionIdentifierDropDown.SelectedValue;
                // SelectedValue is a record hash, because TransactionIdentifiers uses HashCode as
                // the item value.
                LoadMappingGrid(hashCode);
                BindRecordToControls(_transformDef.RecordDefByHash(hashCode));
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void WriteHeaderRowsDropDown_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                // The list value is an enum name, and the option is stored as that enum's integer
                // value. An unknown name makes Enum.Parse throw, and the catch reports the error.
                // The change goes into the definition at once, because BindRecordToControls reads
                // the option from the definition to decide whether the panel is shown.
                _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT,
                    ((int)Enum.Parse(typeof (XLWriteHeadersType), WriteHeaderRowsDropDown.SelectedValue)).ToString(), false);

                // Rebind the Control to update the state of "Write Header At Group Start" CheckBox.
                BindRecordToControls(_transformDef.RecordDefByHash(HeirarchyFieldDropDownValue));

                // Update the panel to reflect the change of state.
                this.WriteHeaderRecordUpdatePanel.Update();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        //
        // Field Mapping GridControl Methods
        //
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The three edit buttons are this control's own: the grid takes no default action for them.
                e.Handled = e.ButtonBarItem.Tooltip == "Start Edit" || e.ButtonBarItem.Tooltip == "Save Changes" || e.ButtonBarItem.Tooltip == "Cancel Changes";
                // Start Edit only switches the mode; the client script then disables the buttons
                // and tabs that could lose the edit.
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // SaveChanges reads the checkboxes only while edit mode is on, so it must run
                    // before the mode is cleared.
                    SaveChanges();
                    FieldMappingGridEditMode = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Cancelling writes nothing to the definition; the grid is rebuilt from the
                    // definition on each request.
                    FieldMappingGridEditMode = false;
                }
                else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Custom && !FieldMappingGridEditMode)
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

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender,
                GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid's own row update is cancelled and marked handled, so edits reach the
            // definition only through SaveChanges.
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion

        #region Protected Methods

        private void DisplayResults()
        {
            // Job-level checks run before the preview, so the preview is not built from a job
            // whose record ids repeat or whose records form a cycle.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void LoadMappingGrid(string hashId)
        {
            // The generated table becomes the grid's data source. SaveGridToTransform casts the
            // data source to DataTable, so this result must be one.
            this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef,
                TableAdapterFactory.Get(_transformDef), hashId);
        }

        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection list = new ListItemCollection();
            // Items keep the definition's record order: the text is RecordId and the value is
            // HashCode, which RecordDefByHash takes.
            foreach (TransformRecordDefinition recDef in _transformDef)
            {
                list.Add(new ListItem(recDef.RecordId, recDef.HashCode));
            }

            return list;
        }

        protected ListItemCollection ExcelVersion()
        {
            ListItemCollection list = new ListItemCollection();
            // The text is the resource description and the value is the enum name; SaveOptions
            // parses the name and stores the integer.
            foreach (KeyValuePair<Enum, string> item in ResourceEnumConverter.GetValues(typeof(ExcelVersionType)))
            {
                list.Add(new ListItem(item.Value, item.Key.ToString()));
            }

            return list;
        }

        protected ListItemCollection HeaderRowTypes()
        {
            ListItemCollection list = new ListItemCollection();
            // Same layout as ExcelVersion, for XLWriteHeadersType; the values are what
            // WriteHeaderRowsDropDown posts back.
            foreach (KeyValuePair<Enum, string> item in ResourceEnumConverter.GetValues(typeof(XLWriteHeadersType)))
            {
                list.Add(new ListItem(item.Value, item.Key.ToString()));
            }

            return list;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        protected string GetFieldText(GridCell gridCell)
        {
            return ((GridStyleInfo)gridCell.StyleInfo).FormattedText;
        }

        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(((GridStyleInfo)gridCell.StyleInfo).CellValue);
        }

        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            // Maps the cell's description text back to the enum and then to its integer; a null
            // cell value throws on ToString.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), ((GridStyleInfo)gridCell.StyleInfo).CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        private void SaveChanges()
        {
            // In edit mode the export checkbox of each row is copied into its record before the
            // table is saved. Outside edit mode the table is saved as it is.
            if (FieldMappingGridEditMode)
            {
                // Get the edited Field Map information from the grid.
                foreach (TableRow tableRow in this.FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tableRow is GridRow)
                    {
                        GridRow gridRow = tableRow as GridRow;
                        if (gridRow.Record != null)
                        {
                            Record record = gridRow.Record;
                            record.BeginEdit();
                            // The first cell of each row is never read; only later cells are
                            // checked against the export-field column.
                            bool skipFirst = false;
                            foreach (GridCell gridCell in gridRow.Cells)
                            {
                                if (!skipFirst)
                                {
                                    skipFirst = true;
                                }
                                else
                                {
                                    if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)
                                    {
                                        CheckBox cb = null;
                                        // The checkbox is looked for among the children of the
                                        // cell's first control. If none is found, cb stays null
                                        // and reading Checked throws.
                                        foreach (Control ctl in gridCell.Controls[0].Controls)
                                        {
                                            if (ctl is CheckBox)
                                            {
                                                cb = ctl as CheckBox;
                                                break;
                                            }
                                        }

                                        // SetValue between BeginEdit and EndEdit writes into the
                                        // record by the column's mapping name, not its display
                                        // name.
                                        record.SetValue((string)gridCell.ColumnDescriptor.MappingName, cb.Checked);
                                    }
                                }
                            }

                            record.EndEdit();
                        }
                    }
                }
            }

            // Save the GridChanges
            SaveGridToTransform();
        }

        private void SaveRecordAttributes()
        {
            // Uses the stored hash, so this writes to the record shown before any change of
            // selection.
            TransformRecordDefinition tranDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
            // Stores "True" only when the option is "at start of group" and the box is checked; in
            // every other case it stores "False". BindRecordToControls reads this back with
            // bool.TryParse. The record attribute uses the same name as the transform option,
            // which holds an enum number instead.
            tranDef.SetAttribute(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT,
                                    ((GetWriteHeaderType() == XLWriteHeadersType.eAtStartOfGroup) && WriteHeaderAtGroupStartChkBox.Checked).ToString());
            // The whitespace count is stored as decimal text; for example a value of 2 gives "2",
            // and BindRecordToControls parses it back.
            tranDef.SetAttribute(GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE,
                                    RowsWhitespaceNumTextBox.Value.ToString());
        }

        private void SaveOptions()
        {
            //source options
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_TEMPLATE_OPT,
                    TemplateWorkbookTextBox.Text, false);
            // The header mode and Excel version are stored as enum integers, not names;
            // BindSettingsToControls converts them back with Converter.ConvertTo.
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT,
                ((int)Enum.Parse(typeof(XLWriteHeadersType), WriteHeaderRowsDropDown.SelectedValue)).ToString(), false);

            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT,
                    StartWritingRowTextBox.Value.ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT,
                    ((int)Enum.Parse(typeof(ExcelVersionType), ExcelVersionDropDown.SelectedValue)).ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID,
                    WorksheetIdTextBox.Text, false);
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // SaveChanges runs last, after the options and the IO settings have been copied in.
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
            // Nothing loads on the first request, because the hash is empty until a record is
            // bound. On later requests the data source is set again here, before any postback
            // event handler uses it.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = this.TransformIdControl.TransformId;
        }

        private void SavePriority()
        {
            _transformDef.Priority = TransformPriorityControl.Priority;
        }

        private void SaveGridToTransform()
        {
            // A null data source means no record has been loaded, so there is nothing to save.
            DataTable dt = (DataTable)this.FieldMappingGrid.DataSource;
            if (dt != null)
            {
                ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter, dt, true);
            }
        }

        private void BindSettingsToControls()
        {
            try
            {
                // Format problems are collected here, so one bad option does not stop the rest of
                // the binding.
                ArrayList errs = new ArrayList();

                //source options
                TemplateWorkbookTextBox.Text = GetProperty(GlobalResources.XML_ATTR_XL_WRITE_TEMPLATE_OPT);

                string val = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT);
                decimal num;
                // If parsing fails, num is 0. For example "abc" shows 0 in the box and adds a
                // format error, and binding goes on.
                if (!decimal.TryParse(val, out num))
                {
                    errs.Add(new FormatException(string.Format(Resources.Exceptions.TRANSFORM_BIND_FORMAT_EXCEPTION, GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT, val, typeof(int).Name)));
                }

                StartWritingRowTextBox.Value = num;

                // The list items must exist before the stored value can be selected.
                WriteHeaderRowsDropDown.DataBind();
                ControlHelperFunctions.SetDropDownSelectedItem(WriteHeaderRowsDropDown, GetWriteHeaderType().ToString());

                ExcelVersionDropDown.DataBind();

                ControlHelperFunctions.SetDropDownSelectedItem(ExcelVersionDropDown,
                        Utils.Converter.ConvertTo<ExcelVersionType>(GetProperty(GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT)).ToString());

                WorksheetIdTextBox.Text = GetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID);

                // Make sure the following always happens after Definition is initialized.
                IOControllerCoordinator.TransformDefinition = this._transformDef;
                IOControllerCoordinator.DataBind();
                TransactionIdentifierDropDown.DataBind();
                CommitTransaction.DataBind();

                // Only the first record is bound and loaded into the grid; with no records, the
                // stored hash and the grid are left as they were.
                if (_transformDef.TransformRecordCount() > 0)
                {
                    TransformRecordDefinition recordDef = _transformDef.RecordDefByIndex(0);
                    BindRecordToControls(recordDef);
                    LoadMappingGrid(recordDef.HashCode);
                }

                if (errs.Count > 0)
                {
                    // A headline message is placed first, ahead of the collected format errors.
                    errs.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(errs);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is reported as an invalid definition, with the exception
                // message after a line break.
                HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION,
                    Environment.NewLine, ex.Message));
            }
        }

        private void BindRecordToControls(TransformRecordDefinition recordDef)
        {
            // The hash is stored first, even when the panel is hidden, so saving and reloading the
            // grid always use this record.
            HeirarchyFieldDropDownValue = recordDef.HashCode;

            // The group-start checkbox and the whitespace rows apply only when headers are written
            // at the start of each group; otherwise the panel is hidden and its values are left
            // alone.
            if (this.GetWriteHeaderType() == XLWriteHeadersType.eAtStartOfGroup)
            {
                WriteHeadersPanel.Visible = true;

                string strVal = string.Empty;
                if (recordDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT))
                {
                    strVal = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT);
                }

                bool boolVal = false;
                // A missing or unreadable attribute parses to false, so the box shows unchecked.
                bool.TryParse(strVal, out boolVal);
                WriteHeaderAtGroupStartChkBox.Checked = boolVal;

                strVal = string.Empty;
                if (recordDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE))
                {
                    strVal = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE);
                }

                decimal decVal = 0;
                // A missing or unreadable attribute leaves 0 whitespace rows.
                decimal.TryParse(strVal, out decVal);
                RowsWhitespaceNumTextBox.Value = decVal;
            }
            else
            {
                WriteHeadersPanel.Visible = false;
            }
        }

        private XLWriteHeadersType GetWriteHeaderType()
        {
            // An absent option reaches the converter as an empty string.
            return Utils.Converter.ConvertTo<XLWriteHeadersType>(GetProperty(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT));
        }

        protected bool GetBooleanProperty(string propertyName)
        {
            string val = GetProperty(propertyName);

            bool boolVal = false;
            // A missing or non-boolean value reads as false.
            bool.TryParse(val, out boolVal);

            return boolVal;
        }

        // Helper Methods
        protected string GetProperty(string propertyName)
        {
            // An absent option gives an empty string instead of whatever the options store
            // returns.
            if (_transformDef.Options.HasProperty(propertyName))
                return _transformDef.Options.GetProperty(propertyName);

            return string.Empty;
        }

        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                // The job's collected errors are copied into a new list before the source list is
                // cleared.
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }

            // The job's errors are cleared after each report, so the same errors are not reported
            // again by a later failure.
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

        #region ITransformUI Implementation

        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            // The host calls this before Page_Load; Page_Load reads the definition stored here.
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }

        /// <summary>
        /// The previous transform is accepted and ignored.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
        }

        #endregion
    }
}

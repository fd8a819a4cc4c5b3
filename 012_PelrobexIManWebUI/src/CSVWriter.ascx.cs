/*
 * Edits the settings of a CSV-writer transform and the field mapping of its records. The host
 * supplies the job and transform definitions through ITransformUISetup, and Page_Load then needs
 * them, because it hands the transform definition to every child control on each request. On the
 * first request, BindSettingsToControls copies the stored options into the form and loads the grid
 * for the top record. Every request reloads the grid for the record hash held in view state, if
 * there is one. Save and preview both first run CommitPendingChanges; save then commits the
 * definition, and preview validates the job and refreshes the preview grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Windows.Forms.Grid;
using System.Data;
using Pelrobex.Resources;
using System.Xml;
using Pelrobex.Utils;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Log;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class CSVWriter : System.Web.UI.UserControl, ITransformUISetup
    {
        #region Variables

        private const string SESSION_VAR_PREFIX = "CSVWriterTransform";
        /// <summary>
        /// View-state keys. The edit-mode flag is present only while it is true, so a missing key
        /// reads as false.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "CSVWriterTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "CSVWriterTransformHeirarchyFieldDropDownValue";
        private const string EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX = "ExportFldChkBox";
        private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
        private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

        private bool _isNewTransform = false;

        private readonly System.Collections.Generic.List<System.Web.UI.ITemplate>
            _templatesList = new System.Collections.Generic.List<System.Web.UI.ITemplate>();

        /// <summary>
        /// Supplied through ITransformUISetup.JobDefinition. Its Validator is used for the preview,
        /// and its Errors list is drained by HandleTransformError.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// The transform being edited. Every Save step writes into this object, and Page_Load
        /// dereferences it, so it must be set before the control loads.
        /// </summary>
        private JobDefinition.TransformDefinition _transformDef;
        #endregion

        #region Controls

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected TextBox FieldDelimiterTextBox;
        protected DropDownList LineDelimiterDropDown;
        protected DropDownList QuoteStringsDropDownList;
        protected CheckBox WriteHeadersChkBox;
        protected WriteCommitTransaction CommitTransaction;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button Button1;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        /// <summary>
        /// Its DataSource is the table built by LoadMappingGrid. SaveGridToTransform casts it back
        /// to a DataTable, so anything else assigned here would make saving throw.
        /// </summary>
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

        #endregion

        #region Field Mapping Code

        /// <summary>
        /// Changing the value also updates the page: the setter always calls SetControlStatus,
        /// which enables or disables client controls to match.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object editMode = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return editMode != null && (bool)editMode;
            }
            set
            {
                if (!value)
                {
                    // Removing the key has the same effect for the getter as storing false.
                    this.ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
                // edit mode has changed, we have to turn certain controls on/off
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Builds a TransformLayoutModel, serialises it to JSON and registers a startup script that
        /// passes it to the client object _tfmLayout.enableControls. For example, with gridEditMode
        /// true the tabs become {false, true, false} and the refresh, save and close buttons and
        /// the record drop-down are disabled.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            // set tab status
            TransformLayoutModel layout = new TransformLayoutModel();
            // The second tab stays enabled in both modes. Only the first and third tabs are locked
            // while the grid is being edited.
            layout.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            layout.Controls = new List<CtlEnable>
            {
                new CtlEnable  { Id= this.FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable  { Id= this.FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable  { Id= this.FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable  { Id= this.TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
            };
            string args = Pelrobex.Utils.Xml.JSONConverter.SerializeObject(layout);
            // The guard makes the script do nothing on pages where _tfmLayout is not defined.
            string jsRegFunc = "if (_tfmLayout) { _tfmLayout.enableControls(" + args + "); };";
            // ScriptManager emits only one script per type and key. A fresh GUID in the key lets
            // each call in a request register its own script.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + System.Guid.NewGuid().ToString(), jsRegFunc, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hash of the record whose mapping the grid shows, kept across postbacks in view state. It
        /// reads as an empty string when unset, which InitialiseFieldGrid treats as nothing to
        /// load.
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

        public JobDefinition.TableTransformAdapter TableTransformAdapter { get; set; }

        /// <summary>
        /// Must be set before the grid is loaded or saved. Get(_transformDef) supplies the adapter
        /// used both to generate the mapping table and to write it back.
        /// </summary>
        public JobDefinition.TableAdapterFactory TableAdapterFactory { get; set; }

        #endregion

        #region Page Methods

        /// <summary>
        /// Child controls are rebuilt on every request, so the transform definition is handed to
        /// each of them every time, before any DataBind below uses it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;

            AuditControl.AuditDefinition = _transformDef.AuditDefinition;

            DescriptionControl.TransformDefinition = _transformDef;

            IOControllerCoordinator.TransformDefinition = _transformDef;
            // Errors from the IO settings then appear in the same report as this screen's own
            // errors.
            IOControllerCoordinator.ErrorReport = this.ErrorReport;

            TransformPriorityControl.TransformDefinition = _transformDef;

            CommitTransaction.TransformDefinition = _transformDef;

            this.PreviewGridControl.TransformDefinition = this._transformDef;

            // Only the first request copies stored values into the form. On postbacks, the
            // controls keep the user's edits from view state, and rebinding would overwrite them.
            if (!IsPostBack)
            {
                BindSettingsToControls();
                AuditControl.DataBind();
                TransformPriorityControl.DataBind();
                DescriptionControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            // On a first request the grid can load twice: once for the top record inside
            // BindSettingsToControls, and again here if a record hash is in view state.
            InitialiseFieldGrid();
            ProcessPostBack();
        }
        /// <summary>
        /// A missing __EVENTTARGET becomes an empty string, which never equals the panel's
        /// UniqueID. __EVENTARGUMENT is read but not used.
        /// </summary>
        private void ProcessPostBack()
        {
            // need to know if the post back originated from the grid area, if it does then we need to 
            // rebind the controls because they are no longer present 
            string eventTarget = this.Request.Params.Get("__EVENTTARGET");
            string eventArg = this.Request.Params.Get("__EVENTARGUMENT");

            eventTarget = eventTarget == null ? string.Empty : eventTarget;

            if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
            {
                // Rebinding reloads every option control from the transform definition, which
                // replaces unsaved edits in those fields, and it resets the grid to the top
                // record.
                this.BindSettingsToControls();
                return;
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {

        }

        #endregion

        #region Save, Load & Button Methods

        /// <summary>
        /// Copies all pending edits into the definition, then commits. Failures go through
        /// HandleTransformError, so errors the job collected are preferred over the exception
        /// message.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Commit the PreviewDescription from the UI to TransformDef bof.
                DescriptionControl.Save();
                CommitPendingChanges();

                DescriptionControl.Save();

                // BeginTransaction is reached only if CommitChanges returns without throwing. On a
                // failure, the catch reports the errors and no new transaction is begun.
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();

            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        /// <summary>
        /// The preview reflects unsaved edits, because CommitPendingChanges copies them into the
        /// definition without committing. Unlike save, failures are reported by exception message
        /// only, and the job's error list is not consulted.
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
        /// Runs for each cell. Only data cells in normal and alternate rows of the column named
        /// "Type" become combo boxes, listing the field-type descriptions. All other cells keep
        /// their default style.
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
        /// The selected value is a record hash, as built by TransactionIdentifiers, so the grid is
        /// rebuilt for that record.
        /// </summary>
        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string hashId = this.TransactionIdentifierDropDown.SelectedValue;
                LoadMappingGrid(hashId);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }


        /// <summary>
        /// Cancelling and marking the event handled stops the grid from writing row edits through
        /// its data source. Edits reach the definition only through SaveChanges.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion

        #region Control Population

        /// <summary>
        /// The results of the two validator calls are not read here. Any exception they raise
        /// propagates to RefreshPreview_Click's catch, which also skips the preview refresh.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            this.PreviewGridControl.ErrorReport = this.ErrorReport;
            this.PreviewGridControl.Refresh(_transformDef.HashCode);
        }


        /// <summary>
        /// Builds the field-map table for the record with the given hash and makes it the grid's
        /// data source. The adapter comes from TableAdapterFactory, so that property must be set
        /// first.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = JobDefinition.TableTransformAdapter.GenerateTable(this._transformDef, this.TableAdapterFactory.Get(_transformDef), hashId);
        }

        /// <summary>
        /// Adds one item per record in the transform, with RecordId as the text and HashCode as the
        /// value. An empty transform gives an empty collection.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection collection = new ListItemCollection();
            foreach (JobDefinition.TransformRecordDefinition record in _transformDef)
            {
                collection.Add(new ListItem(record.RecordId, record.HashCode));
            }
            return collection;
        }
        protected JobDefinition.TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        protected string GetFieldText(GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }

        /// <summary>
        /// Convert.ToBoolean maps a null cell value to false and throws on text other than "True"
        /// or "False".
        /// </summary>
        protected bool GetBoolFieldValue(GridCell gridCell)
        {
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }
        /// <summary>
        /// Turns the displayed description back into the enum member, then into its integer.
        /// CellValue must be non-null, or ToString throws.
        /// </summary>
        protected int GetTypeDropDownValue(GridCell gridCell)
        {
            return Convert.ToInt32(Pelrobex.Resources.ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
        }

        /// <summary>
        /// Pairs each field-type enum value with its description. These are the same descriptions
        /// that GetTypeDropDownValue converts back.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        /// <summary>
        /// In edit mode, copies each row's templated check box and text box values into its grid
        /// record. In both modes, it then writes the grid table into the transform.
        /// </summary>
        private void SaveChanges()
        {
            if (FieldMappingGridEditMode)
            {
                // go through column headings checking every 
                // row for settings
                foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
                {
                    // Only GridRow instances with a Record carry mapped data, so header and
                    // caption rows are skipped.
                    if (row is GridRow)
                    {
                        GridRow gr = row as GridRow;

                        if (gr.Record != null)
                        {
                            Syncfusion.Grouping.Record rec = gr.Record;
                            // BeginEdit and EndEdit bracket all SetValue calls for this record, so
                            // its changed values are applied together.
                            rec.BeginEdit();
                            bool first = false;

                            // because this is inside a template, we have to code on the rows, getting the checkbox by the relative index
                            // that the columns were in at the time of the callback.

                            foreach (GridCell gridCell in gr.Cells)
                            {
                                if (!first)
                                {
                                    // the first one is hidden, it contains the XML use for mapping.
                                    first = true;
                                    continue;
                                }

                                // The first CheckBox found inside the cell's first child control
                                // supplies the export flag. Any further check boxes are ignored.
                                if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)
                                {
                                    foreach (System.Web.UI.Control cell in gridCell.Controls[0].Controls)
                                    {
                                        if (cell is CheckBox)
                                        {
                                            rec.SetValue(gridCell.ColumnDescriptor.MappingName, (cell as CheckBox).Checked);
                                            break;
                                        }
                                    }
                                }

                                // For the "mapto" column, the first TextBox in the template gives
                                // the new value for the column's mapping name.
                                if (gridCell.ColumnDescriptor.Name == "mapto")
                                {
                                    foreach (System.Web.UI.Control cell in gridCell.Controls[0].Controls)
                                    {
                                        if (cell is TextBox)
                                        {
                                            rec.SetValue(gridCell.ColumnDescriptor.MappingName, (cell as TextBox).Text);
                                            break;
                                        }
                                    }
                                }
                            }
                            rec.EndEdit();
                        }
                    }
                }
            }
            // Runs outside edit mode too, so save and preview always write the grid's current
            // table back.
            SaveGridToTransform();
        }

        /// <summary>
        /// Stores four options as strings. Enum choices are saved as their integer text, and a
        /// typed two-character \t is stored as a real tab character.
        /// </summary>
        private void SaveOptions()
        {
            // Save Options
            _transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_WRITE_DELIMITER, TranslateDelimiter(false, FieldDelimiterTextBox.Text), false);
            _transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS, ((int)Converter.ConvertTo<Pelrobex.Resources.WriterQuoteString>(this.QuoteStringsDropDownList.SelectedValue)).ToString(), false);
            _transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR, WriteHeadersChkBox.Checked.ToString(), false);
            _transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT, ((int)Converter.ConvertTo<Pelrobex.Resources.eCSVWriterLineDelimiterType>(this.LineDelimiterDropDown.SelectedValue)).ToString(), false);
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            SaveTransformId();
            SavePriority();
            AuditControl.Save();
            SaveOptions();
            IOControllerCoordinator.Save();
            // The grid is written last, after the option and IO settings have been copied into the
            // definition.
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

        private void SavePriority() {
            _transformDef.Priority = TransformPriorityControl.Priority;
        }

        /// <summary>
        /// If the grid was never loaded, its DataSource is null and nothing is written. Otherwise,
        /// the table is saved through the adapter for this transform.
        /// </summary>
        private void SaveGridToTransform()
        {
            DataTable fieldMapTable = (DataTable)FieldMappingGrid.DataSource;
            if (fieldMapTable != null)
            {
                JobDefinition.ITransformTableAdapter tfmAdapter = this.TableAdapterFactory.Get(_transformDef);
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tfmAdapter, fieldMapTable, true);
            }
        }


        /// <summary>
        /// Reverses SaveOptions: a stored tab is shown as \t, and enum options are read as typed
        /// values and selected by their ToString text. Any exception stops the remaining steps and
        /// is reported with the TFM_SETUP_INVALID_DEFINITION format, which receives a newline and
        /// the exception message.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                FieldDelimiterTextBox.Text = TranslateDelimiter(true, _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_WRITE_DELIMITER));
                WriteHeadersChkBox.Checked = _transformDef.Options.GetProperty<bool>(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR);

                this.QuoteStringsDropDownList.DataBind();
                ControlHelperFunctions.SetDropDownSelectedItem(QuoteStringsDropDownList, _transformDef.Options.GetProperty<WriterQuoteString>(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS).ToString() );

                this.LineDelimiterDropDown.DataBind();
                ControlHelperFunctions.SetDropDownSelectedItem(LineDelimiterDropDown, _transformDef.Options.GetProperty<eCSVWriterLineDelimiterType>(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT).ToString());

                IOControllerCoordinator.TransformDefinition = this._transformDef;
                IOControllerCoordinator.DataBind();


                TransactionIdentifierDropDown.DataBind();
                CommitTransaction.DataBind();
                // If the transform has no top record, reading HashCode throws. The catch below
                // then reports it as an invalid definition.
                JobDefinition.TransformRecordDefinition rd = _transformDef.TopRecordDefinition;
                LoadMappingGrid(rd.HashCode);
            }
            catch (Exception ex)
            {
                HandleSingleError(
                    String.Format(
                    Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION,
                    Environment.NewLine,
                    ex.Message
                ));
            }
        }

        /// <summary>
        /// Only the tab character is translated. With escape true, a tab becomes the two characters
        /// \t for display; with escape false, those two characters become a tab again. Any other
        /// value, such as "," or "|", is returned unchanged.
        /// </summary>
        private string TranslateDelimiter(bool escape, string delimiter)
        {
            if (!escape)
            {
                if (delimiter == "\\t")
                {
                    return "\t";
                }
            }
            else
            {
                if (delimiter == "\t")
                {
                    return "\\t";
                }
            }
            return delimiter;
        }

        /// <summary>
        /// Copies the job's errors into a new list before clearing, so the report keeps them.
        /// Clearing the job's list prevents the same errors from being reported on a later request.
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

        private void HandleErrorList(System.Collections.ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }
        #endregion

        #region ITransformUISetup Members

        /// <summary>
        /// Must be called before Page_Load, which dereferences the stored definition.
        /// </summary>
        void ITransformUISetup.Transform(JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        void ITransformUISetup.PreviousTransform(JobDefinition.TransformDefinition tranDef)
        {

        }

        #endregion
    }
}

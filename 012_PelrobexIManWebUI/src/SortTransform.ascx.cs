/*
 * Lets a user edit the sort settings of one transform: a grid lists the fields of a chosen record
 * definition, and each row holds a sort key number and a sort direction. The host hands in the
 * transform and job definitions through the ITransformUISetup methods before Page_Load. Page_Load
 * passes the transform to the child controls, fills the record drop-down on the first request, and
 * reloads the grid on every request from the record hash kept in ViewState. Saving copies the
 * transform id, audit, priority and grid values into the definition and then commits it. Failures
 * go to the ErrorReport control, either as the job definition's collected errors or as one
 * message.
 */
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Provides the UI setup and storage of sort transform details.
    /// </summary>
    public partial class SortTransform : UserControl, ITransformUISetup
    {
        #region Class Data
        private const string SESSION_VAR_PREFIX = "SortTransform";

        private const string FIELD_SORT_DIRECTION_NAME = "sortdirectionname";

        /// <summary>
        /// Set by ITransformUISetup.Transform. On the first request Page_Load reads it to choose
        /// between loading the stored settings and starting a new grid.
        /// </summary>
        private bool _isNewTransform;
        /// <summary>
        /// Set through ITransformUISetup.JobDefinition. It runs the checks before a preview and
        /// holds the errors collected when a save fails.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Must be set through ITransformUISetup.Transform before Page_Load, which hands it
        /// straight to the child controls.
        /// </summary>
        private JobDefinition.TransformDefinition _transformDef;

        // HtmlControl references
        protected DescriptionControl DescriptionControl;

        /// <summary>
        /// ViewState key for the grid edit flag. The flag is stored only while it is true.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "SortTransformFieldMappingGridEditMode";

        /// <summary>
        /// ViewState key for the hash of the record definition shown in the grid, so the same
        /// record can be reloaded on each postback.
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "SortTransformHeirarchyFieldDropDownValue";

        protected TranformModelSignalerCtl TranformModelSignaler;

        protected TransformIdControl TransformIdControl;

        #endregion Class Data

        #region Private Properties

        /// <summary>
        /// True while the mapping grid is being edited. A missing entry reads as false, so clearing
        /// the flag removes the entry instead of storing false.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                var val = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];

                return (val != null) && (bool)val;
            }
            set
            {
                if (value == false)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }

                // disable/enable ALL other controls (to prevent other operations, whilst editing the grid)
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// Hash code of the record definition whose fields the grid shows. An empty string means
        /// none has been stored yet, and InitialiseFieldGrid then loads nothing.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                var val = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return (val == null) ? string.Empty : (string)val;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        protected TransformPriority TransformPriorityControl;
        protected UpdatePanel ButtonUpdatePanel;
        protected Button Button1;
        protected Button SaveChangesButton;
        protected Button CloseButton;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel HeirarchicalSelectionPanel;
        protected DropDownList TransactionIdentifierDropDown;
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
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
        /// Builds a layout model and emits it as startup script for the client-side _tfmLayout
        /// object. While editing, the raw data and preview tabs, the field-mapping buttons and the
        /// record drop-down are disabled. The mapping tab stays enabled in both states. The model
        /// is serialised to JSON and passed to enableControls only if _tfmLayout exists on the
        /// page.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            var tfmLayout = new TransformLayoutModel()
            {
                TabsEnabled = new bool[]
                {
                        !gridEditMode,  // RawDataTab
                        true,           // MappingTab
                        !gridEditMode   // PreviewTab
                },

                Controls = new List<CtlEnable>
                    {
                        {
                            new CtlEnable { Id=FldMapRefreshBtn.ClientID, Enabled=!gridEditMode }
                        },
                        {
                            new CtlEnable { Id=FldMapSaveBtn.ClientID, Enabled=!gridEditMode }
                        },
                        {
                            new CtlEnable { Id=FldMapCloseBtn.ClientID, Enabled=!gridEditMode }
                        },
                        {
                            new CtlEnable { Id=TransactionIdentifierDropDown.ClientID, Enabled=!gridEditMode }
                        }
                    }
            };

            var json = JSONConverter.SerializeObject(tfmLayout);
            var script = "if (_tfmLayout) { _tfmLayout.enableControls(" + json + "); };";

            // The key gets a new GUID on each call because ScriptManager ignores a second startup
            // script registered with the same type and key. This way every state change emits its
            // own script.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
        }

        #endregion Private Properties

        #region Public Properties

        public JobDefinition.TableTransformAdapter TableTransformAdapter { get; set; }

        /// <summary>
        /// LoadMappingGrid and SaveGridToTransform both ask this factory for the transform's
        /// adapter, so it must be set before either one runs.
        /// </summary>
        public JobDefinition.TableAdapterFactory TableAdapterFactory { get; set; }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// Event handler for the Page_Init event.
        /// </summary>
        /// <remarks>
        /// Event handler for the Page_Init event.
        /// 
        /// The following controls have their data sources generated here.
        /// </remarks>
        protected void Page_Init(object sender, EventArgs e)
        {
            // Initialise the field mapping grid
            FieldMappingGrid.TableDescriptor.UnboundFields.Add(FIELD_SORT_DIRECTION_NAME);

            // The sort direction column is unbound, so the grid asks QueryValue for its text on
            // each record. Both are set up during Init so they exist before the grid binds.
            FieldMappingGrid.QueryValue += new Syncfusion.Grouping.FieldValueEventHandler(FieldMappingGrid_QueryValue);
        }

        /// <summary>
        /// Event handler for the Page_Load event.
        /// </summary>
        /// <remarks>
        /// Event handler for the Page_Load event.
        /// </remarks>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The transform definition is handed to the child controls on every request, before
            // any postback event handler runs.
            TransformIdControl.TransformDefinition = _transformDef;

            AuditControl.AuditDefinition = _transformDef.AuditDefinition;

            DescriptionControl.TransformDefinition = _transformDef;

            TransformPriorityControl.TransformDefinition = _transformDef;

            PreviewGridControl.TransformDefinition = _transformDef;

            // First request only: fill the record drop-down, load the grid for either the stored
            // settings or a new transform, and bind the whole control.
            if (IsPostBack == false)
            {
                SetTransactionIdentifiers();

                if (!_isNewTransform)
                {
                    // Load the control settings
                    BindSettingsToControl();
                }
                else
                {
                    // A new transform has no stored settings, so the grid starts on the first
                    // record in the drop-down.
                    UpdateMappingGrid();
                }
                DataBind();

                TranformModelSignaler.DataBind();
            }

            // Runs on every request so the grid has its table again before postback handlers such
            // as the save button read it. On the first request this repeats the load just done.
            InitialiseFieldGrid();

            ProcessPostBack();
        }


        private void ProcessPostBack()
        {
            // __EVENTTARGET holds the UniqueID of the control that raised the postback. It can be
            // absent, so null is turned into an empty string before the comparison.
            string eventTarget = Request.Params.Get("__EVENTTARGET");

            eventTarget = (eventTarget == null) ? string.Empty : eventTarget;

            // A postback raised on the grid's update panel resets the grid to the top record. It
            // also resets the stored hash to the drop-down's current selection.
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                BindSettingsToControl();
            }
        }

        /// <summary>
        /// Event handler for the Page_Unload event.
        /// </summary>
        /// <remarks>
        /// Event handler for the Page_Unload event.
        /// </remarks>
        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        #region Control Events

        /// <summary>
        /// Event handler for the SaveChangesButton::Click event.
        /// </summary>
        /// <remarks>
        /// Event handler for the SaveChanges::Click event.
        /// </remarks>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            // Pending edits are copied into the definition before the description is saved and the
            // definition is committed. If any step throws, the later steps, BeginTransaction
            // included, are skipped and the error is reported.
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
        /// Event handler for the RefreshPreviewButton::Click event.
        /// </summary>
        /// <remarks>
        /// Event handler for the RefreshPreview::Click event.
        /// </remarks>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            // Any exception from the validation checks or the preview refresh is reported as one
            // message.
            try
            {
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Event handler for the FieldMappingGrid::QueryValue event.
        /// </summary>
        /// <remarks>
        /// Event handler for the FieldMappingGrid::QueryValue event.
        /// </remarks>
        protected void FieldMappingGrid_QueryValue(object sender, Syncfusion.Grouping.FieldValueEventArgs e)
        {
            try
            {
                // Only the unbound direction column is computed here. Other columns take their
                // values from the record itself.
                if (e.Field.MappingName == FIELD_SORT_DIRECTION_NAME)
                {
                    string direction = string.Empty;

                    var key = e.Record.GetValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY).ToString();
                    int val = 0;

                    // A direction is shown only for rows whose sort key parses as a number above
                    // zero. For example, a key of 2 shows the stored direction's display text. A
                    // key of 0, a negative key or non-numeric text leaves the cell empty.
                    if (int.TryParse(key, out val))
                    {
                        if (val > 0)
                        {
                            // The stored direction is read as text and converted to SortType
                            // before it is turned into display text.
                            var dir = Converter.ConvertTo<SortType>(e.Record.GetValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR).ToString());

                            direction = ResourceEnumConverter.ConvertToString(dir);
                        }
                    }

                    e.Value = direction;
                }
            }
            catch (Exception)
            {
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the grid for the chosen record definition and stores its hash, so
            // InitialiseFieldGrid reloads the same record on later postbacks.
            var hashId = TransactionIdentifierDropDown.SelectedItem.Value;

            // ensure the field mapping screen reflects the newly selected hierarchy settings
            LoadMappingGrid(hashId);

            HeirarchyFieldDropDownValue = hashId;
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid's own update of the data source is cancelled and marked handled. Edited
            // values reach the record only through SaveChanges, which reads the edit controls
            // directly.
            e.Cancel = true;
            e.Handled = true;
        }
        #endregion Control Events

        #endregion Event Handlers

        #region Implementation

        private void DisplayResults()
        {
            // These job-wide checks run before the preview. If either one throws, the preview is
            // not refreshed and RefreshPreview_Click reports the message.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            // The preview is refreshed for this transform, named by its hash code, and its errors
            // go to the shared ErrorReport.
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void UpdateMappingGrid()
        {
            // Needs at least one item in the drop-down, so SetTransactionIdentifiers must run
            // first. The stored hash is the first item's value, while the grid loads the top
            // record definition.
            HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.Items[0].Value;
            LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
        }

        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();
            // One item per record definition in the transform. RecordId is the text shown, and the
            // hash code is the value later used to load the grid.
            foreach (JobDefinition.TransformRecordDefinition transform in _transformDef)
            {
                TransactionIdentifierDropDown.Items.Add(new ListItem(transform.RecordId, transform.HashCode));
            }
        }

        private void LoadMappingGrid(string hashId)
        {
            // Builds a fresh table from the transform, its adapter and the record hash, and sets
            // it as the grid's data source. SaveGridToTransform later casts this same data source
            // back to a DataTable.
            FieldMappingGrid.DataSource = Pelrobex.JobDefinition.TableTransformAdapter.GenerateTable(this._transformDef, this.TableAdapterFactory.Get(_transformDef), hashId);
        }

        /// <summary>
        /// Pairs each possible direction with its display text, in the order of
        /// PossibleSortDirections, so the positions from GetSortDirectionDropDownIndex match this
        /// list.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> SortDirections()
        {
            var list = new List<KeyValuePair<Enum, string>>();

            foreach (var type in PossibleSortDirections())
            {
                list.Add(new KeyValuePair<Enum, string>(type, ResourceEnumConverter.ConvertToString(type)));
            }

            return list;
        }

        protected int GetSortDirectionDropDownIndex(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // Returns the position of the row's stored direction within PossibleSortDirections,
            // for example 1 for Descending. A row whose sort key is not a number above zero, or
            // whose direction is not in the list, gets 0. Any exception is reported and also
            // yields 0.
            try
            {
                // find the index in the sort enum matching the type in this cell...
                var key = gridCell.Row.Record.GetValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY).ToString();
                int val = 0;

                if (int.TryParse(key, out val))
                {
                    if (val > 0)
                    {
                        var dir = Converter.ConvertTo<SortType>(gridCell.Row.Record.GetValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR).ToString());

                        int index = 0;

                        foreach (SortType type in PossibleSortDirections())
                        {
                            if (type == dir)
                            {
                                return index;
                            }

                            index += 1;
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// This order fixes the drop-down positions: Ascending is 0 and Descending is 1.
        /// </summary>
        private static SortType[] PossibleSortDirections()
        {
            return new SortType[]
                    {
                            SortType.Ascending,
                             SortType.Descending
                    };
        }

        protected string GetFieldText(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }

        protected bool GetBoolFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }

        protected int GetTypeDropDownValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // The cell holds the field type's resource description. It is mapped back to
            // IntManFieldTypeEnum and returned as its integer value.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        protected JobDefinition.TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        private void CancelChanges()
        {
            // Leaving edit mode also re-enables the other controls through SetControlStatus.
            FieldMappingGridEditMode = false;
        }

        private void SaveChanges()
        {
            // In edit mode, the values in each data row's edit controls are written back into the
            // row's record. In every case the grid's table is then saved into the transform
            // definition.
            if (FieldMappingGridEditMode)
            {
                // Update record with edited values
                foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
                {
                    // we only process real data rows ...
                    if (row is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow)
                    {
                        var gridRow = (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow)row;

                        // Rows without a record carry no field data and are skipped.
                        if (gridRow.Record != null)
                        {
                            var rec = gridRow.Record;

                            rec.BeginEdit();

                            // The first cell of each row is skipped. The flag turns true on that
                            // cell, so every later cell is examined.
                            bool first = false;
                            foreach (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell cell in gridRow.Cells)
                            {
                                if (!first)
                                {
                                    first = true;
                                    continue;
                                }

                                if (cell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY)
                                {
                                    NumericTextbox num = null;

                                    // The sort key is read from the first NumericTextbox inside
                                    // the cell's first child control.
                                    foreach (Control ctl in cell.Controls[0].Controls)
                                    {
                                        if (ctl is NumericTextbox)
                                        {
                                            num = (NumericTextbox)ctl;
                                            break;
                                        }
                                    }

                                    rec.SetValue(cell.ColumnDescriptor.MappingName, num.Value);
                                }

                                if (cell.ColumnDescriptor.Name == FIELD_SORT_DIRECTION_NAME)
                                {
                                    DropDownList dd = null;

                                    foreach (Control ctl in cell.Controls[0].Controls)
                                    {
                                        if (ctl is DropDownList)
                                        {
                                            dd = (DropDownList)ctl;
                                            break;
                                        }
                                    }

                                    // The selected value is parsed as a SortType name or number.
                                    // It is stored as its integer under the sort direction
                                    // attribute, not under the unbound column's name.
                                    var dir = (SortType)Enum.Parse(typeof(SortType), dd.SelectedValue);
                                    rec.SetValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR, (int)dir);
                                }
                            }

                            // Ends the edit begun above, after all cells of the row have been
                            // written.
                            rec.EndEdit();
                        }
                    }
                }
            }

            // Runs even outside edit mode, so the grid's current table is always written to the
            // transform.
            SaveGridToTransform();
        }

        private void StartEditing()
        {
            FieldMappingGridEditMode = true;
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // Each part copies its own screen values into the shared definition. The grid's values
            // are copied last.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveChanges();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // Nothing is loaded until a record hash is stored, so before any selection the grid's
            // data source is left as it is.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveGridToTransform()
        {            
            // Assumes the grid was loaded on this request, which Page_Load does through
            // InitialiseFieldGrid once a record hash is stored.
            var gridTbl = (DataTable)FieldMappingGrid.DataSource;

            var adapter = TableAdapterFactory.Get(_transformDef);

            TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, gridTbl, true);
        }

        private void BindSettingsToControl()
        {
            try
            {
                // Load
                var rootRec = _transformDef.TopRecordDefinition;

                // The grid always goes back to the top record definition, whatever record was
                // shown before.
                LoadMappingGrid(rootRec.HashCode);

                // The stored hash is taken from the drop-down's selected item, so later reloads
                // follow the drop-down rather than the record just loaded.
                HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
            }
            catch (Exception ex)
            {
                // Any failure is reported as an invalid-definition message, built from a resource
                // format string with a line break and the exception text.
                HandleSingleError(string.Format(IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Handles any errors.
        /// </summary>
        /// <remarks>
        /// Handles any errors.
        /// </remarks>
        /// <param name="ex">Description of parameter.</param>
        private void HandleTransformError(Exception ex)
        {
            // Errors collected on the job definition take priority over the exception's own
            // message.
            if (_jobDef.Errors.Count > 0)
            {
                // The errors are copied into a new list before the collection is cleared below, so
                // the report passed on still holds them.
                HandleErrorList(new System.Collections.ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }

            // Cleared in both branches, so errors from this failure are not reported again with
            // the next one.
            _jobDef.Errors.Clear();
        }

        /// <summary>
        /// Handles multiple errors.
        /// </summary>
        /// <remarks>
        /// Handles multiple errors.
        /// </remarks>
        /// <param name="errs">Description of parameter.</param>
        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        /// <summary>
        /// Handles single errors.
        /// </summary>
        /// <remarks>
        /// Handles single errors.
        /// </remarks>
        /// <param name="message">Error Message.</param>
        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion Implementation

        #region ITransformUISetup member functions

        void ITransformUISetup.Transform(JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            // Must be called before Page_Load, which reads both values.
            _transformDef = tranDef;
            // Are we creating or editing a transform?
            _isNewTransform = isNew;
        }

        JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }
        void ITransformUISetup.PreviousTransform(JobDefinition.TransformDefinition parentTranDef)
        {
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            // Must be set before a preview is requested or a save fails, because both of those
            // read the job definition.
            _jobDef = jobDefinition;
        }

        private readonly ArrayList templatesList = new ArrayList();
        #endregion
    }
}

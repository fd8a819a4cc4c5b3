/*
 * Editor for a translate transform: the record (transaction) identifiers, the field mapping grid,
 * audit, priority, description and preview. The host first passes the transform and job
 * definitions through ITransformUISetup; Page_Load then hands the transform to the child controls,
 * binds on the first request, reloads the grid for the record being shown and handles transaction
 * panel postbacks. Edits are copied into the definition by CommitPendingChanges and made permanent
 * by the save button. When record ids or field mappings change, descendant transforms are
 * signalled to refresh, and errors are sent to the ErrorReport dialog.
 */
using Pelrobex.Data.Definition;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using GridStyleInfo = Syncfusion.Windows.Forms.Grid.GridStyleInfo;
using Record = Syncfusion.Grouping.Record;

namespace Pelrobex.IManWebUI
{
    public partial class TranslateTransform : UserControl, ITransformUISetup
    {
        #region Variables

        private const string SESSION_VAR_PREFIX = "TransformHeirarchy";

        /// <summary>
        /// View state keys for the grid edit flag and for the hash of the record definition shown
        /// in the grid.
        /// </summary>
        private const string VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE = "TransformHeirarchyFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_FIELD_HEIR_DDVAL = "TransformHeirarchyHeirarchyFieldDropDownValue";
        private readonly ArrayList templatesList = new ArrayList();

        private bool _isNewTransform;
        /// <summary>
        /// Both definitions arrive through ITransformUISetup and must be set before Page_Load,
        /// which uses them at once.
        /// </summary>
        private JobDefinition.JobDefinition _jobDef;
        private TransformDefinition _transformDef;

        #endregion

        #region Properties

        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        private bool FieldMappingGridEditMode
        {
            get
            {
                var val = ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE];
                return val != null && (bool)val;
            }
            set
            {
                // False is stored as an absent key, so a missing entry reads as false.
                if (!value)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE] = true;
                }

                // Every set, even to the current value, sends the enabled state to the browser.
                SetControlStatus(value);
            }
        }

        private void SetControlStatus(bool gridEditMode)
        {
            // While editing, the first and third tabs and the listed buttons and transaction
            // controls are disabled; the second tab stays enabled.
            var tfLayoutModel = new TransformLayoutModel
            {
                TabsEnabled = new[] { !gridEditMode, true, !gridEditMode },
                Controls = new List<CtlEnable>
                {
                    new CtlEnable {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                    new CtlEnable {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                    new CtlEnable {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode},
                    new CtlEnable {Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode},
                    new CtlEnable {Id = TransactionIdTextBox.ClientID, Enabled = !gridEditMode}
                }
            };

            string controlEnableStr = JSONConverter.SerializeObject(tfLayoutModel);

            // The call runs only if the client layout object _tfmLayout is set.
            string jsCode = @"if (_tfmLayout) { _tfmLayout.enableControls(" + controlEnableStr + @"); };";

            // The new Guid in the key makes each call its own script, so setting the mode twice in
            // one request emits both scripts.
            ScriptManager.RegisterStartupScript(
                Page,
                typeof(Page),
                ClientID + Guid.NewGuid(),
                jsCode,
                true);
        }

        private string HeirarchyFieldDropDownValue
        {
            get
            {
                var val = ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL];
                // Empty means no record has been chosen yet.
                return val != null ? (string)val : string.Empty;
            }
            set => ViewState[VIEWSTATE_VAR_FIELD_HEIR_DDVAL] = value;
        }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            RetrieveSessionVars();

            // Assigned on every request, because child controls keep no object references between
            // postbacks.
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                // Only the first request fills the controls from the definition; postbacks keep
                // their posted values.
                BindSettingsToControls();

                DataBind();

                DescriptionControl.DataBind();

                TranformModelSignaler.DataBind();
            }

            // Runs after the first-request binding and before ProcessPostBack and control events,
            // so those see a grid that holds rows.
            InitialiseFieldGrid();

            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            var postBackTarget = Request.Params.Get("__EVENTTARGET");
            postBackTarget = postBackTarget == null ? string.Empty : postBackTarget;

            // A postback aimed at the transaction panel rebinds everything to the top record.
            if (postBackTarget == TransactionUpdatePanel.UniqueID)
            {
                BindSettingsToControls();
            }
        }

        #region SubmitButton clicks...

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Pending edits and the description are copied first; CommitChanges then makes
                // them permanent and BeginTransaction starts tracking the next set.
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

        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes a changed transaction id into the definition so the preview uses it.
                SaveTransactionId();
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        #endregion

        protected void FieldMappingGrid_QueryCellStyleInfo(
            object sender,
            GridTableCellStyleInfoEventArgs e)
        {
            // Only data cells of the "Type" column are changed; header and other cells keep their
            // style.
            if (e.TableCellIdentity.TableCellType != GridTableCellType.RecordFieldCell &&
                e.TableCellIdentity.TableCellType != GridTableCellType.AlternateRecordFieldCell)
            {
                return;
            }

            if (e.TableCellIdentity.Column.Name != "Type")
            {
                return;
            }

            // The combo lists the enum's member names.
            var items = Enum.GetNames(typeof(IntManFieldTypeEnum));

            ((GridStyleInfo)e.Style).DataSource = items;
            e.Style.CellType = "ComboBox";
        }


        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            var hashCode = TransactionIdentifierDropDown.SelectedItem.Value;

            // Runs before the stored hash changes, so text typed for the previous record goes to
            // that record.
            SaveTransactionId();

            LoadMappingGrid(hashCode);

            TransactionIdTextBox.Text = _transformDef.RecordDefByHash(hashCode).RecordId;

            HeirarchyFieldDropDownValue = hashCode;
            var parentRecordId = _transformDef.RecordDefByHash(hashCode).ParentRecordId;
        }


        protected void TransformSetupTabStrip_OnClick(object sender, EventArgs e)
        {
            CommitPendingChanges();
        }


        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // The grid's own row updates are suppressed; SaveChanges copies the edits into the
            // records instead.
            e.Cancel = true;
            e.Handled = true;
        }

        #region GridSaveCancel...

        /// <summary>
        /// The grid's bar buttons are told apart by their tooltips (Start Edit, Save Changes, Cancel Changes).
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The three edit buttons are this control's own: the grid takes no default action for them.
                e.Handled = e.ButtonBarItem.Tooltip == "Start Edit" || e.ButtonBarItem.Tooltip == "Save Changes" || e.ButtonBarItem.Tooltip == "Cancel Changes";
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    StartEditing();
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    SaveChanges();
                    // Edit mode ends only after SaveChanges returns; an exception leaves the grid
                    // in edit mode and reports the message.
                    FieldMappingGridEditMode = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Only leaves edit mode; the grid is rebuilt from the definition on the next
                    // request, so unsaved edits are lost.
                    CancelChanges();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        private void DisplayResults()
        {
            // Checks run before the preview; an exception from them is reported by
            // RefreshPreview_Click.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            // Set before Refresh so the preview can report its own errors.
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();

            foreach (TransformRecordDefinition recordDef in _transformDef)
            {
                // Each item shows the record id and carries the record's hash as its value.
                TransactionIdentifierDropDown.Items.Add(
                    new ListItem(recordDef.RecordId, recordDef.HashCode));
            }
        }

        private void LoadMappingGrid(string hashId)
        {
            // The grid's data is always regenerated from the definition for one record, chosen by
            // hash.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(
                _transformDef,
                TableAdapterFactory.Get(_transformDef),
                hashId);
        }

        #endregion GridSaveCancel...

        #endregion

        #region Methods

        private void RetrieveSessionVars()
        {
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
            // Turns the cell's displayed description back into the enum, then into its integer
            // value.
            return Convert.ToInt32(
                ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),
                    ((GridStyleInfo)gridCell.StyleInfo).CellValue.ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        private void CancelChanges()
        {
            FieldMappingGridEditMode = false;
        }

        private void SaveChanges()
        {
            if (FieldMappingGridEditMode)
            {
                // In edit mode the typed values are copied from each data row's editors into its
                // record.
                foreach (TableRow row in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (!(row is GridRow gridRow) || gridRow.Record == null)
                    {
                        continue;
                    }

                    Record dataRecord = gridRow.Record;
                    dataRecord.BeginEdit();
                    var firstCell = false;

                    foreach (GridCell gridCell in ((TableRow)gridRow).Cells)
                    {
                        // The first cell of each row is skipped.
                        if (firstCell == false)
                        {
                            firstCell = true;
                            continue;
                        }

                        if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_TYPE)
                        {
                            // get dropdown list...
                            DropDownList dropDownList = null;
                            // The Type column's value is read from the first DropDownList inside
                            // the cell's first child control.
                            foreach (Control cont in gridCell.Controls[0].Controls)
                            {
                                if (!(cont is DropDownList))
                                {
                                    continue;
                                }

                                dropDownList = cont as DropDownList;
                                break;
                            }

                            dataRecord.SetValue(gridCell.ColumnDescriptor.MappingName, dropDownList.SelectedItem.Value);
                        }
                        else if (gridCell.ColumnDescriptor.Name == GlobalResources.XML_ATTR_FLD_NAME)
                        {
                            // get the textbox...
                            TextBox textbox = null;
                            // The Name column's value is read from the first TextBox inside the
                            // cell's first child control.
                            foreach (Control cont in gridCell.Controls[0].Controls)
                            {
                                if (!(cont is TextBox))
                                {
                                    continue;
                                }

                                textbox = cont as TextBox;
                                break;
                            }

                            dataRecord.SetValue(gridCell.ColumnDescriptor.MappingName, textbox.Text);
                        }
                    }

                    dataRecord.EndEdit();
                }
            }

            // Runs in both modes, so the grid table is always written back to the transform.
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
            // Order: transform id, audit, priority, then grid. Nothing is committed here;
            // SaveChangesButton_Click commits.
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
            // Skipped until a record has been chosen, so the first request loads the grid in
            // BindSettingsToControls instead.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveGridToTransform()
        {
            // Reads back the table that LoadMappingGrid set as the data source.
            var newTable = (DataTable)FieldMappingGrid.DataSource;
            var modelAdp = TableAdapterFactory.Get(_transformDef);

            // The returned revision list decides whether descendant transforms need a refresh.
            var revisionList = TableTransformAdapter.SaveFieldMapTableToTransform(
                _transformDef,
                modelAdp,
                newTable,
                true);

            TriggerChildTransformUIRefresh(revisionList);
        }

        private void SaveTransactionId()
        {
            // An unchanged id does nothing and sends no signal.
            if (_transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId == TransactionIdTextBox.Text)
            {
                return;
            }

            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdTextBox.Text;
            TriggerChildTransformUIRefresh();
        }

        private void BindSettingsToControls()
        {
            try
            {
                var recordDef = _transformDef.TopRecordDefinition;

                TransactionIdTextBox.Text = recordDef.RecordId;

                LoadMappingGrid(recordDef.HashCode);

                SetTransactionIdentifiers();

                // The drop-down was just refilled, so this takes the first item's hash; a
                // definition with no records throws here and is reported as a loading error.
                HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
            }
            catch (Exception ex)
            {
                HandleSingleError("Error whilst loading transform definition." + Environment.NewLine + ex.Message);
            }
        }

        private void TriggerChildTransformUIRefresh(RevisionList revisionList = null)
        {
            // A null list always signals; a list signals only when it holds revisions, so an empty
            // list sends nothing.
            if (revisionList == null || revisionList.Count != 0)
            {
                TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }

        private void HandleTransformError(Exception ex)
        {
            // The job's collected errors are preferred over the exception's own message, and are
            // cleared afterwards so they are not shown again.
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

        #region ITransform Members

        /// <summary>
        /// Called by the host before Page_Load to supply the transform and whether it is new.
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
        {
        }

        /// <summary>
        /// Called by the host before Page_Load; the job definition supplies validation and the
        /// error list.
        /// </summary>
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        #endregion
    }
}

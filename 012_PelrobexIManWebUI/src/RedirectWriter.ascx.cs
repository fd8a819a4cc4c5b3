/*
 * Edits a redirect-writer transform. On every request it hands the transform definition to the
 * child editor controls, and on the first request it binds the settings, the record selector and
 * the field-mapping grid. Save and Refresh first push each pending UI value into the definition:
 * transform id, audit, priority, IO controller, the redirect URL and status code field options,
 * and the grid's logkey values. Save then commits the definition, while Refresh rebuilds the
 * preview. The grid's edit mode lives in view state and drives a client script that disables tabs
 * and buttons while editing. ITransformUISetup.Transform, JobDefinition and both adapter
 * properties must be set before Page_Load.
 */
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Syncfusion.Grid.Helpers;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class RedirectWriter : UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "RedirectWriterTransform";
        /// <summary>
        /// View-state key for the grid edit flag. It has to survive postbacks because Start Edit
        /// and Save or Cancel arrive on separate requests.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "RedirectWriterTransformFieldMappingGridEditMode";
        /// <summary>
        /// Option keys under which SaveOptions stores the chosen field names and from which
        /// GetFieldIndex reads them back.
        /// </summary>
        protected const string REDIRECT_URL_FIELD_OPT = "redirecturlfield";
        protected const string STATUS_CODE_FIELD_OPT = "redirectstatuscodefield";

        private bool _isNewTransform;
        private JobDefinition.JobDefinition _jobDef;
        private JobDefinition.TransformDefinition _transformDef;

        /// <summary>
        /// A missing view-state entry reads as false, so clearing the flag just removes the key.
        /// Every set, true or false, also queues the client enable script through SetControlStatus.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object fldObj = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return fldObj != null && (bool)fldObj;
            }
            set
            {
                if (!value)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// In edit mode the first and third tabs and the four field-mapping controls are disabled,
        /// while the second tab stays enabled. Leaving edit mode enables all of them.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            TransformLayoutModel model = new TransformLayoutModel();
            model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };

            model.Controls = new List<CtlEnable>()
            {
                {new CtlEnable {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode} },
                {new CtlEnable {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode} },
                {new CtlEnable {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode} },
                {new CtlEnable {Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode} }
            };

            // The model goes to the browser as JSON. The script calls _tfmLayout.enableControls
            // only if that object exists on the page.
            string jObject = Utils.Xml.JSONConverter.SerializeObject(model);
            string scriptString = "if (_tfmLayout) { _tfmLayout.enableControls(" + jObject + "); };";
            // A fresh GUID in the key stops ScriptManager from dropping a second registration that
            // has the same key, so several toggles in one request each queue their own script.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + System.Guid.NewGuid().ToString(), scriptString, true);
        }

        /// <summary>
        /// Child controls get the definition on every request because they keep no reference
        /// between requests. _transformDef must already be set, or reading AuditDefinition throws.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            // Binding only on the first request keeps the values the user entered on postbacks
            // from being overwritten.
            if (!IsPostBack)
            {
                BindSettingsToControls();
                AuditControl.DataBind();
                TransformPriorityControl.DataBind();
                DescriptionControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            // The grid is loaded before ProcessPostBack and the click handlers run, so they work
            // against the rows of the selected record.
            InitialiseFieldGrid();
            ProcessPostBack();
        }

        /// <summary>
        /// A postback whose __EVENTTARGET is the field-mapping update panel's UniqueID, such as a
        /// client-side __doPostBack on that panel, rebinds all settings and reloads the grid for
        /// the top record.
        /// </summary>
        private void ProcessPostBack()
        {
            string eventTarget = (Request.Params.Get("__EVENTTARGET") == null) ? string.Empty : Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");
            eventTarget = eventTarget == null ? string.Empty : eventTarget;

            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                BindSettingsToControls();
            }
        }

        /// <summary>
        /// Pending UI values are written into the definition before the description is saved and
        /// the definition committed. A new transaction is opened right after the commit, so the
        /// definition is inside one again for later edits. Any exception is shown in ErrorReport
        /// rather than thrown.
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
            catch (Exception exc)
            {
                HandleSingleError(exc.Message);
            }
        }

        /// <summary>
        /// The preview runs against the definition with the pending edits applied but not
        /// committed.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                DisplayResults();
            }
            catch (Exception exc)
            {
                HandleSingleError(exc.Message);
            }
        }

        /// <summary>
        /// Switching the record reloads the field-mapping grid for the chosen record's hash code.
        /// </summary>
        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string currHashTag = TransactionIdentifierDropDown.SelectedValue;
                LoadMappingGrid(currHashTag);
            }
            catch (Exception exc)
            {
                HandleSingleError(exc.Message);
            }
        }

        #region Grid Events

        /// <summary>
        /// The grid's bar buttons are told apart by their tooltips (Start Edit, Save Changes, Cancel Changes).
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // The three edit buttons are this control's own: the grid takes no default action for them.
                e.Handled = e.ButtonBarItem.Tooltip == "Start Edit" || e.ButtonBarItem.Tooltip == "Save Changes" || e.ButtonBarItem.Tooltip == "Cancel Changes";
                // If SaveChanges throws, the assignment after it is skipped. The grid then stays
                // in edit mode and the error is reported.
                if (e.ButtonBarItem.Tooltip == "Start Edit")
                {
                    FieldMappingGridEditMode = true;
                }
                else if (e.ButtonBarItem.Tooltip == "Save Changes")
                {
                    // SaveChanges reads the cell editors only while edit mode is still on, so it
                    // must run before the flag is cleared.
                    SaveChanges();
                    FieldMappingGridEditMode = false;
                }
                else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
                {
                    // Cancel writes nothing back. The unsaved cell values are dropped when the
                    // grid is reloaded from the definition on the next request.
                    FieldMappingGridEditMode = false;
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// The grid's own row update is cancelled and marked handled, so row values reach the
        /// definition only through SaveChanges and SaveGridToTransform.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        #endregion Grid Events

        /// <summary>
        /// Both adapters must be set before Page_Load, since every grid load and save goes through
        /// them.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }

        public TableAdapterFactory TableAdapterFactory { get; set; }


        /// <summary>
        /// In edit mode, each data row's logkey value is copied from its NumericTextbox editor into
        /// the bound record. The grid's table is then written into the transform in every case.
        /// </summary>
        private void SaveChanges()
        {
            //Only save changes when the grid is on edit mode. If not on edit mode there is nothing about the grid to save.
            if (FieldMappingGridEditMode)
            {
                foreach (TableRow tRow in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (tRow is GridRow)
                    {
                        GridRow gRow = tRow as GridRow;
                        if (gRow.Record != null)
                        {
                            Syncfusion.Grouping.Record record = gRow.Record;
                            // BeginEdit and EndEdit bracket all SetValue calls for one record.
                            record.BeginEdit();

                            bool firstCell = false;
                            foreach (GridCell gC in gRow.Cells)
                            {
                                if (!firstCell)
                                {
                                    firstCell = true;
                                }
                                else
                                {
                                    //Reason for the flag check is that the first cell is only for selection. Hence it is always ignored.
                                    if (gC.ColumnDescriptor.Name == "logkey")
                                    {
                                        // The editor sits among the children of the cell's first
                                        // control. Only the first NumericTextbox found is used.
                                        foreach (Control ctrl in gC.Controls[0].Controls)
                                        {
                                            if (ctrl is Controls.NumericTextbox)
                                            {
                                                // The value is stored under the column's
                                                // MappingName, while the match above uses its Name.
                                                record.SetValue(gC.ColumnDescriptor.MappingName, (ctrl as Controls.NumericTextbox).Value);
                                                break;
                                            }
                                        }
                                    }

                                }
                            }

                            record.EndEdit();
                        }
                    }
                }
            }

            // Runs even outside edit mode, so the loaded table is pushed into the transform on
            // every save or refresh.
            SaveGridToTransform();
        }

        /// <summary>
        /// The job-wide uniqueness and cycle checks run first. If either throws, the preview is not
        /// refreshed and the caller reports the message.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        /// <summary>
        /// Shared by Save and Refresh, so both see the same UI state in the definition. The grid is
        /// written last.
        /// </summary>
        private void CommitPendingChanges()
        {
            SaveTransformId();   // Do it here so the load screen has the correct transform id
            AuditControl.Save();
            TransformPriorityControl.Save();
            IOControllerCoordinator.Save();
            SaveOptions();
            SaveChanges();
        }


        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            if (TransactionIdentifierDropDown.SelectedItem != null) LoadMappingGrid(TransactionIdentifierDropDown.SelectedValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveOptions()
        {
            _transformDef.Options.SetProperty(REDIRECT_URL_FIELD_OPT, RedirectUrlFieldDD.SelectedValue, true);
            _transformDef.Options.SetProperty(STATUS_CODE_FIELD_OPT, StatusCodeFieldDD.SelectedValue, true);
        }

        /// <summary>
        /// Any exception from binding is wrapped in the invalid-definition message, with the
        /// original message after a line break.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                IOControllerCoordinator.TransformDefinition = _transformDef;
                IOControllerCoordinator.DataBind();

                RedirectUrlFieldDD.DataBind();
                StatusCodeFieldDD.DataBind();

                TransactionIdentifierDropDown.DataBind();
                // The grid is loaded for the top record definition's hash code, not for the
                // dropdown's value.
                LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
            }
            catch (Exception exc)
            {
                HandleSingleError(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, System.Environment.NewLine, exc.Message));
            }
        }

        /// <summary>
        /// Maps each top-record field name to itself, and returns null when the transform has no
        /// top record. Two fields with the same name make ToDictionary throw.
        /// </summary>
        protected Dictionary<string, string> FieldList()
        {
            var trd = _transformDef.TopRecordDefinition;

            if (trd is null)
            {
                return null;
            }

            return trd.ToDictionary(fldDef => fldDef.Name, fldDef => fldDef.Name);
        }

        /// <summary>
        /// The blank entry is added first so that it sits at index 0. For fields A and B the keys
        /// are "", A, B.
        /// </summary>
        protected Dictionary<string, string> FieldListWithEmpty()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>() { { string.Empty, string.Empty} };

            // Then add remaining values
            Dictionary<string, string> list = FieldList();
            if (list != null)
            {
                foreach (var item in list)
                {
                    retVal.Add(item.Key, item.Value);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Parses the cell text with the current culture. Text such as "12.5" gives 12.5, while
        /// empty or non-numeric text gives zero.
        /// </summary>
        protected decimal GetNumericFieldValue(GridCell gridCell)
        {
            decimal val;
            if (decimal.TryParse(gridCell.StyleInfo.Text, out val))
            {
                return val;
            }
            else
            {
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Returns the position of the stored field name among the dropdown's keys. It returns 0
        /// when no option is stored, no fields exist or the name is not found. The status code list
        /// starts with a blank, so with fields A, B, C and "B" stored, the result is 1 for the
        /// redirect URL dropdown and 2 for the status code dropdown.
        /// </summary>
        protected int GetFieldIndex(DropDownList dropDown, string optionKey)
        {
            string id = _transformDef.Options.GetProperty<string>(optionKey);

            if (string.IsNullOrEmpty(id))
            {
                return 0;
            }

            Dictionary<string, string> fldDic = dropDown == StatusCodeFieldDD ? FieldListWithEmpty() : FieldList();
            if (fldDic == null)
            {
                return 0;
            }

            int fldIdx = 0;
            foreach (string fldDefName in fldDic.Keys)
            {
                if (fldDefName == id)
                {
                    return fldIdx;
                }

                ++fldIdx;
            }

            return 0;
        }


        /// <summary>
        /// Builds a fresh DataTable for the record with the given hash, through the adapter chosen
        /// for this transform, and binds it as the grid's data source.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            ITransformTableAdapter tableAdapter = TableAdapterFactory.Get(_transformDef);
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, tableAdapter, hashId);
        }

        /// <summary>
        /// Adds one item per record definition in the transform. The RecordId is shown, and the
        /// HashCode is the value that LoadMappingGrid later receives.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection li = new ListItemCollection();

            foreach (var recresc in _transformDef)
            {
                li.Add(new ListItem(recresc.RecordId, recresc.HashCode));
            }

            return li;
        }

        #region Transform Modelling operations

        /// <summary>
        /// The DataSource is null when no grid load happened in this request, for example when no
        /// record is selected, and then nothing is saved.
        /// </summary>
        private void SaveGridToTransform()
        {
            var table = (System.Data.DataTable)FieldMappingGrid.DataSource;
            if (table != null)
            {
                var currtableAdapter = TableAdapterFactory.Get(_transformDef);
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, currtableAdapter, table, true);
            }
        }

        #endregion Transform Modelling operations


        #region Error Handling

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion Error Handling


        protected JobDefinition.TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Must be called before Page_Load, which reads _transformDef for every child control.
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

        /// <summary>
        /// Needed by DisplayResults, which runs the job validator.
        /// </summary>
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        void ITransformUISetup.PreviousTransform(JobDefinition.TransformDefinition tranDef)
        {
        }
    }
}

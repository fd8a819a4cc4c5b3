/*
 * Drives the setup screen for a JSON writer transform: it binds the transform definition's
 * options, record attributes and field mappings into web controls, and copies edits back into that
 * definition. The host hands in the transform and job definitions through ITransformUISetup before
 * Page_Load. Page_Load wires the child controls to the same definition and binds everything on the
 * first request. A record drop-down selects which record's attributes and mapping grid are shown,
 * and that record's hash code is kept in view state so saves target it. Grid edit mode is also
 * kept in view state and mirrored to the browser by a script that disables tabs and buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autofac;
using MediatR;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.IManWebUI.Util;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using System.Web.UI.WebControls;
using System.ComponentModel;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
    public partial class JSONWriter : System.Web.UI.UserControl, ITransformUISetup
        
    {
        #region -------------------- Constants

        /// <summary>
        /// Prefix of the view state keys.
        /// </summary>
        private const string SESSION_VAR_PREFIX = "JSONWriterTransform";

        /// <summary>
        /// View State key
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = SESSION_VAR_PREFIX + "FieldMappingGridEditMode";

        /// <summary>
        /// View State key
        /// </summary>
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = SESSION_VAR_PREFIX + "HeirarchyFieldDropDownValue";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_ISRELATIVE_CHK_BOX = "RelativeJSONPathChkBox";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX = "ExportFldChkBox";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_IS_REWRITE_FLD_CHK_BOX = "IsRewriteKeyFieldChkBox";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_NAME_TB = "NameTB";

        /// <summary>
        /// Grid edit control name.
        /// </summary>
        private const string EDIT_CTL_FLD_JSON_PATH_TB = "JSONPathTB";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_DEF_VAL_TB = "DefaultValueTB";

        /// <summary>
        /// Grid edit control name
        /// </summary>
        private const string EDIT_CTL_FLD_JSON_RTN_PATH_TB = "ReturnPathTB";

        /// <summary>
        /// Grid edit control name.
        /// </summary>
        private const string EDIT_CTL_FLD_JSON_PATH_REGEX_VAL = "JSONPathTBRegExpValidator";
        
        /// <summary>
        /// The move buttons are told apart by tooltip text: the bar-button handler compares against
        /// the up text and treats any other user-defined button as move down.
        /// </summary>
        private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
        private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

        #endregion ---------------------

        #region -------------------- Class Variables

        /// <summary>
        /// Id of a validator that FieldMappingGrid_PreRender re-runs in edit mode and, when it
        /// fails, shows on the client; null or empty skips that check.
        /// </summary>
        private string _failedValidatorCtlId;
        private bool   _isNewTransform;

        /// <summary>
        /// Set through ITransformUISetup.JobDefinition; DisplayResults validates it and
        /// HandleTransformError reads and clears its error list.
        /// </summary>
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Set through ITransformUISetup.Transform; Page_Load reads its audit definition directly,
        /// so it must be set before the page loads.
        /// </summary>
        private TransformDefinition _transformDef;

        #endregion ---------------------

        #region -------------------- WEB DESIGNER CONTROLS

        protected Controls.TranformModelSignalerCtl TranformModelSignaler;

        protected TransformIdControl TransformIdControl;

        protected DescriptionControl DescriptionControl;

        protected TransformPriority TransformPriorityControl;

        protected IOControllerCoordinator IOControllerCoordinator;

        protected WriteCommitTransaction CommitTransaction;

        protected System.Web.UI.WebControls.CheckBox OmitHeaderCheckBox;

        protected System.Web.UI.UpdatePanel ResponseRewriteUpdatePanel;

        protected System.Web.UI.WebControls.Panel ResponseRewriteDropDownPanel;

        protected System.Web.UI.WebControls.DropDownList ResponseTypeDropDown;

        /// <summary>
        /// Button Footer: update panel
        /// </summary>
        protected System.Web.UI.UpdatePanel ButtonUpdatePanel;

        /// <summary>
        /// Button Footer: Refresh preview
        /// </summary>
        protected System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// Button Footer: Save changes
        /// </summary>
        protected System.Web.UI.WebControls.Button SaveChangesButton;

        /// <summary>
        /// Button Footer: Close
        /// </summary>
        protected System.Web.UI.WebControls.Button CloseButton;

        /// <summary>
        /// Field mapping grid: update panel
        /// </summary>
        protected System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;

        /// <summary>
        /// Writer out path text box
        /// </summary>
        protected System.Web.UI.WebControls.TextBox JSONInitPathTextBox;

        protected System.Web.UI.UpdatePanel InitPathReturnUpdatePanel;

        protected System.Web.UI.WebControls.Panel InitPathReturnPanel;

        protected System.Web.UI.WebControls.TextBox InitPathReturnTextBox;

        protected System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;

        protected System.Web.UI.WebControls.DropDownList TransactionIdentifierDropDown;

        /// <summary>
        /// Record JSON path
        /// </summary>
        protected System.Web.UI.WebControls.TextBox RecordJSONPathTextBox;

        protected System.Web.UI.UpdatePanel RecordPathReturnUpdatePanel;

        protected System.Web.UI.WebControls.Panel ReturnRecordPathPanel;

        protected System.Web.UI.WebControls.TextBox RecordPathReturnTextBox;

        /// <summary>
        /// The grid displayed to the user that displays the field mapping.
        /// </summary>
        protected GridGroupingControl FieldMappingGrid;

        /// <summary>
        /// Field mapping grid: update panel
        /// </summary>
        protected System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;

        /// <summary>
        /// Field mapping grid button: Refresh
        /// </summary>
        protected System.Web.UI.WebControls.Button FldMapRefreshBtn;

        /// <summary>
        /// Field mapping grid button: Save
        /// </summary>
        protected System.Web.UI.WebControls.Button FldMapSaveBtn;

        /// <summary>
        /// Field mapping grid button: Close
        /// </summary>
        protected System.Web.UI.WebControls.Button FldMapCloseBtn;

        protected AuditControl AuditControl;

        protected System.Web.UI.UpdatePanel AuditUpdatePanel;

        protected System.Web.UI.WebControls.Button AuditRefreshBtn;

        protected System.Web.UI.WebControls.Button AuditSaveBtn;

        protected System.Web.UI.WebControls.Button AuditCloseBtn;

        /// <summary>
        /// The grid displaying the preview
        /// </summary>
        protected PreviewGridControl PreviewGridControl;

        protected SaveCallBackControl ErrorReport;

        #endregion -------------------- 
        #region -------------------- Properties

        /// <summary>
        /// Toggle to indicate if the grid is in edit mode.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object val = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                // A missing key reads as false, which is why the setter removes the key instead of
                // storing false.
                return val != null && (bool)val;
            }
            // Every assignment, even one repeating the current value, registers the layout script
            // through SetControlStatus.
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

                // Set the backgrounds to indicate editable state
                SetControlStatus(value);
            }
        }

        /// <summary>
        /// The heirarchy field currently displayed in edit mode.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object  val = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                // Empty until BindRecordToControls stores a record hash code; view state carries
                // it across postbacks so SaveRecordAttributes and ReturnRecordPath address the
                // record being shown.
                return (val != null) ? (string)val : string.Empty;

            }
            set
            {                
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }
        #endregion -------------------- 

        #region -------------------- Ui Setup

        /// <summary>
        /// Handed to the IO controller coordinator in Page_Load.
        /// </summary>
        public MediatR.IMediator Mediator { get; set; }

        /// <summary>
        /// Converts between a transform record and the DataTable shown in the mapping grid, in both
        /// directions.
        /// </summary>
        public TableTransformAdapter TableTransformAdapter { get; set; }

        public TableAdapterFactory TableAdapterFactory { get; set; }

        #endregion -------------------- 
        #region -------------------- Web Events

        protected void Page_Load(object sender, EventArgs e)
        {

            // The child controls are given the same definition on every request, before binding or
            // event handlers run, so their own binding and Save calls act on this definition.
            TransformIdControl.TransformDefinition   = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.Mediator = Mediator;
            IOControllerCoordinator.ErrorReport = ErrorReport;

            TransformPriorityControl.TransformDefinition = _transformDef;
            CommitTransaction.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;


            // Only the first request binds all settings; later requests keep the posted control
            // values and rely on ProcessPostBack and the event handlers.
            if (!IsPostBack)
            {
               BindSettingsToControls();
               AuditControl.DataBind();
               TransformPriorityControl.DataBind();
               DescriptionControl.DataBind();
               TranformModelSignaler.DataBind();
            }

            // Runs on every request, but it rebinds only when the mapping grid's update panel
            // raised the postback.
            ProcessPostBack();
        }


        /// <summary>
        /// Handles the post back requests mainly for updateable controls.
        /// </summary>
        private void ProcessPostBack()
        {
            // Determine who generated the postback
            String postEventSourceId = Request.Params.Get("__EVENTTARGET");
            String postEventArgmnt = Request.Params.Get("__EVENTARGUMENT");

            // __EVENTTARGET is absent for plain button posts, so null is turned into an empty
            // string before the comparison.
            postEventSourceId = postEventSourceId == null ? string.Empty : postEventSourceId;

            // A postback aimed at the grid's update panel rebinds all settings from the
            // definition, which discards unsaved control values and returns the screen to the
            // first record.
            if (postEventSourceId == FieldMappingGridUpdatePanel.UniqueID)
            {
                BindSettingsToControls();
            }
        }

        /// <summary>
        /// Processes header processing prior to page rendering.
        /// </summary>
        private void Page_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Process Page Unload here.
        /// </summary>
        protected void Page_Unload(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Executes when click on 'Save' to save changes.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Screen values go into the definition first, then the description, and only then
                // is the definition committed and a new transaction begun on it.
                CommitPendingChanges();
                DescriptionControl.Save();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();

            }
            catch (Exception ex)
            {
                // Errors collected on the job definition take precedence over the exception's own
                // message.
                HandleTransformError(ex);
            }
        }

        /// <summary>
        /// Refresh the preview tab.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // The id, audit, priority, option and IO settings are copied into the definition
                // first so the preview is built from them; grid and record attributes are not part
                // of this step.
                CommitPendingChanges();

                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Processes prior to field mapping grid.  Provides opportunity to effect appearance.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
			// Only the header cells of the Type column are turned into a combo box listing the
			// field types.
			if (e.TableCellIdentity.TableCellType == GridTableCellType.HeaderCell ||
				    e.TableCellIdentity.TableCellType == GridTableCellType.CoveredHeaderCell)
            {
				if (e.TableCellIdentity.Column.Name == "Type")
				{
					e.Style.DataSource = GetFieldTypeList();
					e.Style.CellType = "ComboBox";
				}
			}
        }

        /// <summary>
        /// Monitor record context changes and update UI controls.  Also validate values when record context changes.
        /// </summary>
        protected void FieldMappingGrid_CurrentRecordContextChange(object sender, Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e)
        {
            // Starting an edit switches to edit mode, which disables tabs and buttons in the
            // browser.
            if (e.Action == CurrentRecordAction.BeginEdit)
            {
                FieldMappingGridEditMode = true;
            }
            else if (e.Action == CurrentRecordAction.EndEdit)
            {
                // CanValidateControls accepts every cell, so ending an edit always leaves edit
                // mode; a rejected cell would cancel the end of edit and keep the grid editing.
                if (CanValidateControls(FieldMappingGrid.FormEditCell))
                {
                    FieldMappingGridEditMode = false;
                }
                else
                {
                	((CancelEventArgs) e).Cancel = true;
                }
            }
        }

        protected void ResponseTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
        	// Options are saved before rebinding, so returnpath is already cleared in the
        	// definition when the new type disables response writing. For example, switching to
        	// Binary stores an empty returnpath and then skips rebinding the return path boxes.
        	SaveOptions();
            BindRewrite();
        }

        /// <summary>
        /// Ran when the Transaction Id changes.  Saves mapping and record level attributes.
        /// </summary>
        protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The previous record's attributes and grid rows must be saved first, while
                // HeirarchyFieldDropDownValue and the grid data source still refer to that record.
                SaveRecordAttributes();
                SaveGridToTransform();

                // The drop-down's values are record hash codes, as built by
                // TransactionIdentifiers.
                string hashId = TransactionIdentifierDropDown.SelectedValue;

                // Rebind the grid
                LoadMappingGrid(hashId);

                // Bind the controls to the selected records options
                TransformRecordDefinition recordDef = _transformDef.RecordDefByHash(hashId);
                // This also stores the new hash code in view state, so the next save targets the
                // newly chosen record.
                BindRecordToControls(recordDef);

            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Monitor and process button clicks for buttons embedded in grid.
        /// </summary>
        /// <param name="source">The source of the button click.</param>
        /// <param name="e">Information about the button clicked.</param>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                ButtonBarItemType type = e.ButtonBarItem.ButtonBarItemType;
                // Update and Save both write the edit form into the grid record; Edit and Cancel
                // only toggle edit mode.
                if (type == ButtonBarItemType.Edit)
                {
                    FieldMappingGridEditMode = true;
                }
                else if (type == ButtonBarItemType.Update)
                {
                    SaveChanges();
                }
                else if ( type == ButtonBarItemType.Save)
                {
                    SaveChanges();
                }
                else if (type == ButtonBarItemType.Cancel)
                {
                    FieldMappingGridEditMode = false;
                  }
                else if (type == ButtonBarItemType.UserDefined && !FieldMappingGridEditMode)
                {
                    // Records can be moved only outside edit mode. A tooltip equal to "Move Record
                    // Up" moves up, and any other tooltip moves down.
                    GridRecordMoveDirection dir = e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP ? GridRecordMoveDirection.Up :
                                                                                                        GridRecordMoveDirection.Down;
                    GridUtils.MoveRecordPosition(FieldMappingGrid, dir);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            ( (CancelEventArgs) e).Cancel = true;
            // The data source control's row update is cancelled and marked handled, so it applies
            // nothing itself; edited values reach the grid record through SaveChanges.
            e.Handled = true;
        }

        /// <summary>
        /// process all events required prior to rendering the page.
        /// </summary>
        protected void FieldMappingGrid_PreRender(object sender, EventArgs e)
        {
            // The validator is re-checked only when an id was recorded and the grid is still in
            // edit mode.
            if (!string.IsNullOrEmpty(_failedValidatorCtlId) && FieldMappingGridEditMode)
            {
                BaseValidator validator = FieldMappingGrid.FormEditCell.FindControl(_failedValidatorCtlId) as BaseValidator;

                validator.Validate();

                if (!validator.IsValid)
                {
                    // ValidatorValidate is the ASP.NET client validation function; calling it at
                    // startup makes the browser show the validator's message.
                    System.Web.UI.ScriptManager.RegisterStartupScript(Page, typeof(System.Web.UI.Page), "regexValid",
                        "ValidatorValidate('" + validator.ClientID + "')", true);
                }

            }
        }

        /// <summary>
        /// Rebinds the rewrite controls because their visibility depends on the IO controller type.
        /// </summary>
        private void IOControllerCoordinator_IOControllerChanged(object sender, EventArgs e)
        {
            BindRewrite();
        }

        #endregion -------------------- 

        #region -------------------- Action Methods

        private void DisplayResults()
        {
            // The job definition checks that record ids are unique and that records are not
            // cyclical before the preview for this transform's hash code is refreshed.
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        private void LoadMappingGrid(string hashId)
        {
            // Rebuilds the grid's rows from the record identified by hashId, using the table
            // adapter the factory picks for this transform.
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
        }

        private bool CanValidateControls(GridFormEditCell gridFormEditCell)
        {
            // Accepts every edit cell.
            return true;
        }

        #endregion -------------------- 

        #region -------------------- Data Binding Functions

        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection listItemcollection = new ListItemCollection();

            foreach (TransformRecordDefinition recordDef in _transformDef)
            {
                // Item text is the record id and the value is the hash code, which the selection
                // handler passes to RecordDefByHash.
                listItemcollection.Add(new ListItem(recordDef.RecordId, recordDef.HashCode));
            }

            return listItemcollection;
        }

        protected object ResponseTypes()
        {
            return ResourceEnumConverter.GetValues(typeof(WriterRewriteType));
        }

        protected bool OmitHeader()
        {
            // SaveOptions stores the check box as Checked.ToString(), and this typed read turns it
            // back into a bool.
            return _transformDef.Options.GetProperty<bool>(GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE);
        }

        protected string ReturnInitPath()
        {
            return _transformDef.Options.GetProperty("returnpath");
        }

        protected string ReturnRecordPath()
        {
            // Reads returnpath from the record whose hash code is in HeirarchyFieldDropDownValue,
            // so BindRecordToControls must have stored it first.
            return _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.AttributeByName("returnpath");
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
        {
            // Returns the current record's value as text.
            return gridCell.CurrentRecord.GetValue(fieldName).ToString();
        }

        protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
        {
            try
            {
                // Any value that cannot be converted to bool yields false instead of an exception.
                return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
        {
            // The grid holds the field type as its description text; it is mapped back to the enum
            // member and then to that member's integer value.
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),
                gridCell.CurrentRecord.GetValue(fieldName).ToString()));
        }

        protected List<KeyValuePair<System.Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }
        #endregion -------------------- 

        #region -------------------- Save methods

        /// <summary>
        /// Push the contents of the mapping grid to the transform.
        /// </summary>
        private void SaveChanges()
        {
            // Only an open edit form is copied; outside edit mode, or with no edit cell, nothing
            // is written.
            if (FieldMappingGridEditMode)
            {
                // Push the gridcontrol values to the selected record
                GridFormEditCell editCell = FieldMappingGrid.FormEditCell;

                if (editCell != null)
                {
                    GridRecord record = editCell.CurrentEditRecord;

                    // The values are written to the record between BeginEdit and EndEdit, so the
                    // grid table takes them as one edit.
                    FieldMappingGrid.Table.BeginEdit();

                    TextBox txtBox = (editCell.FindControl(EDIT_CTL_FLD_NAME_TB)) as TextBox;
                    record.SetValue(GlobalResources.XML_ATTR_FLD_NAME, txtBox.Text);

                    CheckBox chkBox = (editCell.FindControl(EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX)) as CheckBox;
                    record.SetValue(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, chkBox.Checked);

                    chkBox = (editCell.FindControl(EDIT_CTL_FLD_ISRELATIVE_CHK_BOX)) as CheckBox;
                    record.SetValue(GlobalResources.XML_ATTR_XML_READ_REL_PATH, chkBox.Checked);

                    chkBox = editCell.FindControl(EDIT_CTL_FLD_IS_REWRITE_FLD_CHK_BOX) as CheckBox;
                    record.SetValue("rewritekey", chkBox.Checked);

                    txtBox = (editCell.FindControl(EDIT_CTL_FLD_JSON_PATH_TB)) as TextBox;
                    record.SetValue(GlobalResources.XML_ATTR_XML_READ_XPATH, txtBox.Text);

                    txtBox = (editCell.FindControl(EDIT_CTL_FLD_DEF_VAL_TB)) as TextBox;
                    record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, txtBox.Text);
                    
                    txtBox = (editCell.FindControl(EDIT_CTL_FLD_JSON_RTN_PATH_TB)) as TextBox;
                    // The return path is kept only while response writing is enabled; otherwise an
                    // empty string overwrites any earlier value.
                    record.SetValue("returnpath", ResponseWriteEnabled ? txtBox.Text : string.Empty);

                    FieldMappingGrid.Table.EndEdit();
                }
            }
        }

        /// <summary>
        /// Saves the current record field attributes
        /// </summary>
        private void SaveRecordAttributes()
        {
            // Update Record Attributes
            TransformRecordDefinition recDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);

            // Writes into the record named by the view state hash, not into the one currently
            // picked in the drop-down, which is why the selection handler calls this before
            // switching.
            recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, RecordJSONPathTextBox.Text);
            recDef.SetAttribute("returnpath", ResponseWriteEnabled ? RecordPathReturnTextBox.Text : string.Empty);
        }

        /// <summary>
        /// Saves the values for specific transform transform options
        /// </summary>
        private void SaveOptions()
        {
            // The rewrite type is stored as the enum's integer text, while the omit flag is stored
            // as "True" or "False".
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, JSONInitPathTextBox.Text);
            _transformDef.Options.SetProperty(GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE, OmitHeaderCheckBox.Checked.ToString());
            // The return path is cleared whenever response writing is disabled, the same rule
            // SaveChanges and SaveRecordAttributes apply.
            _transformDef.Options.SetProperty("returnpath", ResponseWriteEnabled ? InitPathReturnTextBox.Text : string.Empty);
            _transformDef.Options.SetProperty("rewrite", ((int) RewriteType()).ToString());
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
            // For example, gridEditMode true gives tabs {false, true, false} and disables all four
            // listed controls; false enables everything.
            model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
            model.Controls = new List<CtlEnable>
            {
                new CtlEnable { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
                new CtlEnable { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
            };
            // The browser applies the model only if a _tfmLayout object exists on the page.
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
            // A fresh Guid in the key means each call in one request registers its own script
            // instead of being dropped as a duplicate.
            System.Web.UI.ScriptManager.RegisterStartupScript(Page, typeof(System.Web.UI.Page), ClientID + Guid.NewGuid().ToString(), script, true);
        }

        private void CommitPendingChanges()
        {
            // Copies screen values into the definition without committing them.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveOptions();
            IOControllerCoordinator.Save();
        }

        /// <summary>
        /// Copy the transform id from the control to the definition
        /// </summary>
        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// Save the grid value prior to retrieving the preview
        /// </summary>
        private void SaveGridToTransform()
        {
            // DataSource is null until LoadMappingGrid has run in this request, in which case
            // there is nothing to save.
            DataTable fieldMapTable = (DataTable)FieldMappingGrid.DataSource;

            if (fieldMapTable != null)
            {
                ITransformTableAdapter transformAdapter = TableAdapterFactory.Get(_transformDef);
                TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, transformAdapter, fieldMapTable, true);
            }
        }

        #endregion -------------------- 

        #region -------------------- Rewrite methods

        private void BindRewrite()
        {
            // Toggle the visibility of the rewrite drop down panel
            ResponseRewriteDropDownPanel.Visible = _transformDef.IOController.Type == IOControllerType.eFileController;
            ResponseRewriteUpdatePanel.Update();

            // Read from the drop-down itself, not from the saved option.
            WriterRewriteType type = RewriteType();

            // Fill in init path
            InitPathReturnUpdatePanel.Visible = ResponseWriteEnabled;

            // For a binary rewrite (no return paths) the return path boxes are not rebound, so they keep their current
            // text.
            if (type != WriterRewriteType.Binary)
            {
                InitPathReturnTextBox.DataBind();
            }

            ReturnRecordPathPanel.DataBind();

            // Toggle the visibility of the option panel fields
            InitPathReturnPanel.Visible = ResponseWriteEnabled;
            // Update panels are refreshed explicitly so partial postbacks send the new visibility
            // to the browser.
            InitPathReturnUpdatePanel.Update();

            // Toggle the visibility of the record  path response values
            ReturnRecordPathPanel.Visible = ResponseWriteEnabled;

            if (type != WriterRewriteType.Binary)
            {
                RecordPathReturnTextBox.DataBind();
            }

            ReturnRecordPathPanel.Visible = ResponseWriteEnabled;
            // Sends the record return path panel to the browser after its visibility changes.
            RecordPathReturnUpdatePanel.Update();
        }

        protected WriterRewriteType RewriteType()
        {
            // Converts the drop-down's selected value string into the rewrite enum.
            return Converter.ConvertTo<WriterRewriteType>(ResponseTypeDropDown.SelectedValue);
        }

        /// <summary>
        /// True only for the text rewrites (sequential or keyed, which read the return paths) with the file IO controller; in every
        /// other case the return paths are saved as empty.
        /// </summary>
        protected bool ResponseWriteEnabled
        {
            get
            {
            	// For example, KeyedText with the file controller gives true, while Binary, or
            	// SequentialText with any other controller, gives false.
            	WriterRewriteType rewriteType = Converter.ConvertTo<WriterRewriteType>(ResponseTypeDropDown.SelectedValue);

            	return (rewriteType == WriterRewriteType.SequentialText || rewriteType == WriterRewriteType.KeyedText) &&
            	       _transformDef.IOController.Type == IOControllerType.eFileController;
            }
        }

        #endregion -------------------- 


        #region -------------------- Binding Methods
        private void BindSettingsToControls()
        {
            try
            {
                // The drop-down is data-bound before its item is selected, and the selection must
                // be in place before BindRewrite reads it through RewriteType.
                OmitHeaderCheckBox.DataBind();
                ResponseTypeDropDown.DataBind();
				ControlHelperFunctions.SetDropDownSelectedItem(ResponseTypeDropDown,
					_transformDef.Options.GetProperty<WriterRewriteType>("rewrite").ToString());
                JSONInitPathTextBox.Text = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
                InitPathReturnTextBox.Text = _transformDef.Options.GetProperty("returnpath");

                IOControllerCoordinator.TransformDefinition = _transformDef;
                IOControllerCoordinator.DataBind();

                TransactionIdentifierDropDown.DataBind();
                CommitTransaction.DataBind();

                // Setup always starts on the first record, and any failure while binding is
                // reported with the invalid-definition message.
                TransformRecordDefinition recordDef = _transformDef.RecordDefByIndex(0);

                // Stores the record hash code before BindRewrite and the grid load use it.
                BindRecordToControls(recordDef);
                BindRewrite();

                LoadMappingGrid(recordDef.HashCode);
            }
            catch (Exception ex)
            {
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
            }
        }



        private void BindRecordToControls(TransformRecordDefinition recordDef)
        {
            // Set before the return path box is data-bound, because its binding reads the record
            // through this value.
            HeirarchyFieldDropDownValue = recordDef.HashCode;

            // Bind Record Elements
            RecordJSONPathTextBox.Text = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
            RecordPathReturnTextBox.DataBind();
        }
        #endregion -------------------- 


        #region -------------------- Error Handling

        private void HandleTransformError(Exception ex)
        {
            // When the job definition collected errors, the whole list is reported in place of the
            // exception message.
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }

            // Clearing the list keeps errors from one save from being reported again after a later
            // failure.
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        /// <summary>
        /// Handle a single error.
        /// </summary>
        /// <param name="message">The message to populate the error report control.</param>
        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        #region -------------------- ITransformUISetup, Implemented

        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            // Stores the definition that Page_Load and every save path operate on.
            _isNewTransform = isNew;
            _transformDef = tranDef;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
            // Keeps the job definition for preview validation and error reporting.
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// Acquires the previous TransformDefinition definition; not supported.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {
            // Not supported, nothing yet eh.
        }

        #endregion -------------------- 


    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Workflow;
using Syncfusion.Grouping;
using Syncfusion.Shared;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{

    #region Class Declarations

    public partial class GenerateTransform : System.Web.UI.UserControl, ITransformUISetup
    {

        private const string SESSION_VAR_PREFIX = "GenerateTransform";
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "GenerateTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "GenerateTransformHeirarchyFieldDropDownValue";
        private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
        private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
        private const string EDIT_CTL_FLD_TYPE_DD = "FieldTypeDropDown";
        private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";
        private const string FLD_MAP_GRID_BTN_DLT_FLD = "Delete Field";

        #endregion

        #region State variables

        bool _isNewTransform;
        JobDefinition.JobDefinition _jobDef;
        string _nameFieldExceptionText;
        IReadInitiator _readInitiator;
        TransformDefinition _transformDef;

        // Injected, as on the other transform editors.
        public TableTransformAdapter TableTransformAdapter { get; set; }
        public TableAdapterFactory TableAdapterFactory { get; set; }

        #endregion

        #region Properties

        private bool FieldMappingGridEditMode
        {
            get
            {
                object vs = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return vs != null && (bool)vs;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
            }
        }

        private bool TransactionControlsPopulated
        {
            get
            {
                return FieldMappingGrid.DataSource != null;
            }
        }

        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object vs = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return vs != null ? (string)vs : string.Empty;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        #endregion

        #region Page and Control Events

        /// <summary>
        /// Control state is rebuilt on every request: the child controls are pointed at the current
        /// transform first, the settings are bound only on the first request, and the field grid is
        /// initialised on every request so it has a data source again after each post back.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // perform page level initialisation
            TransformIdControl.TransformDefinition = _transformDef;
            // The audit, priority and description controls share the same transform instance, so
            // edits they make land directly in the model that SaveChangesButton commits.
            AuditControl.AuditDefinition = this._transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = this._transformDef;
            DescriptionControl.TransformDefinition = this._transformDef;

            // if page is already loaded can skip the initialise controls events
            if (!IsPostBack)
            {
                //Initialise basic control
                if (!_isNewTransform)
                    BindSettingsToControls();

                // Intialise the options controls data bindings
                AuditControl.DataBind();
                DescriptionControl.DataBind();
                TransformPriorityControl.DataBind();
            }
            else
            {
                // prevent the error report from always displaying
                // the report will display anyway should an error 
                // occur for this post back.
                ErrorReport.Display = false;
            }

            // intialise the transform structure table
            InitialiseFieldGrid();

        }

        /// <summary>
        /// Unload runs on every request, including those that throw, so whatever state the job
        /// definition is in at that point is written back to session.
        /// </summary>
        protected void Page_Unload(object sender, EventArgs e)
        {
            // save changes to the session on unload
            SaveSessionVars();
        }

        /// <summary>
        /// Pending grid edits are pushed into the model before the description is saved and the
        /// transform committed. BeginTransaction then opens a new transaction straight away, so
        /// later edits on this page are tracked again. If any step throws, the job errors are
        /// reported instead and the remaining steps are skipped.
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
        /// The read initiator is taken from the transform lazily and kept in the field for the rest
        /// of this request.
        /// </summary>
        protected void RefreshPreviewButton_Click(object sender, EventArgs e)
        {

            if (_readInitiator == null)
                _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);

            try
            {

                // view as is until rolled back, post back does a rollback
                // if the initiator doesn't have a controller don't
                // attempt difference list generation
                // may need a notification or some label stating so.
                CommitPendingChanges();

                // Without a valid read controller no difference list is produced and nothing is
                // previewed or confirmed; the request ends quietly.
                if (_readInitiator.IsValidReadController())
                {

                    // need to make sure the initiator is set
                    RevisionList revisions = _readInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));

                    List<string> messages = new List<string>();

                    // With no structural differences the preview is shown at once. When there are
                    // differences the preview is not refreshed here at all.
                    if (revisions.Count == 0)
                    {
                        DisplayResults();
                        return;
                    }

                    foreach (RecordRevision revision in revisions)
                    {
                        if (!string.IsNullOrEmpty(revision.Message))
                        {
                            messages.Add(revision.Message);
                        }
                    }

                    // Only revisions that carry a message ask for confirmation. The whole revision
                    // list, including revisions without messages, travels in Tag so the confirm
                    // handler propagates all of it. When no revision has a message, nothing is
                    // shown and nothing is propagated.
                    if (messages.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(messages);
                        DestructiveChangesSaveCallBack.Tag = revisions;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        // Event handler for the grid for adding and editing structures, the data context is
        // maintained by this control only. This code ensures that error handling and 
        // interception of the add or edit action or saving is redirected to a control level,
        // that is not aware of data context, rather the grid context.
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // an add has been instigated
            if (e.Action == CurrentRecordAction.BeginEditCalled)
            {
                FieldMappingGridEditMode = true;
                return;
            }

            // a save has been initiated
            if (e.Action == CurrentRecordAction.EndEditCalled)
            {
                // A failed validation cancels the end of the edit and keeps edit mode on, so the
                // form stays open and the pre render step can show the exception text next to the
                // name box.
                bool validationFailed;
                ValidateFieldName(e.Record.Kind, out validationFailed);

                if (validationFailed)
                {
                    FieldMappingGridEditMode = true;
                    e.Cancel = true;
                    return;
                }

                FieldMappingGridEditMode = false;
            }
        }

        // Event handler for the grid to format our display or configure the grid information.
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            // we need to update the display for the cells, that are in grid lines only
            if (e.TableCellIdentity.TableCellType == GridTableCellType.RecordFieldCell ||
                e.TableCellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell)
            {
                // Determine if we need to Populate a combo box cell
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    // Every Type cell gets the field type list from the enum descriptions.
                    // GetTypeDropDownValue converts those descriptions back to the enum, so the
                    // two lists must stay in step.
                    e.Style.DataSource = GetFieldTypeList();
                   
                    // we know this will be a combobox cell
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        protected void DeleteFieldCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
            {
                // The confirmation prompt is a separate post back, so this deletes whatever record
                // is current in the grid when the confirmation arrives. The table is then written
                // back to the transform and reloaded from the model so the grid matches it.
                FieldMappingGrid.Table.DeleteRecord(FieldMappingGrid.Table.CurrentRecord);
                SaveGridToTransform();
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        protected void TransactionIdDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The parent choice still shown belongs to the previously selected record, so it
                // is written onto that record before the selection moves to the new one. A stale
                // or empty hash has no record and skips the write.
                string selectedHashCode = HeirarchyFieldDropDownValue;
                                
                if (_transformDef.HasRecordByHash(selectedHashCode))
                {
                    // need to set the parent of this node, when
                    // movement is away from this node, which heirarchy does dd need 
                    SetParentIdOnRecord(_transformDef.RecordDefByHash(selectedHashCode), ParentTransactionIdDropDown.SelectedItem.Value);
                }

                HeirarchyFieldDropDownValue = TransactionIdDropDown.SelectedItem.Value;

                // need to bind the select list for parent ids again, since it is 
                // a reference to the record ids collection and the tran dd may have changed, 
                // if we replace the list we will lose the reference in our model, temporarily, 
                // until we transfer back onto our model.
                ParentTransactionIdDropDown.DataBind();

                // If the record's parent id has no matching item this returns -1, which leaves no
                // parent selected.
                ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();
                SetRemoveControlStatus();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        // Event handler for the grid buttonbar, it handles the recognition of our extended calls on the grid
        // and as well as recognising the core call backs for standard functionality.        
        protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Placed into the Editing Mode
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.TransactionEdit)
            {
                FieldMappingGridEditMode = true;
                return;
            }

            // Commit changes to training structure from "Unconstrained input"
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CommitTransform)
            {
                SaveChanges();
                return;
            }

            // Save Changes button from grid footer
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.TransactionSave)
            {
                SaveChanges();
                return;
            }

            // Placed into a view only mode for the grid.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.TransactionViewMode)
            {
                FieldMappingGridEditMode = false;
                return;
            }

            // A current record must exist for the delete field action,
            // and the grid must not be in edit mode.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Return &&
                FieldMappingGridEditMode == false &&
                FieldMappingGrid.Table.CurrentRecord != null)
            {

                if (e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_DLT_FLD)
                {
                    DeleteFieldCallBack.ShowSave(null);
                }
            }
        }

        // Event handler for the grid, it handles the Adding of a row and is used to recognise and set the the cancel flag
        // on the args to prevent the adding to the underlying SQL database.
        protected void FieldMappingGrid_DataSourceControlRowAdding(object sender,
            GridDataSourceControlRowAddingEventArgs e)
        {
            // grid content is controlled by this UI, we
            // have a "Unconstrained input" grid perform the changes
            // in the string into the correct document element. then 
            // rebind the grid. 
            e.Cancel = true;
            e.Handled = true;
        }

        // Event handler for the grid, it handles any update to a fields value and is used to recognise and set the the cancel flag
        // on the args to prevent the adding to the underlying SQL database.
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // grid content is controlled by this UI, we
            // have a "Unconstrained input" grid perform the changes
            // in the string into the correct document element. then 
            // rebind the grid. 
            e.Cancel = true;
            e.Handled = true;
        }

        protected void FieldMappingGrid_PreRender(object sender, EventArgs e)
        {
            // this grid control caches the current added or edit cell
            // to be performed repeatedly on a pre render we need to
            // perform a cosmetic configuration for the edit control.
            // so it continues to display a label without a field set.
            if (FieldMappingGrid.FormEditCell != null)
            {
                Label lbl = FieldMappingGrid.FormEditCell.FindControl(EDIT_CTL_NAME_FLD_EXCEPT_LBL) as Label;
                lbl.Text = _nameFieldExceptionText;
            }
        }

        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    // The revisions come from Tag, set by RefreshPreviewButton_Click, so they
                    // apply the exact differences the user confirmed to the later transforms.
                    new RevisionPropagator(TableAdapterFactory, _transformDef).PropagateRevision((RevisionList)e.Tag, true);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        // handles the button event for adding a new record to the transform
        protected void AddNewTranButton_Click(object sender, EventArgs e)
        {

            string trimmedTran = NewTranIDTextBox.Text.Trim();
            string tranHash = string.Empty;
            string newRecChildOfId = string.Empty;

            // only continue if some val has been entered
            // and there is not an existing tran already named
            // the remaining code asumes only one tag with this name
            // can br provoked, hence the rather blunt check here
            // in real use we want a detailed message no the cause of
            // the problem
            if (!string.IsNullOrEmpty(trimmedTran) &&
                TransactionIdDropDown.Items.FindByText(trimmedTran) == null)
            {

                TransformRecordDefinition parentRecord = null;

                // will always have a parent except
                // normal case is the first record which is nameless                
                if (ParentTransactionIdDropDown.Items.Count > 0)
                {
                    if (_transformDef.HasRecordByHash(HeirarchyFieldDropDownValue))
                        parentRecord = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
                    else
                        parentRecord = _transformDef.TransformRecordsByParent(string.Empty)[0];
                }

                TransformRecordDefinition newRecDef = _transformDef.CreateTransformRecord(trimmedTran, parentRecord);
                RecordRevision newRevision = new RecordRevision(RevisionType.NewRecord);
                newRevision.RecordId = trimmedTran;
                // newRecChildOfId is never assigned, so the add revision always carries an empty
                // parent id, and the parent selection loop below matches the blank first item.
                newRevision.ParentId = newRecChildOfId;
                new RevisionPropagator(TableAdapterFactory, _transformDef).PropagateRevision(newRevision, false);

                // get a reference to our anon dictionary that contains our
                // transform indentifiers that are bound to our controls
                BindRecordToControls(newRecDef);
                tranHash = newRecDef.HashCode;

                // last we add our selected value to the transaction id drop down
                TransactionIdDropDown.Items.Add(new ListItem(trimmedTran, tranHash));
            }

            // find the index of the items just added            
            for (int i = 0; i < TransactionIdDropDown.Items.Count; i++)
            {
                if (TransactionIdDropDown.Items[i].Text == trimmedTran)
                {
                    TransactionIdDropDown.SelectedIndex = i;
                    tranHash = TransactionIdDropDown.Items[i].Value;
                    break;
                }
            }

            // rebind our parent transform id selections list
            ParentTransactionIdDropDown.DataBind();

            // find the index of the parent id the newly selected transform
            for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++)
            {
                if (ParentTransactionIdDropDown.Items[i].Value == newRecChildOfId)
                {
                    ParentTransactionIdDropDown.SelectedIndex = i;
                    break;
                }
            }

            // When no item matched, tranHash is still empty here, so the stored selection is kept.
            if (!string.IsNullOrEmpty(tranHash))
            {
                HeirarchyFieldDropDownValue = tranHash;
            }
        }

        // Event handler for the Edit transformation button
        protected void EditRecordButton_Click(object sender, EventArgs e)
        {
            // only update when it is bound and a new selection is available
            if (TransactionIdDropDown.SelectedIndex != -1)
            {
                // we need to ensure parent drop down and transaction id drop downs are in synch, this 
                SaveOptions();

                //  bind the correct grid with the new data source
                UpdateMappingGrid();

                // on a fresh bind we want the first grid record showing
                FieldMappingGrid.CurrentPage = 1;

                // requires update panel reference to be used with this    
                ToggleSetupEditHeirarchyPanel(true);
            }

            // temporarily disable the ability to navigate away 
            // from the transform setup tab
            EnableTabStrip(false);
        }

        // Event handler for the save button - called when the record ids need to be
        // updated as well as the grid records the save for the individual tran
        // is bound to the selection in the driop down, therefore tran always saved
        // parent tran dropdowns however need eecuting to apply to the bound inidividual tran
        protected void SaveRecordButton_Click(object sender, EventArgs e)
        {
            SaveChanges();

            // Parent changes are applied and the edit panel closed only after the grid edit has
            // finished. While the grid is still in edit mode the panel stays open.
            if (!FieldMappingGridEditMode)
            {
                SaveParentTransactionId();
                ToggleSetupEditHeirarchyPanel(false);

                // renable tabstrip navigation
                EnableTabStrip(true);
            }
        }

        // Event handler for the cancel button
        protected void CancelRecordButton_Click(object sender, EventArgs e)
        {
            // An open grid edit is abandoned rather than saved, and the flag is cleared so the
            // next save does not treat the grid as still editing.
            if (FieldMappingGridEditMode)
            {
                FieldMappingGrid.Table.CancelEdit();
                FieldMappingGridEditMode = false;
            }

            ToggleSetupEditHeirarchyPanel(false);

            // renable tabstrip navigation
            EnableTabStrip(true);
        }

        // Event handler for deletion of a tranasction and its underlying grid items
        protected void RemoveRecordButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The hash of the record to delete is captured now and handed to the confirmation,
                // so that record is deleted even if the selection changes before the user answers.
                DeleteRecordsSaveCallBack.Tag = HeirarchyFieldDropDownValue;
                DeleteRecordsSaveCallBack.ShowSave(null);
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        // Event handler for deletetion and rebinding of the controls
        protected void DeleteRecordsSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    DeleteAndRebindControls(e.Tag as string);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// The job is validated for unique record ids and no cycles before the preview is refreshed
        /// for this transform's id. Problems go to the shared error report.
        /// </summary>
        private void DisplayResults()
        {
            // we want to display more than one format of info
            // a grid view as we have now, and a textual format in a simple
            // text box
            // however, we cannot display on the inter post-backs, we need 
            // to save the input plugin and have it available during
            // the output render cycle or lifecycle. Since rendering 
            // occurs after post back, the readers may be closed, or cleaned 
            // up
            // We cant perform grid manipulation other than the format type here so..            
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            this.PreviewGridControl.ErrorReport = this.ErrorReport;
            this.PreviewGridControl.TransformDefinition = _transformDef;
            this.PreviewGridControl.Refresh(_transformDef.TransformId);
        }

        // disables the parent ddl and the remove button when the currently
        // selected tran is the root record of a transform with several records.
        private void SetRemoveControlStatus()
        {
            bool status = true;

            // A root record cannot be moved or removed while other records hang off it. With a
            // single record both controls stay enabled. Index 0 is taken as the root.
            if (_transformDef.TransformRecordCount() > 1 &&
                HeirarchyFieldDropDownValue == _transformDef.RecordDefByIndex(0).HashCode)
                status = false;

            ParentTransactionIdDropDown.Enabled = status;
            RemoveRecordButton.Enabled = status;
        }

        // called off a i.e. commit changes button to commit all changes to
        // the document and bind to the underlying document
        // the mapping grid shouldn't bind when the edit mode
        // is active for the grid
        private void SaveGridToTransform()
        {

            // A grid with no data source means no grid was loaded, and nothing is written back.
            // The passed true flag is handed to the adapter unchanged.
            if ((System.Data.DataTable)FieldMappingGrid.DataSource != null)
            {

                DataTable mapTable = ((DataTable)FieldMappingGrid.DataSource);

                if (mapTable != null)
                {
                    // need to transfer changes to the model ( transform ) and then we 
                    // need to re-establish the mapping grid, with the new transform context,
                    // using the heirarchy element -in case of change, this occurs from this user action
                    TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, TableAdapterFactory.Get(_transformDef), mapTable, true);
                }
            }
        }

        /// <summary>
        /// Sets failsValidation when the edit form's name is blank or collides with another field
        /// on the selected record. When no edit form is open the check passes.
        /// </summary>
        private void ValidateFieldName(DisplayElementKind recordType, out bool failsValidation)
        {
            failsValidation = false;
            
            // transfer Input information to structures
            TextBox nameTB = GetEditControl(EDIT_CTL_FLD_NAME_TB) as TextBox;

            if (nameTB != null)
            {
                // must provide a name, since the functionality requires
                // a name for adding the node
                string fldName = nameTB.Text.Trim();
                if (fldName == string.Empty)
                {
                    // A blank name gets a bare marker rather than a message.
                    _nameFieldExceptionText = "*";
                    failsValidation = true;
                    return;
                }

                TransformRecordDefinition tranPointer = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);

                // and does not have any restrictions 
                // on name, we need to ascertain if the tran has a node with the same name
                // regardless of node type, since this could mean  a collidable heirarchy 
                // of names                
                if (tranPointer.HasField(fldName))
                {
                    // we need to notify user; the fld exists on this tran currently
                    // for grid edit mode (update), we need to determine hashcode
                    // for grid add mode, we can simply raise the exception

                    if (recordType == DisplayElementKind.AddNewRecord)
                    {
                        _nameFieldExceptionText = IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
                        failsValidation = true;
                        return;
                    }

                    HiddenField tempHidden = GetEditControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD) as HiddenField;
                    string dupNameHashId = tempHidden.Value;

                    // validate edit name, its hash will be matched
                    if (tranPointer.FieldByName(fldName).HashCode != dupNameHashId)
                    {
                        _nameFieldExceptionText = IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
                        failsValidation = true;
                        return;
                    }
                }

                // ok, we can perform our insert if this returns control back to the caller
                // commence the save action, the next code should call the save
                // pass or fail is determined by the structure existence
            }
        }

        /// <summary>
        /// The record drop down is locked when the transform has child transforms, when the
        /// selected record has children, or when there is more than one root. Switching records in
        /// any of these cases could leave the hierarchy inconsistent.
        /// </summary>
        private void SetHeirarchyDropDownStatus()
        {
            //Logic for leaf nodes             
            bool status = true;

            // has children will disable the dd
            if (_transformDef.ChildrenTransforms.Count > 0)
            {
                status = false;
                // has record children will disable the dd
            }
            else if (_transformDef.TransformRecordsByParent(HeirarchyFieldDropDownValue).Count != 0)
            {
                status = false;
                // has more than 1 root will disable this dd
            }
            else if (_transformDef.TransformRecordsByParent(string.Empty).Count > 1)
            {
                status = false;
            }

            TransactionIdDropDown.Enabled = status;
        }

        private void SetParentIdOnRecord(TransformRecordDefinition recDef, string parentId)
        {
            recDef.ParentRecordId = parentId;
        }

        private void ToggleSetupEditHeirarchyPanel(bool showEditPanel)
        {
            // when the edit panel is displayed the setup pane is hide
            // until the edit pane is closed.
            TransactionSetupPanel.Visible = !showEditPanel;

            // when the setup panel is displayed the edit panel is hidden
            // until the setup panel is closed.
            FieldMappingPanel.Visible = showEditPanel;

            TransactionSetupUpdatePanel.Update();
            FieldMappingGridUpdatePanel.Update();
        }

        /// <summary>
        /// The record is looked up by its display text, so record ids must be unique; the hash is
        /// then taken from that record.
        /// </summary>
        private void UpdateMappingGrid()
        {
            string currentText = TransactionIdDropDown.SelectedItem.Text;
            string currentHash = string.Empty;

            TransformRecordDefinition transRecordDef = _transformDef[currentText];


            currentHash = transRecordDef.HashCode;
            this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), transRecordDef, currentHash);
        }

        /// <summary>
        /// The blank first item allows a record to have no parent. Items are keyed by record id,
        /// while the other lists use the hash.
        /// </summary>
        private void SetParentDataSource()
        {
            ParentTransactionIdDropDown.Items.Clear();
            ParentTransactionIdDropDown.Items.Add(new ListItem(string.Empty, string.Empty));

            foreach (string tId in _transformDef.RecordIdList())
            {
                ParentTransactionIdDropDown.Items.Add(
                    new ListItem(_transformDef.RecordDefById(tId).RecordId, tId));
            }
        }

        private void LoadMappingGrid(string hashId)
        {
            this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, TableAdapterFactory.Get(_transformDef), hashId);
        }

        #endregion

        #region ASPX Accessors

        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection tranIds = new ListItemCollection();

            foreach (TransformRecordDefinition recDef in _transformDef)
            {
                tranIds.Add(new ListItem(recDef.RecordId, recDef.HashCode));
            }

            return tranIds;
        }

        /// <summary>
        /// The built list gets a blank clearing option at index 0, so list positions are one ahead
        /// of the record positions.
        /// </summary>
        protected ListItemCollection ParentTransactionIdentifiers()
        {
            // the parent list is built from the transaction list
            ParentTransactionIdDropDown.Items.Clear();
            ListItemCollection collItems = TransactionIdentifiers();

            //and inserting at the front a clearing option
            collItems.Insert(0, new ListItem(string.Empty, string.Empty));

            return collItems;
        }

        /// <summary>
        /// Field hashes come from the selected record, so a new grid row's hash is unique only
        /// within that record.
        /// </summary>
        protected string GenerateNewFldHash()
        {
            return _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).CreateFieldHashCode();
        }

        protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
        {
            return gridCell.CurrentRecord.GetValue(fieldName).ToString();
        }

        protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
        {
            return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
        }

        protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
        {
            return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum),
                                                  gridCell.CurrentRecord.GetValue(fieldName).ToString()));
        }

        protected List<KeyValuePair<Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        protected Control GetEditControl(string controlName)
        {
            if (FieldMappingGrid.FormEditCell != null)
            {
                return FieldMappingGrid.FormEditCell.FindControl(controlName);
            }
            return null;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        #endregion

        #region State Processors

        // in the case of a grid cell document being modified we need
        // to save information inputted directly into a valid xml element format
        private void SaveChanges()
        {
            // we need to make the conversion directly when in edit mode
            if (FieldMappingGridEditMode)
            {
                // An edit without an open form is skipped. For a new row the hash from the hidden
                // field is written first, so that new field keeps a stable identity once it
                // reaches the model.
                GridFormEditCell gridCell = FieldMappingGrid.FormEditCell;
                if (gridCell != null)
                {
                    Record currentRec = GetCurrentEditRecord();

                    // begin update on the table
                    FieldMappingGrid.Table.BeginEdit(); // starts an edit

                    // State variables - store information in our documnet/xml context
                    // set the hash id for the current field
                    if (currentRec.Kind == DisplayElementKind.AddNewRecord)
                    {
                        HiddenField hashField = gridCell.FindControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD) as HiddenField;
                        currentRec.SetValue(GlobalResources.XML_GENERIC_HASHCODE_ID, hashField.Value);
                    }

                    // transfer Input information to structures
                    TextBox nameTB = gridCell.FindControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
                    currentRec.SetValue(GlobalResources.XML_ATTR_FLD_NAME, nameTB.Text);

                    // get the type to set from our list on our combo
                    DropDownList typeDDL = gridCell.FindControl(EDIT_CTL_FLD_TYPE_DD) as DropDownList;
                    currentRec.SetValue(GlobalResources.XML_GENERIC_TYPE_ATTR, typeDDL.SelectedItem.Value);

                    // end the update
                    FieldMappingGrid.Table.EndEdit(); // finishes the edit
                }
            }

            // transfer to the model and force binding
            if (!FieldMappingGridEditMode)
            {
                SaveGridToTransform();

                // on post back the session vars dont remain / initialsised
                // therefore we have had to store a session reference to 
                // _transNode so remain
                SaveSessionVars();

            }

        }

        // get the current edit or add record from the Grid
        //  and return a usable element KeyValuePair 
        private Record GetCurrentEditRecord()
        {
            // When a new row is being added, that row is returned in preference to the row being
            // edited.
            if (FieldMappingGridEditMode)
            {
                GridFormEditCell formEditCell = FieldMappingGrid.FormEditCell;
                if (formEditCell != null)
                {
                    // called to determine where the element maps the appropriate record
                    return formEditCell.CurrentAddNewRecord == null
                               ? formEditCell.CurrentEditRecord
                               : formEditCell.CurrentAddNewRecord;
                }
            }

            return null;

        }

        // only allow tran navigation when not editing - will update panels
        private void EnableTabStrip(bool enable)
        {
            // Tabs 0 and 2 are switched off while a record is being edited, so the user cannot
            // leave the structure tab with unsaved grid changes. Tab 1 stays available.
            TransformSetupTabStrip.Items[0].Disabled = !enable;                       
            TransformSetupTabStrip.Items[2].Disabled = !enable;            
            TransformSetupTabStripUpdatePanel.Update();
        }

        // has no use at the moment ( since a simple dd has no options other than internal use) but 
        // will suffice for future needs for more options in context of transaction
        private void SaveOptions()
        {}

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
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        // deletes the childChk node entered, and all references to it from the
        // model, model must not attempt its deletion, so we call upon the tran
        // object then refresh the controls since we made changes to it, we need
        // to notify the control to refresh the sense of display of empty childChk node
        // eg; delete root childChk node of root child node.. need to refresh the nameparent id control
        // to show all childChk node but the root..
        private void DeleteAndRebindControls(string recordHashCode)
        {
            // layer 1 controls
            RevisionPropagator revd = new RevisionPropagator(TableAdapterFactory, _transformDef);
            // The delete is sent as a revision so dependent transforms lose the record too. The
            // second argument is true here, as in the confirmed destructive change path, and false
            // when a record is added.
            RecordRevision revision = new RecordRevision(RevisionType.DeleteRecord);
            revision.RecordId = _transformDef.RecordDefByHash(recordHashCode).RecordId;
            RevisionList revisions = new RevisionList();

            revisions.Add(revision);

            revd.PropagateRevision(revisions, true);

            // The current tran and its entire grid are removed
            // move this to pass to system, in turn this object
            // could delegate this call to the tran object, providing
            // the rest of this GenerateTransform intact
            TransactionIdDropDown.Items.Remove(TransactionIdDropDown.Items.FindByText(recordHashCode));
            ParentTransactionIdDropDown.Items.Remove(ParentTransactionIdDropDown.Items.FindByText(recordHashCode));

            TransactionIdDropDown.DataBind();
            SetRemoveControlStatus();
            ParentTransactionIdDropDown.DataBind();

            // since the controls are forced to bind after this operation,
            // we have to rebind the controls to a safe child 
            TransformRecordDefinition root = _transformDef[0];

            // bind the _treeNode and selecting 
            BindRecordToControls(root);
        }

        private void SaveTransactionId()
        {
            _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId = TransactionIdDropDown.Text;
        }

        private void SaveParentTransactionId()
        {
            string tranNodeHash = HeirarchyFieldDropDownValue;
            // The parent is stored by the selected item's text. ParentRecordIdSelectedIndex later
            // matches items by text, so the two must agree.
            _transformDef.RecordDefByHash(tranNodeHash).ParentRecordId = ParentTransactionIdDropDown.SelectedItem.Text;
        }

        // save our session vars - currently the _jobdef definition is the only record
        // required, since the .Net control doesn't have a session - we need to forfeit
        // on it consistently our design/model guidelines. We persist this variable
        // to the Session/JOB_DEFINITION.
        private void SaveSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(this,
                                                 IManAdmin.SESS_VAR_JOB_DEFINITION,
                                                 _jobDef);
        }

        // establish the primary transform on the ui
        private void BindSettingsToControls()
        {
            try
            {
                // errs is never filled, so the error list branch below does not run.
                ArrayList errs = new ArrayList();

                TransactionIdDropDown.DataBind();

                if (_transformDef.TransformRecordCount() > 0)
                {
                    TransformRecordDefinition tranNode = _transformDef.RecordDefByIndex(0);
                    BindRecordToControls(tranNode);

                    HeirarchyFieldDropDownValue = TransactionIdDropDown.SelectedItem.Value;
                    SetParentDataSource();                  

                    string parent = tranNode.ParentRecordId;
                    // The loop runs over the item count, which includes the blank item at index 0,
                    // so a parent in the last position is checked too.
                    for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++)
                    {
                        // get our parentId saved for the transaction
                        if (ParentTransactionIdDropDown.Items[i].Text == parent)
                        {
                            ParentTransactionIdDropDown.SelectedIndex = i;
                            break;
                        }
                    }
                }              

                SetRemoveControlStatus();

                if (errs.Count > 0)
                {
                    errs.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(errs);
                }
            }
            catch (Exception ex)
            {
                // Any bind failure is reported as an invalid definition with the cause appended,
                // and the page still renders.
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION,
                                                Environment.NewLine, ex.Message));
            }
        }

        // bind the controls to the TransformRecordDefinition here
        // now binds the tran with the grid less dependent on postback.
        private void BindRecordToControls(TransformRecordDefinition recordDef)
        {
            HeirarchyFieldDropDownValue = recordDef.HashCode;
            ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();
            SetRemoveControlStatus();
        }

        // find the parentId through the bound transform record we now use the hash coded index
        // to determine the correct record, Initially we used the selection we are 
        // binding but this failed when we selected empty recs
        // the method now searches the drop down collection to find an index that has
        // the same name as the hashcoded record id of the root record. 
        int ParentRecordIdSelectedIndex()
        {
            // An empty parent id matches the blank first item, so root records show "no parent".
            // An unknown parent gives -1.
            string pid = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).ParentRecordId;
            ListItem li = ParentTransactionIdDropDown.Items.FindByText(pid);

            if (li != null)
                return ParentTransactionIdDropDown.Items.IndexOf(li);

            return -1;
        }

        private void HandleTransformError(Exception ex)
        {
            // Job errors collected during commit are preferred over the exception message, then
            // cleared so they are not shown again on the next failure.
            if (_jobDef.Errors.Count > 0)
                HandleErrorList(new ArrayList(_jobDef.Errors));
            else
                HandleSingleError(ex.Message);

            // wipe it the job errors, we want
            // to avoid redupe
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
            ErrorReport.Display = true;
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
            ErrorReport.Display = true;
        }

        #endregion

        #region ITransformUISetup Members

        /// <summary>
        /// Receives the transform being edited and whether it is new. Page_Load dereferences
        /// _transformDef, so this must be called before the control loads; when isNew is true the
        /// initial bind of records to the drop downs is skipped.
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

        // This is set when the ASCX is loaded by the task.
        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
        {

        }

        #endregion
    }
}

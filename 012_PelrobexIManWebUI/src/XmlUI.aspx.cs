/*
 * A web user control for editing an XML-reading transform. A setup panel chooses record
 * definitions, their parent links, the XPath and namespace options. A second panel edits the
 * selected record's field mappings in a Syncfusion grid. The host passes the transform and job
 * definitions through ITransformUISetup before Page_Load, which hands the transform to the child
 * controls and binds settings on the first load. The selected record's hash code and the grid's
 * edit mode live in view state, so each postback finds its record again. Field edits go from the
 * form edit cell into the grid's DataTable and back into the transform through
 * TableTransformAdapter, while record additions, deletions and preview differences go through
 * RevisionPropagator and are signalled to descendant transforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows;
using Syncfusion.Grouping;
using Table = Syncfusion.Grouping.Table;

using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.InternalServices.Client;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;
using System.Web;
using System.Data;

namespace Pelrobex.IManWebUI
{
    public partial class XMLReader : System.Web.UI.UserControl, ITransformUISetup
    {
        private const string SESSION_VAR_PREFIX = "XMLReaderTransform"; // prepended session variables to make them unique to parent user Control
        /// <summary>
        /// View-state keys for the edit-mode flag and for the hash code of the record being shown;
        /// both survive postbacks, which plain fields of this control do not.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "XMLReaderTransformFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "XMLReaderTransformHeirarchyFieldDropDownValue";

        /// <summary>
        /// True while the grid's form edit cell holds an unsaved add or edit, and false when the
        /// key was never stored. SaveChanges, SaveRecordButton_Click and the delete-field button
        /// all branch on it, and Table_CurrentRecordContextChange keeps it true when a field name
        /// is rejected.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object value = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return value == null ? false : (bool)value;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
            }
        }

        /// <summary>
        /// IDs of the controls inside the grid's form edit template, looked up with FindControl
        /// when an edit is validated or saved.
        /// </summary>
        private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
        private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
        private const string EDIT_CTL_FLD_TYPE_DD = "FieldTypeDropDown";
        private const string EDIT_CTL_FLD_XPATH_TB = "XPathTB";
        private const string EDIT_CTL_FLD_ISRELATIVE_CHK_BOX = "RelativeXPathChkBox";

        private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";
        /// <summary>
        /// Compared with a bar button's tooltip to tell the delete-field form button apart from
        /// other form buttons.
        /// </summary>
        private const string FLD_MAP_GRID_BTN_DLT_FLD = "Delete Field";

        /// <summary>
        /// Set through ITransformUISetup.Transform; when true, the first load skips binding
        /// existing settings to the controls.
        /// </summary>
        private bool _isNewTransform = false;
        private JobDefinition.JobDefinition _jobDef;

        protected Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected IOControllerCoordinator IOControllerCoordinator;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected XmlNameSpaceDeclarer XmlNamespaceDeclarer;

        protected UpdatePanel ButtonP1UpdatePanel;
        protected Button Button2;
        protected Button Button1;
        protected Button CloseChangesButton;
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        protected UpdatePanel TransactionSetupUpdatePanel;
        protected Panel TransactionSetupPanel;
        protected TextBox XMLInitPathTextBox;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CheckBox GenerateRecordDefinitionsCB;
        protected TextBox NewTranIDTextBox;
        protected RegularExpressionValidator TranIdRegExValidator;
        protected Button AddNewTranButton;
        protected DropDownList TransactionIdDropDown;
        protected DropDownList ParentTransactionIdDropDown;
        protected Button EditRecordButton;
        protected Pelrobex.IManWebUI.Controls.DeleteWithConfirmButton DeleteButton;
        protected UpdatePanel ButtonP2UpdatePanel;
        protected Button RefreshPreviewButton;
        protected Button Button3;
        protected Button Button4;
        protected UpdatePanel FieldMappingGridUpdatePanel;
        protected Panel FieldMappingPanel;
        protected TextBox RecordXPathTextBox;
        protected Panel ControllerPathPanel;
        protected TextBox SteppableControllerPathTB;
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        protected SaveCallBackControl DeleteFieldCallBack;
        protected UpdatePanel ButtonP2FieldGridUpdatePanel;
        protected Button SaveRecordButton;
        protected Button CancelRecordButton;
        protected AuditControl AuditControl;
        protected UpdatePanel FldMapButtonUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        /// <summary>
        /// Validation text for the name field, set by ValidateFieldName and written into the edit
        /// template's label at PreRender. As a plain field it is not kept between requests, so the
        /// label shows a message only on the request where validation failed.
        /// </summary>
        private string _nameFieldExceptionText;

        private TransformDefinition _transformDef;
        private IReadInitiator _readInitiator;

        private bool TransactionControlsPopulated
        {
            get { return FieldMappingGrid.DataSource != null; }
        }

        public TableTransformAdapter TableTransformAdapter
        {
            get;
            set;
        }

        public TableAdapterFactory TableAdapterFactory
        {
            get;
            set;
        }

        /// <summary>
        /// Hash code of the record definition the screen currently shows, or empty until a record
        /// is bound. Most record lookups in this control pass this value to RecordDefByHash, so it
        /// has to name an existing record before they run.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object value = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                return value != null ? (string)value : string.Empty;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
            }
        }

        /// <summary>
        /// Created on first use from TableAdapterFactory for the current transform and reused for
        /// the rest of the request; _transformDef must be set before this is read.
        /// </summary>
        public IReadInitiator ReadInitiator
        {
            get
            {
                if (_readInitiator == null)
                {
                    _readInitiator = (IReadInitiator)TableAdapterFactory.Get(_transformDef);
                }
                return _readInitiator;
            }
        }

        /// <summary>
        /// True when the transform's IO controller is the HTTP type; the steppable path box is read
        /// and written only then, and every GetSteppableAttribute call sits behind this check.
        /// </summary>
        protected bool SteppableIOController
        {
            get { return _transformDef.IOController.Type == IOControllerType.eHttpController; }
        }

        public Pelrobex.Data.Transform.IOC.IOControllerFactory IOControllerFactory { get; set; }

        #region Page Events


        /// <summary>
        /// _transformDef must already be set through ITransformUISetup.Transform, since it is
        /// handed to each child control first. On the first load, existing settings are bound only
        /// for a transform that is not new. On every load the grid is reloaded, and only then is a
        /// postback aimed at the grid's update panel handled, so that handling finds the data
        /// source in place.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.ErrorReport = ErrorReport;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                if (!_isNewTransform)
                {
                    BindSettingsToControls();
                }

                AuditControl.DataBind();
                TransformPriorityControl.DataBind();
                DescriptionControl.DataBind();
                TranformModelSignaler.DataBind();
            }

            InitialiseFieldGrid();
            ControllerPathPanel.DataBind();
            ProcessPostBack();
        }

        /// <summary>
        /// Reads the standard ASP.NET postback target. A postback whose target is the field grid's
        /// update panel reloads the grid for the current record. A missing target is treated as
        /// empty, so other requests fall through unchanged.
        /// </summary>
        private void ProcessPostBack()
        {
            string parameter = Request.Params.Get("__EVENTTARGET");
            string argument = Request.Params.Get("__EVENTARGUMENT");
            parameter = (parameter == null) ? string.Empty : parameter;

            if (parameter == FieldMappingGridUpdatePanel.UniqueID)
            {
                LoadMappingGrid(HeirarchyFieldDropDownValue);
            }
        }

        protected void Page_Unload(object sender, System.EventArgs e)
        {
        }

        #endregion

        #region Event Handlers

        #region Button Events

        /// <summary>
        /// Writes pending screen values into the transform, commits them, then opens a new
        /// transaction for further edits. A failure goes to HandleTransformError, which prefers the
        /// job definition's collected errors over the exception text.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                CommitPendingChanges();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                this.HandleTransformError(ex);
            }
        }

        /// <summary>
        /// Copies pending edits, then asks the read initiator for a revision list, passing the
        /// hierarchy type read from the transform's options. When revisions come back, child
        /// transforms are signalled and any revision messages are shown in a confirm dialog. The
        /// list is kept in the dialog's Tag for DestructiveChangesSaveCallBack_Confirm.
        /// </summary>
        protected void RefreshPreview_Click(object sender, System.EventArgs e)
        {
            try
            {
                CommitPendingChanges();

                // get collection of records that will need to be deleted
                // if the generate records checkbox is checked

                if (GenerateRecordDefinitionsCB.Checked && _transformDef.RecordIdList().Count > 0)
                {
                    List<string> deleteMessageList = new List<string>();
                    foreach (TransformRecordDefinition recDef in _transformDef)
                    {
                        deleteMessageList.Add(String.Format(IManAdmin.RECORD_WILL_BE_DELETED, recDef.RecordId));
                    }
                    return;
                }

                if (this.ReadInitiator.IsValidReadController())
                {
                    RevisionList revisionList;

                    revisionList = this.ReadInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));

                    List<string> messageList = new List<string>();
                    // An empty revision list means nothing would change, so the preview is
                    // refreshed at once and neither a dialog nor a child signal is raised.
                    if (revisionList.Count == 0)
                    {
                        this.DisplayResults();
                        return;
                    }

                    // Only revisions that carry a message are listed in the dialog, but the full
                    // list, including revisions without a message, is what goes into the Tag.
                    foreach (RecordRevision temp in revisionList)
                    {
                        if (!string.IsNullOrEmpty(temp.Message))
                        {
                            messageList.Add(temp.Message);
                        }
                    }
                    // Child transforms are signalled here, before the user confirms; any non-empty
                    // list reaches this call.
                    TriggerChildTransformUIRefresh(revisionList);

                    if (messageList.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(messageList);
                        DestructiveChangesSaveCallBack.Tag = revisionList;
                        DestructiveChangesSaveCallBack.ShowSave(null);
                    }
                }

            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// BeginEdit marks the grid as editing. At EndEdit the name typed in the form is checked.
        /// On failure the end is cancelled and edit mode stays on, which stops SaveChanges from
        /// writing to the transform and keeps the record panel open in SaveRecordButton_Click.
        /// </summary>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            if (e.Action == CurrentRecordAction.BeginEditCalled)
            {
                FieldMappingGridEditMode = true;
                return;
            }

            if (e.Action == CurrentRecordAction.EndEditCalled)
            {
                bool fieldNameFailsValidation;

                ValidateFieldName(e.Record.Kind, out fieldNameFailsValidation);
                if (fieldNameFailsValidation)
                {
                    FieldMappingGridEditMode = true;
                    e.Cancel = true;
                    return;
                }
                FieldMappingGridEditMode = false;
            }
        }

        /// <summary>
        /// Only edit and add-new cells of the Type column become a combo box filled with the field
        /// type list; display cells keep their normal style.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellStyleInfoEventArgs e)
        {
            if (e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.EditCell
                || e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AddNewCell)
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    e.Style.DataSource = this.GetFieldTypeList();
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        /// <summary>
        /// Runs after the delete-field confirm dialog. On save, the grid's current record is
        /// removed, the remaining rows are written into the transform, and the grid is rebuilt from
        /// the transform so it shows the stored state. Any other callback type leaves the grid
        /// unchanged.
        /// </summary>
        protected void DeleteFieldCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
            {
                (FieldMappingGrid.Table as Table).DeleteRecord((FieldMappingGrid.Table as Table).CurrentRecord);
                this.SaveGridToTransform();
                LoadMappingGrid(HeirarchyFieldDropDownValue);
                FieldMappingGridUpdatePanel.Update();
            }
        }

        /// <summary>
        /// The view-state hash still names the previously shown record at this point, so its parent
        /// selection is stored on that record before the hash switches to the new one. Swapping
        /// these steps would put the old parent selection on the newly chosen record.
        /// </summary>
        protected void TransactionIdDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                string oldRecordHashId = HeirarchyFieldDropDownValue;
                if (_transformDef.HasRecordByHash(oldRecordHashId))
                {
                    //Save parent on record
                    SetParentIdOnRecord(_transformDef.RecordDefByHash(oldRecordHashId), ParentTransactionIdDropDown.SelectedItem.Value);
                }

                HeirarchyFieldDropDownValue = TransactionIdDropDown.SelectedItem.Value;

                // The parent list is rebound before its index is set, so the index is found among
                // the fresh items.
                ParentTransactionIdDropDown.DataBind();
                ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();

                TransformRecordDefinition newRecord = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
                RecordXPathTextBox.Text = newRecord.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);

                if (SteppableIOController)
                {
                    string attributeName = this.GetSteppableAttribute();
                    SteppableControllerPathTB.Text = newRecord.Attributes.AttributeByName(attributeName);
                }

                this.SetRemoveControlStatus();
            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// AddNew enters edit mode, Update and Save write the form through SaveChanges, and Cancel
        /// only clears the flag. The delete form button opens the confirm dialog only when no edit
        /// is in progress and a row is current; the deletion itself happens in
        /// DeleteFieldCallBack_Save.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
        {
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.AddNewButton)
            {
                FieldMappingGridEditMode = true;
                return;
            }
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.UpdateButton)
            {
                SaveChanges();
                return;
            }
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveButton)
            {
                SaveChanges();
                return;
            }
            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CancelButton)
            {
                FieldMappingGridEditMode = false;
                return;
            }

            if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.FormButton
                && !FieldMappingGridEditMode
                && (FieldMappingGrid.Table as Table).CurrentRecord != null
                && e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_DLT_FLD)
            {
                DeleteFieldCallBack.ShowSave(null);
            }
        }
        #endregion

        /// <summary>
        /// Cancelling and marking these events as handled keeps the grid from applying adds and
        /// updates through its data source control. Field values reach the transform only through
        /// SaveChanges and SaveGridToTransform.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowAdding(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowAddingEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// The label lives inside the form edit cell, so it can be filled only when that cell
        /// exists at PreRender. The cast expects the template to hold a Label with that ID.
        /// </summary>
        protected void FieldMappingGrid_PreRender(object sender, EventArgs e)
        {
            if (FieldMappingGrid.FormEditCell != null)
            {
                (FieldMappingGrid.FormEditCell.FindControl(EDIT_CTL_NAME_FLD_EXCEPT_LBL) as Label).Text = _nameFieldExceptionText;
            }
        }

        /// <summary>
        /// On save, the revision list that RefreshPreview_Click stored in the Tag is propagated
        /// through RevisionPropagator, and the setup panel is redrawn.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                ITransformTableAdapter tAdapter = TableAdapterFactory.Get(_transformDef);
                if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    RevisionPropagator revPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
                    revPropagator.PropagateRevision((RevisionList)e.Tag, true);
                    TransactionSetupUpdatePanel.Update();
                }
            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// On save, every record definition is removed, the setup controls are rebound, and child
        /// transforms are signalled with the list from the Tag. The generate checkbox is cleared
        /// whatever the user chose, so the next refresh takes the normal path.
        /// </summary>
        protected void DestructiveRecordGeneration_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    RevisionList revList = (RevisionList)e.Tag;
                    _transformDef.DeleteAllRecords();
                    GenerateRecordsFromFile();
                    TriggerChildTransformUIRefresh(revList);
                }
                GenerateRecordDefinitionsCB.Checked = false;
            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }
         
        /// <summary>
        /// This method write a mapping for the 
        /// new record in the memory but does not 
        /// make any changes to the underlying data provider.
        /// </summary>
        /// <param name="sender">source </param>
        /// <param name="e">event args</param>
        protected void AddNewTranButton_Click(object sender, System.EventArgs e)
        {
            // Whitespace is trimmed. An empty id, or one already shown in the dropdown, skips
            // creation, and the loop below then only selects the matching item. For example,
            // entering an id that already exists selects that record and makes its hash the
            // current one.
            string newTransactionId = NewTranIDTextBox.Text.Trim();
            string hashId = string.Empty;
            string parentHashId = string.Empty;
            if (!string.IsNullOrEmpty(newTransactionId) && TransactionIdDropDown.Items.FindByText(newTransactionId) == null)
            {
                // The parent stays empty, making a root record, only when the parent dropdown has
                // no items. Otherwise the record shown now becomes the parent. When the view-state
                // hash names no record, the first root record is used instead, which needs at
                // least one root record to exist.
                if (ParentTransactionIdDropDown.Items.Count > 0)
                {
                    //get parent hash using current record
                    if (_transformDef.HasRecordByHash(HeirarchyFieldDropDownValue))
                    {
                        parentHashId = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId;
                    }
                    else
                    {
                        //if no record creates just use root
                        parentHashId = _transformDef.TransformRecordsByParent(string.Empty)[0].RecordId;
                    }
                }

                //Create a new TransformRecordDefinition
                TransformRecordDefinition newTransform = _transformDef.CreateTransformRecord(newTransactionId, parentHashId);
                // New records start with the relative-path flag set and an empty XPath, to be
                // filled in on the record panel.
                newTransform.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
                newTransform.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);

                // The new id and its parent id go into a NewRecord revision, so the addition
                // passes through the same propagator as other record revisions.
                RecordRevision recordRevision = new RecordRevision(RevisionType.NewRecord);

                recordRevision.RecordId = newTransactionId;
                recordRevision.ParentId = parentHashId;

                RevisionPropagator revManager = new RevisionPropagator(TableAdapterFactory, _transformDef);
                revManager.PropagateRevision(recordRevision, false);

                // BindRecordToControls already stores the new hash in view state; the dropdown
                // item added next carries the same hash as its value.
                BindRecordToControls(newTransform);
                hashId = newTransform.HashCode;
                TransactionIdDropDown.Items.Add(new ListItem(newTransactionId, hashId));
            }

            // move control to the newly created
            for (int i = 0; i < TransactionIdDropDown.Items.Count; i++)
            {
                if (TransactionIdDropDown.Items[i].Text == newTransactionId)
                {
                    TransactionIdDropDown.SelectedIndex = i;
                    hashId = TransactionIdDropDown.Items[i].Value;
                    break;
                }
            }

            ParentTransactionIdDropDown.DataBind();
            for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++)
            {
                if (ParentTransactionIdDropDown.Items[i].Value == parentHashId)
                {
                    ParentTransactionIdDropDown.SelectedIndex = i;
                    break;
                }
            }
            // When no item matched, hashId is still empty here, so the view-state selection
            // is kept.
            if (!string.IsNullOrEmpty(hashId))
            {
                HeirarchyFieldDropDownValue = hashId;
            }
        }

        /// <summary>
        /// This method triggers the swap from 
        /// the setup panel to the edit panel
        /// It along with the swap generated the mapping grid
        /// for the selected parent.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void EditRecordButton_Click(object sender, System.EventArgs e)
        {
            // The grid is left alone when no record is selected. Otherwise options are saved
            // first, then the grid is built for the selected record, reset to its first page and
            // shown in place of the setup panel. The tab strip call runs in both cases.
            if (TransactionIdDropDown.SelectedIndex != -1)
            {
                SaveOptions();
                this.UpdateMappingGrid();
                FieldMappingGrid.CurrentPage = 1;
                ToggleSetupEditHeirarchyPanel(true);
            }

            //Enable heir mode
            EnableTabStrip(false);
        }

        /// <summary>
        /// This method triggers the swap from 
        /// the edit panel to the setup panel.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void SaveRecordButton_Click(object sender, System.EventArgs e)
        {
            // SaveChanges can leave the grid in edit mode when a field name fails validation; the
            // record panel then stays open so the user can correct it. Only after a save that ends
            // edit mode are the parent id and record attributes written and the setup panel shown
            // again.
            SaveChanges();

            if (!FieldMappingGridEditMode)
            {
                SaveParentTransactionId();
                SaveRecordAttributes(_transformDef.RecordDefByHash(HeirarchyFieldDropDownValue));
                ToggleSetupEditHeirarchyPanel(false);

                //disable heir mode
                EnableTabStrip(true);
            }
        }

        /// <summary>
        /// An edit in progress is cancelled on the grid table first, so unsaved form values are
        /// dropped and the edit flag does not carry over to the next visit to the panel.
        /// </summary>
        protected void CancelRecordButton_Click(object sender, System.EventArgs e)
        {
            if (FieldMappingGridEditMode)
            {
                (FieldMappingGrid.Table as Table).CancelEdit();
                FieldMappingGridEditMode = false;
            }

            ToggleSetupEditHeirarchyPanel(false);

            //disable heir mode
            EnableTabStrip(true);
        }

        /// <summary>
        /// Deletes the record whose hash is held in view state; errors are reported instead of
        /// thrown.
        /// </summary>
        protected void DeleteRecordsSaveCallBack_Confirm(object sender, System.EventArgs e)
        {
            try
            {
                DeleteAndRebindControls(HeirarchyFieldDropDownValue);
            }
            catch (Exception ex)
            {
                this.HandleSingleError(ex.Message);
            }
        }
        #endregion

        #region Display Results Step

        /// <summary>
        /// The job's validator runs over the whole job before the preview is refreshed for this
        /// transform's hash. The preview reports into the same error report as this control.
        /// </summary>
        private void DisplayResults()
        {
            // Validate the ids are unique
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            this.PreviewGridControl.ErrorReport = this.ErrorReport;
            this.PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        #endregion

        #region Generate Records 
        private void GenerateRecordsFromFile()
        {
            BindSettingsToControls();
        }
        #endregion

        #region Data Processing Methods
        /// <summary>
        /// The parent dropdown and the delete button are disabled only when there is more than one
        /// record and the shown record is the first. For example, with three records and the first
        /// selected, both are disabled; with a single record they stay enabled.
        /// </summary>
        private void SetRemoveControlStatus()
        {
            bool isEnabled = _transformDef.TransformRecordCount() <= 1 ||
                HeirarchyFieldDropDownValue != _transformDef.RecordDefByIndex(0).HashCode;

            ParentTransactionIdDropDown.Enabled = isEnabled;
            DeleteButton.Enabled = isEnabled;
        }

        /// <summary>
        /// Leaves failsValidation false when there is no name box to read. An empty trimmed name
        /// fails with an asterisk. A name already used by another field of the current record fails
        /// with the duplicate message. The hidden hash field identifies the row being edited, so a
        /// field that keeps its own name passes.
        /// </summary>
        private void ValidateFieldName(DisplayElementKind recordType, out bool failsValidation)
        {
            failsValidation = false;

            TextBox fldNameTB = GetEditControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
            if (fldNameTB == null) return;

            string fieldName = fldNameTB.Text.Trim();

            if (fieldName == string.Empty)
            {
                _nameFieldExceptionText = "*";
                failsValidation = true;
                return;
            }

            TransformRecordDefinition transRec = _transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue);
            string hashId = ((HiddenField)GetEditControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD)).Value;
            foreach (TransformRecordField rec in transRec)
            {
                if (rec.Name == fieldName && rec.HashCode != hashId)
                {
                    _nameFieldExceptionText = IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
                    failsValidation = true;
                    return;
                }
            }
        }

        private void SetHeirarchyDropDownStatus()
        {
            bool enabled = true;
            if (_transformDef.ChildrenTransforms.Count > 0)
            {
                enabled = false;
            }
            else if (_transformDef.TransformRecordsByParent(HeirarchyFieldDropDownValue).Count != 0)
            {
                enabled = false;
            }
            else if (_transformDef.TransformRecordsByParent(string.Empty).Count > 1)
            {
                enabled = false;
            }

            TransactionIdDropDown.Enabled = enabled;
        }
        private void SetParentIdOnRecord(TransformRecordDefinition recDef, string parentId)
        {
            recDef.ParentRecordId = parentId;
        }

        /// <summary>
        /// Only one of the setup and field mapping panels is visible at a time; both update panels
        /// are refreshed so the swap shows in a partial postback.
        /// </summary>
        private void ToggleSetupEditHeirarchyPanel(bool showEditPanel)
        {
            this.TransactionSetupPanel.Visible = !showEditPanel;
            this.FieldMappingPanel.Visible = showEditPanel;
            this.TransactionSetupUpdatePanel.Update();
            this.FieldMappingGridUpdatePanel.Update();
        }

        /// <summary>
        /// Finds the record by the dropdown's text, its record id, rather than by hash, then builds
        /// the grid table for it through the read initiator.
        /// </summary>
        private void UpdateMappingGrid()
        {
            string recordName = this.TransactionIdDropDown.SelectedItem.Text;
            string hashId = string.Empty;

            TransformRecordDefinition recDef = _transformDef[recordName];

            hashId = recDef.HashCode;
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef,
                              (ITransformTableAdapter)this.ReadInitiator, recDef, hashId);
        }

        /// <summary>
        /// The blank first item stands for no parent. Every record follows, with its record id as
        /// both text and value.
        /// </summary>
        private void SetParentDataSource()
        {
            ParentTransactionIdDropDown.Items.Clear();
            //Add none item
            ParentTransactionIdDropDown.Items.Add(new ListItem(string.Empty, string.Empty));

            foreach (string recordId in _transformDef.RecordIdList())
            {
                ParentTransactionIdDropDown.Items.Add(new ListItem(_transformDef.RecordDefById(recordId).RecordId,recordId));
            }
        }

        /// <summary>
        /// Builds the grid table for the record with this hash code; used on every request and
        /// after a field is deleted.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef,
                                     (ITransformTableAdapter)this.ReadInitiator, hashId);
        }
        #endregion

        #region Webform helper methods
        /// <summary>
        /// Each item shows a record id and carries the record's hash code as its value, the same
        /// shape as the items AddNewTranButton_Click adds.
        /// </summary>
        protected ListItemCollection TransactionIdentifiers()
        {
            ListItemCollection items = new ListItemCollection();

            foreach (TransformRecordDefinition rec in _transformDef)
            {
                items.Add(new ListItem(rec.RecordId, rec.HashCode));
            }

            return items;
        }

        /// <summary>
        /// Clears the dropdown's current items, then returns the record list with a blank first
        /// entry for no parent.
        /// </summary>
        protected ListItemCollection ParentTransactionIdentifiers()
        {
            ParentTransactionIdDropDown.Items.Clear();
            ListItemCollection items = TransactionIdentifiers();
            items.Insert(0, new ListItem(string.Empty, string.Empty));
            return items;
        }

        /// <summary>
        /// Asks the current record for a new field hash. SaveChanges copies the hidden hash field
        /// into rows added through the form, so each new field gets one.
        /// </summary>
        protected string GenerateNewFldHash()
        {
            return _transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue).CreateFieldHashCode();
        }

        /// <summary>
        /// Reads a column of the row in the form edit cell as text; a null value would throw here.
        /// </summary>
        protected string GetFieldText(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell)
        {
            return gridCell.CurrentRecord.GetValue(fieldName).ToString();
        }

        protected bool GetBoolFieldValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell)
        {
            return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
        }

        /// <summary>
        /// The grid holds the field type as its description text; this turns it back into the
        /// enum's integer value.
        /// </summary>
        protected int GetTypeDropDownValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell)
        {
            return Convert.ToInt32(
                ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum)
                                 , gridCell.CurrentRecord.GetValue(fieldName).ToString()
                             ));
        }

        protected List<KeyValuePair<System.Enum, string>> GetFieldTypeList()
        {
            return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
        }

        /// <summary>
        /// Returns null when the grid is not showing a form edit cell.
        /// </summary>
        protected System.Web.UI.Control GetEditControl(string controlName)
        {
            if (FieldMappingGrid.FormEditCell != null)
                return FieldMappingGrid.FormEditCell.FindControl(controlName);

            return null;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }
        #endregion

        #region Data Access Methods

        /// <summary>
        /// Works in two phases. In edit mode the form's controls are copied into the grid record
        /// between BeginEdit and EndEdit, and new rows also get the hash from the hidden field.
        /// EndEdit can trigger name validation, which may keep edit mode on, so the flag is tested
        /// again before the grid's table is written back to the transform.
        /// </summary>
        private void SaveChanges()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell formEditCell;
            Record recordEdit;

            if (FieldMappingGridEditMode)
            {
                formEditCell = FieldMappingGrid.FormEditCell;
                if (formEditCell != null)
                {
                    recordEdit = GetCurrentEditRecord();
                    DisplayElementKind formElementKind = recordEdit.Kind;

                    (this.FieldMappingGrid.Table as Table).BeginEdit();
                    if (recordEdit.Kind == DisplayElementKind.AddNewRecord)
                    {
                        HiddenField hashField = formEditCell.FindControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD) as HiddenField;
                        recordEdit.SetValue(GlobalResources.XML_GENERIC_HASHCODE_ID, hashField.Value);
                    }

                    TextBox tb = formEditCell.FindControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
                    recordEdit.SetValue(GlobalResources.XML_ATTR_FLD_NAME, tb.Text);

                    DropDownList ddl = formEditCell.FindControl(EDIT_CTL_FLD_TYPE_DD) as DropDownList;
                    recordEdit.SetValue(GlobalResources.XML_GENERIC_TYPE_ATTR, ddl.SelectedItem.Value);

                    CheckBox cb = formEditCell.FindControl(EDIT_CTL_FLD_ISRELATIVE_CHK_BOX) as CheckBox;
                    recordEdit.SetValue(GlobalResources.XML_ATTR_XML_READ_REL_PATH, cb.Checked);

                    tb = formEditCell.FindControl(EDIT_CTL_FLD_XPATH_TB) as TextBox;
                    recordEdit.SetValue(GlobalResources.XML_ATTR_XML_READ_XPATH, tb.Text);

                    (this.FieldMappingGrid.Table as Table).EndEdit();
                }
            }


            if (!FieldMappingGridEditMode)
            {
                //write changes back to underlying repository
                SaveGridToTransform();
            }
        }

        /// <summary>
        /// Prefers the add-new record, so a row being added wins over the row under edit; returns
        /// null outside edit mode or when there is no form cell.
        /// </summary>
        private Record GetCurrentEditRecord()
        {
            if (FieldMappingGridEditMode)
            {
                Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell formEditCell = FieldMappingGrid.FormEditCell;

                if (formEditCell != null)
                {
                    return (formEditCell.CurrentAddNewRecord == null) ? formEditCell.CurrentEditRecord : formEditCell.CurrentAddNewRecord;
                }
            }
            return null;
        }

        /// <summary>
        /// The tab flags disable the first and third tabs while a record is edited and always leave
        /// the second enabled. The record Save and Cancel buttons get the opposite state to those
        /// tabs. A new GUID in each script key keeps repeated calls in one request from being
        /// dropped as duplicate registrations. The script does nothing when the client layout
        /// object is absent.
        /// </summary>
        private void EnableTabStrip(bool enable)
        {
            TransformLayoutModel tLayout = new TransformLayoutModel();
            tLayout.TabsEnabled = new bool[] { enable, true, enable };
            List<CtlEnable> ctls = new List<CtlEnable>();

            ctls.Add(new CtlEnable { Id = SaveRecordButton.ClientID, Enabled = !enable });
            ctls.Add(new CtlEnable { Id = CancelRecordButton.ClientID, Enabled = !enable });
            tLayout.Controls = ctls;

            string layoutJson = Pelrobex.Utils.Xml.JSONConverter.SerializeObject(tLayout);
            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + layoutJson + "); };";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// The relative-path flag is stored as "1" and the box's text as the record XPath; the
        /// steppable path is written only for the HTTP controller.
        /// </summary>
        private void SaveRecordAttributes(TransformRecordDefinition recDef)
        {
            recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, "1");
            recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, RecordXPathTextBox.Text);

            if (SteppableIOController)
            {
                recDef.SetAttribute(this.GetSteppableAttribute(), SteppableControllerPathTB.Text);
            }
        }

        /// <summary>
        /// Writes the init path text and the declared namespaces into the transform's options.
        /// </summary>
        private void SaveOptions()
        {
            _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, XMLInitPathTextBox.Text, false);
            _transformDef.Options.SetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT, XmlNamespaceDeclarer.Namespaces, true);
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // The transform id and child controls are saved first, the selected record's id last.
            // SaveTransactionId needs a selected dropdown item and a record for the view-state
            // hash.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            IOControllerCoordinator.Save();
            SaveTransactionId();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // An empty hash means no record has been chosen yet, so no grid is built.
            if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// Sends a single DeleteRecord revision for the record through the propagator, then rebinds
        /// the dropdowns and shows the first remaining record. _transformDef[0] needs at least one
        /// record to remain after the delete.
        /// </summary>
        private void DeleteAndRebindControls(string recordHashCode)
        {

            RevisionPropagator revPropagator = new RevisionPropagator(TableAdapterFactory, _transformDef);
            RecordRevision recordRevision = new RecordRevision(RevisionType.DeleteRecord);
            recordRevision.RecordId = _transformDef.RecordDefByHash(recordHashCode).RecordId;
            RevisionList revisionCollection = new RevisionList();
            revisionCollection.Add(recordRevision);
            revPropagator.PropagateRevision(revisionCollection, true);

            TransactionIdDropDown.Items.Remove(TransactionIdDropDown.Items.FindByText(recordHashCode));
            
            ParentTransactionIdDropDown.Items.Remove(ParentTransactionIdDropDown.Items.FindByText(recordHashCode));

            TransactionIdDropDown.DataBind();
            SetRemoveControlStatus();

            ParentTransactionIdDropDown.DataBind();
            TransformRecordDefinition recDef = _transformDef[0];
            BindRecordToControls(recDef);
        }

        /// <summary>
        /// Writes the grid's DataTable into the transform when the grid has one. Child transforms
        /// are signalled either way, because the call passes no revision list.
        /// </summary>
        private void SaveGridToTransform()
        {
            DataTable fieldsTable = (DataTable)FieldMappingGrid.DataSource;
            if (fieldsTable != null)
            {
                ITransformTableAdapter adapter = TableAdapterFactory.Get(_transformDef);
                this.TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, fieldsTable, true);
            }
            TriggerChildTransformUIRefresh();
        }

        /// <summary>
        /// Renames the shown record to the dropdown text and repoints its children. For example,
        /// renaming HDR to HEADER changes every ParentRecordId of HDR to HEADER, so the hierarchy
        /// stays linked.
        /// </summary>
        private void SaveTransactionId()
        {
            string hashId = HeirarchyFieldDropDownValue;
            string newTranId = TransactionIdDropDown.SelectedItem.Text;

            TransformRecordDefinition recDef = _transformDef.RecordDefByHash(hashId);

            string oldTranId = recDef.RecordId;
            recDef.RecordId = newTranId;


            if (oldTranId != newTranId)
            {
                foreach (TransformRecordDefinition transRecDef in _transformDef)
                {
                    if (transRecDef.ParentRecordId == oldTranId)
                        transRecDef.ParentRecordId = newTranId;
                }
            }
        }

        /// <summary>
        /// The parent is stored by the selected item's text, its record id. The blank item stores
        /// an empty id, which makes the record a root.
        /// </summary>
        private void SaveParentTransactionId()
        {
            string hashId = HeirarchyFieldDropDownValue;
            string parentTranId = ParentTransactionIdDropDown.SelectedItem.Text;

            TransformRecordDefinition recDef = _transformDef.RecordDefByHash(hashId);

            recDef.ParentRecordId = parentTranId;
        }

        /// <summary>
        /// Fills the setup panel from the transform. With at least one record, the first record is
        /// bound and the view-state hash is taken from the transaction dropdown's selection. The
        /// parent list is then rebuilt and the record's parent is selected by text. Any exception
        /// is reported with the invalid-definition message instead of being thrown.
        /// </summary>
        private void BindSettingsToControls()
        {
            try
            {
                ArrayList exceptionList = new ArrayList();
                XMLInitPathTextBox.Text = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
                IOControllerCoordinator.TransformDefinition = _transformDef;
                IOControllerCoordinator.DataBind();

                TransactionIdDropDown.DataBind();

                if (_transformDef.TransformRecordCount() > 0)
                {
                    TransformRecordDefinition recDef = _transformDef.RecordDefByIndex(0);
                    BindRecordToControls(recDef);
                    HeirarchyFieldDropDownValue = TransactionIdDropDown.SelectedItem.Value;
                    
                    SetParentDataSource();

                    string parentRecord = recDef.ParentRecordId;
                    // The loop runs over the item count, which includes the blank first item, so
                    // every record item is covered.
                    for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++)
                    {
                        if (ParentTransactionIdDropDown.Items[i].Text == parentRecord)
                        {
                            ParentTransactionIdDropDown.SelectedIndex = i;
                            break;
                        }
                    }
                }

                this.XmlNamespaceDeclarer.Namespaces = _transformDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT);
                SetRemoveControlStatus();

                if (exceptionList.Count > 0)
                {
                    exceptionList.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(exceptionList);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, System.Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Stores the record's hash first, because the parent index lookup and the delete-control
        /// status both read that hash.
        /// </summary>
        private void BindRecordToControls(TransformRecordDefinition recordDef)
        {
            HeirarchyFieldDropDownValue = recordDef.HashCode;

            ParentTransactionIdDropDown.SelectedIndex = ParentRecordIdSelectedIndex();
            SetRemoveControlStatus();
            bool isRelative = true;
            int relConverted = 0;
            string attrValue = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH);
            /* Isrelative attribute can be bool or numeric */
            if (!Boolean.TryParse(attrValue, out isRelative))
            {
                if (Int32.TryParse(attrValue, out relConverted))
                {
                    isRelative = Convert.ToBoolean(relConverted);
                }
            }
            RecordXPathTextBox.Text = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);

            if (SteppableIOController)
            {
                string attributeName = this.GetSteppableAttribute();
                SteppableControllerPathTB.Text = recordDef.Attributes.AttributeByName(attributeName);
            }
        }

        /// <summary>
        /// The factory result is cast with as; every caller reaches this only for the HTTP
        /// controller.
        /// </summary>
        private string GetSteppableAttribute()
        {
            SteppableIOController controller = IOControllerFactory.Get(_transformDef) as SteppableIOController;
            return controller.SteppableAttribute;
        }

        /// <summary>
        /// Matches the parent by text. A root record's empty parent id matches the blank first
        /// item, giving index 0. An id not in the list gives -1, which clears the selection.
        /// </summary>
        private int ParentRecordIdSelectedIndex()
        {
            string currentParentRecordHashCode = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).ParentRecordId;
            ListItem item = ParentTransactionIdDropDown.Items.FindByText(currentParentRecordHashCode);

            return item != null ? ParentTransactionIdDropDown.Items.IndexOf(item) : -1;
        }
        #endregion

        #region Child Transform Refresh
        /// <summary>
        /// Called without a list, as after a grid save, it always signals. With a list it signals
        /// only when the list has entries. The signal carries the hashes of all descendant
        /// transforms.
        /// </summary>
        private void TriggerChildTransformUIRefresh(RevisionList revisionList = null)
        {
            if (revisionList == null || revisionList.Count > 0)
            {
                this.TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
            }
        }
        #endregion

        #region Handle Errors
        /// <summary>
        /// Job-level errors, when present, are reported instead of the exception text. They are
        /// cleared afterwards so a later error does not show them again.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new ArrayList(_jobDef.Errors));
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
        #region TransformUISetup Members

        /// <summary>
        /// Called by the host before Page_Load; the flag decides whether the first load binds
        /// existing settings.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            this._isNewTransform = isNew;
            _transformDef = tranDef;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        /// <summary>
        /// The job definition supplies the validator used by DisplayResults and the error list read
        /// by HandleTransformError.
        /// </summary>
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

/*
 * An ASP.NET user control that edits one JSON reader transform: its record hierarchy (record ids
 * with parent ids), each record's JSON path, and each record's field mappings in a Syncfusion
 * grid. The host passes in the transform and job definitions through ITransformUISetup before
 * Page_Load. Page_Load then binds the child controls to the transform. It fills the screen from
 * stored data only on the first request, and on every request it rebuilds the grid rows from the
 * transform, using the selected record's hash kept in ViewState. Field edits travel from the form
 * edit cell into the grid record, then into the grid's DataTable, then into the transform through
 * TableTransformAdapter. Record-level changes go through RevisionPropagator, and
 * TriggerChildTransformUIRefresh signals descendant transforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransformUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;

namespace Pelrobex.IManWebUI {

   public partial class JSONReader : System.Web.UI.UserControl, ITransformUISetup {

      #region member vars etc
      private const string        SESSION_VAR_PREFIX = "JSONReaderTransform";
      /// <summary>
      /// ViewState keys, so the grid edit flag and the selected record hash survive postbacks
      /// without session state.
      /// </summary>
      private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "JSONReaderTransformFieldMappingGridEditMode";
      private const string VIEWSTATE_VAR_HEIR_DD_VAL = "JSONReaderTransformHeirarchyFieldDropDownValue";
      /// <summary>
      /// Control IDs looked up with FindControl inside the grid's form edit cell; each must match
      /// the ID used in the form template, or the lookups return null.
      /// </summary>
      private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
      private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
      private const string EDIT_CTL_FLD_TYPE_DD = "FieldTypeDropDown";
      private const string EDIT_CTL_FLD_XPATH_TB = "JSONPathTB";
      private const string EDIT_CTL_FLD_ISRELATIVE_CHK_BOX = "RelativeJSONPathChkBox";
      private const string EDIT_CTL_NAME_FLD_EXCEPT_LBL = "NameFieldExceptionLabel";
      /// <summary>
      /// Compared with a custom button bar item's tooltip to recognise the delete-field button.
      /// </summary>
      private const string FLD_MAP_GRID_BTN_DLT_FLD = "Delete Field";

      /// <summary>
      /// Set through ITransformUISetup.JobDefinition; used for job-wide validation in
      /// DisplayResults and for collected errors in HandleTransformError.
      /// </summary>
      private Pelrobex.JobDefinition.JobDefinition _jobDef;

      #region ...Transform Definition
      
      /// <summary>
      /// Set by ITransformUISetup.Transform; when true, the first Page_Load skips loading stored
      /// settings into the controls.
      /// </summary>
      private bool                 _isNewTransform;
      
      /// <summary>
      /// Set by ValidateFieldName and shown by FieldMappingGrid_PreRender; as a plain field it
      /// lasts only for the current request, so it is empty again on the next postback.
      /// </summary>
      private string               _nameFieldExceptionText;
      
      IReadInitiator               _readInitiator;
      /// <summary>
      /// The transform being edited, shared by every handler; it must be assigned through
      /// ITransformUISetup.Transform before Page_Load, which dereferences it at once.
      /// </summary>
      TransformDefinition          _transformDef;

      #endregion ...Transform Definition

      #region Page Controls
      
      protected Controls.TranformModelSignalerCtl       TranformModelSignaler;
      
      protected TransformIdControl             TransformIdControl;
      
      protected DescriptionControl      DescriptionControl;
      
      protected TransformPriority              TransformPriorityControl;
      
      protected IOControllerCoordinator        IOControllerCoordinator;

      protected System.Web.UI.UpdatePanel      ButtonP1UpdatePanel;
      
      protected System.Web.UI.WebControls.Button Button2;
      
      protected System.Web.UI.WebControls.Button Button1;
      
      protected System.Web.UI.WebControls.Button CloseChangesButton;
      
      protected SaveCallBackControl     DestructiveChangesSaveCallBack;
      
      protected System.Web.UI.UpdatePanel TransactionSetupUpdatePanel;
      
      protected System.Web.UI.WebControls.Panel TransactionSetupPanel;
      
      protected System.Web.UI.WebControls.TextBox JSONInitPathTextBox;
      
      protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
      
      protected System.Web.UI.WebControls.TextBox NewTranIDTextBox;
      
      protected System.Web.UI.WebControls.RegularExpressionValidator TranIdRegExValidator;
      
      protected System.Web.UI.WebControls.Button AddNewTranButton;
      
      protected System.Web.UI.WebControls.DropDownList TransactionIdDropDown;
      
      protected System.Web.UI.WebControls.DropDownList ParentTransactionIdDropDown;
      
      protected System.Web.UI.WebControls.Button EditRecordButton;
      
      protected Controls.DeleteWithConfirmButton DeleteButton;
      
      protected System.Web.UI.UpdatePanel ButtonP2UpdatePanel;
      
      protected System.Web.UI.WebControls.Button RefreshPreviewButton;
      
      protected System.Web.UI.WebControls.Button Button3;
      
      protected System.Web.UI.WebControls.Button Button4;
      
      protected System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
      
      protected System.Web.UI.WebControls.Panel FieldMappingPanel;
      
      protected System.Web.UI.WebControls.TextBox RecordXPathTextBox;
      
      protected System.Web.UI.WebControls.Panel ControllerPathPanel;
      
      protected System.Web.UI.WebControls.TextBox SteppableControllerPathTB;
      
      protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
      
      protected SaveCallBackControl DeleteFieldCallBack;
      
      protected System.Web.UI.UpdatePanel ButtonP2FieldGridUpdatePanel;
      
      protected System.Web.UI.WebControls.Panel ButtonP2Panel;
      
      protected System.Web.UI.WebControls.Button Button5;
      
      protected System.Web.UI.WebControls.Button SaveRecordButton;
      
      protected System.Web.UI.WebControls.Button CancelRecordButton;
      
      protected AuditControl AuditControl;
      
      protected System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
      
      protected System.Web.UI.WebControls.Button FldMapRefreshBtn;
      
      protected System.Web.UI.WebControls.Button FldMapSaveBtn;
      
      protected System.Web.UI.WebControls.Button FldMapCloseBtn;
      
      protected PreviewGridControl PreviewGridControl;
      
      protected SaveCallBackControl ErrorReport;

      #endregion Page Controls
      #region Field Mapping Grid
      
      /// <summary>
      /// True while a field row is open in the grid form. It gates SaveChanges, the delete button
      /// and closing of the record panel; an absent ViewState entry reads as false.
      /// </summary>
      private bool FieldMappingGridEditMode {
         get {
            object val = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
            return ((val != null) ? (bool) val : false);
         }
         set {
            ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = value;
         }
      }
      #endregion Field Mapping Grid

      /// <summary>
      /// Assigned from outside the control; the grid load and save paths call it without a null
      /// check.
      /// </summary>
      public TableTransformAdapter TableTransformAdapter { get; set; }

      public TableAdapterFactory TableAdapterFactory { get; set; }

      /// <summary>
      /// Created on first use from TableAdapterFactory for the current transform and cached for the
      /// rest of the request; the same object is also cast to ITransformTableAdapter when the grid
      /// is built.
      /// </summary>
      public IReadInitiator ReadInitiator {
         get {
            if (_readInitiator == null) {
               _readInitiator = (IReadInitiator)this.TableAdapterFactory.Get(_transformDef);
            }
            return _readInitiator;
         }
      }

      public IOControllerFactory IOControllerFactory { get; set; }

      private bool TransactionControlsPopulated {
         get {
            return (FieldMappingGrid.DataSource != null);
         }
      }

      /// <summary>
      /// Hash code of the hierarchy record now being edited, kept in ViewState; most lookups use it
      /// through RecordDefByHash. An empty string means no record has been chosen, and
      /// InitialiseFieldGrid then loads nothing.
      /// </summary>
      string HeirarchyFieldDropDownValue {
         get {
            object val = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
            return (val != null) ? (string)val : string.Empty;
         }
         set {
            ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
         }
      }

      /// <summary>
      /// True only for an HTTP IO controller; it decides whether the steppable path text box is
      /// read from and written to record attributes.
      /// </summary>
      protected bool SteppableIOController => _transformDef.IOController.Type == IOControllerType.eHttpController;

      #endregion member vars etc
      #region Page Behaviour

      protected void Page_Load(object sender, EventArgs e) {
         // these controls are bound to the transaction definition
         this.TransformIdControl.TransformDefinition = _transformDef;
         this.DescriptionControl.TransformDefinition = _transformDef;
         // The audit control is bound to the transform's audit definition rather than to the
         // transform itself.
         this.AuditControl.AuditDefinition = _transformDef.AuditDefinition;
         this.IOControllerCoordinator.TransformDefinition = _transformDef;
         // The coordinator reports through this control's ErrorReport, so its errors appear beside
         // this screen's own.
         this.IOControllerCoordinator.ErrorReport = this.ErrorReport;
         this.TransformPriorityControl.TransformDefinition = _transformDef;
         this.PreviewGridControl.TransformDefinition = _transformDef;

         // first time through only
         if (!IsPostBack) {
            // set up all controls from stored data
            if (!_isNewTransform) {
               // An existing transform has its stored settings copied into the controls; a new one
               // keeps the control defaults.
               BindSettingsToControls();
            }
            // these are design-time bound
            this.AuditControl.DataBind();
            this.TransformPriorityControl.DataBind();
            this.DescriptionControl.DataBind();
            this.TranformModelSignaler.DataBind();
         }
         // from here down, controls are created from scratch each time so that events are wired.  They are not recreated from session or viewstate
         InitialiseFieldGrid();
         // Re-evaluates the panel's data-binding expressions on every request, not just the first.
         this.ControllerPathPanel.DataBind();
         // handle update panel events, reloading grids if required
         ProcessPostBack();
      }

      /// <summary>
      /// The target and argument are read from the posted form; a missing value becomes an empty
      /// string, so the comparison below is then false.
      /// </summary>
      private void ProcessPostBack() {
         // The update panel posts its own UniqueID as the event target when it refreshes itself;
         // only that case reloads the grid for the record being edited.
         string eventTarget = ( Request.Params.Get("__EVENTTARGET") == null ) ? String.Empty : Request.Params.Get("__EVENTTARGET");
         string eventArgument = ( Request.Params.Get("__EVENTARGUMENT") == null ) ? String.Empty : Request.Params.Get("__EVENTARGUMENT");
         // grid needs reloading if any dynamic events, otherwise they get lost
         eventTarget = (eventTarget == null) ? string.Empty : eventTarget;
         if( eventTarget == FieldMappingGridUpdatePanel.UniqueID ){
            // Loads the rows again from the transform for the stored hash, so changes written to
            // the transform earlier in this request appear in the grid.
            LoadMappingGrid(this.HeirarchyFieldDropDownValue);
         }
      }

      protected void Page_Unload(object sender, EventArgs e)
      { }
      #endregion Page Behaviour
      #region "Event Handlers - Main Page Buttons"

      /// <summary>
      /// Copies the screen values into the transform, commits them, then opens a new transaction so
      /// later edits start from the committed state. Any exception goes to HandleTransformError,
      /// which prefers errors collected on the job.
      /// </summary>
      protected void SaveChangesButton_Click(object sender, EventArgs e) {
         try {
            CommitPendingChanges();
            // The commit must follow CommitPendingChanges, or the values still held only in the
            // controls would be left out.
            _transformDef.CommitChanges();
            // start a fresh snapshot for the transform
            _transformDef.BeginTransaction();
         } catch (Exception ex) {
            HandleTransformError(ex);
         }
      }

      /// <summary>
      /// Copies the pending edits, then asks the reader for revisions. No revisions shows the
      /// preview at once. Revisions with messages open a confirmation dialog. Revisions without
      /// messages are propagated and then previewed.
      /// </summary>
      protected void RefreshPreview_Click(object sender, EventArgs e) {
         CommitPendingChanges();
         try {
            // The preview runs only when the read controller reports itself valid; otherwise the
            // method does nothing further.
            if (this.ReadInitiator.IsValidReadController()) {
               // The hierarchy type stored in the transform options is passed so the revision list
               // matches how the reader builds records.
               RevisionList rList = this.ReadInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));
               List<string> messages = new List<string>();
               // With no differences the preview is shown at once.
               if (rList.Count == 0) {
                  DisplayResults();
                  return;
               }
               // destructive changes only if message, - dialog allows yes or no
               foreach (RecordRevision rec in rList) {
                  if (!string.IsNullOrEmpty(rec.Message)) {
                     messages.Add(rec.Message);
                  }
               }
               // Descendant transforms are signalled before the dialog decision, so they refresh
               // even when the user later declines the destructive changes.
               TriggerChildTransformUIRefresh(rList);
               // Example: three revisions, one carrying a message, gives a dialog showing that one
               // message with all three revisions held in Tag. Three revisions with no messages
               // are propagated at once and the preview is refreshed.
               if (messages.Count > 0) {
                  this.DestructiveChangesSaveCallBack.SetMessages(messages);
                  // Tag carries the whole revision list to DestructiveChangesSaveCallBack_Confirm,
                  // which casts it back before propagating.
                  this.DestructiveChangesSaveCallBack.Tag = rList;
                  this.DestructiveChangesSaveCallBack.ShowSave();
               } else {
                  RevisionPropagator revPropagator = new RevisionPropagator(this.TableAdapterFactory, _transformDef);
                  revPropagator.PropagateRevision(rList, true, null);
                  DisplayResults();
               }
            }
         } catch (Exception ex) {
            HandleSingleError(ex.Message);
         }
      }

      #endregion "Event Handlers - Main Page Buttons"
      #region "Event Handlers - Field Mapping Grid"

      protected void Table_CurrentRecordContextChange(object sender, Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e) {
         // Starting an add always enters edit mode. Ending an edit leaves it, unless the name in
         // the form fails validation: then the end is cancelled and the form is held open.
         if (e.Action == Syncfusion.Grouping.CurrentRecordAction.BeginAddNew) {
            FieldMappingGridEditMode = true;
         } else if (e.Action == Syncfusion.Grouping.CurrentRecordAction.EndEdit) {
            bool failsUniqueValidation;
            // Reads the name from the open form and checks it against the other fields of the
            // selected record.
            ValidateFieldName(e.Record.Kind, out failsUniqueValidation);
            if (failsUniqueValidation) {
               FieldMappingGridEditMode = true;
               // Cancelling the end keeps the row open, and FieldMappingGrid_PreRender then shows
               // the text ValidateFieldName set.
               e.Cancel = true;
            } else {
               FieldMappingGridEditMode = false;
            }
         }
      }
      #region Field Mapping Grid Behaviour

      /// <summary>
      /// Only in add and edit cells does the Type column become a combo box filled with the field
      /// type list; display cells keep their normal style.
      /// </summary>
      protected void FieldMappingGrid_QueryCellStyleInfo(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellStyleInfoEventArgs e) {
         if (e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AddNewRecordCell ||
             e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.EditRecordCell) {
            if (e.TableCellIdentity.Column.Name == "Type") {
               e.Style.DataSource = GetFieldTypeList();
               e.Style.CellType = Syncfusion.Windows.Forms.Grid.GridCellTypeName.ComboBox;
            }
         }
      }

      /// <summary>
      /// Runs only when the user confirms. The current row is removed from the grid, the grid table
      /// is written back to the transform, and the rows are rebuilt from the transform. Writing
      /// back must come before the reload, or the reload would restore the deleted field.
      /// </summary>
      protected void DeleteFieldCallBack_Save(object sender, SaveCallBackEventArgs e) {
         if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) {
            FieldMappingGrid.Table.DeleteRecord(FieldMappingGrid.Table.CurrentRecord);
            SaveGridToTransform();
            LoadMappingGrid(this.HeirarchyFieldDropDownValue);
            this.FieldMappingGridUpdatePanel.Update();
         }
      }

      #endregion Field Mapping Grid Behaviour
      #endregion "Event Handlers - Field Mapping Grid"
      #region "Event Handlers - Main Nav buttons"

      /// <summary>
      /// The parent dropdown value is first written to the record that was selected before the
      /// change, and only then is the stored hash switched to the new selection. Reversing the
      /// order would assign the old parent choice to the newly selected record.
      /// </summary>
      protected void TransactionIdDropDown_SelectedIndexChanged(object sender, EventArgs e) {
         try {
            string hashCode = this.HeirarchyFieldDropDownValue;
            // set the parent id onto the record if it has not been deleted
            if (_transformDef.HasRecordByHash(hashCode)) {
               this.SetParentIdOnRecord(_transformDef.RecordDefByHash(hashCode), ParentTransactionIdDropDown.SelectedItem.Text);
            }
            this.HeirarchyFieldDropDownValue = this.TransactionIdDropDown.SelectedItem.Value;
            // bind the parent heirarchy
            this.ParentTransactionIdDropDown.DataBind();
            // ParentRecordIdSelectedIndex returns -1 when the record's parent id is not in the
            // list, which clears the selection.
            this.ParentTransactionIdDropDown.SelectedIndex = this.ParentRecordIdSelectedIndex();
            TransformRecordDefinition recordDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
            this.RecordXPathTextBox.Text = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
            if (this.SteppableIOController) {
               string steppableAttribute = GetSteppableAttribute();
               this.SteppableControllerPathTB.Text = recordDef.Attributes.AttributeByName(steppableAttribute);
            }
            this.SetRemoveControlStatus();
         } catch (Exception ex) {
            HandleSingleError(ex.Message);
         }
      }
      #endregion "Main Nav buttons"
      #region Field Mapping Grid Button Bar

      /// <summary>
      /// New starts edit mode. Commit edit and commit add both save through SaveChanges. Cancel
      /// leaves edit mode. The custom delete button opens the confirmation only when no row is
      /// being edited and a current row exists; the delete itself happens in
      /// DeleteFieldCallBack_Save.
      /// </summary>
      protected void FieldMappingGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e) {
         if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NewRecordButton) {
            this.FieldMappingGridEditMode = true;
            return;
         } else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CommitEditButton) {
            SaveChanges();
            return;
         } else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CommitAddNewButton) {
            SaveChanges();
            return;
         } else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CancelAllChangesButton) {
            FieldMappingGridEditMode = false;
            return;
         } else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Custom) {
            if (FieldMappingGridEditMode == false && FieldMappingGrid.Table.CurrentRecord != null && e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_DLT_FLD) {
               this.DeleteFieldCallBack.ShowSave();
            }
         }
      }

      #endregion Field Mapping Grid Button Bar
      #region Field Mapping Grid Form Behaviour

      /// <summary>
      /// The grid's own data source insert is skipped; new rows reach the transform through
      /// SaveChanges and SaveGridToTransform.
      /// </summary>
      protected void FieldMappingGrid_DataSourceControlRowAdding(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowAddingEventArgs e) {
         e.Cancel = true;
         e.Handled = true;
      }

      /// <summary>
      /// Updates are skipped for the same reason as inserts: SaveChanges writes the form values
      /// into the record directly.
      /// </summary>
      protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e) {
         e.Cancel = true;
         e.Handled = true;
      }

      /// <summary>
      /// Copies the validation text into the form's exception label; when the name passed or was
      /// not checked in this request the text is empty.
      /// </summary>
      protected void FieldMappingGrid_PreRender(object sender, EventArgs e) {
         if (FieldMappingGrid.FormEditCell != null) {
            Label lbl = FieldMappingGrid.FormEditCell.FindControl(EDIT_CTL_NAME_FLD_EXCEPT_LBL) as Label;
            lbl.Text = this._nameFieldExceptionText;
         }
      }

      #endregion Field Mapping Grid Form Behaviour
      #region Dialog Callback Methods

      /// <summary>
      /// Only a Save answer propagates the revision list held in Tag and signals the descendant
      /// transforms; any other answer leaves the records as they are.
      /// </summary>
      protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e) {
         try {
            this.TableAdapterFactory.Get(_transformDef);
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) {
               RevisionList rList = (RevisionList)e.Tag;
               RevisionPropagator revPropagator = new RevisionPropagator(this.TableAdapterFactory, _transformDef);
               revPropagator.PropagateRevision(rList, true, null);
               TriggerChildTransformUIRefresh(rList);
            }
         } catch (Exception ex) {
            HandleSingleError(ex.Message);
         }
      }

      #endregion Dialog Callback Methods
      #region New Tran Dialog

      /// <summary>
      /// Adds a record whose id is the trimmed text, if that id is non-empty and not already
      /// listed. When a hierarchy exists, the selected record becomes the parent. Example: root
      /// "Order" is selected and "Line" is entered, so "Line" is created with parent "Order". With
      /// an empty parent list the new record becomes a root.
      /// </summary>
      protected void AddNewTranButton_Click(object sender, EventArgs e) {
         string idValue = this.NewTranIDTextBox.Text.Trim();
         string hashValue = string.Empty;
         string parentId = string.Empty;
         if (!string.IsNullOrEmpty(idValue) && this.TransactionIdDropDown.Items.FindByText(idValue) == null) {
            // make current transformation the parent when heirarchy already established
            if (this.ParentTransactionIdDropDown.Items.Count > 0) {
               if (_transformDef.HasRecordByHash(HeirarchyFieldDropDownValue)) {
                  parentId = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).RecordId;
               } else {
                  // When the stored hash no longer matches a record, the first record with an
                  // empty parent id becomes the parent.
                  parentId = _transformDef.TransformRecordsByParent(string.Empty)[0].RecordId;
               }
            }
            TransformRecordDefinition recordDef = _transformDef.CreateTransformRecord(idValue, parentId);
            // A new record starts with a relative path flag and an empty path, the same attributes
            // BindRecordToControls reads back.
            recordDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
            recordDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
            // propagate the table update to any relevant tables
            RecordRevision rRev = new RecordRevision(RevisionType.NewRecord);
            rRev.RecordId = idValue;
            rRev.ParentId = parentId;
            RevisionPropagator revPropagator = new RevisionPropagator(this.TableAdapterFactory, _transformDef);
            revPropagator.PropagateRevision(rRev, false);
            // Binding also stores the new record's hash in HeirarchyFieldDropDownValue.
            BindRecordToControls(recordDef);
            hashValue = recordDef.HashCode;
            // Dropdown items pair the record id as text with its hash as value, matching
            // TransactionIdentifiers.
            TransactionIdDropDown.Items.Add(new System.Web.UI.WebControls.ListItem(idValue, hashValue));
         }
         // return selection to entered item
         for (int i = 0; i < TransactionIdDropDown.Items.Count; i++) {
            if (TransactionIdDropDown.Items[i].Text == idValue) {
               TransactionIdDropDown.SelectedIndex = i;
               hashValue = TransactionIdDropDown.Items[i].Value;
               break;
            }
         }
         // After rebinding, the first parent item whose text equals parentId is selected; parentId
         // is empty when nothing was added.
         ParentTransactionIdDropDown.DataBind();
         for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++) {
            if (ParentTransactionIdDropDown.Items[i].Text == parentId) {
               ParentTransactionIdDropDown.SelectedIndex = i;
               break;
            }
         }
         // On a duplicate id the existing entry's hash is used; an empty id keeps the current
         // hierarchy value.
         if (!string.IsNullOrEmpty(hashValue)) {
            HeirarchyFieldDropDownValue = hashValue;
         }
      }



      #endregion New Tran Dialog
      #region "Event Handlers - Heirarchy Define Panel"

      /// <summary>
      /// With a record selected, saves the initial path option, rebuilds the grid for that record
      /// starting on page one, and shows the mapping panel. The tab strip is disabled even when
      /// nothing is selected.
      /// </summary>
      protected void EditRecordButton_Click(object sender, EventArgs e) {
         if (this.TransactionIdDropDown.SelectedIndex != -1) {
            // save options on hierarchy settings change
            this.SaveOptions();
            // update the field map to whatever hierarchy member is selected
            this.UpdateMappingGrid();
            // ensure grid reset to top pages if stored from last usage
            FieldMappingGrid.CurrentPage = 1;
            this.ToggleSetupEditHeirarchyPanel(true);
         }
         EnableTabStrip(false);
      }

      /// <summary>
      /// Edit mode is still set when the field form was not accepted, because
      /// Table_CurrentRecordContextChange keeps it on a failed name check; the panel then stays
      /// open. Otherwise the parent and record attributes are saved and the panel closes.
      /// </summary>
      protected void SaveRecordButton_Click(object sender, EventArgs e) {
         SaveChanges();
         if (!FieldMappingGridEditMode) {
            // save parent only after field mapping so reader assembler can add / remove heirarchy references
            SaveParentTransactionId();
            // save transformation Definition attributes
            SaveRecordAttributes(_transformDef.RecordDefByHash(HeirarchyFieldDropDownValue));
            this.ToggleSetupEditHeirarchyPanel(false);
            EnableTabStrip(true);
         }
      }

      /// <summary>
      /// Discards any open field form and closes the panel without writing the grid back to the
      /// transform.
      /// </summary>
      protected void CancelRecordButton_Click(object sender, EventArgs e) {
         if (FieldMappingGridEditMode) {
            FieldMappingGrid.Table.CancelEdit();
            FieldMappingGridEditMode = false;
         }
         this.ToggleSetupEditHeirarchyPanel(false);
         EnableTabStrip(true);
      }

      /// <summary>
      /// Deletes the record now selected in the hierarchy; failures are reported through
      /// ErrorReport rather than thrown.
      /// </summary>
      protected void DeleteRecordsSaveCallBack_Confirm(object sender, EventArgs e) {
         try {
            DeleteAndRebindControls(this.HeirarchyFieldDropDownValue);
         } catch (Exception ex) {
            HandleSingleError(ex.Message);
         }
      }

      #endregion Event Handlers - Heirarchy Define Panel

      #region internal methods
      #region Event Handler Support

      /// <summary>
      /// Runs the job-wide checks for unique and non-cyclical record ids, then refreshes the
      /// preview grid for this transform's hash, reporting through the shared ErrorReport.
      /// </summary>
      private void DisplayResults() {
         _jobDef.Validator.RecordIdsAreUnique();
         _jobDef.Validator.RecordsAreNonCyclical();
         this.PreviewGridControl.ErrorReport = this.ErrorReport;
         // get field map from transform to produce a preview
         this.PreviewGridControl.Refresh(_transformDef.HashCode);
      }

      /// <summary>
      /// Parent selection and delete are disabled only for the first record while more than one
      /// exists. Example: records A (index 0) and B; selecting A disables them, selecting B enables
      /// them, and A alone enables them.
      /// </summary>
      private void SetRemoveControlStatus() {
         bool enableDeleteControls = _transformDef.TransformRecordCount() <= 1 || this.HeirarchyFieldDropDownValue != _transformDef.RecordDefByIndex(0).HashCode;
         ParentTransactionIdDropDown.Enabled = enableDeleteControls;
         DeleteButton.Enabled = enableDeleteControls;
      }

      /// <summary>
      /// Passes when no form is open. An empty or all-space name fails with "*". A name already
      /// used by another field of the selected record fails with the duplicate message. Comparing
      /// hashes keeps a field from clashing with itself. Example: fields "Id" (h1) and "Name" (h2):
      /// renaming h2 to "Id" fails, saving h1 as "Id" passes. The comparison is case-sensitive, so
      /// "id" is accepted.
      /// </summary>
      private void ValidateFieldName(Syncfusion.Grouping.DisplayElementKind recordType, out bool failsValidation) {
         failsValidation = false;
         TextBox nameTB = GetEditControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
         if (nameTB == null) { return; }

         // don't save records that have spaces or not a value sans spaces
         string fieldName = nameTB.Text.Trim();
         if (fieldName == string.Empty) {
            _nameFieldExceptionText = "*";
            failsValidation = true;
            return;
         }
         // don't save records that are not unique in the record def on name
         TransformRecordDefinition recordDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
         HiddenField hidden = (HiddenField)GetEditControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD);
         string fieldHash = hidden.Value;
         foreach (TransformRecordField thisField in recordDef) {
            if (thisField.Name == fieldName && thisField.HashCode != fieldHash) {
               _nameFieldExceptionText = IManAdmin.TRANSFORM_MAP_DUPLICATE_FLD_EXCEPTION;
               failsValidation = true;
               return;
            }
         }
      }

      private void SetParentIdOnRecord(TransformRecordDefinition recDef, string parentId) {
         recDef.ParentRecordId = parentId;
      }

      #endregion Event Handler Support

      #region UI Setup

      /// <summary>
      /// Shows exactly one of the setup and mapping panels; both update panels are refreshed so a
      /// partial postback renders the switch.
      /// </summary>
      private void ToggleSetupEditHeirarchyPanel(bool showEditPanel) {
         TransactionSetupPanel.Visible = (!showEditPanel);
         FieldMappingPanel.Visible = (showEditPanel);
         this.TransactionSetupUpdatePanel.Update();
         this.FieldMappingGridUpdatePanel.Update();
      }

      /// <summary>
      /// Finds the record by the selected item's id text, not its hash, and builds the grid table
      /// from that record definition.
      /// </summary>
      private void UpdateMappingGrid() {
         string hierarchyId = TransactionIdDropDown.SelectedItem.Text;
         string hash = string.Empty;
         TransformRecordDefinition thisRecordDef = _transformDef[hierarchyId];
         hash = thisRecordDef.HashCode;

         FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)this.ReadInitiator, thisRecordDef, hash);
      }

      /// <summary>
      /// A blank first item lets a record have no parent; the other items use the record id as text
      /// and the id as value.
      /// </summary>
      private void SetParentDataSource() {
         this.ParentTransactionIdDropDown.Items.Clear();
         this.ParentTransactionIdDropDown.Items.Add(new System.Web.UI.WebControls.ListItem(string.Empty, string.Empty));
         foreach (string id in _transformDef.RecordIdList()) {
            this.ParentTransactionIdDropDown.Items.Add(new System.Web.UI.WebControls.ListItem(_transformDef.RecordDefById(id).RecordId, id));
         }
      }

      /// <summary>
      /// Builds a fresh DataTable from the transform for the record with this hash; this is the
      /// grid's only row source, as rows are not kept between requests.
      /// </summary>
      private void LoadMappingGrid(string hashId) {
         FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(_transformDef, (ITransformTableAdapter)this.ReadInitiator, hashId);
      }

      #endregion UI Setup
      #region "Support methods - for inline form/grid code"

      /// <summary>
      /// One item per record, id as text and hash as value; protected so binding expressions can
      /// call it.
      /// </summary>
      protected System.Web.UI.WebControls.ListItemCollection TransactionIdentifiers() {
         ListItemCollection list = new ListItemCollection();
         foreach (TransformRecordDefinition recordDef in _transformDef) {
            list.Add(new ListItem(recordDef.RecordId, recordDef.HashCode));
         }
         return list;
      }

      /// <summary>
      /// Clears the current items first, then returns the record ids with a blank entry at index 0
      /// for a record with no parent.
      /// </summary>
      protected System.Web.UI.WebControls.ListItemCollection ParentTransactionIdentifiers() {
         this.ParentTransactionIdDropDown.Items.Clear();
         ListItemCollection idList = TransactionIdentifiers();
         idList.Insert(0, new ListItem(string.Empty, string.Empty));
         return idList;
      }

      /// <summary>
      /// Creates a field hash from the selected record, for the hidden field that SaveChanges
      /// copies into a newly added row.
      /// </summary>
      protected string GenerateNewFldHash() {
         return _transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue).CreateFieldHashCode();
      }

      protected string GetFieldText(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell) {
         return gridCell.CurrentRecord.GetValue(fieldName).ToString();
      }

      protected bool GetBoolFieldValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell) {
         return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
      }

      /// <summary>
      /// The record holds the type's description text; ResourceEnumConverter maps it back to the
      /// enum, and its integer value selects the dropdown entry.
      /// </summary>
      protected int GetTypeDropDownValue(string fieldName, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell gridCell) {
         string s = gridCell.CurrentRecord.GetValue(fieldName).ToString();
         var langType = ResourceEnumConverter.ConvertDescriptionToEnum(typeof (IntManFieldTypeEnum), s);
         return Convert.ToInt32(langType);
      }

      protected List<KeyValuePair<System.Enum, string>> GetFieldTypeList() {
         return ResourceEnumConverter.GetValues(typeof (IntManFieldTypeEnum));
      }

      /// <summary>
      /// Returns null when no form is open; ValidateFieldName relies on this to skip checking.
      /// </summary>
      protected System.Web.UI.Control GetEditControl(string controlName) {
         if (this.FieldMappingGrid.FormEditCell != null)
         {
            return this.FieldMappingGrid.FormEditCell.FindControl(controlName);

         }
         return null;
      }

      protected TransformDefinition GetTransformDef() {
         return _transformDef;
      }

      #endregion "Support methods - for inline form/grid code"
      #region "File methods"

      /// <summary>
      /// In edit mode with a form open, copies the form's name, type, relative flag and path into
      /// the current record between BeginEdit and EndEdit. A hash is written only for added rows,
      /// so existing fields keep their identity. When edit mode is then false, the whole grid table
      /// is written to the transform. Example: a duplicate name leaves edit mode set, so nothing is
      /// saved.
      /// </summary>
      private void SaveChanges() {
         if (FieldMappingGridEditMode) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell formEditCell = this.FieldMappingGrid.FormEditCell;
            if (formEditCell != null) {
               Syncfusion.Grouping.Record currentRecord = GetCurrentEditRecord();
               Syncfusion.Grouping.DisplayElementKind kind = currentRecord.Kind;
               FieldMappingGrid.Table.BeginEdit();

               if (currentRecord.Kind == Syncfusion.Grouping.DisplayElementKind.AddNewRecord) {
                  // set hash only when adding new fields
                  HiddenField hash = (HiddenField)formEditCell.FindControl(EDIT_CTL_FLD_HASH_HIDDEN_FLD);
                  currentRecord.SetValue(Pelrobex.Resources.GlobalResources.XML_GENERIC_HASHCODE_ID, hash.Value);
               }
               // set other fields 
               TextBox tbField = (TextBox)formEditCell.FindControl(EDIT_CTL_FLD_NAME_TB);
               currentRecord.SetValue(Pelrobex.Resources.GlobalResources.XML_ATTR_FLD_NAME, tbField.Text);
               // field type
               DropDownList ddField = (DropDownList)formEditCell.FindControl(EDIT_CTL_FLD_TYPE_DD);
               currentRecord.SetValue(Pelrobex.Resources.GlobalResources.XML_GENERIC_TYPE_ATTR, ddField.SelectedItem.Value);
               // relative xpath attr
               CheckBox chkField = (CheckBox)formEditCell.FindControl(EDIT_CTL_FLD_ISRELATIVE_CHK_BOX);
               currentRecord.SetValue(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_READ_REL_PATH, chkField.Checked);
               // xpath for field
               tbField = (TextBox)formEditCell.FindControl(EDIT_CTL_FLD_XPATH_TB);
               currentRecord.SetValue(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_READ_XPATH, tbField.Text);
               this.FieldMappingGrid.Table.EndEdit();
            }
         }
         if (FieldMappingGridEditMode == false) {
            SaveGridToTransform();
         }
      }

      /// <summary>
      /// Prefers the row being added over the row being edited; returns null outside edit mode or
      /// with no form.
      /// </summary>
      private Syncfusion.Grouping.Record GetCurrentEditRecord() {
         if (this.FieldMappingGridEditMode) {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell editCell = this.FieldMappingGrid.FormEditCell;
            if (editCell != null) {
               if (editCell.CurrentAddNewRecord == null) {
                  return editCell.CurrentEditRecord;
               } else {
                  return editCell.CurrentAddNewRecord;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Builds a layout with three tabs: the middle tab always enabled, the outer two following
      /// enable, and the three field-map buttons set the opposite way. It is serialised to JSON and
      /// passed to a startup script. The Guid key keeps a second call in the same request from
      /// replacing the first.
      /// </summary>
      private void EnableTabStrip(bool enable) {
         TransformLayoutModel layout = new TransformLayoutModel();
         layout.TabsEnabled = new[] { enable, true, enable };
         layout.Controls = new List<CtlEnable>() {
            new CtlEnable() { Id = this.FldMapRefreshBtn.ClientID, Enabled = !enable},
            new CtlEnable() { Id = this.FldMapSaveBtn.ClientID, Enabled = !enable},
            new CtlEnable() { Id = this.FldMapCloseBtn.ClientID, Enabled = !enable},
         };
         var json = JSONConverter.SerializeObject(layout);
         // The script runs only if the page defines _tfmLayout.
         string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + json + "); };";
         System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), $"{this.ClientID}{Guid.NewGuid().ToString()}", script, true);
      }

      private void SaveRecordAttributes(TransformRecordDefinition recDef) {
         // The relative flag is stored as "1"; BindRecordToControls accepts either boolean text or
         // an integer for this attribute.
         recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, "1");
         recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, RecordXPathTextBox.Text);
         if (this.SteppableIOController) {
            recDef.SetAttribute(GetSteppableAttribute(), SteppableControllerPathTB.Text);
         }
      }

      /// <summary>
      /// Stores the initial JSON path from the text box as a transform option.
      /// </summary>
      private void SaveOptions() {
         _transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT,  JSONInitPathTextBox.Text, false);
      }

      /// <summary>
      /// Copies the screen's pending edits into the transform definition without committing them.
      /// </summary>
      private void CommitPendingChanges() {
         // SaveTransactionId runs last and renames the selected record, carrying the new id onto
         // the parent id of each child.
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
      private void InitialiseFieldGrid() {
         // An empty hash, as on a new transform before any record is chosen, leaves the grid
         // without a data source.
         if (HeirarchyFieldDropDownValue != string.Empty) LoadMappingGrid(HeirarchyFieldDropDownValue);
      }

      private void SaveTransformId() {
         _transformDef.TransformId = this.TransformIdControl.TransformId;
      }

      /// <summary>
      /// Propagates a single DeleteRecord revision for the record's id, rebinds both dropdowns and
      /// the remove controls, then binds the screen to the record at index 0.
      /// </summary>
      private void DeleteAndRebindControls(string recordHashCode) {
         RevisionPropagator revPropagator = new RevisionPropagator(this.TableAdapterFactory, _transformDef);
         RecordRevision rRev = new RecordRevision(RevisionType.DeleteRecord);
         rRev.RecordId = _transformDef.RecordDefByHash(recordHashCode).RecordId;
         RevisionList rList = new RevisionList();
         rList.Add(rRev);
         revPropagator.PropagateRevision(rList, true, null);
         TransactionIdDropDown.Items.Remove(TransactionIdDropDown.Items.FindByText(recordHashCode));
         ParentTransactionIdDropDown.Items.Remove(ParentTransactionIdDropDown.Items.FindByText(recordHashCode));
         TransactionIdDropDown.DataBind();
         this.SetRemoveControlStatus();
         ParentTransactionIdDropDown.DataBind();
         // bind to filled controls on new selected heirarchy level
         TransformRecordDefinition recordDef = _transformDef[0];
         BindRecordToControls(recordDef);
      }

      /// <summary>
      /// The grid table is null when no rows were loaded this request; the write is then skipped
      /// but descendants are still signalled.
      /// </summary>
      private void SaveGridToTransform() {
         System.Data.DataTable dTable = (System.Data.DataTable)FieldMappingGrid.DataSource;
         if (dTable != null) {
            ITransformTableAdapter tableAdapter = this.TableAdapterFactory.Get(_transformDef);
            TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, tableAdapter, dTable, true);
         }
         // the event is triggered by a re-map that triggers updates
         TriggerChildTransformUIRefresh(null);
      }

      /// <summary>
      /// Example: renaming "Order" to "Orders" also changes every record whose parent id is "Order"
      /// to "Orders"; an unchanged id touches no children.
      /// </summary>
      private void SaveTransactionId() {
         string hashCode = this.HeirarchyFieldDropDownValue;
         string newRecordId = TransactionIdDropDown.SelectedItem.Text;
         TransformRecordDefinition recordDef = _transformDef.RecordDefByHash(hashCode);
         string currentRecId = recordDef.RecordId;
         recordDef.RecordId = newRecordId;
         if (currentRecId != newRecordId) {
            foreach (TransformRecordDefinition childDef in _transformDef) {
               if (childDef.ParentRecordId == currentRecId) {
                  childDef.ParentRecordId = newRecordId;
               }
            }
         }
      }


      /// <summary>
      /// The parent is taken from the selected item's text; the blank item makes the record a root.
      /// </summary>
      private void SaveParentTransactionId() {
         string hashCode = this.HeirarchyFieldDropDownValue;
         TransformRecordDefinition recDef = _transformDef.RecordDefByHash(hashCode);
         recDef.ParentRecordId = ParentTransactionIdDropDown.SelectedItem.Text;
      }

      #endregion "File Methods"

      /// <summary>
      /// Runs on the first request for an existing transform. It fills the initial path and IO
      /// controller, binds the record list, then selects the first record and its parent. Any
      /// exception becomes one error built from TFM_SETUP_INVALID_DEFINITION.
      /// </summary>
      private void BindSettingsToControls() {
         try {
           ArrayList errList = new ArrayList();
            JSONInitPathTextBox.Text = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            this.IOControllerCoordinator.TransformDefinition = _transformDef;
            this.IOControllerCoordinator.DataBind();
            TransactionIdDropDown.DataBind();
            // bind a default heirarchy and parent
            if (_transformDef.TransformRecordCount() > 0) {
               // The first record by index is the default selection when the screen opens.
               TransformRecordDefinition hierarchyDef = _transformDef.RecordDefByIndex(0);
               BindRecordToControls(hierarchyDef);
               this.HeirarchyFieldDropDownValue = this.TransactionIdDropDown.SelectedItem.Value;
               SetParentDataSource();
               string currentParentId = hierarchyDef.ParentRecordId;
               // The loop runs over the item count, which includes the leading blank item, so
               // every parent entry is compared.
               for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++) {
                  if (ParentTransactionIdDropDown.Items[i].Text == currentParentId) {
                     ParentTransactionIdDropDown.SelectedIndex = i;
                     break;
                  }//if (ParentTransactionIdDropDown.Items[i].Text == currentParentId) {
               }//for (int i = 0; i < ParentTransactionIdDropDown.Items.Count; i++) {
            }//if (_transformDef.TransformRecordCount() > 0) {
            this.SetRemoveControlStatus();
            if (errList.Count > 0) {
               errList.Insert(0, new Exception(Resources.Exceptions.TRANSFORM_BIND_MSG));
               HandleErrorList(errList);
            }
         } catch (Exception ex) {
            HandleSingleError(string.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, Environment.NewLine, ex.Message));
         }
      }

      private void BindRecordToControls(TransformRecordDefinition recordDef) {
         // The hash is stored first because ParentRecordIdSelectedIndex and SetRemoveControlStatus
         // both read it.
         this.HeirarchyFieldDropDownValue = recordDef.HashCode;
         this.ParentTransactionIdDropDown.SelectedIndex = this.ParentRecordIdSelectedIndex();
         this.SetRemoveControlStatus();
         bool isRelativePath = true;
         int i = 0;
         string s = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH);
         if(!bool.TryParse(s, out isRelativePath) && int.TryParse(s, out i)){
            isRelativePath = Convert.ToBoolean(i);
         }
         // The record's JSON path comes from the XPath attribute, the same one
         // SaveRecordAttributes writes.
         this.RecordXPathTextBox.Text = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
         if (this.SteppableIOController) {
            string steppableAttribute = GetSteppableAttribute();
            this.SteppableControllerPathTB.Text = recordDef.Attributes.AttributeByName(steppableAttribute);
         }
      }

      /// <summary>
      /// Signals the hashes of every descendant transform; an empty revision list sends no signal.
      /// </summary>
      private void TriggerChildTransformUIRefresh(RevisionList revisionList = null) {
         // a null revision list is not a revision, so always signal
         if (revisionList == null || revisionList.Count != 0) {
            this.TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
         }
      }

      /// <summary>
      /// The factory's controller is cast with as; callers use this only when SteppableIOController
      /// is true.
      /// </summary>
      private string GetSteppableAttribute() {
         return (this.IOControllerFactory.Get(_transformDef) as SteppableIOController).SteppableAttribute;
      }

      /// <summary>
      /// Finds the selected record's parent id by item text and returns its index, or -1 when no
      /// item has that text.
      /// </summary>
      private int ParentRecordIdSelectedIndex() {
         string parentrecid = _transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue).ParentRecordId;
         ListItem li = ParentTransactionIdDropDown.Items.FindByText(parentrecid);
         if (li != null) {
            return ParentTransactionIdDropDown.Items.IndexOf(li);
         }
         return -1;
      }

      #region Event handler support

      /// <summary>
      /// Errors collected on the job take the place of the exception's message; the list is cleared
      /// afterwards so the same errors are not reported again.
      /// </summary>
      private void HandleTransformError(Exception ex) {
         if (_jobDef.Errors.Count > 0) {
            HandleErrorList(new ArrayList(_jobDef.Errors));
         } else {
            HandleSingleError(ex.Message);
         }

         _jobDef.Errors.Clear();
      }

      private void HandleErrorList(ArrayList errs) {
         this.ErrorReport.AddError(errs);
      }

      private void HandleSingleError(string message) {
         this.ErrorReport.AddError(message);
      }


      /// <summary>
      /// Called by the host before Page_Load; the flag decides whether stored settings are bound on
      /// the first request.
      /// </summary>
      void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew) {
         _isNewTransform = isNew;
         _transformDef = tranDef;
      }

      TransformDefinition ITransformUISetup.GetTransformDefinition() {
         return _transformDef;
      }

      /// <summary>
      /// Supplies the job definition used for validation and error collection.
      /// </summary>
      void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition) {
         _jobDef = jobDefinition;
      }

      void ITransformUISetup.PreviousTransform(TransformDefinition tranDef) {
      }
   }
   #endregion Event handler support
   #endregion internal methods
}

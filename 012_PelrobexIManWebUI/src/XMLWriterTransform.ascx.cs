using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.JobDefinition;
using Pelrobex.IManWebUI.PathValidatorCtl;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using Pelrobex.Resources;
using System.Data;

using Pelrobex.IManWebUI.Controls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.IManWebUI.Resources;



namespace Pelrobex.IManWebUI
{
   /// <summary>
   /// Handles the setup of the control the XML Write transform.
   /// </summary>
   public partial class XMLWriter : System.Web.UI.UserControl, ITransformUISetup
   {

      #region Member Variables

      /// <summary>
      /// A Prefix for all variable values stored in sesssion
      /// </summary>
      private const string SESSION_VAR_PREFIX = "XMLWriterTransform";
      /// <summary>
      /// A ViewState variable for the Field Mapping grids EditMode property
      /// </summary>
      private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "XMLWriterTransformFieldMappingGridEditMode";
      /// <summary>
      /// A ViewState variable for the Heirarchy Field Dropdown
      /// </summary>
      private const string VIEWSTATE_VAR_HEIR_DD_VAL = "XMLWriterTransformHeirarchyFieldDropDownValue";
      /// <summary>
      /// A variable for the HashCode HiddenField
      /// </summary>
      private const string EDIT_CTL_FLD_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
      /// <summary>
      /// A variable for the isRelative? chekbox
      /// </summary>
      private const string EDIT_CTL_FLD_ISRELATIVE_CHK_BOX = "RelativeXPathChkBox";
      /// <summary>
      /// A variable for the Export Field chekbox
      /// </summary>
      private const string EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX = "ExportFldChkBox";
      /// <summary>
      /// A variable for the Use CDATA chekbox
      /// </summary>
      private const string EDIT_CTL_FLD_USE_CDATA_CHK_BOX = "UseCDATAChkBox";
      /// <summary>
      /// A variable for the required chekbox
      /// </summary>
      private const string EDIT_CTL_FLD_REQUIRED_CHK_BOX = "RequiredCB";
      /// <summary>
      /// A constant for the name textbox
      /// </summary>
      private const string EDIT_CTL_FLD_NAME_TB = "NameTB";
      /// <summary>
      /// A variable for the XPath textbox
      /// </summary>
      private const string EDIT_CTL_FLD_XPATH_TB = "XPathTB";
      /// <summary>
      /// A variable for the Attribute textbox
      /// </summary>
      private const string EDIT_CTL_FLD_ATTRIBUTE_TB = "AttributeTB";
      /// <summary>
      /// A variable for the MinLength textbox
      /// </summary>
      private const string EDIT_CTL_FLD_MINLENGTH_TB = "MinLengthTB";
      /// <summary>
      /// A variable for the MaxLength textbox
      /// </summary>
      private const string EDIT_CTL_FLD_MAXLENGTH_TB = "MaxLengthTB";
      /// <summary>
      /// A variable for the NS multi dropdown
      /// </summary>
      private const string EDIT_CTL_FLD_NAMESPACE_MULTIDD = "NameSpaceDD";
      /// <summary>
      /// A variable for the Xpath textbox regular exp. validator
      /// </summary>
      private const string EDIT_CTL_FLD_XPATH_REGEX_VAL = "XPathTBRegExpValidator";
      /// <summary>
      /// A variable for the Xpath textbox required validator
      /// </summary>
      private const string EDIT_CTL_FLD_XPATH_VALIDATOR = "FieldXPathValidator";
      /// <summary>
      /// A variable for the Attribute textbox regular exp. validator
      /// </summary>
      private const string EDIT_CTL_FLD_ATTRIB_REGEX_VAL = "AttributeTBRegExpValidator";
      /// <summary>
      /// A variable for the Exported field combination validator
      /// </summary>
      private const string EDIT_CTL_MULTIFLD_VALIDATOR = "XPathAttributeFieldsValidator";
      /// <summary>
      /// Move button tooltip constants
      /// </summary>
      private const string FLD_MAP_GRID_BTN_MOVE_UP = "Move Record Up";
      /// <summary>
      /// The up and down buttons are told apart only by comparing their tooltip to
      /// FLD_MAP_GRID_BTN_MOVE_UP; any tooltip other than the up text is treated as a move down.
      /// </summary>
      private const string FLD_MAP_GRID_BTN_MOVE_DOWN = "Move Record Down";

      /// <summary>
      /// Id of the edit-form validator that failed during CanValidateControls; it lives for one
      /// request only and is read in FieldMappingGrid_PreRender to redisplay that validator's
      /// message.
      /// </summary>
      private string _failedValidatorCtlId;
      private bool _isNewTransform = false;
      /// <summary>
      /// Both definitions are supplied through ITransformUISetup before Page_Load runs; Page_Load
      /// dereferences _transformDef with no null check.
      /// </summary>
      private JobDefinition.JobDefinition _jobDef;
      private TransformDefinition _transformDef;
      #endregion      
   
      #region Properties
      
      /// <summary>
      /// Returns the edit mode of the Field Mapping Grid Control, internvally it 
      /// stores the value in view state.
      /// </summary>
      private bool FieldMappingGridEditMode
      {
         // A missing ViewState entry reads as false, so edit mode is off on a first load.
         get
         {
            object sessionValue = this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
            return (sessionValue != null && (bool)sessionValue);
         }
         set
         {
            // False is stored by removing the key rather than writing false, which keeps ViewState
            // smaller; the getter treats a missing key as false.
            if (value == false)
            {
               this.ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
            }
            else
            {
               this.ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
            }
            //Set the user controls on the page.
            this.SetControlStatus(value);
         }
      }

      /// <summary>
      /// Returns the currently selected heirarchcial 
      /// field dropdown value.  Returns empty string
      /// if there is no selected value.
      /// </summary>
      private string HeirarchyFieldDropDownValue
      {
         get
         {
            // Holds the hash code of the record currently shown in the grid, so the record
            // survives postbacks even though _transformDef is handed in again on each request.
            object sessionValue = this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
            if (sessionValue != null)
            {
               return (string)sessionValue;
            }
            else
            {
               return String.Empty;
            }
         }
         set
         {
            this.ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value;
         }
      }

      /// <summary>
      /// Returns / Sets the table transform adapter.
      /// </summary>
      public TableTransformAdapter TableTransformAdapter { get; set; }

      /// <summary>
      /// Get/ Sets the table adapter factory
      /// </summary>
      public TableAdapterFactory TableAdapterFactory { get; set; }
      #endregion Members

      #region Controls

      //Transform model signaler
      protected TranformModelSignalerCtl TranformModelSignaler;
      //Tranform Id
      protected TransformIdControl TransformIdControl;
      //TransformDescription
      protected DescriptionControl DescriptionControl;
      //Priority
      protected TransformPriority TransformPriorityControl;
      //Control Coordinator
      protected IOControllerCoordinator IOControllerCoordinator;
      //Template
      protected TextBox TemplateDocumentTextBox;
      //Commit Transaction
      /// <summary>
      /// Allows the user to configure a write commit transaction
      /// </summary>
      protected WriteCommitTransaction CommitTransaction;
      //Omit Header
      /// <summary>
      /// Allows the user to configure a write omit header
      /// </summary>
      protected OmitHeader OmitHeader;
      //Namespace Control
      protected XmlNameSpaceDeclarer XmlNamespaceDeclarer;
      //Button Panel.
      protected UpdatePanel ButtonUpdatePanel;
      //Refresh Preview
      protected Button Button1;
      //Save Changes
      protected Button SaveChangesButton;
      //Close Button
      protected Button CloseButton;
      protected UpdatePanel FieldMappingGridUpdatePanel;
      //XM Init Path
      protected PathValidatorCtl.PathValidatorCtl XMLInitPathValidator;
      //Record Xpath
      protected System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
      //Heirarchy Field Dropdown
      protected DropDownList TransactionIdentifierDropDown;
      //Record XPath
      protected PathValidatorCtl.PathValidatorCtl RecordXPathPathValidator;
      //The fieldmapping grid
      protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
      protected UpdatePanel FldMapButtonUpdatePanel;
      //Fieldmap Refresh Button
      protected Button FldMapRefreshBtn;
      //Field Map Save
      protected Button FldMapSaveBtn;
      //Field Map Close
      protected Button FldMapCloseBtn;
      //Audit Coordination
      protected AuditControl AuditControl;
      //Update Panel
      protected UpdatePanel AuditUpdatePanel;
      //Audit Refresh
      protected Button AuditRefreshBtn;
      //Audit Save
      protected System.Web.UI.WebControls.Button AuditSaveBtn;
      //Audit Close
      protected Button AuditCloseBtn;
      //Preview Grid
      protected PreviewGridControl PreviewGridControl;
      //Error Report
      protected SaveCallBackControl ErrorReport;

      #endregion Controls


      #region Event_Handlers

      /// <summary>
      /// Connects the transform definition to the child controls and binds
      /// the settings on the initial load.
      /// </summary>
      /// <param name="sender">Sender.</param>
      /// <param name="e">E.</param>
      protected void Page_Load(object sender, System.EventArgs e)
      {
         // These assignments run on every request, postbacks included, because the child controls
         // do not keep the transform definition between requests.
         TransformIdControl.TransformDefinition = _transformDef;
         DescriptionControl.TransformDefinition = _transformDef;
         AuditControl.AuditDefinition = _transformDef.AuditDefinition;
         IOControllerCoordinator.TransformDefinition = _transformDef;
         IOControllerCoordinator.ErrorReport = ErrorReport;

         //Setup transform priority
         TransformPriorityControl.TransformDefinition = this._transformDef;

         //Setup commit and omit controls
         CommitTransaction.TransformDefinition = this._transformDef;
         OmitHeader.TransformDefinition = this._transformDef;
         //Setup preview control
         this.PreviewGridControl.TransformDefinition = _transformDef;

         //Connect the namespace controls to the Xpath Validators
         XMLInitPathValidator.XmlNamespaceControl = this.XmlNamespaceDeclarer;
         // Both path validators must share the namespace declarer so that prefixed XPaths can be
         // checked against the declared namespaces.
         RecordXPathPathValidator.XmlNamespaceControl = this.XmlNamespaceDeclarer;

         // Controls are bound from the definition only on the first load; on later postbacks the
         // posted values in ViewState are kept, except in the grid panel case handled by
         // ProcessPostBack.
         if (!Page.IsPostBack)
         {
            BindSettingsToControls();
            AuditControl.DataBind();
            TransformPriorityControl.DataBind();
            DescriptionControl.DataBind();
            TranformModelSignaler.DataBind();
         }

         //See if we have a relevant post back

         ProcessPostBack();

      }

      /// <summary>
      /// Rebinds the settings to the controls when the postback was raised
      /// by the field mapping grid update panel.
      /// </summary>
      private void ProcessPostBack()
      {
         // __EVENTTARGET names the control that raised the postback; an absent or empty value
         // becomes String.Empty, so the comparison below simply fails.
         string eventTarget = !String.IsNullOrEmpty(this.Page.Request.Params.Get("__EVENTTARGET")) ?
             this.Page.Request.Params.Get("__EVENTTARGET") : String.Empty;

         String eventArgument =
             !String.IsNullOrEmpty(this.Page.Request.Params.Get("__EVENTARGUMENT")) ?
             this.Page.Request.Params.Get("__EVENTARGUMENT") : string.Empty;

         // Cannot be null after the assignment above; this only guards against it.
         eventTarget = eventTarget == null ? string.Empty : eventTarget;

         // A postback from the field mapping grid's update panel rebinds everything from the
         // transform definition, overwriting any unsaved values in the other controls.
         if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
         {
            BindSettingsToControls();
         }
      }

      protected void Page_Unload(object sender, System.EventArgs e)
      {

      }

      /// <summary>
      /// Handles the Saving of the Xml Writer Transform.
      /// Commits the pending changes and the description, saves the transform
      /// and begins a new transaction.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected void SaveChangesButton_Click(object sender, EventArgs e)
      {
         //Generate and save the transform
         try
         {
            //1. Commit all changes to transform.
            CommitPendingChanges();
            // The order matters: pending control values are written into the definition first,
            // then the description, and only then is the transaction committed.
            DescriptionControl.Save();
            // If the commit throws, BeginTransaction is skipped and the error is shown through
            // HandleTransformError.
            _transformDef.CommitChanges();
            //We want to start every save process with a new transaction.
            _transformDef.BeginTransaction();
         }
         catch (Exception ex)
         {
            HandleTransformError(ex);
         }


      }

      /// <summary>
      /// Handles the preview button was clicked event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected void RefreshPreview_Click(object sender, System.EventArgs e)
      {
         try
         {
            // Both validators are run on the server before the check, because IsValid is only
            // meaningful after Validate has been called.
            this.XMLInitPathValidator.Validator.Validate();
            this.RecordXPathPathValidator.Validator.Validate();
            // When either path is invalid, no changes are committed and no preview is shown; the
            // validators display their own messages.
            if (this.XMLInitPathValidator.Validator.IsValid && this.RecordXPathPathValidator.Validator.IsValid)
            {
               //2. Save the control data to the file structure / Job Def.
               CommitPendingChanges();
               //3: Execute the XMLWriter PreviewRecord routine.
               DisplayResults();
            }
         }
         catch (Exception ex)
         {
            // Preview failures are shown as a single message; the job definition's error list is
            // neither read nor cleared here.
            HandleSingleError(ex.Message);
         }


      }

      /// <summary>
      /// Occurs when the grid does a paint operation and needs to know
      /// which charactheristics / formatting to use when painting the grid.
      /// </summary>
      /// <remarks> We are using this method to determine how to paint the
      /// combobox displaying the field types in the grid.
      /// Because the gridData was converted to a standard data table, we lost our
      /// type information.</remarks>
      protected void FieldMappingGrid_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
      {
         // Only data cells are restyled; header, caption and other cell types keep their default
         // style.
         if(e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.RecordFieldCell ||
         e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AlternateRecordFieldCell)
         {
            if(e.TableCellIdentity.Column.Name == "Type")
            {
               ((Syncfusion.Windows.Forms.Grid.GridStyleInfo)e.Style).DataSource = this.GetFieldTypeList();
               // The Type column is painted as a combo box whose items come from
               // IntManFieldTypeEnum descriptions, since the DataTable column holds only text.
               e.Style.CellType = "ComboBox";
            }

         }
      }

      /// <summary>
      /// Called whenever the grid changes the current record context.  
      /// We are using this method to stop the grid from exiting a record context, i.e NON EDITABLE STATE
      ///  if one or more of the validators are invalid.
      /// </summary> 
      protected void FieldMappingGrid_CurrentRecordContextChange(object sender, Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e)
      {
         // Entering edit mode is recorded so that move buttons are ignored and PreRender knows
         // that the edit form is open.
         if(e.Action == CurrentRecordAction.BeginEdit)
         {
            this.FieldMappingGridEditMode = true;
            return;
         }

         // A save is cancelled while validation fails, which keeps the form open so the user can
         // see the message for _failedValidatorCtlId.
         if(e.Action == CurrentRecordAction.SaveCurrentRecord)
         {
            // Actions other than BeginEdit and SaveCurrentRecord fall through and leave the edit
            // mode unchanged.
            if(CanValidateControls(this.FieldMappingGrid.FormEditCell))
            {
               this.FieldMappingGridEditMode = false;
               return;
            }
            else
            {
               e.Cancel = true;
            }
         }
      }

      /// <summary>
      /// Called when the transaction identifier control gets an changed event. 
      /// Rebinds the grid to the transform datasource based upon the heirarchy selection.
      /// </summary> 
      protected void TransactionIdentifierDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         // The steps must stay in this order: the current record's XPath and grid are saved under
         // the previous hash before the grid and HeirarchyFieldDropDownValue switch to the newly
         // selected record.
         try
         {
            //Take what ever the users inputted and write it to the transform.
            SaveRecordAttributes();
            SaveGridToTransform();
            string recordHashCode = TransactionIdentifierDropDown.SelectedValue;
            LoadMappingGrid(recordHashCode);
            BindRecordToControls(_transformDef.RecordDefByHash(recordHashCode));
         }
         catch (Exception ex)
         {
            HandleSingleError(ex.Message);
         }
      }

      /// <summary>
      /// Handles the processing of the grid button bar events.  BeginEdit,
      /// EndEdit, DeleteRecord, etc.
      /// </summary> 
      protected void FieldMappingGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
      {
         try
         {
            // Commit and Delete both call SaveChanges, which does nothing unless the grid is in
            // edit mode.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.EditButton)
            {
               this.FieldMappingGridEditMode = true;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CommitButton)
            {
               SaveChanges();
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.DeleteButton)
            {
               //We call the save changes regardless to have the cell context closed.
               this.SaveChanges();
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
            {
               this.FieldMappingGridEditMode = false;
            }
            else if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CustomButton && !this.FieldMappingGridEditMode)
            {
               GridRecordMoveDirection direction =
                  e.ButtonBarItem.Tooltip == FLD_MAP_GRID_BTN_MOVE_UP ?
                  GridRecordMoveDirection.Up : GridRecordMoveDirection.Down;
               GridUtils.MoveRecordPosition(this.FieldMappingGrid, direction);

            }
            
         }
         catch (Exception ex)
         {
            HandleSingleError(ex.Message);
         }
      }

      /// <summary>
      /// Overrides the updating of the datasource control. We want to take over rows updates 
      /// internally to this control so that we can update the fields with correct order.
      /// </summary> 
      protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
      {
         // Cancelling and marking the event handled stops the grid from writing rows to the data
         // source itself; edited values reach the transform only through SaveGridToTransform.
         e.Cancel = true;
         e.Handled = true;
      }
      #endregion

      #region Methods

      #region Transform Paint Methods
      /// <summary>
      /// Gets whether the transform's IO controller is a web controller.
      /// </summary>
      protected bool ShowWebServiceControls
      {
         // Databinding helper for the markup; it throws if IOController is null.
         get 
         {
            return this._transformDef.IOController.Type == IOControllerType.eHttpController;
         }
      }


      /// <summary>
      /// Gets the TransactionHas parent.
      /// </summary>
      protected bool TransactionHasParent
      {
         get 
         {
            // False when no record is selected, when the ViewState value is empty, or when the
            // selected record has no ParentRecord.
            bool parentRecord = false;
            if (!string.IsNullOrEmpty(this.HeirarchyFieldDropDownValue))
            {
               parentRecord = this._transformDef.RecordDefByHash(this.HeirarchyFieldDropDownValue).ParentRecord != null;
            }
            return parentRecord;
         }
      }

      /// <summary>
      /// This allows us to force display the validation message in our
      /// grid in the event of a manual refesh by the user.
      /// </summary>
      protected void FieldMappingGrid_PreRender(object sender, EventArgs e)
      {
         // This runs only when a validator failed during this request and the edit form is still
         // open; otherwise the grid renders normally.
         if (!string.IsNullOrEmpty(this._failedValidatorCtlId) && this.FieldMappingGridEditMode)
         {
            //We grab the validator based upon the id that was set when the validation failed.
            Control validator = ((Control)this.FieldMappingGrid.FormEditCell).FindControl(this._failedValidatorCtlId);

            //if this is referencing a seperate control then we grab it's inner validator.
            if (validator is PathValidatorCtl.PathValidatorCtl)
            {
               (validator as PathValidatorCtl.PathValidatorCtl).XmlNamespaceControl = this.XmlNamespaceDeclarer;
               // A PathValidatorCtl wraps its validator, so the namespace control is reattached
               // before the inner validator runs.
               validator = (validator as PathValidatorCtl.PathValidatorCtl).Validator;
            }

            //We do this to display the validator message.
            (validator as BaseValidator).Validate();
            //After the above redisplay we check to see if the client side validation script is displayed.
            if (!(validator as BaseValidator).IsValid)
            {
               //We need to redisplay the client side javascript to indicating that the control did fail validation.
               ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "regexValid", "ValidatorValidate('" + validator.ClientID + "')", true);
            }
         }
      }      

      #endregion Transform Paint Methods

      /// <summary>
      /// Handles the display of the preview results.
      /// </summary>
      private void DisplayResults()
      {
         //Validate ids in the heirarchy, we have a duplicate id, but no exception can be raised because it is ok to 
         //have duplicates.
         this._jobDef.Validator.RecordIdsAreUnique();
         //Validation for guaranteeing that the heirarchy is valid.
         this._jobDef.Validator.RecordsAreNonCyclical();

         //Sets up the preview results.
         this.PreviewGridControl.ErrorReport = this.ErrorReport;
         // Preview runs for the transform as a whole, identified by its hash code, and not for the
         // record currently selected in the dropdown.
         this.PreviewGridControl.Refresh(this._transformDef.HashCode);
      }

      /// <summary>
      /// Reloads the grid with the data found in records from the transaction identified by
      /// hashId. The TableIdentifierDropdown should stored property by default.
      /// This method can be used after the datasource has been replaced on the grid.
      /// </summary>
      /// <param name="hashId"></param>
      private void LoadMappingGrid(string hashId)
      {
         // Replaces the grid's DataSource with a freshly generated DataTable; any unsaved grid
         // edits are lost unless SaveGridToTransform ran first.
         this.FieldMappingGrid.DataSource = TableTransformAdapter.GenerateTable(this._transformDef, this.TableAdapterFactory.Get(this._transformDef), hashId);
      }



      /// <summary>
      /// Determines if the controls on the validator can be validated if need 
      /// be validate.
      /// </summary>
      /// <returns>True if the controls can be validated, False otherwise.</returns>
      private bool CanValidateControls(GridFormEditCell gridFormEditCell)
      {
         // Not used below.
         GridRecord gridRow = gridFormEditCell.CurrentRecord;

         // Assumes the edit form contains the export checkbox; if it is missing, the next line
         // throws a NullReferenceException.
         CheckBox exportXPath = (gridFormEditCell.FindControl(EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX) as CheckBox);

         //We are storing a new field.
         if (exportXPath.Checked)
         {
            //We look at both the XPath and Attribute Regex Validators and
            //run them interally in order to generate our error messages.
            foreach (string validatorId in new string[] { EDIT_CTL_FLD_ATTRIB_REGEX_VAL, EDIT_CTL_FLD_XPATH_VALIDATOR })
            {
               // The attribute regex check runs first, then the XPath check; only the first
               // failure is recorded and reported.
               Control validCtl = (gridFormEditCell.FindControl(validatorId));

               // The XPath entry is a PathValidatorCtl wrapper, so its inner validator is used;
               // the attribute entry is itself a validator.
               BaseValidator vali = validatorId == EDIT_CTL_FLD_XPATH_VALIDATOR ?
                   (validCtl as PathValidatorCtl.PathValidatorCtl).Validator : validCtl as BaseValidator;

               vali.Validate();
               if (!vali.IsValid)
               {
                  this._failedValidatorCtlId = validatorId;
                  return false;
               }
            }
         }
         // Fields that are not exported are never validated and always pass.
         return true;
      }

      /// <summary>
      /// Gets a list item collection wwhere the text is the RecordIds, and the values
      /// are the RecordHashCodes.  For each record in our transform.
      /// </summary>
      /// <returns></returns>
      protected ListItemCollection TransactionIdentifiers()
      {
         // Text is the RecordId shown to the user and value is the HashCode used in lookups;
         // duplicate RecordIds therefore show up as separate items with different values.
         ListItemCollection records = new ListItemCollection();

         foreach (TransformRecordDefinition record in _transformDef)
         {
            records.Add(new ListItem(record.RecordId, record.HashCode));
         }
         return records;
      }
      #region DataBind Routines

      /// <summary>
      /// Gets the TemplatePath from the transform.
      /// </summary>
      protected string GetTemplatePath()
      {
         return _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT);
      }

      /// <summary>
      /// Gets the Transform Definition.
      /// </summary>
      protected TransformDefinition GetTransformDef()
      {
         return _transformDef;
      }

      protected string GetFieldText(string fieldName, GridFormEditCell gridCell)
      {
         // Throws when the column value is null.
         return gridCell.CurrentRecord.GetValue(fieldName).ToString();
      }

      protected bool GetBoolFieldValue(string fieldName, GridFormEditCell gridCell)
      {
         // DBNull converts to false; strings must parse as "True" or "False".
         return Convert.ToBoolean(gridCell.CurrentRecord.GetValue(fieldName));
      }

      protected decimal GetNumericValue(string fieldName, GridFormEditCell gridCell)
      {
         // Goes through ToString and then parses, so an empty value throws a FormatException.
         return Convert.ToDecimal(gridCell.CurrentRecord.GetValue(fieldName).ToString());
      }

      protected int GetTypeDropDownValue(string fieldName, GridFormEditCell gridCell)
      {
         // The grid stores the enum's description text, which is converted back to the enum and
         // then to its integer value.
         return Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), gridCell.CurrentRecord.GetValue(fieldName).ToString()));
      }

      /// <summary>
      /// Gets the field type list.
      /// </summary>
      /// <returns>A list of <c>IntManFieldTypeEnum</c></returns>
      protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Enum, String>> GetFieldTypeList()
      {
         return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));
      }

      /// <summary>
      /// Gets the Xml namespace declarer from the user control
      /// currently bound to the edit form
      /// </summary>
      protected XmlNameSpaceDeclarer GetXmlDeclarer
      {
         get
         {
            return XmlNamespaceDeclarer;
         }
      }

      /// <summary>
      /// Sets the Namespace dropdown based upon the value for the NS tag
      /// </summary>
      /// <returns></returns>
      protected string SetNamespaceValue()
      {
         // Databinding helper called from the edit form template; it fills the dropdown as a side
         // effect and always returns an empty string, so nothing is rendered.
         DynamicListBox namespaceDD = ((Control)this.FieldMappingGrid.FormEditCell).FindControl(EDIT_CTL_FLD_NAMESPACE_MULTIDD) as DynamicListBox;
         string ns = ((Syncfusion.Grouping.Table)this.FieldMappingGrid.Table).CurrentRecord.GetValue(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE) as string;
         SetNamespaceDD(namespaceDD, ns);
         return String.Empty;
      }

      /// <summary>
      /// Given a namespace DD it loads the all internal namespace values and 
      /// sets the selected value as the specified string value.
      /// </summary>
      /// <param name="namespaceDD"></param>
      /// <param name="namespaceValue"></param>
      private void SetNamespaceDD(DynamicListBox namespaceDD, string namespaceValue)
      {
         // The list is rebuilt from the declarer each time, so namespaces added since the last
         // bind are included.
         ListItemCollection namespaces = this.XmlNamespaceDeclarer.NamespacesAsListCollection();
         namespaceDD.DataSource = namespaces;
         namespaceDD.DataBind();
         // When the stored value is not among the items, FindByValue returns null, IndexOf gives
         // -1, and the selection is cleared.
         if (!String.IsNullOrEmpty(namespaceValue))
         {
            namespaceDD.SelectedIndex = namespaceDD.Items.IndexOf(namespaceDD.Items.FindByValue(namespaceValue));
         }
      }
      #endregion

      #region Save Changes Routines

      /// <summary>
      /// Saves the field mapping grids pending changes back to the job definition file.  If no
      /// pending changes are pending, then no action is taken. 
      /// </summary>
      private void SaveChanges()
      {
         // Nothing is saved unless the grid is in edit mode and has an open edit form.
         if (!this.FieldMappingGridEditMode)
            return;

         GridFormEditCell cell = this.FieldMappingGrid.FormEditCell;
         if (cell == null)
            return;

         // Values are written to the record being edited inside a table BeginEdit and EndEdit
         // pair, so the row is committed once.
         Syncfusion.Grouping.Record record = cell.CurrentEditRecord;


         ((Syncfusion.Grouping.Table)this.FieldMappingGrid.Table).BeginEdit();

         TextBox fieldName = cell.FindControl(EDIT_CTL_FLD_NAME_TB) as TextBox;
         record.SetValue(GlobalResources.XML_ATTR_FLD_NAME, fieldName.Text);

         //Min Length
         NumericTextbox value = cell.FindControl(EDIT_CTL_FLD_MINLENGTH_TB) as NumericTextbox;
         // NumericTextbox.Value is stored as given, without a min or max range check here.
         record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH, value.Value);
         //Max Length
         value = cell.FindControl(EDIT_CTL_FLD_MAXLENGTH_TB) as NumericTextbox;
         record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH, value.Value);

         CheckBox exportXpathBox = cell.FindControl(EDIT_CTL_FLD_EXPORT_FLD_CHK_BOX) as CheckBox;
         record.SetValue(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, exportXpathBox.Checked);

         exportXpathBox = cell.FindControl(EDIT_CTL_FLD_ISRELATIVE_CHK_BOX) as CheckBox;
         record.SetValue(GlobalResources.XML_ATTR_XML_READ_REL_PATH, exportXpathBox.Checked);

         //XPath
         PathValidatorCtl.PathValidatorCtl xpathTb = cell.FindControl(EDIT_CTL_FLD_XPATH_VALIDATOR) as PathValidatorCtl.PathValidatorCtl;
         record.SetValue(GlobalResources.XML_ATTR_XML_READ_XPATH, xpathTb.Path);
         //Attribute
         fieldName = cell.FindControl(EDIT_CTL_FLD_ATTRIBUTE_TB) as TextBox;
         record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME, fieldName.Text);

         exportXpathBox = cell.FindControl(EDIT_CTL_FLD_USE_CDATA_CHK_BOX) as CheckBox;
         record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA, exportXpathBox.Checked);

         exportXpathBox = cell.FindControl(EDIT_CTL_FLD_REQUIRED_CHK_BOX) as CheckBox;
         record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_REQUIRED, exportXpathBox.Checked);

         // A required field cannot have a default, so both default value settings are cleared.
         if (exportXpathBox.Checked)
         {
            record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME, string.Empty);
            record.SetValue(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, string.Empty);
         }
         ((Syncfusion.Grouping.Table)this.FieldMappingGrid.Table).EndEdit();
      }

      #region DataBinding ( TransformDef To Grid / XmlDefus To TransformDef )
      private void SaveRecordAttributes()
      {
         // Writes to the record that was selected before this postback; RecordDefByHash is called
         // with that hash from ViewState.
         this._transformDef.RecordDefByHash(HeirarchyFieldDropDownValue)
            .SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, this.RecordXPathPathValidator.Path);
      }


      /// <summary>
      /// Saves the various controls pieces of state to the transform options.
      /// </summary>
      private void SaveOptions()
      {
         this._transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, this.XMLInitPathValidator.Path, false);
         // Namespaces are written as a list, and the last argument here differs from the scalar
         // SetProperty calls around it.
         this._transformDef.Options.SetPropertyList(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, this.XmlNamespaceDeclarer.Namespaces, true);
         this._transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT, this.TemplateDocumentTextBox.Text, false);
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
         model.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };
         model.Controls = new List<CtlEnable>
         {
            new CtlEnable { Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode },
            new CtlEnable { Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode },
            new CtlEnable { Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode },
            new CtlEnable { Id = TransactionIdentifierDropDown.ClientID, Enabled = !gridEditMode }
         };
         string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + Utils.Xml.JSONConverter.SerializeObject(model) + "); };";
         ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
      }

      private void CommitPendingChanges()
      {
         SaveTransformId();
         AuditControl.Save();
         TransformPriorityControl.Save();
         SaveOptions();
         IOControllerCoordinator.Save();
      }

      /// <summary>
      /// Saves the Transform ID control state.
      /// </summary>
      private void SaveTransformId()
      {
         this._transformDef.TransformId = this.TransformIdControl.TransformId;
      }

      /// <summary>
      /// Saves the contents of the Field Mapping Grid back to the transform
      /// through the table adapter for the transform.
      /// </summary>
      private void SaveGridToTransform()
      {
         //Save the GridMapping
         DataTable table = (DataTable)this.FieldMappingGrid.DataSource;
         // DataSource is null when the grid was never loaded during this request, and then nothing
         // is saved.
         if (table != null)
         {
            ITransformTableAdapter tableAdapter = this.TableAdapterFactory.Get(this._transformDef);
            this.TableTransformAdapter.SaveFieldMapTableToTransform(this._transformDef, tableAdapter, table, true);

         }
      }

      #endregion

      #region Retrieval routines
      /// <summary>
      /// Called to initialize the settings for the control once a user requests editt of the transform or
      /// when initally loaded.
      /// </summary>
      private void BindSettingsToControls()
      {
         try
         {
            //Xml Namespaces
            XmlNamespaceDeclarer.AddNamespaces(_transformDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE));
            // This binding runs on the first load and after grid panel postbacks.
            XMLInitPathValidator.Path = _transformDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            XMLInitPathValidator.XmlNamespaceControl = XmlNamespaceDeclarer;

            IOControllerCoordinator.TransformDefinition = _transformDef;
            IOControllerCoordinator.DataBind();


            TransactionIdentifierDropDown.DataBind();
            CommitTransaction.DataBind();
            TemplateDocumentTextBox.DataBind();
            OmitHeader.DataBind();


            // The first record is shown by default; a transform with no records throws here and is
            // reported through the catch below.
            TransformRecordDefinition record = this._transformDef.RecordDefByIndex(0);
            BindRecordToControls(record);
            LoadMappingGrid(record.HashCode);

         }
         catch (Exception ex)
         {
            // Setup errors are reported instead of thrown, so the page still renders with whatever
            // controls were bound.
            this.HandleSingleError(String.Format(Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION, System.Environment.NewLine, ex.Message));
         }
      }

      private void BindRecordToControls(TransformRecordDefinition recordDef)
      {
         // Sets the hash that SaveRecordAttributes and TransactionHasParent use on later
         // postbacks.
         this.HeirarchyFieldDropDownValue = recordDef.HashCode;
         this.RecordXPathPathValidator.Path = recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
         this.RecordXPathPathValidator.XmlNamespaceControl = XmlNamespaceDeclarer;
      }


      #endregion DataBinding Helpers
      #endregion Save Changes Routines
      #region Error Handling
      /// <summary>
      /// Handles transform setup / paint errors inside there own isolated frames.
      /// </summary>
      /// <param name="ex"></param>
      private void HandleTransformError(System.Exception ex)
      {
         // Errors that were collected on the job definition take precedence over the exception
         // message; the list is cleared afterwards so they are not reported again.
         if (_jobDef.Errors.Count > 0)
         {
            this.HandleErrorList(new ArrayList(_jobDef.Errors));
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
      #endregion Error Handling
      #endregion Methods

      #region ITransformUISetup Member

      void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
      {
         // Called before Page_Load to supply the definition that the page reads and edits.
         this._isNewTransform = isNew;
         this._transformDef = tranDef;
      }

      TransformDefinition ITransformUISetup.GetTransformDefinition()
      {
         return this._transformDef;
      }

      void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
      {
         this._jobDef = jobDefinition;
      }

      void ITransformUISetup.PreviousTransform(TransformDefinition tranDef)
      {
      }

      #endregion
   }

   }

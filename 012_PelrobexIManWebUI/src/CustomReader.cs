/*
 * Lets a user set up a custom-reader transform: pick a source system and an import type, choose
 * which transaction records to include, edit the field mapping grid and preview the output. The
 * host passes in the job and transform definitions through the ITransformUISetup methods before
 * Page_Load. Page_Load binds the child controls, restores saved settings or runs a first Refresh
 * on the initial request, reloads the mapping grid on every request and then handles postbacks
 * raised by client script. Connector, import-type and record-attribute data come from
 * MetaDataClient calls, run synchronously and keyed by job id and transform hash. Grid edits are
 * kept across requests in view state (edit flag) and session (table snapshots), and destructive
 * schema changes wait for DestructiveChangesSaveCallBack to be confirmed before they are
 * propagated.
 */
using System.Linq;
using Pelrobex.Utils.Linq;

namespace Pelrobex.IManWebUI
{
    public partial class CustomReader : System.Web.UI.UserControl, Pelrobex.IManWebUI.ITransformUISetup
    {
        /// <summary>
        /// Used by TriggerChildTransformUIRefresh to notify every descendant transform, by hash,
        /// that this transform's records have changed.
        /// </summary>
        protected Pelrobex.IManWebUI.Controls.TranformModelSignalerCtl TranformModelSignaler;
        protected Pelrobex.IManWebUI.TransformIdControl TransformIdControl;
        protected Pelrobex.IManWebUI.DescriptionControl DescriptionControl;
        protected Pelrobex.IManWebUI.TransformPriority TransformPriorityControl;
        protected global::System.Web.UI.UpdatePanel SystemUpdatePanel;
        protected Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown ERPSystemMultiSelect;
        protected global::System.Web.UI.WebControls.Button RefreshConnectorButton;
        protected global::System.Web.UI.UpdatePanel ImportTypeUpdatePanel;
        protected global::System.Web.UI.WebControls.DropDownList ImportTypeDD;
        protected Pelrobex.IManWebUI.CustomReaderOptions CustomReaderOptions;
        /// <summary>
        /// Confirmation dialog for an import type change; its Save handler reruns Refresh in the
        /// mode that deletes all record definitions, and its Cancel handler puts the old dropdown
        /// value back.
        /// </summary>
        protected global::Pelrobex.IManWebUI.SaveCallBackControl ImportTypeSaveCallBack;
        protected global::System.Web.UI.UpdatePanel ButtonP1UpdatePanel;
        protected global::System.Web.UI.WebControls.Button RefreshPreviewButton;
        protected global::System.Web.UI.WebControls.Button SaveChangesButton;
        protected global::System.Web.UI.WebControls.Button CloseButton;
        protected global::System.Web.UI.UpdatePanel TransactionUpdatePanel;
        protected global::System.Web.UI.WebControls.Panel TransactionControlsPanel;
        protected global::System.Web.UI.WebControls.Panel HeirarchicalSelectionPanel;
        protected Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown TransactionIdentifierDropDown;
        protected global::System.Web.UI.WebControls.TextBox ParentIdTextBox;
        protected global::System.Web.UI.UpdatePanel FieldMappingGridUpdatePanel;
        protected Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl FieldMappingGrid;
        /// <summary>
        /// Shared by two flows, told apart by its Tag: a FieldMappingGridState from
        /// SaveGridToTransform, or a bare RevisionList from PromptToReconcileSchemaChanges.
        /// </summary>
        protected global::Pelrobex.IManWebUI.SaveCallBackControl DestructiveChangesSaveCallBack;
        protected global::System.Web.UI.UpdatePanel FldMapButtonUpdatePanel;
        protected global::System.Web.UI.WebControls.Button FldMapRefreshBtn;
        protected global::System.Web.UI.WebControls.Button FldMapSaveBtn;
        protected global::System.Web.UI.WebControls.Button FldMapCloseBtn;
        protected Pelrobex.IManWebUI.AuditControl AuditControl;
        protected global::System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected global::System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected global::System.Web.UI.WebControls.Button AuditSaveBtn;
        protected global::System.Web.UI.WebControls.Button AuditCloseBtn;
        protected Pelrobex.IManWebUI.PreviewGridControl PreviewGridControl;
        /// <summary>
        /// Collects every error this control reports, whether one message or a list, and is also
        /// handed to PreviewGridControl for preview errors.
        /// </summary>
        protected global::Pelrobex.IManWebUI.SaveCallBackControl ErrorReport;

        private readonly System.Collections.Generic.List<global::System.Web.UI.ITemplate> templatesList = new System.Collections.Generic.List<global::System.Web.UI.ITemplate>();

        /// <summary>
        /// Needed from Page_Load onward, because LoadCustomReader reaches the service through
        /// ConnectorFactoryInstance on every request.
        /// </summary>
        public Pelrobex.InternalServices.MetaData.Client.IMetaDataClient MetaDataClient { get; set; }

        public Pelrobex.Connectors.SystemConnectorFactory SystemConnectorFactory { get; set; }

        public Pelrobex.Utils.Services.ConfigurationServices ConfigurationServices { get; set; }

        
        private const string SESSION_VAR_PREFIX = "CustomReader";
        /// <summary>
        /// View-state key for the grid edit flag, so edit mode survives postbacks on this page.
        /// </summary>
        private const string VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE = "CustomReaderFieldMappingGridEditMode";
        private const string VIEWSTATE_VAR_FIELD_HEIR_DDVAL = "CustomReaderHeirarchyFieldDropDownValue";
        /// <summary>
        /// In spite of its name, this key is used with HttpSessionHelper and the transform
        /// definition, so the grid snapshot lives in session state and not in view state.
        /// </summary>
        private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE
            = "CustomReaderFieldMapDataState";

        /// <summary>
        /// Holds the connector assembly named in the transform options; its Assembly feeds
        /// GetERPSystems and SystemTypeName.
        /// </summary>
        private Pelrobex.Connectors.ConnectorEssence _connectorType;
        /// <summary>
        /// Chooses the first-request path in Page_Load: true runs Refresh, false restores saved
        /// settings with BindSettingsToControls.
        /// </summary>
        private bool _isNewTransform;
        /// <summary>
        /// These definitions live only in instance fields, so the host has to supply them again on
        /// each request before Page_Load dereferences them.
        /// </summary>
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Cache behind ReadInitiator, filled on first access within a request.
        /// </summary>
        private Pelrobex.JobDefinition.IReadInitiator _readInitiator;
        private Pelrobex.JobDefinition.TransformDefinition _transformDef;

        /// <summary>
        /// A missing view-state entry reads as false, so a fresh page starts out of edit mode.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                var fieldMappingGridEditMode = ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE];
                return fieldMappingGridEditMode != null
                    && (bool)fieldMappingGridEditMode;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_FIELD_MAP_EDIT_MODE] = value;
            }
        }

        /// <summary>
        /// Turns the edit flag into a layout model and sends it to the browser as JSON, where the
        /// script calls _tfmLayout.enableControls only if that object exists. While editing, the
        /// first and third tabs are disabled, the second stays enabled, and the field-map buttons
        /// and transaction panel are disabled.
        /// </summary>
        private void SetControlStatus(bool gridEditMode)
        {
            var layoutModel = new TransformLayoutModel();

            //
            // Enable or Disable the Heirarchical Selection Panel, Field (Grid) Mapping Panel,
            //  and the Source System and Transaction Type Panel depending on whether the Field
            //  Maping Grid is in Edit mode
            //

            layoutModel.TabsEnabled = new bool[] { !gridEditMode, true, !gridEditMode };

            //
            // I don't want the refresh, save and close buttons on the field mapping tab 
            //  enabled when in Edit mode
            //

            layoutModel.Controls = new System.Collections.Generic.List<CtlEnable>
            {
                new CtlEnable {Id = FldMapRefreshBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable {Id = FldMapSaveBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable {Id = FldMapCloseBtn.ClientID, Enabled = !gridEditMode},
                new CtlEnable {Id = TransactionControlsPanel.ClientID, Enabled = !gridEditMode},
            };

            var layoutJson = Pelrobex.Utils.Xml.JSONConverter.SerializeObject(layoutModel);

            string script = "if (_tfmLayout) { _tfmLayout.enableControls(" + layoutJson + "); };";

            // A new GUID in the key makes each call register its own script, so a second call in
            // the same request is not dropped as a duplicate key.
            System.Web.UI.ScriptManager.RegisterStartupScript(Page, typeof(System.Web.UI.Page),
                ClientID + System.Guid.NewGuid().ToString(), script, true);
        }

        /// <summary>
        /// The "as" cast returns null when nothing, or something of another type, is stored under
        /// the key, so callers have to handle a null state.
        /// </summary>
        private FieldMappingGridState FieldMappingGridState
        {
            get
            {
                return HttpSessionHelper.GetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE) as FieldMappingGridState;
            }
            set
            {
                HttpSessionHelper.SetSessionVariable(_transformDef, VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE, value);
            }
        }

        /// <summary>
        /// Every read makes a fresh blocking service call with no caching, so LoadCustomReader,
        /// BindSettingsToControls and SystemTypeName each fetch the factory again.
        /// </summary>
        private Pelrobex.Connectors.ConnectorFactoryInstance ConnectorFactoryInstance
            => Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.GetConnectorFactory());

        private bool TransactionControlsPopulated
        {
            get
            {
                return FieldMappingGrid.DataSource != null;
            }
        }

        public Pelrobex.JobDefinition.TableTransformAdapter TableTransformAdapter { get; set; }

        public Pelrobex.JobDefinition.TableAdapterFactory TableAdapterFactory { get; set; }

        /// <summary>
        /// The factory result is cast to IReadInitiator here and to ITransformTableAdapter where
        /// grid tables are built, so it has to implement both interfaces.
        /// </summary>
        public Pelrobex.JobDefinition.IReadInitiator ReadInitiator
        {
            get
            {
                if (_readInitiator == null)
                {
                    _readInitiator = (Pelrobex.JobDefinition.IReadInitiator)TableAdapterFactory.Get(_transformDef);
                }
                return _readInitiator;
            }
        }

        /// <summary>
        /// The order matters: child controls get the definition first, reader options are loaded,
        /// first-request binding runs, and only then is the grid reloaded and the custom postback
        /// handled, so the postback logic always works against a populated grid.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            

            //
            // Always bind the Transform Id/Description etc
            //
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            CustomReaderOptions.TransformDefinition = _transformDef;

            // Reader options are loaded again on every request from the connector named in the
            // transform options, so CustomReaderOptions has its option list before Save is called
            // on it in Refresh or SetReaderSettings.
            LoadCustomReader();

            // always bind the preview grid control...
            PreviewGridControl.TransformDefinition = _transformDef;

            //bind the combo box to the system type
            if (!IsPostBack)
            {
                // A data-binding failure is reported but does not stop the rest of the
                // first-request setup.
                try{DataBind();}catch(System.Exception ex){HandleSingleError(ex);}

                // The source-system list comes from GetERPSystems, which needs _connectorType, so
                // Transform must have run SetSystemTypeFromTransformType before this point.
                ERPSystemMultiSelect.DataSource = GetERPSystems();
                ERPSystemMultiSelect.DataBind();

                if (_isNewTransform)
                {
                    // Refresh(false, false) reloads the import types and transaction controls
                    // without regenerating the preview.
                    Refresh(false, false);
                }
                else
                {
                    BindSettingsToControls();
                }

                TranformModelSignaler.DataBind();
            }

            // Runs on postbacks as well, so the grid has a data source before ProcessPostBack or a
            // control event replaces it.
            InitialiseFieldGrid();

            ProcessPostBack();
        }

        /// <summary>
        /// Handles postbacks raised by client script through __doPostBack, which fills
        /// __EVENTTARGET and __EVENTARGUMENT. The transaction panel target is compared with its
        /// ClientID and the grid panel target with its UniqueID, so the client has to post exactly
        /// those forms. Any other target, or none, matches neither branch.
        /// </summary>
        private void ProcessPostBack()
        {
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            string eventArgument = Request.Params.Get("__EVENTARGUMENT");


            eventTarget = eventTarget == null ? string.Empty : eventTarget;


            if (eventTarget == this.TransactionUpdatePanel.ClientID)
            {
                // The argument must be JSON with the Text, Checked and Value fields of
                // CheckedChangedItem.
                var item = Newtonsoft.Json.JsonConvert.DeserializeObject<Pelrobex.JobDefinition.Model.CustomReader.CheckedChangedItem>(eventArgument);
                ProcessCheckChanged(item);
            }

            if (eventTarget == this.FieldMappingGridUpdatePanel.UniqueID)
            {
                // A postback aimed at the grid panel reloads the grid for the top record, whatever
                // record was shown before.
                LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
            }
        }

        /// <summary>
        /// Handles one transaction identifier being checked or unchecked. When checked, the item's
        /// Value is read as a record id, converted to that record's hash, and used to load the grid
        /// and the parent id. When unchecked, the grid shows a table built for a temporary record
        /// definition and nothing is written to the definition. The grid panel is updated either
        /// way.
        /// </summary>
        private void ProcessCheckChanged(Pelrobex.JobDefinition.Model.CustomReader.CheckedChangedItem item)
        {
            //Set dropdown text
            TransactionIdentifierDropDown.Text = item.Text;
            if (item.Checked)
            {
                //Load mapping grid...
                var hashKey = _transformDef.RecordDefById(item.Value).HashCode;
                LoadMappingGrid(hashKey);

                ParentIdTextBox.Text = _transformDef.RecordDefByHash(hashKey).ParentRecordId;
            }
            else
            {
                var importType = _transformDef.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

                //binds but does not save the selection to def...
                var transactionIdentifier = System.Linq.Enumerable.First(Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_transformDef.JobDefinition.JobId, _transformDef.HashCode, importType)), (recAttrib) =>
                {
                    return recAttrib.Id == item.Value;
                });

                // The temporary record definition wraps the transform's own XML node and takes the
                // chosen id, so a mapping table can be built for a record the transform does not
                // hold yet.
                var selectedRecordDef = new Pelrobex.JobDefinition.TransformRecordDefinition(new Pelrobex.Utils.XmlHelper(_transformDef.GetXmlNode()), _transformDef);
                selectedRecordDef.SetRecordId(transactionIdentifier.Id);

                FieldMappingGrid.DataSource = Pelrobex.JobDefinition.TableTransformAdapter.GenerateTable(_transformDef, (Pelrobex.JobDefinition.ITransformTableAdapter)ReadInitiator, selectedRecordDef, "0193645adfsrtysj");
            }

            FieldMappingGridUpdatePanel.Update();
        }

        protected void Page_Unload(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Copies the screen edits into the definition, commits, and opens a new transaction at
        /// once so later edits are tracked again. Errors go through HandleTransformError, which
        /// prefers the job's accumulated errors.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                CommitPendingChanges();

                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (System.Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        /// <summary>
        /// Pending edits are copied in first so that the schema check and the preview see the
        /// current screen values.
        /// </summary>
        protected void RefreshPreview_Click(object sender, System.EventArgs e)
        {
            try
            {
                CommitPendingChanges();

                // If the dialog was shown, the refresh stops here; confirming it later rebuilds
                // the transaction controls and preview through
                // DestructiveChangesSaveCallBack_Confirm.
                if (PromptToReconcileSchemaChanges())
                    return;

                Refresh(false, true);
            }
            catch (System.Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        /// <summary>
        /// Returns true only when it has shown the confirmation dialog. It returns false with no
        /// records, with an empty difference list, or when no revision carries a message. Child
        /// transforms are signalled as soon as the list is non-empty, even if no dialog follows.
        /// Example: three revisions with one message show a dialog with one line, while the Tag
        /// keeps all three.
        /// </summary>
        private bool PromptToReconcileSchemaChanges()
        {
            if (_transformDef.TransformRecordCount() == 0)
                return false;

            // quickly check here for a difference list which may specify deleted or renamed nodes
            var revisionList = ReadInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<Pelrobex.Resources.eInputReaderHeirarchyType>(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));

            if (revisionList.Count == 0)
                return false;

            TriggerChildTransformUIRefresh(revisionList);

            var revisionListMessages =
                revisionList.Where(revision => !string.IsNullOrEmpty(revision.Message)).Select(revision => revision.Message)
                    .ToList();

            if (revisionListMessages.Count == 0)
                return false;

            DestructiveChangesSaveCallBack.SetMessages(revisionListMessages);
            // Tagging with the RevisionList rather than a FieldMappingGridState sends the confirm
            // handler into its else branch.
            DestructiveChangesSaveCallBack.Tag = revisionList;
            DestructiveChangesSaveCallBack.ShowSave(null);

            return true;
        }

        /// <summary>
        /// Asks the service to drop the connector loaded for the assembly named in the options,
        /// then rebinds every setting so the reloaded connector is used.
        /// </summary>
        protected void RefreshConnectorButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Force a reload of the connector
                var assembly = _transformDef?.Options?.GetProperty(
                    Pelrobex.Resources.GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);

                if (!string.IsNullOrEmpty(assembly))
                {
                    Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.InvalidateConnector(assembly));
                }

                BindSettingsToControls();
            }
            catch (System.Exception ex)
            {
                HandleSingleError(ex);
            }
        }
        
        /// <summary>
        /// updatingViewDropDown is true when the user has confirmed a new import type, and it makes
        /// the method delete and rebuild the record definitions. regenerateData is true only from
        /// the preview button and allows a preview. With no source system selected the method does
        /// nothing at all, not even a panel update.
        /// </summary>
        private void Refresh(bool updatingViewDropDown, bool regenerateData)
        {
            try
            {
                // Only the first selected system drives the reader, even though SaveSystems stores
                // the whole selection.
                string ERPSystem = ERPSystemMultiSelect.SelectedValues.ToList().FirstOrDefault();

                if (!string.IsNullOrEmpty(ERPSystem))
                {
                    LoadConnector(ERPSystem);

                    string importType = string.Empty;

                    //If here because the user selected another value for the View dropdown
                    //we do not rebind as only one option, but when we have a new system
                    //we need to rebind so that the user can select from the available ones
                    if (updatingViewDropDown)
                    {
                        importType = ImportTypeDD.SelectedValue;
                    }
                    else
                    {
                        importType = _transformDef.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

                        var importTypes = GetImportTypes();

                        // When no import type is stored and the connector offers some, the first
                        // is taken and handled like a user change. Example: stored empty, offered
                        // [A, B] gives A, and the records are deleted and rebuilt for A.
                        if ((importTypes.Any()) && (string.IsNullOrEmpty(importType)))
                        {
                            importType = importTypes.First().Id;
                            updatingViewDropDown = true;
                        }

                        ImportTypeDD.DataSource = importTypes;
                        ImportTypeDD.DataBind();
                        Pelrobex.IManWebUI.Controls.ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, importType);
                    }

                    // An empty import type, meaning none stored and none offered, skips the
                    // service call and all record work, but the import panel is still updated.
                    if (!string.IsNullOrEmpty(importType))
                    {
                        Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, importType));

                        CustomReaderOptions.Save();

                        // CanRefresh reads the stored import type before SetReaderSettings writes
                        // importType into the options on the next line.
                        bool canRefresh = CanRefresh();

                        SetReaderSettings(importType);
                        if (ReadInitiator.IsValidReadController())
                        {
                            if (updatingViewDropDown)
                            {
                                // Changing the import type throws away every record definition,
                                // then the difference list is regenerated against the emptied
                                // transform before the transaction controls are rebuilt.
                                _transformDef.DeleteAllRecords();
                                ReadInitiator.GenerateDifferenceList(_transformDef.Options.GetProperty<Pelrobex.Resources.eInputReaderHeirarchyType>(Pelrobex.Resources.GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS));
                                UpdateTransactionControls(canRefresh);
                            }

                            TriggerChildTransformUIRefresh();

                            // The preview runs only when an import type was already stored and the
                            // caller asked for regenerated data. DisplayResults then returns
                            // early, which skips the ImportTypeUpdatePanel update below.
                            bool showPreview = canRefresh && regenerateData;

                            if (showPreview)
                            {
                                DisplayResults();
                                return;
                            }
                            else
                            {
                                // showPreview is false on this path, so the transaction controls
                                // are rebuilt without a preview.
                                UpdateTransactionControls(showPreview);
                            }
                        }
                    }
                    ImportTypeUpdatePanel.Update();
                }

            }
            catch (System.Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        /// <summary>
        /// For data cells in the column named "Type", the cell is drawn as a combo box filled with
        /// the enum member names of IntManFieldTypeEnum.
        /// </summary>
        protected void FieldMappingGrid_QueryCellStyleInfo(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellStyleInfoEventArgs e)
        {
            if (e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.RecordFieldCell
                || e.TableCellIdentity.TableCellType == Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableCellType.AlternateRecordFieldCell)
            {
                if (e.TableCellIdentity.Column.Name == "Type")
                {
                    e.Style.DataSource = System.Enum.GetNames(typeof(Pelrobex.Resources.IntManFieldTypeEnum));
                    e.Style.CellType = "ComboBox";
                }
            }
        }

        protected void TransactionIdentifierDropDown_TextChanged(object sender, Syncfusion.Web.UI.WebControls.Shared.GenericDropDownTextChangeEventArg e)
        {
            // The selected item's value is used directly as a record hash for both the grid and
            // the parent-id lookup.
            string selectedItem=TransactionIdentifierDropDown.SelectedItem.Value;
            LoadMappingGrid(selectedItem);

            ParentIdTextBox.Text = _transformDef.RecordDefByHash(selectedItem).ParentRecordId;
        }

        protected void ERPSystemDD_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // A new source system reloads the import types without a preview. Both panels are
                // updated so the partial postback redraws the import list and the transaction
                // identifiers.
                Refresh(false, false);
                ImportTypeUpdatePanel.Update();
                TransactionUpdatePanel.Update();
            }
            catch (System.Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        protected void ImportTypeDD_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The dropdown is passed in so the callback can restore its old value if the user
            // cancels.
            ImportTypeSaveCallBack.ShowSave(ImportTypeDD);
        }

        protected void ImportTypeSaveCallBack_Cancel(object sender, SaveCallBackEventArgs e)
        {
            ImportTypeSaveCallBack.RevertChangeCallback(ImportTypeDD, e);
        }

        protected void ImportTypeSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            TransactionUpdatePanel.Update();

            // Refresh(true, ...) keeps the chosen dropdown value and deletes all records so they
            // are rebuilt for the new import type.
            Refresh(true, false);
        }

        /// <summary>
        /// Toolbar buttons are told apart by tooltip text, apart from search. Handled is set first
        /// so the grid's default action is suppressed, and only search turns it back on.
        /// </summary>
        protected void FieldMappingGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
        {
            e.Handled = true;

            if (e.ButtonBarItem.Tooltip == "Start Edit")
            {
                FieldMappingGridEditMode = true;
                
                var state = new FieldMappingGridState();

                // save off the old field copy...
                state.OldTable = ((System.Data.DataTable)FieldMappingGrid.DataSource).Copy();

                FieldMappingGridState = state;
            }
            else if (e.ButtonBarItem.Tooltip == "Save Changes")
            {
                // Edited cell values are copied into the grid records before the bound table is
                // captured as the new table.
                SaveChanges();

                // The state comes from session, set by Start Edit, so this branch relies on Start
                // Edit having run earlier in the session.
                var state = FieldMappingGridState;

                state.NewTable = (System.Data.DataTable)FieldMappingGrid.DataSource;

                // SaveGridToTransform returns false while a destructive-change dialog is waiting,
                // which keeps the grid in edit mode until the user confirms or cancels.
                FieldMappingGridEditMode = !SaveGridToTransform(state);
            }
            else if (e.ButtonBarItem.ButtonBarItemType == Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.Search)
            {
                // Edits are flushed before the grid's own search dialog opens, so unsaved cell
                // values are not lost.
                SaveChanges();

                // open the default search dialog...
                e.Handled = false;
            }
            else if (e.ButtonBarItem.Tooltip == "Cancel Changes")
            {
                var state = FieldMappingGridState;

                // The session snapshot is bound again, and the state is cleared so a later save
                // cannot use the discarded edits.
                FieldMappingGrid.DataSource = state.OldTable;

                FieldMappingGridState = null;

                FieldMappingGridEditMode = false;
            }
        }

        /// <summary>
        /// The grid's own data-source row update is cancelled and marked handled; edited values
        /// reach the records through SaveChanges, which reads the cell controls.
        /// </summary>
        protected void FieldMappingGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs e)
        {
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// When the Tag is a FieldMappingGridState from a grid save, Save propagates its revisions,
        /// leaves edit mode and clears the session state, while Cancel stays in edit mode. Both
        /// rebuild the grid controls and signal children. When the Tag is a RevisionList from the
        /// schema check, only Save acts: it propagates the revisions and rebuilds the transaction
        /// controls with a preview.
        /// </summary>
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                
                var state = e.Tag as FieldMappingGridState;

                if (state != null)
                {
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        var adapter = TableAdapterFactory.Get(_transformDef);

                        // The new table's TableName is used as the record hash, which ties the
                        // propagated revisions to the record that was being edited.
                        TableTransformAdapter.PropagateRevisionsCallBack(_transformDef, adapter, state.NewTable, _transformDef.RecordDefByHash(state.NewTable.TableName), null, state.RevisionList);
                        
                        FieldMappingGridEditMode = false;

                        FieldMappingGrid.ReCreateChildControls = true;

                        FieldMappingGridState = null;

                        
                    }
                    else if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackCancel)
                    {
                        FieldMappingGrid.ReCreateChildControls = true;

                        FieldMappingGridEditMode = true;
                    }

                    TriggerChildTransformUIRefresh(state.RevisionList);
                }
                else
                {
                    if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                    {
                        // On this path the Tag is expected to be a RevisionList; any other type
                        // throws InvalidCastException, which the catch below reports.
                        var revisionList = (Pelrobex.JobDefinition.Revisioning.RevisionList)e.Tag;

                        var propagator = new Pelrobex.JobDefinition.Revisioning.RevisionPropagator(TableAdapterFactory, _transformDef);

                        propagator.PropagateRevision(revisionList, true);

                        // Passing true makes UpdateTransactionControls show the preview once the
                        // controls are rebuilt, provided the transform still has records.
                        UpdateTransactionControls(true);

                        TriggerChildTransformUIRefresh(revisionList);
                    }
                }
            }
            catch(System.Exception ex)
            {
                HandleSingleError(ex);
            }
        }

        /// <summary>
        /// The job validator's unique-id and non-cyclic checks run before the preview grid
        /// refreshes for this transform's hash.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();

            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        /// <summary>
        /// Clears the identifier list, loads the record attributes for the stored import type and
        /// checks the items already held in the transform. Position pos indexes both lists, so it
        /// relies on DataBind creating one item per attribute in the same order.
        /// </summary>
        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();

            var transactionIdentifiers = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, _transformDef.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT)));

            TransactionIdentifierDropDown.DataSource = transactionIdentifiers;
            TransactionIdentifierDropDown.DataBind();

            for (int pos = 0; pos < transactionIdentifiers.Count; pos++)
            {
                TransactionIdentifierDropDown.Items[pos].Selected = _transformDef.HasRecord(TransactionIdentifierDropDown.Items[pos].Value);
            }

            if (transactionIdentifiers.Count > 0)
            {
                // The first entry is disabled so it cannot be toggled from the list, and its text
                // becomes the dropdown text.
                TransactionIdentifierDropDown.Items[0].Enabled = false;
                TransactionIdentifierDropDown.Text = TransactionIdentifierDropDown.Items[0].Text;
            }

            TransactionUpdatePanel.Update();
        }

        private void SetSystemTypeFromTransformType()
        {
            var assemblyName = _transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);

            // The connector type is always eCustomReader here; only the assembly name comes from
            // the transform options.
            _connectorType = new Pelrobex.Connectors.ConnectorEssence { SystemConnectorType = Pelrobex.Resources.eSystemTypeEnum.eCustomReader, Assembly = assemblyName };
        }

        /// <summary>
        /// Blocks until the service has loaded a reader presenter for this job, transform hash and
        /// source system.
        /// </summary>
        private void LoadConnector(string systemId)
        {
            var loadRequest = new Pelrobex.InternalServices.MetaData.Model.LoadMetaPresenterRequest
                                {
                                    IsReader = true,
                                    JobId = _jobDef.JobId,
                                    HashCode = _transformDef.HashCode,
                                    SystemId = systemId
                                };

            Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.LoadPresenter(loadRequest));
        }

        private bool PresenterLoaded()
        {
            return MetaDataClient.MetaPresenterState(_jobDef.JobId, _transformDef.HashCode)
                   == Pelrobex.InternalServices.MetaData.Client.PresenterState.PresenterLoaded;
        }

        /// <summary>
        /// True when an import type is stored in the options, whatever its value.
        /// </summary>
        private bool CanRefresh()
        {
            bool refresh = !string.IsNullOrEmpty(_transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));

            return refresh;
        }

        /// <summary>
        /// Rebuilds the identifier list, then stops when the transform has no records, so the grid
        /// and parent id are left unchanged and no preview is shown even if one was requested.
        /// Otherwise the first record's parent id and mapping table are shown.
        /// </summary>
        private void UpdateTransactionControls(bool previewRefresh)
        {
            SetTransactionIdentifiers();

            if (_transformDef.TransformRecordCount() == 0)
                return;

            ParentIdTextBox.Text = _transformDef[0].ParentRecordId;

            FieldMappingGrid.DataSource = Pelrobex.JobDefinition.TableTransformAdapter.GenerateTable(_transformDef, (Pelrobex.JobDefinition.ITransformTableAdapter)ReadInitiator, _transformDef[0].HashCode);
            FieldMappingGridUpdatePanel.Update();

            if (previewRefresh)
            {
                DisplayResults();
            }
        }

        /// <summary>
        /// Only replaces the grid's data source; callers that need a partial redraw update the
        /// panel themselves.
        /// </summary>
        private void LoadMappingGrid(string hashId)
        {
            FieldMappingGrid.DataSource = Pelrobex.JobDefinition.TableTransformAdapter.GenerateTable(_transformDef, (Pelrobex.JobDefinition.ITransformTableAdapter)ReadInitiator, hashId);
        }

        /// <summary>
        /// The import type is written to the options before the reader options are saved.
        /// </summary>
        private void SetReaderSettings(string importType)
        {
            _transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importType, false);

            CustomReaderOptions.Save();
        }

        protected System.Collections.Generic.Dictionary<string, string> GetERPSystems()
        {
            // The lookup uses the eCustomConnector type with the assembly taken from
            // _connectorType, and returns a dictionary bound directly to the system multi-select.
            return SystemConnectorFactory.GetSystemConnectors(new Pelrobex.Connectors.ConnectorEssence { SystemConnectorType = Pelrobex.Resources.eSystemTypeEnum.eCustomConnector, Assembly = _connectorType.Assembly });
        }

        protected string SystemTypeName()
        {
            return ConnectorFactoryInstance.GetConnector(_connectorType.Assembly).PrettifiedName;
        }

        /// <summary>
        /// If a presenter is already loaded, the connector is loaded again for the first selected
        /// system before the supported imports are requested.
        /// </summary>
        protected System.Collections.Generic.IEnumerable<Pelrobex.Connectors.SystemImport> GetImportTypes()
        {
            if (PresenterLoaded())
            {
                LoadConnector(ERPSystemMultiSelect.SelectedValues.ToList().FirstOrDefault());
            }

            return Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.SupportedImports(_jobDef.JobId, _transformDef.HashCode));

        }

        protected string GetFieldText(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            return gridCell.StyleInfo.FormattedText;
        }

        protected bool GetBoolFieldValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // Convert.ToBoolean gives false for null, parses "True" or "False" text, and throws
            // FormatException for any other string.
            return System.Convert.ToBoolean(gridCell.StyleInfo.CellValue);
        }

        protected int GetTypeDropDownValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell gridCell)
        {
            // The cell holds the enum's description text, which is turned back into the enum and
            // then into its integer value; the cell value must not be null, or ToString throws.
            var selectedValue = Pelrobex.Resources.ResourceEnumConverter.ConvertDescriptionToEnum(typeof(Pelrobex.Resources.IntManFieldTypeEnum), gridCell.StyleInfo.CellValue.ToString());

            return System.Convert.ToInt32(selectedValue);
        }

        protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Enum, string>> GetFieldTypeList()
        {
            return Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.IntManFieldTypeEnum));
        }

        protected Pelrobex.JobDefinition.TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Copies screen edits into the grid records only while in edit mode, and reads just two
        /// columns: the field type dropdown and the import flag checkbox. Each record is wrapped in
        /// BeginEdit/EndEdit so its values are applied together.
        /// </summary>
        private void SaveChanges()
        {
            //
            // Grab the field mapping grid changes before we save the def as we need to be sure
            // this grid is updated in memory
            //

            if (FieldMappingGridEditMode)
            {

                foreach (System.Web.UI.WebControls.TableRow row in FieldMappingGrid.TopLevelTable.Rows)
                {
                    if (row is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow)
                    {
                        var rv = row as Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRow;

                        if (rv.Record != null)
                        {
                            var record = rv.Record;

                            record.BeginEdit();

                            //
                            // I need to skip the 0 index as the 0 index contains the row
                            // control itself and not a cell. On page load it seems this 
                            // is not always the case though so I have a flag to make sure
                            // we only skip the row control cell once.
                            //

                            bool isFirstCell = false;

                            foreach (Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell cell in rv.Cells)
                            {
                                if (!isFirstCell)
                                {
                                    isFirstCell = true;
                                    continue;
                                }
                                if (cell.ColumnDescriptor.Name == Pelrobex.Resources.GlobalResources.XML_ATTR_FLD_TYPE)
                                {
                                    System.Web.UI.WebControls.DropDownList ddList = null;

                                    // The editor controls sit inside the cell's first child
                                    // control, and the first DropDownList found there is taken;
                                    // the template must contain one, or SelectedItem is read on
                                    // null.
                                    foreach (System.Web.UI.Control ctrl in cell.Controls[0].Controls)
                                    {
                                        if (ctrl is System.Web.UI.WebControls.DropDownList)
                                        {
                                            ddList = ctrl as System.Web.UI.WebControls.DropDownList;
                                            break;
                                        }
                                    }
                                    // The selected value is stored as a string under the column's
                                    // mapping name, not its display name.
                                    record.SetValue(cell.ColumnDescriptor.MappingName, ddList.SelectedItem.Value);
                                }
                                else if (cell.ColumnDescriptor.Name == Pelrobex.Resources.GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                                {
                                    System.Web.UI.WebControls.CheckBox chkBox = null;

                                    foreach (System.Web.UI.Control ctrl in cell.Controls[0].Controls)
                                    {
                                        if (ctrl is System.Web.UI.WebControls.CheckBox)
                                        {
                                            chkBox = ctrl as System.Web.UI.WebControls.CheckBox;
                                            break;
                                        }
                                    }
                                    // The checkbox state is stored as a bool under the column's
                                    // mapping name.
                                    record.SetValue(cell.ColumnDescriptor.MappingName, chkBox.Checked);
                                }

                            }
                            record.EndEdit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the screen's pending edits into the transform definition without committing them.
        /// </summary>
        private void CommitPendingChanges()
        {
            // The order is transform id, audit, priority, then source systems. Grid edits are not
            // part of this; they go through SaveChanges and SaveGridToTransform.
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveSystems();
        }

        /// <summary>
        /// The grid keeps no rows between requests: it is loaded again, before postback events, for
        /// the record the screen shows.
        /// </summary>
        private void InitialiseFieldGrid()
        {
            // With no top record the grid is not rebound on this request.
            if (_transformDef.TopRecordDefinition != null) LoadMappingGrid(_transformDef.TopRecordDefinition.HashCode);
        }

        private void SaveTransformId()
        {

            _transformDef.TransformId = TransformIdControl.TransformId;

        }

        /// <summary>
        /// Returns true when the save needs no confirmation, including when no new table was
        /// captured. Destructive revisions that carry messages store the list on the state, show
        /// the dialog tagged with the state, and return false. Example: destructive revisions with
        /// all messages empty show no dialog, return true and still signal children.
        /// </summary>
        private bool SaveGridToTransform(FieldMappingGridState state)
        {
            if (state.NewTable != null)
            {
                var adapter = TableAdapterFactory.Get(_transformDef);

                var revisionList = TableTransformAdapter.SaveFieldMapTableToTransform(_transformDef, adapter, state.NewTable, false);

                if (revisionList.HasDestructiveRevisions)
                {
                    var revisionListMessages =  new System.Collections.Generic.List<string>();

                    foreach (var revision in revisionList)
                    {
                        if(!string.IsNullOrEmpty(revision.Message))
                            revisionListMessages.Add(revision.Message);
                    }

                    state.RevisionList = revisionList;

                    if (revisionListMessages.Count > 0)
                    {
                        DestructiveChangesSaveCallBack.SetMessages(revisionListMessages);
                        DestructiveChangesSaveCallBack.Tag = state;
                        DestructiveChangesSaveCallBack.ShowSave(null);

                        return false;
                    }
                }

                // An empty revision list makes TriggerChildTransformUIRefresh return without
                // signalling.
                TriggerChildTransformUIRefresh(revisionList);
            }

            return true;
        }

        private void SaveSystems()
        {
            //
            // Save the connector
            //
            _transformDef.Options.SetPropertyList(Pelrobex.Resources.GlobalResources.SYS_CONNECT_SYSID_OPT,
                                                System.Linq.Enumerable.ToList(ERPSystemMultiSelect.SelectedValues), true);
        }

        /// <summary>
        /// Restores the controls from the saved options. With no systems stored it returns at once
        /// and binds nothing. Connector and validation errors are collected rather than thrown, so
        /// the record section still binds, and the collected errors are reported together at the
        /// end. Anything that escapes is wrapped in an invalid-definition message.
        /// </summary>
        private void BindSettingsToControls()
        {
            string importId;

            try
            {
                var exceptions = new System.Collections.ArrayList();

                var systems = _transformDef.Options.GetPropertyList(Pelrobex.Resources.GlobalResources.SYS_CONNECT_SYSID_OPT);

                if (systems.Count == 0)
                    return;

                try
                {

                    var ERPSystem = systems.First();

                    LoadConnector(ERPSystem);

                    SetMultiSelectSystemDropDownDropDownSelectedItem(ERPSystemMultiSelect, systems);

                    if (exceptions.Count == 0)
                    {
                        ImportTypeDD.DataSource = GetImportTypes();
                        ImportTypeDD.DataBind();
                    }

                    importId = _transformDef.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

                    try
                    {
                        Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, importId));

                        // Option values are collected in the same order as the connector's reader
                        // options. Example: options [A, B] give values[0] from A and values[1]
                        // from B.
                        var options = ConnectorFactoryInstance.GetConnector(_transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT)).ReaderOptions;
                        var values = new string[options.Count];

                        var index = 0;
                        foreach (var option in options)
                        {
                            values[index++] = _transformDef.Options.GetProperty(option.Id);
                        }

                        var request = new Pelrobex.InternalServices.MetaData.Model.ValidateReaderOptionsRequest()
                        {

                            JobId = _transformDef.JobDefinition.JobId,
                            TransformDefinitionString = _transformDef.GetXml(),
                            Options = options,
                            OptionValues = values
                        };

                        // A validation failure is added to the list, and binding goes on to select
                        // the stored import type.
                        Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.ValidateReaderOptions(request));
                    }
                    catch (System.Exception ex)
                    {
                        exceptions.Add(ex);
                    }

                    Pelrobex.IManWebUI.Controls.ControlHelperFunctions.SetDropDownSelectedItem(ImportTypeDD, importId);
                }
                catch (System.Exception ex)
                {
                    exceptions.Add(ex);
                }

                // This part runs even when the connector steps failed, so saved records still
                // appear in the grid and identifier list.
                if (_transformDef.TransformRecordCount() > 0)
                {
                    var transactionDefinition = _transformDef.TopRecordDefinition;

                    ParentIdTextBox.Text = transactionDefinition.ParentRecordId;

                    LoadMappingGrid(transactionDefinition.HashCode);
                    SetTransactionIdentifiers();

                    //  lock this control once child transforms have been added
                    ImportTypeDD.Enabled = _transformDef.ChildrenTransforms.Count == 0;
                }

                if (exceptions.Count > 0)
                {
                    // Inserting at index 0 puts the general bind message ahead of the individual
                    // errors in the report.
                    exceptions.Insert(0, new System.Exception(Pelrobex.IManWebUI.Resources.Exceptions.TRANSFORM_BIND_MSG));
                    HandleErrorList(exceptions);
                }


            }
            catch (System.Exception ex)
            {
                // The format gets a newline and the caught message, and the original exception is
                // kept as the inner exception.
                HandleSingleError(new System.Exception(System.String.Format(Pelrobex.IManWebUI.Resources.Exceptions.TFM_SETUP_INVALID_DEFINITION
                        , System.Environment.NewLine
                        , ex.Message), ex));
            }


        }
        private void LoadCustomReader()
        {
            // The reader options come from the connector whose assembly is named in the transform
            // options.
            CustomReaderOptions.ReaderOptions = ConnectorFactoryInstance.GetConnector(_transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT)).ReaderOptions;
        }

        /// <summary>
        /// Sets Selected on every item, so items not in values are cleared; values with no matching
        /// item are ignored.
        /// </summary>
        public void SetMultiSelectSystemDropDownDropDownSelectedItem(Syncfusion.Web.UI.WebControls.Tools.MultiSelectionDropDown dd, System.Collections.Generic.List<string> values)
        {
            foreach (System.Web.UI.WebControls.ListItem item in dd.Items)
            {
                item.Selected = values.Contains(item.Value);
            }
        }

        /// <summary>
        /// Registers the client script and builds a map from record attribute ids for it. Each id
        /// gets an "_d" key seeded with its direct children and an "_s" key seeded with its direct
        /// parent, each passed to RecursiveSelect with a selector for the next level, then made
        /// distinct. Example: for A parent of B parent of C, "A_d" starts from [B] and "C_s" starts
        /// from [B].
        /// </summary>
        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/js/CustomReaderScript.js", true);

            var map = new System.Collections.Generic.Dictionary<string, string[]>();

            var presenterActive = MetaDataClient.MetaPresenterState(_jobDef.JobId, _transformDef.HashCode) != Pelrobex.InternalServices.MetaData.Client.PresenterState.NotLoaded;

            var importType = _transformDef.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            // Record attributes are only fetched when a presenter is loaded; otherwise the map
            // stays empty.
            var recordAttributes = presenterActive ?
                Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(
                    async () => await MetaDataClient.SetImport(_jobDef.JobId, _transformDef.HashCode, importType))
                    : System.Linq.Enumerable.Empty<Pelrobex.Connectors.RecordAttributes>();

            var recAttribCopy = recordAttributes;

            // Dictionary.Add throws ArgumentException on a repeated key, so record attribute ids
            // must be unique.
            foreach (var recAttrib in recordAttributes)
            {
                map.Add(recAttrib.Id + "_d",
                    recAttribCopy.Where(i => i.ParentId == recAttrib.Id).RecursiveSelect(r => recAttribCopy.Where(rec => rec.ParentId == r.Id)).Distinct().Select(r => r.Id).ToArray());

                map.Add(recAttrib.Id + "_s",
                    recAttribCopy.Where(i => i.Id == recAttrib.ParentId).RecursiveSelect(r => recAttribCopy.Where(rec => rec.Id == r.ParentId)).Distinct().Select(r => r.Id).ToArray());
            }

            // The map is sent as a JSON string inside a single-quoted script literal, and the
            // client constructor also receives the dropdown and panel client ids.
            var script = "var customReaderService = new CustomReader('" + TransactionIdentifierDropDown.ClientID + "', '" +
                            TransactionUpdatePanel.ClientID + "', '" + Newtonsoft.Json.JsonConvert.SerializeObject(map) + "');";
            var resetScript = "if (customReaderService != undefined) { customReaderService.setChildrenMap('" + Newtonsoft.Json.JsonConvert.SerializeObject(map) + "'); }";
            System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(Pelrobex.IManWebUI.CustomReader), "CustomReaderStartup", script, true);
            // This second script is tied to ButtonP1UpdatePanel, so a partial postback that
            // updates that panel sends the current map to the client service again.
            System.Web.UI.ScriptManager.RegisterStartupScript(ButtonP1UpdatePanel, typeof(global::System.Web.UI.UpdatePanel), "CustomReaderRefresh", resetScript, true);
        }

        /// <summary>
        /// A null list means signal unconditionally, an empty list means nothing changed and
        /// nothing is sent, and any other list signals every descendant transform hash.
        /// </summary>
        private void TriggerChildTransformUIRefresh(Pelrobex.JobDefinition.Revisioning.RevisionList revisionList = null)
        {
            //
            // Do not do anything if the revision list is provided and is empty. We check for the null criteria
            //  to see whether a revision list is actually being passed in
            if (revisionList != null && revisionList.Count == 0)
                return;
            
            TranformModelSignaler.SignalChange(_transformDef.DescendentTransformHashes().ToArray());
        }
      
        /// <summary>
        /// The job's accumulated errors are reported instead of the exception when there are any,
        /// and the list is cleared afterwards so they are not reported a second time.
        /// </summary>
        private void HandleTransformError(System.Exception ex)
        {
            //
            // We accumulate multiple errors against the job def so expect a number of errors coming back and branch
            //  accordingly
            if (_jobDef.Errors.Count > 0)
            {
                HandleErrorList(new System.Collections.ArrayList(_jobDef.Errors));
            }
            //
            // Otherwise we are dealing with a single issue
            //
            else
            {
                HandleSingleError(ex);
            }

            //
            // Empty the current error trace
            //
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(System.Collections.ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        /// <summary>
        /// With verbose UI logging on, the exception is logged and the stack trace is shown to the
        /// user; otherwise only the message is shown and nothing is logged.
        /// </summary>
        private void HandleSingleError(System.Exception ex)
        {
            if (Pelrobex.Utils.ConfigurationUtil.VerboseUILogging)
            {
                Pelrobex.Log.UnhandledExceptionLogger.WriteExceptionToLog(ex, ConfigurationServices);

                ErrorReport.AddError(ex.Message + System.Environment.NewLine + ex.StackTrace);
            }
            else
            {
                ErrorReport.AddError(ex.Message);
            }
        }

        #region Interface Implementations

        /// <summary>
        /// Has to run before Page_Load on each request, since it supplies _transformDef and derives
        /// _connectorType from the definition's options.
        /// </summary>
        void Pelrobex.IManWebUI.ITransformUISetup.Transform(Pelrobex.JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            _isNewTransform = isNew;
            _transformDef = tranDef;

            SetSystemTypeFromTransformType();
        }

        Pelrobex.JobDefinition.TransformDefinition Pelrobex.IManWebUI.ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void Pelrobex.IManWebUI.ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        void Pelrobex.IManWebUI.ITransformUISetup.PreviousTransform(Pelrobex.JobDefinition.TransformDefinition tranDef)
        {
            // unused
        }


        #endregion
    }
}

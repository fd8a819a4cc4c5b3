/*
 * Lets a user pick a custom connector type, one of the systems defined for it and a push or pull
 * style, then shows the text of the chosen entity's meta data and, for pull, runs the connector's
 * reader over it. LoadConnectorModule sets _loadedConnectorType. LoadEntities sets _extender, and
 * LoadEntity uses it. The reader trio _reader, _tfmDef and _readerState is built lazily by
 * LoadReader and cleared by InitialiseReader, so any change of selection forces a fresh reader.
 * The Next button walks the data one step per click, using a stack holding one ReaderPositionState
 * per nested record definition. The All button parses everything in one pass by recursion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;

namespace ConnectorAssemblyTester
{
    public partial class TesterForm : Form
    {
        // names of resources in this assembly
        const string UNKWNOWN_TRANSFORM_BITMAP_RSRC = "unkwowntransform.bmp"; // note no directory nesting here

        // reader positon state constants
        const int SPC_INDENT = 4;

        /// <summary>
        /// {0} is the indent spaces, {1} the field id and {2} the value or FIELD_NULL; with indent
        /// 4, field "ID" and value "7" this yields "    ID - 7".
        /// </summary>
        const string FIELD_FMT = "{0}{1} - {2}";
        const string FIELD_NULL = "<null>";

        const string ERROR_MSG_BOX_FMT = "{0}{1}{1}{2}{1}{1}{3}"; // {0} header; {1} = newline; {2} exception; {3} = press ctrl-c to copy text to clipboard footer

        private const char SPACE = ' ';
        /// <summary>
        /// Used as the JobId of the throwaway JobDefinition that CreateTransform builds for each
        /// reader load.
        /// </summary>
        private const string TEMP_JOB_ID = "TEST";

        /// <summary>
        /// Assigned in LoadEntities before the entity combo box is bound, so entity handlers fired
        /// after that binding find it set; it is null until the first Load.
        /// </summary>
        IMetaDataExtender    _extender;
        /// <summary>
        /// Holds whether Pull was selected at the last Load and decides whether the reader tab is
        /// enabled.
        /// </summary>
        bool                 _isReaderLoaded = false;
        /// <summary>
        /// Set by LoadConnectorModule from the selected combo key; its Assembly is what the factory
        /// calls use to load the extenders and the reader.
        /// </summary>
        ConnectorType        _loadedConnectorType = null;
        IReader              _reader = null;

        /// <summary>
        /// Null means no step-through is in progress; the first Next click creates it, and
        /// InitialiseReader sets it back to null.
        /// </summary>
        Stack<ReaderPositionState> _readerState  = null;
        TransformDefinition        _tfmDef       = null;

        public TesterForm()
        {
            // InitializeComponent must run first because every later step touches controls. Any
            // failure is shown in a plain message box, and the form is still constructed with
            // whatever state had been reached.
            try
            {
                InitializeComponent();

                InitialiseUI();
                InitialiseNHibernate();
                InitialiseAddins();
                InitialiseReader();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ConnectorAssemblyTesterRsrc.ERROR_INIT, Environment.NewLine, ex));
            }
        }

        #region UI state

        /// <summary>
        /// Combo items are KeyValuePair entries from a BindingSource over a dictionary, and Key is
        /// the system id. With nothing selected, unboxing the null item into the struct throws.
        /// </summary>
        private string SelectedSystemId
        {
            get
            {
                return ((KeyValuePair<string, string>)systemsCmbBox.SelectedItem).Key;
            }
        }

        private string SelectedConnector
        {
            get
            {
                return ((KeyValuePair<string, string>)connectorCmbBox.SelectedItem).Key;
            }
        }

        /// <summary>
        /// The entity combo is bound directly to a List&lt;SystemImport&gt;, so the item casts
        /// straight to that type; it is null when nothing is selected.
        /// </summary>
        private SystemImport SelectedEntity
        {
            get
            {
                return (SystemImport)entityTypeCmbBox.SelectedItem;
            }
        }

        /// <summary>
        /// Pull means the reader side; Push, the only other choice, is treated as not-reader
        /// everywhere this is read.
        /// </summary>
        private bool IsReaderSelected
        {
            get
            {
                return pullConnectorRdoBtn.Checked;
            }
        }
        #endregion

        #region INIT Methods

        private void InitialiseUI()
        {
            //combo box datasource bindings
            connectorCmbBox.ValueMember = "Key";
            // ValueMember and DisplayMember must match the KeyValuePair property names, or the
            // combos show the type name instead of the text.
            connectorCmbBox.DisplayMember = "Value"; 

            systemsCmbBox.ValueMember = "Key";
            systemsCmbBox.DisplayMember = "Value";

            entityTypeCmbBox.DisplayMember = "Name";

            //events
            connectorCmbBox.SelectedValueChanged += new EventHandler(connectorCmbBox_SelectedValueChanged);
            // The shared KeyDown handler swallows every key, so values can only come from the
            // drop-down lists.
            connectorCmbBox.KeyDown += new KeyEventHandler(comboBox_KeyDown);
            systemsCmbBox.KeyDown += new KeyEventHandler(comboBox_KeyDown);            
            entityTypeCmbBox.SelectedValueChanged += new EventHandler(entityTypeCmbBox_SelectedValueChanged);
            entityTypeCmbBox.KeyDown += new KeyEventHandler(comboBox_KeyDown);

            // Disabling a TabPage does not by itself stop its tab being chosen, so the Selecting
            // handler cancels the switch to any disabled page.
            this.resultsTabCtl.Selecting += new TabControlCancelEventHandler(resultsTabCtl_Selecting);
            InitialiseTabs();
        }

        /// <summary>
        /// Index 1 is the reader tab; it stays disabled until a Load with Pull selected succeeds.
        /// </summary>
        private void InitialiseTabs()
        {
            this.resultsTabCtl.SelectedTab = metaDataTabPage;
            this.resultsTabCtl.TabPages[1].Enabled = false;
        }

        private void InitialiseNHibernate()
        {
            // The returned builder is not kept; only the call is made.
            SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp);
        }

        private void InitialiseAddins()
        {
            // Resetting the factory first lets a re-scan pick up the connector list again rather
            // than reuse an earlier result.
            MetaPresenterFactory.ResetFactory();
            // Keys are connector type strings and values are display names for the current UI
            // culture; only entries whose translated type is a custom connector are kept.
            Dictionary<string, string> connectors = MetaPresenterFactory.ConnectorTypes(System.Globalization.CultureInfo.CurrentCulture.Name);
            Dictionary<string, string> newConnectors = new Dictionary<string, string>();
          
            foreach (string conn in connectors.Keys)
            {
                ConnectorType connectorType = MetaPresenterFactory.TranslateStringToConnectorType(conn);
                if(connectorType.SystemConnectorType == Pelrobex.Resources.eSystemTypeEnum.eCustomConnector)
                    newConnectors.Add(conn, connectors[conn]);
            }

            // With no custom connectors, the combo keeps its previous binding and
            // LoadConnectorModule is not called.
            if (newConnectors.Count > 0)
            {
                //load UI
                connectorCmbBox.DataSource = new BindingSource(newConnectors, null);

                //update other relevant UI based on current selections
                LoadConnectorModule();
            }
        }

        /// <summary>
        /// Clearing _reader makes the next LoadReader rebuild both the transform and the reader
        /// from the current selections, and clearing _readerState makes Next start again at the top
        /// record.
        /// </summary>
        private void InitialiseReader()
        {
            _reader = null;
            _tfmDef = null;
            _readerState = null;
        }
        #endregion

        #region UI event handlers

        private void rescanAddinsBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                InitialiseAddins();
                InitialiseReader();
            }
            catch (Exception ex)
            {
                // Both re-initialisations run inside the try, so a failing re-scan still restores
                // the cursor in finally.
                HandleError(ConnectorAssemblyTesterRsrc.ERROR_LOAD_CONNECTORS, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void connectorCmbBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                LoadConnectorModule();
            }
            catch (Exception ex)
            {
                HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_LOAD_SINGLE_CONNECTOR, this.SelectedConnector), ex);
            }
        }

        /// <summary>
        /// The transform is built from the selected entity, so the reader is reset along with the
        /// meta-data text.
        /// </summary>
        private void entityTypeCmbBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                SystemImport entity = SelectedEntity;
                LoadEntity(entity);
                InitialiseReader();
            }
            catch (Exception ex)
            {
                HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_LOAD_ENTITY, SelectedEntity), ex);
            }
        }

        private void comboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress also marks the key handled, so typing and arrow keys have no effect
            // on these combos.
            e.SuppressKeyPress = true;
        }

        private void loadBtn_Click(object sender, EventArgs e)
        {
            try
            {
                //cascarding changes
                InitialiseTabs();
                // Tabs and reader are reset before loading, so if LoadEntities throws the reader
                // tab stays disabled.
                InitialiseReader();

                //clear view
                this.readerResultsTxtBox.Clear();

                //prepare wait
                this.Cursor = Cursors.WaitCursor;
                this.loadBtn.Enabled = false;

                //load the selected connector with the specified system 
                LoadEntities();
                // Reached only when LoadEntities succeeded; the Pull choice captured here is what
                // enables the reader tab.
                _isReaderLoaded = IsReaderSelected;
                this.resultsTabCtl.TabPages[1].Enabled = _isReaderLoaded;
            }
            catch (Exception ex)
            {
                // The header uses the connector assembly loaded by the last connector selection,
                // not the combo text.
                HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_LOAD_SINGLE_CONNECTOR, this._loadedConnectorType.Assembly), ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.loadBtn.Enabled = true;
            }
        }

        /// <summary>
        /// One click advances one step. If the current record definition has records left, it reads
        /// and prints the next one and then descends into that definition's first child. Otherwise
        /// it tries MoveParent, pops the finished level and descends into the parent's next child
        /// definition. When MoveParent fails or the stack is empty, it prints end of data and
        /// resets. Example with top T (2 records) and one child C (1 record each): click 1 prints
        /// T's header, T record 1 and C's header; click 2 prints C record 1; click 3 prints C's
        /// footer; click 4 prints T record 2, and so on.
        /// </summary>
        private void stepNextBtn_Click(object sender, EventArgs e)
        {
            ReaderPositionState state = null;
            try
            {
                //do not want parse transactions and subsequent button clicks
                EnableDisableReaderCtls(false);

                //if we haven't been here before load reader
                LoadReader();
                // The first click also falls through to read the first top-level record, so it
                // prints both the header and a record.
                if (_readerState == null)
                {
                    //initialise global state
                    _readerState = new Stack<ReaderPositionState>();
                    InitialiseRecordDefReaderState(_tfmDef.TopRecordDefinition, 0, 0);

                    //move top level child and initialise
                    ++(_readerState.Peek().RecordDefinitionChildIndex); // 0 -> 1 skip top level
                    // The header count is the reader's RecordCount at the top level, the same
                    // value stored in the state just pushed.
                    PrintHeader(_readerState.Peek().RecordDefinition, 0, _reader.RecordCount);                    

                    //set next entry 
                    stepNextBtn.Text = ConnectorAssemblyTesterRsrc.BTN_READ_STEP_NEXT;
                }

                //common state
                string[] fldIds = null;
                // The stack empties after the top level is popped; state then stays null and the
                // final branch prints end of data.
                if (_readerState.Count > 0)
                {
                    state = _readerState.Peek();
                    fldIds = state.RecordDefinition.FieldIds().ToArray();
                }

                //no more children look for end of dataset
                //if the ReaderState is on hold, need to unpack and attempt new move next in parent calling function 
                if (state != null && state.RecordPosition < state.RecordCount)
                {
                    if (_reader.MoveNext())
                    {    //next child record
                        string[] values = _reader.GetValues(ref fldIds);
                        PrintTransaction(fldIds, values, state.Indent, state.RecordPosition, state.RecordCount);
                        state.RecordPosition++;

                        //next child of child
                        MoveChild(state, 0);
                    }
                    else
                    {
                        // RecordCount promised another record but the reader could not move, so
                        // the walk stops rather than print stale values.
                        throw new Exception(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_COULD_NOT_MOVE, Environment.NewLine, state));
                    }
                }
                else if (state != null && _reader.MoveParent())
                {    //pop out of child
                    PrintFooter(state.RecordDefinition, state.Indent);
                    state.Indent -= SPC_INDENT;
                    int oldRecDefIndex = _readerState.Pop().RecordDefinitionChildIndex;

                    //not at top level
                    if (_readerState.Count > 0)
                    {
                        state = _readerState.Peek();

                        oldRecDefIndex += 1; //advance down next child in parent record def, this is how loops break in record defs
                        // If the parent has no child definition at that index, nothing is pushed
                        // and the next click continues with the parent's own records.
                        MoveChild(state, oldRecDefIndex);
                    }                    
                }
                else
                {    //close recordset                    
                    PrintEOF();

                    //final button opeation & reinitialise reader
                    stepNextBtn.Text = ConnectorAssemblyTesterRsrc.BTN_READ_STEP_RESET;
                    InitialiseReader();
                }
            }
            catch (Exception ex)
            {
                // A null state means the failure happened before any position was read, which is
                // usually while loading or initialising the reader.
                if (state == null)
                {
                    HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_INITIALISE, SelectedConnector), ex);
                }
                else
                {
                    HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_COULD_NOT_MOVE, state), ex);
                }
            }
            finally
            {
                //permit further parse operations
                EnableDisableReaderCtls(true);
            }
        }

        ///<summary>
        ///Given the state of the parent with current transaction, establish the next child if possible                     
        ///</summary>
        private void MoveChild(ReaderPositionState parentState, int childRecDefIndex)
        {
            // An index past the last child definition means there are no more children at this
            // level; the stack is left unchanged.
            if (parentState.RecordDefinition.ChildrenRecords.Count > childRecDefIndex)
            {
                TransformRecordDefinition childRecDef = parentState.RecordDefinition.ChildrenRecords[childRecDefIndex];
                _reader.MoveChild(childRecDef.RecordId);
                InitialiseRecordDefReaderState(childRecDef, childRecDefIndex, parentState.Indent+SPC_INDENT);
                // RecordCount is read after _reader.MoveChild, so the header shows the child's
                // count, not the parent's.
                PrintHeader(childRecDef, _readerState.Peek().Indent, _reader.RecordCount);
            }
        }

        /// <summary>
        /// The pushed RecordCount is taken from the reader as it is now, so callers must move the
        /// reader onto recDef before calling.
        /// </summary>
        private void InitialiseRecordDefReaderState(TransformRecordDefinition recDef, int recDefChildIdx, int indent)
        {
            ReaderPositionState state = new ReaderPositionState()
            {
                RecordDefinition = recDef,
                RecordDefinitionChildIndex = recDefChildIdx,
                RecordPosition = 0,
                RecordCount = _reader.RecordCount,
                Indent = indent
            };
            _readerState.Push(state);
        }

        /// <summary>
        /// Always starts from a fresh reader and resets it again in finally, so any partial
        /// step-through is discarded and a later Next starts over.
        /// </summary>
        private void allBtn_Click(object sender, EventArgs e)
        {
            //begin parse afresh
            InitialiseReader();

            try
            {
                EnableDisableReaderCtls(false);
                readerResultsTxtBox.Refresh();

                //parse
                LoadReader();
                _readerState = new Stack<ReaderPositionState>();//initialise global state
                // This bottom stack entry is overwritten by UpdateReaderState as records are read;
                // it gives the catch block a position to report.
                InitialiseRecordDefReaderState(_tfmDef.TopRecordDefinition, 1, 0); //move to first child of first top level RecDef
                ParseStructureRecursive(_tfmDef.TopRecordDefinition, 0);
                PrintFooter(_tfmDef.TopRecordDefinition, 0);
                PrintEOF();
            }
            catch (Exception ex)
            {
                // No usable stack entry means the failure came before parsing began, so the
                // initialise message is used instead of a position.
                if (_readerState == null || _readerState.Count == 0 || _readerState.Peek() == null)
                {
                    HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_INITIALISE, SelectedConnector), ex);
                }
                else
                {
                    HandleError(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_COULD_NOT_MOVE, _readerState.Peek()), ex);
                }
            }
            finally
            {
                //clean-up - reinitialise reader, refresh ui state
                InitialiseReader();
                EnableDisableReaderCtls(true);
            }
        }

        private void EnableDisableReaderCtls(bool enable)
        {
            // Disabling both reader buttons while busy stops repeated clicks starting another pass
            // over the same reader.
            this.Cursor = enable ? Cursors.Default : Cursors.WaitCursor;
            allBtn.Enabled = enable;
            this.stepNextBtn.Enabled = enable;
        }

        private void resultsTabCtl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!e.TabPage.Enabled)
            {
                e.Cancel = true;
            }
       }
        #endregion

        #region Reader interface parse functionality

        /// <summary>
        /// Depth-first print of a record definition's records. For each record it reads and prints
        /// the fields, then for each child definition in order it moves the reader into the child,
        /// pushes a state, recurses, prints the child's footer, moves the reader back to the parent
        /// and pops. The reader's position must mirror this order, so the child loop cannot be
        /// reordered. Indent grows by SPC_INDENT per level (0, 4, 8) and is restored after each
        /// child. The caller prints the outermost footer.
        /// </summary>
        private void ParseStructureRecursive(TransformRecordDefinition recDef, int indent)
        {
            //transaction count for this structure
            int recordCnt = _reader.RecordCount;
            
            //top level header
            PrintHeader(recDef, indent, recordCnt);

            //transactions
            for (int i = 0; i < recordCnt; i++)
            {
                //advance to next transaction & print out field by field
                if (_reader.MoveNext())
                {
                    //book keep current transaction
                    UpdateReaderState(recDef, recordCnt, i, indent);

                    //extract transaction
                    string[] flds = recDef.FieldIds().ToArray();
                    // Field ids come from the record definition, and the values are expected in
                    // the same order, one per id.
                    string[] fldVals = _reader.GetValues(ref flds);
                    PrintTransaction(flds, fldVals, indent, i, recordCnt);

                    //children (order of recursive call is significant
                    for (int j = 0; j < recDef.ChildrenRecords.Count; j++)
                    {
                        TransformRecordDefinition childRecDef = recDef.ChildrenRecords[j];

                        _reader.MoveChild(childRecDef.RecordId);

                        //increase indent
                        indent += SPC_INDENT;
                        InitialiseRecordDefReaderState(childRecDef, j, indent); //record state of current child record def
                        ParseStructureRecursive(childRecDef, indent);

                        //move to next recored reset indent
                        PrintFooter(childRecDef, indent);
                        indent -= SPC_INDENT;
                        _reader.MoveParent();
                        _readerState.Pop();
                    }
                }
                else
                {
                    // The count said more records remained but MoveNext failed, so parsing aborts
                    // and reports the current stack position.
                    throw new Exception(string.Format(ConnectorAssemblyTesterRsrc.ERROR_READ_COULD_NOT_MOVE, Environment.NewLine, _readerState.Peek()));
                }
            }
        }        

        /// <summary>
        /// recordIndex arrives zero-based and is pre-incremented for display, so position 0 of 3
        /// prints as record 1 of 3. Null values print as FIELD_NULL.
        /// </summary>
        private void PrintTransaction(string[] flds, string[] fldVals, int indent, int recordIndex, int recordCount)
        {
            string spaces = new string(SPACE, indent);
            StringBuilder resultBuilder = new StringBuilder();
            resultBuilder.AppendLine(string.Format(ConnectorAssemblyTesterRsrc.READ_FMT_TRAN_HDR, Environment.NewLine, spaces, ++recordIndex, recordCount));
            for (int i = 0; i < flds.Length; i++)
            {
                string val = (fldVals[i] == null ? FIELD_NULL : fldVals[i]);
                resultBuilder.AppendLine(string.Format(FIELD_FMT, spaces, flds[i], val));
            }
            readerResultsTxtBox.AppendText(resultBuilder.ToString());            
            // Refresh repaints at once because the parse runs on the UI thread and would otherwise
            // show nothing until it ends.
            readerResultsTxtBox.Refresh();
        }

        private void PrintHeader(TransformRecordDefinition recDef, int indent, int recordCount)
        {
            string spaces = new string(SPACE, indent);
            readerResultsTxtBox.AppendText(string.Format(ConnectorAssemblyTesterRsrc.READ_FMT_MOVE_CHILD, Environment.NewLine, spaces, recDef.RecordId, recordCount));
            readerResultsTxtBox.Refresh();
        }

        private void PrintFooter(TransformRecordDefinition recDef, int indent)
        {
            string spaces = new string(SPACE, indent);
            readerResultsTxtBox.AppendText(string.Format(ConnectorAssemblyTesterRsrc.READ_FMT_MOVE_PARENT, Environment.NewLine, spaces, recDef.RecordId));            
            readerResultsTxtBox.Refresh();
        }

        private void PrintEOF()
        {
            readerResultsTxtBox.AppendText(string.Format(ConnectorAssemblyTesterRsrc.READ_END_DATASET, Environment.NewLine));
        }

        private void UpdateReaderState(TransformRecordDefinition recDef, int recordCnt, int position, int indent)
        {
            // Overwrites the top entry in place instead of pushing, so the stack depth tracks
            // record-definition nesting, not the number of records.
            _readerState.Peek().RecordDefinition = recDef;
            _readerState.Peek().RecordCount = recordCnt;
            _readerState.Peek().RecordPosition = position;
            _readerState.Peek().Indent = indent;
        }

        /// <summary>
        /// Lazy: the reader is created once and reused until InitialiseReader clears it, which
        /// keeps the reader's position between Next clicks.
        /// </summary>
        private void LoadReader()
        {
            if (_reader == null)
            {
                readerResultsTxtBox.Clear();
                _tfmDef = CreateTransform();
                _reader = CustomConnectorFactory.LoadReader(_loadedConnectorType.Assembly);
                // The transform must be built before the reader is initialised with it and with
                // the selected system's connector settings.
                _reader.Initialise(_tfmDef, false, CreateSystemConnectorDTO());
            }
        }

        /// <summary>
        /// Builds a temporary job whose transform uses a custom reader setup. The options carry the
        /// selected system id and the entity id, and there is one transform record per entity
        /// record, linked through its ParentId. Each field copies its type and every attribute key
        /// and value from the entity meta data.
        /// </summary>
        private TransformDefinition CreateTransform()
        {
            JobDefinition jobDef = new JobDefinition();
            jobDef.JobId = TEMP_JOB_ID;

            //set up transform def    
            TransformDefinition tfmDef = jobDef.CreateTransform(null, new Pelrobex.JobDefinition.CustomReaderSetup());
            tfmDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.SYS_CONNECT_SYSID_OPT, SelectedSystemId, false);
            tfmDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, SelectedEntity.Id, false);
            foreach (RecordAttributes rcrdAttr in SelectedEntity)
            {
                TransformRecordDefinition tRcrd = tfmDef.CreateTransformRecord(rcrdAttr.Id, rcrdAttr.ParentId);
                foreach (Pelrobex.Connectors.FieldAttributes fldAttr in rcrdAttr.Fields)
                {
                    TransformRecordField fldDef = tRcrd.CreateField(fldAttr.Id);
                    fldDef.Type = fldAttr.FieldType;
                    foreach (string key in fldAttr.Attributes.Keys)
                    {
                        fldDef.Attributes.SetAttribute(key, fldAttr.Attributes[key]);
                    }
                }
            }
            return tfmDef;
        }

        private SystemConnectorDTO CreateSystemConnectorDTO()
        {
            // Looks up the connector settings by the same system id that CreateTransform stores in
            // the options.
            return SystemConnectorLookup.Get(SelectedSystemId);
        }
        #endregion

        #region Load method helpers

        /// <summary>
        /// Translates the selected key into _loadedConnectorType and lists its systems. With no
        /// systems, Load is disabled, a warning names the connector, and the systems combo keeps
        /// its previous binding. The push/pull probe runs in both cases.
        /// </summary>
        private void LoadConnectorModule()
        {
            string connType = SelectedConnector;

            //load relevant system UI
            _loadedConnectorType = MetaPresenterFactory.TranslateStringToConnectorType(connType);
            Dictionary<string, string> systems = MetaDataPresenter.GetERPSystems(_loadedConnectorType);
            bool enableLoad = systems.Count > 0;
            loadBtn.Enabled = enableLoad;
            if (enableLoad)
            {
                systemsCmbBox.DataSource = new BindingSource(systems, null);
            }
            else
            {  //show user which connector is configured with no defined systems
                System.Windows.Forms.MessageBox.Show(string.Format(ConnectorAssemblyTesterRsrc.ERROR_NO_DEFINED_SYS_CONNECTORS, SelectedConnector, Environment.NewLine), ConnectorAssemblyTesterRsrc.ERROR_NO_DEFINED_SYS_CONNECTORS_CAPTN, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            //try to create connector extenders get push/pull accordingly
            EnableDisableRadioButtons();
        }

        private void LoadEntities()
        {
            // The radio choice picks which extender is loaded, and the same flag is passed to the
            // image lookup.
            bool loadReaderUI = IsReaderSelected;

            _extender = CustomConnectorFactory.GetMetaExtender(_loadedConnectorType.Assembly, loadReaderUI);
            // The system id is set before asking for permitted imports, because the import list is
            // requested for that system.
            _extender.SystemId = SelectedSystemId;
            List<SystemImport> imports = _extender.GetPermittedImports();
            entityTypeCmbBox.DataSource = imports;
            if (imports.Count > 0)
            {
                // The first import is loaded explicitly so the meta-data text matches the default
                // selection; with no imports the text is left as it was.
                LoadEntity(imports[0]);
            }
            LoadConnectorImage(loadReaderUI);
        }

        private void LoadConnectorImage(bool loadReader)
        {
            try
            {
                // Any exception from loading the extender or its bitmap falls back to the embedded
                // unknown-transform image.
                ICustomMetaExtender extender = CustomConnectorFactory.GetExtender(_loadedConnectorType.Assembly, loadReader);
                extenderPicBox.Image = extender.ConnectorBitmap;
            }
            catch (Exception)
            {
                extenderPicBox.Image = new Bitmap(ResourceHelper.GetEmbeddedResource(UNKWNOWN_TRANSFORM_BITMAP_RSRC, typeof(TesterForm).Assembly));
            }
        }

        private void LoadEntity(SystemImport import)
        {
            // Records are updated for this import id before it is looked up in the extender's
            // meta-data document, whose ToString text is shown.
            _extender.UpdateRecords(import.Id);
            SystemImport si = _extender.MetaDataDocument[import.Id];

            metaExtenderTxtBox.Text = si.ToString();
        }

        /// <summary>
        /// Re-enables both styles and selects Push, then probes each extender. A
        /// CustomConnectorLoadException on the push probe disables Push and selects Pull; one on
        /// the pull probe disables Pull. Other exceptions propagate to the caller's handler.
        /// </summary>
        private void EnableDisableRadioButtons()
        {
            //new combination of system and connector type  
            pushConnectorRdoBtn.Enabled = true;
            pullConnectorRdoBtn.Enabled = true;
            pushConnectorRdoBtn.Select();

            //try to create connector extenders get push/pull accordingly
            try
            {
                CustomConnectorFactory.GetExtender(_loadedConnectorType.Assembly, false);
            }
            catch (CustomConnectorLoadException)
            {//disable writer and select reader UI
                pushConnectorRdoBtn.Enabled = false;
                pullConnectorRdoBtn.Select();
            }
            try
            {
                CustomConnectorFactory.GetExtender(_loadedConnectorType.Assembly, true);
            }
            catch (CustomConnectorLoadException)
            {//disable reader UI
                pullConnectorRdoBtn.Enabled = false;
            }
        }
        #endregion

        private void HandleError(string header, Exception ex)
        {
            // ERROR_MSG_BOX_FMT puts a blank line between header, exception text and footer
            // because the newline argument is used twice for each break.
            string msg = string.Format(ERROR_MSG_BOX_FMT, header, Environment.NewLine, ex, ConnectorAssemblyTesterRsrc.MSG_PRESS_CTRL_C);
            MessageBox.Show(msg, ConnectorAssemblyTesterRsrc.ERROR_CAPTION,
                            MessageBoxButtons.OK);
        }
    }
}

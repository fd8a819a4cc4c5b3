/*
 * Drives the workflow document's entry screen: a header form for the master record and, when the
 * transform has more than one record definition, a grid of detail lines. Page_Load sets ReadOnly
 * from the document status and builds the header through a FormGenerator. It then sets up the grid
 * columns and stores an empty DataTable with matching columns in session. Page_PreRender fills the
 * header from the current transaction. Grid callbacks rebuild rows from that session table, or
 * edit, add and delete detail transactions through an iterator placed on the detail record. Row
 * keys are zero-based line numbers, so edits and deletes find a line by counting iterator reads.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Data.Transform;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Reports;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Trirand.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class EditForm : UserControl, ISessionVariableForm
    {
        /// <summary>
        /// Created in Page_Load and reused in Page_PreRender, so PopulateForm fills the same
        /// controls that GenerateForm built and cached on this instance.
        /// </summary>
        private FormGenerator _generator;
        /// <summary>
        /// Hidden primary-key column holding the zero-based line number that GenerateBindingTable
        /// assigns; the row handlers read the grid's row key as this number.
        /// </summary>
        private const string FLD_LINE_ID = "internalLineId";
        /// <summary>
        /// Hidden custom-edit column added after every field column; its editor comes from the
        /// client-side functions named in SetupGrid.
        /// </summary>
        private const string FLD_LAST_FORM_FLD_INDICATOR = "internalLastFormField";
        /// <summary>
        /// Session key for the DataTable whose columns SetupGrid defines and whose rows
        /// GenerateBindingTable refills; ResetSessionVars sets it to null.
        /// </summary>
        private const string DATA_TABLE_SESS_VAR = "currentSessionVar";

        public WorkflowDocument WorkflowDocument
        {
            get { return WorkflowDocumentHelper.CurrentWorkflowDocument; }
        }

        public WorkflowInstance WorkflowInstance
        {
            get { return WorkflowDocumentHelper.CurrentInstance; }
        }

        public Transaction Transaction
        {
            get { return WorkflowDocumentHelper.CurrentTransaction; }
        }

        public TransformDefinition TransformDefinition
        {
            get { return WorkflowDocumentHelper.CurrentTransformDefinition; }
        }

        public bool ReadOnly { get; private set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only documents in progress (Open, Saved) and awaiting review are editable; every other status makes the form
            // and grid read-only.
            ReadOnly = WorkflowDocumentHelper.CurrentWorkflowDocument.Status != WorkflowDocumentStatus.Open &&
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status != WorkflowDocumentStatus.Saved &&
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status != WorkflowDocumentStatus.AwaitingReview;

            FieldDependencyHandler.DataBind();

            // Data table building may be dependent upon values in the form (e.g. data sources for list boxes). Therefore, form
            // must be populated before doing dependency processing for data table building.
            _generator = new FormGenerator();

            // True when the request is not a grid AJAX callback. GenerateForm and PopulateForm
            // receive it, and PopulateForm copies transaction values into the controls only in
            // that case.
            bool isInitialising = DetailGrid.AjaxCallBackMode == AjaxCallBackMode.None;
            _generator.GenerateForm(isInitialising, WorkflowDocumentHelper.CurrentTransformDefinition, PlaceHolder, WorkflowDocumentHelper.CurrentTransaction, ReadOnly, WorkflowDocument.Status);
            // If there is detail, draw grid
            if (WorkflowDocumentHelper.CurrentTransformDefinition.TransformRecordCount() > 1)
            {
                // The detail definition is index 1 of the transform definition, and the count
                // check above ensures that index exists.
                SetupGrid(GetDetailDefinition());
            }

            #region Grid data binding
            // See if control has been loaded
            if (!IsPostBack && DetailGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                // Rows are rebuilt only on the grid's data-request callback. This relies on
                // SetupGrid having stored the session table earlier in this same load, which
                // happens only when there is a detail record.
                DetailGrid.DataSource = GenerateBindingTable();
                DetailGrid.DataBind();
            }
            #endregion Grid data binding
        }

        /// <summary>
        /// Runs after postback events in the page cycle, so the values copied in reflect the
        /// transaction after any changes made by those handlers.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            bool isInitialising = DetailGrid.AjaxCallBackMode == AjaxCallBackMode.None;
            _generator.PopulateForm(isInitialising, WorkflowDocumentHelper.CurrentTransaction);
        }

        /// <summary>
        /// A new generator is enough here: SaveForm finds the master FormGrid by record id under
        /// PlaceHolder and each control by field name, without the control cache built in
        /// Page_Load.
        /// </summary>
        public void Save()
        {
            FormGenerator saveEngine = new FormGenerator();
            saveEngine.SaveForm(WorkflowDocumentHelper.CurrentTransformDefinition, PlaceHolder, WorkflowDocumentHelper.CurrentTransaction);
        }

        private void SetupGrid(TransformRecordDefinition detailDefinition)
        {
            // The add, delete and edit buttons follow ReadOnly; refresh is always hidden.
            DetailGrid.ToolBarSettings.ShowAddButton = !ReadOnly;
            DetailGrid.ToolBarSettings.ShowDeleteButton = !ReadOnly;
            DetailGrid.ToolBarSettings.ShowEditButton = !ReadOnly;
            DetailGrid.ToolBarSettings.ShowRefreshButton = false;

            DataTable dataTable = new DataTable();

            // Hidden integer key column; the DataTable gets a column with the same name and type
            // so bound rows carry their line number.
            var idColumn = new JQGridColumn
            {
                DataField = FLD_LINE_ID,
                PrimaryKey = true,
                DataType = typeof(int),
                Visible = false
            };
            DetailGrid.Columns.Add(idColumn);
            dataTable.Columns.Add(FLD_LINE_ID, typeof(int));

            foreach (TransformRecordField fld in detailDefinition)
            {
                // Fields whose definition yields no dynamic control get neither a grid column nor
                // a DataTable column.
                UIControl dynCtl = DynamicUIFactory.GenerateUIInstance(new TransformRecordFieldDynamicField(fld));

                if (dynCtl != null)
                {
                    FormGridHelper.RegisterArray(dynCtl);

                    // there is no button field type (030's DynamicFieldType), so every generated control gets a column
                    if (dynCtl != null)
                    {
                        Type dataType = GetTypeFromIManFldType(fld);
                        // Boolean and string fields align left, and all other types align right.
                        JQGridColumn gridColumn = new JQGridColumn
                                                      {
                                                          DataField = fld.Name,
                                                          HeaderText = dynCtl.FormattedName,
                                                          DataType = dataType,
                                                          Editable = true,
                                                          Sortable = false,
                                                          Searchable = false,
                                                          TextAlign = (fld.Type == IntManFieldTypeEnum.eBoolean ||
                                                                       fld.Type == IntManFieldTypeEnum.eString
                                                                           ? Trirand.Web.UI.WebControls.TextAlign.Left
                                                                           : Trirand.Web.UI.WebControls.TextAlign.Right)
                                                      };
                        // Turns the column into a custom-edit column and has the control render
                        // its own editor for it.
                        BindEditControl(dynCtl, fld, gridColumn);
                        DetailGrid.Columns.Add(gridColumn);

                        // The DataTable column matches the grid column's name and type, so
                        // GenerateBindingTable can copy transaction values by field name.
                        dataTable.Columns.Add(fld.Name, dataType);
                    }
                }
            }

            // Add a blank column at the end to signal the form that all controls have been bound to the client side
            var lastColumn = new JQGridColumn
                                 {
                                     DataField = FLD_LAST_FORM_FLD_INDICATOR,
                                     DataType = typeof(string),
                                     Visible = false,
                                     Editable = true,
                                     EditDialogLabel = " ",
                                     EditType = EditType.Custom,
                                     EditTypeCustomCreateElement = "createLastColumnEditElement",
                                     EditTypeCustomGetValue = "getLastColumnEditValue"
                                 };
            DetailGrid.Columns.Add(lastColumn);

            dataTable.Columns.Add(FLD_LAST_FORM_FLD_INDICATOR, typeof(string));

            // Overwritten on every load that has a detail record, so the stored schema always
            // matches the grid just built.
            HttpSessionHelper.SetSessionVariable(DATA_TABLE_SESS_VAR, dataTable);
        }

        protected void DetailGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            // Counts detail lines from 0 and deletes the one whose index equals the row key. For
            // example, key 2 deletes the third line. If there is no detail iterator, or the lines
            // run out first, the delete is cancelled.
            TransactionIterator iterator = GenerateDetailIterator();
            if (iterator != null)
            {
                int rowToDelete = e.RowKey.ConvertTo<int>();
                for (int i = 0; i <= rowToDelete && iterator.Read(); i++)
                {
                    if (i == rowToDelete)
                    {
                        iterator.Delete();
                        return;
                    }
                }
            }
            e.Cancel = true;
        }

        /// <summary>
        /// Reads detail lines until the counter matches the row key, then writes the posted values
        /// into that line's transaction and allows the edit. For example, key 0 edits the first
        /// line. Otherwise the edit is cancelled.
        /// </summary>
        protected void DetailGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            TransactionIterator iterator = GenerateDetailIterator();
            if (iterator != null)
            {
                int rowToEdit = e.RowKey.ConvertTo<int>();
                int i = 0;
                while (iterator.Read())
                {
                    if (i == rowToEdit)
                    {
                        SetGridFieldToTransaction(e.RowData, iterator.Item());

                        e.Cancel = false;
                        return;
                    }
                    i++;
                }
            }
            e.Cancel = true;
        }

        protected void DetailGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            // Builds an empty transaction from the detail definition, fills it from the posted
            // row, and inserts it under the current transaction. There is no cancel path here.
            Transaction detailTran = TransactionFactory.CreateTransaction(GetDetailDefinition(), Pelrobex.Workflow.WorkflowServices.ConfigurationServices);
            SetGridFieldToTransaction(e.RowData, detailTran);
            TransactionFactory.InsertTransaction(WorkflowDocumentHelper.CurrentTransaction, detailTran);
        }

        /// <summary>
        /// Skips the two internal columns and the posted id and oper keys, so only detail field
        /// names reach SetFieldValue.
        /// </summary>
        private void SetGridFieldToTransaction(System.Collections.Specialized.NameValueCollection rowData, Transaction detailTran)
        {
            foreach (string key in rowData.AllKeys)
            {
                if (key != FLD_LINE_ID && key != FLD_LAST_FORM_FLD_INDICATOR && key != "id" && key != "oper")
                {
                    detailTran.SetFieldValue(key, rowData[key], true);
                }
            }
        }

        /// <summary>
        /// Uses the same setup as header controls in FormGenerator, but with the grid format and
        /// the record id taken from the field's own record definition.
        /// </summary>
        private void BindEditControl(UIControl dynCtl, TransformRecordField fld, JQGridColumn column)
        {
            column.EditType = EditType.Custom;

            dynCtl.InternalFieldId = fld.Name;
            dynCtl.ID = fld.Name;
            dynCtl.FormatControlType = eRuntimeFormat.eJQGridFormat;
            dynCtl.IsContextual = true;
            dynCtl.RecordId = fld.RecordDefinition.RecordId;
            dynCtl.RenderControlForJQGrid(this, column);
        }

        /// <summary>
        /// Clears the stored table and adds one row per detail transaction in iterator order,
        /// numbering them 0, 1, 2 and so on. Only fields with a matching column are copied, so
        /// fields without a generated control are left out. The same session table object is
        /// returned.
        /// </summary>
        private DataTable GenerateBindingTable()
        {
            int lineNo = 0;

            // Create binding tables
            var sessTable = (DataTable) HttpSessionHelper.GetSessionVariable(DATA_TABLE_SESS_VAR);
            sessTable.Rows.Clear();
            TransactionIterator iterator = GenerateDetailIterator();
            if (iterator != null)
            {
                while (iterator.Read())
                {
                    Transaction detailTran = iterator.Item();

                    DataRow row = sessTable.NewRow();

                    row[FLD_LINE_ID] = lineNo;

                    foreach (TransformRecordField fld in GetDetailDefinition())
                    {
                        string fldName = fld.Name;
                        if (sessTable.Columns.Contains(fldName))
                        {
                            row[fldName] = detailTran.GetValue(fldName);
                        }
                    }

                    sessTable.Rows.Add(row);
                    lineNo++;
                }
            }
            return sessTable;
        }

        /// <summary>
        /// Maps field types to DataTable column types; any type not listed gives null.
        /// </summary>
        private Type GetTypeFromIManFldType(TransformRecordField fld)
        {
            switch (fld.Type)
            {
                case IntManFieldTypeEnum.eBinary:
                    return typeof (byte[]);
                case IntManFieldTypeEnum.eBoolean:
                    return typeof (bool);
                case IntManFieldTypeEnum.eDate:
                    return typeof (DateTime);
                case IntManFieldTypeEnum.eDecimal:
                    return typeof (decimal);
                case IntManFieldTypeEnum.eLongInt:
                    return typeof (int);
                case IntManFieldTypeEnum.eString:
                    return typeof (string);
                default:
                    return null;
            }
        }

        private TransformRecordDefinition GetDetailDefinition()
        {
            return WorkflowDocumentHelper.CurrentTransformDefinition[1];
        }

        /// <summary>
        /// Reads the first record and moves to its child records of the detail record id. It
        /// returns null when there is no data or no such child, so the row handlers cancel and
        /// binding yields an empty table.
        /// </summary>
        private TransactionIterator GenerateDetailIterator()
        {
            var iterator = new TransactionIterator(
                WorkflowDocumentHelper.CurrentTransaction.Data.OwnerDocument, WorkflowDocumentHelper.CurrentTransformDefinition, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);

            TransformRecordDefinition detailDefinition = GetDetailDefinition();

            if (!iterator.EOF)
            {
                iterator.Read();
                iterator.Item();

                if (iterator.MoveChild(detailDefinition.RecordId))
                {
                    return iterator; 
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the stored grid table; the next load with a detail record stores a new one in
        /// SetupGrid.
        /// </summary>
        public void ResetSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(DATA_TABLE_SESS_VAR, null);
        }
    }
}

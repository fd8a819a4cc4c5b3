/*
 * Lists the custom script functions in a grid and saves, adds and deletes them through the script
 * collections instead of the grid's own data source. The grid's data is built only on first load,
 * on Refresh, or when DataBind is called: a three-column DataTable (id, name, body) is filled from
 * a CustomScriptCollection. On Save, SaveChanges copies the edit form's text into the current
 * record and derives the name from the code. When the grid commits the record, the row adding and
 * updating handlers turn it into a CustomScript, save it through the lazily built
 * FunctionCollections and cancel the grid's own write. A grid error is kept in a field, shown in
 * the edit form's label at PreRender, and stops the grid from leaving the record being edited.
 * Mediator, ConfigurationServices and ManagedDatabaseConnectionFactory must be set before binding,
 * saving or deleting.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.IManWebUI.Resources;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;


namespace Pelrobex.IManWebUI.Setup
{
    public partial class CommonFunctions : System.Web.UI.UserControl
    {
        /// <summary>
        /// Column names of the DataTable built in BindFunctionsToGrid, also used as keys into
        /// e.NewValues and for record.SetValue; the id column uses
        /// GlobalResources.XML_GENERIC_HASHCODE_ID.
        /// </summary>
        protected const string COMMON_FUN_TABLE_NAME = "FunctionName";
        protected const string COMMON_FUN_TABLE_BODY = "FunctionBody";
        /// <summary>
        /// IDs of the controls that SaveChanges looks up inside the grid's form-edit cell.
        /// </summary>
        private const string EDIT_CTL_SCRIPT_TB = "ScriptTextBox";
        private const string EDIT_CTL_HASH_HIDDEN_FLD = "HashCodeHiddenFld";
        /// <summary>
        /// Last grid error message, held only for this request's instance of the control;
        /// CommonFunctionsGrid_ExceptionRaised sets it, PreRender displays it, and
        /// Table_CurrentRecordContextChange checks it.
        /// </summary>
        private string exception;

        /// <summary>
        /// Handlers are attached on every request, postbacks included, because event subscriptions
        /// do not carry over between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            CommonFunctionsGrid.BarButtonItemClicked += new BarButtonItemClickEventHandler(CommonFunctionsGrid_BarButtonItemClicked);
            CommonFunctionsGrid.PreRender += new EventHandler(CommonFunctionsGrid_PreRender);
            CommonFunctionsGrid.DataBinding += new EventHandler(CommonFunctionsGrid_DataBinding);            
            
            // On a postback the functions are reloaded only by Refresh or by an outer DataBind
            // call.
            if (!IsPostBack)
            {
                CommonFunctionsGrid.DataBind();
            }
        }

        /// <summary>
        /// Every grid DataBind lands here, so each bind reloads the functions from the repository.
        /// </summary>
        private void CommonFunctionsGrid_DataBinding(object sender, EventArgs e)
        {
            BindFunctionsToGrid();
        }

        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // if this is an error then skip to the error control and cancel this action
            if (e.Action == CurrentRecordAction.MoveFormEditToObscuredRecord &&
                false == string.IsNullOrEmpty(exception))
            {
                e.Cancel = true;
            }
        }

        protected void CommonFunctionsGrid_DataSourceControlRowUpdating(object sender, GridDataSourceControlRowUpdateEventArgs e)
        {
            // These values were put on the record by SaveChanges through record.SetValue.
            string hashcode = e.NewValues[GlobalResources.XML_GENERIC_HASHCODE_ID] as string;
            string script = e.NewValues[COMMON_FUN_TABLE_BODY] as string;

            // The key text becomes the id through FunctionId, for example "42" becomes 42.
            CustomScript fun = new CustomScript 
            {
                Id = FunctionId(hashcode), 
                Code = script
            };
            // The function is saved directly through the collection, keyed by its id.
            functionCollections.Value.Save(fun);

            // don't allow the base class to update as a way of takeing control of the update
            e.Cancel = true;
            e.Handled = true;
        }

        protected void CommonFunctionsGrid_DataSourceControlRowAdding(object sender, GridDataSourceControlRowAddingEventArgs e)
        {
            // For a new record the key comes from the hidden field that SaveChanges copied, so "0"
            // becomes id 0 in FunctionId.
            string hashcode = e.NewValues[GlobalResources.XML_GENERIC_HASHCODE_ID] as string;
            string script = e.NewValues[COMMON_FUN_TABLE_BODY] as string;
            
            CustomScript fun = new CustomScript 
            {
                Id = FunctionId(hashcode), 
                Code = script
            };
            functionCollections.Value.Save(fun);

            // don't allow the base class to update as a way of takeing control of the update
            e.Cancel = true;
            e.Handled = true;
        }

        /// <summary>
        /// Deletion goes through a new CustomScriptCollection built on Mediator, not the lazy
        /// FunctionCollections used for saving; a missing or unparsable key yields id 0.
        /// </summary>
        protected void Table_RecordDeleting(object sender, RecordEventArgs e)
        {
            // Functions are deleted by id only; no body is needed to identify them.
            string hashCode = e.Record.GetValue(GlobalResources.XML_GENERIC_HASHCODE_ID) as string;

            CustomScript file = new CustomScript { Id = FunctionId(hashCode) };
            CustomScriptCollection customScriptCollection = new CustomScriptCollection(Mediator);
            customScriptCollection.Delete(file);
        }

        protected void CommonFunctionsGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            Exception eraised = e.Exception;

            // The grid error is kept as a formatted message so PreRender can show it and the
            // record change can be cancelled.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, eraised.Message);

            e.Cancel = true;
        }

        /// <summary>
        /// A parent calling DataBind also rebinds the grid, which reloads the function list before
        /// the base binding runs.
        /// </summary>
        public override void DataBind()
        {
            CommonFunctionsGrid.DataBind();

            base.DataBind();
        }

        private void CommonFunctionsGrid_PreRender(object sender, EventArgs e)
        {
            // The label exists only while a form edit is open, so nothing is shown when no record
            // is being edited.
            if (null != CommonFunctionsGrid.FormEditCell)
            {
                Label exceptionLabel = (Label)CommonFunctionsGrid.FormEditCell.FindControl("ExceptionLabel") as Label;
                exceptionLabel.Text = exception;
            }
        }

        private void CommonFunctionsGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // The three checks are independent; Save and Cancel mark the click handled, while
            // Refresh only rebinds.
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Edit_Save)
            {
                SaveChanges();
                e.Handled = true;
            }
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Edit_Cancel)
            {
                CommonFunctionsGrid.Table.CancelEdit();
                e.Handled = true;
            }
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Top_Refresh)
            {                
                CommonFunctionsGrid.DataBind();
            }
        }

        protected string GenerateNewFunctionHash()
        {
            // A new function has no id yet: the repository inserts a function whose id is 0.
            return "0";
        }

        /// <summary>
        /// Create the function collection
        /// </summary>
        private FunctionCollections CreateFunctionCollection()
        {
            // Runs once, on first access to functionCollections.Value; every loader that takes a
            // Mediator uses this control's Mediator, and the connector loader uses the current
            // user's culture name.
            return new FunctionCollections(
                new CustomScriptLoader(Mediator),
                new InlineFunctionLoader(new AuditProxy(), null, null, Mediator, null, ConfigurationServices, ManagedDatabaseConnectionFactory),
                new StandardFunctionLoader(),
                new ConnectorFunctionDesignTimeLoader(HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name), ConfigurationServices, Mediator),
                true
            );
        }

        /// <summary>
        /// One DataTable row per CustomScript; if loading throws, the grid's DataSource is left as
        /// it was.
        /// </summary>
        private void BindFunctionsToGrid()
        {
            try
            {
                DataTable functions = new DataTable();
                functions.Columns.Add(GlobalResources.XML_GENERIC_HASHCODE_ID);
                functions.Columns.Add(COMMON_FUN_TABLE_NAME);
                functions.Columns.Add(COMMON_FUN_TABLE_BODY);

                foreach (CustomScript fun in new CustomScriptCollection(Mediator).Functions)
                {
                    DataRow row = functions.NewRow();
                    row[GlobalResources.XML_GENERIC_HASHCODE_ID] = fun.Id;
                    row[COMMON_FUN_TABLE_NAME] = fun.Name;
                    row[COMMON_FUN_TABLE_BODY] = fun.Code;
                    functions.Rows.Add(row);
                }

                CommonFunctionsGrid.DataSource = functions;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the edit form's values into the current record between BeginEdit and EndEdit, so
        /// committing the record leads to the row adding or updating handler; any exception is
        /// passed to HandleSingleError.
        /// </summary>
        private void SaveChanges()
        {
            try
            {
                GridFormEditCell formEditCell = CommonFunctionsGrid.FormEditCell;

                if (null != formEditCell)
                {
                    Record record = GetCurrentEditRecord();

                    DisplayElementKind kind = record.Kind;

                    CommonFunctionsGrid.Table.BeginEdit();

                    // Only a new record takes its key from the hidden field; an existing record
                    // keeps the id it was bound with.
                    if (record.Kind == DisplayElementKind.AddNewRecord)
                    {
                        HiddenField hashCodeHf = formEditCell.FindControl(EDIT_CTL_HASH_HIDDEN_FLD) as HiddenField;
                        record.SetValue(GlobalResources.XML_GENERIC_HASHCODE_ID, hashCodeHf.Value);
                    }

                    TextBox tb = formEditCell.FindControl(EDIT_CTL_SCRIPT_TB) as TextBox;
                    string scriptText = tb.Text;
                    record.SetValue(COMMON_FUN_TABLE_BODY, tb.Text);
                    // The name is never typed in; it is always derived from the script text.
                    record.SetValue(COMMON_FUN_TABLE_NAME, CustomScript.GetFunctionNameFromCode(tb.Text));
                    CommonFunctionsGrid.Table.EndEdit();
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        /// <summary>
        /// Returns the named field of the record open in the edit form, as text.
        /// </summary>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            object value = container.CurrentRecord.GetValue(fieldName);
            return value.ToString();
        }

        /// <summary>
        /// An add-new record takes priority over an edited one; null when no form edit is open.
        /// </summary>
        private Record GetCurrentEditRecord()
        {
            GridFormEditCell formEditCell = CommonFunctionsGrid.FormEditCell;

            if (null != formEditCell)
            {
                return (null == formEditCell.CurrentAddNewRecord ? formEditCell.CurrentEditRecord : formEditCell.CurrentAddNewRecord);
            }

            return null;
        }

        /// <summary>
        /// Null when no form edit is open, otherwise whatever control of that ID the form contains.
        /// </summary>
        protected Control GetEditControl(string controlName)
        {
            if (null != CommonFunctionsGrid.FormEditCell)
                return CommonFunctionsGrid.FormEditCell.FindControl(controlName);
            return null;
        }

        private void HandleSingleError(string message)
        {
        }

        /// <summary>
        /// Lazy, so the loaders are built only on first use, after the dependency properties have
        /// been assigned.
        /// </summary>
        private readonly System.Lazy<FunctionCollections> functionCollections;

        public CommonFunctions()
        {
            // Only the factory is stored here; the properties it reads are still unset at
            // construction time.
            functionCollections = new System.Lazy<FunctionCollections>(CreateFunctionCollection);
        }

        /// <summary>
        /// Dependencies assigned from outside and used by every loader and collection this control
        /// creates.
        /// </summary>
        public MediatR.IMediator Mediator { get; set; }
        public Pelrobex.Utils.Services.ConfigurationServices ConfigurationServices { get; set; }
        public Pelrobex.Utils.Data.IManagedDatabaseConnectionFactory ManagedDatabaseConnectionFactory { get; set; }

        /// <summary>The grid keeps a function's id as its key text; an empty key is a new function (0).</summary>
        private static int FunctionId(string key)
        {
            // "17" gives 17; null, "" or "abc" fail to parse and give 0.
            return int.TryParse(key, out int id) ? id : 0;
        }
    }
}

/*
 * Shows and edits counter definitions in a grid bound to a SQL data source, and fills a calculated
 * next-number column by asking the mediator for each counter's next sequence. Init registers the
 * unbound NEXTNUM column and its value handler. Load sets the data source's connection string and
 * wires the button, exception and pre-render handlers on each request. On OK, values are copied
 * from the edit form's controls into the record before the grid commits it. A failure during the
 * commit becomes text in the exception field, which PreRender writes into the form's
 * ExceptionLabel.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

using Pelrobex.Resources;
using Pelrobex.Utils;

using Pelrobex.Utils.AsyncUtils;

using Pelrobex.Data.Repository.Counters;
using Pelrobex.Functions.Counter;
using MediatR;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class Counters : System.Web.UI.UserControl
    {
        /// <summary>
        /// Message from the last grid exception in this request, set by
        /// CountersGrid_ExceptionRaised and shown by CountersGrid_PreRender. It is null when
        /// nothing failed, which leaves the label empty.
        /// </summary>
        private string exception;


        // Used to fake processing of the SQL column
        private const string FIELD_NEXT_NUMBER = "NEXTNUM";
        /// <summary>
        /// Key column of each counter row: QueryValue reads it to look up the next number, and the
        /// OK handler writes it from the edit form.
        /// </summary>
        private const string FIELD_COUNTER_ID = "COUNTERID";

        #region Event Code  =====================================

        protected void Page_Init(System.Object sender, System.EventArgs e)
        {
            // Register unbound columns we need for processing
            CountersGrid.TableDescriptor.UnboundFields.Add(FIELD_NEXT_NUMBER);

            // The grid raises QueryValue when it needs the value of an unbound field such as
            // NEXTNUM, so without this handler the column stays empty.
            CountersGrid.QueryValue += new FieldValueEventHandler(CountersGrid_QueryValue);

            return;
        }

        /// <summary>
        /// Must be assigned before the grid asks for NEXTNUM values, because QueryValue sends its
        /// counter requests through it.
        /// </summary>
        public IMediator Mediator { get; set; }

        void CountersGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            Exception evexception = e.Exception;
            // The type check is exact, so a subclass of SqlException takes the general message
            // path below.
            if (evexception.GetType() == typeof(SqlException))
            {
                SqlException ex = (SqlException)evexception;
                if (ex.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION)
                {
                    // The duplicate key message names the id typed into the form's CountersIdTB
                    // box.
                    TextBox countersid = CountersGrid.FormEditCell.FindControl("CountersIdTB") as TextBox;
                    this.exception = string.Format(Resources.Exceptions.SETUP_CTL_DUPLICATE_PKEY, countersid.Text);
                }
                else
                {
                    this.exception = ex.Message;
                }
            }
            else
            {
                this.exception = string.Format(Resources.Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, evexception.Message);
            }

            // Cancel is set once the message has been kept; the text reaches the user through
            // ExceptionLabel during PreRender.
            e.Cancel = true;
        }


        protected void Page_Load(Object sender, EventArgs e)
        {
            // Runs first so the data source has its connection string before the grid binds to it.
            BindConnectionToDataSources();

            // Handlers are attached on every request, since event subscriptions made in code do
            // not survive a postback.
            CountersGrid.BarButtonItemClicked += new BarButtonItemClickEventHandler(CountersGrid_BarButtonItemClicked);
            CountersGrid.ExceptionRaised+=new ExceptionRaisedEventHandler(CountersGrid_ExceptionRaised);
            CountersGrid.PreRender+=new EventHandler(CountersGrid_PreRender);
        }

        private void Page_Error(object sender, System.EventArgs e)
        {
            // Get last error from the server
            Exception exc = Server.GetLastError();

            // Pass the error on to the exception handler
            Response.Write(Server.GetLastError().Message);

            // Clear the error from the server
            Server.ClearError();
        }

        private void CountersGrid_PreRender(object sender, System.EventArgs e)
        {

            // FormEditCell exists only while a record is open in the edit form, and that form
            // holds the label.
            if (CountersGrid.FormEditCell != null)
            {
                Label exceptionlabel = CountersGrid.FormEditCell.FindControl("ExceptionLabel") as Label;
                exceptionlabel.Text = this.exception; 
            }

        }

        #endregion  Event code

        #region Method Code =====================================

        /// <summary>
        /// Supplies the next number of a counter for the unbound next number column.
        /// </summary>
        protected void CountersGrid_QueryValue(object sender, FieldValueEventArgs e)
        {
            // QueryValue fires for every unbound field, and only NEXTNUM is computed here.
            if (e.Field.MappingName != FIELD_NEXT_NUMBER)
                return;

            try
            {
                var counterIdStr = e.Record.GetValue(FIELD_COUNTER_ID) as string;

                Func<Task<string>> executeGetNextNumberAsync = async () =>
                {
                    var lookupCounterDto = await Mediator.Send(new GetCounterByIdRequest(counterIdStr));

                    // Counters with EvaluateKey set have no plain next number, so their cell is
                    // left blank.
                    if (lookupCounterDto.EvaluateKey)
                    {
                        return string.Empty;
                    }

                    var counterGenerator = new CounterGenerator(lookupCounterDto, Mediator, null);
                    return await counterGenerator.GetNextSequence(true);

                }; // executeGetNextNumberAsync

                // The grid event is synchronous, so the async lookup runs to completion here and
                // its string becomes the cell value.
                e.Value = AsyncHelpers.RunSync<string>(() => executeGetNextNumberAsync());
                
                return;
            }
            catch (System.Exception)
            {
                // Just eat the exception since it occurs for continual updating if the field is left in edit mode
                // and the user makes other changes.
                return;
            }
        }

        private void CountersGrid_BarButtonItemClicked(object source,  ButtonBarItemClickEventArgs e)
        {
            // Buttons pressed outside add or edit mode are left to the grid's default handling.
            if ((CountersGrid.TableDescriptor.FormEditMode != TableEditMode.AddMode) 
                && (CountersGrid.TableDescriptor.FormEditMode != TableEditMode.EditMode))
                return;

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.OkButton)
            {
                // CurrentEditRecord is null when the form is adding a row, and the new row then
                // becomes the target.
                Record achangedrecord = CountersGrid.FormEditCell.CurrentEditRecord;

                if (achangedrecord == null)
                    achangedrecord = CountersGrid.FormEditCell.CurrentAddNewRecord;

                TextBox txtbox = CountersGrid.FormEditCell.FindControl("CountersIdTB") as TextBox;
                // When the id box is disabled, the record keeps its stored key.
                if (txtbox.Enabled)
                    achangedrecord.SetValue(FIELD_COUNTER_ID, txtbox.Text);

                txtbox = CountersGrid.FormEditCell.FindControl("DescriptionTB") as TextBox;
                achangedrecord.SetValue("COUNTERDESC", txtbox.Text);

                txtbox = CountersGrid.FormEditCell.FindControl("PrefixTB") as TextBox;
                achangedrecord.SetValue("PREFIX", txtbox.Text);

                txtbox = CountersGrid.FormEditCell.FindControl("SuffixTB") as TextBox;
                achangedrecord.SetValue("SUFFIX", txtbox.Text);

                CheckBox evalkeyBox = CountersGrid.FormEditCell.FindControl("EvalKeyChkBox") as CheckBox;
                achangedrecord.SetValue("EVALKEY", evalkeyBox.Checked);

                txtbox = CountersGrid.FormEditCell.FindControl("EvalFormulaTB") as TextBox;
                achangedrecord.SetValue("EVALFORMULA", txtbox.Text); 

                // STEP, STARTNUM and LENGTH take the numeric boxes' Value rather than their text.
                Pelrobex.IManWebUI.Controls.NumericTextbox numbox = CountersGrid.FormEditCell.FindControl("StepNumTB") as Pelrobex.IManWebUI.Controls.NumericTextbox;
                achangedrecord.SetValue("STEP", numbox.Value);
                numbox = CountersGrid.FormEditCell.FindControl("StartNumTB") as Pelrobex.IManWebUI.Controls.NumericTextbox;
                achangedrecord.SetValue("STARTNUM", numbox.Value);
                numbox = CountersGrid.FormEditCell.FindControl("LengthNumTB") as Pelrobex.IManWebUI.Controls.NumericTextbox;
                achangedrecord.SetValue("LENGTH", numbox.Value);

                // Committing can raise ExceptionRaised, for example on a duplicate COUNTERID
                // during an add, and that fills the message that PreRender shows.
                CountersGrid.Table.EndEdit();       // Commit changes
                e.Handled = true;
                return;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
            {
                CountersGrid.Table.CancelEdit();    // Cancel changes
                e.Handled = true;
                return;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.RefreshButton)
            {
                CountersGrid.DataBind();    // Refresh data from DataSource
                e.Handled = true;
                return;
            }

            return;
        }

        /// <summary>
        /// Maps the record's SYSTYPE to a zero-based list index. For example, a stored 3 parses to
        /// the enum value 3, and the method returns 2.
        /// </summary>
        protected int GetSystemIndex(GridFormEditCell container)
        {
            if (CountersGrid.FormEditCell.CurrentEditRecord != null)
            {
                //Convert the value of SystemType to int.
                int sysVal = System.Convert.ToInt32(GetFieldValue("SYSTYPE", container));

                //Convert the SystemType of int type to the enum eSystemTypeEnum 
                eSystemTypeEnum sysType = (eSystemTypeEnum)Enum.Parse(typeof(eSystemTypeEnum), sysVal.ToString());

                //Return the SelectIndex of the enum type selected, substracting 1 to exclude the undefined type
                return System.Convert.ToInt32(sysType - 1);
            }
            // With no edit record, as when adding a row, the list starts at index 0.
            return 0;
        }

        protected string[] GetFieldTypeList()
        {
            //Return string aray of the eSystemTypeEnum Enum type
            return Enum.GetNames(typeof(eSystemTypeEnum));
        }
        
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // A DBNull value becomes an empty string through ToString.
            return container.CurrentRecord.GetValue(fieldName).ToString();
        }

        #endregion Method code

        #region Database Access =================================================================

        #region BindConnectionToDataSources
        /// <summary>
        /// If the connection lookup fails, the exception goes to ExceptionDisplayHandler instead of
        /// being thrown, so the control still loads.
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                string conn = PelrobexDataUtils.ConnectionString();
                CountersDS.ConnectionString = conn;
            }
            catch (Exception e)
            {
                ExceptionDisplayHandler.Exception = e;
            }

            return;
        }
        #endregion

        #endregion  Database Access
    }
}

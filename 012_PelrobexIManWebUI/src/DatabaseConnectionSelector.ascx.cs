/*
 * Lets a user pick a database connection, either a managed connection identified by id or a raw
 * connection string, and hands the choice back as a string. The DatabaseConnection setter stores a
 * connection that the DataBinding handler later uses to fill the connection table, the hidden
 * fields and the drop-down, so it must be set before DataBind runs. On read, a non-empty hidden id
 * selects a managed connection; otherwise the drop-down text is used. Errors raised during binding
 * or change notification go to ErrorReport, and a startup script passes the three inputs to the
 * client-side selector.
 */
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Repository.DbConnection;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Data;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Shared;
using MediatR;

namespace Pelrobex.IManWebUI
{
    public partial class DatabaseConnectionSelector : System.Web.UI.UserControl
    {
        /// <summary>
        /// Created on first read of ManagedDatabaseConnectionFactory unless a factory is assigned
        /// first.
        /// </summary>
        private IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;
        private ManagedDatabaseConnection _databaseConnection;
        public Mediator Mediator { get; set; }
        public IManagedDatabaseConnectionFactory ManagedDatabaseConnectionFactory
        {
            get
            {
                if (_managedDatabaseConnectionFactory == null)
                {
                    // The factory is built from whatever Mediator holds at this moment, so
                    // Mediator should be set before the first read when no factory was injected.
                    _managedDatabaseConnectionFactory = new ManagedDatabaseConnectionFactory(Mediator);
                }
                return _managedDatabaseConnectionFactory;
            }
            set { _managedDatabaseConnectionFactory = value; }
        }

        public event EventHandler ConnectionChanged;

        public string DatabaseConnection
        {
            get
            {
                var ignore = ManagedDatabaseConnectionFactory;

                // A non-empty hidden id returns that managed connection's wrapped string. An empty
                // field treats the drop-down text as a raw connection and returns its unwrapped
                // string.
                if (!String.IsNullOrEmpty(DatabaseConnectionValue.Value))
                {
                    return ManagedDatabaseConnectionFactory.GetManagedDatabaseConnection(DatabaseConnectionValue.Value).WrappedConnectionString();
                }
                else
                {
                    return ManagedDatabaseConnectionFactory.GetDatabaseConnection(DBConnectionGenDropDown.Text).GetUnwrappedConnectionString();
                }
            }

            set
            {
                // This only resolves and stores the connection; nothing is displayed until the
                // control is data bound.
                _databaseConnection = ManagedDatabaseConnectionFactory.GetDatabaseConnection(value);
            }
        }

        public SaveCallBackControl ErrorReport { get; set; }
        public bool Enabled { get; set; }

        public bool RegisterAsyncChange { get; set; }

        protected void Page_Init(object sender, EventArgs e)
        {
            this.DataBinding += DatabaseConnectionSelector_DataBinding;

        }

        protected void Page_Load(object sender, EventArgs e)
        {

            // Event handlers are not kept across requests, so the subscription and auto postback
            // are set up again on every load.
            if (RegisterAsyncChange)
            {
                // may be needed if there is no ajax toolkit on the page
                ScriptManager.GetCurrent(this.Page).RegisterAsyncPostBackControl(DBConnectionGenDropDown);
                DBConnectionGenDropDown.TextChanged += DBConnectionGenDropDown_TextChanged;
                DBConnectionGenDropDown.AutoPostBackOnTextChanged = true;
            }
        }

        void DBConnectionGenDropDown_TextChanged(object sender, GenericDropDownTextChangeEventArg e)
        {
            try
            {
                // Any exception thrown by a subscriber is reported through ErrorReport rather than
                // failing the postback.
                if (ConnectionChanged != null)
                {
                    ConnectionChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        void DatabaseConnectionSelector_DataBinding(object sender, EventArgs e)
        {
            try
            {

                var response = AsyncHelpers.RunSync(async () => await Mediator.Send(new GetAllRequest()));
                string table = "<table class=\"dbconnecttable\">";
                foreach (var result in response)
                {
                    // Id and description are HTML-encoded because the table is written into the
                    // page as raw InnerHtml.
                    table += string.Format("<tr><td>{0}</td><td>{1}</td>", HttpUtility.HtmlEncode(result.Id), HttpUtility.HtmlEncode(result.Description));
                }
                table += "</table>";
                connectionListDiv.InnerHtml = table;

                // A managed connection fills the id, the text field and the drop-down. If its id
                // is not among the listed connections, the throw below is caught and reported.
                if (_databaseConnection.IsManaged)
                {
                    // Set the persist id and textbox.
                    var current = response.FirstOrDefault(i => i.Id == _databaseConnection.ManagedConnectionId);
                    if (current != null)
                    {
                        DatabaseConnectionValue.Value = _databaseConnection.ManagedConnectionId;
                        DatabaseConnectionText.Value = current.Description;
                        DBConnectionGenDropDown.Text = current.Description;
                    }
                    else
                    {
                        throw new Exception(String.Format(Resources.Exceptions.DATABASE_CONNECTOR_INVALID_ID, _databaseConnection.ManagedConnectionId));
                    }
                }
                else
                {
                    // A raw connection has no id, so only the text field and the drop-down get its
                    // unwrapped string.
                    DatabaseConnectionText.Value = _databaseConnection.GetUnwrappedConnectionString();
                    DBConnectionGenDropDown.Text = _databaseConnection.GetUnwrappedConnectionString();
                }

            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }

        }



        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            ScriptUtils.RegisterClientScript(this, "/js/DatabaseConnectionSelectorScript.js", true);

            // Register the STARTUP script.
            string js = "var databaseConnectionSelector = new DatabaseConnectionSelector('" + DBConnectionGenDropDown.ClientID + "', '" + DatabaseConnectionValue.ClientID + "', '" + DatabaseConnectionText.ClientID + "');";

            string sKey = "DatabaseConnectionSelectorStartup";
            // Passes the client ids of the drop-down and both hidden fields to the client-side
            // DatabaseConnectionSelector constructor.
            ScriptManager.RegisterStartupScript(this, typeof(DatabaseConnectionSelector), sKey, js, true);
        }

        private void HandleSingleError(string message)
        {
            // When ErrorReport is null the message is discarded.
            if (ErrorReport != null)
            {
                ErrorReport.AddError(message);
            }

        }
    }
}

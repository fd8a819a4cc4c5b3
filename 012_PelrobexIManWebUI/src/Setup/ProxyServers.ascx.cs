/*
 * Edits proxy server rows in a grid backed by the ProxyDS SqlDataSource. Every request, Page_Load
 * sets the data source's connection string and wires the grid handlers. When Save is clicked in a
 * form-template edit mode, each edit control's value is copied into the current record: the
 * password is encrypted, the type is turned from its drop-down name into an enum integer, and port
 * and protocol become Int32. EndEdit then commits the record. Errors the grid reports become a
 * message, with SQL duplicate-key errors naming the proxy ID, and that message is shown in the
 * edit form's label at PreRender. Protected helpers build the type drop-down items, find the
 * stored type's index and decrypt stored values.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class ProxyServers : System.Web.UI.UserControl
    {
        /// <summary>
        /// IDs of the controls expected inside the grid's edit form template.
        /// </summary>
        private const string EDIT_CTL_PXY_ID_TB = "ProxyIDTB";
        private const string EDIT_CTL_PXY_TYPE_DD = "ProxyTypeDropDown";
        private const string EDIT_CTL_PXY_DESC_TB = "DescriptionTB";
        private const string EDIT_CTL_PXY_SVR_ADD_TB = "ProxyServerTB";
        private const string EDIT_CTL_PORT_NUM_TB = "PortNumTB";
        private const string EDIT_CTL_USERNAME_TB = "UserNameTB";
        private const string EDIT_CTL_PASSWORD_TB = "PasswordTB";
        private const string EDIT_CTL_PROXY_PROTO_TYPE_TB = "ProxyProtoTypeNumTB";
        private const string EXCEPTION_LABEL = "ExceptionLabel";
        /// <summary>
        /// SQL Server error number for a PRIMARY KEY constraint violation.
        /// </summary>
        private const int SQL_ERROR_DUPLICATE_KEY = 2627;
        /// <summary>
        /// Message for the current request, set by ProxyServerGrid_ExceptionRaised and shown by
        /// ProxyServerGrid_PreRender.
        /// </summary>
        private string exception;

        /// <summary>
        /// This is called whenever an exception is raised after editing/saving changes
        /// grab the database exception and show it after the user corrects it
        /// </summary>
        private void ProxyServerGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            Exception eraised = e.Exception;
            if (eraised.GetType() == typeof(SqlException))
            {
                SqlException sqle = (SqlException)eraised;
                if (sqle.Number == SQL_ERROR_DUPLICATE_KEY)
                {
                    // The edit form is still open here, so the ID the user typed can be named in
                    // the duplicate-key message.
                    TextBox proxyid = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PXY_ID_TB) as TextBox;
                    exception = string.Format(Exceptions.SETUP_CTL_DUPLICATE_PKEY, proxyid.Text);
                }
                else
                {
                    exception = ((SqlException)eraised).Message;
                }
            }
            else
            {
                exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, eraised.Message);
            }

            e.Cancel = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the grid binds, so ProxyDS has a connection string on every request,
            // postbacks included.
            BindConnectionToDataSources();
            ProxyServerGrid.BarButtonItemClicked += new BarButtonItemClickEventHandler(ProxyServerGrid_BarButtonItemClicked);
            ProxyServerGrid.ExceptionRaised += new ExceptionRaisedEventHandler(ProxyServerGrid_ExceptionRaised);
            ProxyServerGrid.PreRender += new EventHandler(ProxyServerGrid_PreRender);            
        }

        private void Page_Error(object sender, System.EventArgs e)
        {
            // The error's message is written to the response, and ClearError stops ASP.NET from
            // handling it any further.
            Exception exc = Server.GetLastError();
            Response.Write(Server.GetLastError().Message);

            // Clear the error from the server.
            Server.ClearError();
        }

        private void ProxyServerGrid_PreRender(object sender, EventArgs e)
        {
            if (null != ProxyServerGrid.FormEditCell)
            {
                Label exceptionLabel = (Label)ProxyServerGrid.FormEditCell.FindControl(EXCEPTION_LABEL) as Label;
                exceptionLabel.Text = exception;
            }
        }

        private void ProxyServerGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            // Outside the inline and external form-template modes the edit controls read below do
            // not exist, so the click is left to the grid.
            if (ProxyServerGrid.TableDescriptor.FormEditMode != TableEditMode.InlineFormTemplate &&
                ProxyServerGrid.TableDescriptor.FormEditMode != TableEditMode.ExternalFormTemplate)
                    return;

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Edit_Save)
            {
                // Falls back to the add-new record when no existing record is being edited.
                Record currentRecord = ProxyServerGrid.FormEditCell.CurrentEditRecord;
                if (null == currentRecord)
                {
                    currentRecord = ProxyServerGrid.FormEditCell.CurrentAddNewRecord;
                }

                TextBox proxyid = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PXY_ID_TB) as TextBox;
                // When the ID box is disabled, the key column is left untouched and the record
                // keeps its stored ID.
                if (proxyid.Enabled)
                {
                    currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_ID, proxyid.Text);
                }
                
                TextBox desc = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PXY_DESC_TB) as TextBox;
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_DESC, desc.Text);

                TextBox proxyserver = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PXY_SVR_ADD_TB) as TextBox;
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_HOSTNAME, proxyserver.Text);

                NumericTextBox portnum = (NumericTextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PORT_NUM_TB) as NumericTextBox;
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_PORT, Convert.ToInt32(portnum.Value));

                TextBox username = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_USERNAME_TB) as TextBox;
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_USER, username.Text);

                TextBox password = (TextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PASSWORD_TB) as TextBox;
                // The password is stored encrypted; GetEncryptedValue decrypts it for display.
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_PASS, EncryptValue(password.Text));

                DropDownList proxyType = (DropDownList)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PXY_TYPE_DD) as DropDownList;
                // SelectedValue holds an enum member name, because ProxyTypes uses Key.ToString()
                // as each item's value; it is parsed back to ProxyServerType and stored as its
                // integer.
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_TYPE, (int)Converter.ConvertTo<ProxyServerType>(proxyType.SelectedValue));

                NumericTextBox protocolType = (NumericTextBox)ProxyServerGrid.FormEditCell.FindControl(EDIT_CTL_PROXY_PROTO_TYPE_TB) as NumericTextBox;
                currentRecord.SetValue(GlobalResources.PROXY_TABLE_PROXY_PROTO_TYPE, Convert.ToInt32(protocolType.Value));

                // Commits the record; errors the grid reports while saving reach
                // ProxyServerGrid_ExceptionRaised.
                ProxyServerGrid.Table.EndEdit();
                e.Handled = true;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Edit_Cancel)
            {
                ProxyServerGrid.Table.CancelEdit();
                e.Handled = true;
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Top_Refresh)
            {
                ProxyServerGrid.DataBind();
                e.Handled = true;
            }
        }

        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            object value = container.CurrentRecord.GetValue(fieldName);
            return value.ToString();
        }

        /// <summary>
        /// Reads the field as text and decrypts it, passing an empty string as the second argument.
        /// </summary>
        protected string GetEncryptedValue(string fieldName, GridFormEditCell container)
        {
            return Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
        }

        private string EncryptValue(string value)
        {
            return Encryption.EncryptString(value);
        }

        /// <summary>
        /// Turns the stored integer type into its position in the ProxyTypes list, for example the
        /// second listed member gives 1; with no edited record, an integer that is not a
        /// ProxyServerType member, or no matching item, the result is 0.
        /// </summary>
        protected int ProxyType()
        {
            Record record = ProxyServerGrid.FormEditCell.CurrentEditRecord;

            if (null != record)
            {
                int proxyTypeInt = Convert.ToInt32(record.GetValue(GlobalResources.PROXY_TABLE_PROXY_TYPE));

                if(Enum.IsDefined(typeof(ProxyServerType), proxyTypeInt))
                {
                    ProxyServerType proxyType = (ProxyServerType)proxyTypeInt;
                    string typeString = proxyType.ToString();

                    int i = 0;
                    // The index counts items in the order ResourceEnumConverter.GetValues returns
                    // them, the same order ProxyTypes builds.
                    foreach (System.Web.UI.WebControls.ListItem item in ProxyTypes())
                    {
                        if (item.Value == typeString)
                        {
                            return i;
                        }
                        i++;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Each item's text is the resource display string and its value is the enum member name.
        /// </summary>
        protected System.Web.UI.WebControls.ListItemCollection ProxyTypes()
        {
            System.Web.UI.WebControls.ListItemCollection collection = new System.Web.UI.WebControls.ListItemCollection();

            foreach (System.Collections.Generic.KeyValuePair<Enum, string> pair in ResourceEnumConverter.GetValues(typeof(ProxyServerType)))
            {
                collection.Add(new System.Web.UI.WebControls.ListItem(pair.Value, pair.Key.ToString()));
            }

            return collection;
        }

        /// <summary>
        /// A failure to get the connection string is handed to ExceptionDisplayHandler rather than
        /// thrown.
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                ProxyDS.ConnectionString = PelrobexDataUtils.ConnectionString();
            }
            catch (Exception ex)
            {
                ExceptionDisplayHandler.Exception = ex;
            }
        }
    }
}

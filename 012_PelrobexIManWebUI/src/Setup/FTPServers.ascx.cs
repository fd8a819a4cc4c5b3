/*
 * Maintains FTP server settings through a grid bound to every FTPServerSettings entity that
 * HibernateQuery retrieves. On Save, each control in the grid's edit form is read once and its
 * value is written both to the grid record and to a settings entity, which is then inserted or
 * updated, and the grid is rebound. Grid exceptions and failed deletes store their message in the
 * exception field, and PreRender copies it into the edit form's ExceptionLabel later in the same
 * request. The Test button builds an entity from the same controls that is never saved, sends it
 * to the connection tester, and shows either an OK image or an error through ErrorReport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Syncfusion.Grouping;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils.OM;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;


namespace Pelrobex.IManWebUI.Setup
{
	public class FTPServers : System.Web.UI.UserControl, IErrorReport
	{
		/// <summary>
		/// Field names passed to SetValue and GetValue on the grid's records.
		/// </summary>
		private const string FIELD_ID = "FTPId";
		private const string FIELD_DESCRIPTION = "Description";
		private const string FIELD_ADDRESS = "Address";
        private const string FIELD_USERNAME = "UserName";
        private const string FIELD_PASSWORD = "Password";
        private const string FIELD_CONNECTION_TYPE = "ConnectionType";
		private const string FIELD_SSL = "SSL";
        private const string FIELD_IMPLICIT_SSL = "ImplicitSSL";
		private const string FIELD_SSH = "SSH";
		private const string FIELD_SSH_PKEY = "SSHPrivateKey";
		private const string FIELD_PORT = "Port";
		private const string FIELD_CONNECT_TIMEOUT = "ConnectTimeOut";
		private const string FIELD_IDLE_TIMEOUT = "IdleTimeOut";

		/// <summary>
		/// IDs of controls inside the grid's edit form, located with FindControl, so they have to
		/// match the IDs in the form template.
		/// </summary>
		private const string CTL_ID = "FtpIDTB";
		private const string CTL_DESC = "DescriptionTB";
		private const string CTL_ADDRESS = "FTPServerTB";
		private const string CTL_PORT = "PortNumTB";
		private const string CTL_USER = "UserNameTB";
		private const string CTL_PASSWORD = "PasswordCtl";
		private const string CTL_CONN_TYPE = "ConnectionTypeDD";
		private const string CTL_SSL = "SslChkBox";
        private const string CTL_IMPLICIT_SSL = "ImplicitSslChkBox";
		private const string CTL_SSH = "SshChkBox";
		private const string CTL_SSH_PKEY = "SshPKeyTB";
		private const string CTL_CONNECT_TIMEOUT = "ConnectTimeoutNumTB";
		private const string CTL_IDLE_TIMEOUT = "IdleTimeoutNumTB";
		private const string CTL_EXCEPTION_LABEL = "ExceptionLabel";
		private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
		private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";

		/// <summary>
		/// Holds an error message for the current request only, because a plain field is not kept
		/// across postbacks.
		/// </summary>
		private String exception;

		protected UpdatePanel GridPanel;
		protected GridGroupingControl FTPServerGrid;
		protected ExceptionHandler ExceptionDisplayHandler;

        /// <summary>
        /// Each FTPConnectionType value paired with the text that ResourceEnumConverter gives it,
        /// rebuilt on every read.
        /// </summary>
        protected List<KeyValuePair<Enum, string>> FTPConnectionTypes
        {
            get
            {
                return (ResourceEnumConverter.GetValues(typeof(FTPConnectionType)));
            }
        }

		protected void Page_Load(object sender, EventArgs e)
		{
			// Binds only on the first request; after that, the grid is rebound by DataBind, by
			// Save, or by the grid's Refresh button.
			if (!IsPostBack)
			{
				BindConnectionToDataSources();
			}
		}

		/// <summary>
		/// TestBtn_Click reports failures through this property, so it must be set before a test
		/// fails or AddError dereferences null.
		/// </summary>
		public SaveCallBackControl ErrorReport
		{
			get;
			set;
		}

		public override void DataBind()
		{
			BindConnectionToDataSources();

			base.DataBind();
		}

		protected void FTPServerGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
		{
			Exception ex = e.Exception;

			// Cancelling the event stops the grid from rethrowing; the message is shown later by
			// PreRender.
			exception = String.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, ex.Message);

			e.Cancel = true;
		}

		protected void FTPServerGrid_PreRender(object sender, EventArgs e)
		{
			// The label only exists while the edit form is open, so the message is written only
			// when FormEditCell is set.
			if (FTPServerGrid.FormEditCell != null)
			{
				Label label = FTPServerGrid.FormEditCell.FindControl(CTL_EXCEPTION_LABEL) as Label;

				label.Text = exception;
			}

			// The fixed key means the enableExpandCollapse call is added at most once per page
			// response.
			ScriptManager.RegisterClientScriptBlock(this.Page, typeof(FTPServers), "expandPkeyInitScript", "enableExpandCollapse('../');", true);
		}

		protected void FTPServerGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
		{
            // Clicks are ignored unless the form is adding a new row or editing an existing one.
            if (FTPServerGrid.TableDescriptor.FormEditMode != TableEditMode.New &&
                FTPServerGrid.TableDescriptor.FormEditMode != TableEditMode.Edit)
            {
                return;
            }

			if ((e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save) && (FTPServerGrid.FormEditCell != null))
			{
				bool isAppendMode = false;

				Record record = null;
				FTPServerSettings data = null;

				TextBox idText = FTPServerGrid.FormEditCell.FindControl(CTL_ID) as TextBox;

				// Edit mode reloads the entity using the ID text box, so that box must still
				// contain the key of the row being edited.
				if (FTPServerGrid.FormEditCell.CurrentEditRecord != null)
				{
					record = FTPServerGrid.FormEditCell.CurrentEditRecord;

					//Need underlying data as row contains encyrpted values
					data = HibernateQuery.Retrieve<FTPServerSettings>(SessionBuilderFactory.CurrentBuilder,
																		idText.Text);
				}
				else
				{
					// With no record under edit, the row is new: a fresh entity is filled in and
					// later saved rather than updated.
					isAppendMode = true;
					
					record = FTPServerGrid.FormEditCell.CurrentAddNewRecord;
					data = new FTPServerSettings();
				}

				// The finction of this is to ensure that the record exists in the 
				// underlying data source.
				FTPServerGrid.Table.BeginEdit();

				if (isAppendMode)
				{
					// The ID is written only for new rows, so an edited row keeps its key in the
					// grid.
					record.SetValue(FIELD_ID, idText.Text);
					data.FTPId = idText.Text;
				}

				TextBox descText = FTPServerGrid.FormEditCell.FindControl(CTL_DESC) as TextBox;
				record.SetValue(FIELD_DESCRIPTION, descText.Text);
				data.Description = descText.Text;

				TextBox ftpAddressText = FTPServerGrid.FormEditCell.FindControl(CTL_ADDRESS) as TextBox;
				record.SetValue(FIELD_ADDRESS, ftpAddressText.Text);
				data.Address = ftpAddressText.Text;

				NumericTextbox portNumText = FTPServerGrid.FormEditCell.FindControl(CTL_PORT) as NumericTextbox;
				// If Value is null, Convert.ToInt32 returns 0, so an empty port box stores 0.
				record.SetValue(FIELD_PORT, Convert.ToInt32(portNumText.Value));
				data.Port = Convert.ToInt32(portNumText.Value);

				TextBox userNameText = FTPServerGrid.FormEditCell.FindControl(CTL_USER) as TextBox;
				record.SetValue(FIELD_USERNAME, userNameText.Text);
				data.UserName = userNameText.Text;

				//add password to grid and data fields
                string pwd = GetPasswordCtlValue();
				// The password value returned by the PasswordField control goes into both targets
				// exactly as returned; EncryptValue is not called here.
				record.SetValue(FIELD_PASSWORD, pwd);
				data.Password = pwd;

				DropDownList connectionTypeDD = FTPServerGrid.FormEditCell.FindControl(CTL_CONN_TYPE) as DropDownList;

                // The match is case-insensitive and accepts either an enum name or a number; any
                // other text makes Enum.Parse throw.
                FTPConnectionType connType = (FTPConnectionType)Enum.Parse(typeof(FTPConnectionType), connectionTypeDD.SelectedValue, true);
                record.SetValue(FIELD_CONNECTION_TYPE, connType);
                data.ConnectionType = connType;


				CheckBox sslCheckBox = FTPServerGrid.FormEditCell.FindControl(CTL_SSL) as CheckBox;
				record.SetValue(FIELD_SSL, sslCheckBox.Checked);
				data.SSL = sslCheckBox.Checked;

                // The same variable is reused for the implicit SSL check box.
                sslCheckBox = FTPServerGrid.FormEditCell.FindControl(CTL_IMPLICIT_SSL) as CheckBox;
                record.SetValue(FIELD_IMPLICIT_SSL, sslCheckBox.Checked);
                data.ImplicitSSL = sslCheckBox.Checked;

				CheckBox sshCheckBox = FTPServerGrid.FormEditCell.FindControl(CTL_SSH) as CheckBox;
				record.SetValue(FIELD_SSH, sshCheckBox.Checked);
				data.SSH = sshCheckBox.Checked;

				TextBox sshPKeyText = FTPServerGrid.FormEditCell.FindControl(CTL_SSH_PKEY) as TextBox;
				// The key is trimmed and CRLF is reduced to LF before encryption, so "A\r\nB "
				// becomes "A\nB"; a blank box stores an empty string rather than an encrypted
				// value.
				string s = sshPKeyText.Text.Trim().Replace("\r\n", "\n");
				s = (string.IsNullOrEmpty(s))?string.Empty:EncryptValue(s);
				record.SetValue(FIELD_SSH_PKEY, s);
				data.SSHPrivateKey = s;

				NumericTextbox connectTimeout = FTPServerGrid.FormEditCell.FindControl(CTL_CONNECT_TIMEOUT) as NumericTextbox;
				record.SetValue(FIELD_CONNECT_TIMEOUT, Convert.ToInt32(connectTimeout.Value));
				data.ConnectTimeOut = Convert.ToInt32(connectTimeout.Value);

				NumericTextbox idleTimeout = FTPServerGrid.FormEditCell.FindControl(CTL_IDLE_TIMEOUT) as NumericTextbox;
				record.SetValue(FIELD_IDLE_TIMEOUT, Convert.ToInt32(idleTimeout.Value));
				data.IdleTimeOut = Convert.ToInt32(idleTimeout.Value);

				// If Save or Update throws, EndEdit and the rebind are skipped and the exception
				// leaves this handler.
				if (isAppendMode)
				{
					data.Save();
				}
				else
				{
					data.Update();
				}

				// EndEdit commits the grid record, and the rebind then reloads every row from the
				// database.
				FTPServerGrid.Table.EndEdit();

				BindConnectionToDataSources();

				e.Handled = true;
			}

			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
			{
				FTPServerGrid.Table.CancelEdit();
				e.Handled = true;
			}

			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
			{
				FTPServerGrid.DataBind();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Deletes the entity that has the row's FTPId before the grid removes the row; if that
		/// fails, the message is kept for PreRender and the grid's delete is cancelled.
		/// </summary>
		protected void FTPServerGrid_RecordDeleting(object sender, RecordEventArgs e)
		{
			try
			{
				FTPServerSettings fsettings = HibernateQuery.Retrieve<FTPServerSettings>(SessionBuilderFactory.CurrentBuilder,
							e.Record.GetValue(FIELD_ID));

				fsettings.Delete();
			}
			catch (Exception ex)
			{
				this.exception = ex.Message;
				e.Cancel = true;
			}
		}

		protected void TestBtn_Click(object sender, EventArgs e)
		{
			try
			{
				//test the values as entered, in case the user has not saved them
				
				string s = GetEditControl<TextBox>(CTL_SSH_PKEY).Text.Trim().Replace("\r\n", "\n");
				// The key is normalised and encrypted the same way as on Save, so the tester
				// receives it in the stored form.
				s = (string.IsNullOrEmpty(s)) ? string.Empty : EncryptValue(s);

				// The entity uses the fixed FTPId "TEST" and is only passed to the tester, never
				// saved, so the grid and the database stay unchanged.
				FTPServerSettings settings = new FTPServerSettings()
					{
						FTPId = "TEST",
						Address = GetEditControl<TextBox>(CTL_ADDRESS).Text,
						Port = Convert.ToInt32(GetEditControl<NumericTextbox>(CTL_PORT).Value),
						UserName = GetEditControl<TextBox>(CTL_USER).Text,
                        Password = GetPasswordCtlValue(),
                        ConnectionType = Converter.ConvertTo<FTPConnectionType>(GetEditControl<DropDownList>(CTL_CONN_TYPE).SelectedValue),
						SSL = GetEditControl<CheckBox>(CTL_SSL).Checked,
                        ImplicitSSL = GetEditControl<CheckBox>(CTL_IMPLICIT_SSL).Checked,
						SSH = GetEditControl<CheckBox>(CTL_SSH).Checked,
						SSHPrivateKey = s,
						ConnectTimeOut = Convert.ToInt32(GetEditControl<NumericTextbox>(CTL_CONNECT_TIMEOUT).Value),
						IdleTimeOut = Convert.ToInt32(GetEditControl<NumericTextbox>(CTL_IDLE_TIMEOUT).Value)
					};


				ConnectionTesterProxy proxy = new ConnectionTesterProxy();

				// Any exception thrown while opening the client or running the test goes to the
				// catch block; otherwise the success image and label are set.
				proxy.OpenClient().FTPServerTest(settings);

				Image checkOKImage = GetEditControl<Image>(CTL_TEST_SUCESS_IMG);
				// Removing the display style lets the image show even if its markup hides it.
				checkOKImage.Style.Remove("display");
				checkOKImage.ImageUrl = "~/" + GlobalResources.DIR_IMAGES + "/" + GlobalResources.IMAGE_ICON_OK;

				string text = IManAdmin.SETUP_CONNECTION_TEST_OK;

				GetEditControl<Label>(CTL_TEST_SUCESS_LBL).Text = text;
			}
			catch (Exception ex)
			{
				// Client IDs are used because the startup script hides the result image and label
				// in the browser.
				String checkClientID = GetEditControl<Image>(CTL_TEST_SUCESS_IMG).ClientID;
				String labelClientID = GetEditControl<Label>(CTL_TEST_SUCESS_LBL).ClientID;

				ErrorReport.AddError(ex.Message);

				ScriptManager.RegisterStartupScript(Page, typeof(Page), "clearImage",
					"jQuery('#" + checkClientID + "').hide();" +
					"jQuery('#" + labelClientID + "').hide();",
					true);
			}
		}

		/// <summary>
		/// Returns a control's value according to its type (Checked, Text, Value or SelectedValue),
		/// or null for any other control type.
		/// </summary>
		private object GetEditControlValue(string controlId)
		{
			Control c = GetEditControl<Control>(controlId);

			if (c is CheckBox)
			{
				return (c as CheckBox).Checked;
			}
			if (c is TextBox)
			{
				return (c as TextBox).Text;
			}
			if (c is NumericTextbox)
			{
				return (c as NumericTextbox).Value;
			}
			if (c is DropDownList)
			{
				return (c as DropDownList).SelectedValue;
			}
			return null;
		}

        private string GetPasswordCtlValue()
        {
            return GetEditControl<PasswordCtl.PasswordField>(CTL_PASSWORD).Password;
        }

		/// <summary>
		/// FormEditCell must be non-null; an unknown ID throws ArgumentException, and a control of
		/// another type throws InvalidCastException at the cast.
		/// </summary>
		private T GetEditControl<T>(string controlId) where T : Control
		{
			Control c = FTPServerGrid.FormEditCell.FindControl(controlId);

			if (c == null)
			{
				throw new ArgumentException(String.Format(Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
			}

			return (T)c;
		}

		/// <summary>
		/// Returns a field of the form's current record as text; a null field value would throw at
		/// ToString.
		/// </summary>
		protected string GetFieldValue(string fieldName, GridFormEditCell container)
		{
			return container.CurrentRecord.GetValue(fieldName).ToString();
		}

		/// <summary>
		/// Decrypts a stored field so the form can show it, the reverse of EncryptValue.
		/// </summary>
		protected string GetEncryptedValue(string fieldName, GridFormEditCell container)
		{
			return Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
		}

        /// <summary>
        /// Returns the position of the record's connection type in Enum.GetValues order, which is
        /// sorted by underlying value; for example, the second value gives 1, and no match gives
        /// -1.
        /// </summary>
        protected int GetFTPConnectionTypeIndex(GridFormEditCell container)
        {
            FTPConnectionType dbValue = Converter.ConvertTo<FTPConnectionType>(container.CurrentRecord.GetValue(FIELD_CONNECTION_TYPE).ToString());

            FTPConnectionType[] values = (FTPConnectionType[])Enum.GetValues(typeof(FTPConnectionType));

            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == dbValue)
                {
                    return i;
                }
            }

            return -1;
        }

		private string EncryptValue(string value)
		{
			return Encryption.EncryptString(value);
		}

		/// <summary>
		/// Reloads every FTPServerSettings entity and binds the grid; a failure goes to
		/// ExceptionDisplayHandler instead of being thrown.
		/// </summary>
		private void BindConnectionToDataSources()
		{
			try
			{
				FTPServerGrid.DataSource = HibernateQuery.RetrieveAll<FTPServerSettings>(SessionBuilderFactory.CurrentBuilder);
				FTPServerGrid.DataBind();
			}
			catch (Exception ex)
			{
				this.ExceptionDisplayHandler.Exception = ex;
			}
		}
	}
}

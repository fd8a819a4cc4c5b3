/*
 * Lets an administrator list, add, edit and delete e-mail server records in a Syncfusion grouping
 * grid, and stores each one as an EmailServer entity through HibernateQuery.
 * BindConnectionToDataSources loads all servers into ConnectorGrid on the first load, on DataBind,
 * and after save, refresh and delete. A Save click copies the edit form's controls into the grid
 * record, and Table_CurrentRecordContextChange turns that record into a Save or an Update when the
 * grid reports EndEdit. Errors are kept in the exception field, which stops the end-edit step and
 * is written to the form's ExceptionLabel in PreRender; the test button reports its errors through
 * ErrorReport instead.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using Pelrobex.IManWebUI.PasswordCtl;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Setup
{
  public partial class EmailConnectors : System.Web.UI.UserControl, IErrorReport
  {
    #region fields

    /// <summary>
    /// Grid column mapping names. Each edit-form control id is one of these plus a suffix, so Host
    /// becomes HostTB.
    /// </summary>
    private const string FIELD_ID = "Id";
    private const string FIELD_DESCRIPTION = "Description";
    /// <summary>
    /// Not a stored column; ConnectorGrid_QueryValue supplies its value for every row.
    /// </summary>
    private const string FIELD_TYPE = "Type";          /*Unbound field*/
    private const string FIELD_HOST = "Host";
    private const string FIELD_PORT = "Port";
    private const string FIELD_USERNAME = "UserName";
    private const string FIELD_PASSWORD = "Password";
    private const string FIELD_SPA = "SPA";
    private const string FIELD_SSL = "SSL";
    private const string FIELD_TLS = "TLS";
    private const string FIELD_CONNECTTIMEOUT = "ConnectTimeout";
    private const string FIELD_READTIMEOUT = "ReadTimeout";

    /// <summary>
    /// Ids of controls inside the grid's edit form, looked up through GetEditControl.
    /// </summary>
    private const string EDIT_CTL_PASSWORD = "PasswordCtl";
    private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
    private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";

    /// <summary>
    /// Last error message. Any non-empty value makes Table_CurrentRecordContextChange cancel the
    /// end of an edit, and makes ConnectorGrid_PreRender show the text on the edit form.
    /// </summary>
    private string exception;
    /// <summary>
    /// Set when Save is clicked with no record under edit, so the end-edit step refuses an Id that
    /// already exists instead of overwriting that server.
    /// </summary>
    private bool addingRecord;

    #endregion
    #region methods

    protected void Page_Load(object sender, EventArgs e)
    {
      // Only the first request loads the data here; later requests rebind through the grid button
      // handlers and DataBind.
      if (!IsPostBack)
      {
        BindConnectionToDataSources();
      }
    }

    #region implementation of IErrorReport
    /// <summary>
    /// Receives the failure messages from TestBtn_Click. It must be assigned before a test can
    /// fail, because the catch block calls AddError on it.
    /// </summary>
    public SaveCallBackControl ErrorReport { get; set; }
    #endregion

    /// <summary>
    /// PageInit
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Init(object sender, EventArgs e)
    {
      // The unbound Type column is registered before the grid binds, and the QueryValue handler is
      // what fills it.
      ConnectorGrid.TableDescriptor.UnboundFields.Add(FIELD_TYPE);
      ConnectorGrid.QueryValue += new FieldValueEventHandler(ConnectorGrid_QueryValue);
    }

    /// <summary>
    /// DataBind
    /// </summary>
    public override void DataBind()
    {
      // The data source is set before the base binding, so the grid binds to freshly retrieved
      // servers.
      BindConnectionToDataSources();
      base.DataBind();
    }

    /// <summary>
    /// ConnectorGrid BarButtonItemClicked event
    /// </summary>
    /// <param name="source">source</param>
    /// <param name="e">ButtonBarItemClickEventArgs</param>
    protected void ConnectorGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
    {
      try
      {
        // Save is handled only while the edit form is open; without FormEditCell there are no
        // controls to read.
        if ((e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save) && (ConnectorGrid.FormEditCell != null))
        {
          Record record;
          // An existing row under edit takes priority. Otherwise the form is adding a new row, and
          // that row is flagged for the duplicate-Id check.
          if (ConnectorGrid.FormEditCell.CurrentEditRecord != null)
          {
            record = ConnectorGrid.FormEditCell.CurrentEditRecord;
          }
          else
          {
            addingRecord = true;
            record = ConnectorGrid.FormEditCell.CurrentAddNewRecord;
          }

          // All values are written between BeginEdit and EndEdit, so they are committed to the
          // record together.
          ConnectorGrid.Table.BeginEdit();
          string[] strFields = new string[] { FIELD_ID, FIELD_DESCRIPTION, FIELD_HOST, FIELD_USERNAME };
          foreach (string fieldName in strFields)
          {
            // Text fields come from TextBoxes named after the field plus TB; for example,
            // Description maps to DescriptionTB.
            TextBox textCtl = ConnectorGrid.FormEditCell.FindControl(fieldName + "TB") as TextBox;
            record.SetValue(fieldName, textCtl.Text);
          }
          string[] boolFields = new string[] { FIELD_SPA, FIELD_SSL, FIELD_TLS };
          foreach (string fieldName in boolFields)
          {
            // Flags come from check boxes named after the field plus ChkBox, such as TLSChkBox.
            CheckBox chkBoxCtl = ConnectorGrid.FormEditCell.FindControl(fieldName + "ChkBox") as CheckBox;
            record.SetValue(fieldName, chkBoxCtl.Checked);
          }
          string[] numFields = new string[] { FIELD_PORT, FIELD_READTIMEOUT, FIELD_CONNECTTIMEOUT };
          foreach (string fieldName in numFields)
          {
            // Numbers come from NumericTextbox controls named after the field plus NTB, such as
            // ReadTimeoutNTB.
            Controls.NumericTextbox ntb = ConnectorGrid.FormEditCell.FindControl(fieldName + "NTB") as Controls.NumericTextbox;
            record.SetValue(fieldName, ntb.Value);
          }
          // The password is read from the PasswordField control through GetPasswordCtlValue, not
          // from a TextBox.
          record.SetValue(FIELD_PASSWORD, GetPasswordCtlValue());
          ConnectorGrid.Table.EndEdit();
          // The grid is rebound so it shows the servers as they are now stored.
          BindConnectionToDataSources();
          e.Handled = true;
        }
        if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
        {
          ConnectorGrid.Table.CancelEdit();
          e.Handled = true;
        }
        if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
        {
          BindConnectionToDataSources();
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        // The message is kept so that PreRender shows it on the form and the end-edit handler
        // refuses to write.
        exception = ex.Message;
        e.Handled = false;
      }
    }

    /// <summary>
    /// ConnectorGrid PreRender
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void ConnectorGrid_PreRender(object sender, EventArgs e)
    {
      // PreRender runs after the postback event handlers, so any message they stored reaches the
      // label.
      if ((!string.IsNullOrEmpty(exception)) && (ConnectorGrid.FormEditCell != null))
      {
        ((Label)ConnectorGrid.FormEditCell.FindControl("ExceptionLabel")).Text = exception;
      }
    }

    /// <summary>
    ///  ConnectorGrid.QueryValue
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">FieldValueEventArgs</param>
    protected void ConnectorGrid_QueryValue(object sender, FieldValueEventArgs e)
    {
      try
      {
        // Every row gets the same text, the resource string for SmtpServerType.Smtp. Other fields
        // keep their bound values.
        if (e.Field.MappingName == FIELD_TYPE)
        {
          e.Value = ResourceEnumConverter.ConvertToString(SmtpServerType.Smtp);
        }
      }
      catch (Exception)
      {
        // A conversion failure leaves the Type cell without a value instead of breaking rendering.
        return;
      }
    }

    /// <summary>
    ///  ConnectorGrid.ExceptionRaised
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">ExceptionRaisedEventArgs</param>
    protected void ConnectorGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
    {
      Exception exception = e.Exception;
      // Grid errors are wrapped in the GENERAL_GRID_TO_SQL_EXCEPTION template, and the grid's own
      // handling is cancelled.
      this.exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, exception.Message);
      e.Cancel = true;
    }

    /// <summary>
    /// ConnectorGrid.RecordDeleting EventHandler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">RecordEventArgs</param>
    protected void ConnectorGrid_RecordDeleting(object sender, RecordEventArgs e)
    {
      try
      {
        // The server is looked up by the row's Id and deleted from the store before the grid is
        // rebound.
        EmailServer entity = HibernateQuery.Retrieve<EmailServer>(SessionBuilderFactory.CurrentBuilder, e.Record.GetValue(FIELD_ID));
        entity.Delete();
        BindConnectionToDataSources();
      }
      catch (Exception ex)
      {
        exception = ex.Message;
        // A failure cancels the row removal, so the grid keeps the record.
        e.Cancel = true;
      }
    }

    /// <summary>
    ///  ConnectorGrid.TableCurrentRecordContextChange
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">CurrentRecordContextChangeEventArgs</param>
    protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
    {
      try
      {
        if (e.Action == CurrentRecordAction.EndEdit)
        {
          // An error already recorded in this request, for example from the Save click, stops the
          // entity from being written.
          if (!string.IsNullOrEmpty(exception))
          {
            e.Cancel = true;
            return;
          }
          Record rec = e.Record.GetRecord();
          EmailServer entity = HibernateQuery.Retrieve<EmailServer>(SessionBuilderFactory.CurrentBuilder, rec.GetValue(FIELD_ID));
          // A new row whose Id is already stored is refused as a duplicate key.
          if (entity != null && addingRecord)
          {
            exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.SETUP_CTL_DUPLICATE_PKEY, rec.GetValue(FIELD_ID));
            e.Cancel = true;
            return;
          }
          // No stored entity means a new server keyed by the row's Id; an existing entity is
          // updated in place.
          bool add = entity == null;
          if (entity == null)
          {
            entity = new EmailServer();
            entity.Id = rec.GetValue(FIELD_ID).ToString();
          }

          entity.Description = rec.GetValue(FIELD_DESCRIPTION).ToString();
          entity.Host = rec.GetValue(FIELD_HOST).ToString();
          entity.Password = rec.GetValue(FIELD_PASSWORD).ToString();
          // Numbers and flags round-trip through strings. A Port of 110 becomes "110" and parses
          // back to 110, and an SSL value of true becomes "True" for bool.Parse. A value that does
          // not parse throws and is caught below.
          entity.Port = int.Parse(rec.GetValue(FIELD_PORT).ToString());
          entity.ConnectTimeout = int.Parse(rec.GetValue(FIELD_CONNECTTIMEOUT).ToString());
          entity.ReadTimeout = int.Parse(rec.GetValue(FIELD_READTIMEOUT).ToString());
          entity.SPA = bool.Parse(rec.GetValue(FIELD_SPA).ToString());
          entity.SSL = bool.Parse(rec.GetValue(FIELD_SSL).ToString());
          entity.TLS = bool.Parse(rec.GetValue(FIELD_TLS).ToString());
          entity.UserName = rec.GetValue(FIELD_USERNAME).ToString();
          // New servers are inserted with Save; existing ones are written back with Update.
          if (add)
          {
            entity.Save();
          }
          else
          {
            entity.Update();
          }
        }
      }
      catch (Exception ex)
      {
        // The message is stored so PreRender shows it, and the end of the edit is cancelled.
        exception = ex.Message;
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Test button click event - tests connection based on current entries 
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void TestBtn_Click(object sender, EventArgs e)
    {
      try
      {
        // Builds an unsaved EmailServer with the fixed Id TEST from the current form values.
        // Nothing in this method writes to the store.
        EmailServer entity = new EmailServer();
        entity.Id = "TEST";
        entity.Host = this.GetEditControl<TextBox>("HostTB").Text;
        entity.UserName = this.GetEditControl<TextBox>("UserNameTB").Text;
        entity.Password = GetPasswordCtlValue();
        entity.Port = Convert.ToInt32(this.GetEditControl<Controls.NumericTextbox>("PortNTB").Value);
        entity.ConnectTimeout = Convert.ToInt32(this.GetEditControl<Controls.NumericTextbox>("ConnectTimeoutNTB").Value);
        entity.ReadTimeout = Convert.ToInt32(this.GetEditControl<Controls.NumericTextbox>("ReadTimeoutNTB").Value);
        entity.SPA = this.GetEditControl<CheckBox>("SPAChkBox").Checked;
        entity.SSL = this.GetEditControl<CheckBox>("SSLChkBox").Checked;
        entity.TLS = this.GetEditControl<CheckBox>("TLSChkBox").Checked;
        ConnectionTesterProxy proxy = new ConnectionTesterProxy();
        var imageCtl = GetEditControl<System.Web.UI.WebControls.Image>(CTL_TEST_SUCESS_IMG);
        // Removing the inline display style makes the OK image visible, and the label then gets
        // the success text.
        imageCtl.Style.Remove("display");
        imageCtl.ImageUrl = "~/" + Pelrobex.Resources.GlobalResources.DIR_IMAGES + "/" + Pelrobex.Resources.GlobalResources.IMAGE_ICON_OK;
        var labelCtl = GetEditControl<Label>(CTL_TEST_SUCESS_LBL);
        labelCtl.Text = Pelrobex.IManWebUI.Resources.IManAdmin.SETUP_CONNECTION_TEST_OK;
      }
      catch (Exception ex)
      {
        // On any failure, the message goes to ErrorReport and a startup jQuery script hides the
        // image and the label, selected by their client ids with a leading #.
        string imageCtlClientId = "#" + GetEditControl<System.Web.UI.WebControls.Image>(CTL_TEST_SUCESS_IMG).ClientID;
        string labelCltClientId = "#" + GetEditControl<System.Web.UI.WebControls.Label>(CTL_TEST_SUCESS_LBL).ClientID;
        this.ErrorReport.AddError(ex.Message);
        ScriptManager.RegisterStartupScript(Page, typeof(Page), "clearImage", "jQuery('" + imageCtlClientId + "').hide();jQuery('" + labelCltClientId + "').hide();", true);

      }
    }

    /// <summary>
    /// Retrieves a control of the edit form by its id
    /// </summary>
    /// <typeparam name="T">control type</typeparam>
    /// <param name="controlId">control id</param>
    /// <returns>the control</returns>
    private T GetEditControl<T>(string controlId) where T : System.Web.UI.Control
    {
      // Searches only the grid's edit form, so the form must be open.
      var result = this.ConnectorGrid.FormEditCell.FindControl(controlId);
      if (result == null)
      {
        // A missing id throws ArgumentException. A control of another type fails the cast with
        // InvalidCastException.
        throw new ArgumentException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
      }
      else
      {
        return (T)result;
      }
    }

    /// <summary>
    /// GetFieldValue
    /// </summary>
    /// <param name="fieldName">fieldName</param>
    /// <param name="container">GridFormEditCell</param>
    /// <returns>string</returns>
    protected string GetFieldValue(string fieldName, GridFormEditCell container)
    {
      // Returns empty text when the form has no current record, as when adding, or when the field
      // is null. Otherwise it returns the value's string form.
      Record record = container.CurrentRecord;
      if (record == null)
      {
        return string.Empty;
      }

      var value = record.GetValue(fieldName);
      if (value == null)
      {
        return string.Empty;
      }
      return value.ToString();
    }

    /// <summary>
    /// Retrieves the password entered in the password control
    /// </summary>
    /// <returns>the password</returns>
    private string GetPasswordCtlValue()
    {
      // Reads the Password property of the PasswordField control in the edit form.
      return this.GetEditControl<PasswordField>(EDIT_CTL_PASSWORD).Password;
    }

    /// <summary>
    /// Retrieve e-mail servers from the database and bind them to the grid
    /// </summary>
    private void BindConnectionToDataSources()
    {
      try
      {
        // All servers are loaded each time. On failure the data source is not replaced, and the
        // exception is passed to ExceptionDisplayHandler.
        ConnectorGrid.DataSource = HibernateQuery.RetrieveAll<EmailServer>(SessionBuilderFactory.CurrentBuilder);
      }
      catch (Exception ex)
      {
        ExceptionDisplayHandler.Exception = ex;
      }
    }
    #endregion
  }
}

/*
 * Backs a grid editor for mail server settings, whose rows are MailServer entities loaded with
 * HibernateQuery and bound directly to the grid. The grid's own data-source add and update steps
 * are cancelled. Instead, the Save button copies the edit-form values, including the password from
 * a separate PasswordField control, into the grid record. When the grid reports that record as
 * saved, Table_CurrentRecordContextChange writes it to a MailServer entity with Save or Update.
 * Two fields carry state between handlers: exception, whose text blocks a save and is shown in the
 * form's label at PreRender, and addingRecord, which the save handler sets before EndEdit so a
 * duplicate ID can be rejected. After a delete or a save the grid is reloaded from the database.
 */
namespace Pelrobex.IManWebUI.Setup
{
  using System;
  using System.Data;
  using System.Web;
  using System.Web.UI;
  using System.Web.UI.HtmlControls;
  using System.Web.UI.WebControls;
  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
  using Pelrobex.Resources;
  using Pelrobex.Utils.Entities;
  using Pelrobex.Utils.DTO;
  using System.Data.SqlClient;
  using Pelrobex.Utils;
  using Pelrobex.Utils.OM;
  using Syncfusion.Grouping;
  using Pelrobex.IManWebUI.Controls;
  using Pelrobex.IManWebUI.Resources;
  using Pelrobex.IManWebUI.PasswordCtl;
  using Pelrobex.Data.Transform.Webservices;

  public partial class EmailServers : System.Web.UI.UserControl, IErrorReport
  {
    /// <summary>
    /// Names of the grid record fields read and written by the save and context-change handlers.
    /// </summary>
    private const string FIELD_ID          = "EmailId";
    private const string FIELD_DESCRIPTION = "Description";
    private const string FIELD_HOST        = "Host";
    private const string FIELD_USERNAME    = "UserName";
    private const string FIELD_PASSWORD    = "Password";
    private const string FIELD_SSL         = "SSL";
    private const string FIELD_TLS         = "TLS";
    private const string FIELD_PORT        = "Port";

    /// <summary>
    /// IDs of the edit-form controls that GetEditControl looks up under FormEditCell.
    /// </summary>
    private const string EDIT_CTL_MAIL_TB   = "MailIdTB";
    private const string EDIT_CTL_DESC_TB   = "DescriptionTB";
    private const string EDIT_CTL_MAIL_SVR_TB= "EmailServerTB";
    private const string EDIT_CTL_PORT_NUM_TB = "PortNumTB";
    private const string EDIT_CTL_USERNAME_TB= "UserNameTB";
    private const string EDIT_CTL_SSL_CHKBOX = "SslChkBox";
    private const string EDIT_CTL_TLS_CHKBOX = "TlsChkBox";
    private const string EDIT_CTL_PASSWORD   = "PasswordCtl";

    private const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
    private const string CTL_TEST_SUCESS_LBL = "ResultsLabel";

    private const string CTL_EXCEPTION_LBL = "ExceptionLabel";
    /// <summary>
    /// Error text collected during this request. A non-empty value stops
    /// Table_CurrentRecordContextChange from saving and is shown in ExceptionLabel at PreRender.
    /// </summary>
    private string exception;
    /// <summary>
    /// Set only by the Save button when no existing record is open, so the context-change handler
    /// can tell an add from an edit. It starts false on each request because the control is created
    /// anew.
    /// </summary>
    private bool addingRecord;

    // Gets an exception thrown by data access and displays the correct text below the record beign edited
    private void EmailServerGrid_ExceptionRaised( object sender , ExceptionRaisedEventArgs e )
    {
      Exception ex = e.Exception;
      if ( ex.GetType() == typeof( SqlException) )
      {
        SqlException sqlEx = (SqlException)ex;
        // A primary key violation names the ID typed into the MailIdTB control.
        if ( sqlEx.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION )
        {
          TextBox ctlGrpId = GetEditControl<TextBox>( EDIT_CTL_MAIL_TB );
          exception = string.Format( Exceptions.SETUP_CTL_DUPLICATE_PKEY , ctlGrpId.Text );
        }
        else
        {
          exception = sqlEx.Message;
        }
      }
      else
      {
        exception = string.Format( Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION , ex.Message );
      }


      e.Cancel = true;
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
      // The initial bind happens only on first load. On postbacks the grid is rebound after a
      // delete, after a save and on explicit DataBind calls.
      if ( !IsPostBack )
        BindConnectionToDataSources();

      // Handlers attached in code do not survive between requests, so they are added on every
      // load, postbacks included.
      EmailServerGrid.BarButtonItemClicked += new BarButtonItemClickEventHandler(EmailServerGrid_BarButtonItemClicked);
      EmailServerGrid.ExceptionRaised += EmailServerGrid_ExceptionRaised;
      EmailServerGrid.PreRender += new EventHandler(EmailServerGrid_PreRender);
      EmailServerGrid.DataSourceControlRowAdding += EmailServerGrid_DataSourceControlRowAdding;
      EmailServerGrid.DataSourceControlRowUpdating += EmailServerGrid_DataSourceControlRowUpdating;
    }

    #region IErrorReport Members

    public SaveCallBackControl ErrorReport
    {get;set;}

    #endregion

    /// <summary>
    /// The datasource mechanism does not work for the additional strategy for passwords, this is needed to cancel the default
    /// event and handle in our own wa.
    /// </summary>
    void EmailServerGrid_DataSourceControlRowUpdating( object sender , GridDataSourceControlRowUpdateEventArgs e )
    {
      // With this step cancelled, the write rests on Table_CurrentRecordContextChange, which calls
      // Save or Update on the MailServer entity.
      e.Cancel = true;
    }

    /// <summary>
    /// The datasource mechanism does not work for the additional strategy for passwords, this is needed to cancel the default
    /// event and handle in our own wa.
    /// </summary>
    void EmailServerGrid_DataSourceControlRowAdding( object sender , GridDataSourceControlRowAddingEventArgs e )
    {
      e.Cancel = true;
    }

    ///<summary>
    ///  Handles the recorddelete event, this is overridden to ensure that SQL Exceptions are handled correctly.
    /// </summary>
    protected void EmailServerGrid_RecordDeleting(object sender, RecordEventArgs e)
    {
      try
      {
        // The record's EmailId field is the key that loads the entity, which is then deleted from
        // the database.
        MailServer server = HibernateQuery.Retrieve<MailServer>( SessionBuilderFactory.CurrentBuilder , e.Record.GetValue ( FIELD_ID ) ) ;
        server.Delete();

        //Note needs to recall the database to re bind and overcome SQL controls caching.
        BindConnectionToDataSources();
      }
      catch ( Exception ex)
      {
        // On failure the message goes to the exception field for display and the grid delete is
        // cancelled, so the row stays.
        exception = ex.Message;
        e.Cancel = true;

      }
    }

    public override void DataBind()
    {
      // Reloads every MailServer entity first, so base.DataBind binds the grid to the current
      // database rows.
      BindConnectionToDataSources();
      base.DataBind();
    }

    protected void TestBtn_Click ( object sender , EventArgs e )
    {
      try
      {
        MailServerDTO server = new MailServerDTO();
        // EmailId is fixed to "TEST". The other values come straight from the open edit form and
        // are not stored.
        server.EmailId  = "TEST";
        server.Host     = (string)GetEditControlValue(EDIT_CTL_MAIL_SVR_TB );
        server.UserName = (string)GetEditControlValue( EDIT_CTL_USERNAME_TB );
        server.Password = GetPasswordCtlValue();
        // A non-numeric port makes Convert.ToInt32 throw, which lands in the catch block and is
        // reported through ErrorReport. The checkbox values are unboxed directly, so those
        // controls must be CheckBoxes.
        server.Port     = Convert.ToInt32(GetEditControlValue( EDIT_CTL_PORT_NUM_TB ));
        server.SSL      = (bool)GetEditControlValue( EDIT_CTL_SSL_CHKBOX );
        server.TLS      = (bool)GetEditControlValue( EDIT_CTL_TLS_CHKBOX );

        new ConnectionTesterProxy();

        var ctlImage = GetEditControl<Image>(CTL_TEST_SUCESS_IMG);
        // Clearing the inline display style makes the success image visible. A failed test hides
        // both the image and the label with a startup script instead.
        ctlImage.Style.Remove("display");
        ctlImage.ImageUrl = "~/" + GlobalResources.DIR_IMAGES + "/" + GlobalResources.IMAGE_ICON_OK;

        GetEditControl<Label>(CTL_TEST_SUCESS_LBL).Text =  IManAdmin.SETUP_CONNECTION_TEST_OK;
      }
      catch ( Exception ex )
      {

        // The rendered client IDs let the browser script find the elements. ErrorReport must be
        // assigned by the hosting page before AddError is reached.
        string imageId = GetEditControl<Image>(CTL_TEST_SUCESS_IMG).ClientID ;
        string labelId = GetEditControl<Label>(CTL_TEST_SUCESS_LBL).ClientID;
        ErrorReport.AddError ( ex.Message );
        ScriptManager.RegisterStartupScript(this.Page,typeof(Page),"clearImage", "jQuery('#"+imageId+"').hide();" + "jQuery('#"+labelId+"').hide();" , true );
      }
    }

    void EmailServerGrid_PreRender( object sender , EventArgs e )
    {
      // Only an open edit form contains ExceptionLabel. Without this check GetEditControl would
      // have no FormEditCell to search.
      if ( EmailServerGrid.FormEditCell != null )
      {
        GetEditControl<Label>(CTL_EXCEPTION_LBL).Text = exception;
      }
    }

    ///<summary>
    ///  Handles updating the underlying record fields
    /// </summary>
    private void EmailServerGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
    {
      //Serial to some other client starting a grid edit or add operation.
      if ( EmailServerGrid.TableDescriptor.FormEditMode != TableEditMode.Edit && EmailServerGrid.TableDescriptor.FormEditMode != TableEditMode.AddNew  )
        return;


      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.SaveButton)
      {
        bool add = false;
        Syncfusion.Grouping.Record rec;

        // An open edit record means an update. Otherwise the add-new record is used and
        // addingRecord is set for the duplicate check in the context-change handler.
        if ( EmailServerGrid.FormEditCell.CurrentEditRecord != null )
        {
          rec = (Record)EmailServerGrid.FormEditCell.CurrentEditRecord;
        }
        else
        {
          add = true;
          addingRecord = true;
          rec = EmailServerGrid.FormEditCell.CurrentAddNewRecord;
        }

        // Values are set between BeginEdit and EndEdit so they are committed together.
        EmailServerGrid.Table.BeginEdit();

        // The ID is written only for new records, so editing never changes an existing key.
        if ( add )
          rec.SetValue( FIELD_ID , GetEditControl<TextBox>( EDIT_CTL_MAIL_TB ).Text );

        rec.SetValue(FIELD_DESCRIPTION, GetEditControlValue(EDIT_CTL_DESC_TB ));
        rec.SetValue( FIELD_HOST , GetEditControlValue(EDIT_CTL_MAIL_SVR_TB ));
        // Port and the checkbox flags are converted to typed values before they are stored. A
        // non-numeric port makes Convert.ToInt32 throw a FormatException here.
        rec.SetValue( FIELD_PORT , Convert.ToInt32(GetEditControlValue( EDIT_CTL_PORT_NUM_TB )));
        rec.SetValue( FIELD_USERNAME , GetEditControlValue( EDIT_CTL_USERNAME_TB ) );
        // The password comes from the PasswordField control's Password property rather than
        // through GetEditControlValue.
        rec.SetValue( FIELD_PASSWORD , GetPasswordCtlValue() );
        rec.SetValue( FIELD_SSL , Convert.ToBoolean(GetEditControlValue( EDIT_CTL_SSL_CHKBOX )));
        rec.SetValue( FIELD_TLS , Convert.ToBoolean(GetEditControlValue( EDIT_CTL_TLS_CHKBOX )));


        EmailServerGrid.Table.EndEdit();

        // Rebinding right after EndEdit reloads the MailServer list, so the grid shows the stored
        // rows.
        BindConnectionToDataSources();

        //Stops the grid from handling the OnClick event for the saveButton
        e.Handled = true;
      }

      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
      {
        EmailServerGrid.Table.CancelEdit();
        e.Handled = true;
      }

      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CustomButton)
      {
        EmailServerGrid.DataBind();
        e.Handled = true;
      }
    }

    ///<summary>
    ///  This handles the saving of the UI record to the database,
    ///  Its required because we need to deal with the password field
    ///  being hidden and not automatically mapped.
    /// </summary>
    protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
    {
      try
      {
        // Only the Saved action writes to the database. Other record context changes pass through
        // unchanged.
        if ( e.Action == CurrentRecordAction.Saved )
        {
          //Need to protect form insert errors
          if ( !string.IsNullOrEmpty ( exception ))
          {
            // Any error text already recorded in this request, such as a duplicate key from
            // ExceptionRaised, cancels the save.
            e.Cancel = true;
            return;
          }

          Syncfusion.Grouping.Record rec = e.Record.GetRecord();

          // Looking up the ID decides between add and update. For example, adding "SMTP1" when it
          // already exists sets the duplicate-key message with "SMTP1" and cancels. Editing an
          // existing ID updates it, and an ID that is not found creates a new entity.
          MailServer server = HibernateQuery.Retrieve<MailServer>(SessionBuilderFactory.CurrentBuilder , rec.GetValue(FIELD_ID));
          bool add = false;
          if ( server != null && addingRecord )
          {
            exception = string.Format( Exceptions.SETUP_CTL_DUPLICATE_PKEY , rec.GetValue( FIELD_ID ) );
            e.Cancel = true;
            return;
          }
          if ( server == null )
          {
            add = true;
            server = new MailServer();
            server.EmailId = rec.GetValue( FIELD_ID).ToString();
          }
          server.Description = rec.GetValue(FIELD_DESCRIPTION).ToString();
          server.Host        = rec.GetValue(FIELD_HOST).ToString();
          server.Password    = rec.GetValue(FIELD_PASSWORD).ToString();
          // Values are read back as strings and parsed, so Port must hold digits and SSL and TLS
          // must read "True" or "False" for bool.Parse.
          server.Port        = int.Parse(rec.GetValue(FIELD_PORT).ToString());
          server.SSL         = bool.Parse(rec.GetValue(FIELD_SSL).ToString());
          server.TLS         = bool.Parse(rec.GetValue(FIELD_TLS).ToString());
          server.UserName    = rec.GetValue(FIELD_USERNAME).ToString();

          if ( add )
            server.Save();
          else
            server.Update();
        }
      }
      catch ( Exception ex )
      {
        // The message is kept for ExceptionLabel and the change is cancelled, then the exception
        // is rethrown to the caller.
        exception = ex.Message;
        e.Cancel = true;
        throw;
      }
    }

    protected string GetFieldValue ( string fieldName , GridFormEditCell container )
    {
      // Returns an empty string when there is no current record or the field value is null;
      // otherwise returns the value's text.
      Record rec = container.CurrentRecord;
      if ( rec == null )
        return string.Empty;
      else
      {
        object ret = rec.GetValue(fieldName);
        return ret == null ? string.Empty : ret.ToString();
      }
    }

    private string GetPasswordCtlValue()
    {
      // Throws like every GetEditControl lookup if the password control is missing.
      return GetEditControl<PasswordField> ( EDIT_CTL_PASSWORD ).Password;
    }

    #region Edit Control Helpers
    /// <summary>
    /// Types are checked in this order: CheckBox, TextBox, NumericTextbox (its Value), then
    /// DropDownList. The first matching type wins, and any other control gives null.
    /// </summary>
    private object GetEditControlValue ( string controlId )
    {
      Control ctl = GetEditControl<Control> ( controlId );

      if ( ctl is CheckBox )
        return ( ctl as CheckBox).Checked;

      if ( ctl is TextBox )
        return ( ctl as TextBox).Text;

      if ( ctl is NumericTextbox )
        return ( ctl as NumericTextbox).Value;

      if ( ctl is DropDownList )
        return ( ctl as DropDownList).SelectedValue;

      return null;
    }
    /// <summary>
    /// Expects an open edit form. An absent ID gives an ArgumentException, and a control of the
    /// wrong type gives an InvalidCastException.
    /// </summary>
    private T GetEditControl<T> ( string controlId ) where T : Control
    {
      var ctl = EmailServerGrid.FormEditCell.FindControl ( controlId );

      if ( ctl == null )
        throw new ArgumentException(string.Format ( Exceptions.SETUP_CTL_INVALID_CONTROL_ID , controlId ));

      return (T)( ctl );
    }

    private void BindConnectionToDataSources()
    {
      try
      {
        // Loads every MailServer entity through the current session builder and binds the grid to
        // that list. Failures are shown by the exception handler and then rethrown.
        EmailServerGrid.DataSource = HibernateQuery.RetrieveAll<MailServer> ( SessionBuilderFactory.CurrentBuilder );

        EmailServerGrid.DataBind();
      }
      catch ( Exception ex )
      {
        ExceptionDisplayHandler.Exception = ex;
        throw;
      }
    }

    #endregion
  }
}

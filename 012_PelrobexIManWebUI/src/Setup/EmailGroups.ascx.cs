/*
 * Backs a grid editor for email group records kept in two SqlDataSources: one holds the groups and
 * one holds the mail server list used by the form's drop-down. On every request Page_Load gives
 * both data sources the application connection string and attaches the grid handlers. Saving
 * copies each edit-form control into the grid record by field name and then commits with EndEdit.
 * Data-access failures become text in the exception field, and PreRender writes that text into the
 * form's exception label. The edit-control helpers search the grid's FormEditCell, so they work
 * only while an edit or add form is open.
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
  using Pelrobex.IManWebUI.Resources;
  using Pelrobex.Data.Transform.Webservices;
  using System.Data.SqlClient;
  using Syncfusion.Grouping;
  using Pelrobex.Utils;
  using Pelrobex.Utils.Entities;
  using Pelrobex.Utils.OM;
  using Pelrobex.Resources;

  public partial class EmailGroups : System.Web.UI.UserControl , IErrorReport
  {
    /// <summary>
    /// IDs of the controls inside the grid's edit form. Each is found with FindControl on
    /// FormEditCell, so it must match the ID used in the form template.
    /// </summary>
    const string EDIT_CTL_GRP_ID_TB = "EmailGroupIDTB";
    const string EDIT_CTL_GRP_DESC_TB = "DescriptionTB";
    const string EDIT_CTL_MAIL_SVR_TB = "MailServerDD";
    const string EDIT_CTL_FROM_ADD_TB = "FromAddressTB";
    const string EDIT_CTL_TO_ADD_TB = "ToAddressTB";
    const string EDIT_CTL_CC_ADD_TB = "CCAddressTB";
    const string EDIT_CTL_BCC_ADD_TB = "BCCAddressTB";
    /// <summary>
    /// Column names of the email group record that the save handler writes through SetValue.
    /// </summary>
    const string FIELD_ID = "EMAILID";
    const string FIELD_DESC = "EMLDESC";
    const string FIELD_SVR_ID = "MAILSERVID";
    const string FIELD_EML_FROM = "EMLFROM";
    const string FIELD_EML_TO = "EMLTO";
    const string FIELD_EML_CC = "EMLCC";
    const string FIELD_EML_BCC = "EMLBCC";

    /// <summary>
    /// Image and label in the edit form that show the outcome of TestBtn_Click.
    /// </summary>
    const string CTL_TEST_SUCESS_IMG = "CheckOKImage";
    const string CTL_TEST_SUCESS_LBL = "ResultsLabel";

    const string CTL_EXCEPTION_LBL = "ExceptionLabel";
    /// <summary>
    /// Error text set by the exception handler during this request and copied into ExceptionLabel
    /// at PreRender. While it is null the label stays empty.
    /// </summary>
    private string   exception;

    // Gets an exception thrown by data access and displays the correct text below the record beign edited
    private void EmailGroupGrid_ExceptionRaised( object sender , ExceptionRaisedEventArgs e )
    {
      Exception ex = e.Exception;
      // Only an exception whose exact type is SqlException takes this branch. Any other exception,
      // including derived types, gets the general grid-to-SQL message.
      if ( ex.GetType() == typeof( SqlException) )
      {
        SqlException sqlEx = (SqlException)ex;
        // A primary key violation is reported with the ID typed into the form. For example,
        // entering an existing group ID puts that ID into the duplicate-key message.
        if ( sqlEx.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION )
        {
          TextBox ctlGrpId = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_GRP_ID_TB) as TextBox;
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


      // Cancel is set so the grid treats the exception as handled here. The text reaches the user
      // through EmailGroupGrid_PreRender.
      e.Cancel = true;
    }


    protected void Page_Load(object sender, System.EventArgs e)
    {
       // Runs on every request, postbacks included, so the data sources have their connection
       // string before the grid's later data operations in this request.
       BindConnectionToDataSources();
       // Handlers attached in code last only for the current request, so they are attached again
       // on each load.
       EmailGroupGrid.BarButtonItemClicked += new BarButtonItemClickEventHandler(EmailGroupGrid_BarButtonItemClicked);
       EmailGroupGrid.ExceptionRaised += EmailGroupGrid_ExceptionRaised; 
       EmailGroupGrid.PreRender += new EventHandler(EmailGroupGrid_PreRender);
    }

    #region IErrorReport Members

    public SaveCallBackControl ErrorReport
    {get;set;}

    #endregion

    /// <summary>
    /// Runs after the event handlers, so any message set by EmailGroupGrid_ExceptionRaised in this
    /// request is shown. With no edit form open there is no label to fill.
    /// </summary>
    void EmailGroupGrid_PreRender( object sender , EventArgs e )
    {
      if ( EmailGroupGrid.FormEditCell != null )
      {
        ( EmailGroupGrid.FormEditCell.FindControl(CTL_EXCEPTION_LBL) as Label ).Text = exception;
      }
    }

    ///<summary>
    ///  Handles updating the underlying record fields
    /// </summary>
    private void EmailGroupGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
    {
      //Serial to some other client starting a grid edit or add operation.
      if ( EmailGroupGrid.TableDescriptor.FormEditMode != TableEditMode.Edit && EmailGroupGrid.TableDescriptor.FormEditMode != TableEditMode.AddNew  )
        return;

      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.SaveButton)
      {
        // A record open for editing takes priority. The add-new record is used only when none is
        // open.
        Record edit = EmailGroupGrid.FormEditCell.CurrentEditRecord;
        if ( edit == null )
          edit = EmailGroupGrid.FormEditCell.CurrentAddNewRecord;

        TextBox ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_GRP_ID_TB) as TextBox;
        if ( ctlTxt.Enabled ) //Validate control adds for enty beforre setting the value, edits will not override the record arelady bound.
          edit.SetValue( FIELD_ID,      ctlTxt.Text );

        ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_GRP_DESC_TB) as TextBox;
        edit.SetValue( FIELD_DESC,    ctlTxt.Text );

        DropDownList ctl = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_MAIL_SVR_TB) as DropDownList;
        // Stores the selected item's Value, not its displayed text.
        edit.SetValue( FIELD_SVR_ID,  ctl.SelectedItem.Value );

        ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_FROM_ADD_TB) as TextBox;
        edit.SetValue( FIELD_EML_FROM, ctlTxt.Text );

        ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_TO_ADD_TB) as TextBox;
        edit.SetValue( FIELD_EML_TO, ctlTxt.Text );

        ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_CC_ADD_TB) as TextBox;
        edit.SetValue( FIELD_EML_CC, ctlTxt.Text);

        ctlTxt = EmailGroupGrid.FormEditCell.FindControl(EDIT_CTL_BCC_ADD_TB) as TextBox;
        edit.SetValue( FIELD_EML_BCC, ctlTxt.Text );

        // The values set above are committed to the grid's record by this call.
        EmailGroupGrid.Table.EndEdit();

        //Stops the grid from handling the OnClick event for the saveButton
        e.Handled = true;
      }

      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CancelButton)
      {
        EmailGroupGrid.Table.CancelEdit();
        e.Handled = true;
      }

      if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.CustomButton)
      {
        // The custom bar button rebinds the grid, re-reading its data.
        EmailGroupGrid.DataBind();
        e.Handled = true;
      }
    }

    protected void TestBtn_Click ( object sender , EventArgs e )
    {
      try
      {
        // The test goes ahead only when a mail server is selected. An empty selected value skips
        // it and leaves the result controls unchanged.
        string server = GetEditControlValue(EDIT_CTL_MAIL_SVR_TB) as string;
        if ( server != string.Empty )
        {
          var DtoEmail = new EmailGroup();
          DtoEmail.Id   = GetEditControlValue(EDIT_CTL_GRP_ID_TB)   as string;
          DtoEmail.Description = GetEditControlValue(EDIT_CTL_GRP_DESC_TB) as string;            
          // The selected server value is used as the key that loads the MailServer entity.
          DtoEmail.Server = HibernateQuery.Retrieve<MailServer>( SessionBuilderFactory.CurrentBuilder , server );

          DtoEmail.FromAddress  = GetEditControlValue(EDIT_CTL_FROM_ADD_TB) as string;            
          DtoEmail.ToAddress  = GetEditControlValue(EDIT_CTL_TO_ADD_TB) as string;            
          DtoEmail.CCAddress  = GetEditControlValue(EDIT_CTL_CC_ADD_TB) as string;            
          DtoEmail.BCCAddress = GetEditControlValue(EDIT_CTL_BCC_ADD_TB) as string;            

          new ConnectionTesterProxy();

          var ctlImage = GetEditControl<Image>(CTL_TEST_SUCESS_IMG);
          // Removing the inline display style lets the success image render. The catch block hides
          // it again in the browser when the test fails.
          ctlImage.Style.Remove("display");
          ctlImage.ImageUrl = "~/" + GlobalResources.DIR_IMAGES + "/" + GlobalResources.IMAGE_ICON_OK;

          GetEditControl<Label>(CTL_TEST_SUCESS_LBL).Text =  IManAdmin.SETUP_EMAIL_TEST_OK;
        }
      }
      catch ( Exception ex )
      {

         // Client IDs are needed because the hide script runs in the browser, where controls are
         // addressed by their rendered IDs. ErrorReport must have been assigned by the host for
         // AddError to work.
         string imageId = GetEditControl<Image>(CTL_TEST_SUCESS_IMG).ClientID ;
         string labelId = GetEditControl<Label>(CTL_TEST_SUCESS_LBL).ClientID;
         ErrorReport.AddError ( ex.Message );
         ScriptManager.RegisterStartupScript(this.Page,typeof(Page),"clearImage", "jQuery('#"+imageId+"').hide();" + "jQuery('#"+labelId+"').hide();" , true );
      }
    }

    protected int GetMailServerIndex()
    {
      // Example: MailServersDS returns rows whose MAILID values are "A " and "B", and the edited
      // record's MAILSERVID is "B"; the loop returns 1. With no record being edited, or no match,
      // the result stays -1. Only the data-source value is trimmed, not the record value.
      int position = -1;
      GridRecord edit = EmailGroupGrid.FormEditCell.CurrentEditRecord;

      if ( edit != null )
      {
        string mailSvrId = (string)edit.GetValue(FIELD_SVR_ID);
        DataView dv = (DataView)MailServersDS.Select(new DataSourceSelectArguments());
        for ( var i = 0 ; i < dv.Count ; i++)
        {
          if ( mailSvrId == dv[i]["MAILID"].ToString().Trim())
            return i;
        }
      }

      return position;
    }

    #region Edit Control Helpers
    /// <summary>
    /// Maps a form control to its value: Checked for a CheckBox, Text for a TextBox, SelectedValue
    /// for a DropDownList, and null for any other control type.
    /// </summary>
    private object GetEditControlValue ( string controlId )
    {
      Control ctl = GetEditControl<Control> ( controlId );

      if ( ctl is CheckBox )
        return ( ctl as CheckBox).Checked;

      if ( ctl is TextBox )
        return ( ctl as TextBox).Text;

      if ( ctl is DropDownList )
        return ( ctl as DropDownList).SelectedValue;

      return null;
    }
    /// <summary>
    /// A missing ID raises an ArgumentException that names the control. A control of the wrong type
    /// fails at the cast with InvalidCastException.
    /// </summary>
    private T GetEditControl<T> ( string controlId ) where T : Control
    {
      var ctl = EmailGroupGrid.FormEditCell.FindControl ( controlId );

      if ( ctl == null )
        throw new ArgumentException(string.Format ( Exceptions.SETUP_CTL_INVALID_CONTROL_ID , controlId ));

      return (T)( ctl );
    }

    protected string GetFieldValue ( string fieldName , GridFormEditCell container )
    {
      // Expects the container to have a current record and a non-null value for the field, because
      // ToString is called on it directly.
      return container.CurrentRecord.GetValue ( fieldName ).ToString();
    }

    #endregion

    private void BindConnectionToDataSources()
    {
      try
      {
        // Both data sources share one connection string. If getting it fails, the exception goes
        // to the on-page handler for display and is not rethrown, so the page still renders.
        string connStr = PelrobexDataUtils.ConnectionString();
        EmailGroupDS.ConnectionString = connStr;
        MailServersDS.ConnectionString= connStr;
      }
      catch ( Exception ex )
      {
        ExceptionDisplayHandler.Exception = ex;
      }
    }
  }
}

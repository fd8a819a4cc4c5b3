/*
 * Shows the stored monitors in a Syncfusion grouping grid and lets an administrator switch each
 * one on or off; no other field is saved here. BindConnectionToDataSources loads every
 * MonitorEntity on the first load, on DataBind, and after save or refresh. MonitorsGrid_QueryValue
 * fills two unbound columns per row: a readable monitor type name, and the transform id found by
 * opening the monitor's job definition, which needs Mediator and JobDefinitionLoader to be
 * assigned. A Save click copies the Enabled check box into the grid record, and the end-edit
 * handler updates the matching entity. Errors go to _exception, which cancels that step and is
 * shown on the form in PreRender.
 */
using System;
using Pelrobex.DataService.Intercommunications.EndpointMapping;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System.Web.UI.WebControls;
using MediatR;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Repository.Integration;

namespace Pelrobex.IManWebUI.Setup
{
  /// <summary>
  /// Monitors
  /// </summary>
  public partial class Monitors : System.Web.UI.UserControl
  {
    #region fields

    /// <summary>
    /// Grid column mapping names. MonitorTypeName and TfmId are unbound columns filled in
    /// QueryValue, not stored values.
    /// </summary>
    private const string FIELD_ID = "MonitorId";
    private const string FIELD_JOB_ID = "JobId";
    private const string FIELD_TFM_HASH = "TfmHash";
    private const string FIELD_TFM_ID = "TfmId";
    private const string FIELD_TYPE = "Type";
    private const string FIELD_TYPE_NAME = "MonitorTypeName";   /*Unbound field*/
    private const string FIELD_ENABLED = "Enabled";
    private const string FIELD_LAST_STATUS = "LastStatus";
    /// <summary>
    /// Last error message. A non-empty value blocks the end-edit update and is shown by
    /// MonitorsGrid_PreRender.
    /// </summary>
    private string _exception;
    private const string CTL_JOB_ID = "JobIdTB";
    private const string CTL_TFM_ID = "TfmIdTB";
    private const string CTL_TYPE_NAME_ID = "TypeNameTB";
    private const string CTL_ENABLED = "EnabledChkBox";

    #endregion

    /// <summary>
    /// Used only for the transform-id column. If either property is unset, that lookup throws and
    /// the cell is left without a value.
    /// </summary>
    public IMediator Mediator { get; set; }
    public JobDefinitionLoader JobDefinitionLoader { get; set; }

    /// <summary>
    /// PageInit event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Init(object sender, EventArgs e)
    {
      // Both unbound columns are registered before binding so that QueryValue is asked for their
      // values.
      MonitorsGrid.TableDescriptor.UnboundFields.Add(FIELD_TYPE_NAME);
      MonitorsGrid.TableDescriptor.UnboundFields.Add(FIELD_TFM_ID);
      MonitorsGrid.QueryValue += new FieldValueEventHandler(MonitorsGrid_QueryValue);
    }

    /// <summary>
    /// Page_Load event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!IsPostBack)
      {
        BindConnectionToDataSources();
      }
    }

    /// <summary>
    ///  MonitorsGrid.QueryValue event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">FieldValueEventArgs</param>
    protected void MonitorsGrid_QueryValue(object sender, FieldValueEventArgs e)
    {
      try
      {
        string mappingName = e.Field.MappingName;
        switch (mappingName)
        {
          case FIELD_TYPE_NAME:
            // The stored Type text is converted to IOControllerType and then to its resource
            // display string.
            IOControllerType type = Converter.ConvertTo<IOControllerType>(e.Record.GetValue(FIELD_TYPE).ToString());
            e.Value = ResourceEnumConverter.ConvertToString(type);
            break;
          case FIELD_TFM_ID:
            // The row's job id and transform hash together locate the transform.
            string jobId = e.Record.GetValue(FIELD_JOB_ID).ToString();
            string tfmHash = e.Record.GetValue(FIELD_TFM_HASH).ToString();
            try
            {
              // RunSync blocks this request until the asynchronous lookup finishes, because the
              // handler has to set e.Value before it returns.
              e.Value = AsyncHelpers.RunSync(async () =>
                            {
                              IntegrationInstanceDto integrationInstance = await this.Mediator.Send(new GetByIdRequest(jobId, true));

                              // The autosaved definition is opened when one exists; otherwise the
                              // saved one is opened.
                              Pelrobex.JobDefinition.JobDefinitionOpenFileType openFileType = this.JobDefinitionLoader.HasAutosavedVersion(jobId) ? Pelrobex.JobDefinition.JobDefinitionOpenFileType.Autosaved : Pelrobex.JobDefinition.JobDefinitionOpenFileType.Saved;
                              JobDefinition.JobDefinition definition = await this.JobDefinitionLoader.OpenJobDefinition(integrationInstance, openFileType);
                              // If the definition has no transform with this hash, the cell gets
                              // an empty id.
                              if (definition.HasTransformByHash(tfmHash))
                                return definition.TransformDefinitionByHash(tfmHash).TransformId;
                              return string.Empty;
                            });
            }
            catch (Exception)
            {
              // fail quietly - probably because the job definition cannot be opened / the transform has been deleted / etc
            }
            break;
        }
      }
      catch (Exception)
      {
        // Failures such as a Type value that does not convert leave the cell without a value.
        return;
      }
    }

    /// <summary>
    /// MonitorsGrid.BarButtonItemClicked event handler
    /// </summary>
    /// <param name="source">source</param>
    /// <param name="e">ButtonBarItemClickEventArgs</param>
    protected void MonitorsGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
    {
      try
      {
        // Only the Enabled check box is copied from the edit form into the record.
        if ((e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save) && (this.MonitorsGrid.FormEditCell != null))
        {
          Record record;
          if (this.MonitorsGrid.FormEditCell.CurrentEditRecord != null)
          {
            record = this.MonitorsGrid.FormEditCell.CurrentEditRecord;
          }
          else
          {
            // A new row gets only Enabled here, and the end-edit handler stores nothing for a
            // MonitorId that is not already in the store.
            record = this.MonitorsGrid.FormEditCell.CurrentAddNewRecord;
          }

          this.MonitorsGrid.Table.BeginEdit();
          CheckBox enaChkBoxCtl = this.MonitorsGrid.FormEditCell.FindControl(CTL_ENABLED) as CheckBox;
          record.SetValue(FIELD_ENABLED, enaChkBoxCtl.Checked);
          // The change is committed to the record and the grid is rebound from the store.
          this.MonitorsGrid.Table.EndEdit();
          BindConnectionToDataSources();
          e.Handled = true;
        }
        if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
        {
          this.MonitorsGrid.Table.CancelEdit();
          e.Handled = true;
        }
        if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
        {
          this.BindConnectionToDataSources();
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        // The message is kept for PreRender, and the pending end-edit is blocked.
        _exception = ex.Message;
        e.Handled = false;
      }
    }
   
    /// <summary>
    /// MonitorsGrid.TableCurrentRecordContextChange event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">CurrentRecordContextChangeEventArgs</param>
    protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
    {
      try
      {
        if (e.Action == CurrentRecordAction.EndEdit)
        {
          // An error already recorded in this request stops the update.
          if (!string.IsNullOrEmpty(_exception))
          {
            e.Cancel = true;
            return;
          }
          Record rec = e.Record.GetRecord();
          MonitorEntity entity = HibernateQuery.Retrieve<MonitorEntity>(SessionBuilderFactory.CurrentBuilder, rec.GetValue(FIELD_ID));
          // Only existing monitors are updated; a row whose MonitorId is not stored is ignored.
          if (entity == null)
          {
            return;
          }
          // Enabled is converted from its string form, such as "True", through Converter before
          // the update.
          entity.Enabled = Converter.ConvertTo<bool>(rec.GetValue(FIELD_ENABLED).ToString());
          entity.Update();
        }
      }
      catch (Exception ex)
      {
        _exception = ex.Message;
        e.Cancel = true;
      }
    }

    /// <summary>
    /// MonitorsGrid.PreRender event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void MonitorsGrid_PreRender(object sender, EventArgs e)
    {
      // PreRender runs after the event handlers, so their message reaches the edit form's label.
      if ((!string.IsNullOrEmpty(_exception)) && (this.MonitorsGrid.FormEditCell != null))
      {
        ((Label)this.MonitorsGrid.FormEditCell.FindControl("ExceptionLabel")).Text = _exception;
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
      // Returns the field's value on the edit form's current record as text.
      return container.CurrentRecord.GetValue(fieldName).ToString();
    }

    /// <summary>
    /// MonitorsGrid.ExceptionRaised Event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">ExceptionRaisedEventArgs</param>
    protected void MonitorsGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
    {
      Exception exception = e.Exception;
      // Grid errors are wrapped in the GENERAL_GRID_TO_SQL_EXCEPTION template, and the grid's own
      // handling is cancelled.
      this._exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, exception.Message);
      e.Cancel = true;
    }

    /// <summary>
    /// Overrides the default DataBind
    /// </summary>
    public override void DataBind()
    {
      // The data source is set before the base binding, so the grid binds to freshly retrieved
      // monitors.
      BindConnectionToDataSources();
      base.DataBind();
    }

    /// <summary>
    /// Retrieve Monitors from the database and bind this to the grid
    /// </summary>
    private void BindConnectionToDataSources()
    {
      try
      {
        // All monitors are loaded each time. On failure the data source is not replaced, and the
        // exception is passed to ExceptionDisplayHandler.
        MonitorsGrid.DataSource = HibernateQuery.RetrieveAll<MonitorEntity>(SessionBuilderFactory.CurrentBuilder);
      }
      catch (Exception ex)
      {
        ExceptionDisplayHandler.Exception = ex;
      }
    }
  }
}

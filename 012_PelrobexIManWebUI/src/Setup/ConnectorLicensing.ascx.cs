/*
 * Edits connector license entries in a Syncfusion grouping grid. On Save, the button-bar handler
 * copies the licensed-to, serial number, activation and load fields from the form into the current
 * edit record. The grid's record-validated context change then looks up the ConnectorLicense by
 * assembly name and saves or updates it. A delete removes the license named by the row's assembly.
 * Errors are kept in a field that blocks later validation in the same request and is shown in the
 * form's exception label at pre-render.
 */
using System;
using System.ServiceModel;
using System.Web.UI.WebControls;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Grouping;
using Pelrobex.Connectors;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class ConnectorLicensing : System.Web.UI.UserControl
    {
        /// <summary>
        /// Grid record column names read and written through GetValue and SetValue.
        /// </summary>
        private const string FIELD_ASSEMBLY = "Assembly";
        private const string FIELD_ASSEMBLY_NAME = "AssemblyName";
        private const string FIELD_IMAN_SERIAL_NUMBER = "IManSerialNumber";
        private const string FIELD_CONNECT_LIC_TO = "LicensedTo";
        private const string FIELD_CONNECT_SER_NO = "SerialNumber";
        private const string FIELD_CONNECT_ACTIVATION = "Activation";
        private const string FIELD_CONNECT_LOAD = "Load";

        /// <summary>
        /// IDs of controls inside the grid's form-edit cell.
        /// </summary>
        private const string CTL_ASSEMBLY = "AssemblyTB";
        private const string CTL_LIC_TO = "ConnectorLicenseToTB";
        private const string CTL_SER_NO = "ConnectorSerialNumberTB";
        private const string CTL_ACTIVATION = "ConnectorActivationTB";
        private const string CTL_SHOULD_LOAD = "LoadChkBox";
        private const string CTL_EXCEPTION_LBL = "ExceptionLabel";
        /// <summary>
        /// Error text for the current request; when non-empty it cancels record validation and is
        /// shown by ConnectorGrid_PreRender.
        /// </summary>
        private string exception;

        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, System.EventArgs e)
        {

          if (!IsPostBack)
          {
              BindConnectionToDataSources();
          }
        }

        public override void DataBind()
        {
            //Any Additional grids that are bound from this pages datasource are in here
            BindConnectionToDataSources();
            base.DataBind();
        }

        protected void ConnectorGrid_PreRender(object sender, EventArgs e)
        {
            // The label is looked up in the form-edit cell, so the message shows only while an
            // edit form is open.
            if (!String.IsNullOrEmpty(exception))
            {
                if (ConnectorGrid.FormEditCell != null)
                {
                    Label exceptionLabel = ConnectorGrid.FormEditCell.FindControl(CTL_EXCEPTION_LBL) as Label;
                    exceptionLabel.Text = exception;

                }
            }
        }

        protected void ConnectorGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            // Grid data errors are formatted for display, and cancelling keeps them from
            // propagating.
            exception = string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, e.Exception.Message);

            e.Cancel = true;
        }

        protected void ConnectorGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // Save acts only while an edit form is open.
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save && ConnectorGrid.FormEditCell != null)
                {

                    // Only CurrentEditRecord is used, so this handler updates existing rows and
                    // does not take values from an add-new form.
                    GridRecord formEditCellRecord = ConnectorGrid.FormEditCell.CurrentEditRecord;
                    ConnectorGrid.Table.BeginEdit();

                    TextBox textBox = ConnectorGrid.FormEditCell.FindControl(CTL_ASSEMBLY) as TextBox;
                    textBox = ConnectorGrid.FormEditCell.FindControl(CTL_LIC_TO) as TextBox;
                    formEditCellRecord.SetValue(FIELD_CONNECT_LIC_TO, textBox.Text);

                    textBox = ConnectorGrid.FormEditCell.FindControl(CTL_SER_NO) as TextBox;
                    formEditCellRecord.SetValue(FIELD_CONNECT_SER_NO, textBox.Text);

                    textBox = ConnectorGrid.FormEditCell.FindControl(CTL_ACTIVATION) as TextBox;
                    formEditCellRecord.SetValue(FIELD_CONNECT_ACTIVATION, textBox.Text);

                    System.Web.UI.WebControls.CheckBox chkBox = ConnectorGrid.FormEditCell.FindControl(CTL_SHOULD_LOAD) as CheckBox;
                    // The checkbox state is stored as a bool in the Load column.
                    formEditCellRecord.SetValue(FIELD_CONNECT_LOAD, chkBox.Checked);

                    ConnectorGrid.Table.EndEdit();

                    BindConnectionToDataSources();
                    e.Handled = true;

                }



                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
                {
                    ConnectorGrid.Table.CancelEdit();
                    e.Handled = true;
                }

                // do the refresh
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
                {
                    BindConnectionToDataSources();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                exception = ex.Message;
                e.Handled = false;
            }
        }

        // delete event 
        protected void ConnectorGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                // The assembly name is the license key; if no license matches, the null result
                // makes Delete throw and the catch cancels the delete.
                string assembly = e.Record.GetValue(FIELD_ASSEMBLY).ToString();
                ConnectorLicense customLicense = HibernateQuery.Retrieve<ConnectorLicense>(SessionBuilderFactory.CurrentBuilder, assembly);
                customLicense.Delete();
            }
            catch (Exception ex)
            {
                this.exception = ex.Message;
                e.Cancel = true;
            }
        }

        // save event 
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                if (e.Action == CurrentRecordAction.RecordValidated)
                {
                    // An error from the Save handler earlier in this request stops the record from
                    // being accepted.
                    if (!String.IsNullOrEmpty(exception))
                    {
                        e.Cancel = true;
                        return;
                    }

                    Record changedRecord = e.Record.GetRecord();
                    ConnectorLicense customLicense = HibernateQuery.Retrieve<ConnectorLicense>(SessionBuilderFactory.CurrentBuilder, changedRecord.GetValue(FIELD_ASSEMBLY));
                    // A null result means no license is stored for this assembly, which decides
                    // between Save and Update.
                    bool isNew = customLicense == null;
                    if (customLicense == null)
                    {
                        customLicense = new ConnectorLicense();
                        // Assembly is set only on a new license, so an existing license keeps its
                        // key.
                        customLicense.Assembly = changedRecord.GetValue(FIELD_ASSEMBLY).ToString();
                    }
                    customLicense.LicensedTo = changedRecord.GetValue(FIELD_CONNECT_LIC_TO).ToString();
                    customLicense.SerialNumber = changedRecord.GetValue(FIELD_CONNECT_SER_NO).ToString();
                    // if empty leave as is
                    customLicense.Activation = String.IsNullOrEmpty(changedRecord.GetValue(FIELD_CONNECT_ACTIVATION).ToString()) ? customLicense.Activation : EncryptActivation(customLicense.Assembly, changedRecord.GetValue(FIELD_CONNECT_ACTIVATION).ToString());
                    customLicense.Load = true; // default is true initially

                    if (isNew)
                      customLicense.Save();
                    else 
                      customLicense.Update();
                }
            }
            catch (Exception ex)
            {
                this.exception = ex.Message;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Called from the edit template; the current record and the field value must both be
        /// non-null.
        /// </summary>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
     
            return container.CurrentRecord.GetValue(fieldName).ToString();

        }

        /// <summary>
        /// Parses "True" or "False"; any other text makes Convert.ToBoolean throw a
        /// FormatException.
        /// </summary>
        protected bool GetBooleanValue(string fieldName, GridFormEditCell container)
        {
            return Convert.ToBoolean(GetFieldValue(fieldName, container));
        }


        private string EncryptActivation(string assembly, string activation)
        {
            ICustomConnectorLicenseProvider assemblyWithCLP = null;

            if (assemblyWithCLP != null)
            {
                return assemblyWithCLP.EncryptActivation(activation);
            }

            return activation;
        }



        private void BindConnectionToDataSources()
        {
            try
            {
                // Clears the grid's data source and rebinds; a failure goes to
                // ExceptionDisplayHandler.
                ConnectorGrid.DataSource = null;
                ConnectorGrid.DataBind();
            }
            catch (Exception ex)
            {
                ExceptionDisplayHandler.Exception = ex;
            }
        }



    }
}

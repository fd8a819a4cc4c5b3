#region Using

using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.PasswordCtl;
using Syncfusion.Grouping;
using Pelrobex.Connectors;
using Pelrobex.Utils;
#endregion

namespace Pelrobex.IManWebUI.Setup
{
    /// <summary>
    /// User control for Systems Connectors
    /// </summary>
    /// <remarks>
    /// The 'Buttonbar' control in the grid only provides the general 'save', 'cancel', 'new row' and 'delete row' functionality.
    /// We want to provide additional functionality ('Authorise' etc) these are therefore added as suffix and prefix templates.
    /// Panels are used to wrap these extra controls and must be 'hidden' in the add/update operations.  When in add or update mode,
    /// it was found that the ButtonBarItemType could not be used as reference as it didnt reflect whether the record was really new.
    /// Therefore the record had to be referenced directly to determine this.  In new mode the FormEditCell.CurrentEditRecord is null
    /// as it has no recordset to reference which must be tested first.
    /// DropDownLists are easy for selecting classnames but the selected value cannot be saved via the grid.  Therefore they are not
    /// wired to the grid table.  Break points to catch events in the grid do not appear as these are events for the base controls
    /// only as employed by the grid and not wired up to the grid itself.  Therefore be mindful of where to place events and test cases appropriately
    /// also consider functionailty when departing the page within on other validation situations.
    /// 
    /// Note:  If the 'HiddenListItem' is set as 'null' it throws all sorts of exceptions.
    /// 
    /// </remarks>
    public class SystemConnectors : System.Web.UI.UserControl
    {
        private const String FIELD_ID = "Id";
        private const String FIELD_DESC = "Description";
        private const String FIELD_CONNECTOR_TYPE = "ConnectorType";
        private const String FIELD_CONNECTOR_TYPE_NAME = "ConnectorTypeName";
        private const String FIELD_CUSTOM_ASSEMBLY = "CustomAssembly";
        private const String FIELD_CONNECTOR_VERSION = "ConnectorVersion";
        private const String FIELD_CONNECT_STR = "ConnectionString";
        private const String FIELD_USER_ID = "UserId";
        private const String FIELD_PASSWORD = "Password";
        private const String FIELD_COMPANY_ID = "CompanyId";
        private const String FIELD_AUTH_ID = "AuthId";

        private const String CTL_SYS_ID = "SystemsIdTB";
        private const String CTL_SYS_SELECTOR = "SystemConnectionSelector";
        private const String CTL_DESC = "DescriptionTB";
        private const String CTL_CONNECT_STR = "ConnectionStrTB";
        private const String CTL_USER_ID = "UserNameTB";
        private const String CTL_PASSWORD = "PasswordCtl";
        private const String CTL_CONFIRM_PASS = "ConfirmPasswordTB";
        private const String CTL_COMPANY = "CompanyIdTB";
        private const String CTL_AUTH_ID = "AuthIdTB";
        private const string CTL_EXCEPTION_LBL = "ExceptionLabel";
        private String exception;
        #region Protected Methods

        /// <summary>
        /// Init event handler
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void Page_Init(object sender, EventArgs e)
        {
            // Add 'unbound' field to grid
            this.SystemConnectorsGrid.TableDescriptor.UnboundFields.Add(SystemConnectors.FIELD_CONNECTOR_TYPE_NAME);

            // Attach event handler for unbound field
            this.SystemConnectorsGrid.QueryValue += new FieldValueEventHandler(this.SystemConnectorsGrid_QueryValue);
        }

        /// <summary>
        /// Load event handler
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A postback whose event target is "HandleAuthoriseBtnClick" runs the authorise
            // handler here, before the first-load binding below, so the edit form is still present
            // when the handler reads it.
            if (Request["__EVENTTARGET"] == "HandleAuthoriseBtnClick")
            {
                AuthoriseBtn_Click(null, null);
            }

            // The grid is bound from the database only on first load. On later requests the grid
            // keeps its own state, and the save and refresh paths rebind it explicitly.
            if (!this.IsPostBack)
            {
                this.BindConnectionToDataSources();
            }
        }

        /// <summary>
        /// DataBind event handler
        /// </summary>
        public override void DataBind()
        {
            // The data source is assigned before the base binding so that child controls bind
            // against current rows.
            BindConnectionToDataSources();

            base.DataBind();
        }

        /// <summary>
        /// QueryValue event handler
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        /// <remarks>
        /// Used in the grid to provide values for the unbound field.  This corresponds to the actual connector name (not assembly reference).
        /// </remarks>
        protected void SystemConnectorsGrid_QueryValue(object sender, FieldValueEventArgs e)
        {
            // Any failure while resolving the display name is swallowed, which leaves the cell
            // empty instead of breaking the render of the whole grid.
            try
            {
                if (e.Field.MappingName == SystemConnectors.FIELD_CONNECTOR_TYPE_NAME)
                {
                    // Provide users with pretty name
                    var connectorTypeName = string.Empty;

                    // The stored connector type is held as text and parsed back into the enum. A
                    // null field value throws here and ends up in the empty catch.
                    var connectorType = Converter.ConvertTo<eSystemTypeEnum>(e.Record.GetValue(SystemConnectors.FIELD_CONNECTOR_TYPE).ToString());
                    if (connectorType == eSystemTypeEnum.eCustomConnector)
                    {
                        var assembly = e.Record.GetValue(SystemConnectors.FIELD_CUSTOM_ASSEMBLY).ToString();
                        // Custom connectors take their display name from the loaded connector,
                        // looked up by assembly string. Built-in types use the resource text for
                        // the enum value.
                        connectorTypeName = this.GetConnector(assembly).PrettifiedName;
                    }
                    else
                    {
                        connectorTypeName = ResourceEnumConverter.ConvertToString(connectorType);
                    }

                    e.Value = connectorTypeName;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PreRender event handler.
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        /// <remarks>
        /// This is necessary to display specific exceptions especially in an edit/update operation.
        /// <para>
        /// Unfortunately it may not be possible to capture exceptions in the 'RecordDeleting' operation before the grid.
        /// </para>
        /// </remarks>
        protected void SystemConnectorsGrid_PreRender(object sender, EventArgs e) {

            // The message is written only while an edit form is open, because the label lives
            // inside the form edit cell.
            if (!string.IsNullOrEmpty(this.exception) && this.SystemConnectorsGrid.FormEditCell != null) {
                var lbl = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_EXCEPTION_LBL) as Label;
                lbl.Text = this.exception;
            }
        }

        /// <summary>
        /// ExceptionRaised event handler
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void SystemConnectorsGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs e)
        {
            var exception = e.Exception;
            // The exact type is compared, so subclasses of UniquenessViolationException fall
            // through to the general message.
            if (exception.GetType() == typeof(Pelrobex.Utils.OM.UniquenessViolationException))
            {
                var txtCtl = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_SYS_ID) as TextBox;
                // The message quotes the Id the user typed, read back from the edit form.
                this.exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.SETUP_CTL_DUPLICATE_PKEY, txtCtl.Text);
            }
            else
            {
                // Report generalised error
                this.exception = string.Format(Pelrobex.IManWebUI.Resources.Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, exception.Message);
            }

            // Cancel actual exception, now handled
            e.Cancel = true;
        }

        /// <summary>
        /// BarButtonItemClicked event handler
        /// </summary>
        /// <param name="source">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void SystemConnectorsGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            try
            {
                // Saving needs an open edit form, because every value is read from its controls
                // rather than from the grid record.
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save && this.SystemConnectorsGrid.FormEditCell != null)
                {
                    var isNew = false;
                    Record rec = null;
                    var txtCtl_1 = this.GetEditControl<TextBox>(CTL_SYS_ID);
                    // The final argument is false, and a missing Id is treated as null here, which
                    // marks the record as new.
                    var sysCon = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, txtCtl_1.Text, false);
                    // A non-null CurrentEditRecord means an existing row is being edited. A null
                    // one means the form is in add-new mode, as described in the class remarks.
                    if (this.SystemConnectorsGrid.FormEditCell.CurrentEditRecord != null)
                    {
                        rec = this.SystemConnectorsGrid.FormEditCell.CurrentEditRecord;
                    }
                    else
                    {
                        // if null then adding new record, OR possibly the user cancelled edit before changes saved and is re-entering new record
                        if (sysCon == null)
                        {
                            // Check authorise cache for this connection
                            if (ConnectorAuthorisationModel.Instance?.SystemConnector != null && ConnectorAuthorisationModel.Instance.SystemConnector.Id == txtCtl_1.Text)
                            {
                                // When the authorise step was already run for this Id, the cached
                                // connector is reused so that it carries the authorisation
                                // prepared earlier.
                                sysCon = ConnectorAuthorisationModel.Instance?.SystemConnector ?? new SystemConnector();
                            }

                            // This falls back to a blank connector when nothing was cached for
                            // this Id.
                            sysCon = sysCon ?? new SystemConnector();
                            isNew = true;
                        }
                        else
                        {
                            // Record found, must be overriding cache
                            sysCon.Refresh();
                        }

                        // In add-new mode the grid values are written to the pending add record,
                        // because there is no current edit record.
                        rec = this.SystemConnectorsGrid.FormEditCell.CurrentAddNewRecord;
                    }

                    // Each field below is written to both the grid record and the persisted
                    // object, keeping the two in step until the grid is rebound.
                    this.SystemConnectorsGrid.Table.BeginEdit();

                    // Update system connector object 'Id' 
                    if (isNew)
                    {
                        // The Id is set only for new rows. An existing row keeps the key it was
                        // loaded with.
                        rec.SetValue(FIELD_ID, txtCtl_1.Text);
                        sysCon.Id = txtCtl_1.Text;
                    }

                    // Update connector type
                    var ddlfAssemblies = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_SYS_SELECTOR) as SystemConnectionSelector;
                    // The selector returns an assembly or connector name, which is mapped to the
                    // connector type and default assembly.
                    ConnectorEssence connector = MetaPresenterFactory.GetEssenceFromConnectorName(ddlfAssemblies.SelectedAssembly);
                    rec.SetValue(FIELD_CONNECTOR_TYPE, connector.SystemConnectorType);
                    sysCon.ConnectorType = connector.SystemConnectorType;

                    // Version / Assembly location might require further design consideration
                    if (connector.SystemConnectorType == eSystemTypeEnum.eCustomConnector)
                    {
                        var pConnector = this.GetConnector(ddlfAssemblies.SelectedAssembly);
                        // Versioned connectors use the version picked in the selector. Others
                        // always use their default version.
                        var version = pConnector.SupportsVersioning ? pConnector.FindVersion(ddlfAssemblies.SelectedVersion) :  pConnector.DefaultVersion;
                        
                        // Check version info as well
                        rec.SetValue(FIELD_CUSTOM_ASSEMBLY, version.VersionedAssembly);
                        sysCon.CustomAssembly = version.VersionedAssembly;

                        // This required only if setting a version even higher than that supplied, otherwise the lookup can be used.
                        rec.SetValue(FIELD_CONNECTOR_VERSION, version.Version ?? string.Empty);
                        sysCon.ConnectorVersion = version.Version ?? string.Empty;
                    }
                    else
                    {
                        rec.SetValue(FIELD_CUSTOM_ASSEMBLY, connector.Assembly);
                        sysCon.CustomAssembly = connector.Assembly;

                        // This required only if setting a version even higher than that supplied, otherwise the lookup can be used.
                        rec.SetValue(FIELD_CONNECTOR_VERSION, string.Empty);
                        sysCon.ConnectorVersion = string.Empty;
                    }

                    // Update 'Descrption'
                    txtCtl_1 = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_DESC) as TextBox;
                    var value = txtCtl_1.Text;
                    rec.SetValue(FIELD_DESC, value);
                    sysCon.Descrption = value;

                    // Update 'ConnectionString'
                    txtCtl_1 = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_CONNECT_STR) as TextBox;
                    value = txtCtl_1.Text;
                    // The connection string is stored only in encrypted form, and it is encrypted
                    // separately for the grid record and for the object.
                    rec.SetValue(FIELD_CONNECT_STR, this.EncryptValue(value));
                    sysCon.ConnectionString = this.EncryptValue(value);

                    // Update 'UserId'
                    txtCtl_1 = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_USER_ID) as TextBox;
                    value = txtCtl_1.Text;
                    rec.SetValue(FIELD_USER_ID, value);
                    sysCon.UserId = value;

                    // Update 'Password'
                    var passCtl = this.GetPasswordCtlValue();
                    rec.SetValue(FIELD_PASSWORD, passCtl);
                    sysCon.Password = passCtl;
                   
                    // Update 'CompanyId'
                    txtCtl_1 = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_COMPANY) as TextBox;
                    value = txtCtl_1.Text;
                    rec.SetValue(FIELD_COMPANY_ID, value);
                    sysCon.CompanyId = value;

                    // This value is read but not written to the record or the object on this path.
                    txtCtl_1 = this.SystemConnectorsGrid.FormEditCell.FindControl(CTL_AUTH_ID) as TextBox;
                    value = txtCtl_1.Text;

                    // Save base object if required
                    if (isNew)
                    {
                        // New rows are inserted, while existing ones are updated, including a
                        // connector found in the database that was refreshed above.
                        sysCon.Save();
                    }
                    else
                    {
                        sysCon.Update();
                    }

                    this.SystemConnectorsGrid.Table.EndEdit();
                    // Rebinding reloads the rows from the database so the grid shows what was
                    // persisted.
                    this.BindConnectionToDataSources();
                    e.Handled = true;
                }

                // Handle 'Cancel' case
                if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
                {
                    this.SystemConnectorsGrid.Table.CancelEdit();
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
                // The message is kept for PreRender to show in the form. Leaving the event
                // unhandled lets the grid keep the form open.
                this.exception = ex.Message;
                e.Handled = false;
            }
        }
        /// <summary>
        /// RecordDeleting event handler
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void SystemConnectorsGrid_RecordDeleting(object sender, Syncfusion.Grouping.RecordEventArgs e)
        {
            try
            {
                // The row's Id is used to load the persisted connector. Any failure cancels the
                // grid delete, so the row stays visible.
                var sysCon = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, e.Record.GetValue(FIELD_ID));
                sysCon.Delete();
            }
            catch (Exception ex)
            {
                this.exception = ex.Message;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// CurrentRecordContextChange event handler.
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            // This displays grid exceptions if any
            if (e.Action == CurrentRecordAction.CellEdit && !string.IsNullOrEmpty(this.exception))
            {   
                // A pending error message blocks leaving the edited row, so the user sees it
                // before moving on.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Click event handler for 'Authorise' button
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Event parameters</param>
        protected void AuthoriseBtn_Click(object sender, EventArgs e)
        {
            // The handler does nothing unless the edit form is open, because it also runs from
            // Page_Load with null arguments.
            if (SystemConnectorsGrid.FormEditCell != null)
            {
                var txtCtl = GetEditControl<TextBox>(CTL_SYS_ID);

                // Retrieve Id from Db.  
                var sysCon = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, txtCtl.Text, false);

                // No edit record being edited, could be an add new or edit existing record that has not been saved
                if (SystemConnectorsGrid.FormEditCell.CurrentEditRecord == null)
                {
                    // No record found, possibly new record being added or new re-entry with record not saved yet
                    if (sysCon == null)
                    {
                        // If record added, cached authorisation may not match
                        sysCon = new SystemConnector() {Id = txtCtl.Text};
                    }
                    else
                    {
                        // Record found, so refresh from Db too
                        sysCon.Refresh();
                    }
                }

                // Connector type
                var connectorCtl = GetEditControl<SystemConnectionSelector>(CTL_SYS_SELECTOR);
                ConnectorEssence connector = MetaPresenterFactory.GetEssenceFromConnectorName(connectorCtl.SelectedAssembly);
                sysCon.ConnectorType = connector.SystemConnectorType;

                // Connector versioning
                ConnectorVersion version = null;
                Connector httpConnector = null;
                if (connector.SystemConnectorType == eSystemTypeEnum.eCustomConnector)
                {
                    httpConnector = this.GetConnector(connectorCtl.SelectedAssembly);
                    // The version chosen here supplies ConnectorAuthorise for the cache built at
                    // the end of this method.
                    version = httpConnector.SupportsVersioning ? httpConnector.FindVersion(connectorCtl.SelectedVersion) : httpConnector.DefaultVersion;

                    // Check version info as well
                    sysCon.CustomAssembly = version.VersionedAssembly;

                    // This required only if setting a version even higher than that supplied, otherwise the lookup can be used.
                    sysCon.ConnectorVersion = version.Version ?? String.Empty;
                }
                else
                {
                    sysCon.CustomAssembly = connector.Assembly;
                    
                    // This will not be used (unless intervention in an 'unlisted' way by developer not intending to use the natural version system)
                    sysCon.ConnectorVersion = string.Empty;

                    // Default for the standard (non-versioned) connectors
                    version = httpConnector?.DefaultVersion;
                }

                // Descrption
                txtCtl = GetEditControl<TextBox>(CTL_DESC);
                var value = txtCtl.Text;
                sysCon.Descrption = value;

                // ConnectionString
                txtCtl = GetEditControl<TextBox>(CTL_CONNECT_STR);
                value = txtCtl.Text;
                // The connection string is encrypted exactly as it is on save.
                sysCon.ConnectionString = EncryptValue(value);

                // UserId
                txtCtl = GetEditControl<TextBox>(CTL_USER_ID);
                value = txtCtl.Text;
                sysCon.UserId = value;

                // Password
                var passString = GetPasswordCtlValue();
                sysCon.Password = passString;

                // CompanyId
                txtCtl = GetEditControl<TextBox>(CTL_COMPANY);
                value = txtCtl.Text;
                sysCon.CompanyId = value;

                // AuthorisationId
                txtCtl = GetEditControl<TextBox>(CTL_AUTH_ID);
                sysCon.AuthorisationId = txtCtl.Text;

                // The prepared connector and the version's authorise data are cached, so that a
                // later save of the same Id in add-new mode picks them up.
                ConnectorAuthorisationModel.Instance = new SystemConnectorAuthViewstateModel()
                {
                  ConnectorAuthorise = version?.ConnectorAuthorise, 
                  SystemConnector = sysCon
                };
            }
        }
        #endregion

        #region Private, Static Properties

        /// <summary>
        /// Gets key selection index for 'SystemConnectionSelector' control
        /// </summary>
        /// <param name="container">Form edit cell</param>
        /// <returns>Index</returns>
        protected int GetSystemIndex(GridFormEditCell container)
        {
            // Without a current edit record the form is adding a new row, so the first selector
            // entry is chosen.
            if (this.SystemConnectorsGrid.FormEditCell.CurrentEditRecord != null)
            {
                var connectionType = Converter.ConvertTo<eSystemTypeEnum>(GetFieldValue(FIELD_CONNECTOR_TYPE, container));
                // Custom connectors are keyed by assembly string and built-in ones by enum name.
                // The result must match the keys of the form's SystemConnectionSelector.
                var connectionName = connectionType == eSystemTypeEnum.eCustomConnector
                                         ? GetFieldValue(FIELD_CUSTOM_ASSEMBLY, container)
                                         : connectionType.ToString();

                // Find index of key value, index used for ItemIndex
                var index = 0;
                // The position among the keys becomes the list index. For example, a match at the
                // third key returns 2.
                foreach (var key in ((SystemConnectionSelector)container.FindControl(CTL_SYS_SELECTOR)).Assemblies)
                {
                    if (key == connectionName)
                    {
                        return index;
                    }

                    index++;
                }
                // An unknown name falls back to the first entry.
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Encrypts database string value
        /// </summary>
        /// <param name="tbText">String value to encrypt</param>
        /// <returns>Encrypted value</returns>
        private string EncryptValue(string tbText)
        {
            return Pelrobex.Utils.Encryption.EncryptString(tbText);
        }

        /// <summary>
        /// Finds 'PasswordCtl' control and returns the decrypted value
        /// </summary>
        /// <returns>String value</returns>
        private string GetPasswordCtlValue() {
            var ctl = this.GetEditControl<Pelrobex.IManWebUI.PasswordCtl.PasswordField>(CTL_PASSWORD);
            return ctl.Password;
        }

        /// <summary>
        /// This throws ArgumentException when the control is absent. A control that exists but has
        /// another type fails at the cast with InvalidCastException instead.
        /// </summary>
        private T GetEditControl<T>(string controlId) where T : Control
        {
            var ctl = this.SystemConnectorsGrid.FormEditCell.FindControl(controlId);
            if (ctl == null)
            {
                throw new ArgumentException(string.Format(Pelrobex.IManWebUI.Resources.Exceptions.SETUP_CTL_INVALID_CONTROL_ID, controlId));
            }

            return (T)ctl;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Decrypts fieldname value
        /// </summary>
        /// <param name="fieldName">Grid fieldname</param>
        /// <param name="container">Grid container</param>
        /// <returns>Plain value</returns>
        protected string GetEncryptedValue(string fieldName, GridFormEditCell container)
        {
            // Fields stored encrypted are decrypted for display. The second argument is passed
            // through to DecryptString.
            return Pelrobex.Utils.Encryption.DecryptString(GetFieldValue(fieldName, container), string.Empty);
        }

        /// <summary>
        /// Gets value of fieldname
        /// </summary>
        /// <param name="fieldName">Grid fieldname</param>
        /// <param name="container">Grid container</param>
        /// <returns>String value</returns>
        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // This throws when the field value is null.
            return container.CurrentRecord.GetValue(fieldName).ToString();
        }
        #endregion

        #region Private Methods

        private Connector GetConnector(string connectorString) {
          // Connectors are resolved through the presenter loaded for the current user's culture.
          var presenter = HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name);
          return presenter.GetConnector(connectorString);
        }

        /// <summary>
        /// Initialise
        /// </summary>
        private void BindConnectionToDataSources()
        {
            try
            {
                this.SystemConnectorsGrid.DataSource = HibernateQuery.RetrieveAll<SystemConnector>(SessionBuilderFactory.CurrentBuilder);

                // Bind buttonbar to grid
                this.SystemConnectorsGrid.DataBind();
            }
            catch (Exception ex)
            {
                // Load failures are shown through the page's exception display and are not
                // rethrown.
                this.ExceptionDisplayHandler.Exception = ex;
            }
        }

        #endregion

        protected global::System.Web.UI.UpdatePanel GridPanel;
        
        protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl SystemConnectorsGrid;
        
        protected global::Pelrobex.IManWebUI.Setup.ExceptionHandler ExceptionDisplayHandler;
    }
}

/*
 * Builds the administration window in code and wires each button to one task: testing the SQL
 * Server connection, creating or updating the database, creating sample jobs, opening the licence,
 * certificate and secrets dialogs, restarting services, and saving application pool settings. The
 * connection fields are loaded from the configuration at construction and turned back into a
 * connection string from the text boxes whenever a task needs one. Tasks report through Status,
 * which the database admin's StatusMessage event also feeds. Create and Update re-run the
 * connection test afterwards, so the labels and button states follow the new database version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ImanAdminConsole.Presentation;
using ImanAdminConsole.Services;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DBEvolution;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;

namespace ImanAdminConsole
{
    /// <summary>
    /// The console's window: the SQL Server connection, database create/update and sample jobs, the
    /// licence, and the services, IIS application pool and HTTPS certificate.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// These services are handed to ServiceRestarter together with the application pool when
        /// Restart services is clicked.
        /// </summary>
        private static readonly string[] SERVICES =
        {
            GlobalResources.SVC_AUTH_NAME, GlobalResources.SVC_DATASERVICE_NAME, GlobalResources.SVC_INT_SVCS_NAME,
            GlobalResources.SVC_LOG_NAME, GlobalResources.SVC_PROXY_NAME, GlobalResources.SVC_SCHEDULER_NAME
        };

        private readonly IDatabaseAdmin _databaseAdmin;
        private readonly ServiceRestarter _serviceRestarter;
        private readonly IIISManager _iisManager;
        private readonly Func<JobDefinitionLoader> _jobDefinitionLoaderFactory;
        private readonly ConfigurationServices _configurationServices;
        /// <summary>
        /// Created here rather than injected; it backs reading and saving the connection and the
        /// secrets admin's lookups.
        /// </summary>
        private readonly WindowsConfigurationProvider _configurationProvider = new WindowsConfigurationProvider();

        private readonly TextBox _serverTextBox = new TextBox { Width = 220 };
        private readonly TextBox _databaseTextBox = new TextBox { Width = 220 };
        private readonly CheckBox _windowsAuthCheckBox = new CheckBox { Text = "Windows authentication", AutoSize = true };
        private readonly TextBox _userTextBox = new TextBox { Width = 220 };
        private readonly TextBox _passwordTextBox = new TextBox { Width = 220, UseSystemPasswordChar = true };
        private readonly Label _sqlStatusLabel = new Label { AutoSize = true };
        private readonly Label _dbStatusLabel = new Label { AutoSize = true };
        /// <summary>
        /// Create and Update start disabled and are enabled only from the database status of a
        /// successful connection test.
        /// </summary>
        private readonly Button _createButton = new Button { Text = "Create database", AutoSize = true, Enabled = false };
        private readonly Button _updateButton = new Button { Text = "Update database", AutoSize = true, Enabled = false };
        private readonly CheckBox _appPool32BitCheckBox = new CheckBox { Text = "32-bit application pool", AutoSize = true };
        private readonly TextBox _idleTimeoutTextBox = new TextBox { Width = 60 };
        private readonly ListBox _statusListBox = new ListBox { Width = 560, Height = 140 };

        public MainForm(IDatabaseAdmin databaseAdmin, ServiceRestarter serviceRestarter, IIISManager iisManager,
            Func<JobDefinitionLoader> jobDefinitionLoaderFactory, ConfigurationServices configurationServices)
        {
            _databaseAdmin = databaseAdmin;
            _serviceRestarter = serviceRestarter;
            _iisManager = iisManager;
            _jobDefinitionLoaderFactory = jobDefinitionLoaderFactory;
            _configurationServices = configurationServices;

            Text = "IMan Administration";
            AutoSize = true;
            // Each Row below is a horizontal panel stacked top-down in this one, so the form lays
            // out as labelled lines.
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, WrapContents = false };
            Controls.Add(panel);

            panel.Controls.Add(Row(new Label { Text = "SQL Server", Width = 110 }, _serverTextBox));
            panel.Controls.Add(Row(new Label { Text = "Database", Width = 110 }, _databaseTextBox));
            panel.Controls.Add(Row(new Label { Width = 110 }, _windowsAuthCheckBox));
            panel.Controls.Add(Row(new Label { Text = "User", Width = 110 }, _userTextBox));
            panel.Controls.Add(Row(new Label { Text = "Password", Width = 110 }, _passwordTextBox));
            panel.Controls.Add(Row(Action("Test connection", ProbeButton_Click), _sqlStatusLabel));
            panel.Controls.Add(Row(_createButton, _updateButton, Action("Create sample jobs", SampleButton_Click), _dbStatusLabel));
            panel.Controls.Add(Row(Action("Licence...", LicenseButton_Click), Action("HTTPS certificate...", HttpsButton_Click),
                Action("Secrets...", SecretsButton_Click), Action("Restart services", RestartButton_Click)));
            panel.Controls.Add(Row(_appPool32BitCheckBox, new Label { Text = "Idle timeout (minutes)", AutoSize = true }, _idleTimeoutTextBox,
                Action("Save IIS settings", IisSaveButton_Click)));
            panel.Controls.Add(new Label { Text = IManAdminRsrc.STATUS_UPDATE, AutoSize = true });
            panel.Controls.Add(_statusListBox);

            _createButton.Click += CreateButton_Click;
            _updateButton.Click += UpdateButton_Click;
            // Windows authentication sends no user or password, so those boxes are disabled while
            // it is checked.
            _windowsAuthCheckBox.CheckedChanged += (sender, e) => _userTextBox.Enabled = _passwordTextBox.Enabled = !_windowsAuthCheckBox.Checked;
            // Keys that NumericInput rejects are marked handled and never reach the box.
            _idleTimeoutTextBox.KeyPress += (sender, e) => e.Handled = !NumericInput.IsAllowed(e.KeyChar);
            // CreateDatabase and UpdateDatabase run under Task.Run, so this event can fire off the
            // UI thread; Status marshals such calls.
            _databaseAdmin.StatusMessage += (sender, e) => Status(e.Message);

            // If the configuration can't be read, ReadConnectionFields reports it and returns
            // fields parsed from an empty string, so the form still opens.
            SqlConnectionFields fields = ReadConnectionFields();
            _serverTextBox.Text = fields.DataSource;
            _databaseTextBox.Text = fields.InitialCatalog;
            _userTextBox.Text = fields.UserId;
            _passwordTextBox.Text = fields.Password;
            // Setting Checked here fires the CheckedChanged handler above, which also sets the
            // enabled state of the user and password boxes.
            _windowsAuthCheckBox.Checked = SqlAuthenticationPresenter.Resolve(fields.UserId) == SqlAuthenticationMode.Windows;
            LoadIisSettings();
        }

        /// <summary>
        /// Wraps the given controls in an auto-sized, non-wrapping horizontal panel, in argument
        /// order.
        /// </summary>
        private static FlowLayoutPanel Row(params Control[] controls)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.AddRange(controls);
            return row;
        }

        /// <summary>
        /// Makes an auto-sized button with its click handler already attached.
        /// </summary>
        private static Button Action(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// From another thread it reposts itself with BeginInvoke and returns at once, so the line
        /// is added later on the UI thread, in the order posted.
        /// </summary>
        private void Status(string message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(Status), message);
                return;
            }
            _statusListBox.Items.Add(message);
            // Moving TopIndex to the last item keeps the newest message in view.
            _statusListBox.TopIndex = _statusListBox.Items.Count - 1;
        }

        private SqlConnectionFields ReadConnectionFields()
        {
            try
            {
                return SqlConnectionSetting.Read(_configurationProvider);
            }
            catch (Exception error)
            {
                Status(IManAdminRsrc.SETTINGS_NOT_LOADED + " " + error.Message);
                return SqlConnectionFieldParser.Parse(string.Empty);
            }
        }

        /// <summary>
        /// Read fresh from the controls on each call; server, database and user are trimmed but the
        /// password is not, so its spaces are kept.
        /// </summary>
        private string ConnectionString()
        {
            SqlAuthenticationMode mode = _windowsAuthCheckBox.Checked ? SqlAuthenticationMode.Windows : SqlAuthenticationMode.SqlServer;
            SqlCredentials credentials = SqlAuthenticationPresenter.ResolveCredentials(mode, _userTextBox.Text.Trim(), _passwordTextBox.Text);
            return SqlConnectionSetting.Build(mode, _serverTextBox.Text.Trim(), _databaseTextBox.Text.Trim(), credentials);
        }

        /// <summary>
        /// Every exception is caught inside because an async void handler returns no task for a
        /// caller to observe.
        /// </summary>
        private async void ProbeButton_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseProbe probe = await _databaseAdmin.ProbeAsync(ConnectionString());
                SqlSupportView sql = SqlSupportPresenter.Evaluate(probe.SqlVersion, probe.CompatibilityLevel);
                _sqlStatusLabel.ForeColor = sql.StatusColor;
                // An unsupported SQL Server version replaces the whole text; otherwise the text
                // shows version and compatibility level, plus a note when the level still has to
                // be raised.
                _sqlStatusLabel.Text = sql.Kind == SqlSupportKind.VersionUnsupported
                    ? IManAdminRsrc.SQL_VERSION_UNSUPPORTED
                    : $"{IManAdminRsrc.SQL_CONNECTION_SUCCESS} {probe.SqlVersion}, {IManAdminRsrc.SQL_VERSION_COMPAT_LABEL} {probe.CompatibilityLevel}" +
                      (sql.CompatibilityLevelRaisePending ? $" ({IManAdminRsrc.SQL_COMPAT_LEVEL_RAISE_PENDING})" : string.Empty);

                // The database status combines the stored version with the SQL support result and
                // decides which of Create and Update is enabled.
                DbCreateStatusView db = DbCreateStatusPresenter.Evaluate(probe.DbVersion, sql.IsSupported, sql.CompatibilityLevelRaisePending);
                ShowDbStatus(db, probe.DbVersion);
            }
            catch (Exception error)
            {
                _sqlStatusLabel.ForeColor = System.Drawing.Color.Red;
                _sqlStatusLabel.Text = IManAdminRsrc.SQL_CONNECTION_ERROR;
                // On any failure both database buttons are disabled, so neither runs against a
                // connection that did not test.
                _createButton.Enabled = _updateButton.Enabled = false;
                Status(error.Message);
            }
        }

        private void ShowDbStatus(DbCreateStatusView db, IManDBVersion version)
        {
            _dbStatusLabel.ForeColor = db.StatusColor;
            // NotCreated and NotCurrent get fixed texts; any other kind shows the value
            // IManDatabaseUtils.DBVersions gives for the version.
            _dbStatusLabel.Text = db.Kind == DbCreateStatusKind.NotCreated ? IManAdminRsrc.DB_NOT_CREATED
                : db.Kind == DbCreateStatusKind.NotCurrent ? IManAdminRsrc.DB_NOT_CURRENT
                : Convert.ToString(IManDatabaseUtils.DBVersions[version]);
            _createButton.Enabled = db.CreateEnabled;
            _updateButton.Enabled = db.UpdateEnabled;
        }

        /// <summary>
        /// The database is created where the configuration points, so the connection is saved first.
        /// </summary>
        private async void CreateButton_Click(object sender, EventArgs e)
        {
            try
            {
                // CreateDatabase receives no connection string, so the target must already be
                // saved in the configuration before it runs.
                SqlConnectionSetting.Save(_configurationProvider, ConnectionString());
                // The secrets step is built here from the current fields but only runs inside
                // CreateDatabase.
                Action secrets = SecretsStep(ConnectionString(), _configurationProvider, Status);
                UseWaitCursor = true;
                // Task.Run keeps the form responsive; the wait cursor is reset in finally whatever
                // the outcome.
                await Task.Run(() => _databaseAdmin.CreateDatabase(secrets));
                Status(IManAdminRsrc.DB_CREATED_SUCCESSFULLY);
            }
            catch (Exception error)
            {
                Status(IManAdminRsrc.DB_CREATE_ERROR + " " + error.Message);
            }
            finally
            {
                UseWaitCursor = false;
            }
            // Re-probing after success or failure refreshes the labels and button states; being
            // async void, it is not awaited.
            ProbeButton_Click(sender, e);
        }

        private async void UpdateButton_Click(object sender, EventArgs e)
        {
            try
            {
                // UpdateDatabase points the configuration at this value, which its readers decrypt.
                string connectionString = SqlConnectionSetting.Protect(ConnectionString());
                // Unlike Create, nothing is saved first here: the protected string goes to
                // UpdateDatabase and the plain one to the secrets step.
                Action secrets = SecretsStep(ConnectionString(), _configurationProvider, Status);
                UseWaitCursor = true;
                await Task.Run(() => _databaseAdmin.UpdateDatabase(connectionString, secrets));
                Status(IManAdminRsrc.DB_UPDATED_SUCCESSFULLY);
            }
            catch (Exception error)
            {
                // Errors show only the exception's message, without the create error prefix.
                Status(error.Message);
            }
            finally
            {
                UseWaitCursor = false;
            }
            ProbeButton_Click(sender, e);
        }

        /// <summary>
        /// The step DBTransformer runs after the schema: SecretsBootstrap over the database's key hierarchy (initialised
        /// where absent, with its recovery code; refused where locked), reported in the status list.
        /// </summary>
        internal static Action SecretsStep(string connectionString, IConfigurationProvider configurationProvider, Action<string> status)
        {
            // The SecretsAdmin and bootstrap are created when the step is built, so they use the
            // connection string from click time.
            var bootstrap = new SecretsBootstrap(SecretsAdmin.ForDatabase(connectionString, configurationProvider));
            return () =>
            {
                SecretsBootstrapPreparation preparation = bootstrap.Prepare();
                // The recovery code is written before Complete runs, so it is already in the list
                // even if completion throws.
                if (preparation.Initialisation != null) status("Recovery code: " + preparation.Initialisation.RecoveryCode);
                // Complete reports progress through the same status callback, and its result ends
                // as one summary line.
                status(SecretsBootstrap.SummaryOf(bootstrap.Complete(preparation, status)));
            };
        }

        private async void SampleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Progress<string> created on the UI thread posts each report back to that thread,
                // so Status runs there.
                await _databaseAdmin.CreateSampleDataAsync(new Progress<string>(Status));
                Status(IManAdminRsrc.SAMPLE_CREATE_SUCCESS);
            }
            catch (Exception error)
            {
                Status(error.Message);
            }
        }

        private void LicenseButton_Click(object sender, EventArgs e)
        {
            // Each dialog gets a fresh loader from the factory, and the form is disposed once it
            // closes.
            using (var form = new LicenseInfo(_jobDefinitionLoaderFactory(), _configurationServices))
            {
                form.ShowDialog(this);
            }
        }

        private void SecretsButton_Click(object sender, EventArgs e)
        {
            // The secrets admin targets the connection as currently typed, which may differ from
            // the saved one.
            using (var form = new SecretsForm(SecretsAdmin.ForDatabase(ConnectionString(), _configurationProvider)))
            {
                form.ShowDialog(this);
            }
        }

        private void HttpsButton_Click(object sender, EventArgs e)
        {
            using (var form = new HttpsCertificateForm())
            {
                form.ShowDialog(this);
                // When the certificate dialog asks for it, services are restarted exactly as by
                // the Restart services button.
                if (form.ShouldRestartServices)
                {
                    RestartButton_Click(sender, e);
                }
            }
        }

        private void RestartButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures come back as a list and each is reported with its service name; an
                // exception escaping Restart itself goes to the catch below.
                IReadOnlyList<ServiceRestartFailure> failures = _serviceRestarter.Restart(SERVICES, IISHelper.IMAN_APP_POOL, new Progress<string>(Status));
                foreach (ServiceRestartFailure failure in failures)
                {
                    Status($"{failure.ServiceName}: {IManAdminRsrc.SERVICE_RESTART_ERROR} {failure.Error.Message}");
                }
            }
            catch (Exception error)
            {
                Status(error.Message);
            }
        }

        private void LoadIisSettings()
        {
            try
            {
                // Errors only reach the status list, so the form still opens when reading the
                // pool's settings fails.
                _appPool32BitCheckBox.Checked = _iisManager.IsAppPool32Bit(IISHelper.IMAN_APP_POOL);
                _idleTimeoutTextBox.Text = _iisManager.GetIdleTimeoutMinutes(IISHelper.IMAN_APP_POOL).ToString();
            }
            catch (Exception error)
            {
                Status(error.Message);
            }
        }

        private void IisSaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                _iisManager.SetAppPool32Bit(IISHelper.IMAN_APP_POOL, _appPool32BitCheckBox.Checked);
                // A timeout that does not parse, with the current culture, is left unchanged while
                // the 32-bit flag is still saved; "20" sets 20 minutes.
                if (double.TryParse(_idleTimeoutTextBox.Text, out double minutes))
                {
                    _iisManager.SetIdleTimeoutMinutes(IISHelper.IMAN_APP_POOL, minutes);
                }
                // No restart is triggered here.
                Status(IManAdminRsrc.CONFIG_CHANGED_RESTART);
            }
            catch (Exception error)
            {
                Status(IManAdminRsrc.CONFIG_CHANGED_ERR + " " + error.Message);
            }
        }
    }
}

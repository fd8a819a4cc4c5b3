/*
 * Runs key-hierarchy administration through the ISecretsAdmin passed to the constructor, with each
 * button wired to one admin call. When the form is shown, and after every operation, RefreshStatus
 * reads the status, SecretsStatusPresenter turns it into a SecretsView, and Apply copies that view
 * onto the state text and the Enabled flags of the operation controls. Operations go through Run,
 * which shows a wait cursor, reports an exception in a message box and sets ShouldRestartServices
 * only when the action returns without throwing. Results that carry a recovery code open
 * RecoveryCodeForm, and reports open ReportForm, both as modal dialogs.
 */
using ImanAdminConsole.Presentation;
using ImanAdminConsole.Services;
using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Windows.Secrets;

namespace ImanAdminConsole
{
    /// <summary>
    /// Operates the key hierarchy.
    /// </summary>
    public partial class SecretsForm : Form
    {
        private readonly ISecretsAdmin _admin;
        private readonly bool _isAdmin;

        public SecretsForm(ISecretsAdmin admin)
        {
            _admin = admin ?? throw new ArgumentNullException(nameof(admin));

            InitializeComponent();

            // Checked once here; the value drives both the footer warning and the presenter's
            // evaluation on every refresh.
            _isAdmin = ProcessSecurity.IsRunAsAdmin();
            notAdminLabel.Visible = !_isAdmin;
            databaseLabel.Text = $"Database: {_admin.DatabaseName}";

            recoverButton.Click += (s, e) => Run("Recover", () =>
            {
                ShowCode("Recovered onto this server", _admin.Recover(recoveryCodeTextBox.Text));
            });
            replaceButton.Click += (s, e) => Run("Replace certificate", () =>
            {
                ShowCode("Certificate replaced", _admin.ReplaceCertificate());
            });
            reissueButton.Click += (s, e) => Run("Reissue recovery code", () =>
            {
                // Reissuing yields only a code, so an empty list is passed and the dialog lists no
                // unresolved readers.
                ShowCode("Recovery code reissued", _admin.ReissueRecoveryCode(),
                         new List<string>());
            });
            resetButton.Click += (s, e) => ResetAfterConfirmation();
            rekeyButton.Click += (s, e) => Run("Re-key", Rekey);
            scanScriptsButton.Click += (s, e) => ScanScripts();
            closeButton.Click += (s, e) => Close();
            // Status is first read on Shown rather than in the constructor, so any failure is
            // shown inside a form that is already on screen.
            Shown += (s, e) => RefreshStatus();
        }

        /// <summary>
        /// True when an operation on the key hierarchy has completed.
        /// </summary>
        public bool ShouldRestartServices { get; private set; }

        private void RefreshStatus()
        {
            try
            {
                var status = _admin.Status();
                Apply(SecretsStatusPresenter.Evaluate(status, _admin.HasEscrow(), _isAdmin));
            }
            catch (Exception ex)
            {
                // A failure from either Status or HasEscrow lands here; it disables every
                // operation and the recovery code box, and the detail label shows the exception
                // message.
                Apply(new SecretsView(
                    "Unavailable", Color.Gray,
                    $"The key hierarchy could not be read: {ex.Message}",
                    RecoverEnabled: false, ReplaceEnabled: false, ReissueEnabled: false,
                    ResetEnabled: false, RekeyEnabled: false));
            }
        }

        private void Apply(SecretsView view)
        {
            stateLabel.Text = view.StateText;
            stateLabel.ForeColor = view.StateColor;
            detailLabel.Text = view.Detail;

            recoverButton.Enabled = view.RecoverEnabled;
            recoveryCodeTextBox.Enabled = view.RecoverEnabled;
            replaceButton.Enabled = view.ReplaceEnabled;
            reissueButton.Enabled = view.ReissueEnabled;
            resetButton.Enabled = view.ResetEnabled;
            rekeyButton.Enabled = view.RekeyEnabled;
        }

        private void Run(string operation, Action action)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                action();
                // Reached only when the action returned; a thrown exception leaves the flag
                // unchanged, so an earlier success in the same session still counts.
                ShouldRestartServices = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, $"{operation} failed.{Environment.NewLine}{Environment.NewLine}{ex.Message}",
                                operation, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
                // Refreshing in finally re-evaluates the state and buttons after success and
                // failure alike.
                RefreshStatus();
            }
        }

        private void ResetAfterConfirmation()
        {
            using (var confirmation = new ConfirmResetForm(_admin.DatabaseName))
            {
                // Any result but OK cancels before the admin is called, and the confirmation
                // dialog is disposed before the reset starts.
                if (confirmation.ShowDialog(this) != DialogResult.OK) return;
            }

            Run("Reset key hierarchy", () =>
            {
                // The result carries both the new initialisation, shown first as a recovery code,
                // and the blanked credentials, shown afterwards as a report.
                var result = _admin.Reset();
                ShowCode("Key hierarchy reset", result.Initialisation);
                ShowReport("Credentials to re-enter",
                           SecretsReportPresenter.ResetReport(result.Blanked));
            });
        }

        private void ScanScripts()
        {
            try
            {
                // Unlike Run, a scan neither sets the restart flag nor refreshes the status.
                Cursor = Cursors.WaitCursor;
                var files = _admin.ScanScripts();
                ShowReport("Scripts using deprecated encryption", SecretsReportPresenter.ScriptReport(files));
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, $"Scan failed.{Environment.NewLine}{Environment.NewLine}{ex.Message}",
                                "Scan scripts", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ShowReport(string title, string report)
        {
            using var form = new ReportForm(title, report);
            form.ShowDialog(this);
        }

        private void Rekey()
        {
            var log = new List<string>();
            // The summary report is built from the returned result once the whole re-key has
            // finished.
            var result = _admin.Rekey(log.Add);
            ShowReport("Re-key", SecretsReportPresenter.RekeySummary(result));
        }

        private void ShowCode(string title, InitialisationResult result)
        {
            // Lets recover, replace and reset share the dialog overload that reissue calls with
            // its own arguments.
            ShowCode(title, result.RecoveryCode, result.UnresolvedReaders);
        }

        private void ShowCode(string title, string recoveryCode, IReadOnlyList<string> unresolvedReaders)
        {
            using var form = new RecoveryCodeForm(title, recoveryCode, unresolvedReaders);
            form.ShowDialog(this);
        }
    }
}

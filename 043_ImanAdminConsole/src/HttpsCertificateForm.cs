/*
 * Windows Forms dialog for managing the HTTPS certificate used for web hosting: it can create a
 * self-signed certificate, reset permissions on the currently designated one, or import one from a
 * PFX file. Three radio buttons choose the action; UpdatePanelVisibility shows the matching group
 * box and relabels and enables the single execute button. ExecuteButton_Click sends the click to
 * ExecuteCreate, ExecuteReset or ExecuteImport, shows any exception in a message box, then
 * refreshes the panels. The configuration provider is shared state: reset and the info panel read
 * the designated certificate name from it, and import writes a new name into it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Configuration;
using Pelrobex.Utils.Windows.Implementation;

namespace ImanAdminConsole
{
    public class HttpsCertificateForm : Form
    {
        #region [ Private Fields ]

        /// <summary>
        /// Read by LoadCurrentCertificateInfo and ExecuteReset to pick the certificate name, and
        /// written by ExecuteImport, so an import changes what the reset panel shows next.
        /// </summary>
        private IConfigurationProvider _configurationProvider;

        /// <summary>
        /// Set once in CheckLoggedOnUserIsAdmin and never re-evaluated; both the button's enabled
        /// state and ExecuteButton_Click depend on it.
        /// </summary>
        private bool _isAdmin;
        /// <summary>
        /// The done flags are set only after an action succeeds and are never cleared, so
        /// UpdatePanelVisibility keeps that action's button disabled. Each action can therefore run
        /// at most once per form instance, while the others stay available.
        /// </summary>
        private bool _createDone;
        private bool _resetDone;
        private bool _importDone;

        private IContainer components = null;
        private Label actionLabel;
        private RadioButton createRadioButton;
        private RadioButton resetRadioButton;
        private RadioButton importRadioButton;
        private GroupBox createPanel;
        private Label subjectNameLabel;
        private TextBox subjectNameTextBox;
        private GroupBox resetPanel;
        private Label resetInfoLabel;
        private GroupBox importPanel;
        private Label pfxFilePathLabel;
        private TextBox pfxFilePathTextBox;
        private Button browseButton;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Label derivedNameCaption;
        private Label derivedNameLabel;
        private Label notAdminLabel;
        private Button executeButton;

        #endregion [ Private Fields ]

        #region [ Public Properties ]

        /// <summary>
        /// Becomes true after any successful create, reset or import; nothing in this form reads
        /// it.
        /// </summary>
        public bool ShouldRestartServices { get; private set; }

        #endregion [ Public Properties ]

        #region [ Constructor ]

        public HttpsCertificateForm()
        {
            // Must run first, because the handlers attached below need the controls it creates.
            InitializeComponent();

            LoadDependencies();

            createRadioButton.CheckedChanged += RadioCheckedChanged;
            resetRadioButton.CheckedChanged += RadioCheckedChanged;
            importRadioButton.CheckedChanged += RadioCheckedChanged;
            browseButton.Click += BrowseButton_Click;
            executeButton.Click += ExecuteButton_Click;

            Shown += HttpsCertificateForm_Shown;

            // Must come before the default selection: setting Checked raises CheckedChanged, and
            // the UpdatePanelVisibility call it triggers computes the button's enabled state from
            // _isAdmin.
            CheckLoggedOnUserIsAdmin();

            // Default to reset; safest non-destructive option.
            resetRadioButton.Checked = true;
        }

        #endregion [ Constructor ]

        #region [ Private Methods ]

        private void LoadDependencies()
        {
            _configurationProvider = new WindowsConfigurationProvider();
        }

        private void HttpsCertificateForm_Shown(object sender, EventArgs e)
        {
            // Runs each time the form is shown and overwrites any subject name already typed with
            // the machine name.
            subjectNameTextBox.Text = Environment.MachineName;

            UpdatePanelVisibility();
        }

        private void RadioCheckedChanged(object sender, EventArgs e)
        {
            UpdatePanelVisibility();
        }

        /// <summary>
        /// All three group boxes share the same location and size, so only the visible one can be
        /// seen. If no radio button is checked, the button keeps its previous text and enabled
        /// state.
        /// </summary>
        private void UpdatePanelVisibility()
        {
            createPanel.Visible   = createRadioButton.Checked;
            resetPanel.Visible    = resetRadioButton.Checked;
            importPanel.Visible   = importRadioButton.Checked;

            if (createRadioButton.Checked)
            {
                executeButton.Text    = "Create";
                executeButton.Enabled = _isAdmin && !_createDone;
            }
            else if (resetRadioButton.Checked)
            {
                // Called on every switch to reset and after every execute, so the label reflects
                // the store after a create or import.
                LoadCurrentCertificateInfo();
                executeButton.Text    = "Reset Permissions";
                executeButton.Enabled = _isAdmin && !_resetDone;
            }
            else if (importRadioButton.Checked)
            {
                executeButton.Text    = "Import";
                executeButton.Enabled = _isAdmin && !_importDone;
            }
        }

        private void LoadCurrentCertificateInfo()
        {
            try
            {
                // null is passed when no name is configured; the source line below reports that
                // case as the friendly-name fallback.
                string certName = _configurationProvider.IsHttpsCertificateNameExist
                                 ? _configurationProvider.HttpsCertificateName
                                 : null;

                X509Certificate2 cert = CertificateService.LoadCertificateFromWebHostingStore(certName, null, false);

                string source = _configurationProvider.IsHttpsCertificateNameExist
                                ? "Source: HTTPSCERTIFICATENAME = " + certName
                                : "Source: FriendlyName fallback (PelrobexHttpsCertificate)";

                // An empty or null friendly name is displayed as "(none)".
                string friendlyName = string.IsNullOrEmpty(cert.FriendlyName) ? "(none)" : cert.FriendlyName;

                resetInfoLabel.Text =
                    "Subject: "     + cert.Subject                       + Environment.NewLine +
                    "Thumbprint: "  + cert.Thumbprint                    + Environment.NewLine +
                    "Friendly name: " + friendlyName                     + Environment.NewLine +
                    $"Valid from: {cert.NotBefore:yyyy-MM-dd HH:mm:ss}"  + Environment.NewLine +
                    $"Valid to: {cert.NotAfter:yyyy-MM-dd HH:mm:ss}"     + Environment.NewLine + Environment.NewLine +
                    source;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing certificate, is shown in the label instead of
                // propagating. This keeps the constructor and the event handlers that call this
                // method from throwing.
                resetInfoLabel.Text = "No certificate found." + Environment.NewLine + Environment.NewLine + ex.Message;
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Accepts both .pfx and .p12 extensions. The chosen path is only copied into the
                // text box; ExecuteImport checks that it exists.
                dlg.Filter = "PFX files|*.pfx;*.p12|All files|*.*";
                dlg.Title  = "Select PFX certificate";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    pfxFilePathTextBox.Text = dlg.FileName;
                }
            }
        }

        private void ExecuteButton_Click(object sender, EventArgs e)
        {
            // The button is normally disabled for non-admins, so this only guards a click that
            // arrives anyway, and it returns silently.
            if (!_isAdmin)
            {
                return;
            }

            try
            {
                Cursor          = Cursors.WaitCursor;
                // The button is disabled while the work runs. The finally block restores it
                // through UpdatePanelVisibility, which leaves it disabled if the action set its
                // done flag.
                executeButton.Enabled = false;

                if (createRadioButton.Checked)
                {
                    ExecuteCreate();
                }
                else if (resetRadioButton.Checked)
                {
                    ExecuteReset();
                }
                else if (importRadioButton.Checked)
                {
                    ExecuteImport();
                }
            }
            catch (Exception ex)
            {
                // On failure the done flag stays unset, so the same action can be retried.
                MessageBox.Show("Operation failed:" + Environment.NewLine + Environment.NewLine + ex.Message,
                                "HTTPS Certificate",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
                // Also reloads the reset panel's certificate details if that panel is selected.
                UpdatePanelVisibility();
            }
        }

        private void ExecuteCreate()
        {
            // The name is trimmed, so a whitespace-only entry counts as empty and is rejected.
            string subjectName = subjectNameTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(subjectName))
            {
                MessageBox.Show("Subject name is required.", "HTTPS Certificate",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Warn if a Pelrobex HTTPS certificate already exists — silent creation would
            // replace it in the store, likely surprising administrators.
            X509Certificate2 existing = TryLoadExistingFriendlyNameCert();

            // The existing certificate is deleted before the new one is created, so a failed
            // creation leaves no Pelrobex HTTPS certificate in the store.
            if (existing != null)
            {
                DialogResult result = MessageBox.Show(
                    $"An existing Pelrobex HTTPS certificate was found:{Environment.NewLine}{Environment.NewLine}" +
                    $"Subject: {existing.Subject}{Environment.NewLine}" +
                    $"Thumbprint: {existing.Thumbprint}{Environment.NewLine}" +
                    $"Expires: {existing.NotAfter:yyyy-MM-dd}{Environment.NewLine}{Environment.NewLine}" +
                    $"Replace it with a new self-signed certificate for '{subjectName}'?",
                    "Replace existing certificate?",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result != DialogResult.Yes)
                {
                    // Declining leaves the existing certificate untouched and sets no done flag.
                    return;
                }

                CertificateService.DeleteCertificateFromStore(existing.Thumbprint, "", true);
            }

            CertificateService.CreateAndStoreCertificateInStore(subjectName, CertificateType.HttpsCertificate, "IMan");

            MessageBox.Show(
                $"HTTPS certificate for '{subjectName}' created and installed." + Environment.NewLine +
                "Permissions applied. IIS HTTPS binding added on port 44304." + Environment.NewLine + Environment.NewLine +
                "Close this window when you are ready to restart the services.",
                "HTTPS Certificate",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            // The flags are set only after the success message has been shown; an exception from
            // creation skips them.
            _createDone = true;
            ShouldRestartServices = true;
        }

        /// <summary>
        /// Converts any load failure to null, so a missing certificate lets creation proceed
        /// without a prompt. Passing null as the name takes the same path as the reset panel when
        /// no name is configured.
        /// </summary>
        private static X509Certificate2 TryLoadExistingFriendlyNameCert()
        {
            try
            {
                return CertificateService.LoadCertificateFromWebHostingStore(null, null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Chooses the certificate name the same way as LoadCurrentCertificateInfo. Unlike that
        /// method, load failures propagate here to ExecuteButton_Click's error box. The permissions
        /// listed in the message are fixed text; the actual changes come from
        /// ResetHttpsDefaultPermissions.
        /// </summary>
        private void ExecuteReset()
        {
            string certName = _configurationProvider.IsHttpsCertificateNameExist
                              ? _configurationProvider.HttpsCertificateName
                              : null;

            X509Certificate2 cert = CertificateService.LoadCertificateFromWebHostingStore(certName, null, false);

            CertificatePermission permission = new CertificatePermission(cert, null, null);
            permission.ResetHttpsDefaultPermissions();

            MessageBox.Show(
                "Permissions on '" + cert.Subject + "' reset:" + Environment.NewLine +
                "  BUILTIN\\Administrators FullControl" + Environment.NewLine +
                "  Authenticated Users Read" + Environment.NewLine + Environment.NewLine +
                "Close this window when you are ready to restart the services.",
                "HTTPS Certificate",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            _resetDone = true;
            ShouldRestartServices = true;
        }

        private void ExecuteImport()
        {
            // The path is trimmed, but the password is used exactly as typed, including any
            // leading or trailing spaces.
            string pfxFilePath = pfxFilePathTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(pfxFilePath) || !File.Exists(pfxFilePath))
            {
                MessageBox.Show("PFX file path is required and must exist.", "HTTPS Certificate",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            byte[] pfxBytes = File.ReadAllBytes(pfxFilePath);
            string password = passwordTextBox.Text;

            X509Certificate2 imported;

            try
            {
                // If the import throws, the finally block still clears the buffer before the
                // exception reaches ExecuteButton_Click.
                imported = CertificateService.ImportPfxIntoPersonalStore(pfxBytes, password);
            }
            finally
            {
                // Clear PFX bytes from memory as soon as they have been consumed.
                Array.Clear(pfxBytes, 0, pfxBytes.Length);
            }

            // Takes the name from GetNameInfo's DNS name first and falls back to parsing CN from
            // the subject. Example: a subject of "CN=web01, O=Example" with no DNS name yields
            // "web01".
            string derivedName = imported.GetNameInfo(X509NameType.DnsName, false);
            if (string.IsNullOrEmpty(derivedName))
            {
                derivedName = ExtractCnFromSubject(imported.Subject);
            }

            if (string.IsNullOrEmpty(derivedName))
            {
                // Reached only when both attempts give nothing. The import has already happened,
                // and the configured name is left unchanged.
                throw new InvalidOperationException("Could not derive a subject name from the imported certificate.");
            }

            derivedNameLabel.Text  = derivedName;
            // From now on, LoadCurrentCertificateInfo and ExecuteReset look up the certificate by
            // this name.
            _configurationProvider.HttpsCertificateName = derivedName;

            // An expired certificate is still imported and configured; expiry only adds a warning
            // line to the message.
            string expiryWarning = imported.NotAfter < DateTime.UtcNow
                                   ? $"{Environment.NewLine}{Environment.NewLine}Warning: certificate has expired ({imported.NotAfter:yyyy-MM-dd})."
                                   : string.Empty;

            MessageBox.Show(
                $"Certificate '{imported.Subject}' imported into LocalMachine\\Personal store." + Environment.NewLine +
                "Permissions applied." + Environment.NewLine +
                "HTTPSCERTIFICATENAME set to: " + derivedName + expiryWarning + Environment.NewLine + Environment.NewLine +
                "Close this window when you are ready to restart the services.",
                "HTTPS Certificate",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            _importDone = true;
            ShouldRestartServices = true;
        }

        /// <summary>
        /// Returns the text after the first "CN=", found case-insensitively, up to the next comma
        /// or the end, trimmed. Example: "CN=web01, O=Example" gives cnIndex 0, start 3 and end 8,
        /// so the result is "web01". If there is no "CN=", the whole subject is returned unchanged.
        /// </summary>
        private static string ExtractCnFromSubject(string subject)
        {
            // Subject format is typically "CN=hostname, O=..." or just "CN=hostname".
            int cnIndex = subject.IndexOf("CN=", StringComparison.OrdinalIgnoreCase);
            if (cnIndex < 0)
            {
                return subject;
            }

            // Adds 3 to skip the "CN=" prefix itself.
            int start = cnIndex + 3;
            int end   = subject.IndexOf(',', start);
            if (end < 0)
            {
                end = subject.Length;
            }

            return subject.Substring(start, end - start).Trim();
        }

        private void CheckLoggedOnUserIsAdmin()
        {
            // Only this result gates the actions; it is taken once, when the form is constructed.
            _isAdmin = ProcessSecurity.IsRunAsAdmin();

            if (!_isAdmin)
            {
                // The warning label stays empty for administrators, because its text is set only
                // here.
                notAdminLabel.Text = IManAdminRsrc.PERM_FRM_NOT_ADMIN;
            }
        }

        #endregion [ Private Methods ]

        #region [ Designer ]

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three group boxes are placed at the same point with the same size, so they stack,
        /// and UpdatePanelVisibility decides which one shows. The password box masks its input with
        /// the system password character.
        /// </summary>
        private void InitializeComponent()
        {
            actionLabel = new Label();
            createRadioButton = new RadioButton();
            resetRadioButton = new RadioButton();
            importRadioButton = new RadioButton();
            createPanel = new GroupBox();
            subjectNameLabel = new Label();
            subjectNameTextBox = new TextBox();
            resetPanel = new GroupBox();
            resetInfoLabel = new Label();
            importPanel = new GroupBox();
            pfxFilePathLabel = new Label();
            pfxFilePathTextBox = new TextBox();
            browseButton = new Button();
            passwordLabel = new Label();
            passwordTextBox = new TextBox();
            derivedNameCaption = new Label();
            derivedNameLabel = new Label();
            notAdminLabel = new Label();
            executeButton = new Button();
            createPanel.SuspendLayout();
            resetPanel.SuspendLayout();
            importPanel.SuspendLayout();
            SuspendLayout();
            //
            // actionLabel
            //
            actionLabel.AutoSize = true;
            actionLabel.Location = new Point(12, 12);
            actionLabel.Name = "actionLabel";
            actionLabel.Size = new Size(40, 13);
            actionLabel.TabIndex = 0;
            actionLabel.Text = "Action:";
            //
            // createRadioButton
            //
            createRadioButton.AutoSize = true;
            createRadioButton.Location = new Point(55, 10);
            createRadioButton.Name = "createRadioButton";
            createRadioButton.Size = new Size(140, 17);
            createRadioButton.TabIndex = 1;
            createRadioButton.Text = "Create new certificate";
            createRadioButton.UseVisualStyleBackColor = true;
            //
            // resetRadioButton
            //
            resetRadioButton.AutoSize = true;
            resetRadioButton.Location = new Point(210, 10);
            resetRadioButton.Name = "resetRadioButton";
            resetRadioButton.Size = new Size(115, 17);
            resetRadioButton.TabIndex = 2;
            resetRadioButton.Text = "Reset permissions";
            resetRadioButton.UseVisualStyleBackColor = true;
            //
            // importRadioButton
            //
            importRadioButton.AutoSize = true;
            importRadioButton.Location = new Point(335, 10);
            importRadioButton.Name = "importRadioButton";
            importRadioButton.Size = new Size(115, 17);
            importRadioButton.TabIndex = 3;
            importRadioButton.Text = "Import from PFX";
            importRadioButton.UseVisualStyleBackColor = true;
            //
            // createPanel
            //
            createPanel.Controls.Add(subjectNameLabel);
            createPanel.Controls.Add(subjectNameTextBox);
            createPanel.Location = new Point(12, 35);
            createPanel.Name = "createPanel";
            createPanel.Size = new Size(476, 150);
            createPanel.TabIndex = 4;
            createPanel.TabStop = false;
            createPanel.Text = "Create new self-signed certificate";
            //
            // subjectNameLabel
            //
            subjectNameLabel.AutoSize = true;
            subjectNameLabel.Location = new Point(15, 30);
            subjectNameLabel.Name = "subjectNameLabel";
            subjectNameLabel.Size = new Size(85, 13);
            subjectNameLabel.TabIndex = 0;
            subjectNameLabel.Text = "Subject name:";
            //
            // subjectNameTextBox
            //
            subjectNameTextBox.Location = new Point(115, 27);
            subjectNameTextBox.Name = "subjectNameTextBox";
            subjectNameTextBox.Size = new Size(346, 20);
            subjectNameTextBox.TabIndex = 1;
            //
            // resetPanel
            //
            resetPanel.Controls.Add(resetInfoLabel);
            resetPanel.Location = new Point(12, 35);
            resetPanel.Name = "resetPanel";
            resetPanel.Size = new Size(476, 150);
            resetPanel.TabIndex = 5;
            resetPanel.TabStop = false;
            resetPanel.Text = "Reset permissions on designated certificate";
            //
            // resetInfoLabel
            //
            resetInfoLabel.AutoSize = false;
            resetInfoLabel.Location = new Point(15, 20);
            resetInfoLabel.Name = "resetInfoLabel";
            resetInfoLabel.Size = new Size(446, 120);
            resetInfoLabel.TabIndex = 0;
            resetInfoLabel.Text = "Loading...";
            //
            // importPanel
            //
            importPanel.Controls.Add(pfxFilePathLabel);
            importPanel.Controls.Add(pfxFilePathTextBox);
            importPanel.Controls.Add(browseButton);
            importPanel.Controls.Add(passwordLabel);
            importPanel.Controls.Add(passwordTextBox);
            importPanel.Controls.Add(derivedNameCaption);
            importPanel.Controls.Add(derivedNameLabel);
            importPanel.Location = new Point(12, 35);
            importPanel.Name = "importPanel";
            importPanel.Size = new Size(476, 150);
            importPanel.TabIndex = 6;
            importPanel.TabStop = false;
            importPanel.Text = "Import certificate from PFX file";
            //
            // pfxFilePathLabel
            //
            pfxFilePathLabel.AutoSize = true;
            pfxFilePathLabel.Location = new Point(15, 27);
            pfxFilePathLabel.Name = "pfxFilePathLabel";
            pfxFilePathLabel.Size = new Size(50, 13);
            pfxFilePathLabel.TabIndex = 0;
            pfxFilePathLabel.Text = "PFX file:";
            //
            // pfxFilePathTextBox
            //
            pfxFilePathTextBox.Location = new Point(115, 24);
            pfxFilePathTextBox.Name = "pfxFilePathTextBox";
            pfxFilePathTextBox.Size = new Size(265, 20);
            pfxFilePathTextBox.TabIndex = 1;
            //
            // browseButton
            //
            browseButton.Location = new Point(386, 23);
            browseButton.Name = "browseButton";
            browseButton.Size = new Size(75, 23);
            browseButton.TabIndex = 2;
            browseButton.Text = "Browse...";
            browseButton.UseVisualStyleBackColor = true;
            //
            // passwordLabel
            //
            passwordLabel.AutoSize = true;
            passwordLabel.Location = new Point(15, 57);
            passwordLabel.Name = "passwordLabel";
            passwordLabel.Size = new Size(60, 13);
            passwordLabel.TabIndex = 3;
            passwordLabel.Text = "Password:";
            //
            // passwordTextBox
            //
            passwordTextBox.Location = new Point(115, 54);
            passwordTextBox.Name = "passwordTextBox";
            passwordTextBox.Size = new Size(346, 20);
            passwordTextBox.TabIndex = 4;
            passwordTextBox.UseSystemPasswordChar = true;
            //
            // derivedNameCaption
            //
            derivedNameCaption.AutoSize = true;
            derivedNameCaption.Location = new Point(15, 90);
            derivedNameCaption.Name = "derivedNameCaption";
            derivedNameCaption.Size = new Size(200, 13);
            derivedNameCaption.TabIndex = 5;
            derivedNameCaption.Text = "HTTPSCERTIFICATENAME set to:";
            //
            // derivedNameLabel
            //
            derivedNameLabel.AutoSize = true;
            derivedNameLabel.Location = new Point(220, 90);
            derivedNameLabel.Name = "derivedNameLabel";
            derivedNameLabel.Size = new Size(240, 13);
            derivedNameLabel.TabIndex = 6;
            derivedNameLabel.Text = "(derived from the certificate after import)";
            //
            // notAdminLabel
            //
            notAdminLabel.AutoSize = true;
            notAdminLabel.ForeColor = Color.Red;
            notAdminLabel.Location = new Point(12, 195);
            notAdminLabel.Name = "notAdminLabel";
            notAdminLabel.Size = new Size(0, 13);
            notAdminLabel.TabIndex = 7;
            //
            // executeButton
            //
            executeButton.Location = new Point(360, 220);
            executeButton.Name = "executeButton";
            executeButton.Size = new Size(128, 28);
            executeButton.TabIndex = 8;
            executeButton.Text = "Execute";
            executeButton.UseVisualStyleBackColor = true;
            //
            // HttpsCertificateForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 260);
            Controls.Add(actionLabel);
            Controls.Add(createRadioButton);
            Controls.Add(resetRadioButton);
            Controls.Add(importRadioButton);
            Controls.Add(createPanel);
            Controls.Add(resetPanel);
            Controls.Add(importPanel);
            Controls.Add(notAdminLabel);
            Controls.Add(executeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HttpsCertificateForm";
            StartPosition = FormStartPosition.Manual;
            Text = "Manage HTTPS Certificate";
            createPanel.ResumeLayout(false);
            createPanel.PerformLayout();
            resetPanel.ResumeLayout(false);
            importPanel.ResumeLayout(false);
            importPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion [ Designer ]
    }
}

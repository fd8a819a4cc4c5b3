/*
 * Shows and edits the program's license registration and drives license activation, refresh,
 * deactivation and extension from a single form. On construction and after each save, activation
 * or deactivation, Reload fills the fields from stored registration data. It then builds a new
 * license provider and enables or disables controls according to whether the license is activated.
 * Every handler works on the shared _licenseProvider and _license fields, which Reload replaces
 * each time it runs. Validating handlers mark mandatory fields red, and ValidateChildren uses them
 * to gate both saving and activation.
 */
using Autofac;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using Directory = System.IO.Directory;
using LicenseProvider = Pelrobex.Utils.Lic.LicenseProvider;

namespace ImanAdminConsole
{
    public partial class LicenseInfo : System.Windows.Forms.Form
    {
        /// <summary>
        /// License key read from the provider in SetLicense. When it is null, Reload treats the
        /// license as not activated, shows "License Expired", and DisplayLicencedFeatures leaves
        /// both feature labels blank.
        /// </summary>
        private SKM.V3.LicenseKey _license;
        /// <summary>
        /// Replaced with a new instance each time Reload runs, through SetLicense. Handlers that
        /// use it directly rely on Reload having run first, which the constructor ensures.
        /// </summary>
        private LicenseProvider _licenseProvider;
        private JobDefinitionLoader _jobDefinitionLoader;
        private ConfigurationServices _configurationServices;

        /// <summary>
        /// InitializeComponent must run first because every later step touches controls. The two
        /// services must be stored before Reload, because Reload reads _configurationServices.
        /// Validating handlers for the other fields are attached later, in the Load handler.
        /// </summary>
        public LicenseInfo(
            JobDefinitionLoader jobDefinitionLoader,
            ConfigurationServices configurationServices)
        {
            InitializeComponent();

            var toolTip1 = new ToolTip();
            toolTip1.SetToolTip(GetHashKeyButton, "Click to get the machine code.");

            _jobDefinitionLoader = jobDefinitionLoader;
            _configurationServices = configurationServices;

            // Wired here rather than in InitializeComponent, so this is the only subscription for
            // this button's click.
            GetLicenseButton.Click += GetLicenseButton_Click;

            InitialiseSerialNumberTextbox();
            Reload();
        }

        /// <summary>
        /// Looks up registration details for the typed serial and overwrites the company, address
        /// and contact boxes with them. When the serial format is invalid it returns silently; the
        /// Validating handler has already marked the box.
        /// </summary>
        private void GetLicenseButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!SerialNumberValid())
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                // Normalised the same way as SerialNumberValid: for example, " ab12 " becomes
                // "AB12", so the lookup uses the value that was checked.
                var registrationInfo = LicenseProvider.GetSerial(SerialNumberTextBox.Text.Trim().ToUpperInvariant());

                CompanyTextBox.Text = registrationInfo.Company;
                AddressOneTextBox.Text = registrationInfo.AddressOne;
                AddressTwoTextBox.Text = registrationInfo.AddressTwo;
                CityTextBox.Text = registrationInfo.City;
                CountyTextBox.Text = registrationInfo.County;
                PostCodeTextBox.Text = registrationInfo.PostCode;
                CountryTextBox.Text = registrationInfo.Country;
                PrimaryContactTextBox.Text = registrationInfo.PrimaryContact;
                PhoneTextBox.Text = registrationInfo.ContactPhone;
                EmailTextBox.Text = registrationInfo.ContactEmail;
            }
            catch (Exception ex)
            {
                // A type initialisation failure is unwrapped and its inner exception rethrown out
                // of the handler instead of being shown. The finally block still resets the
                // cursor. Any other exception goes to the message box.
                var tx = ex as TypeInitializationException;
                if(tx != null)
                    throw tx.InnerException;

                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Setting Cancel keeps focus in the box and makes ValidateChildren return false, which
        /// blocks Save and Activate until the serial has a valid format.
        /// </summary>
        private void SerialNumberTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (!SerialNumberValid())
            {
                MarkInvalid(SerialNumberLabel, SerialNumberTextBox, "The serial number is invalid.");
                e.Cancel = true;
            }
            else
            {
                MarkValid(SerialNumberLabel, SerialNumberTextBox);
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Trims and upper-cases before checking, so the result is the same whether or not the
        /// lost-focus normalisation has already run.
        /// </summary>
        private bool SerialNumberValid()
        {
            return LicenseProvider.IsValidFormat(SerialNumberTextBox.Text.Trim().ToUpperInvariant());
        }

        /// <summary>
        /// Attaches the mandatory-field checks to eight boxes. AddressTwo and Country get none, so
        /// they are never checked. The handlers are named LostFocus but run on Validating, which is
        /// what lets ValidateChildren see them.
        /// </summary>
        public void LicenseInfo_Load(object sender, EventArgs e)
        {
            this.PrimaryContactTextBox.Validating += new System.ComponentModel.CancelEventHandler(PrimaryContactTextBox_LostFocus);
            this.CompanyTextBox.Validating += new System.ComponentModel.CancelEventHandler(CompanyTextBox_LostFocus);
            this.AddressOneTextBox.Validating += new System.ComponentModel.CancelEventHandler(AddressOneTextBox_LostFocus);
            this.CityTextBox.Validating += new System.ComponentModel.CancelEventHandler(CityTextBox_LostFocus);
            this.CountyTextBox.Validating += new System.ComponentModel.CancelEventHandler(CountyTextBox_LostFocus);
            this.PostCodeTextBox.Validating += new System.ComponentModel.CancelEventHandler(PostCodeTextBox_LostFocus);
            this.PhoneTextBox.Validating += new System.ComponentModel.CancelEventHandler(PhoneTextBox_LostFocus);
            this.EmailTextBox.Validating += new System.ComponentModel.CancelEventHandler(EmailTextBox_LostFocus);

            // Runs after the designer values are in place, so the indexes set here replace the
            // designer's TabIndex values.
            SetupTabOrder();
        }

        /// <summary>
        /// After validation passes, saves the registration (a save failure only warns), then
        /// activates if needed. The provider is refreshed, rebuilt and reloaded, then its
        /// restrictor checks and extends against the job definitions before the counts and features
        /// are redrawn.
        /// </summary>
        private async void ActivateButton_Click(object sender, EventArgs e)
        {
            if (this.ValidateChildren())
            {
                try
                {
                    RegisterLicenseDetails();

                    // A null provider compares as not equal to true, so it takes the activation
                    // path just as a provider that is not activated does.
                    if (_licenseProvider?.IsActivated != true)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        _licenseProvider.ActivateRefresh(true);
                        _licenseProvider = new LicenseProvider(_configurationServices);
                        _license = _licenseProvider.License;
                        _licenseProvider.Initialise();
                        // Reload calls SetLicense, which replaces _licenseProvider again, so the
                        // await below uses the provider created by Reload, not the one built two
                        // lines above.
                        Reload();
                        await _licenseProvider.Restrictor.CheckAndExtend(_jobDefinitionLoader);
                        DisplayIntegrationCount();
                        DisplayLicencedFeatures();
                    }
                }
                catch (Exception ex)
                {
                    // Shows ex.ToString, including the stack trace, whereas the other handlers
                    // show only ex.Message.
                    MessageBox.Show($"License Activation Failed{Environment.NewLine}{Environment.NewLine}{ex.ToString()}", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    // Runs only after the awaited check completes, so the wait cursor stays up for
                    // the whole activation.
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                MessageBox.Show("The registration information entered is not valid, please review the fields highlighted.");
            }
        }

        /// <summary>
        /// Opens the purchase page with the serial escaped as a query value, so characters such as
        /// spaces or '&amp;' in the box cannot split the query. Afterwards it refreshes the license
        /// and redraws the counts and features. It does not call Reload, so the status and expiry
        /// labels are not updated.
        /// </summary>
        private void PurchaseButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    Pelrobex.Utils.ProcessUtil.ShellExecuteStartAndWait(process, $"https://portal.vendor.example/Basket?id={Uri.EscapeDataString(SerialNumberTextBox.Text)}");
                }

                _licenseProvider.ActivateRefresh(true);
                DisplayIntegrationCount();
                DisplayLicencedFeatures();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Extend Failed{Environment.NewLine}{Environment.NewLine}{ex.Message}", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Refreshes the current provider and redraws only the integration count and feature lists.
        /// The status and expiry labels keep their values until the next Reload.
        /// </summary>
        private void RefreshButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                _licenseProvider.ActivateRefresh(true);

                DisplayIntegrationCount();
                DisplayLicencedFeatures();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"License Refresh Failed{Environment.NewLine}{Environment.NewLine}{ex.Message}", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void RegistrationButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveRegistrationData();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Registration Failed{Environment.NewLine}{Environment.NewLine}{ex.Message}", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reload runs in finally, so the enabled controls and status labels are rebuilt from the
        /// provider's current state whether or not deactivation threw.
        /// </summary>
        private void DeactivateLicense_Click(object sender, EventArgs e)
        {
            try
            {
                _licenseProvider.DeactivateLicense();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Deactivation Failed{Environment.NewLine}{Environment.NewLine}{ex.Message}", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Reload();
            }
        }

        /// <summary>
        /// Puts the machine code on the clipboard before showing it. Clipboard.SetText throws for a
        /// null or empty string, and that exception ends up in the failure message box.
        /// </summary>
        private void GetHashKeyButton_Click(object sender, EventArgs e)
        {
            try
            {
                string machineCode = _licenseProvider.MachineCode;
                System.Windows.Forms.Clipboard.SetText(machineCode);
                System.Windows.Forms.MessageBox.Show(machineCode, "Machine Code (Copy to clipboard)", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"Failed to get Machine Code.{Environment.NewLine}{Environment.NewLine}{ex.Message}", "Machine Code Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Wraps the save so that any failure is shown as a warning and ActivateButton_Click still
        /// goes on to activation.
        /// </summary>
        private void RegisterLicenseDetails()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                SaveRegistrationData();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Registration Failed, but will progress to activation. {Environment.NewLine}{Environment.NewLine}{ex.Message}", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates again because this method is also reachable from the Save button. Reload after
        /// saving reads the stored data back and re-applies the enabled states.
        /// </summary>
        private void SaveRegistrationData()
        {
            if (this.ValidateChildren())
            {
                LicensingInfoProvider.SaveLicenseData(GetFormDetails(), _configurationServices);
                Reload();
            }
            else
            {
                MessageBox.Show("Form not Valid");
            }
        }

        /// <summary>
        /// Every value is trimmed. The serial is not upper-cased here; the serial box's lost-focus
        /// handler upper-cases it as the user leaves the box.
        /// </summary>
        private RegistrationInfo GetFormDetails()
        {
            var registrationInfo = new RegistrationInfo()
            {
                SerialNumber = SerialNumberTextBox.Text.Trim(),
                Company = CompanyTextBox.Text.Trim(),
                AddressOne = AddressOneTextBox.Text.Trim(),
                AddressTwo = AddressTwoTextBox.Text.Trim(),
                City = CityTextBox.Text.Trim(),
                County = CountyTextBox.Text.Trim(),
                PostCode = PostCodeTextBox.Text.Trim(),
                Country = CountryTextBox.Text.Trim(),
                PrimaryContact = PrimaryContactTextBox.Text.Trim(),
                ContactEmail = EmailTextBox.Text.Trim(),
                ContactPhone = PhoneTextBox.Text.Trim(),
                RegisterMailList = chkBoxMailList.Checked,
            };

            return registrationInfo;
        }

        /// <summary>
        /// Refreshes the form's state. Fields are overwritten only when stored registration info
        /// exists; otherwise they keep their current text. SetLicense then rebuilds the provider,
        /// and the activation state decides which controls are usable. For example, an activated
        /// license leaves only Deactivate enabled among the save, activate and deactivate buttons,
        /// and locks every field.
        /// </summary>
        private void Reload()
        {
            if (LicensingInfoProvider.TryLicenseInfo(_configurationServices, out var licenseInfo))
            {
                PrimaryContactTextBox.Text = licenseInfo.PrimaryContact;
                CompanyTextBox.Text = licenseInfo.Company;
                SerialNumberTextBox.Text = licenseInfo.SerialNumber;
                AddressOneTextBox.Text = licenseInfo.AddressOne;
                AddressTwoTextBox.Text = licenseInfo.AddressTwo;
                CityTextBox.Text = licenseInfo.City;
                CountyTextBox.Text = licenseInfo.County;
                PostCodeTextBox.Text = licenseInfo.PostCode;
                PhoneTextBox.Text = licenseInfo.ContactPhone;
                EmailTextBox.Text = licenseInfo.ContactEmail;
                CountryTextBox.Text = licenseInfo.Country;
                chkBoxMailList.Checked = licenseInfo.RegisterMailList;
            }

            // load license
            SetLicense();

            // hide and show buttons based on whether
            // the license is activated
            bool isActivated = false;
            // With no license loaded the provider is not asked at all, and the form is treated as
            // not activated.
            if (_license != null)
            {
                isActivated = _licenseProvider.IsActivated;
            }

            ActivateButton.Enabled = !isActivated;
            PrimaryContactTextBox.Enabled = !isActivated;
            CompanyTextBox.Enabled = !isActivated;
            SerialNumberTextBox.Enabled = !isActivated;
            SaveButton.Enabled = !isActivated;
            DeactivateLicense.Enabled = isActivated;

            AddressTwoTextBox.Enabled = !isActivated;
            AddressOneTextBox.Enabled = !isActivated;
            CityTextBox.Enabled = !isActivated;
            CountyTextBox.Enabled = !isActivated;
            PostCodeTextBox.Enabled = !isActivated;
            PhoneTextBox.Enabled = !isActivated;
            EmailTextBox.Enabled = !isActivated;
            CountryTextBox.Enabled = !isActivated;
            chkBoxMailList.Enabled = !isActivated;
            GetLicenseButton.Enabled = !isActivated;

            // This setting is overridden by EnableLicenseExtend at the end of Reload, which
            // enables this button only when extension is allowed.
            GetHashKeyButton.Enabled = isActivated;

            // display the license information
            if (!isActivated) LicenseStatusLabel.Text = "Requiring Activation / Trial";
            if (isActivated) LicenseStatusLabel.Text = "Activated";

            // There are three cases. Not activated with a license shows the expiry of feature 1,
            // or "Unknown" when that feature is absent. No license shows "License Expired".
            // Activated shows "Never Expires".
            if (!isActivated && _license != null)
            {
                ExpriyLabel.Text = SKM.V3.ExtensionMethods.HasFeature(_license, 1) == null ?
                    "Unknown" : SKM.V3.ExtensionMethods.HasFeature(_license, 1).Expires.ToShortDateString();
            }
            else if (_license == null)
            {
                ExpriyLabel.Text = "License Expired";
            }
            else
            {
                ExpriyLabel.Text = "Never Expires";
            }

            DisplayLicencedFeatures();
            DisplayIntegrationCount();
            EnableLicenseExtend();
        }
        /// <summary>
        /// Runs last in Reload, so its decision on PurchaseButton and GetHashKeyButton wins over
        /// the earlier assignments. Both buttons are disabled when the provider or its restrictor
        /// is null.
        /// </summary>
        private void EnableLicenseExtend()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var extendable = _licenseProvider != null && _licenseProvider.Restrictor != null && _licenseProvider.Restrictor.AllowExtend;
                PurchaseButton.Enabled = extendable;
                GetHashKeyButton.Enabled = extendable;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Splits the feature names across two labels, filling the left column first. For example,
        /// 5 features give half = 3, so features 0 to 2 go left and 3 to 4 go right. No features
        /// leave both labels empty.
        /// </summary>
        private void DisplayLicencedFeatures()
        {
            FeaturesLabel.Text = String.Empty;
            FeaturesLabel2.Text = String.Empty;

            if (_license != null)
            {
                var features = _licenseProvider.Features();

                // The decimal cast keeps the fraction before rounding up. Integer division would
                // give 5 / 2 = 2, leaving the left column shorter than the right.
                int half = (int)Math.Ceiling((decimal)features.Count / 2);
                for (int i = 0; i < half; i++)
                {
                    FeaturesLabel.Text += features[i] += Environment.NewLine;
                }

                for (int i = half; i < features.Count; i++)
                {
                    FeaturesLabel2.Text += features[i] += Environment.NewLine;
                }
            }
        }

        /// <summary>
        /// The maximum job count is shown only when a provider, a license, activation and a
        /// restrictor are all present; otherwise the label is blanked.
        /// </summary>
        private void DisplayIntegrationCount()
        {
            if (_licenseProvider != null && _licenseProvider.License != null && 
                _licenseProvider.IsActivated && _licenseProvider.Restrictor != null)
            {
                IntegrationCountLabel.Text = _licenseProvider.Restrictor.MaxJobs.ToString();
            }
            else
            {
                IntegrationCountLabel.Text = String.Empty;
            }
        }

        /// <summary>
        /// Any exception is swallowed. If the constructor throws, both fields keep their previous
        /// values. If Initialise throws, the new provider is stored but _license still holds the
        /// earlier key.
        /// </summary>
        private void SetLicense()
        {
            try
            {
                _licenseProvider = new LicenseProvider(_configurationServices);
                _licenseProvider.Initialise();

                // load the license
                _license = _licenseProvider.License;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each of these handlers cancels focus change and fails ValidateChildren when its box is
        /// empty after trimming.
        /// </summary>
        private void PrimaryContactTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(PrimaryContactTextBox, PrimaryContactLabel);
        }

        private void CompanyTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(CompanyTextBox, CompanyLabel);
        }

        private void AddressOneTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(AddressOneTextBox, AddressOneLabel);
        }

        private void CityTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(CityTextBox, CityLabel);
        }

        private void CountyTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(CountyTextBox, CountyLabel);
        }

        private void PostCodeTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(PostCodeTextBox, PostCodeLabel);
        }

        private void PhoneTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateFieldNotEmpty(PhoneTextBox, PhoneLabel);
        }

        /// <summary>
        /// Both checks always run. The email check runs second, so its label colour and tooltip
        /// replace those set by the empty check. For example, an empty box ends with the "not a
        /// valid email address" message.
        /// </summary>
        private void EmailTextBox_LostFocus(object sender, CancelEventArgs e)
        {
            bool notEmpty = ValidateFieldNotEmpty(EmailTextBox, EmailLabel);
            bool isEmail = ValidateFieldIsEmail(EmailTextBox, EmailLabel);
            e.Cancel = !notEmpty || !isEmail;
        }

        /// <summary>
        /// Writes the trimmed text back into the box, so whitespace-only input becomes empty and
        /// fails the check.
        /// </summary>
        private bool ValidateFieldNotEmpty(TextBox textBox, Label label)
        {
            var text = textBox.Text.Trim();
            textBox.Text = text;
            if (String.IsNullOrEmpty(text))
            {
                MarkInvalid(label, textBox, "This field is mandatory");
                return false;
            }
            else
            {
                MarkValid(label, textBox);
                return true;
            }
        }

        /// <summary>
        /// Only boxes whose Tag is "email", in any letter case, are checked; the designer sets this
        /// tag on EmailTextBox. A box with any other tag gets false without being marked.
        /// </summary>
        private bool ValidateFieldIsEmail(TextBox textBox, Label label)
        {
            if (textBox.Tag?.ToString().ToLower() == "email")
            {
                if (!IsValidEmail(textBox.Text))
                {
                    MarkInvalid(label, textBox, "This is not a valid email address.");
                    return false;
                }
                else
                {
                    MarkValid(label, textBox);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the label red and attaches a balloon tooltip with the message. The zero initial
        /// delay makes the tooltip show as soon as the pointer rests on the box.
        /// </summary>
        private void MarkInvalid(Label label, TextBox textBox, string message)
        {
            label.ForeColor = System.Drawing.Color.Red;
            ValidationToolTip.IsBalloon = true;
            ValidationToolTip.SetToolTip(textBox, message);
            ValidationToolTip.InitialDelay = 0;
        }

        /// <summary>
        /// Passing null removes the tooltip text set by MarkInvalid for this box.
        /// </summary>
        private void MarkValid(Label label, TextBox textBox)
        {
            label.ForeColor = System.Drawing.Color.Black;
            ValidationToolTip.SetToolTip(textBox, null);
        }

        /// <summary>
        /// Relies on the MailAddress constructor throwing on input it cannot parse, including null
        /// or empty text. For example, "a@b" returns true and "ab" returns false.
        /// </summary>
        private static bool IsValidEmail(string inputEmail)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(inputEmail);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Normalises the serial to trimmed upper case as the box loses focus, and attaches the
        /// format check to its Validating event.
        /// </summary>
        private void InitialiseSerialNumberTextbox()
        {
            this.SerialNumberTextBox.LostFocus += (s, e) =>
            {
                this.SerialNumberTextBox.Text = this.SerialNumberTextBox.Text.Trim().ToUpperInvariant();
            };

            this.SerialNumberTextBox.Validating += SerialNumberTextBox_Validating;

        }

        /// <summary>
        /// Numbers the registration fields first and then the action buttons, from 1 to 19 in the
        /// order listed. Controls not listed keep their designer TabIndex.
        /// </summary>
        private void SetupTabOrder()
        {
            int idx = 0;

            // registration details
            SetTabOrder(SerialNumberTextBox, ++idx);
            SetTabOrder(GetLicenseButton, ++idx);
            SetTabOrder(CompanyTextBox, ++idx);
            SetTabOrder(AddressOneTextBox, ++idx);
            SetTabOrder(AddressTwoTextBox, ++idx);
            SetTabOrder(CityTextBox, ++idx);
            SetTabOrder(CountyTextBox, ++idx);
            SetTabOrder(PostCodeTextBox, ++idx);
            SetTabOrder(CountryTextBox, ++idx);
            SetTabOrder(PrimaryContactTextBox, ++idx);
            SetTabOrder(PhoneTextBox, ++idx);
            SetTabOrder(EmailTextBox, ++idx);
            SetTabOrder(chkBoxMailList, ++idx);

            SetTabOrder(SaveButton, ++idx);
            SetTabOrder(ActivateButton, ++idx);
            SetTabOrder(DeactivateLicense, ++idx);
            SetTabOrder(PurchaseButton, ++idx);
            SetTabOrder(RefreshButton, ++idx);
            SetTabOrder(GetHashKeyButton, ++idx);
        }

        private void SetTabOrder(Control ctl, int idx)
        {
            ctl.TabIndex = idx;
        }

#region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private Button ActivateButton;
        private Button SaveButton;
        private TextBox PrimaryContactTextBox;
        private TextBox SerialNumberTextBox;
        private TextBox CompanyTextBox;
        private Label PrimaryContactLabel;
        private Label CompanyLabel;
        private Label SerialNumberLabel;
        private Button DeactivateLicense;
        private GroupBox groupBox1;
        private Label label4;
        private Label FeaturesLabel;
        private Label label2;
        private Label label1;
        private Label ExpriyLabel;
        private Label LicenseStatusLabel;
        private Label FeaturesLabel2;
        private TextBox AddressOneTextBox;
        private Label AddressOneLabel;
        private TextBox AddressTwoTextBox;
        private Label AddressTwoLabel;
        private TextBox CityTextBox;
        private Label CityLabel;
        private TextBox CountyTextBox;
        private Label CountyLabel;
        private TextBox PostCodeTextBox;
        private Label PostCodeLabel;
        private TextBox PhoneTextBox;
        private Label PhoneLabel;
        private TextBox EmailTextBox;
        private Label EmailLabel;
        private ToolTip ValidationToolTip;
        private Label CountryLabel;
        private TextBox CountryTextBox;
        private CheckBox chkBoxMailList;
        private Label label3;
        private Label label5;
        private Button PurchaseButton;
        private Button RefreshButton;
        private Label label6;
        private Label IntegrationCountLabel;
        private Button GetLicenseButton;
        private Button GetHashKeyButton;

        /// <summary>
        /// Disposes the designer's component container, which owns ValidationToolTip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Activate, Save, Deactivate and several fields start disabled until
        /// Reload sets their real state. Click handlers for the buttons other than
        /// GetLicenseButton, and the form's Load handler, are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseInfo));
            ActivateButton = new Button();
            SaveButton = new Button();
            PrimaryContactTextBox = new TextBox();
            SerialNumberTextBox = new TextBox();
            CompanyTextBox = new TextBox();
            PrimaryContactLabel = new Label();
            CompanyLabel = new Label();
            SerialNumberLabel = new Label();
            DeactivateLicense = new Button();
            groupBox1 = new GroupBox();
            IntegrationCountLabel = new Label();
            label6 = new Label();
            FeaturesLabel2 = new Label();
            label4 = new Label();
            FeaturesLabel = new Label();
            label2 = new Label();
            label1 = new Label();
            ExpriyLabel = new Label();
            LicenseStatusLabel = new Label();
            AddressOneTextBox = new TextBox();
            AddressOneLabel = new Label();
            AddressTwoTextBox = new TextBox();
            AddressTwoLabel = new Label();
            CityTextBox = new TextBox();
            CityLabel = new Label();
            CountyTextBox = new TextBox();
            CountyLabel = new Label();
            PostCodeTextBox = new TextBox();
            PostCodeLabel = new Label();
            PhoneTextBox = new TextBox();
            PhoneLabel = new Label();
            EmailTextBox = new TextBox();
            EmailLabel = new Label();
            ValidationToolTip = new ToolTip(components);
            GetLicenseButton = new Button();
            CountryLabel = new Label();
            CountryTextBox = new TextBox();
            chkBoxMailList = new CheckBox();
            label3 = new Label();
            label5 = new Label();
            PurchaseButton = new Button();
            RefreshButton = new Button();
            GetHashKeyButton = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // ActivateButton
            // 
            ActivateButton.Enabled = false;
            ActivateButton.Location = new System.Drawing.Point(88, 425);
            ActivateButton.Name = "ActivateButton";
            ActivateButton.Size = new System.Drawing.Size(70, 23);
            ActivateButton.TabIndex = 13;
            ActivateButton.Text = "Activate License";
            ActivateButton.UseVisualStyleBackColor = true;
            ActivateButton.Click += ActivateButton_Click;
            // 
            // SaveButton
            // 
            SaveButton.Enabled = false;
            SaveButton.Location = new System.Drawing.Point(12, 425);
            SaveButton.Name = "SaveButton";
            SaveButton.Size = new System.Drawing.Size(70, 23);
            SaveButton.TabIndex = 12;
            SaveButton.Text = "Save";
            SaveButton.UseVisualStyleBackColor = true;
            SaveButton.Click += RegistrationButton_Click;
            // 
            // PrimaryContactTextBox
            // 
            PrimaryContactTextBox.Enabled = false;
            PrimaryContactTextBox.Location = new System.Drawing.Point(118, 175);
            PrimaryContactTextBox.Name = "PrimaryContactTextBox";
            PrimaryContactTextBox.Size = new System.Drawing.Size(326, 20);
            PrimaryContactTextBox.TabIndex = 2;
            PrimaryContactTextBox.Tag = "";
            // 
            // SerialNumberTextBox
            // 
            SerialNumberTextBox.Enabled = false;
            SerialNumberTextBox.Location = new System.Drawing.Point(116, 14);
            SerialNumberTextBox.Name = "SerialNumberTextBox";
            SerialNumberTextBox.Size = new System.Drawing.Size(299, 20);
            SerialNumberTextBox.TabIndex = 1;
            // 
            // CompanyTextBox
            // 
            CompanyTextBox.Enabled = false;
            CompanyTextBox.Location = new System.Drawing.Point(116, 40);
            CompanyTextBox.Name = "CompanyTextBox";
            CompanyTextBox.Size = new System.Drawing.Size(327, 20);
            CompanyTextBox.TabIndex = 3;
            // 
            // PrimaryContactLabel
            // 
            PrimaryContactLabel.AutoSize = true;
            PrimaryContactLabel.CausesValidation = false;
            PrimaryContactLabel.Location = new System.Drawing.Point(11, 178);
            PrimaryContactLabel.Name = "PrimaryContactLabel";
            PrimaryContactLabel.Size = new System.Drawing.Size(88, 13);
            PrimaryContactLabel.TabIndex = 30;
            PrimaryContactLabel.Text = "Primary Contact *";
            // 
            // CompanyLabel
            // 
            CompanyLabel.AutoSize = true;
            CompanyLabel.CausesValidation = false;
            CompanyLabel.Location = new System.Drawing.Point(12, 45);
            CompanyLabel.Name = "CompanyLabel";
            CompanyLabel.Size = new System.Drawing.Size(58, 13);
            CompanyLabel.TabIndex = 31;
            CompanyLabel.Text = "Company *";
            // 
            // SerialNumberLabel
            // 
            SerialNumberLabel.AutoSize = true;
            SerialNumberLabel.CausesValidation = false;
            SerialNumberLabel.Location = new System.Drawing.Point(9, 17);
            SerialNumberLabel.Name = "SerialNumberLabel";
            SerialNumberLabel.Size = new System.Drawing.Size(80, 13);
            SerialNumberLabel.TabIndex = 32;
            SerialNumberLabel.Text = "Serial Number *";
            // 
            // DeactivateLicense
            // 
            DeactivateLicense.Enabled = false;
            DeactivateLicense.Location = new System.Drawing.Point(164, 425);
            DeactivateLicense.Name = "DeactivateLicense";
            DeactivateLicense.Size = new System.Drawing.Size(70, 23);
            DeactivateLicense.TabIndex = 37;
            DeactivateLicense.Text = "Deactivate";
            DeactivateLicense.UseVisualStyleBackColor = true;
            DeactivateLicense.Click += DeactivateLicense_Click;
            // 
            // groupBox1
            // 
            groupBox1.CausesValidation = false;
            groupBox1.Controls.Add(IntegrationCountLabel);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(FeaturesLabel2);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(FeaturesLabel);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(ExpriyLabel);
            groupBox1.Controls.Add(LicenseStatusLabel);
            groupBox1.Location = new System.Drawing.Point(11, 279);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(432, 140);
            groupBox1.TabIndex = 38;
            groupBox1.TabStop = false;
            // 
            // IntegrationCountLabel
            // 
            IntegrationCountLabel.AutoSize = true;
            IntegrationCountLabel.CausesValidation = false;
            IntegrationCountLabel.Location = new System.Drawing.Point(363, 41);
            IntegrationCountLabel.Name = "IntegrationCountLabel";
            IntegrationCountLabel.Size = new System.Drawing.Size(111, 13);
            IntegrationCountLabel.TabIndex = 45;
            IntegrationCountLabel.Text = "IntegrationCountLabel";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.CausesValidation = false;
            label6.Location = new System.Drawing.Point(269, 41);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(88, 13);
            label6.TabIndex = 44;
            label6.Text = "Integration Count";
            // 
            // FeaturesLabel2
            // 
            FeaturesLabel2.AutoSize = true;
            FeaturesLabel2.CausesValidation = false;
            FeaturesLabel2.Location = new System.Drawing.Point(269, 66);
            FeaturesLabel2.Name = "FeaturesLabel2";
            FeaturesLabel2.Size = new System.Drawing.Size(80, 13);
            FeaturesLabel2.TabIndex = 43;
            FeaturesLabel2.Text = "FeaturesLabel2";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.CausesValidation = false;
            label4.Location = new System.Drawing.Point(7, 66);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(48, 13);
            label4.TabIndex = 42;
            label4.Text = "Features";
            // 
            // FeaturesLabel
            // 
            FeaturesLabel.AutoSize = true;
            FeaturesLabel.CausesValidation = false;
            FeaturesLabel.Location = new System.Drawing.Point(93, 66);
            FeaturesLabel.Name = "FeaturesLabel";
            FeaturesLabel.Size = new System.Drawing.Size(74, 13);
            FeaturesLabel.TabIndex = 41;
            FeaturesLabel.Text = "FeaturesLabel";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.CausesValidation = false;
            label2.Location = new System.Drawing.Point(7, 41);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(41, 13);
            label2.TabIndex = 40;
            label2.Text = "Expires";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.CausesValidation = false;
            label1.Location = new System.Drawing.Point(7, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(77, 13);
            label1.TabIndex = 39;
            label1.Text = "License Status";
            // 
            // ExpriyLabel
            // 
            ExpriyLabel.AutoSize = true;
            ExpriyLabel.CausesValidation = false;
            ExpriyLabel.Location = new System.Drawing.Point(93, 41);
            ExpriyLabel.Name = "ExpriyLabel";
            ExpriyLabel.Size = new System.Drawing.Size(61, 13);
            ExpriyLabel.TabIndex = 38;
            ExpriyLabel.Text = "ExpiryLabel";
            // 
            // LicenseStatusLabel
            // 
            LicenseStatusLabel.AutoSize = true;
            LicenseStatusLabel.CausesValidation = false;
            LicenseStatusLabel.Location = new System.Drawing.Point(93, 16);
            LicenseStatusLabel.Name = "LicenseStatusLabel";
            LicenseStatusLabel.Size = new System.Drawing.Size(100, 13);
            LicenseStatusLabel.TabIndex = 37;
            LicenseStatusLabel.Text = "LicenseStatusLabel";
            // 
            // AddressOneTextBox
            // 
            AddressOneTextBox.Location = new System.Drawing.Point(117, 68);
            AddressOneTextBox.Name = "AddressOneTextBox";
            AddressOneTextBox.Size = new System.Drawing.Size(327, 20);
            AddressOneTextBox.TabIndex = 4;
            // 
            // AddressOneLabel
            // 
            AddressOneLabel.AutoSize = true;
            AddressOneLabel.CausesValidation = false;
            AddressOneLabel.Location = new System.Drawing.Point(12, 71);
            AddressOneLabel.Name = "AddressOneLabel";
            AddressOneLabel.Size = new System.Drawing.Size(84, 13);
            AddressOneLabel.TabIndex = 40;
            AddressOneLabel.Text = "Address Line 1 *";
            // 
            // AddressTwoTextBox
            // 
            AddressTwoTextBox.Location = new System.Drawing.Point(117, 95);
            AddressTwoTextBox.Name = "AddressTwoTextBox";
            AddressTwoTextBox.Size = new System.Drawing.Size(327, 20);
            AddressTwoTextBox.TabIndex = 5;
            // 
            // AddressTwoLabel
            // 
            AddressTwoLabel.AutoSize = true;
            AddressTwoLabel.CausesValidation = false;
            AddressTwoLabel.Location = new System.Drawing.Point(12, 98);
            AddressTwoLabel.Name = "AddressTwoLabel";
            AddressTwoLabel.Size = new System.Drawing.Size(77, 13);
            AddressTwoLabel.TabIndex = 42;
            AddressTwoLabel.Text = "Address Line 2";
            // 
            // CityTextBox
            // 
            CityTextBox.Location = new System.Drawing.Point(117, 122);
            CityTextBox.Name = "CityTextBox";
            CityTextBox.Size = new System.Drawing.Size(139, 20);
            CityTextBox.TabIndex = 6;
            // 
            // CityLabel
            // 
            CityLabel.AutoSize = true;
            CityLabel.CausesValidation = false;
            CityLabel.Location = new System.Drawing.Point(12, 125);
            CityLabel.Name = "CityLabel";
            CityLabel.Size = new System.Drawing.Size(31, 13);
            CityLabel.TabIndex = 44;
            CityLabel.Text = "City *";
            // 
            // CountyTextBox
            // 
            CountyTextBox.Location = new System.Drawing.Point(344, 122);
            CountyTextBox.Name = "CountyTextBox";
            CountyTextBox.Size = new System.Drawing.Size(100, 20);
            CountyTextBox.TabIndex = 7;
            // 
            // CountyLabel
            // 
            CountyLabel.AutoSize = true;
            CountyLabel.CausesValidation = false;
            CountyLabel.Location = new System.Drawing.Point(261, 125);
            CountyLabel.Name = "CountyLabel";
            CountyLabel.Size = new System.Drawing.Size(77, 13);
            CountyLabel.TabIndex = 46;
            CountyLabel.Text = "State/County *";
            // 
            // PostCodeTextBox
            // 
            PostCodeTextBox.Location = new System.Drawing.Point(117, 149);
            PostCodeTextBox.Name = "PostCodeTextBox";
            PostCodeTextBox.Size = new System.Drawing.Size(138, 20);
            PostCodeTextBox.TabIndex = 8;
            // 
            // PostCodeLabel
            // 
            PostCodeLabel.AutoSize = true;
            PostCodeLabel.CausesValidation = false;
            PostCodeLabel.Location = new System.Drawing.Point(12, 152);
            PostCodeLabel.Name = "PostCodeLabel";
            PostCodeLabel.Size = new System.Drawing.Size(83, 13);
            PostCodeLabel.TabIndex = 48;
            PostCodeLabel.Text = "Zip/Post Code *";
            // 
            // PhoneTextBox
            // 
            PhoneTextBox.Location = new System.Drawing.Point(119, 201);
            PhoneTextBox.Name = "PhoneTextBox";
            PhoneTextBox.Size = new System.Drawing.Size(325, 20);
            PhoneTextBox.TabIndex = 10;
            // 
            // PhoneLabel
            // 
            PhoneLabel.AutoSize = true;
            PhoneLabel.CausesValidation = false;
            PhoneLabel.Location = new System.Drawing.Point(13, 204);
            PhoneLabel.Name = "PhoneLabel";
            PhoneLabel.Size = new System.Drawing.Size(85, 13);
            PhoneLabel.TabIndex = 50;
            PhoneLabel.Text = "Contact Phone *";
            // 
            // EmailTextBox
            // 
            EmailTextBox.Location = new System.Drawing.Point(119, 228);
            EmailTextBox.Name = "EmailTextBox";
            EmailTextBox.Size = new System.Drawing.Size(325, 20);
            EmailTextBox.TabIndex = 11;
            EmailTextBox.Tag = "email";
            // 
            // EmailLabel
            // 
            EmailLabel.AutoSize = true;
            EmailLabel.CausesValidation = false;
            EmailLabel.Location = new System.Drawing.Point(13, 231);
            EmailLabel.Name = "EmailLabel";
            EmailLabel.Size = new System.Drawing.Size(79, 13);
            EmailLabel.TabIndex = 52;
            EmailLabel.Text = "Contact Email *";
            // 
            // GetLicenseButton
            // 
            GetLicenseButton.Image = (Image)resources.GetObject("GetLicenseButton.Image");
            GetLicenseButton.Location = new System.Drawing.Point(419, 13);
            GetLicenseButton.Margin = new Padding(1);
            GetLicenseButton.Name = "GetLicenseButton";
            GetLicenseButton.Size = new System.Drawing.Size(24, 22);
            GetLicenseButton.TabIndex = 59;
            ValidationToolTip.SetToolTip(GetLicenseButton, "Get license data.");
            GetLicenseButton.UseVisualStyleBackColor = true;
            // 
            // CountryLabel
            // 
            CountryLabel.AutoSize = true;
            CountryLabel.Location = new System.Drawing.Point(261, 151);
            CountryLabel.Name = "CountryLabel";
            CountryLabel.Size = new System.Drawing.Size(50, 13);
            CountryLabel.TabIndex = 53;
            CountryLabel.Text = "Country *";
            // 
            // CountryTextBox
            // 
            CountryTextBox.Location = new System.Drawing.Point(317, 148);
            CountryTextBox.Name = "CountryTextBox";
            CountryTextBox.Size = new System.Drawing.Size(127, 20);
            CountryTextBox.TabIndex = 9;
            // 
            // chkBoxMailList
            // 
            chkBoxMailList.AutoSize = true;
            chkBoxMailList.Checked = true;
            chkBoxMailList.CheckState = CheckState.Checked;
            chkBoxMailList.Location = new System.Drawing.Point(119, 262);
            chkBoxMailList.Name = "chkBoxMailList";
            chkBoxMailList.Size = new System.Drawing.Size(15, 14);
            chkBoxMailList.TabIndex = 55;
            chkBoxMailList.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.CausesValidation = false;
            label3.Location = new System.Drawing.Point(13, 263);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(97, 13);
            label3.TabIndex = 54;
            label3.Text = "Add To Mailing List";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.CausesValidation = false;
            label5.Location = new System.Drawing.Point(142, 262);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(218, 13);
            label5.TabIndex = 56;
            label5.Text = "(We won't bombard you with endless emails.)";
            // 
            // PurchaseButton
            // 
            PurchaseButton.Location = new System.Drawing.Point(268, 425);
            PurchaseButton.Name = "PurchaseButton";
            PurchaseButton.Size = new System.Drawing.Size(70, 23);
            PurchaseButton.TabIndex = 57;
            PurchaseButton.Text = "Purchase";
            PurchaseButton.UseVisualStyleBackColor = true;
            PurchaseButton.Click += PurchaseButton_Click;
            // 
            // RefreshButton
            // 
            RefreshButton.Location = new System.Drawing.Point(344, 425);
            RefreshButton.Name = "RefreshButton";
            RefreshButton.Size = new System.Drawing.Size(70, 23);
            RefreshButton.TabIndex = 58;
            RefreshButton.Text = "Refresh";
            RefreshButton.UseVisualStyleBackColor = true;
            RefreshButton.Click += RefreshButton_Click;
            // 
            // GetHashKeyButton
            // 
            GetHashKeyButton.Location = new System.Drawing.Point(419, 425);
            GetHashKeyButton.Name = "GetHashKeyButton";
            GetHashKeyButton.Size = new System.Drawing.Size(25, 23);
            GetHashKeyButton.TabIndex = 60;
            GetHashKeyButton.Text = "🔑";
            GetHashKeyButton.UseVisualStyleBackColor = true;
            GetHashKeyButton.Click += GetHashKeyButton_Click;
            // 
            // LicenseInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(456, 460);
            Controls.Add(GetHashKeyButton);
            Controls.Add(GetLicenseButton);
            Controls.Add(RefreshButton);
            Controls.Add(PurchaseButton);
            Controls.Add(label5);
            Controls.Add(chkBoxMailList);
            Controls.Add(label3);
            Controls.Add(PrimaryContactTextBox);
            Controls.Add(PrimaryContactLabel);
            Controls.Add(CountryTextBox);
            Controls.Add(EmailLabel);
            Controls.Add(CountryLabel);
            Controls.Add(PostCodeLabel);
            Controls.Add(SerialNumberLabel);
            Controls.Add(EmailTextBox);
            Controls.Add(SerialNumberTextBox);
            Controls.Add(PostCodeTextBox);
            Controls.Add(PhoneLabel);
            Controls.Add(CountyLabel);
            Controls.Add(CountyTextBox);
            Controls.Add(PhoneTextBox);
            Controls.Add(CityLabel);
            Controls.Add(CityTextBox);
            Controls.Add(AddressTwoLabel);
            Controls.Add(AddressTwoTextBox);
            Controls.Add(AddressOneLabel);
            Controls.Add(AddressOneTextBox);
            Controls.Add(groupBox1);
            Controls.Add(DeactivateLicense);
            Controls.Add(CompanyLabel);
            Controls.Add(CompanyTextBox);
            Controls.Add(SaveButton);
            Controls.Add(ActivateButton);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "LicenseInfo";
            Text = "License";
            Load += LicenseInfo_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}

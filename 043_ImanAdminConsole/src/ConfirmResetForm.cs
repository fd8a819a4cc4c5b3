/*
 * Asks for confirmation of a destructive reset by having the operator type the database name. The
 * Reset button starts disabled and is enabled only while the typed text matches; the choice is
 * returned through DialogResult as OK or Cancel.
 */
using System;
using System.Windows.Forms;

namespace ImanAdminConsole
{
    public partial class ConfirmResetForm : Form
    {
        private readonly string _databaseName;

        public ConfirmResetForm(string databaseName)
        {
            _databaseName = databaseName;
            InitializeComponent();

            promptLabel.Text = "Type the database name (" + databaseName + ") to confirm.";

            confirmTextBox.TextChanged += delegate
            {
                // This runs on every edit, so deleting a character disables Reset again.
                resetButton.Enabled = IsConfirmed(confirmTextBox.Text, databaseName);
            };

            resetButton.Click += delegate
            {
                DialogResult = DialogResult.OK;
                Close();
            };

            cancelButton.Click += delegate
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }

        public static bool IsConfirmed(string typed, string databaseName)
        {
            // Surrounding spaces and letter case are ignored, so " SALES " matches "Sales".
            return string.Equals(typed?.Trim(), databaseName, StringComparison.OrdinalIgnoreCase);
        }
    }
}

/*
 * Shows a recovery code once, in a read-only box, and keeps OK disabled until the operator ticks
 * the box saying the code is recorded. The title bar has no control box. A warning naming accounts
 * that could not be granted key access appears only when that list has entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ImanAdminConsole
{
    public partial class RecoveryCodeForm : Form
    {
        public RecoveryCodeForm(string title, string recoveryCode, IReadOnlyList<string> unresolvedReaders)
        {
            InitializeComponent();

            Text = title;
            codeTextBox.Text = recoveryCode;
            warningLabel.Text = WarningFor(unresolvedReaders);
            // Hiding the empty label stops it from leaving a gap in the auto-sized layout.
            warningLabel.Visible = warningLabel.Text.Length > 0;

            copyButton.Click += CopyButton_Click;

            recordedCheckBox.CheckedChanged += delegate
            {
                okButton.Enabled = recordedCheckBox.Checked;
            };

            okButton.Click += delegate
            {
                Close();
            };
        }

        private static string WarningFor(IReadOnlyList<string> unresolvedReaders)
        {
            if (unresolvedReaders == null || unresolvedReaders.Count == 0)
                return string.Empty;

            // For accounts A and B this reads "...on this machine yet: A, B. Run Replace
            // certificate after creating them."
            return "These accounts could not be granted access to the key because they do not exist on this machine yet: " +
                   string.Join(", ", unresolvedReaders) +
                   ". Run Replace certificate after creating them.";
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(codeTextBox.Text);
        }
    }
}

/*
 * Shows report text read-only, with buttons to copy it or close; Escape also closes it through
 * CancelButton.
 */
using System.Windows.Forms;

namespace ImanAdminConsole
{
    public partial class ReportForm : Form
    {
        public ReportForm(string title, string report)
        {
            InitializeComponent();
            Text = title;
            reportTextBox.Text = report;
            // Puts the caret at the start with nothing selected.
            reportTextBox.Select(0, 0);
            this.copyButton.Click += (sender, e) => Clipboard.SetText(this.reportTextBox.Text);
            this.closeButton.Click += (sender, e) => this.Close();
        }
    }
}

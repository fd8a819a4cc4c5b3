namespace ImanAdminConsole
{
    partial class RecoveryCodeForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.Label introLabel;
        private System.Windows.Forms.TextBox codeTextBox;
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.TableLayoutPanel actionsPanel;
        private System.Windows.Forms.CheckBox recordedCheckBox;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button okButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            introLabel = new System.Windows.Forms.Label();
            codeTextBox = new System.Windows.Forms.TextBox();
            warningLabel = new System.Windows.Forms.Label();
            actionsPanel = new System.Windows.Forms.TableLayoutPanel();
            recordedCheckBox = new System.Windows.Forms.CheckBox();
            copyButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            layoutPanel.SuspendLayout();
            actionsPanel.SuspendLayout();
            SuspendLayout();
            //
            // layoutPanel
            //
            layoutPanel.AutoSize = true;
            layoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            layoutPanel.ColumnCount = 1;
            layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 560F));
            layoutPanel.Controls.Add(introLabel, 0, 0);
            layoutPanel.Controls.Add(codeTextBox, 0, 1);
            layoutPanel.Controls.Add(warningLabel, 0, 2);
            layoutPanel.Controls.Add(actionsPanel, 0, 3);
            layoutPanel.Location = new System.Drawing.Point(0, 0);
            layoutPanel.Name = "layoutPanel";
            layoutPanel.Padding = new System.Windows.Forms.Padding(12);
            layoutPanel.RowCount = 4;
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            layoutPanel.TabIndex = 0;
            //
            // introLabel
            //
            introLabel.AutoSize = true;
            introLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            introLabel.MaximumSize = new System.Drawing.Size(536, 0);
            introLabel.Name = "introLabel";
            introLabel.TabIndex = 0;
            introLabel.Text = "Record this recovery code and keep it somewhere safe, away from the server. It is shown once. It is the only way to move IMan's stored credentials to another server if this one is lost.";
            //
            // codeTextBox
            //
            codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            codeTextBox.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold);
            codeTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            codeTextBox.Name = "codeTextBox";
            codeTextBox.ReadOnly = true;
            codeTextBox.TabIndex = 1;
            codeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // warningLabel
            //
            warningLabel.AutoSize = true;
            warningLabel.ForeColor = System.Drawing.Color.DarkOrange;
            warningLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            warningLabel.MaximumSize = new System.Drawing.Size(536, 0);
            warningLabel.Name = "warningLabel";
            warningLabel.TabIndex = 2;
            //
            // actionsPanel
            //
            actionsPanel.AutoSize = true;
            actionsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            actionsPanel.ColumnCount = 3;
            actionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            actionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            actionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            actionsPanel.Controls.Add(recordedCheckBox, 0, 0);
            actionsPanel.Controls.Add(copyButton, 1, 0);
            actionsPanel.Controls.Add(okButton, 2, 0);
            actionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            actionsPanel.Margin = new System.Windows.Forms.Padding(0);
            actionsPanel.Name = "actionsPanel";
            actionsPanel.RowCount = 1;
            actionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            actionsPanel.TabIndex = 3;
            //
            // recordedCheckBox
            //
            recordedCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            recordedCheckBox.AutoSize = true;
            recordedCheckBox.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            recordedCheckBox.Name = "recordedCheckBox";
            recordedCheckBox.TabIndex = 0;
            recordedCheckBox.Text = "I have recorded this code in a safe place";
            recordedCheckBox.UseVisualStyleBackColor = true;
            //
            // copyButton
            //
            copyButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            copyButton.AutoSize = true;
            copyButton.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            copyButton.MinimumSize = new System.Drawing.Size(80, 28);
            copyButton.Name = "copyButton";
            copyButton.TabIndex = 1;
            copyButton.Text = "Copy";
            copyButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            okButton.AutoSize = true;
            okButton.Enabled = false;
            okButton.Margin = new System.Windows.Forms.Padding(0);
            okButton.MinimumSize = new System.Drawing.Size(100, 28);
            okButton.Name = "okButton";
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            //
            // RecoveryCodeForm
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(560, 200);
            ControlBox = false;
            Controls.Add(layoutPanel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RecoveryCodeForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Recovery code";
            layoutPanel.ResumeLayout(false);
            layoutPanel.PerformLayout();
            actionsPanel.ResumeLayout(false);
            actionsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

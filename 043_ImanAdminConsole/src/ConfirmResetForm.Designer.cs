namespace ImanAdminConsole
{
    partial class ConfirmResetForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel rootPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox confirmTextBox;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button cancelButton;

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
            rootPanel = new System.Windows.Forms.TableLayoutPanel();
            buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            warningLabel = new System.Windows.Forms.Label();
            promptLabel = new System.Windows.Forms.Label();
            confirmTextBox = new System.Windows.Forms.TextBox();
            resetButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            rootPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            //
            // rootPanel
            //
            rootPanel.AutoSize = true;
            rootPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            rootPanel.ColumnCount = 1;
            rootPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            rootPanel.Controls.Add(warningLabel, 0, 0);
            rootPanel.Controls.Add(promptLabel, 0, 1);
            rootPanel.Controls.Add(confirmTextBox, 0, 2);
            rootPanel.Controls.Add(buttonPanel, 0, 3);
            rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            rootPanel.Name = "rootPanel";
            rootPanel.Padding = new System.Windows.Forms.Padding(12);
            rootPanel.RowCount = 4;
            rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            rootPanel.TabIndex = 0;
            //
            // warningLabel
            //
            warningLabel.AutoSize = true;
            warningLabel.ForeColor = System.Drawing.Color.Firebrick;
            warningLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            warningLabel.MaximumSize = new System.Drawing.Size(536, 0);
            warningLabel.Name = "warningLabel";
            warningLabel.TabIndex = 0;
            warningLabel.Text = "Reset throws away the current key hierarchy. Every credential protected with it - system connector passwords, FTP, mail, OAuth, web service tokens, cloud file system configurations - will be blanked and must be re-entered. Job files will ask for their connection strings and passwords when next opened.\r\n\r\nUse Recover instead if you still have the recovery code. There is no way back from Reset.";
            //
            // promptLabel
            //
            promptLabel.AutoSize = true;
            promptLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            promptLabel.MaximumSize = new System.Drawing.Size(536, 0);
            promptLabel.Name = "promptLabel";
            promptLabel.TabIndex = 1;
            //
            // confirmTextBox
            //
            confirmTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            confirmTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            confirmTextBox.Name = "confirmTextBox";
            confirmTextBox.TabIndex = 2;
            //
            // buttonPanel
            //
            buttonPanel.AutoSize = true;
            buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(resetButton);
            buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            buttonPanel.Margin = new System.Windows.Forms.Padding(0);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.TabIndex = 3;
            //
            // resetButton
            //
            resetButton.AutoSize = true;
            resetButton.Enabled = false;
            resetButton.MinimumSize = new System.Drawing.Size(100, 28);
            resetButton.Name = "resetButton";
            resetButton.TabIndex = 3;
            resetButton.Text = "Reset";
            resetButton.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            cancelButton.AutoSize = true;
            cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            cancelButton.MinimumSize = new System.Drawing.Size(100, 28);
            cancelButton.Name = "cancelButton";
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            //
            // ConfirmResetForm
            //
            AcceptButton = resetButton;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(560, 222);
            Controls.Add(rootPanel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfirmResetForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Reset key hierarchy";
            rootPanel.ResumeLayout(false);
            rootPanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            buttonPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

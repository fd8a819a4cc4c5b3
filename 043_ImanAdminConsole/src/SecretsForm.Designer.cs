namespace ImanAdminConsole
{
    partial class SecretsForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            rootPanel = new TableLayoutPanel();
            headerPanel = new TableLayoutPanel();
            statePanel = new FlowLayoutPanel();
            databaseLabel = new Label();
            stateCaptionLabel = new Label();
            stateLabel = new Label();
            detailLabel = new Label();
            scanScriptsButton = new Button();
            operationsGroupBox = new GroupBox();
            operationsPanel = new TableLayoutPanel();
            replaceButton = new Button();
            replaceInfoLabel = new Label();
            reissueButton = new Button();
            reissueInfoLabel = new Label();
            rekeyButton = new Button();
            rekeyInfoLabel = new Label();
            recoverGroupBox = new GroupBox();
            recoverPanel = new TableLayoutPanel();
            recoverInfoLabel = new Label();
            recoveryCodeLabel = new Label();
            recoveryCodeTextBox = new TextBox();
            recoverButton = new Button();
            resetGroupBox = new GroupBox();
            resetPanel = new TableLayoutPanel();
            resetInfoLabel = new Label();
            resetButton = new Button();
            footerPanel = new TableLayoutPanel();
            notAdminLabel = new Label();
            closeButton = new Button();
            rootPanel.SuspendLayout();
            headerPanel.SuspendLayout();
            statePanel.SuspendLayout();
            operationsGroupBox.SuspendLayout();
            operationsPanel.SuspendLayout();
            recoverGroupBox.SuspendLayout();
            recoverPanel.SuspendLayout();
            resetGroupBox.SuspendLayout();
            resetPanel.SuspendLayout();
            footerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // rootPanel
            // 
            rootPanel.AutoSize = true;
            rootPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            rootPanel.ColumnCount = 1;
            rootPanel.ColumnStyles.Add(new ColumnStyle());
            rootPanel.Controls.Add(headerPanel, 0, 0);
            rootPanel.Controls.Add(operationsGroupBox, 0, 1);
            rootPanel.Controls.Add(recoverGroupBox, 0, 2);
            rootPanel.Controls.Add(resetGroupBox, 0, 3);
            rootPanel.Controls.Add(footerPanel, 0, 4);
            rootPanel.Dock = DockStyle.Fill;
            rootPanel.Name = "rootPanel";
            rootPanel.Padding = new Padding(12);
            rootPanel.RowCount = 5;
            rootPanel.RowStyles.Add(new RowStyle());
            rootPanel.RowStyles.Add(new RowStyle());
            rootPanel.RowStyles.Add(new RowStyle());
            rootPanel.RowStyles.Add(new RowStyle());
            rootPanel.RowStyles.Add(new RowStyle());
            rootPanel.TabIndex = 0;
            // 
            // headerPanel
            // 
            headerPanel.AutoSize = true;
            headerPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            headerPanel.ColumnCount = 2;
            headerPanel.ColumnStyles.Add(new ColumnStyle());
            headerPanel.ColumnStyles.Add(new ColumnStyle());
            headerPanel.Controls.Add(databaseLabel, 0, 0);
            headerPanel.Controls.Add(statePanel, 0, 1);
            headerPanel.Controls.Add(detailLabel, 0, 2);
            headerPanel.Controls.Add(scanScriptsButton, 1, 1);
            headerPanel.Dock = DockStyle.Fill;
            headerPanel.Name = "headerPanel";
            headerPanel.RowCount = 3;
            headerPanel.RowStyles.Add(new RowStyle());
            headerPanel.RowStyles.Add(new RowStyle());
            headerPanel.RowStyles.Add(new RowStyle());
            headerPanel.TabIndex = 0;
            // 
            // databaseLabel
            // 
            databaseLabel.AutoSize = true;
            databaseLabel.Margin = new Padding(0, 0, 0, 6);
            databaseLabel.Name = "databaseLabel";
            databaseLabel.TabIndex = 0;
            databaseLabel.Text = "Database:";
            // 
            // statePanel
            // 
            statePanel.AutoSize = true;
            statePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            statePanel.Controls.Add(stateCaptionLabel);
            statePanel.Controls.Add(stateLabel);
            statePanel.Margin = new Padding(0, 0, 0, 6);
            statePanel.Name = "statePanel";
            statePanel.TabIndex = 1;
            statePanel.WrapContents = false;
            // 
            // stateCaptionLabel
            // 
            stateCaptionLabel.AutoSize = true;
            stateCaptionLabel.Margin = new Padding(0, 0, 6, 0);
            stateCaptionLabel.Name = "stateCaptionLabel";
            stateCaptionLabel.TabIndex = 0;
            stateCaptionLabel.Text = "State:";
            // 
            // stateLabel
            // 
            stateLabel.AutoSize = true;
            stateLabel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            stateLabel.Margin = new Padding(0);
            stateLabel.Name = "stateLabel";
            stateLabel.TabIndex = 1;
            stateLabel.Text = "Checking";
            // 
            // detailLabel
            // 
            detailLabel.AutoSize = true;
            detailLabel.Margin = new Padding(0, 0, 0, 8);
            detailLabel.MaximumSize = new Size(456, 0);
            detailLabel.MinimumSize = new Size(456, 0);
            detailLabel.Name = "detailLabel";
            detailLabel.TabIndex = 2;
            // 
            // scanScriptsButton
            // 
            scanScriptsButton.AutoSize = true;
            scanScriptsButton.MinimumSize = new Size(90, 40);
            scanScriptsButton.Name = "scanScriptsButton";
            headerPanel.SetRowSpan(scanScriptsButton, 2);
            scanScriptsButton.TabIndex = 3;
            scanScriptsButton.Text = "Scan scripts";
            scanScriptsButton.UseVisualStyleBackColor = true;
            scanScriptsButton.Visible = false;
            // 
            // operationsGroupBox
            // 
            operationsGroupBox.AutoSize = true;
            operationsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            operationsGroupBox.Controls.Add(operationsPanel);
            operationsGroupBox.Dock = DockStyle.Fill;
            operationsGroupBox.Name = "operationsGroupBox";
            operationsGroupBox.Padding = new Padding(8, 4, 8, 8);
            operationsGroupBox.TabIndex = 1;
            operationsGroupBox.TabStop = false;
            operationsGroupBox.Text = "Key hierarchy";
            // 
            // operationsPanel
            // 
            operationsPanel.AutoSize = true;
            operationsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            operationsPanel.ColumnCount = 2;
            operationsPanel.ColumnStyles.Add(new ColumnStyle());
            operationsPanel.ColumnStyles.Add(new ColumnStyle());
            operationsPanel.Controls.Add(replaceButton, 0, 0);
            operationsPanel.Controls.Add(replaceInfoLabel, 1, 0);
            operationsPanel.Controls.Add(reissueButton, 0, 1);
            operationsPanel.Controls.Add(reissueInfoLabel, 1, 1);
            operationsPanel.Controls.Add(rekeyButton, 0, 2);
            operationsPanel.Controls.Add(rekeyInfoLabel, 1, 2);
            operationsPanel.Dock = DockStyle.Fill;
            operationsPanel.Name = "operationsPanel";
            operationsPanel.RowCount = 3;
            operationsPanel.RowStyles.Add(new RowStyle());
            operationsPanel.RowStyles.Add(new RowStyle());
            operationsPanel.RowStyles.Add(new RowStyle());
            operationsPanel.TabIndex = 0;
            // 
            // replaceButton
            // 
            replaceButton.AutoSize = true;
            replaceButton.Margin = new Padding(0, 3, 8, 3);
            replaceButton.MinimumSize = new Size(160, 28);
            replaceButton.Name = "replaceButton";
            replaceButton.TabIndex = 0;
            replaceButton.Text = "Replace certificate";
            replaceButton.UseVisualStyleBackColor = true;
            // 
            // replaceInfoLabel
            // 
            replaceInfoLabel.Anchor = AnchorStyles.Left;
            replaceInfoLabel.AutoSize = true;
            replaceInfoLabel.MaximumSize = new Size(360, 0);
            replaceInfoLabel.Name = "replaceInfoLabel";
            replaceInfoLabel.TabIndex = 1;
            replaceInfoLabel.Text = "Issue a new certificate, rewrap the data key under it and re-apply the service account permissions.";
            // 
            // reissueButton
            // 
            reissueButton.AutoSize = true;
            reissueButton.Margin = new Padding(0, 3, 8, 3);
            reissueButton.MinimumSize = new Size(160, 28);
            reissueButton.Name = "reissueButton";
            reissueButton.TabIndex = 2;
            reissueButton.Text = "Reissue recovery code";
            reissueButton.UseVisualStyleBackColor = true;
            // 
            // reissueInfoLabel
            // 
            reissueInfoLabel.Anchor = AnchorStyles.Left;
            reissueInfoLabel.AutoSize = true;
            reissueInfoLabel.MaximumSize = new Size(360, 0);
            reissueInfoLabel.Name = "reissueInfoLabel";
            reissueInfoLabel.TabIndex = 3;
            reissueInfoLabel.Text = "Issue a new recovery code; the previous code stops working.";
            // 
            // rekeyButton
            // 
            rekeyButton.AutoSize = true;
            rekeyButton.Margin = new Padding(0, 3, 8, 3);
            rekeyButton.MinimumSize = new Size(160, 28);
            rekeyButton.Name = "rekeyButton";
            rekeyButton.TabIndex = 4;
            rekeyButton.Text = "Re-key";
            rekeyButton.UseVisualStyleBackColor = true;
            // 
            // rekeyInfoLabel
            // 
            rekeyInfoLabel.Anchor = AnchorStyles.Left;
            rekeyInfoLabel.AutoSize = true;
            rekeyInfoLabel.MaximumSize = new Size(360, 0);
            rekeyInfoLabel.Name = "rekeyInfoLabel";
            rekeyInfoLabel.TabIndex = 5;
            rekeyInfoLabel.Text = "Generate a new data key and re-protect every stored credential under it. Safe to run again if interrupted.";
            // 
            // recoverGroupBox
            // 
            recoverGroupBox.AutoSize = true;
            recoverGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            recoverGroupBox.Controls.Add(recoverPanel);
            recoverGroupBox.Dock = DockStyle.Fill;
            recoverGroupBox.Name = "recoverGroupBox";
            recoverGroupBox.Padding = new Padding(8, 4, 8, 8);
            recoverGroupBox.TabIndex = 2;
            recoverGroupBox.TabStop = false;
            recoverGroupBox.Text = "Recover onto this server";
            // 
            // recoverPanel
            // 
            recoverPanel.AutoSize = true;
            recoverPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            recoverPanel.ColumnCount = 3;
            recoverPanel.ColumnStyles.Add(new ColumnStyle());
            recoverPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            recoverPanel.ColumnStyles.Add(new ColumnStyle());
            recoverPanel.Controls.Add(recoverInfoLabel, 0, 0);
            recoverPanel.Controls.Add(recoveryCodeLabel, 0, 1);
            recoverPanel.Controls.Add(recoveryCodeTextBox, 1, 1);
            recoverPanel.Controls.Add(recoverButton, 2, 1);
            recoverPanel.Dock = DockStyle.Fill;
            recoverPanel.Name = "recoverPanel";
            recoverPanel.RowCount = 2;
            recoverPanel.RowStyles.Add(new RowStyle());
            recoverPanel.RowStyles.Add(new RowStyle());
            recoverPanel.TabIndex = 0;
            // 
            // recoverInfoLabel
            // 
            recoverInfoLabel.AutoSize = true;
            recoverPanel.SetColumnSpan(recoverInfoLabel, 3);
            recoverInfoLabel.Margin = new Padding(0, 0, 0, 8);
            recoverInfoLabel.MaximumSize = new Size(528, 0);
            recoverInfoLabel.Name = "recoverInfoLabel";
            recoverInfoLabel.TabIndex = 0;
            recoverInfoLabel.Text = "When the database has been moved to this server and the certificate is on the old one, enter the recovery code to rebuild the certificate here.";
            // 
            // recoveryCodeLabel
            // 
            recoveryCodeLabel.Anchor = AnchorStyles.Left;
            recoveryCodeLabel.AutoSize = true;
            recoveryCodeLabel.Margin = new Padding(0, 0, 6, 0);
            recoveryCodeLabel.Name = "recoveryCodeLabel";
            recoveryCodeLabel.TabIndex = 1;
            recoveryCodeLabel.Text = "Recovery code:";
            // 
            // recoveryCodeTextBox
            // 
            recoveryCodeTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            recoveryCodeTextBox.Font = new Font("Consolas", 10F);
            recoveryCodeTextBox.MinimumSize = new Size(250, 0);
            recoveryCodeTextBox.Name = "recoveryCodeTextBox";
            recoveryCodeTextBox.TabIndex = 2;
            // 
            // recoverButton
            // 
            recoverButton.AutoSize = true;
            recoverButton.Margin = new Padding(6, 3, 0, 3);
            recoverButton.MinimumSize = new Size(100, 28);
            recoverButton.Name = "recoverButton";
            recoverButton.TabIndex = 3;
            recoverButton.Text = "Recover";
            recoverButton.UseVisualStyleBackColor = true;
            // 
            // resetGroupBox
            // 
            resetGroupBox.AutoSize = true;
            resetGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            resetGroupBox.Controls.Add(resetPanel);
            resetGroupBox.Dock = DockStyle.Fill;
            resetGroupBox.ForeColor = Color.Firebrick;
            resetGroupBox.Name = "resetGroupBox";
            resetGroupBox.Padding = new Padding(8, 4, 8, 8);
            resetGroupBox.TabIndex = 3;
            resetGroupBox.TabStop = false;
            resetGroupBox.Text = "Lost both the certificate and the recovery code";
            // 
            // resetPanel
            // 
            resetPanel.AutoSize = true;
            resetPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            resetPanel.ColumnCount = 2;
            resetPanel.ColumnStyles.Add(new ColumnStyle());
            resetPanel.ColumnStyles.Add(new ColumnStyle());
            resetPanel.Controls.Add(resetInfoLabel, 0, 0);
            resetPanel.Controls.Add(resetButton, 1, 0);
            resetPanel.Dock = DockStyle.Fill;
            resetPanel.Name = "resetPanel";
            resetPanel.RowCount = 1;
            resetPanel.RowStyles.Add(new RowStyle());
            resetPanel.TabIndex = 0;
            // 
            // resetInfoLabel
            // 
            resetInfoLabel.Anchor = AnchorStyles.Left;
            resetInfoLabel.AutoSize = true;
            resetInfoLabel.ForeColor = SystemColors.ControlText;
            resetInfoLabel.Margin = new Padding(0, 0, 8, 0);
            resetInfoLabel.MaximumSize = new Size(412, 0);
            resetInfoLabel.Name = "resetInfoLabel";
            resetInfoLabel.TabIndex = 0;
            resetInfoLabel.Text = "Reset starts a new key hierarchy. Every credential protected by the old one is blanked and must be re-entered. Nothing can be recovered afterwards.";
            // 
            // resetButton
            // 
            resetButton.Anchor = AnchorStyles.Top;
            resetButton.AutoSize = true;
            resetButton.ForeColor = SystemColors.ControlText;
            resetButton.Margin = new Padding(0, 3, 0, 3);
            resetButton.MinimumSize = new Size(100, 28);
            resetButton.Name = "resetButton";
            resetButton.TabIndex = 1;
            resetButton.Text = "Reset...";
            resetButton.UseVisualStyleBackColor = true;
            // 
            // footerPanel
            // 
            footerPanel.AutoSize = true;
            footerPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            footerPanel.ColumnCount = 2;
            footerPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            footerPanel.ColumnStyles.Add(new ColumnStyle());
            footerPanel.Controls.Add(notAdminLabel, 0, 0);
            footerPanel.Controls.Add(closeButton, 1, 0);
            footerPanel.Dock = DockStyle.Fill;
            footerPanel.Margin = new Padding(3, 8, 3, 0);
            footerPanel.Name = "footerPanel";
            footerPanel.RowCount = 1;
            footerPanel.RowStyles.Add(new RowStyle());
            footerPanel.TabIndex = 4;
            // 
            // notAdminLabel
            // 
            notAdminLabel.Anchor = AnchorStyles.Left;
            notAdminLabel.AutoSize = true;
            notAdminLabel.ForeColor = Color.Red;
            notAdminLabel.MaximumSize = new Size(420, 0);
            notAdminLabel.Name = "notAdminLabel";
            notAdminLabel.TabIndex = 0;
            notAdminLabel.Text = "Run AdminConsole as an administrator to change the key hierarchy.";
            notAdminLabel.Visible = false;
            // 
            // closeButton
            // 
            closeButton.AutoSize = true;
            closeButton.MinimumSize = new Size(100, 28);
            closeButton.Name = "closeButton";
            closeButton.TabIndex = 1;
            closeButton.Text = "Close";
            closeButton.UseVisualStyleBackColor = true;
            // 
            // SecretsForm
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = closeButton;
            ClientSize = new Size(576, 492);
            Controls.Add(rootPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SecretsForm";
            StartPosition = FormStartPosition.Manual;
            Text = "Manage Secrets";
            rootPanel.ResumeLayout(false);
            rootPanel.PerformLayout();
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            statePanel.ResumeLayout(false);
            statePanel.PerformLayout();
            operationsGroupBox.ResumeLayout(false);
            operationsGroupBox.PerformLayout();
            operationsPanel.ResumeLayout(false);
            operationsPanel.PerformLayout();
            recoverGroupBox.ResumeLayout(false);
            recoverGroupBox.PerformLayout();
            recoverPanel.ResumeLayout(false);
            recoverPanel.PerformLayout();
            resetGroupBox.ResumeLayout(false);
            resetGroupBox.PerformLayout();
            resetPanel.ResumeLayout(false);
            resetPanel.PerformLayout();
            footerPanel.ResumeLayout(false);
            footerPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TableLayoutPanel rootPanel;
        private TableLayoutPanel headerPanel;
        private FlowLayoutPanel statePanel;
        private TableLayoutPanel operationsPanel;
        private TableLayoutPanel recoverPanel;
        private TableLayoutPanel resetPanel;
        private TableLayoutPanel footerPanel;
        private Label databaseLabel;
        private Label stateCaptionLabel;
        private Label stateLabel;
        private Label detailLabel;
        private Button scanScriptsButton;
        private GroupBox operationsGroupBox;
        private Button replaceButton;
        private Label replaceInfoLabel;
        private Button reissueButton;
        private Label reissueInfoLabel;
        private Button rekeyButton;
        private Label rekeyInfoLabel;
        private GroupBox recoverGroupBox;
        private Label recoverInfoLabel;
        private Label recoveryCodeLabel;
        private TextBox recoveryCodeTextBox;
        private Button recoverButton;
        private GroupBox resetGroupBox;
        private Label resetInfoLabel;
        private Button resetButton;
        private Label notAdminLabel;
        private Button closeButton;
    }
}

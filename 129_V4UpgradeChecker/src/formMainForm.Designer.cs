using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace V4UpgradeChecker
{
    partial class formMainForm
    {
        private System.Windows.Forms.Button CheckButton;
        private System.Windows.Forms.DataGridView resultsGridView;
        private System.Windows.Forms.Button ExportButton;
        private Button RehashButton;
        private Button TLSButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(formMainForm));
            CheckButton = new Button();
            resultsGridView = new DataGridView();
            ExportButton = new Button();
            RehashButton = new Button();
            TLSButton = new Button();
            ((ISupportInitialize)(resultsGridView)).BeginInit();
            SuspendLayout();
            // 
            // CheckButton
            // 
            CheckButton.Location = new Point(66, 478);
            CheckButton.Margin = new Padding(6, 6, 6, 6);
            CheckButton.Name = "CheckButton";
            CheckButton.Size = new Size(138, 42);
            CheckButton.TabIndex = 0;
            CheckButton.Text = "Check";
            CheckButton.UseVisualStyleBackColor = true;
            CheckButton.Click += CheckButton_Click;
            // 
            // resultsGridView
            // 
            resultsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resultsGridView.Location = new Point(11, 13);
            resultsGridView.Margin = new Padding(6, 6, 6, 6);
            resultsGridView.Name = "resultsGridView";
            resultsGridView.Size = new Size(999, 454);
            resultsGridView.TabIndex = 1;
            // 
            // ExportButton
            // 
            ExportButton.Location = new Point(293, 478);
            ExportButton.Margin = new Padding(6, 6, 6, 6);
            ExportButton.Name = "ExportButton";
            ExportButton.Size = new Size(138, 42);
            ExportButton.TabIndex = 2;
            ExportButton.Text = "Export";
            ExportButton.UseVisualStyleBackColor = true;
            ExportButton.Click += ExportButton_Click;
            // 
            // RehashButton
            // 
            RehashButton.Location = new Point(543, 478);
            RehashButton.Margin = new Padding(6, 6, 6, 6);
            RehashButton.Name = "RehashButton";
            RehashButton.Size = new Size(138, 42);
            RehashButton.TabIndex = 3;
            RehashButton.Text = "Rehash";
            RehashButton.UseVisualStyleBackColor = true;
            RehashButton.Click += RehashButton_Click;
            // 
            // TLSButton
            // 
            TLSButton.Location = new Point(808, 476);
            TLSButton.Name = "TLSButton";
            TLSButton.Size = new Size(138, 42);
            TLSButton.TabIndex = 4;
            TLSButton.Text = "Check TLS";
            TLSButton.UseVisualStyleBackColor = true;
            TLSButton.Click += TLSButton_Click;
            // 
            // formMainForm
            // 
            AutoScaleDimensions = new SizeF(11F, 24F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1032, 535);
            Controls.Add(TLSButton);
            Controls.Add(RehashButton);
            Controls.Add(ExportButton);
            Controls.Add(resultsGridView);
            Controls.Add(CheckButton);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(6);
            MaximizeBox = false;
            Name = "formMainForm";
            Text = "V4.0 Pre-Upgrade Checker";
            ((ISupportInitialize)(resultsGridView)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}

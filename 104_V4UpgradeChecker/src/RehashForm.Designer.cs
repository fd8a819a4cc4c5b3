namespace V4UpgradeChecker
{
    partial class RehashForm
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RehashForm));
            this.JobDropDown = new System.Windows.Forms.ComboBox();
            this.RehashJob = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // JobDropDown
            // 
            this.JobDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.JobDropDown.FormattingEnabled = true;
            this.JobDropDown.Location = new System.Drawing.Point(12, 12);
            this.JobDropDown.Name = "JobDropDown";
            this.JobDropDown.Size = new System.Drawing.Size(287, 21);
            this.JobDropDown.TabIndex = 0;
            // 
            // RehashJob
            // 
            this.RehashJob.Location = new System.Drawing.Point(12, 45);
            this.RehashJob.Name = "RehashJob";
            this.RehashJob.Size = new System.Drawing.Size(93, 23);
            this.RehashJob.TabIndex = 1;
            this.RehashJob.Text = "Rehash";
            this.RehashJob.UseVisualStyleBackColor = true;
            this.RehashJob.Click += new System.EventHandler(this.RehashJob_Click);
            // 
            // RehashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 85);
            this.Controls.Add(this.RehashJob);
            this.Controls.Add(this.JobDropDown);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RehashForm";
            this.Text = "RehashForm";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ComboBox JobDropDown;
        private System.Windows.Forms.Button RehashJob;

        #endregion
    }
}

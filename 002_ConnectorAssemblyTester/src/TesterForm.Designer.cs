namespace ConnectorAssemblyTester
{
    partial class TesterForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TesterForm));
            this.resultsTabCtl = new System.Windows.Forms.TabControl();
            this.metaDataTabPage = new System.Windows.Forms.TabPage();
            this.metaExtenderTxtBox = new System.Windows.Forms.TextBox();
            this.readerTabPage = new System.Windows.Forms.TabPage();
            this.stepNextBtn = new System.Windows.Forms.Button();
            this.readerResultsTxtBox = new System.Windows.Forms.TextBox();
            this.allBtn = new System.Windows.Forms.Button();
            this.entityTypeCmbBox = new System.Windows.Forms.ComboBox();
            this.loadBtn = new System.Windows.Forms.Button();
            this.connectorCmbBox = new System.Windows.Forms.ComboBox();
            this.systemsCmbBox = new System.Windows.Forms.ComboBox();
            this.pushPullGrpBox = new System.Windows.Forms.GroupBox();
            this.pullConnectorRdoBtn = new System.Windows.Forms.RadioButton();
            this.pushConnectorRdoBtn = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.systemLbl = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.extenderPicBox = new System.Windows.Forms.PictureBox();
            this.rescanAddinsBtn = new System.Windows.Forms.Button();
            this.resultsTabCtl.SuspendLayout();
            this.metaDataTabPage.SuspendLayout();
            this.readerTabPage.SuspendLayout();
            this.pushPullGrpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extenderPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // resultsTabCtl
            // 
            this.resultsTabCtl.Controls.Add(this.metaDataTabPage);
            this.resultsTabCtl.Controls.Add(this.readerTabPage);
            this.resultsTabCtl.Location = new System.Drawing.Point(5, 180);
            this.resultsTabCtl.Name = "resultsTabCtl";
            this.resultsTabCtl.SelectedIndex = 0;
            this.resultsTabCtl.Size = new System.Drawing.Size(802, 388);
            this.resultsTabCtl.TabIndex = 0;
            // 
            // metaDataTabPage
            // 
            this.metaDataTabPage.Controls.Add(this.metaExtenderTxtBox);
            this.metaDataTabPage.Location = new System.Drawing.Point(4, 22);
            this.metaDataTabPage.Name = "metaDataTabPage";
            this.metaDataTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.metaDataTabPage.Size = new System.Drawing.Size(794, 362);
            this.metaDataTabPage.TabIndex = 0;
            this.metaDataTabPage.Text = "Meta Data";
            this.metaDataTabPage.UseVisualStyleBackColor = true;
            // 
            // metaExtenderTxtBox
            // 
            this.metaExtenderTxtBox.Location = new System.Drawing.Point(7, 6);
            this.metaExtenderTxtBox.Multiline = true;
            this.metaExtenderTxtBox.Name = "metaExtenderTxtBox";
            this.metaExtenderTxtBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.metaExtenderTxtBox.Size = new System.Drawing.Size(781, 349);
            this.metaExtenderTxtBox.TabIndex = 0;
            // 
            // readerTabPage
            // 
            this.readerTabPage.Controls.Add(this.stepNextBtn);
            this.readerTabPage.Controls.Add(this.readerResultsTxtBox);
            this.readerTabPage.Controls.Add(this.allBtn);
            this.readerTabPage.Location = new System.Drawing.Point(4, 22);
            this.readerTabPage.Name = "readerTabPage";
            this.readerTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.readerTabPage.Size = new System.Drawing.Size(794, 362);
            this.readerTabPage.TabIndex = 1;
            this.readerTabPage.Text = "Reader Test";
            this.readerTabPage.UseVisualStyleBackColor = true;
            // 
            // stepNextBtn
            // 
            this.stepNextBtn.Location = new System.Drawing.Point(45, 324);
            this.stepNextBtn.Name = "stepNextBtn";
            this.stepNextBtn.Size = new System.Drawing.Size(75, 23);
            this.stepNextBtn.TabIndex = 1;
            this.stepNextBtn.Text = "Next";
            this.stepNextBtn.UseVisualStyleBackColor = true;
            this.stepNextBtn.Click += new System.EventHandler(this.stepNextBtn_Click);
            // 
            // readerResultsTxtBox
            // 
            this.readerResultsTxtBox.Location = new System.Drawing.Point(6, 6);
            this.readerResultsTxtBox.Multiline = true;
            this.readerResultsTxtBox.Name = "readerResultsTxtBox";
            this.readerResultsTxtBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.readerResultsTxtBox.Size = new System.Drawing.Size(768, 312);
            this.readerResultsTxtBox.TabIndex = 0;
            // 
            // allBtn
            // 
            this.allBtn.Location = new System.Drawing.Point(189, 324);
            this.allBtn.Name = "allBtn";
            this.allBtn.Size = new System.Drawing.Size(75, 23);
            this.allBtn.TabIndex = 2;
            this.allBtn.Text = "All";
            this.allBtn.UseVisualStyleBackColor = true;
            this.allBtn.Click += new System.EventHandler(this.allBtn_Click);
            // 
            // entityTypeCmbBox
            // 
            this.entityTypeCmbBox.FormattingEnabled = true;
            this.entityTypeCmbBox.Location = new System.Drawing.Point(98, 133);
            this.entityTypeCmbBox.Name = "entityTypeCmbBox";
            this.entityTypeCmbBox.Size = new System.Drawing.Size(206, 21);
            this.entityTypeCmbBox.TabIndex = 3;
            // 
            // loadBtn
            // 
            this.loadBtn.Location = new System.Drawing.Point(327, 48);
            this.loadBtn.Name = "loadBtn";
            this.loadBtn.Size = new System.Drawing.Size(94, 23);
            this.loadBtn.TabIndex = 2;
            this.loadBtn.Text = "Load";
            this.loadBtn.UseVisualStyleBackColor = true;
            this.loadBtn.Click += new System.EventHandler(this.loadBtn_Click);
            // 
            // connectorCmbBox
            // 
            this.connectorCmbBox.FormattingEnabled = true;
            this.connectorCmbBox.Location = new System.Drawing.Point(98, 12);
            this.connectorCmbBox.Name = "connectorCmbBox";
            this.connectorCmbBox.Size = new System.Drawing.Size(206, 21);
            this.connectorCmbBox.TabIndex = 1;
            // 
            // systemsCmbBox
            // 
            this.systemsCmbBox.FormattingEnabled = true;
            this.systemsCmbBox.Location = new System.Drawing.Point(98, 50);
            this.systemsCmbBox.Name = "systemsCmbBox";
            this.systemsCmbBox.Size = new System.Drawing.Size(206, 21);
            this.systemsCmbBox.TabIndex = 4;
            // 
            // pushPullGrpBox
            // 
            this.pushPullGrpBox.Controls.Add(this.pullConnectorRdoBtn);
            this.pushPullGrpBox.Controls.Add(this.pushConnectorRdoBtn);
            this.pushPullGrpBox.Location = new System.Drawing.Point(98, 77);
            this.pushPullGrpBox.Name = "pushPullGrpBox";
            this.pushPullGrpBox.Size = new System.Drawing.Size(206, 38);
            this.pushPullGrpBox.TabIndex = 5;
            this.pushPullGrpBox.TabStop = false;
            // 
            // pullConnectorRdoBtn
            // 
            this.pullConnectorRdoBtn.AutoSize = true;
            this.pullConnectorRdoBtn.Location = new System.Drawing.Point(93, 15);
            this.pullConnectorRdoBtn.Name = "pullConnectorRdoBtn";
            this.pullConnectorRdoBtn.Size = new System.Drawing.Size(42, 17);
            this.pullConnectorRdoBtn.TabIndex = 1;
            this.pullConnectorRdoBtn.TabStop = true;
            this.pullConnectorRdoBtn.Text = "Pull";
            this.pullConnectorRdoBtn.UseVisualStyleBackColor = true;
            // 
            // pushConnectorRdoBtn
            // 
            this.pushConnectorRdoBtn.AutoSize = true;
            this.pushConnectorRdoBtn.Location = new System.Drawing.Point(17, 15);
            this.pushConnectorRdoBtn.Name = "pushConnectorRdoBtn";
            this.pushConnectorRdoBtn.Size = new System.Drawing.Size(49, 17);
            this.pushConnectorRdoBtn.TabIndex = 0;
            this.pushConnectorRdoBtn.TabStop = true;
            this.pushConnectorRdoBtn.Text = "Push";
            this.pushConnectorRdoBtn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Connector Type";
            // 
            // systemLbl
            // 
            this.systemLbl.AutoSize = true;
            this.systemLbl.Location = new System.Drawing.Point(9, 53);
            this.systemLbl.Name = "systemLbl";
            this.systemLbl.Size = new System.Drawing.Size(41, 13);
            this.systemLbl.TabIndex = 7;
            this.systemLbl.Text = "System";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Connector Style";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 136);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Entity";
            // 
            // extenderPicBox
            // 
            this.extenderPicBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.extenderPicBox.Location = new System.Drawing.Point(327, 92);
            this.extenderPicBox.Name = "extenderPicBox";
            this.extenderPicBox.Size = new System.Drawing.Size(48, 48);
            this.extenderPicBox.TabIndex = 10;
            this.extenderPicBox.TabStop = false;
            // 
            // rescanAddinsBtn
            // 
            this.rescanAddinsBtn.Location = new System.Drawing.Point(327, 10);
            this.rescanAddinsBtn.Name = "rescanAddinsBtn";
            this.rescanAddinsBtn.Size = new System.Drawing.Size(94, 23);
            this.rescanAddinsBtn.TabIndex = 11;
            this.rescanAddinsBtn.Text = "Re-scan Addins";
            this.rescanAddinsBtn.UseVisualStyleBackColor = true;
            this.rescanAddinsBtn.Click += new System.EventHandler(this.rescanAddinsBtn_Click);
            // 
            // TesterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 572);
            this.Controls.Add(this.rescanAddinsBtn);
            this.Controls.Add(this.extenderPicBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.systemLbl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.loadBtn);
            this.Controls.Add(this.pushPullGrpBox);
            this.Controls.Add(this.resultsTabCtl);
            this.Controls.Add(this.entityTypeCmbBox);
            this.Controls.Add(this.systemsCmbBox);
            this.Controls.Add(this.connectorCmbBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TesterForm";
            this.Text = "Pelrobex SDK Connector Tester";
            this.resultsTabCtl.ResumeLayout(false);
            this.metaDataTabPage.ResumeLayout(false);
            this.metaDataTabPage.PerformLayout();
            this.readerTabPage.ResumeLayout(false);
            this.readerTabPage.PerformLayout();
            this.pushPullGrpBox.ResumeLayout(false);
            this.pushPullGrpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extenderPicBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl resultsTabCtl;
        private System.Windows.Forms.TabPage metaDataTabPage;
        private System.Windows.Forms.TextBox metaExtenderTxtBox;
        private System.Windows.Forms.TabPage readerTabPage;
        private System.Windows.Forms.Button loadBtn;
        private System.Windows.Forms.ComboBox connectorCmbBox;
        private System.Windows.Forms.ComboBox entityTypeCmbBox;
        private System.Windows.Forms.ComboBox systemsCmbBox;
        private System.Windows.Forms.GroupBox pushPullGrpBox;
        private System.Windows.Forms.RadioButton pullConnectorRdoBtn;
        private System.Windows.Forms.RadioButton pushConnectorRdoBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label systemLbl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox extenderPicBox;
        private System.Windows.Forms.Button stepNextBtn;
        private System.Windows.Forms.TextBox readerResultsTxtBox;
        private System.Windows.Forms.Button allBtn;
        private System.Windows.Forms.Button rescanAddinsBtn;
    }
}

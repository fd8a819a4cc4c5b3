namespace Pelrobex.Scheduler
{
    partial class PelrobexSchedulerInstaller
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PelrobexSchedulerServer = new System.ServiceProcess.ServiceInstaller();
            this.TalvaTiaProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            // 
            // PelrobexSchedulerServer
            // 
            this.PelrobexSchedulerServer.DisplayName = "TalvaTia";
            this.PelrobexSchedulerServer.ServiceName = "TalvaTia";
            this.PelrobexSchedulerServer.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // TalvaTiaProcessInstaller
            // 
            this.TalvaTiaProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.TalvaTiaProcessInstaller.Password = null;
            this.TalvaTiaProcessInstaller.Username = null;
            this.TalvaTiaProcessInstaller.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.TalvaTiaProcessInstaller_AfterInstall);
            // 
            // PelrobexSchedulerInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.PelrobexSchedulerServer,
            this.TalvaTiaProcessInstaller});

        }

        #endregion

        private System.ServiceProcess.ServiceInstaller PelrobexSchedulerServer;
        private System.ServiceProcess.ServiceProcessInstaller TalvaTiaProcessInstaller;
    
    }
}

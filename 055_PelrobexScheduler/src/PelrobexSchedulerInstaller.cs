/*
 * Registers the scheduler's service installers, which InitializeComponent builds.
 * RunInstaller(true) lets install tools find the class, and the after-install handler does
 * nothing.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Pelrobex.Scheduler
{
    [RunInstaller(true)]
    public partial class PelrobexSchedulerInstaller : Installer
    {
        public PelrobexSchedulerInstaller()
        {
            InitializeComponent();
        }

        private void TalvaTiaProcessInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
        }
    }
}

using System.ServiceProcess;

namespace Pelrobex.Scheduler
{
    public class Watcher
    {
        /// <summary>
        /// Service entry point; hands the PelrobexScheduler service to the service control manager.
        /// </summary>
        public static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new PelrobexScheduler() }); 
        }
    }
}

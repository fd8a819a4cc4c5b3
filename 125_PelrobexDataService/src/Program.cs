using System;
using System.Threading;
using Pelrobex.Utils;

namespace Pelrobex.DataService
{
    /// <summary>
    /// The PelrobexDataService service process (103's installer starts and stops it by that name; its program is not in
    /// the tree): opens the data service, connection tester and meta presenter hosts on the addresses their clients
    /// derive from the data service URI (config.xml's DATA_SVC_URI, default net.tcp://localhost:8996/IManDataService/)
    /// and closes them on Ctrl+C. Off Windows it runs as a console process.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            using (var dataServiceHost = new DataServiceHost(new IntManDataService(), ConfigurationUtil.IManDataServiceURI()))
            {
                var connectionTesterHost = new ConnectionTesterServiceHost(typeof(ConnectionTester));
                var metaPresenterHost = new ConnectorMetaPresenterServiceHost(typeof(ConnectorMetaPresenter));

                dataServiceHost.Open();
                connectionTesterHost.Open();
                metaPresenterHost.Open();
                Console.WriteLine("Data service on " + dataServiceHost.BaseAddresses[0] + ", connection tester on " +
                    connectionTesterHost.BaseAddresses[0] + ", meta presenter on " + metaPresenterHost.BaseAddresses[0]);

                stop.WaitOne();

                metaPresenterHost.Close();
                connectionTesterHost.Close();
                dataServiceHost.Close();
            }
        }
    }
}

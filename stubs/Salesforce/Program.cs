// Start command of the Salesforce REST API stand-in (Salesforce.SForce's SalesforceRestServer): a port on 127.0.0.1 and
// the organisation's store folder (what SFORCE_STORE_ROOT names for the SOAP stand-in).
using System;
using System.Threading;
using Pelrobex.Connectors.Salesforce.SForce;

namespace Salesforce
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Environment.SetEnvironmentVariable("SFORCE_STORE_ROOT", args[1]);
            using (var server = new SalesforceRestServer(int.Parse(args[0])))
            {
                Console.WriteLine("Salesforce stand-in on " + server.Url + "/, store " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

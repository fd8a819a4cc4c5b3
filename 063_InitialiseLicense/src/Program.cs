/*
 * Builds a license provider over file-system and Windows configuration services, initialises it
 * once, and prints success or the caught error's message.
 */
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Windows.Implementation;
using System;

namespace InitialiseLicense
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                var licenseProvider = new LicenseProvider(new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider()));
                licenseProvider.Initialise();
                Console.WriteLine("License initialized successfully.");
            }
            catch (Exception ex)
            {
                // Only the message is printed and Main returns normally, so the exit code stays
                // zero on failure.
                Console.WriteLine($"An error occurred while initializing the license: {ex.Message}");
            }
        }
    }
}

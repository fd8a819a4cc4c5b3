/*
 * Sets Kestrel to serve HTTPS on one port, either on localhost with Kestrel's default certificate
 * or on all network interfaces with a certificate from the web hosting store.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;


namespace Pelrobex.Common.Extensions;

public static class KestrelConfigurationExtensions
{
    public static void ConfigureCustomKestrel(this IWebHostBuilder webBuilder, int port, bool useLocalHost = false)
    {
        var configurationProvider = new WindowsConfigurationProvider();
        // The lookup runs before the branch is chosen, even when the localhost path ignores the
        // certificate.
        var httpsCertificate = CertificateService.LoadCertificateFromWebHostingStore(configurationProvider.HttpsCertificateName, null, false);

        webBuilder.UseKestrel(options =>
        {
            if (useLocalHost)
            {
                options.ListenLocalhost(port, listenOptions =>
                {
                    // With no certificate given, Kestrel uses its default HTTPS certificate.
                    listenOptions.UseHttps();
                });
            }
            else
            {
                options.ListenAnyIP(port, listenOptions =>
                {
                    listenOptions.UseHttps(httpsCertificate);
                });
            }
        });
    }
}

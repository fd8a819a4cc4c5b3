using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.InternalServices.Authorisation;

/// <summary>
/// Hosts the authorisation server on its HTTPS port (WebConstants.AuthorizationServicePort).
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        // Outside test mode (AppHostTest, with AppHostConnectionString) the database connection is the configured
        // DB_NET option, as the other services read it.
        bool.TryParse(builder.Configuration[UtilsRsrc.AppHostTest], out bool isAppHost);
        if (!isAppHost)
        {
            builder.Configuration.Sources.Add(new CustomConfigurationSource(new WindowsConfigurationProvider().DBConnectionStringDotNet));
        }

        builder.AddServiceDefaults();
        builder.WebHost.ConfigureCustomKestrel(WebConstants.AuthorizationServicePort, false);

        var startup = new Startup(builder.Configuration);
        startup.ConfigureServices(builder.Services);

        var app = builder.Build();
        startup.Configure(app);
        app.Run();
    }
}

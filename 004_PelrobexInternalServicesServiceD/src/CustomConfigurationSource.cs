/*
 * Feeds startup values into the configuration system: CustomConfigurationSource settles the
 * connection string once in its constructor, each Build call wraps the stored values in a new
 * CustomConfigurationProvider, and that provider's Load writes them under fixed keys from
 * UtilsRsrc.
 */
using Microsoft.Extensions.Configuration;

namespace Pelrobex.InternalServices.ServiceDefaults;

using Pelrobex.Utils;
using Pelrobex.Utils.Windows.Implementation;    


public class CustomConfigurationProvider : ConfigurationProvider
{
    private readonly string _connectionString;
    private readonly string _baseUrl;
    private readonly bool _appHostTest;
  
    private readonly double _stateTokenLifeTime;

    public CustomConfigurationProvider(string connectionString, string baseUrl, bool appHostTest, double stateTokenLifeTime)
    {
        _connectionString = connectionString;
        _baseUrl = baseUrl;
        _appHostTest = appHostTest;
        _stateTokenLifeTime = stateTokenLifeTime;
    }

    public override void Load()
    {
        // The lifetime is written as text because configuration values are strings; with the
        // default it is stored as "900000".
        Data[Pelrobex.Utils.UtilsRsrc.StateTokenLifeTime] = _stateTokenLifeTime.ToString();

        Data[Pelrobex.Utils.UtilsRsrc.ConnectionString] = _connectionString;

        // In app-host test mode the same string is also exposed under the app-host key, together
        // with the AppHostTest flag set below; otherwise neither key is written.
        if (_appHostTest)
        {
            Data[Pelrobex.Utils.UtilsRsrc.AppHostConnectionString] = _connectionString;            
        }

        Data[Pelrobex.Utils.UtilsRsrc.BaseUrl] = _baseUrl;        

        if (_appHostTest)
        {
            Data[Pelrobex.Utils.UtilsRsrc.AppHostTest] = true.ToString();
        }         
    }
}

public class CustomConfigurationSource : IConfigurationSource
{
    private readonly string _connectionString;
    private readonly string _baseUrl;
    private readonly bool _appHostTest;
    private readonly double _stateTokenLifeTime;

    public CustomConfigurationSource(string connectionString = "", string baseUrl = "", bool appHostTest = false, double stateTokenLifeTime = 900000 /*15 minuutes*/)
    {
        // Outside test mode a non-empty argument only acts as a switch: its value is discarded and
        // replaced by the decrypted string from WindowsConfigurationProvider. A null or empty
        // argument is kept as is.
        if (!string.IsNullOrEmpty(connectionString) && !appHostTest)
        {
            connectionString = Pelrobex.Utils.Encryption.DecryptString(new WindowsConfigurationProvider().DBConnectionStringDotNet,string.Empty);
        }

        _connectionString = connectionString;
        _baseUrl = baseUrl;
        _appHostTest = appHostTest;
        _stateTokenLifeTime = stateTokenLifeTime;
    }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {       
        return new CustomConfigurationProvider(_connectionString, _baseUrl, _appHostTest, _stateTokenLifeTime);
    }
}

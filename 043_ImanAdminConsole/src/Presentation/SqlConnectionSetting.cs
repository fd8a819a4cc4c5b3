using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;

namespace ImanAdminConsole.Presentation;

/// <summary>
/// The configuration's DB_NET option as the console shows and saves it: stored encrypted, as every
/// reader of it (PelrobexDatabaseUtilities.ConnectionString()) decrypts it, in the form those
/// readers and SqlConnectionFieldParser read.
/// </summary>
public static class SqlConnectionSetting
{
    private const string PASS_CONNECT = "Data Source={0};Initial Catalog={1};User Id={2};Password={3};Encrypt=Yes;TrustServerCertificate=Yes;";
    private const string NO_PASS_CONNECT = "Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Encrypt=Yes;TrustServerCertificate=Yes;";

    public static SqlConnectionFields Read(IConfigurationProvider configurationProvider) =>
        SqlConnectionFieldParser.Parse(new PelrobexDatabaseUtilities(configurationProvider).ConnectionString());

    /// <summary>Windows authentication writes no user or password, as the product's own generator does.</summary>
    public static string Build(SqlAuthenticationMode mode, string dataSource, string initialCatalog, SqlCredentials credentials) =>
        mode == SqlAuthenticationMode.Windows
            ? string.Format(NO_PASS_CONNECT, dataSource, initialCatalog)
            : string.Format(PASS_CONNECT, dataSource, initialCatalog, credentials.UserId, credentials.Password);

    public static string Protect(string connectionString) => Encryption.EncryptString(connectionString);

    public static void Save(IConfigurationProvider configurationProvider, string connectionString) =>
        configurationProvider.DBConnectionStringDotNet = Protect(connectionString);
}

namespace Pelrobex.Utils
{
    /// <summary>
    /// How a connection string reaches its database: through an OLE DB provider ("Provider=")
    /// or an ODBC driver ("Driver="). Callers name the two kinds either way.
    /// </summary>
    public enum ConnectionStringType
    {
        Unknown = 0,
        ProviderBased = 1,
        DriverBased = 2,
        OleDb = ProviderBased,
        Odbc = DriverBased,
        ODBC = DriverBased
    }
}

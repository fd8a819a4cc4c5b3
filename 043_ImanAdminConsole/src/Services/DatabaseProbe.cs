using Pelrobex.Utils.Data;
using Pelrobex.Utils.DBEvolution;

namespace ImanAdminConsole.Services
{
    /// <summary>
    /// The result of probing a connected IMan database: the host's SQL Server
    /// version, the database compatibility level, and the detected IMan schema
    /// version.
    /// </summary>
    public readonly record struct DatabaseProbe(
        SQLServerVersionEnum SqlVersion,
        int CompatibilityLevel,
        IManDBVersion DbVersion);
}

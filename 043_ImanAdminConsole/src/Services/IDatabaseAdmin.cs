using Pelrobex.Utils.DBEvolution;

namespace ImanAdminConsole.Services;

/// <summary>
/// PORT: the Database & version admin operations — probe, version, create/update schema, sample data.
/// </summary>
public interface IDatabaseAdmin
{
   event EventHandler<MessagingEventArgs>? StatusMessage;

   /// <summary>Probes the server and database.</summary>
   Task<DatabaseProbe> ProbeAsync(string connectionString);

   /// <summary>
   /// Reads the schema version of the database the connection string names.
   /// </summary>
   Task<IManDBVersion> DetermineDbVersionAsync(string connectionString);
   /// <summary>
   /// Runs afterSchema once the schema is in place; takes no connection string.
   /// </summary>
   IManDBVersion CreateDatabase(Action afterSchema);
   void UpdateDatabase(string connectionString, Action afterSchema);
   Task CreateSampleDataAsync(IProgress<string> progress);
}

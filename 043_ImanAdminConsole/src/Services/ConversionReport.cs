using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Utils.Secrets.Keys;

namespace ImanAdminConsole.Services
{
    /// <summary>The outcome of converting legacy secrets in the database, the job files and the hints.</summary>
    public sealed class ConversionReport
    {
        /// <summary>
        /// hints is optional; it stays null when no hint backfill target was configured.
        /// </summary>
        public ConversionReport(ConversionResult database, JobFolderConversionResult jobFiles, HintBackfillResult hints = null)
        {
            Database = database;
            JobFiles = jobFiles;
            Hints = hints;
        }

        public ConversionResult Database { get; }

        public JobFolderConversionResult JobFiles { get; }

        /// <summary>
        /// Null when the backfill was skipped, so readers must check before use.
        /// </summary>
        public HintBackfillResult Hints { get; }
    }
}

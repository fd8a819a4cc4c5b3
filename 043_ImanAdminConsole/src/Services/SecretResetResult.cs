using Pelrobex.Utils.Windows.Implementation.Secrets;
using Pelrobex.Utils.Windows.Secrets;

using System.Collections.Generic;

namespace ImanAdminConsole.Services
{
    /// <summary>The outcome of a reset: the fresh initialisation and the values that were blanked.</summary>
    public sealed class SecretResetResult
    {
        /// <summary>
        /// Blanked lists the values the sweep cleared before the keys were retired.
        /// </summary>
        public SecretResetResult(InitialisationResult initialisation, IReadOnlyList<SecretResetReportLine> blanked)
        {
            Initialisation = initialisation;
            Blanked = blanked;
        }

        /// <summary>
        /// Result of the fresh initialisation that follows the key retirement.
        /// </summary>
        public InitialisationResult Initialisation { get; }

        public IReadOnlyList<SecretResetReportLine> Blanked { get; }
    }
}

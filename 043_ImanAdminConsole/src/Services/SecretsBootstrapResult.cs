using Pelrobex.Utils.Secrets.Keys;

using System;

namespace ImanAdminConsole.Services
{
    /// <summary>The outcome of a completed bootstrap: the re-key, if one ran, and the conversion.</summary>
    public sealed class SecretsBootstrapResult
    {
        public SecretsBootstrapResult(RekeyResult rekey, ConversionReport conversion)
        {
            // Null when no re-key was needed.
            Rekey = rekey;
            // Conversion always runs on completion, so its report is required.
            Conversion = conversion ?? throw new ArgumentNullException(nameof(conversion));
        }

        public RekeyResult Rekey { get; }

        public ConversionReport Conversion { get; }
    }
}

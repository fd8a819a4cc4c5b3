using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Secrets.Legacy;

using System;

namespace ImanAdminConsole.Services
{
    /// <summary>
    /// The post-sign-in secret-management chain: assess the hierarchy, initialise it
    /// if absent, re-key if required, then convert.
    /// </summary>
    public sealed class SecretsBootstrap
    {
        private readonly ISecretsAdmin _admin;

        public SecretsBootstrap(ISecretsAdmin admin)
        {
            _admin = admin ?? throw new ArgumentNullException(nameof(admin));
        }

        /// <summary>
        /// Assesses the hierarchy. Any decision that needs the operator is returned
        /// rather than made.
        /// </summary>
        public SecretsBootstrapPreparation Prepare()
        {
            // Prepare may write: an uninitialised hierarchy is initialised here, before the
            // operator sees anything.
            KeyHierarchyStatus status = _admin.Status();

            // No hierarchy: make one.
            if (status.State == KeyHierarchyState.NotInitialised)
            {
                return new SecretsBootstrapPreparation(status, _admin.Initialise(), null);
            }

            // Locked with no re-key path means keys cannot be recovered automatically; the
            // operator gets the reason instead of an exception.
            if (status.IsLocked && !status.RequiresRekey)
            {
                return new SecretsBootstrapPreparation(
                    status,
                    null,
                    string.Format(
                        IManAdminRsrc.SECRETS_BOOTSTRAP_LOCKED,
                        status.Describe(),
                        Environment.NewLine));
            }

            // Everything else, including locked states that re-key can resolve, proceeds
            // unblocked.
            return new SecretsBootstrapPreparation(status, null, null);
        }

        /// <summary>
        /// Re-keys when the preparation requires it, then converts. Refuses a blocked
        /// preparation.
        /// </summary>
        public SecretsBootstrapResult Complete(SecretsBootstrapPreparation preparation, Action<string> progress)
        {
            if (preparation == null) throw new ArgumentNullException(nameof(preparation));

            // Guards against calling Complete after Prepare reported a block.
            if (preparation.IsBlocked)
            {
                throw new InvalidOperationException(preparation.BlockedReason);
            }

            RekeyResult rekey = null;

            // Re-key runs before conversion so converted values are written under the current
            // keys.
            if (preparation.RequiresRekey)
            {
                rekey = _admin.Rekey(progress);
            }

            ConversionReport conversion = _admin.Convert(progress);

            return new SecretsBootstrapResult(rekey, conversion);
        }

        /// <summary>The banner wording for a completed run, naming what actually ran.</summary>
        public static string SummaryOf(SecretsBootstrapResult result)
        {
            if (result == null) throw new ArgumentNullException(nameof(result));

            string conversion = Presentation.SecretsReportPresenter.ConversionSummary(result.Conversion);

            // With no re-key only the conversion summary is shown; otherwise the re-key summary
            // comes first, separated by a blank line.
            return result.Rekey == null
                ? conversion
                : Presentation.SecretsReportPresenter.RekeySummary(result.Rekey) + Environment.NewLine + Environment.NewLine + conversion;
        }
    }
}

/*
 * Carries the result of assessing the key hierarchy: the status, any initialisation already
 * performed, and a reason that blocks completion whenever it is non-null.
 */
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows.Secrets;

using System;

namespace ImanAdminConsole.Services
{
    /// <summary>The assessed hierarchy, any initialisation made, and why the chain may not continue.</summary>
    public sealed class SecretsBootstrapPreparation
    {
        public SecretsBootstrapPreparation(KeyHierarchyStatus status, InitialisationResult initialisation, string blockedReason)
        {
            Status = status ?? throw new ArgumentNullException(nameof(status));
            Initialisation = initialisation;
            BlockedReason = blockedReason;
        }

        public KeyHierarchyStatus Status { get; }

        public InitialisationResult Initialisation { get; }

        public string BlockedReason { get; }

        public bool IsBlocked => BlockedReason != null;

        /// <summary>
        /// All three conditions must hold; a locked status that requires a re-key but whose scope
        /// does not match "*" yields false.
        /// </summary>
        public bool RequiresRekey => Status.IsLocked && Status.RequiresRekey && SecretScope.Matches(Status.Scope, "*");
    }
}

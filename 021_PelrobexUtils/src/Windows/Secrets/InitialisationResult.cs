using System.Collections.Generic;

namespace Pelrobex.Utils.Windows.Secrets
{
    /// <summary>
    /// The outcome of making, recovering or re-enrolling a key hierarchy: the key encryption key it now uses, the
    /// recovery code that opens its escrow (shown once) and the readers the key's access policy could not resolve.
    /// </summary>
    public sealed class InitialisationResult
    {
        public InitialisationResult(string kekLocator, string recoveryCode, IReadOnlyList<string> unresolvedReaders)
        {
            KekLocator = kekLocator;
            RecoveryCode = recoveryCode;
            UnresolvedReaders = unresolvedReaders ?? new List<string>();
        }

        public string KekLocator { get; }

        public string RecoveryCode { get; }

        public IReadOnlyList<string> UnresolvedReaders { get; }
    }
}

using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// The accounts that must read a key encryption key's private key: the services that open credentials run as
    /// LocalSystem, and AdminConsole runs elevated.
    /// </summary>
    public sealed class KekAccessPolicy
    {
        public KekAccessPolicy(IReadOnlyList<string> readers)
        {
            Readers = readers ?? throw new ArgumentNullException(nameof(readers));
        }

        public IReadOnlyList<string> Readers { get; }

        public static KekAccessPolicy ForIManServiceAccount()
        {
            return new KekAccessPolicy(new[] { @"NT AUTHORITY\SYSTEM", @"BUILTIN\Administrators" });
        }

        /// <summary>
        /// The readers that do not name an account of this machine. Off Windows the machine key store is a folder
        /// that the file system guards, and no account is looked up.
        /// </summary>
        public IReadOnlyList<string> Unresolved()
        {
            var unresolved = new List<string>();
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return unresolved;
            }
            foreach (string reader in Readers)
            {
                try
                {
                    new NTAccount(reader).Translate(typeof(SecurityIdentifier));
                }
                catch (IdentityNotMappedException)
                {
                    unresolved.Add(reader);
                }
            }
            return unresolved;
        }
    }
}

using System;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// One row in SecretKey. Deliberately holds no name, type, plaintext or description of what the key
    /// protects.
    /// </summary>
    public sealed class SecretKeyRecord
    {
        public const string AES_256_GCM = "AES-256-GCM";

        public uint KeyRef { get; set; }
        public int TenantId { get; set; }

        /// <summary>
        /// The scope this key is for, or the tenant-wide scope.
        /// </summary>
        public string Scope { get; set; }

        public int Generation { get; set; }
        public byte[] WrappedDek { get; set; }
        public string KekLocator { get; set; }
        public string Algorithm { get; set; }
        public SecretKeyState State { get; set; }
        public byte[] Canary { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime? RetiredUtc { get; set; }

        /// <summary>
        /// True for a tenant-wide key, the kind a hierarchy created before per-scope keys carries. See
        /// <see cref="KeyHierarchyStatus.RequiresRekey" />.
        /// </summary>
        public bool IsTenantWide => SecretScope.IsTenantWide(Scope);
    }
}

using System;
using System.Globalization;
using System.Text;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Where a protected value lives: its tenant and its column, or its job-file attribute. The
    /// context selects the key scope and is bound into the envelope as associated data, so a value
    /// sealed for one place does not open in another.
    /// </summary>
    public sealed class SecretContext
    {
        private const string AAD_VERSION = "v1";
        private const char AAD_SEPARATOR = '|';

        /// <summary>A column context.</summary>
        public SecretContext(int tenantId, string table, string column)
            : this(SecretContextKind.Column, tenantId, table, column, null, null)
        {
        }

        private SecretContext(SecretContextKind kind, int tenantId, string table, string column, string jobId, string transformHash)
        {
            Kind = kind;
            TenantId = tenantId;
            Table = table;
            Column = column;
            JobId = jobId;
            TransformHash = transformHash;
        }

        public static SecretContext ForColumn(int tenantId, string table, string column)
        {
            return new SecretContext(tenantId, table, column);
        }

        /// <summary>An attribute of one transform of one job file.</summary>
        public static SecretContext ForFileAttribute(int tenantId, string jobId, string transformHash, string attribute)
        {
            return new SecretContext(SecretContextKind.FileAttribute, tenantId, null, attribute, jobId, transformHash);
        }

        public SecretContextKind Kind { get; }

        public int TenantId { get; }

        /// <summary>The table; null for a file attribute.</summary>
        public string Table { get; }

        /// <summary>The column, or the attribute name of a file attribute.</summary>
        public string Column { get; }

        public string JobId { get; }

        public string TransformHash { get; }

        /// <summary>The key scope the value is sealed under.</summary>
        public string Scope
        {
            get
            {
                return Kind == SecretContextKind.Column
                    ? SecretScope.ForColumn(Table, Column)
                    : SecretScope.ForFileAttribute(Column);
            }
        }

        /// <summary>
        /// The associated data the envelope authenticates: kind, tenant and location, upper-cased
        /// like the scopes, so the same place always gives the same bytes.
        /// </summary>
        public byte[] ToAad()
        {
            string[] parts = Kind == SecretContextKind.Column
                ? new[] { AAD_VERSION, Kind.ToString(), TenantId.ToString(CultureInfo.InvariantCulture), Upper(Table), Upper(Column) }
                : new[] { AAD_VERSION, Kind.ToString(), TenantId.ToString(CultureInfo.InvariantCulture), Upper(JobId), Upper(TransformHash), Upper(Column) };

            return Encoding.UTF8.GetBytes(string.Join(AAD_SEPARATOR.ToString(), parts));
        }

        public override string ToString()
        {
            return Kind == SecretContextKind.Column
                ? "tenant " + TenantId + " " + Table + "." + Column
                : "tenant " + TenantId + " job " + JobId + " transform " + TransformHash + " attribute " + Column;
        }

        private static string Upper(string value)
        {
            return (value ?? string.Empty).ToUpperInvariant();
        }
    }

    /// <summary>
    /// A stored value with the context it was protected under, for batch reads.
    /// </summary>
    public sealed class ProtectedValue
    {
        public ProtectedValue(string stored, SecretContext context)
        {
            Stored = stored;
            Context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public string Stored { get; }

        public SecretContext Context { get; }
    }
}

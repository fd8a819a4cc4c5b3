namespace Pelrobex.Data.Model.DbConnection
{
    /// <summary>
    /// Encoder for the <c>"ManagedId=&lt;guid&gt;"</c> connection-string
    /// convention that refers to a managed connection.
    /// </summary>
    public static class ManagedConnectionReference
    {
        /// <summary>
        /// Prefix that identifies a managed-id connection string.
        /// </summary>
        public const string PREFIX = "ManagedId=";

        /// <summary>
        /// Encode a managed-connection id into its indirection string
        /// form.
        /// </summary>
        public static string For(string connectionId)
        {
            // The id is not checked. "abc" gives "ManagedId=abc", and a null id gives just the
            // prefix.
            return PREFIX + connectionId;
        }
    }
}

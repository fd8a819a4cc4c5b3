/*
 * Holds one OpenIddict application row with auto-properties only, and has no logic or validation.
 * Every column is a string, including plural ones such as RedirectUris and Permissions.
 */
namespace Pelrobex.Data.Model.OpenIDDict
{
    /// <summary>
    /// One row of the OpenIddictApplications table, as WindowsEncryptProvider inserts it.
    /// </summary>
    public class OpenIddictApplicationDto
    {
        /// <summary>
        /// Nothing here assigns Id, and any property left unset stays null.
        /// </summary>
        public string Id { get; set; }
        public string ApplicationType { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ClientType { get; set; }
        public string ConcurrencyToken { get; set; }
        public string ConsentType { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNames { get; set; }
        public string JsonWebKeySet { get; set; }
        public string Permissions { get; set; }
        public string PostLogoutRedirectUris { get; set; }
        public string Properties { get; set; }
        public string RedirectUris { get; set; }
        public string Requirements { get; set; }
        public string Settings { get; set; }
    }
}

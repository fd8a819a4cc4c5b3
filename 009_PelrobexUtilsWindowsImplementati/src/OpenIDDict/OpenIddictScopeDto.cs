namespace Pelrobex.Data.Model.OpenIDDict
{
    /// <summary>
    /// One row of the OpenIddictScopes table, as WindowsEncryptProvider inserts or updates it.
    /// </summary>
    public class OpenIddictScopeDto
    {
        public string Id { get; set; }
        public string ConcurrencyToken { get; set; }
        public string Description { get; set; }
        public string Descriptions { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNames { get; set; }
        public string Name { get; set; }
        public string Properties { get; set; }
        public string Resources { get; set; }
    }
}

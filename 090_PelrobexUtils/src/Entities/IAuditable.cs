namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Marks an entity whose changes the audit event listener looks at.
    /// </summary>
    public interface IAuditable
    {
    }
}

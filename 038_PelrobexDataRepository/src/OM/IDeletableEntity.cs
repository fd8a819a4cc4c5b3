/*
 * Contract for entities that can reset their identifier.
 */
namespace Pelrobex.Data.Repository.OM
{
    public interface IDeletableEntity
    {
        void ResetId();
    }
}

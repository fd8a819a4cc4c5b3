/*
 * Persistence operations that take no arguments, for an entity type that has a public
 * parameterless constructor.
 */
namespace Pelrobex.Data.Repository.OM
{
    public interface ICRUDRepository<TEntity> where TEntity : DomainObject, new()
    {
        void Save();
        void Update();
        void Delete();
        void Refresh();
    }
}

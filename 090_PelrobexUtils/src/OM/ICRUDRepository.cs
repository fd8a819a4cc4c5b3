namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// The create, update, delete and refresh operations an entity carries out on itself.
    /// </summary>
    public interface ICRUDRepository<TEntity> where TEntity : DomainObject, new()
    {
        void Save();
        void Update();
        void Delete();
        void Refresh();
    }
}

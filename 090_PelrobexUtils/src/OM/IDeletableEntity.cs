namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// An entity whose identifier is reset after its row is deleted, so it can be saved again as new.
    /// </summary>
    public interface IDeletableEntity
    {
        void ResetId();
    }
}

namespace Pelrobex.Data.Repository
{
    /// <summary>
    /// Marks a request whose handler chain runs in one NHibernate transaction (HibernateTransactionPipeline).
    /// </summary>
    public interface IPersistableRequest
    {
    }
}

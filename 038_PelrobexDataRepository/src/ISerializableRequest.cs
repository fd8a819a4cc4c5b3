namespace Pelrobex.Data.Repository
{
    /// <summary>
    /// Marks a request that runs in its own session and transaction and is retried on a uniqueness
    /// conflict (SerializableRequestPipeline).
    /// </summary>
    public interface ISerializableRequest
    {
    }
}

namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    /// <summary>
    /// Marks a request that changes what the HTTP listeners serve; after its handler the request is
    /// sent on the control queue so running listeners reload (027 MessageQueueCommandDispatcher).
    /// </summary>
    public interface IHttpListenerUpdatableRequest
    {
    }
}

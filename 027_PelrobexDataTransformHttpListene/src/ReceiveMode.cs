namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    /// <summary>
    /// Specifies whether a retrieved message should 
    /// remain in the queue or be removed.
    /// </summary>
    public enum ReceiveMode
    {
        /// <summary>
        /// Makes a copy of the first message in the queue and leaves it in queue.
        /// </summary>
        Peek = 0,

        /// <summary>
        /// Retrieves and removes the first message in the queue.
        /// </summary>
        Pop = 1
    }
}

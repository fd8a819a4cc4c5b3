#nullable enable
namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// The broker queues that the programs share.
    /// </summary>
    public static class QueueCatalogue
    {
        /// <summary>
        /// Transform run events (TransformEventQueue).
        /// </summary>
        public static readonly QueueSpec TRANSFORM_EVENTS = new QueueSpec("PelrobexTransformEvents") { PersistentMessages = true };
    }
}

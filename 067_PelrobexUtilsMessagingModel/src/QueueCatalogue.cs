#nullable enable
namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// The broker queues that the programs share.
    /// </summary>
    public static class QueueCatalogue
    {
        /// <summary>
        /// Transform run events, from the engine to the audit log.
        /// </summary>
        public static readonly QueueSpec TRANSFORM_EVENTS = new QueueSpec("PelrobexTransformEvents") { PersistentMessages = true };
    }
}

/*
 * Declares how queues are created by path, optionally with a user, a shared-mode flag or a cache
 * flag, and how they are checked for and deleted. Broker queues and topics are opened
 * asynchronously from a QueueSpec or a TopicSpec and deleted by name. A topic comes back only as
 * an IMessageSender, so callers get no receive members for it.
 */
#nullable enable
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Messaging.Model
{
    public interface IMessageQueueFactory
    {
        IMessageQueue Create(string path, JsonSerializerOptions? jsonSerializerOptions = null);

        IMessageQueue Create(string path, string user, JsonSerializerOptions? jsonSerializerOptions = null);

        IMessageQueue Create(string path, bool sharedModeDenyReceive, JsonSerializerOptions? jsonSerializerOptions = null);

        IMessageQueue Create(string path, bool sharedModeDenyReceive, bool enableCache,
            JsonSerializerOptions? jsonSerializerOptions = null);

        /// <summary>
        /// This overload takes no path, so the implementation chooses which queue it yields.
        /// </summary>
        IMessageQueue Create(JsonSerializerOptions? jsonSerializerOptions = null);

        bool Exists(string path);

        void Delete(string path);

        /// <summary>
        /// Broker queues and topics, declared on the broker before they are returned.
        /// </summary>
        Task<IMessageQueue> OpenQueueAsync(QueueSpec spec, JsonSerializerOptions? jsonSerializerOptions = null,
            CancellationToken cancellationToken = default);

        Task<IMessageSender> OpenTopicAsync(TopicSpec spec, JsonSerializerOptions? jsonSerializerOptions = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Broker queues and topics are deleted by name rather than by spec.
        /// </summary>
        Task DeleteQueueAsync(string name, CancellationToken cancellationToken = default);

        Task DeleteTopicAsync(string name, CancellationToken cancellationToken = default);
    }
}

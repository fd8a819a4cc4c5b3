#nullable enable
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A message taken from a broker queue. It stays unsettled until it is acknowledged, or
    /// rejected with or without being put back on the queue; it can be settled once.
    /// </summary>
    public interface IReceivedMessage<T> : IMessage<T>
    {
        bool Redelivered { get; }

        Task AckAsync(CancellationToken cancellationToken = default);

        Task NackAsync(bool requeue, CancellationToken cancellationToken = default);
    }
}

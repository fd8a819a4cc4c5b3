#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// Sends messages to a named queue or topic of a message broker.
    /// </summary>
    public interface IMessageSender : IDisposable, IAsyncDisposable
    {
        string Name { get; }

        Task SendAsync<T>(IMessage<T> message, CancellationToken cancellationToken = default);
    }
}

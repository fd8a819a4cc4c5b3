using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Utils.Messaging.RabbitMQ
{
  // Publishes straight to the topic's exchange with an empty routing key; every subscriber receives an
  // independent copy.
  internal sealed class RabbitMqTopicSender : IMessageSender
  {
    private readonly RabbitMqConnection _connection;
    private readonly TopicSpec _spec;
    private readonly JsonSerializerOptions _jsonSerializerOptions;

    internal RabbitMqTopicSender( RabbitMqConnection connection, TopicSpec spec, JsonSerializerOptions jsonSerializerOptions )
    {
      _connection = connection;
      _spec = spec;
      _jsonSerializerOptions = jsonSerializerOptions;
    }

    public string Name => _spec.Name;

    public Task SendAsync<T>( IMessage<T> message, CancellationToken cancellationToken = default )
    {
      if (message == null)
        throw new System.ArgumentNullException(nameof(message));

      // The topic name is used as the exchange; with an empty routing key the exchange type must
      // copy to every bound queue regardless of key.
      return _connection.PublishAsync(_spec.Name, _spec.Name, routingKey: string.Empty,
          MessageEncoding.CreateProperties(message, _spec.PersistentMessages),
          MessageEncoding.SerializeBody(message.Body, _jsonSerializerOptions), cancellationToken);
    }

    // Publishing runs on the shared connection; a sender holds no channel of its own to release.
    public ValueTask DisposeAsync() => default;

    /// <summary>
    /// Nothing to release; both dispose methods do nothing, so a sender can be disposed any number
    /// of times.
    /// </summary>
    public void Dispose() { }
  }
}

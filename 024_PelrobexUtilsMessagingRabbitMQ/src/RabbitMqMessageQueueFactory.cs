/*
 * Opens broker queues and topic senders over one shared RabbitMqConnection, declaring each queue
 * or exchange on the broker before it returns the wrapper, and deletes them by name. Every wrapper
 * gets the same connection and the serializer options passed in, which may be null. The path-based
 * members throw NotSupportedException instead.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Utils.Messaging.RabbitMQ
{
  public sealed class RabbitMqMessageQueueFactory : IMessageQueueFactory
  {
    private readonly RabbitMqConnection _connection;

    // A supplied connection is borrowed — an aggregating host shares one broker connection across queues —
    // and the factory never disposes it.
    public RabbitMqMessageQueueFactory( RabbitMqConnection connection )
    {
      // A null connection is rejected here, so the open and delete members use it without
      // checking.
      _connection = connection ?? throw new ArgumentNullException(nameof(connection));
    }

    public async Task<IMessageQueue> OpenQueueAsync( QueueSpec spec, JsonSerializerOptions jsonSerializerOptions = null,
        CancellationToken cancellationToken = default )
    {
      if (spec == null)
        throw new ArgumentNullException(nameof(spec));

      // Declaring first means a spec the broker rejects fails here, before any queue object
      // exists. The queue declares again on its own consumer channel when it first consumes.
      await _connection.DeclareQueueAsync(spec, cancellationToken).ConfigureAwait(false);
      return new RabbitMqMessageQueue(_connection, spec, jsonSerializerOptions);
    }

    public async Task<IMessageSender> OpenTopicAsync( TopicSpec spec, JsonSerializerOptions jsonSerializerOptions = null,
        CancellationToken cancellationToken = default )
    {
      if (spec == null)
        throw new ArgumentNullException(nameof(spec));

      // The exchange is declared only here; the sender itself publishes without declaring.
      await _connection.DeclareTopicAsync(spec, cancellationToken).ConfigureAwait(false);
      return new RabbitMqTopicSender(_connection, spec, jsonSerializerOptions);
    }

    public Task DeleteQueueAsync( string name, CancellationToken cancellationToken = default )
    {
      // An empty name is reported as ArgumentNullException, the same as a null one.
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      return _connection.DeleteQueueAsync(name, cancellationToken);
    }

    public Task DeleteTopicAsync( string name, CancellationToken cancellationToken = default )
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      // A topic is deleted as an exchange because the sender publishes to an exchange named after
      // the topic.
      return _connection.DeleteExchangeAsync(name, cancellationToken);
    }

    // The message-system members name MSMQ paths and options; broker queues are opened from a QueueSpec.
    public IMessageQueue Create( string path, JsonSerializerOptions jsonSerializerOptions = null ) => throw new NotSupportedException();

    public IMessageQueue Create( string path, string user, JsonSerializerOptions jsonSerializerOptions = null ) => throw new NotSupportedException();

    public IMessageQueue Create( string path, bool sharedModeDenyReceive, JsonSerializerOptions jsonSerializerOptions = null ) => throw new NotSupportedException();

    public IMessageQueue Create( string path, bool sharedModeDenyReceive, bool enableCache, JsonSerializerOptions jsonSerializerOptions = null )
        => throw new NotSupportedException();

    public IMessageQueue Create( JsonSerializerOptions jsonSerializerOptions = null ) => throw new NotSupportedException();

    public bool Exists( string path ) => throw new NotSupportedException();

    public void Delete( string path ) => throw new NotSupportedException();
  }
}

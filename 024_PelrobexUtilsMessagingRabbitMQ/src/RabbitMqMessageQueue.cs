using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Utils.Messaging.RabbitMQ
{
  // A broker-backed queue. A dedicated consuming channel with a fixed QoS buffers the broker's pushes so
  // they can be taken or peeked on request, and deliveries stay unacked until they are settled by an ack
  // or a nack. The typed message is only hydrated once the bytes are off the queue, so a poison message
  // surfaces as UnreadableMessageException rather than ever reaching a caller as the wrong type.
  internal sealed class RabbitMqMessageQueue : IMessageQueue, IMessageSender
  {
    // Caps the unacked deliveries the broker pushes to this client at once; the broker holds further
    // messages until a queued delivery settles.
    private const ushort PREFETCH_COUNT = 50;

    private readonly RabbitMqConnection _connection;
    private readonly QueueSpec _spec;
    private readonly JsonSerializerOptions _jsonSerializerOptions;

    // Buffers broker pushes until they are read; the prefetch caps how many can be outstanding.
    private readonly Channel<Delivery> _deliveries = Channel.CreateUnbounded<Delivery>();

    // The consumer channel and its registration, read on the receipt hot path without locking. The lock
    // guards only creation and retirement; publication goes through Volatile.Write or Interlocked.Exchange.
    private readonly SemaphoreSlim _consumerLock = new SemaphoreSlim(initialCount: 1, maxCount: 1);
    private IChannel _consumerChannel;
    private BrokerCancellableConsumer _consumer;

    // Acks and nacks are serialized per queue: each carries a delivery tag and a nack may requeue, so
    // their order against another settle matters. Consumers of different queues settle independently.
    private readonly SemaphoreSlim _settleLock = new SemaphoreSlim(initialCount: 1, maxCount: 1);

    private int _disposed;

    internal RabbitMqMessageQueue(RabbitMqConnection connection, QueueSpec spec, JsonSerializerOptions jsonSerializerOptions)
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

      // Publishes to the default exchange with the queue name as routing key, which routes
      // straight to the queue of that name.
      return _connection.PublishAsync(_spec.Name, exchange: string.Empty, routingKey: _spec.Name,
          MessageEncoding.CreateProperties(message, _spec.PersistentMessages),
          MessageEncoding.SerializeBody(message.Body, _jsonSerializerOptions), cancellationToken);
    }

    /// <summary>
    /// Returns null when the timeout passes with nothing buffered; the caller's own cancellation
    /// throws instead.
    /// </summary>
    public async Task<IReceivedMessage<T>> ReceiveAsync<T>( System.TimeSpan timeout, CancellationToken cancellationToken = default )
    {
      var delivery = await NextDeliveryAsync(timeout, take: true, cancellationToken).ConfigureAwait(false);
      if (delivery == null)
        return null;

      T body;
      try
      {
        body = MessageEncoding.DeserializeBody<T>(delivery.Body, _jsonSerializerOptions, _spec.Name);
      }
      catch (UnreadableMessageException)
      {
        // Rejected at the queue: a body that does not carry the requested T must never cross the API
        // boundary as an IReceivedMessage<T>. Not requeued — requeueing would redeliver the poison
        // message to the next consumer.
        await SettleAsync(delivery, ack: false, requeue: false, System.Threading.CancellationToken.None).ConfigureAwait(false);
        throw;
      }

      // The returned message holds the delivery unacked until AckAsync or NackAsync settles it; it
      // can be settled only once.
      return new ReceivedMessage<T>(this, delivery, body);
    }

    public async Task<IMessage<T>> PeekAsync<T>( System.TimeSpan timeout, CancellationToken cancellationToken = default )
    {
      var delivery = await NextDeliveryAsync(timeout, take: false, cancellationToken).ConfigureAwait(false);
      if (delivery == null)
        return null;

      // Left unacked at the head: nothing is consumed and delivery order is unchanged.
      return new DeliveredMessage<T>(delivery, MessageEncoding.DeserializeBody<T>(delivery.Body, _jsonSerializerOptions, _spec.Name));
    }

    /// <summary>
    /// Runs under _settleLock so one settle's check of the channel and its ack or nack happen
    /// without another settle in between.
    /// </summary>
    internal async Task SettleAsync( Delivery delivery, bool ack, bool requeue, CancellationToken cancellationToken )
    {
      await _settleLock.WaitAsync(cancellationToken).ConfigureAwait(false);
      try
      {
        // A delivery tag is only valid on the channel that delivered it; a delivery from a retired or
        // closed channel is skipped and redelivered by the broker.
        if (delivery.Channel != _consumerChannel || !delivery.Channel.IsOpen)
          return;

        if (ack)
          await delivery.Channel.BasicAckAsync(delivery.DeliveryTag, multiple: false, cancellationToken).ConfigureAwait(false);
        else
          await delivery.Channel.BasicNackAsync(delivery.DeliveryTag, multiple: false, requeue, cancellationToken).ConfigureAwait(false);
      }
      catch (AlreadyClosedException)
      {
        // The channel closed between the check and the settle; the broker redelivers the message.
      }
      finally
      {
        _settleLock.Release();
      }
    }

    /// <summary>
    /// Only the first call of either dispose method does anything; later calls return at once.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
      if (Interlocked.Exchange(ref _disposed, 1) == 1)
        return;

      // Completing the writer lets a waiting WaitToReadAsync return false, so a pending receive
      // ends with null instead of waiting out its timeout.
      _deliveries.Writer.TryComplete();
      // Exchange to null so a later settle sees no matching channel and skips, rather than
      // settling on a disposed channel.
      var channel = Interlocked.Exchange(ref _consumerChannel, null);
      if (channel != null)
        await channel.DisposeAsync().ConfigureAwait(false);
    }

    public void Dispose()
    {
      if (Interlocked.Exchange(ref _disposed, 1) == 1)
        return;

      _deliveries.Writer.TryComplete();
      Interlocked.Exchange(ref _consumerChannel, null)?.Dispose();
    }

    // The message-system queue members. A broker queue belongs to no message system and is read from
    // its head only, through the asynchronous members; those without a broker counterpart throw.
    public IMessageSystem MessageSystem => null;

    public Task<IMessage<T>> Peek<T>( double waitTime = uint.MaxValue )
        => PeekAsync<T>(System.TimeSpan.FromMilliseconds(waitTime));

    public void Close() => Dispose();

    public void Send<T>( IMessage<T> message ) => throw new System.NotSupportedException();

    public void Send<T>( T body ) => throw new System.NotSupportedException();

    public Task<IMessage<T>> Receive<T>( double waitTime = uint.MaxValue ) => throw new System.NotSupportedException();

    public System.Collections.Generic.List<string> GetMatchingMessageByName( string messageIdentifier ) => throw new System.NotSupportedException();

    public IMessage<T> PeekById<T>( string id, System.TimeSpan timeOut ) => throw new System.NotSupportedException();

    public IMessage<T> ReceiveById<T>( string id, System.TimeSpan timeOut ) => throw new System.NotSupportedException();

    public IMessage<T> ReceiveById<T>( string id ) => throw new System.NotSupportedException();

    public System.Collections.Generic.List<IMessage<T>> GetAllMessages<T>() => throw new System.NotSupportedException();

    public Task<IMessage<T>> PollListenQueueForMessage<T>( CancellationToken ct, string messageIdentifier, ReceiveMode receiveMode )
        => throw new System.NotSupportedException();

    // Pulls the next delivery, starting consumption on first use. A peek holds it unacked at the head,
    // blocking later deliveries behind it.
    private async Task<Delivery> NextDeliveryAsync( System.TimeSpan timeout, bool take, CancellationToken cancellationToken )
    {
      // InfiniteTimeSpan is -1 ms and is the only negative value allowed.
      if (timeout < System.TimeSpan.Zero && timeout != System.Threading.Timeout.InfiniteTimeSpan)
        throw new System.ArgumentOutOfRangeException(nameof(timeout));
      if (Volatile.Read(ref _disposed) == 1)
        throw new System.ObjectDisposedException(Name);

      await EnsureConsumingAsync(cancellationToken).ConfigureAwait(false);

      // The timeout also ends the wait if nothing arrives, so it can never strand a caller; a timeout
      // returns null, while the caller's own cancellation propagates.
      using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
      {
        // CancelAfter accepts at most int.MaxValue milliseconds (about 24.8 days); a longer
        // timeout is treated as infinite, with no timer set.
        if (timeout != System.Threading.Timeout.InfiniteTimeSpan && timeout.TotalMilliseconds <= int.MaxValue)
          timeoutSource.CancelAfter(timeout);

        var reader = _deliveries.Reader;
        while (true)
        {
          // A peek leaves the delivery in the buffer, so repeated peeks return the same delivery
          // until it is taken.
          if (take ? reader.TryRead(out var taken) : reader.TryPeek(out taken))
            return taken;

          try
          {
            // False means the writer was completed by a dispose; the wait reports an empty result.
            if (!await reader.WaitToReadAsync(timeoutSource.Token).ConfigureAwait(false))
              return null;
          }
          catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
          {
            return null;
          }
        }
      }
    }

    private async Task EnsureConsumingAsync(CancellationToken cancellationToken)
    {
      // Fast path without the lock; the check is repeated under the lock because another caller
      // may have replaced the channel meanwhile.
      if (IsConsuming(Volatile.Read(ref _consumerChannel), Volatile.Read(ref _consumer)))
        return;

      await _consumerLock.WaitAsync(cancellationToken).ConfigureAwait(false);
      try
      {
        // A dispose that ran while this caller waited on the lock must not be followed by a fresh
        // channel it would never dispose.
        if (Volatile.Read(ref _disposed) == 1)
          throw new System.ObjectDisposedException(Name);

        var connection = await _connection.GetConnectionAsync(cancellationToken).ConfigureAwait(false);
        if (_consumerChannel != null)
        {
          // Another caller won the race while this one awaited the connection.
          if (IsConsuming(_consumerChannel, _consumer) || !connection.IsOpen)
            return;

          // The channel closed or the broker cancelled the consumer; retire it before replacing it.
          await RetireConsumerChannelAsync().ConfigureAwait(false);
        }

        // Every blocking call on this channel gets the caller's token, so a stalled call cannot hold
        // _consumerLock for all waiters.
        IChannel channel;
        try
        {
          channel = await connection.CreateChannelAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
        }
        catch (AlreadyClosedException e)
        {
          throw new MessageBrokerException(
              string.Format(MessagingRsrc.CONSUME_ERROR, _spec.Name, e.Message), e);
        }

        var consumer = new BrokerCancellableConsumer(channel);
        try
        {
          // global: false applies the prefetch per consumer on this channel, so the limit is 50
          // unacked deliveries for this queue.
          await channel.BasicQosAsync(prefetchSize: 0, prefetchCount: PREFETCH_COUNT, global: false,
              cancellationToken).ConfigureAwait(false);
          // Declared again on the consumer channel so consuming does not fail when the queue is
          // missing.
          await RabbitMqConnection.DeclareQueueAsync(channel, _spec, cancellationToken).ConfigureAwait(false);

          // The handler records the channel that delivered the message, so a settle can tell a
          // delivery from a retired channel.
          consumer.ReceivedAsync += (sender, args) => OnReceivedAsync(channel, args);
          channel.ChannelShutdownAsync += OnChannelShutdownAsync;
          // autoAck: false keeps every delivery unacked until SettleAsync, which the prefetch
          // limit depends on.
          await channel.BasicConsumeAsync(_spec.Name, autoAck: false, consumer, cancellationToken).ConfigureAwait(false);
        }
        catch (System.Exception e)
        {
          // Unhooked before disposal so closing this half-built channel does not drain deliveries
          // buffered from the current one.
          channel.ChannelShutdownAsync -= OnChannelShutdownAsync;
          channel.Dispose();
          if (e is OperationInterruptedException || e is AlreadyClosedException)
            throw new MessageBrokerException(
                string.Format(MessagingRsrc.CONSUME_ERROR, _spec.Name, e.Message), e);
          throw;
        }

        // Publish the consumer only once it is registered: a settle pairing a fresh consumer channel with an
        // old tag would be a broker channel error, not a skip.
        Volatile.Write(ref _consumer, consumer);
        Interlocked.Exchange(ref _consumerChannel, channel);
        // A dispose that ran before the channel was published never saw it; whichever side takes it
        // out of the field disposes it.
        if (Volatile.Read(ref _disposed) == 1)
        {
          if (Interlocked.CompareExchange(ref _consumerChannel, null, channel) == channel)
            await channel.DisposeAsync().ConfigureAwait(false);
          throw new System.ObjectDisposedException(Name);
        }
      }
      finally
      {
        _consumerLock.Release();
      }
    }

    private static bool IsConsuming( IChannel channel, BrokerCancellableConsumer consumer )
        => channel != null && channel.IsOpen && consumer != null && !consumer.CancelledByBroker;

    // Retires the current consumer channel under _consumerLock. Buffered deliveries are discarded — their
    // tags die with the channel and the broker redelivers them to the replacement consumer. The caller
    // publishes the replacement afterwards.
    private async Task RetireConsumerChannelAsync()
    {
      var channel = _consumerChannel;
      channel.ChannelShutdownAsync -= OnChannelShutdownAsync;
      Volatile.Write(ref _consumerChannel, null);
      Volatile.Write(ref _consumer, null);
      // Drained before disposal; deliveries read afterwards can only come from the replacement
      // channel.
      DrainDeliveries();
      await channel.DisposeAsync().ConfigureAwait(false);
    }

    private Task OnReceivedAsync( IChannel channel, BasicDeliverEventArgs args )
    {
      // The channel is unbounded, so TryWrite fails only after a dispose has completed it, and the
      // delivery is then dropped unacked.
      _deliveries.Writer.TryWrite(new Delivery(channel, args));
      return Task.CompletedTask;
    }

    // A channel close invalidates the delivery tags of everything still buffered, so those deliveries are
    // discarded; the broker redelivers them and the next receive re-establishes consumption.
    private Task OnChannelShutdownAsync( object sender, ShutdownEventArgs args )
    {
      DrainDeliveries();
      return Task.CompletedTask;
    }

    private void DrainDeliveries()
    {
      // Empties the buffer without settling; dropped deliveries stay unacked on the broker.
      while (_deliveries.Reader.TryRead(out _))
      { }
    }
  }
}

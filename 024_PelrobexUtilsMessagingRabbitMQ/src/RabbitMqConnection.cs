namespace Pelrobex.Utils.Messaging.RabbitMQ;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;
using global::RabbitMQ.Client;
using global::RabbitMQ.Client.Exceptions;

/// <summary>
/// A single connection to a RabbitMQ Broker, shared by a Sender and all its Topic subscribers.
/// </summary>
/// <remarks>
/// <para>
/// A connection is shared between the Threads that use the same Sender, but an AMQP 0.9.1 channel
/// is not Thread safe, so channels are pooled and each operation rents its own.
/// </para>
/// <para>
/// The Settings Factory is consulted only while connecting: once connected, the connection does
/// not re-read the factory.
/// </para>
/// </remarks>
public sealed class RabbitMqConnection : IAsyncDisposable, IDisposable
{
    /// <summary>
    /// The interval between attempts to recover a lost connection.
    /// </summary>
    private static readonly TimeSpan NETWORK_RECOVERY_INTERVAL = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Read again on each connection attempt, including after a failure.
    /// </summary>
    private readonly Func<RabbitMqSettings> _settingsFactory;
    /// <summary>
    /// Serializes connection attempts, so concurrent callers do not open several connections.
    /// </summary>
    private readonly SemaphoreSlim _connectLock = new(1, 1);
    private readonly ConcurrentBag<IChannel> _channels = [];
    /// <summary>
    /// The Topics already declared (and bound) during this connection, so a Message is cheap.
    /// </summary>
    /// <remarks>
    /// The cache is cleared whenever a Publish faults or a Queue or Exchange is deleted, so the
    /// next Publish declares the Topic again.
    /// </remarks>
    private readonly ConcurrentDictionary<string, bool> _declaredTopics = new(StringComparer.Ordinal);

    /// <summary>
    /// The Settings of the live connection, used to name the Broker in later errors.
    /// </summary>
    private RabbitMqSettings? _settings;
    private IConnection? _connection;
    private MessageBrokerException? _connectFailure;
    private DateTime _connectRetryAtUtc;
    private int _disposed;

    /// <summary>
    /// Builds a connection to the Broker described by the Settings.
    /// </summary>
    public RabbitMqConnection(RabbitMqSettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        // A fixed Settings instance is wrapped so both constructors share one connecting path.
        _settingsFactory = () => settings;
    }

    /// <summary>
    /// Builds a connection that reads the Settings from the Factory when connecting, and again
    /// after a failed attempt.
    /// </summary>
    public RabbitMqConnection(Func<RabbitMqSettings> settingsFactory)
    {
        _settingsFactory = settingsFactory ?? throw new ArgumentNullException(nameof(settingsFactory));
    }

    internal async Task<IConnection> GetConnectionAsync(CancellationToken cancellationToken)
    {
        ThrowIfDisposed();

        // Fast path without the lock once an open connection exists.
        IConnection? connection = Volatile.Read(ref _connection);
        if (connection != null && connection.IsOpen)
        {
            return connection;
        }

        await _connectLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // Checked again under the lock: another caller may have connected while this one
            // waited.
            if (_connection != null && _connection.IsOpen)
            {
                return _connection;
            }

            // A failed attempt is not retried until the Connect Retry Interval elapsed, so not
            // every Publish pays a full, failing connection attempt.
            if (_connectFailure != null && DateTime.UtcNow < _connectRetryAtUtc)
            {
                // A new exception is thrown each time, wrapping the first failure, so its stack
                // trace is not overwritten.
                throw new MessageBrokerException(_connectFailure.Message, _connectFailure);
            }

            // The Settings are consulted again on every attempt, so a Broker that was not
            // resolvable when the connection was declared is picked up once its Setting is
            // established.
            RabbitMqSettings? settings = null;
            IConnection newConnection;

            try
            {
                settings = _settingsFactory();

                newConnection = await ConnectAsync(settings, cancellationToken).ConfigureAwait(false);
            }
            catch (MessageBrokerException ex)
            {
                _connectFailure = ex;
                // When the Factory itself threw, no Settings exist yet and the default Interval
                // applies.
                _connectRetryAtUtc = DateTime.UtcNow + (settings?.ConnectRetryInterval ?? RabbitMqSettings.DEFAULT_CONNECT_RETRY_INTERVAL);

                throw;
            }

            // The Settings are kept only after a successful connect, so a failed attempt does not
            // replace those of a live connection.
            _settings = settings;
            _connectFailure = null;
            // Written last, after the state it depends on, so a lock-free reader that sees the
            // connection also sees its Settings.
            IConnection? staleConnection = _connection;
            Volatile.Write(ref _connection, newConnection);
            staleConnection?.Dispose();

            return newConnection;
        }
        finally
        {
            _connectLock.Release();
        }
    }

    /// <summary>
    /// Publishes an encoded Message.
    /// </summary>
    /// <remarks>
    /// Publisher confirms are active on every channel, so the call resolves only once the Broker
    /// took responsibility for the Message — and faults when it refused it, for instance because a
    /// mandatory Message had no Queue to go to.
    /// </remarks>
    internal async Task PublishAsync(
        string target,
        string exchange,
        string routingKey,
        BasicProperties properties,
        byte[] body,
        CancellationToken cancellationToken)
    {
        IChannel channel = await RentChannelAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await channel.BasicPublishAsync(
                exchange, routingKey, mandatory: true, properties, body, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is PublishException || ex is AlreadyClosedException || ex is OperationInterruptedException)
        {
            // The Broker may have deleted a declared Topic; the cached declarations must not
            // outlive it, or every later Publish would fault without declaring again.
            _declaredTopics.Clear();

            throw new MessageBrokerException(string.Format(MessagingRsrc.PUBLISH_ERROR, target, ex.Message), ex);
        }
        finally
        {
            ReturnChannel(channel);
        }
    }

    /// <summary>
    /// Declares a Queue, and binds it to its Topic Exchange when it has one.
    /// </summary>
    internal async Task DeclareQueueAsync(QueueSpec spec, CancellationToken cancellationToken)
    {
        IChannel channel = await RentChannelAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await DeclareQueueAsync(channel, spec, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationInterruptedException ex)
        {
            throw new MessageBrokerException(string.Format(MessagingRsrc.DECLARE_ERROR, spec.Name, ex.Message), ex);
        }
        finally
        {
            ReturnChannel(channel);
        }
    }

    /// <summary>
    /// Declares a Topic: declares and binds each of its Subscription Queues, and the Exchange
    /// with them. Declaring an unchanged Topic again is allowed.
    /// </summary>
    internal async Task DeclareTopicAsync(TopicSpec spec, CancellationToken cancellationToken)
    {
        // A cached Topic skips the round trips to the Broker; the cache is keyed by Topic name
        // only.
        if (_declaredTopics.ContainsKey(spec.Name))
        {
            return;
        }

        IChannel channel = await RentChannelAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // All Queues share one rented Channel, so an interrupted declaration fails the whole
            // Topic.
            foreach (QueueSpec queue in spec.Subscriptions)
            {
                await DeclareQueueAsync(channel, queue, cancellationToken).ConfigureAwait(false);
            }

            // A Topic with a Queue that expires when idle is not cached: the Queue may be gone
            // by the next Publish, which must then declare it again.
            if (spec.Subscriptions.All(s => !s.ExpiresWhenIdle.HasValue))
            {
                _declaredTopics.TryAdd(spec.Name, true);
            }
        }
        catch (OperationInterruptedException ex)
        {
            throw new MessageBrokerException(string.Format(MessagingRsrc.DECLARE_ERROR, spec.Name, ex.Message), ex);
        }
        finally
        {
            ReturnChannel(channel);
        }
    }

    /// <summary>
    /// Deletes a Queue — and with it its Bindings — and forgets the declared Topics.
    /// </summary>
    internal async Task DeleteQueueAsync(string name, CancellationToken cancellationToken)
    {
        // Cleared before the deletion, so a concurrent Publish does not rely on a Topic that is
        // about to lose its Bindings.
        _declaredTopics.Clear();

        IChannel channel = await RentChannelAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await channel.QueueDeleteAsync(name, ifUnused: false, ifEmpty: false, noWait: false, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            ReturnChannel(channel);
        }
    }

    /// <summary>
    /// Deletes an Exchange — and with it its Bindings — and forgets the declared Topics.
    /// </summary>
    internal async Task DeleteExchangeAsync(string name, CancellationToken cancellationToken)
    {
        _declaredTopics.Clear();

        IChannel channel = await RentChannelAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await channel.ExchangeDeleteAsync(name, ifUnused: false, noWait: false, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            ReturnChannel(channel);
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Only the first call disposes; later calls, from either Dispose method, return at once.
        if (Interlocked.Exchange(ref _disposed, 1) == 1)
        {
            return;
        }

        // The connection is swapped to null so only one caller disposes it.
        IConnection? connection = Interlocked.Exchange(ref _connection, null);
        if (connection != null)
        {
            await connection.DisposeAsync().ConfigureAwait(false);
        }

        _connectLock.Dispose();
    }

    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) == 1)
        {
            return;
        }

        Interlocked.Exchange(ref _connection, null)?.Dispose();
        _connectLock.Dispose();
    }

    private static async Task<IConnection> ConnectAsync(RabbitMqSettings settings, CancellationToken cancellationToken)
    {
        // Automatic Recovery reconnects after a network failure and restores the Channels, the
        // topology and the Consumers; a Message may then be consumed twice.
        ConnectionFactory factory = new()
        {
            HostName = settings.HostName,
            Port = settings.Port,
            VirtualHost = settings.VirtualHost,
            UserName = settings.UserName,
            Password = settings.Password,
            ClientProvidedName = settings.ClientName ?? Process.GetCurrentProcess().ProcessName,
            AutomaticRecoveryEnabled = true,
            TopologyRecoveryEnabled = true,
            NetworkRecoveryInterval = NETWORK_RECOVERY_INTERVAL
        };

        try
        {
            return await factory.CreateConnectionAsync(cancellationToken).ConfigureAwait(false);
        }
        catch (BrokerUnreachableException ex)
        {
            string detail = ex.GetBaseException().Message;

            throw new MessageBrokerException(string.Format(
                MessagingRsrc.BROKER_UNREACHABLE,
                settings.HostName,
                settings.Port,
                settings.VirtualHost,
                detail), ex);
        }
    }

    private async Task<IChannel> RentChannelAsync(CancellationToken cancellationToken)
    {
        // Closed Channels left in the pool are disposed and skipped until an open one is found or
        // the pool is empty.
        while (_channels.TryTake(out IChannel channel))
        {
            if (channel.IsOpen)
            {
                return channel;
            }

            channel.Dispose();
        }

        // A connection is needed only when the pool had no open Channel.
        IConnection connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);

        // Every pooled Channel confirms and tracks its Publishes, and dispatches one Delivery
        // at a time.
        CreateChannelOptions options = new(
            publisherConfirmationsEnabled: true,
            publisherConfirmationTrackingEnabled: true,
            outstandingPublisherConfirmationsRateLimiter: null,
            consumerDispatchConcurrency: 1);

        try
        {
            return await connection.CreateChannelAsync(options, cancellationToken).ConfigureAwait(false);
        }
        catch (AlreadyClosedException ex)
        {
            throw new MessageBrokerException(string.Format(
                MessagingRsrc.BROKER_UNREACHABLE,
                _settings!.HostName,
                _settings.Port,
                _settings.VirtualHost,
                ex.Message), ex);
        }
    }

    private void ReturnChannel(IChannel channel)
    {
        // After disposal, returned Channels are disposed rather than pooled again.
        if (channel.IsOpen && Volatile.Read(ref _disposed) == 0)
        {
            _channels.Add(channel);
        }
        else
        {
            channel.Dispose();
        }
    }

    internal static async Task DeclareQueueAsync(IChannel channel, QueueSpec spec, CancellationToken cancellationToken)
    {
        // Queues are durable and never auto-deleted; redeclaring with other arguments makes the
        // Broker refuse the declaration.
        await channel.QueueDeclareAsync(
            spec.Name,
            durable: true,
            exclusive: false,
            autoDelete: false,
            MessageEncoding.QueueArguments(spec),
            passive: false,
            noWait: false,
            cancellationToken).ConfigureAwait(false);

        if (spec.Topic != null)
        {
            // A fanout Exchange ignores the routing key, so every bound Queue receives each
            // Message.
            await channel.ExchangeDeclareAsync(
                spec.Topic,
                ExchangeType.Fanout,
                durable: true,
                autoDelete: false,
                arguments: null,
                passive: false,
                noWait: false,
                cancellationToken).ConfigureAwait(false);

            // The empty routing key suits fanout, which ignores it.
            await channel.QueueBindAsync(spec.Name, spec.Topic, string.Empty, arguments: null, noWait: false, cancellationToken).ConfigureAwait(false);
        }
    }

    private void ThrowIfDisposed()
    {
        if (Volatile.Read(ref _disposed) == 1)
        {
            throw new ObjectDisposedException(nameof(RabbitMqConnection));
        }
    }
}

/*
 * Queues telemetry events, filters repeats and sends them in batches with retry. IsDuplicate
 * consults two process-wide key sets shared by every client instance under one lock, so replacing
 * a client does not reset what counts as a repeat. FlushAsync lets one flush run at a time and
 * drains up to BatchSize queued events into a TelemetryBatch. SendWithRetryAsync then hands the
 * batch to the sender with growing delays. After the last failure it puts events that pass
 * ShouldRequeue back on the queue, up to MaxQueueSize.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Linq;

namespace Syncfusion.Telemetry
{
    internal sealed partial class TelemetryClient : IDisposable
    {
        private readonly TelemetryOptions _options;
        private readonly ITelemetrySender _sender;
        private readonly ConcurrentQueue<TelemetryEvent> _queue;
        private static readonly HashSet<string> _sessionDedup = new HashSet<string>();
        private static readonly HashSet<string> _dailyDedup = new HashSet<string>();
        private static readonly object _dedupLock = new object();
        private readonly Timer _timer;
        /// <summary>
        /// Static, so every client in the process stamps its batches with the same session id.
        /// </summary>
        private static readonly string _sessionId = Guid.NewGuid().ToString("N");
        private int _isFlushing;
        private bool _disposed;

        private bool IsDuplicate(TelemetryEvent evt)
        {
            lock (_dedupLock)
            {
                // The first sighting of a session key records both keys and lets the event
                // through.
                if (!_sessionDedup.Contains(evt.SessionDedupKey))
                {
                    _sessionDedup.Add(evt.SessionDedupKey);
                    _dailyDedup.Add(evt.DailyDedupKey);
                    return false;
                }

                // A seen session key with an already recorded daily key is the only case reported
                // as a duplicate.
                if (_dailyDedup.Contains(evt.DailyDedupKey))
                {
                    return true;
                }

                string existingKey = string.Empty;
                // A seen session key with a new daily key replaces the first stored daily key that
                // starts with the session key; for example, with "A" seen and "A1" stored, an
                // event keyed "A"/"A2" removes "A1", stores "A2" and is not a duplicate.
                foreach (var key in _dailyDedup.ToArray())
                {
                    if (key.StartsWith(evt.SessionDedupKey))
                    {
                        existingKey = key;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(existingKey))
                {
                    _dailyDedup.Remove(existingKey);
                }

                _dailyDedup.Add(evt.DailyDedupKey);
                return false;
            }
        }

        private static string HashId(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(sha256.ComputeHash(bytes));
            }
        }

        private static string FormatSdkVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return version;
            }

            try
            {
                string[] parts = version.Split('.');
                if (parts.Length >= 3)
                {
                    var formattedParts = new List<string>();
                    for (int i = 0; i < Math.Min(parts.Length, 3); i++)
                    {
                        string part = parts[i];
                        int yearPrefix;
                        if (i == 1 && part.Length > 2 && int.TryParse(part, out yearPrefix))
                        {
                            formattedParts.Add(part.Substring(0, 1));
                        }
                        else
                        {
                            formattedParts.Add(part);
                        }
                    }
                    return $"{formattedParts[0]}.{formattedParts[1]}.{formattedParts[2]}";
                }
            }
            catch
            {
            }

            return version;
        }

        internal async Task FlushAsync(CancellationToken cancellationToken = default)
        {
            // A concurrent call returns at once instead of waiting, so only one flush sends at a
            // time per client.
            if (Interlocked.Exchange(ref _isFlushing, 1) == 1)
            {
                return;
            }

            try
            {
                if (!ShouldCollect() || _queue.IsEmpty)
                {
                    return;
                }

                List<TelemetryEvent> events = new List<TelemetryEvent>(_options.BatchSize);
                TelemetryEvent item;
                // Takes at most BatchSize events; for example, with BatchSize 50 and 120 queued,
                // 50 are sent and 70 stay for a later flush.
                while (events.Count < _options.BatchSize && _queue.TryDequeue(out item))
                {
                    events.Add(item);
                }

                if (events.Count == 0)
                {
                    return;
                }

                TelemetryBatch batch = new TelemetryBatch
                {
                    SdkVersion = FormatSdkVersion(_options.SdkVersion),
                    SessionId = _sessionId,
                    CreatedAt = DateTimeOffset.UtcNow,
                    Events = events
                };

                await SendWithRetryAsync(batch, events, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                Interlocked.Exchange(ref _isFlushing, 0);
            }
        }

        private async Task SendWithRetryAsync(TelemetryBatch batch, List<TelemetryEvent> originalEvents, CancellationToken cancellationToken)
        {
            // MaxRetries counts extra attempts, so MaxRetries 2 means three sends.
            for (int attempt = 0; attempt <= _options.MaxRetries; attempt++)
            {
                try
                {
                    using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        timeout.CancelAfter(_options.RequestTimeout);
                        await _sender.SendAsync(batch, timeout.Token).ConfigureAwait(false);
                        return;
                    }
                }
                catch (Exception)
                {
                    if (attempt < _options.MaxRetries)
                    {
                        // The backoff doubles from 250 ms, giving delays of 250, 500 and 1000 ms
                        // after the first, second and third failures; a cancelled token makes this
                        // delay throw out of the loop.
                        await Task.Delay(TimeSpan.FromMilliseconds(250 * Math.Pow(2, attempt)), cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        foreach (TelemetryEvent item in originalEvents.Where(ShouldRequeue))
                        {
                            // Events that pass ShouldRequeue are added back only while the queue
                            // is below MaxQueueSize, so the rest are dropped.
                            if (_queue.Count < _options.MaxQueueSize)
                            {
                                _queue.Enqueue(item);
                            }
                        }
                    }
                }
            }
        }
    }
}

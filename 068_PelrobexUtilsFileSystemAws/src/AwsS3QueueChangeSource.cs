/*
 * Turns S3 event notifications delivered through an SQS queue into watcher changes. PollAsync
 * receives up to the configured number of messages, parses each body with Parse, and hands the raw
 * SQS messages back as the batch's State. CommitAsync later deletes exactly those messages by
 * receipt handle, so each poll has to be followed by the commit of its own batch. A message whose
 * body yields no change is still carried in the batch and deleted on commit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Amazon.SQS;
using Amazon.SQS.Model;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Reads S3 event notifications from an SQS queue. Messages are only deleted in CommitAsync, so
    /// events are removed only after the caller has handled them.
    /// </summary>
    public sealed class AwsS3QueueChangeSource : IWatcherChangeSource
    {
        /// <summary>
        /// SQS returns at most 10 messages per receive call.
        /// </summary>
        private const int MAX_RECEIVE = 10;

        private readonly IAmazonSQS _sqsClient;
        private readonly string _queueUrl;
        private readonly int _maxMessages;

        public AwsS3QueueChangeSource(IAmazonSQS sqsClient, string queueUrl, int maxMessages)
        {
            _sqsClient = sqsClient ?? throw new ArgumentNullException(nameof(sqsClient));
            _queueUrl = queueUrl ?? throw new ArgumentNullException(nameof(queueUrl));
            // Zero or a negative number means the SQS maximum, and larger values are capped, so 25
            // gives 10 and 3 gives 3.
            _maxMessages = maxMessages > 0 ? Math.Min(maxMessages, MAX_RECEIVE) : MAX_RECEIVE;
        }

        public async Task<WatcherChangeBatch> PollAsync(string checkpoint, CancellationToken cancellationToken)
        {
            // Received messages stay hidden from other receivers for the queue's visibility
            // timeout. If CommitAsync does not delete them within that time, they become visible
            // and are received again.
            var response = await _sqsClient.ReceiveMessageAsync(new ReceiveMessageRequest
            {
                QueueUrl = _queueUrl,
                MaxNumberOfMessages = _maxMessages
            }, cancellationToken).ConfigureAwait(false);

            var messages = response.Messages;
            if (messages == null || messages.Count == 0)
                return WatcherChangeBatch.Empty;

            // Changes from all messages are flattened into one list, so a body holding two usable
            // records adds two changes.
            var changes = new List<WatcherChange>();
            foreach (var message in messages)
                changes.AddRange(Parse(message.Body));

            // Queue position is tracked by deletion, so the checkpoint is passed through unchanged.
            return new WatcherChangeBatch(changes, checkpoint, messages.Count >= _maxMessages, messages.ToArray());
        }

        public async Task CommitAsync(WatcherChangeBatch batch, CancellationToken cancellationToken)
        {
            // Only batches built by PollAsync carry a Message[] State. A null batch, or any other
            // State, commits nothing.
            var messages = batch?.State as Message[];
            if (messages == null)
                return;

            // Deletes run one at a time in receive order. If one throws, the loop stops and the
            // remaining messages stay on the queue to be received again.
            foreach (var message in messages)
                await _sqsClient.DeleteMessageAsync(_queueUrl, message.ReceiptHandle, cancellationToken).ConfigureAwait(false);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Reads S3 event notifications ({"Records":[...]}). Anything else, such as the
        /// s3:TestEvent message or unreadable JSON, gives no changes.
        /// </summary>
        internal static IReadOnlyList<WatcherChange> Parse(string body)
        {
            var changes = new List<WatcherChange>();
            if (string.IsNullOrWhiteSpace(body))
                return changes;

            JsonDocument document;
            // Invalid JSON gives an empty list instead of an exception, so a malformed message is
            // still deleted when its batch is committed.
            try { document = JsonDocument.Parse(body); }
            catch (JsonException) { return changes; }

            using (document)
            {
                var root = document.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                    return changes;

                if (root.TryGetProperty("Records", out var records) && records.ValueKind == JsonValueKind.Array)
                {
                    foreach (var record in records.EnumerateArray())
                    {
                        var type = MapChangeType(GetString(record, "eventName"));
                        // Records with another event name, or without an s3 object, are skipped
                        // without discarding the other records of the same message.
                        if (!type.HasValue || record.ValueKind != JsonValueKind.Object
                            || !record.TryGetProperty("s3", out var s3))
                            continue;
                        string bucket = s3.TryGetProperty("bucket", out var b) ? GetString(b, "name") : null;
                        // Both the bucket name and the object key must be non-empty strings;
                        // otherwise the record adds nothing. For example, the key "a%2Fb+c.txt"
                        // decodes to "a/b c.txt".
                        string key = s3.TryGetProperty("object", out var o) ? GetString(o, "key") : null;
                        // Keys in S3 notifications are URL-encoded, with '+' for a space.
                        if (!string.IsNullOrEmpty(bucket) && !string.IsNullOrEmpty(key))
                            changes.Add(new WatcherChange(type.Value, bucket, WebUtility.UrlDecode(key)));
                    }
                }
            }
            return changes;
        }

        private static WatcherChangeTypes? MapChangeType(string eventName)
        {
            // A missing or non-string eventName arrives here as null and maps to no change type.
            if (eventName == null) return null;
            // For example "ObjectCreated:Put" or "ObjectRemoved:Delete".
            if (eventName.StartsWith("ObjectCreated", StringComparison.Ordinal)) return WatcherChangeTypes.Created;
            // A prefix match covers every created or removed variant. Other event families, such
            // as ObjectRestore, map to null and are skipped.
            if (eventName.StartsWith("ObjectRemoved", StringComparison.Ordinal)) return WatcherChangeTypes.Deleted;
            return null;
        }

        private static string GetString(JsonElement element, string name)
        {
            // Returns null for a non-object element, a missing property or a non-string value such
            // as a number, so callers need no type checks of their own.
            if (element.ValueKind != JsonValueKind.Object
                || !element.TryGetProperty(name, out var value) || value.ValueKind != JsonValueKind.String)
                return null;
            return value.GetString();
        }
    }
}

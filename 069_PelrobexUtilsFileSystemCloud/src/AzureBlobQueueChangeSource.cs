/*
 * Adapts an Azure Storage queue of blob event messages to IWatcherChangeSource. PollAsync receives
 * messages, parses each with AzureBlobEventParser and stores the received messages in the batch
 * State. CommitAsync deletes exactly those messages, so it must get the batch that PollAsync
 * returned. Undeleted messages reappear after their visibility timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Queues;
using Azure.Storage.Queues.Models;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public sealed class AzureBlobQueueChangeSource : IWatcherChangeSource, IDisposable
    {
        private const int MAX_RECEIVE = 32;

        private readonly QueueClient _queueClient;
        private readonly int _maxMessages;

        public AzureBlobQueueChangeSource (QueueClient queueClient, int maxMessages)
        {
            _queueClient = queueClient ?? throw new ArgumentNullException ("queueClient");
            // 10 stays 10, 50 is capped at 32, and 0 or any negative value becomes 32.
            _maxMessages = maxMessages > 0 ? Math.Min (maxMessages, MAX_RECEIVE) : MAX_RECEIVE;
        }

        public async Task<WatcherChangeBatch> PollAsync (string checkpoint, CancellationToken cancellationToken)
        {
            QueueMessage[] messages = (await _queueClient.ReceiveMessagesAsync (_maxMessages, null, cancellationToken)
                .ConfigureAwait (false)).Value;

            if (messages == null || messages.Length == 0)
            {
                return WatcherChangeBatch.Empty;
            }

            var changes = new List<WatcherChange> ();
            foreach (QueueMessage message in messages)
            {
                changes.AddRange (AzureBlobEventParser.Parse (message.MessageText));
            }

            // A full receive counts as more waiting: with a limit of 10, receiving 10 sets hasMore
            // even if the queue is now empty.
            bool hasMore = messages.Length >= _maxMessages;
            // The checkpoint passes through unchanged. Messages that produced no change are still
            // stored here and deleted on commit.
            return new WatcherChangeBatch (changes, checkpoint, hasMore, messages);
        }

        public async Task CommitAsync (WatcherChangeBatch batch, CancellationToken cancellationToken)
        {
            // A null batch, or a State that is not a QueueMessage array, makes commit do nothing.
            QueueMessage[] messages = batch != null ? batch.State as QueueMessage[] : null;
            if (messages == null)
            {
                return;
            }

            foreach (QueueMessage message in messages)
            {
                await _queueClient.DeleteMessageAsync (message.MessageId, message.PopReceipt, cancellationToken)
                    .ConfigureAwait (false);
            }
        }

        public void Dispose ()
        {
        }
    }
}

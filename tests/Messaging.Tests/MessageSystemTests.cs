/*
 * Round-trip tests for the local message queue. Each test instance gets a queue path ending in a
 * fresh GUID, sends labelled Entry bodies through MessageSystem, and reads them back by plain
 * receive, by peek followed by receive-by-id, or by polling for a label. The constructor sets
 * MSMQ_QUEUE_ROOT to a folder under the temp path before any queue is created, and Dispose deletes
 * the queue afterwards. A receive with a zero or short timeout returns null on an empty queue, and
 * the tests use that to show a queue was drained.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Xunit;

namespace Messaging.Tests
{
    // The local message queue (099 over the MSMQ stand-in), as the log and HTTP listener jobs use it.
    public class MessageSystemTests : IDisposable
    {
        /// <summary>
        /// Send sets Number to the length of Text, so a received body can be checked on both
        /// fields, for example "first" gives 5.
        /// </summary>
        public class Entry
        {
            public string Text { get; set; }
            public int Number { get; set; }
        }

        private readonly IMessageSystem _messageSystem = new MessageSystem();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own private queue. The
        /// "N" format gives 32 hex digits with no dashes.
        /// </summary>
        private readonly string _path = @".\PRIVATE$\Test" + Guid.NewGuid().ToString("N");

        public MessageSystemTests()
        {
            // The environment variable is process-wide and is set before any test body creates a
            // queue.
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Path.GetTempPath(), "msmq-tests"));
        }

        public void Dispose()
        {
            // Deleting the queue after each test keeps leftover messages from reaching later
            // tests.
            _messageSystem.MessageQueueFactory.Delete(_path);
        }

        private void Send(string text, string label)
        {
            IMessage<Entry> message = _messageSystem.MessageFactory.Create(new Entry { Text = text, Number = text.Length });
            message.Label = label;
            // A message not received within 30 seconds may expire, and journalling is turned off.
            message.TimeToBeReceived = TimeSpan.FromSeconds(30);
            message.UseJournalQueue = false;
            // Create is called again on each send with the same path, and later Create calls on
            // that path are expected to see these messages.
            _messageSystem.MessageQueueFactory.Create(_path).Send(message);
        }

        [Fact]
        public async Task SentMessageIsReceivedWithBodyAndLabel()
        {
            Send("first", "log");

            // A second MessageSystem instance does the read, so the message must be reachable
            // through its queue path alone.
            IMessage<Entry> received = await new MessageSystem().MessageQueueFactory.Create(_path).Receive<Entry>(1000);

            Assert.Equal("first", received.Body.Text);
            Assert.Equal(5, received.Body.Number);
            Assert.Equal("log", received.Label);
            // After the only message is taken, a receive with a zero timeout returns null.
            Assert.Null(await _messageSystem.MessageQueueFactory.Create(_path).Receive<Entry>(0));
        }

        [Fact]
        public async Task PeekedMessageIsReceivedById()
        {
            Send("first", "a");
            Send("second", "b");
            IMessageQueue queue = _messageSystem.MessageQueueFactory.Create(_path);
            // Peek leaves the message in the queue, and its Id then selects exactly that message.
            IMessage<Entry> peeked = await queue.Peek<Entry>(1000);

            // Removes the first message and leaves the second for the plain Receive below.
            IMessage<Entry> removed = queue.ReceiveById<Entry>(peeked.Id, TimeSpan.FromMilliseconds(100));

            Assert.Equal("first", removed.Body.Text);
            Assert.Equal("second", (await queue.Receive<Entry>(0)).Body.Text);
        }

        [Fact]
        public async Task ReceiveOnEmptyQueueTimesOutWithNull()
        {
            IMessageQueue queue = _messageSystem.MessageQueueFactory.Create(_path);

            // Nothing was sent, so the 200 ms wait is expected to end with null rather than an
            // exception.
            Assert.Null(await queue.Receive<Entry>(200));
        }

        [Fact]
        public async Task PollingTakesTheFirstOfSameLabelledMessagesAndKeepsTheRest()
        {
            Send("first", "reply");
            Send("second", "reply");
            IMessageQueue queue = _messageSystem.MessageQueueFactory.Create(_path);

            using var timeout = new CancellationTokenSource(10000);
            // Waits for a message labelled "reply" until the 10-second token cancels. With
            // ReceiveMode.Pop the message is taken off the queue, and of two messages with the
            // same label the earlier one is taken.
            IMessage<Entry> polled = await queue.PollListenQueueForMessage<Entry>(timeout.Token, "reply", ReceiveMode.Pop);

            Assert.Equal("first", polled.Body.Text);
            Assert.Equal("second", (await queue.Receive<Entry>(0)).Body.Text);
        }
    }
}

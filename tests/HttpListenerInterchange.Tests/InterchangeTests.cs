/*
 * Checks the listener's message queue plumbing end to end, with queues under a temp root that is
 * set through MSMQ_QUEUE_ROOT. One test sends repository commands through ControlQueueSender and
 * expects ControlQueueReceiver to pass each one to its callback as a ControlCommand, in send
 * order. The other sends HTTP contexts through MessageQueueHttpClient and answers them on the job
 * side through a queue context factory. Both sides take their queue names from
 * LocalMessageQueueNameProvider, so the sender and the reader meet on the same queues.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using HttpListenerEndpointDto = Pelrobex.Data.Model.HttpListenerEndpoints.HttpListenerEndpointDto;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Xunit;
using EndpointAddUpdate = Pelrobex.Data.Repository.HttpListenerEndpoints.AddUpdateCommand;
using EndpointDelete = Pelrobex.Data.Repository.HttpListenerEndpoints.DeleteCommand;
using JobAssociate = Pelrobex.Data.Repository.HttpListenerEndpoints.AssociateJobCommand;
using JobDefinitionAddUpdate = Pelrobex.Data.Repository.Integration.AddUpdateCommand;
using ReceiveMode = Pelrobex.Data.Transform.HttpListener.Interchange.ReceiveMode;

namespace HttpListenerInterchange.Tests
{
    // The listener queues (027 over 099 and the MSMQ stand-in), with the local queue names the programs use.
    public class InterchangeTests : IDisposable
    {
        private readonly string _queueRoot = Path.Combine(Path.GetTempPath(), "msmq-interchange-" + Guid.NewGuid().ToString("N"));
        private readonly IMessageSystem _messageSystem = new MessageSystem();
        private readonly IMessageQueueNameProvider _names = new LocalMessageQueueNameProvider();

        public InterchangeTests()
        {
            // xUnit creates a new instance for each test, so each test gets its own queue root.
            // The variable is process-wide.
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", _queueRoot);
        }

        public void Dispose()
        {
            // Removes the queue root and everything the test's queues left in it.
            Directory.Delete(_queueRoot, true);
        }

        // A repository command handled in the web UI reaches the listener's dispatcher as a control command.
        [Fact]
        public async Task UpdatableRequestsReachTheDispatcherAsControlCommands()
        {
            var dispatched = new BlockingCollection<ControlCommand>();
            // The receiver has its own MessageSystem, separate from the sending one, and its
            // callback collects each dispatched command.
            var receiver = new ControlQueueReceiver(_names, new MessageSystem(), command => dispatched.Add(command));
            await receiver.StartAsync(CancellationToken.None);
            try
            {
                var sender = new ControlQueueSender(_names, _messageSystem);
                // The delete goes through MessageQueueCommandDispatcher, the way a repository
                // command is handled; the other three commands are sent straight through the
                // sender.
                await new MessageQueueCommandDispatcher<EndpointDelete, bool>(sender).Process(new EndpointDelete("e1"), true, CancellationToken.None);
                sender.Send(new EndpointAddUpdate(new HttpListenerEndpointDto { HttpListenerEndpointId = "e2" }));
                // Associating job j3 with endpoint e3 arrives as an EndpointUpdate of e3, as the
                // expected list shows, not as a job command.
                sender.Send(new JobAssociate("e3", "j3"));
                sender.Send(new JobDefinitionAddUpdate(new IntegrationInstanceDto { IntegrationId = "j4" }));

                var expected = new[]
                {
                    (ControlCommandType.EndpointDelete, "e1"),
                    (ControlCommandType.EndpointUpdate, "e2"),
                    (ControlCommandType.EndpointUpdate, "e3"),
                    (ControlCommandType.JobDefinitionUpdate, "j4")
                };
                // Commands are taken one at a time with a ten-second wait each, so a wrong order
                // fails on the type or id check.
                foreach (var (type, id) in expected)
                {
                    Assert.True(dispatched.TryTake(out var command, TimeSpan.FromSeconds(10)));
                    Assert.Equal(type, command.CommandType);
                    Assert.Equal(id, command.EntityId);
                }
            }
            finally
            {
                // The receiver is stopped in finally, even when an assertion above fails.
                await receiver.StopAsync(CancellationToken.None);
            }
        }

        // The listener sends a request to the job by its id; the job reads it through the queue context
        // factory, answers with Commit, and the listener reads that answer. Each request gets its own answer.
        [Fact]
        public async Task RequestIsAnsweredThroughTheQueues()
        {
            var client = new MessageQueueHttpClient(_names, _messageSystem);
            // Each request is sent and answered before the next one is sent.
            foreach (var content in new[] { "first", "second" })
            {
                client.Send(new ConcreteHttpListenerContext
                {
                    RequestContext = new RequestContext<string>
                    {
                        Content = content,
                        Headers = new Dictionary<string, IEnumerable<string>>(),
                        Parameters = new Dictionary<string, string> { ["id"] = "7" }
                    }
                }, "job1");
                // The reply task is obtained before the job side runs and is awaited only after
                // Commit.
                var reply = client.GetReplyMessage("job1");

                var worker = new MessageSystem();
                // The job side pops from the name provider's SendQueueName with the default
                // serializer options, for job id "job1", on a MessageSystem separate from the
                // client's.
                var factory = new MesssageQueueHttpContextFactory(_names, ReceiveMode.Pop, "job1", worker,
                    worker.MessageQueueFactory.Create(_names.SendQueueName, HttpListenerContextJsonSerializerOptions.Default),
                    new InMemoryMesssageQueueHttpContextStore(), 1);
                var request = factory.HttpListenerContext;
                // "Http.Param.id" reads the id entry from the request's Parameters.
                Assert.Equal("7", new HttpListenContextTransposer(request).GetValue("Http.Param.id"));
                request.ResponseContext = "reply to " + request.RequestContext.Content;
                factory.Commit();

                // The answer carries its own request's content, so the replies are "reply to
                // first" and then "reply to second".
                Assert.Equal("reply to " + content, (await reply).ResponseContext);
            }
        }
    }
}

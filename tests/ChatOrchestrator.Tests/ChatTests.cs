// The AI assistant: a chat message through ChatController as 086's Startup joins it. The router's one-word
// call picks the mode, which picks the base prompt and the tools the model is offered; the reply, the tool calls the
// model made and the turn's history file come back, and a rating lands on the stored turn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.InternalServices.ChatOrchestrator;
using Xunit;

namespace ChatOrchestrator.Tests
{
    /// <summary>
    /// Every class in the "chat" collection gets the same ChatFixture, built once and disposed
    /// after the last of them. xUnit runs a collection's tests one after another, so the replies
    /// each test sets on the shared FakeModel are not overwritten mid-test.
    /// </summary>
    [CollectionDefinition("chat")]
    public class ChatCollection : ICollectionFixture<ChatFixture> { }

    [Collection("chat")]
    public class ChatTests
    {
        /// <summary>
        /// Shared across tests, so state carries over. RouterReply and Reply keep whatever the
        /// previous test set, Model.Turns keeps every earlier turn, and History holds every earlier
        /// conversation's file. Each test that goes through FakeModel therefore sets both replies
        /// before it posts and reads only the last turn.
        /// </summary>
        private readonly ChatFixture _fixture;

        public ChatTests(ChatFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task BuildMessageIsAnsweredWithBuildToolsLoggedAndRated()
        {
            // FakeModel answers the router's call (max_tokens 10) with this word, which selects
            // Build mode; both the answered turn and the stored record show it.
            _fixture.Model.RouterReply = "build";
            // A single piece: the non-streamed answer is the concatenation of Reply, here just
            // "Created TEST.".
            _fixture.Model.Reply = new[] { "Created TEST." };
            // Transcript roles are sent as numbers and reach the model as names, 0 as user and 1
            // as assistant, as the messages check below shows.
            HttpResponseMessage response = await _fixture.Client.PostAsync("orchestrator-api/Chat/Message", ChatFixture.Json(new
            {
                conversationId = "conv-build",
                transcript = new[] { new { role = 0, content = "Hello" }, new { role = 1, content = "Hi." } },
                userMessage = "Create a new integration called TEST"
            }));
            JsonElement reply = await Read(response);
            Assert.Equal("Created TEST.", reply.GetProperty("assistantText").GetString());
            // FakeModel never returns a tool call, so no tool ran; the property is still present,
            // as an empty array.
            Assert.Equal(0, reply.GetProperty("toolInvocations").GetArrayLength());

            // The turn the model answered: the build prompt, the build and every-mode tools, the transcript then the message.
            JsonNode turn = _fixture.Model.Turns.Last();
            // Text accepts the system field both as a plain string and as an array of text blocks,
            // so the check holds whichever form the service sends.
            Assert.Contains("IMan assistant: build", Text(turn["system"]));
            Assert.Contains("## Guides", Text(turn["system"]));
            // The names of the tools offered on that request, as the service listed them in the
            // request body.
            List<string> tools = turn["tools"].AsArray().Select(t => (string)t["name"]).ToList();
            Assert.Contains("CreateIntegration", tools);
            Assert.Contains("SearchAvailableTools", tools);
            // A Plan-mode tool must not be offered in Build mode; the streamed test checks the
            // reverse.
            Assert.DoesNotContain("ListVBScriptFunctions", tools);
            // Two transcript entries and the new message give three messages in this order, so the
            // message is appended after the history, not placed first.
            Assert.Equal(new[] { "user:Hello", "assistant:Hi.", "user:Create a new integration called TEST" },
                turn["messages"].AsArray().Select(m => (string)m["role"] + ":" + Text(m["content"])));
            Assert.Equal("claude-sonnet-4-6", (string)turn["model"]);

            // History is one file per conversation, named by its id plus .json, under the folder
            // the fixture set as Chat:HistoryLogDirectory. Its root is an array of turns, and
            // index 0 is this first turn.
            string file = Path.Combine(_fixture.History, "conv-build.json");
            JsonElement stored = JsonDocument.Parse(File.ReadAllText(file)).RootElement[0];
            // The stored mode is the capitalised name "Build", not the router's lower-case word.
            Assert.Equal("Build", stored.GetProperty("Mode").GetString());
            Assert.Equal("Create a new integration called TEST", stored.GetProperty("UserMessage").GetString());

            // Rating turn 0 with 5 is accepted and rewrites the stored turn, so re-reading the
            // file shows Rating 5.
            Assert.Equal(HttpStatusCode.OK, (await _fixture.Client.PostAsync("orchestrator-api/Chat/Message/Rate",
                ChatFixture.Json(new { conversationId = "conv-build", turnIndex = 0, rating = 5 }))).StatusCode);
            Assert.Equal(5, JsonDocument.Parse(File.ReadAllText(file)).RootElement[0].GetProperty("Rating").GetInt32());
            // A rating of 6 is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _fixture.Client.PostAsync("orchestrator-api/Chat/Message/Rate",
                ChatFixture.Json(new { conversationId = "conv-build", turnIndex = 0, rating = 6 }))).StatusCode);
        }

        [Fact]
        public async Task StreamedTurnFallsBackToPlanAndEndsWithTheWholeReply()
        {
            // A router answer naming no mode routes to Plan, whose tools leave out the build ones.
            _fixture.Model.RouterReply = "I cannot tell.";
            // Two pieces make FakeModel send two content_block_delta events, which come back as
            // two "text" updates before "done".
            _fixture.Model.Reply = new[] { "Three integrations ", "exist." };
            HttpResponseMessage response = await _fixture.Client.PostAsync("orchestrator-api/Chat/Message/Stream", ChatFixture.Json(new
            {
                conversationId = "conv-stream",
                transcript = Array.Empty<object>(),
                userMessage = "Which integrations are there?"
            }));
            // Each update is one JSON object per line.
            Assert.Equal("application/x-ndjson", response.Content.Headers.ContentType.MediaType);
            // Splitting on newlines and dropping empty entries discards any empty line, such as
            // one after a final newline, which JsonDocument.Parse would reject.
            List<JsonElement> updates = (await response.Content.ReadAsStringAsync())
                .Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => JsonDocument.Parse(line).RootElement).ToList();

            // One routerResult comes first, then one text per delta, then one done; an extra or
            // missing piece changes the count.
            Assert.Equal(new[] { "routerResult", "text", "text", "done" }, updates.Select(u => u.GetProperty("type").GetString()));
            Assert.Equal("Plan", updates[0].GetProperty("mode").GetString());
            // The done update carries the whole reply: "Three integrations " + "exist." = "Three
            // integrations exist.".
            Assert.Equal("Three integrations exist.", updates[3].GetProperty("assistantText").GetString());
            Assert.Equal("conv-stream", updates[3].GetProperty("conversationId").GetString());
            // The streamed answering call reaches Turns because its max_tokens is not 10, and it
            // is the last one enqueued.
            List<string> tools = _fixture.Model.Turns.Last()["tools"].AsArray().Select(t => (string)t["name"]).ToList();
            Assert.Contains("ListVBScriptFunctions", tools);
            Assert.DoesNotContain("CreateIntegration", tools);

            // A message of only whitespace is rejected with 400 on the stream endpoint.
            Assert.Equal(HttpStatusCode.BadRequest, (await _fixture.Client.PostAsync("orchestrator-api/Chat/Message/Stream",
                ChatFixture.Json(new { conversationId = "conv-stream", transcript = Array.Empty<object>(), userMessage = " " }))).StatusCode);
        }

        [Fact]
        public async Task ToolCallsRunOnTheRegisteredToolsAndAreAuditedWithTheirErrors()
        {
            // The model asks for two tools; function invocation runs them on the scope's tool registry and hands the
            // results back. An {"error"} result is reported as a failed call with its message.
            IChatClient model = new ChatClientBuilder(new ToolCallingModel("build", "Two tools ran.",
                new FunctionCallContent("c1", "SearchAvailableTools", new Dictionary<string, object> { ["query"] = "integration" }),
                new FunctionCallContent("c2", "GetLookup", new Dictionary<string, object> { ["lookupId"] = " " }))).UseFunctionInvocation().Build();
            // Starts a second host. The decorator, registered after the program's own
            // registrations, makes every resolve of IChatClient return this model whatever it
            // wraps, so FakeModel is not called. The fixture disposes this host along with the
            // rest.
            HttpClient client = _fixture.Start(builder => builder.RegisterDecorator<IChatClient>((context, parameters, provider) => model));
            JsonElement reply = await Read(await client.PostAsync("orchestrator-api/Chat/Message", ChatFixture.Json(new
            {
                conversationId = "conv-tools",
                transcript = Array.Empty<object>(),
                userMessage = "Find the integration tools and show lookup X"
            })));

            // The answer comes from the model's later call, made after function invocation handed
            // back both results.
            Assert.Equal("Two tools ran.", reply.GetProperty("assistantText").GetString());
            JsonElement[] calls = reply.GetProperty("toolInvocations").EnumerateArray().ToArray();
            // Calls are reported in the order the model asked for them.
            Assert.Equal(new[] { "SearchAvailableTools", "GetLookup" }, calls.Select(c => c.GetProperty("toolName").GetString()));
            Assert.False(calls[0].GetProperty("isError").GetBoolean());
            // SearchAvailableTools really ran: searching "integration" finds CreateIntegration in
            // its result JSON.
            Assert.Contains("\"name\":\"CreateIntegration\"", calls[0].GetProperty("resultJson").GetString());
            // The whitespace lookupId fails the tool's check, and errorMessage carries the tool's
            // own text.
            Assert.True(calls[1].GetProperty("isError").GetBoolean());
            Assert.Equal("lookupId must be non-empty.", calls[1].GetProperty("errorMessage").GetString());
        }

        [Fact]
        public async Task VBScriptFunctionToolsAnswerFromTheFunctionCatalogue()
        {
            // Plan mode offers the VBScript function tools; they answer from the embedded catalogue of 044's built-ins and
            // 102's functions, and name what it does not hold.
            IChatClient model = new ChatClientBuilder(new ToolCallingModel("plan", "Functions listed.",
                new FunctionCallContent("c1", "ListVBScriptFunctions", new Dictionary<string, object>()),
                new FunctionCallContent("c2", "GetVBScriptFunction", new Dictionary<string, object> { ["names"] = "mid, Lookup, NoSuch" }))).UseFunctionInvocation().Build();
            // This is the same swap as in the tool test, now routed to plan so that the VBScript
            // function tools are offered.
            HttpClient client = _fixture.Start(builder => builder.RegisterDecorator<IChatClient>((context, parameters, provider) => model));
            JsonElement reply = await Read(await client.PostAsync("orchestrator-api/Chat/Message", ChatFixture.Json(new
            {
                conversationId = "conv-functions",
                transcript = Array.Empty<object>(),
                userMessage = "Which functions cut a string?"
            })));

            JsonElement[] calls = reply.GetProperty("toolInvocations").EnumerateArray().ToArray();
            // The call's resultJson is the assertion message, so a failure shows what the tool
            // answered.
            Assert.All(calls, call => Assert.False(call.GetProperty("isError").GetBoolean(), call.GetProperty("resultJson").GetString()));
            // Both sides are lower-cased, so the match ignores the letter case of the key and of
            // the syntax text.
            Assert.Contains("\"syntax\":\"TITLECASE(str)\"".ToLowerInvariant(), calls[0].GetProperty("resultJson").GetString().ToLowerInvariant());
            JsonElement details = JsonDocument.Parse(calls[1].GetProperty("resultJson").GetString()).RootElement;
            // Names are comma-separated and matched without regard to case ("mid" finds MID), and
            // the found functions come back in the order asked.
            Assert.Equal(new[] { "MID(value, start, [length])", "Lookup(lookupId, returnFields, whereVals, mustReturn, [customError])" },
                details.GetProperty("functions").EnumerateArray().Select(f => f.GetProperty("syntax").GetString()));
            // Exactly one name was not found, and it is reported as given.
            Assert.Equal("NoSuch", Assert.Single(details.GetProperty("unknown").EnumerateArray()).GetString());
        }

        [Fact]
        public async Task EarlierConversationIsListedAndReopenedFromItsHistoryAndAnUnknownOneIsNotFound()
        {
            // The chat panel's history (047 ChatService): /chat-api/Chat/Conversations, which the proxy sends here.
            _fixture.Model.RouterReply = "plan";
            _fixture.Model.Reply = new[] { "Two." };
            // This only creates the conversation on disk; the reply itself is not needed.
            await Read(await _fixture.Client.PostAsync("orchestrator-api/Chat/Message", ChatFixture.Json(new
            {
                conversationId = "conv-history",
                transcript = Array.Empty<object>(),
                userMessage = "How many readers?"
            })));

            // The list holds every conversation in the shared History folder, including other
            // tests' conversations, so this one is picked out by its id.
            JsonElement list = await Read(await _fixture.Client.GetAsync("orchestrator-api/Chat/Conversations"));
            JsonElement listed = list.EnumerateArray().Single(c => c.GetProperty("conversationId").GetString() == "conv-history");
            // The title is taken from the user's message.
            Assert.Equal("How many readers?", listed.GetProperty("title").GetString());

            // One turn was stored, so exactly one comes back, with its reply.
            JsonElement turns = await Read(await _fixture.Client.GetAsync("orchestrator-api/Chat/Conversations/conv-history"));
            Assert.Equal("Two.", Assert.Single(turns.EnumerateArray()).GetProperty("assistantText").GetString());
            // An id with no history file gets 404 rather than an empty list.
            Assert.Equal(HttpStatusCode.NotFound, (await _fixture.Client.GetAsync("orchestrator-api/Chat/Conversations/conv-none")).StatusCode);
        }

        [Fact]
        public async Task AFailedRequestOutsideDevelopmentIsAnsweredWithoutTheStackTrace()
        {
            // Outside development the program validates tokens at the authorization server, which is not here: its services
            // are registered as in development, with a default policy that admits the request, and its pipeline is built as
            // outside development, where the exception handler answers a turn that throws.
            using IHost host = Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["Chat:Anthropic:ApiKey"] = "test-key",
                    ["Chat:HistoryLogDirectory"] = _fixture.History
                }))
                .ConfigureWebHostDefaults(web => web.UseTestServer().UseEnvironment(Environments.Development)
                    .ConfigureServices((context, services) =>
                    {
                        // The environment is still Development at this point, so Startup registers
                        // its services as in development.
                        new Startup(context.HostingEnvironment, context.Configuration).ConfigureServices(services);
                        // Adds the program's assembly as an application part so that MVC discovers
                        // its controllers, ChatController among them, in this hand-built host.
                        services.AddControllers().AddApplicationPart(typeof(Startup).Assembly);
                        services.AddAuthentication();
                        // A default policy whose assertion always passes lets the request through
                        // the controller's authorization without any token.
                        services.AddAuthorization(o => o.DefaultPolicy = new AuthorizationPolicyBuilder().RequireAssertion(_ => true).Build());
                    })
                    .Configure((context, app) =>
                    {
                        // This is set before Startup is constructed for Configure, so Configure
                        // sees Production and builds the pipeline with the exception handler,
                        // while the services stay registered as in development.
                        context.HostingEnvironment.EnvironmentName = Environments.Production;
                        new Startup(context.HostingEnvironment, context.Configuration).Configure(app);
                    }))
                .ConfigureContainer<ContainerBuilder>((context, builder) => new Startup(null, context.Configuration).ConfigureContainer(builder))
                .Start();

            // A blank message makes the turn throw ArgumentException, which the handler answers
            // with 500.
            HttpResponseMessage response = await host.GetTestClient().PostAsync("orchestrator-api/Chat/Message", ChatFixture.Json(new
            {
                conversationId = "conv-failed",
                transcript = Array.Empty<object>(),
                userMessage = " "
            }));
            string body = await response.Content.ReadAsStringAsync();
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            // the type's name and the message, as the other services' error route gives them; no stack trace
            Assert.DoesNotContain("RunTurnAsync", body);
            // The body is a JSON object with type and message fields.
            JsonElement error = JsonDocument.Parse(body).RootElement;
            Assert.Equal("ArgumentException", error.GetProperty("type").GetString());
            // StartsWith allows text after the message, such as the parameter-name suffix that
            // ArgumentException adds when a parameter name is given.
            Assert.StartsWith("UserMessage must be non-empty.", error.GetProperty("message").GetString());
        }

        /// <summary>
        /// Reads the body before asserting, so a failed status shows its code and body in the
        /// failure message; only successful answers are parsed.
        /// </summary>
        private static async Task<JsonElement> Read(HttpResponseMessage response)
        {
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, (int)response.StatusCode + ": " + body);
            return JsonDocument.Parse(body).RootElement;
        }

        /// <summary>The text of a string or of an array of text blocks, as the Messages API carries it.</summary>
        private static string Text(JsonNode node)
            => node is JsonArray blocks ? string.Concat(blocks.Select(b => (string)b["text"])) : (string)node;

        /// <summary>A model that routes to a mode, then calls tools, then answers once their results are back.</summary>
        private sealed class ToolCallingModel : IChatClient
        {
            private readonly string _mode;
            private readonly string _answer;
            private readonly FunctionCallContent[] _calls;

            /// <summary>
            /// Keeps the router word, the final answer and the calls to request; params lets a test
            /// list the calls inline.
            /// </summary>
            public ToolCallingModel(string mode, string answer, params FunctionCallContent[] calls)
            {
                _mode = mode;
                _answer = answer;
                _calls = calls;
            }

            public Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions options = null, CancellationToken cancellationToken = default)
            {
                // MaxOutputTokens 10 marks the router's call, as max_tokens 10 does in FakeModel,
                // and that call gets the mode word.
                if (options?.MaxOutputTokens == 10)
                    return Task.FromResult(new ChatResponse(new ChatMessage(ChatRole.Assistant, _mode)));
                // With no tool result in the history yet, this is the first answering call, so it
                // requests every call at once. Function invocation runs them and calls again with
                // their results.
                if (!messages.SelectMany(m => m.Contents).OfType<FunctionResultContent>().Any())
                    return Task.FromResult(new ChatResponse(new ChatMessage(ChatRole.Assistant, new List<AIContent>(_calls))));
                // Every later call ends here, so the loop stops after one round of tools.
                return Task.FromResult(new ChatResponse(new ChatMessage(ChatRole.Assistant, _answer)));
            }

            /// <summary>
            /// Streaming is not supported, so a test using this model can post only to the
            /// non-streaming Message endpoint.
            /// </summary>
            public async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions options = null, [EnumeratorCancellation] CancellationToken cancellationToken = default)
            {
                await Task.CompletedTask;
                throw new NotSupportedException();
#pragma warning disable CS0162
                // The unreachable yield break makes this an async iterator, so the exception is
                // thrown when enumeration starts, not when the method is called.
                yield break;
#pragma warning restore CS0162
            }

            /// <summary>
            /// Offers no services: every lookup gets null.
            /// </summary>
            public object GetService(Type serviceType, object serviceKey = null) => null;

            public void Dispose() { }
        }
    }
}

// A stand-in for the Anthropic Messages API on 127.0.0.1, for these tests only: it keeps each request body and answers
// in the API's wire format with text alone (never a tool call): the router's one-word call (max_tokens 10) with
// RouterReply, every other call with Reply, as one message or, when the request streams, as server-sent events of
// one text delta per Reply piece.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace ChatOrchestrator.Tests
{
    public sealed class FakeModel : IDisposable
    {
        private readonly WebApplication _app;

        public FakeModel()
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            _app = builder.Build();
            _app.MapPost("/v1/messages", Answer);
            _app.Start();
            Address = _app.Urls.First();
        }

        public string Address { get; }

        public string RouterReply { get; set; } = "plan";

        public string[] Reply { get; set; } = { "Done." };

        /// <summary>The bodies of the calls that were not the router's, oldest first.</summary>
        public ConcurrentQueue<JsonNode> Turns { get; } = new ConcurrentQueue<JsonNode>();

        private async Task Answer(HttpContext context)
        {
            JsonNode body = JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync());
            bool router = (int)body["max_tokens"] == 10;
            if (!router) Turns.Enqueue(body);
            string[] pieces = router ? new[] { RouterReply } : Reply;
            string model = (string)body["model"];

            if (body["stream"]?.GetValue<bool>() != true)
            {
                await context.Response.WriteAsJsonAsync(new
                {
                    id = "msg_1", type = "message", role = "assistant", model,
                    content = new[] { new { type = "text", text = string.Concat(pieces) } },
                    stop_reason = "end_turn", stop_sequence = (string)null,
                    usage = new { input_tokens = 10, output_tokens = 5 }
                });
                return;
            }

            context.Response.ContentType = "text/event-stream";
            await Event(context, "message_start", new
            {
                type = "message_start",
                message = new
                {
                    id = "msg_1", type = "message", role = "assistant", model, content = Array.Empty<object>(),
                    stop_reason = (string)null, stop_sequence = (string)null, usage = new { input_tokens = 10, output_tokens = 1 }
                }
            });
            await Event(context, "content_block_start", new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } });
            foreach (string piece in pieces)
                await Event(context, "content_block_delta", new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = piece } });
            await Event(context, "content_block_stop", new { type = "content_block_stop", index = 0 });
            await Event(context, "message_delta", new { type = "message_delta", delta = new { stop_reason = "end_turn", stop_sequence = (string)null }, usage = new { output_tokens = 5 } });
            await Event(context, "message_stop", new { type = "message_stop" });
        }

        private static async Task Event(HttpContext context, string name, object data)
        {
            await context.Response.WriteAsync("event: " + name + "\ndata: " + JsonSerializer.Serialize(data) + "\n\n");
            await context.Response.Body.FlushAsync();
        }

        public void Dispose() => _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}

// Stand-in for Blazor.BroadcastChannel (not served): IBroadcastChannelService, IBroadcastChannel,
// BroadcastChannelMessageEventArgs and AddBroadcastChannel(), over the browser's BroadcastChannel
// through IJSRuntime and this project's wwwroot/broadcast-channel.js.
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazor.BroadcastChannel
{
    public interface IBroadcastChannelService
    {
        Task<IBroadcastChannel> CreateOrJoinAsync(string channelName);
    }

    public interface IBroadcastChannel : IAsyncDisposable
    {
        string Name { get; }

        event EventHandler<BroadcastChannelMessageEventArgs> Message;

        Task PostMessageAsync<T>(T message);
    }

    public class BroadcastChannelMessageEventArgs : EventArgs
    {
        public BroadcastChannelMessageEventArgs(JsonDocument data)
        {
            Data = data;
        }

        /// <summary>The message as posted, in JSON.</summary>
        public JsonDocument Data { get; }
    }

    public class BroadcastChannelService : IBroadcastChannelService
    {
        private readonly Lazy<Task<IJSObjectReference>> _module;

        public BroadcastChannelService(IJSRuntime jsRuntime)
        {
            _module = new Lazy<Task<IJSObjectReference>>(() => jsRuntime.InvokeAsync<IJSObjectReference>(
                "import", "./_content/Blazor.BroadcastChannel/broadcast-channel.js").AsTask());
        }

        public async Task<IBroadcastChannel> CreateOrJoinAsync(string channelName)
        {
            var module = await _module.Value;
            var channel = new BroadcastChannel(channelName, module);
            await channel.JoinAsync();
            return channel;
        }
    }

    internal sealed class BroadcastChannel : IBroadcastChannel
    {
        private readonly IJSObjectReference _module;
        private DotNetObjectReference<BroadcastChannel> _self;
        private IJSObjectReference _channel;

        public BroadcastChannel(string name, IJSObjectReference module)
        {
            Name = name;
            _module = module;
        }

        public string Name { get; }

        public event EventHandler<BroadcastChannelMessageEventArgs> Message;

        internal async Task JoinAsync()
        {
            _self = DotNetObjectReference.Create(this);
            _channel = await _module.InvokeAsync<IJSObjectReference>("join", Name, _self);
        }

        public Task PostMessageAsync<T>(T message)
        {
            return _module.InvokeVoidAsync("post", _channel, JsonSerializer.Serialize(message)).AsTask();
        }

        [JSInvokable]
        public void OnMessage(string json)
        {
            Message?.Invoke(this, new BroadcastChannelMessageEventArgs(JsonDocument.Parse(json)));
        }

        public async ValueTask DisposeAsync()
        {
            if (_channel is not null)
            {
                await _module.InvokeVoidAsync("leave", _channel);
                await _channel.DisposeAsync();
                _channel = null;
            }
            _self?.Dispose();
            _self = null;
        }
    }

    public static class BroadcastChannelServiceCollectionExtensions
    {
        public static IServiceCollection AddBroadcastChannel(this IServiceCollection services)
        {
            return services.AddScoped<IBroadcastChannelService, BroadcastChannelService>();
        }
    }
}

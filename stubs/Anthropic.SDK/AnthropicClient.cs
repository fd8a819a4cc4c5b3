// Stand-in for Anthropic.SDK's AnthropicClient (the package feed does not serve Anthropic.SDK): the client
// the chat host builds from an API key, whose Messages endpoint is an IChatClient. The calls go to the
// official Anthropic package's IChatClient adapter, which also reads ANTHROPIC_BASE_URL.
using Microsoft.Extensions.AI;

namespace Anthropic.SDK;

public class AnthropicClient
{
    public AnthropicClient(APIAuthentication auth)
    {
        var client = new Anthropic.AnthropicClient { ApiKey = auth.ApiKey };
        Messages = client.AsIChatClient();
    }

    /// <summary>The Messages API as a chat client; the model comes from ChatOptions.ModelId.</summary>
    public IChatClient Messages { get; }
}

/// <summary>The API key the client sends.</summary>
public class APIAuthentication
{
    public APIAuthentication(string apiKey)
    {
        ApiKey = apiKey;
    }

    public string ApiKey { get; }
}

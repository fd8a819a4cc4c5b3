// Stand-in for Anthropic.SDK.Messaging's MessageParameters: the provider-native request parameters a
// caller hands in through ChatOptions.RawRepresentationFactory, here only the prompt-caching choice.
namespace Anthropic.SDK.Messaging;

public class MessageParameters
{
    public PromptCacheType PromptCaching { get; set; }
}

public enum PromptCacheType
{
    None,
    AutomaticToolsAndSystem
}

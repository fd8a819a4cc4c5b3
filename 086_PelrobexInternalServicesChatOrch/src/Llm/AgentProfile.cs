/*
 * Immutable agent description holding a name, a system prompt resource name and the tool names the
 * agent may use, all set once by the constructor.
 */
namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

public class AgentProfile
{
    public string Name { get; }
    public string SystemPromptResourceName { get; }
    public IReadOnlyList<string> AllowedToolNames { get; }

    public AgentProfile(string name,
                        string systemPromptResourceName,
                        IReadOnlyList<string> allowedToolNames)
    {
        // Arguments are stored without validation, and the caller's list is kept by reference
        // rather than copied.
        Name                   = name;
        SystemPromptResourceName = systemPromptResourceName;
        AllowedToolNames       = allowedToolNames;
    }
}

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Pelrobex.Chat.Tools.Guides;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Builds the per-turn system prompt by concatenating a base resource with the tool descriptions and
/// guide bundles. Resources are embedded so the system prompt stays canonical and doesn't drift from
/// the published tool registry.
/// </summary>
public class SystemPromptBuilder
{
    private const string PLAN_BASE_PROMPT_RESOURCE = "Pelrobex.InternalServices.ChatOrchestrator.SystemPrompts.plan-base.md";
    private const string PREBUILD_BASE_PROMPT_RESOURCE = "Pelrobex.InternalServices.ChatOrchestrator.SystemPrompts.prebuild-base.md";
    private const string BUILD_BASE_PROMPT_RESOURCE = "Pelrobex.InternalServices.ChatOrchestrator.SystemPrompts.build-base.md";

    /// <summary>
    /// Cache of loaded base prompt resources, one entry per resource. The embedded resources are
    /// immutable for the lifetime of the assembly, so reading them once and memoising across every
    /// turn is safe and saves a manifest stream read per turn.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> BasePromptCache = new(StringComparer.Ordinal);

    private readonly GuideLoaderService _guides;

    public SystemPromptBuilder(GuideLoaderService guides)
    {
        _guides = guides;
    }

    /// <summary>
    /// Assemble the system prompt for the given mode.
    ///
    /// <para>Composition order:</para>
    /// <list type="number">
    ///   <item><description>The base prompt (or the supplied override) — the role-specific persona and behaviour rules.</description></item>
    ///   <item><description>A tool descriptions roll-up — derived from <see cref="ChatToolManifest"/> so it
    ///     can never drift from the actual registered tools.</description></item>
    ///   <item><description>All guides concatenated under a level-3 heading per guide, ordered by name.
    ///     Every guide is included for every mode.</description></item>
    /// </list>
    /// </summary>
    public string Build(AgentMode mode, string? systemPromptOverride = null)
    {
        var sb = new StringBuilder();
        // An override replaces the base prompt entirely, so no resource is loaded and a missing
        // resource cannot throw on that path.
        sb.AppendLine(systemPromptOverride ?? LoadBasePrompt(mode));
        sb.AppendLine();
        sb.AppendLine("## Available tools");
        sb.AppendLine();
        foreach (var d in ChatToolManifest.Descriptors)
        {
            // Same filter as ChatToolRegistry.GetToolsForMode; if the two differ, the prompt lists
            // tools the model is not offered, or leaves out ones it is.
            if (d.Mode != mode && d.Mode != AgentMode.Both) continue;
            sb.AppendLine($"- `{d.MethodName}` — {d.Description}");
        }
        sb.AppendLine();
        sb.AppendLine("## Guides");
        sb.AppendLine();
        // Ordinal ordering keeps the guide section identical across turns, whatever order LoadAll
        // returns.
        foreach (var (name, content) in _guides.LoadAll().OrderBy(kv => kv.Key, StringComparer.Ordinal))
        {
            sb.AppendLine($"### {name}");
            sb.AppendLine();
            sb.AppendLine(content);
            sb.AppendLine();
        }
        return sb.ToString();
    }

    private static string LoadBasePrompt(AgentMode mode)
    {
        // Every other mode, including Both, falls back to the plan prompt.
        var resourceName = mode switch
        {
            AgentMode.PreBuild => PREBUILD_BASE_PROMPT_RESOURCE,
            AgentMode.Build => BUILD_BASE_PROMPT_RESOURCE,
            _ => PLAN_BASE_PROMPT_RESOURCE,
        };

        // GetOrAdd may run LoadResource more than once under concurrent first calls; only one
        // result is kept, and all reads yield the same text.
        return BasePromptCache.GetOrAdd(resourceName, LoadResource);
    }

    private static string LoadResource(string resourceName)
    {
        var asm = typeof(SystemPromptBuilder).Assembly;
        // The error lists every embedded resource name, so a wrong resource path shows up in the
        // exception itself.
        using var stream = asm.GetManifestResourceStream(resourceName)
            ?? throw new InvalidOperationException($"Base system prompt resource '{resourceName}' not found. Available: {string.Join(", ", asm.GetManifestResourceNames())}");
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}

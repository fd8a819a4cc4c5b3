using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.AI;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Instantiates each tool class declared in <see cref="ChatToolManifest"/>, wraps the matching
/// method as an <see cref="AIFunction"/> via <see cref="AIFunctionFactory.Create"/>, and keeps
/// the resulting functions available by name so they can be filtered per <see cref="AgentMode"/>.
/// </summary>
public class ChatToolRegistry
{
    /// <summary>
    /// Keyed by method name with ordinal, case-sensitive comparison, so a name differing only in
    /// case is a different tool.
    /// </summary>
    private readonly Dictionary<string, AIFunction> _functionsByName;

    /// <summary>
    /// All tools, regardless of mode.
    /// </summary>
    public IReadOnlyList<AIFunction> Functions { get; }

    /// <summary>
    /// The full tool list, regardless of mode, exposed as <see cref="AITool"/> instances.
    /// </summary>
    public IReadOnlyList<AITool> Tools { get; }

    /// <summary>
    /// Build a registry from the manifest.
    ///
    /// <para><b>preBuiltInstances:</b> optional pre-instantiated tool instances keyed by their
    /// owner Type. When a type has a matching entry here, it's used as-is rather than
    /// via <see cref="Activator.CreateInstance(Type)"/>, so a caller can reuse the same
    /// instance across turns.</para>
    /// </summary>
    public ChatToolRegistry(Dictionary<Type, object>? preBuiltInstances = null)
    {
        // One instance per owner type, shared by every tool method declared on that type.
        var instances = new Dictionary<Type, object>();
        foreach (var owner in ChatToolManifest.DistinctOwnerTypes())
        {
            // A supplied instance wins over construction, so tool classes passed here need no
            // parameterless constructor.
            if (preBuiltInstances != null && preBuiltInstances.TryGetValue(owner, out var pre))
            {
                instances[owner] = pre;
            }
            else
            {
                instances[owner] = Activator.CreateInstance(owner)
                    ?? throw new InvalidOperationException(
                        $"Cannot instantiate tool class {owner.FullName}");
            }
        }

        var functions = new List<AIFunction>();
        // If two descriptors share a MethodName, the later one replaces the earlier here, while
        // Functions keeps both.
        var byName = new Dictionary<string, AIFunction>(StringComparer.Ordinal);

        foreach (var descriptor in ChatToolManifest.Descriptors)
        {
            var method = ChatToolManifest.ResolveMethod(descriptor);
            // Every descriptor's OwnerType must come from DistinctOwnerTypes, or this lookup
            // throws KeyNotFoundException.
            var instance = instances[descriptor.OwnerType];
            var options = new AIFunctionFactoryOptions
            {
                Name = descriptor.MethodName,
                Description = descriptor.Description,
            };
            var function = AIFunctionFactory.Create(method, instance, options);
            functions.Add(function);
            byName[descriptor.MethodName] = function;
        }

        Functions = functions;
        Tools = functions.Cast<AITool>().ToList();
        _functionsByName = byName;
    }

    /// <summary>
    /// Return the tools visible in the given mode: the tools declared for that mode plus the
    /// tools declared for <see cref="AgentMode.Both"/>.
    /// </summary>
    public IReadOnlyList<AITool> GetToolsForMode(AgentMode mode)
    {
        var visible = new List<AITool>();
        foreach (var descriptor in ChatToolManifest.Descriptors)
        {
            // Both-mode tools appear in every mode; the result keeps manifest order, matching the
            // tool list written by SystemPromptBuilder.
            if (descriptor.Mode != mode && descriptor.Mode != AgentMode.Both) continue;
            // Goes by name, so with duplicate names every matching descriptor adds the same
            // function.
            if (_functionsByName.TryGetValue(descriptor.MethodName, out var fn))
            {
                visible.Add(fn);
            }
        }
        return visible;
    }
}

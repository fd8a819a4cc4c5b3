using System.Text.Json;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Keyword search over the loaded integration's available tools.
/// The tools themselves are NOT executed here — the search only returns
/// each matching tool's name, a one-line summary and its declared modes.
/// </summary>
public class ToolDiscoveryTools
{
    private const int MAX_RESULTS = 5;
    private const int NAME_HIT_WEIGHT = 10;
    private const int DESCRIPTION_HIT_WEIGHT = 1;
    private const int WHOLE_QUERY_IN_NAME_BONUS = 50;

    private readonly IReadOnlyList<ToolDescriptorEntry> _descriptors;

    /// <summary>
    /// Creates a tool-discovery provider over a snapshot of the loaded
    /// integration's available tools.
    /// </summary>
    /// <param name="descriptors">
    /// The integration's available tools at snapshot time. Order is not
    /// significant — results are ranked by score, not position.
    /// </param>
    public ToolDiscoveryTools(IReadOnlyList<ToolDescriptorEntry> descriptors)
    {
        _descriptors = descriptors;
    }

    /// <summary>
    /// Searches the loaded integration's available tools by keyword, 
    /// returning up to <see cref="MAX_RESULTS"/> matches ranked by relevance.
    /// Each result carries the tool's name, a one-line summary and its
    /// declared modes.
    /// </summary>
    /// <remarks>
    /// The query is split on whitespace; each keyword that appears in a
    /// tool's name scores strongly, one that appears only in its
    /// description scores weakly, and the highest-scoring tools come first.
    /// </remarks>
    [ChatTool("Keyword-rank the loaded integration's available tools from a name/description fragment, returning name + one-line summary per match. First step of discovery before GetToolArgument / ExecuteTool.", ChatToolTracing.Verbose)]
    public Task<string> SearchAvailableTools(
        [ChatToolArg("A keyword or fragment to match against tool names and descriptions — e.g. 'dialog' or 'open dialog'. Ranked, highest-scoring tools first.")]
        string query)
    {
        if (string.IsNullOrWhiteSpace(query))
        {
            return Task.FromResult(ToolError.Json("query must be non-empty."));
        }

        // Splitting on space, tab and newline with empty entries removed means "open   dialog"
        // yields two tokens, not blanks; a query of only those characters was already rejected
        // above, so this check only guards other whitespace.
        var tokens = query.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length == 0)
        {
            return Task.FromResult(ToolError.Json("query must contain at least one keyword."));
        }

        // Ties on score are broken by ordinal name so the same query always returns the same five
        // tools in the same order; tools scoring zero never appear, so an unmatched query returns
        // an empty JSON array, not an error.
        var results = _descriptors
            .Select(d => (Descriptor: d, Score: Score(d, tokens)))
            .Where(x => x.Score > 0)
            .OrderByDescending(x => x.Score)
            .ThenBy(x => x.Descriptor.Name, StringComparer.Ordinal)
            .Take(MAX_RESULTS)
            .Select(x => new
            {
                name = x.Descriptor.Name,
                description = FirstSentence(x.Descriptor.Description),
                modes = x.Descriptor.Modes,
            })
            .ToArray();

        return Task.FromResult(JsonSerializer.Serialize(results));
    }

    private static int Score(ToolDescriptorEntry entry, string[] tokens)
    {
        // A keyword found in the name weighs more than one found only in
        // the description.
        var score = 0;
        foreach (var token in tokens)
        {
            // Each token scores once per tool, name taking precedence: "dialog" matching both name
            // and description gives 10, not 11.
            if (entry.Name.IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                score += NAME_HIT_WEIGHT;
            }
            else if (entry.Description.IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                score += DESCRIPTION_HIT_WEIGHT;
            }
        }

        // A multi-word query whose keywords, joined together, appear in the
        // tool's name earns a bonus.
        if (tokens.Length > 1 && entry.Name.IndexOf(string.Concat(tokens), StringComparison.OrdinalIgnoreCase) >= 0)
        {
            score += WHOLE_QUERY_IN_NAME_BONUS;
        }

        return score;
    }

    // The search result carries just the opening sentence of a tool's
    // description.
    private static string FirstSentence(string description)
    {
        var from = 0;
        while (true)
        {
            // Searching for ". " rather than "." keeps periods inside names or numbers, and a
            // final period at the very end, from cutting the summary.
            var end = description.IndexOf(". ", from, StringComparison.Ordinal);
            if (end < 0)
            {
                return description;
            }
            // Not a sentence boundary when the "period" is part of an
            // abbreviation (e.g. or i.e.) — keep scanning past it.
            if (end >= 3 &&
                (string.Compare(description, end - 3, "e.g", 0, 3, StringComparison.OrdinalIgnoreCase) == 0 ||
                 string.Compare(description, end - 3, "i.e", 0, 3, StringComparison.OrdinalIgnoreCase) == 0))
            {
                from = end + 1;
                continue;
            }
            // The slice keeps the period but drops the following space; a description with no
            // boundary is returned whole.
            return description[..(end + 1)];
        }
    }
}

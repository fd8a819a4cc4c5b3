using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Validates JPath and XPath expressions via the job-definition client.
/// </summary>
public class PathValidationTools
{
    private const string JSON_SYNTAX = "json";
    private const string XML_SYNTAX = "xml";

    private readonly IJobDefinitionClient _client;

    /// <summary>Creates the tool.</summary>
    /// <param name="client">The job-definition client - <c>ValidatePathAsync</c> is reached through it.</param>
    public PathValidationTools(IJobDefinitionClient client)
    {
        // The client is required up front, so ValidatePath never has to check it for null.
        _client = client ?? throw new System.ArgumentNullException(nameof(client));
    }

    /// <summary>
    /// Validates path expressions against JSON (JPath) or XML (XPath) and reports each one's
    /// verdict, so a mapping expression can be confirmed syntactically valid before it is saved.
    /// </summary>
    /// <param name="syntax">"json" to validate <paramref name="pathsJson"/> as JPath, "xml" as XPath.</param>
    /// <param name="pathsJson">JSON array of path strings, e.g. ["/Orders", "Lines[]"].</param>
    /// <param name="relative">True to validate XPath as a relative expression (takes a node, not the document root).</param>
    /// <param name="namespacesJson">Optional JSON array of XPath namespace declarations, e.g. ["xmlns:ns=\"http://example.com/ns\""].</param>
    public async Task<string> ValidatePath(string syntax, string pathsJson, bool relative = false, string namespacesJson = "")
    {
        var pathSyntax = (syntax ?? string.Empty).Trim();
        PathValidationSyntax validationSyntax;
        // The syntax name ignores case and surrounding whitespace. "JSON " maps to jpath and "Xml"
        // maps to xpath.
        if (string.Equals(pathSyntax, JSON_SYNTAX, System.StringComparison.OrdinalIgnoreCase))
        {
            validationSyntax = PathValidationSyntax.JSON;
        }
        else if (string.Equals(pathSyntax, XML_SYNTAX, System.StringComparison.OrdinalIgnoreCase))
        {
            validationSyntax = PathValidationSyntax.Xml;
        }
        else
        {
            return ToolError.Json("syntax must be 'json' (JPath) or 'xml' (XPath).");
        }

        // Invalid JSON, the literal null and [] are all rejected here with the same message.
        var paths = ParseStringArray(pathsJson);
        if (paths == null || paths.Count == 0)
        {
            return ToolError.Json("pathsJson must be a non-empty JSON array of path strings, e.g. [\"/Orders\",\"Lines[]\"].");
        }

        var namespaces = System.Array.Empty<string>();
        if (!string.IsNullOrWhiteSpace(namespacesJson))
        {
            // Namespaces are refused for JSON instead of being ignored, so the caller learns the
            // argument had no effect.
            if (validationSyntax == PathValidationSyntax.JSON)
            {
                return ToolError.Json("namespacesJson applies to xml paths only.");
            }
            var parsed = ParseStringArray(namespacesJson);
            // An empty array [] passes this check and validates with no namespaces.
            if (parsed == null)
            {
                return ToolError.Json("namespacesJson must be a JSON array of declarations, e.g. [\"xmlns:ns=\\\"http://example.com/ns\\\"\"].");
            }
            namespaces = parsed.ToArray();
        }

        try
        {
            var results = new List<object>();
            var allValid = true;
            // Paths are validated one at a time, with one client call each. A thrown exception
            // aborts the whole call, and verdicts already gathered are discarded.
            foreach (var path in paths)
            {
                var request = new ValidatePathRequest
                {
                    Path = path ?? string.Empty,
                    Namespaces = namespaces,
                    IsRelative = relative
                };

                var outcome = await _client.ValidatePathAsync(validationSyntax, request);
                if (outcome.IsSuccess)
                {
                    results.Add(new { path = request.Path, valid = true });
                }
                else
                {
                    allValid = false;
                    // A failed path is reported with the client's error and the loop continues, so
                    // every path gets its own verdict.
                    results.Add(new { path = request.Path, valid = false, error = outcome.Exception });
                }
            }

            // allValid is true only if every path passed. Because pathsJson cannot be empty, a
            // true result always covers at least one path.
            return JsonSerializer.Serialize(new { allValid, results });
        }
        catch (System.Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>Parses a JSON array of strings, or null when text is not one.</summary>
    /// <param name="json">The JSON array text, e.g. ["a","b"].</param>
    private static List<string> ParseStringArray(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }
        try
        {
            return JsonSerializer.Deserialize<List<string>>(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}

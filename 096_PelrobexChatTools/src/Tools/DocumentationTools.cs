using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Read-only fetch of published IMan products documentation pages over HTTPS. Scoped strictly to
/// the product documentation site, so it approaches the web only through that target. It lets
/// the agent ground its answer on the published user guide instead of relying on a
/// remembered paraphrase, which risks hallucination.
/// </summary>
public class DocumentationTools
{
    public const string DOCS_BASE = "https://www.vendor-docs.example/support/Documentation/";

    private const int MAX_CHARS = 20000;

    /// <summary>
    /// Default instances share one client instead of creating one each. The 20-second timeout
    /// bounds every fetch.
    /// </summary>
    private static readonly HttpClient SHARED_CLIENT = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

    private readonly HttpClient _client;

    public DocumentationTools() : this(SHARED_CLIENT)
    {
    }

    /// <summary>
    /// An injected client brings its own timeout and handlers.
    /// </summary>
    public DocumentationTools(HttpClient client)
    {
        _client = client;
    }

    /// <summary>
    /// Fetches a published documentation page by its path under the
    /// documentation root and returns it as plain text.
    /// </summary>
    public async Task<string> ViewDocumentation(string pagePath)
    {
        if (string.IsNullOrWhiteSpace(pagePath))
        {
            // An empty path gets usage guidance as plain text, not error JSON.
            return "Pass a documentation path in folder form with a trailing slash (no .htm), e.g. 'iman-user-guide/readers/csv/', 'iman-user-guide/setup/webservices/jpath/' or 'whats-new/'. Base: https://www.vendor-docs.example/support/Documentation/";
        }

        if (!TryResolveDocUrl(pagePath, out Uri? target))
        {
            return $"Refused: '{pagePath.Trim()}' resolves outside the IMan documentation site. Pass a relative path under {DOCS_BASE}.";
        }

        try
        {
            using HttpResponseMessage response = await _client.GetAsync(target);
            if (!response.IsSuccessStatusCode)
            {
                return $"Could not fetch '{pagePath.Trim()}' ({(int)response.StatusCode} {response.ReasonPhrase}).";
            }

            string text = HtmlToText(await response.Content.ReadAsStringAsync());
            // Caps the result: a 25000-character page returns its first 20000 characters plus "
            // [truncated]".
            return text.Length > MAX_CHARS ? text.Substring(0, MAX_CHARS) + " [truncated]" : text;
        }
        catch (Exception ex)
        {
            return $"Error fetching '{pagePath.Trim()}': {ex.Message}";
        }
    }

    /// <summary>
    /// Resolves a documentation path to an absolute URL and enforces the
    /// single destination: the documentation origin and root, nothing else
    /// (no absolute whole URLs to other hosts, no ../ escapes). Returns false
    /// when the request must be refused.
    /// </summary>
    public static bool TryResolveDocUrl(string pagePath, out Uri? target)
    {
        target = null;
        // Relative paths resolve against the root. "readers/csv/" lands under it, while "../x" or
        // an absolute URL resolves elsewhere and is refused below.
        var baseUri = new Uri(DOCS_BASE);
        if (!Uri.TryCreate(baseUri, pagePath.Trim(), out Uri? resolved))
        {
            return false;
        }

        // Both checks are needed. The host check rejects other sites, and the prefix check rejects
        // same-host paths that climb out of the root.
        if (resolved.Host != baseUri.Host
            || !resolved.AbsoluteUri.StartsWith(DOCS_BASE, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        target = resolved;
        return true;
    }

    // Intentionally crude: the caller is an LLM that just needs readable text,
    // so tags are stripped, entities decoded and whitespace collapsed rather
    // than building structured Markdown.
    public static string HtmlToText(string html)
    {
        if (string.IsNullOrEmpty(html))
        {
            return string.Empty;
        }

        // Scripts and styles are removed with their contents first, since stripping tags alone
        // would leave their code as text.
        string noScripts = Regex.Replace(html, @"<script[\s\S]*?</script>", " ", RegexOptions.IgnoreCase);
        string noStyles = Regex.Replace(noScripts, @"<style[\s\S]*?</style>", " ", RegexOptions.IgnoreCase);
        string noTags = Regex.Replace(noStyles, @"<[^>]+>", " ");
        // Decoding comes after tag stripping, so an encoded "&lt;b&gt;" survives as literal text
        // instead of being removed as a tag.
        return Regex.Replace(System.Net.WebUtility.HtmlDecode(noTags), @"\s+", " ").Trim();
    }
}

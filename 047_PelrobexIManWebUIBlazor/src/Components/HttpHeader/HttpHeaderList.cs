/*
 * Holds header items and converts them to and from a plain name-to-value dictionary, building
 * items from pairs on the way in and writing each item's SerializedHeaderValue on the way out.
 * WithRevealed builds a copy in which named headers carry revealed plain values, which the
 * outgoing conversion then emits as they are.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

public class HttpHeaderList : List<HttpHeaderItem>
{
    // The headers with any revealed values swapped in (revealed[headerName]), while every other header
    // is kept as it is. The source list is never mutated.
    public static HttpHeaderList WithRevealed(HttpHeaderList headers,
                                              IReadOnlyDictionary<string, string> revealed)
    {
        // With nothing to swap in, the same list instance (possibly null) is returned, not a copy.
        if (headers == null || revealed == null || revealed.Count == 0)
        {
            return headers;
        }

        var result = new HttpHeaderList();
        foreach (var h in headers)
        {
            if (revealed.TryGetValue(h.HeaderName, out var value))
            {
                // Setting Revealed makes SerializedHeaderValue return this plain value rather than
                // a masked wire form.
                result.Add(new HttpHeaderItem(h.HeaderName, value) { Revealed = true });
            }
            else
            {
                result.Add(h);
            }
        }
        return result;
    }

    // Header names are matched ignoring case, as the header editor updates them.
    public bool ContainsName(string headerName) =>
        this.Any(h => string.Equals(h.HeaderName, headerName, System.StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// A null dictionary yields an empty list, not null.
    /// </summary>
    public static implicit operator HttpHeaderList(Dictionary<string, string> items)
    {
        if (items == null)
        {
            return new HttpHeaderList();
        }
        var result = new HttpHeaderList();
        foreach (var kvp in items)
        {
            result.Add(new HttpHeaderItem(kvp.Key, kvp.Value));
        }
        return result;
    }

    public static implicit operator Dictionary<string, string>(HttpHeaderList httpHeaderList)
    {
        var result = new Dictionary<string, string>();
        if (httpHeaderList == null)
        {
            return result;
        }
        foreach (var item in httpHeaderList)
        {
            // A repeated name keeps its last value, and a null name becomes the empty key.
            result[item.HeaderName ?? string.Empty] = item.SerializedHeaderValue;
        }
        return result;
    }
}

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// In-page search for the field mappings page.
/// </summary>
public sealed class FieldMappingFind
{
    private bool _importedFieldsOnly;
    private string _pendingTerm;
    private bool _autoAddedOnly;
    private string _mappingSetKey;

    public bool IsOpen { get; private set; }
    public string Term { get; private set; }
    public bool MatchesOnly { get; private set; }
    public string CurrentKey { get; private set; }
    /// <summary>
    /// True only when a filter is set; an open search or a search term alone doesn't count, and
    /// neither does MatchesOnly.
    /// </summary>
    public bool Active => _importedFieldsOnly || _autoAddedOnly || _mappingSetKey != null;
    /// <summary>
    /// Also true while the search is open, even with no filter set, so an open but empty search
    /// still counts.
    /// </summary>
    public bool Filtering => IsOpen || _importedFieldsOnly || _autoAddedOnly || _mappingSetKey != null;

    /// <summary>The row keys that match the term, in row order.</summary>
    public List<string> Matches { get; private set; } = new();

    public bool HasMatches => Matches.Count > 0;

    /// <summary>"current of total", or empty while no term is set.</summary>
    public string Counter => string.IsNullOrEmpty(Term) ? string.Empty
        : HasMatches ? $"{Matches.IndexOf(CurrentKey) + 1} of {Matches.Count}" : "No matches";

    public void Open() => IsOpen = true;

    public void Close()
    {
        IsOpen = false;
        Term = null;
        MatchesOnly = false;
        CurrentKey = null;
        Matches = new();
    }

    public void SetMatchesOnly(bool matchesOnly) => MatchesOnly = matchesOnly;

    /// <summary>
    /// Searches the rows' names (current and mapped) and expressions, case-insensitive; the current
    /// match stays where it still matches, else moves to the first.
    /// </summary>
    public void Search(string term, IEnumerable<FieldMappingRow> rows)
    {
        Term = string.IsNullOrWhiteSpace(term) ? null : term.Trim();
        Matches = Term == null ? new() : rows.Where(r => IsMatch(r, Term)).Select(r => r.RowKey).ToList();
        if (!Matches.Contains(CurrentKey))
            CurrentKey = Matches.FirstOrDefault();
    }

    public void Next() => Step(1);

    public void Previous() => Step(-1);

    public void MoveTo(string rowKey)
    {
        if (Matches.Contains(rowKey))
            CurrentKey = rowKey;
    }

    private void Step(int by)
    {
        if (!HasMatches)
            return;
        int index = Matches.IndexOf(CurrentKey);
        CurrentKey = Matches[((index < 0 ? 0 : index + by) % Matches.Count + Matches.Count) % Matches.Count];
    }

    private static bool IsMatch(FieldMappingRow row, string term) =>
        new[] { row.FieldName, row.CurrentFieldName, row.EvalText }
            .Any(text => text != null && text.Contains(term, StringComparison.OrdinalIgnoreCase));
}

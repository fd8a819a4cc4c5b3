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
}

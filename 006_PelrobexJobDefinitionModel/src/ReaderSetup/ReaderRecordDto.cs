using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// Attributes are always returned at this endpoint and not conditional on a request parameter
/// because they are part of what the details-panel editor needs to repopulate on navigation.
/// </summary>
public class ReaderRecordDto
{
    public string RecordHash { get; set; } = null!;

    public string RecordId { get; set; } = null!;

    /// <summary>
    /// Null at the reader root record (the document root).
    /// </summary>
    public string? ParentRecordId { get; set; }

    /// <summary>
    /// Root records have a null ParentRecordId.
    /// </summary>
    public int Depth { get; set; }

    public Dictionary<string, string> Attributes { get; set; } = new();
}

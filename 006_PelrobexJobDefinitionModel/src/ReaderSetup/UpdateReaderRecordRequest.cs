using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// This is a full request, hash and attributes replace entire row. Options are not editable at this level.
/// </summary>
public class UpdateReaderRecordRequest
{
    public string? TransformHash { get; set; }

    public string? RecordHash { get; set; }

    /// <summary>
    /// Replaces all attributes of the row; options cannot be changed this way.
    /// </summary>
    public Dictionary<string, string>? Attributes { get; set; }
}

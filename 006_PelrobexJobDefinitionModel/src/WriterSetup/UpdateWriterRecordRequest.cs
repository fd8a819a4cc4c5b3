using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

/// <summary>
/// This is a full request, hash, attributes and options all replace.
/// </summary>
public class UpdateWriterRecordRequest
{
    /// <summary>
    /// Identifies the transform, while RecordHash below picks the record inside it.
    /// </summary>
    public string? TransformHash { get; set; }

    public string? RecordHash { get; set; }

    /// <summary>
    /// Replaces every stored attribute, so send the full set, not only the changed entries.
    /// </summary>
    public Dictionary<string, string>? Attributes { get; set; }

    public Dictionary<string, string>? Options { get; set; }
}

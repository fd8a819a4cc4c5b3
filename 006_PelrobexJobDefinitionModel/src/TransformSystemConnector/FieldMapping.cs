using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// One pairing of source and destination fields within a SaveFieldMappingsRequest.
/// </summary>
public class FieldMapping
{
    /// <summary>
    /// Source and destination are paired by field id, so unmatched ids leave a field unmapped.
    /// </summary>
    public string? SourceFieldId { get; set; }

    public string? DestinationFieldId { get; set; }
}

namespace Pelrobex.JobDefinition.Schema;

/// <summary>
/// Schema-aware reader for hierarchical JSON sources.
/// </summary>
public interface IJsonSchemaReader
{
    /// <summary>
    /// Build the JobSchemaSegment by scanning the source tree from rootPath (null = JSON root).
    /// Hierarchy is structural: nesting in source data == nesting in schema segment.
    /// </summary>
    /// <param name="rootPath">XPATH-like selector into the JSON document (null or empty = root).</param>
    SchemaSnapshot DetectSchema(string rootPath = null);
}

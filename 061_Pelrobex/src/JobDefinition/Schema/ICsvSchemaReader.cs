using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Schema;

/// <summary>
/// Schema-aware contract for connector CSV readers. Parallels the IReadInitiator surface.
/// </summary>
public interface ICsvSchemaReader
{
    /// <summary>
    /// Returns read-only lists and SchemaRecord where IReadInitiator uses mutable lists and
    /// TransformRecordDefinition. RecordDifferenceList appends to a plain
    /// List&lt;SchemaRevision&gt;, which, unlike RevisionList, is not sorted when enumerated.
    /// </summary>
    IReadOnlyList<string> FieldNames();

    /// <summary>
    /// Fields whose values drive source filters (one record per unique value).
    /// </summary>
    IReadOnlyList<string> OnChangeFieldValues();

    /// <summary>
    /// Build a SchemaRecord for a given OnChange value.
    /// </summary>
    /// <param name="onChangeValue">The value to filter on (connector-defined format).</param>
    /// <param name="recordIdOverride">Optional override for the record id derived from the filter.</param>
    SchemaRecord GenerateRecord(string onChangeValue, string recordIdOverride);

    /// <summary>
    /// Strict flat-mode record generator.
    /// </summary>
    SchemaRecord GenerateFlatRecord(string recordId);

    /// <summary>
    /// Compare an existing definition against the incoming one and append revisions.
    /// </summary>
    void RecordDifferenceList(SchemaRecord existing, SchemaRecord incoming, List<SchemaRevision> output);
}

namespace Pelrobex.JobDefinition.Schema;

/// <summary>
/// Parallel of RevisionType used by the schema-aware path.
/// </summary>
public enum SchemaRevisionType
{
    /// <summary>
    /// Values differ from RevisionType (NewField is 3 here, 4 there), so map by name rather than by
    /// casting.
    /// </summary>
    NoTransformRecordDefinition = 1,
    StructureChange             = 2,
    NewField                    = 3,
    DeleteField                 = 4,
    ChangeFldType               = 5,
    NewRecord                   = 6,
    DeleteRecord                = 7,
    ChangeFieldHash             = 8
}

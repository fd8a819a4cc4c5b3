/*
 * Field-map capability flags that combine bitwise, plus the kinds of column a field map can have.
 */
using System;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// Each value is a single bit, so they combine with |, for example RenamableFields | Write
    /// gives 33; no member uses 8.
    /// </summary>
    [Flags]
    public enum FieldMapCapabilities
    {
        None = 0,
        RenamableFields = 1,
        SelectableFields = 2,
        RenamableRecords = 4,
        ReorderableFields = 16,
        Write = 32,
        Refresh = 64,
        SortToSchema = 128,
        ProjectAssociation = 256
    }

    /// <summary>
    /// Members start at 1, so default(FieldMapColumnKind) is 0 and matches no named member.
    /// </summary>
    public enum FieldMapColumnKind
    {
        Text = 1,
        Boolean = 2,
        Integer = 3,
        PositiveInteger = 4,
        FieldType = 5,
        Expression = 6
    }
}

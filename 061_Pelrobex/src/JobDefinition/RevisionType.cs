/*
 * Kinds of record and field revisions. The numbers matter because RevisionList sorts by them, so
 * ParentIdChange (3) runs before field changes and ChangeFieldAttributes (15) runs last.
 */
namespace Pelrobex.JobDefinition
{
    public enum RevisionType
    {
        NoTransformRecordDefinition=1,
        StructureChange=2,
        ParentIdChange=3,
        NewField=4,
        RenameField=5,
        DeleteField=6,
        ChangeFldType=7,
        NewRecord=8,
        RenameRecord=9,
        DeleteRecord=10,
        ChangeRecordHash=11,
        ChangeFieldHash=12,
        SwapFieldHash=13,
        ChangeFieldMap=14,
        ChangeFieldAttributes=15


    }
}

/*
 * Adapter that builds a revision list from a transform, a field-map DataTable and a record
 * definition, plus a callback that takes a new revision and the revision list.
 */
using System.Data;
using Pelrobex.JobDefinition.Revisioning;
namespace Pelrobex.JobDefinition
{
    public interface ITableAdapter
    {
        RevisionList GenerateRevisionList(TransformDefinition transformDefinition, DataTable fieldMap,TransformRecordDefinition recordDefinition);

        void PropagateRevisionsCallBack(TransformDefinition transformDefinition, DataTable fieldMap,TransformRecordDefinition recordDefinition, RecordRevision newRecordRevision, RevisionList revisions);
    }
}

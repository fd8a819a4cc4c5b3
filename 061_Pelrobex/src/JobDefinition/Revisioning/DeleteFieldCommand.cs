/*
 * Hands a field-deletion revision to the adapter on the first pass only. The adapter adds whatever
 * revisions should be propagated.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class DeleteFieldCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;

            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            _adapter.DeleteField(revision, _revisionsToPropagate);
        }
    }
}

/*
 * Hands a field-hash revision to the adapter on the first pass only. The adapter decides what, if
 * anything, goes into the shared propagation list.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeFieldHashCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;


            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            _adapter.ChangeFieldHash(revision, _revisionsToPropagate);
        }
    }
}

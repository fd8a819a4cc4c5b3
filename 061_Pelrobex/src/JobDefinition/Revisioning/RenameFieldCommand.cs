/*
 * Hands a field-rename revision to the adapter on the first pass only. The adapter fills the
 * propagation list.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class RenameFieldCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;

            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            _adapter.RenameField(revision, _revisionsToPropagate);
        }
    }
}

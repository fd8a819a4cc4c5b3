/*
 * Hands a field-type revision to the adapter on the first pass only. The adapter fills the
 * propagation list as it sees fit.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeFieldTypeCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;

            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            _adapter.ChangeFieldType(revision, _revisionsToPropagate);
        }
    }
}

/*
 * Base for record commands. It runs the shared adapter setup only on the first pass, so later
 * passes leave the adapter and flags unchanged.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    class RecordRevisionCommand : RevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);
        }
    }
}

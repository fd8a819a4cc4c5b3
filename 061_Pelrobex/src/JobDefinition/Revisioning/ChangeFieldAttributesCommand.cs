/*
 * Applies a field-attribute revision on every pass, because neither base class checks the pass.
 * Only a CustomConnectorTransformAdapter receives the attributes.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeFieldAttributesCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);
            CustomConnectorTransformAdapter adapter = _adapter as CustomConnectorTransformAdapter;
            // Any other adapter type makes the cast null, so the revision is skipped without
            // error.
            adapter?.SetFieldAttributes(revision);
        }
    }
}

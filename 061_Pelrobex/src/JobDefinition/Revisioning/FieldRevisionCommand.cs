/*
 * Base for field commands. After the shared adapter setup, it records whether the revision's
 * record supports renamable fields and picks the matching field-name attribute.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    using Pelrobex.Resources;
    class FieldRevisionCommand : RevisionCommand
    {
        protected string _fldNameAttribute;
        protected bool _supportsRenamableFields;
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);
            // Derived commands must call this base first. Until they do, these fields still hold
            // the values from the previous Execute.
            _supportsRenamableFields = _adapter.SupportsRenamableFields(revision.RecordId);
            _fldNameAttribute = _supportsRenamableFields ? GlobalResources.XML_ATTR_IMPORT_FLD_NAME : GlobalResources.XML_ATTR_FLD_NAME;
        }
    }
}

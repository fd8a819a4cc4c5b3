/*
 * Turns a definition into a hierarchy transform with its validator and an empty from-record
 * option. The two-argument overload then links it to its parent by id and copies every parent
 * record into it through HeirarchyTransformAdapter.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class HeirarchyTransformSetup : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // The option's presence, even when empty, marks the transform as already set up.
            if (transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT))
            {
                return;
            }
            transformDef.TransformType = TransformTypes.eHeirarchy;
            transformDef.TransformValiditor = new HeirarchyTransformValidator();
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT, string.Empty);
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef,
                                                 TransformDefinition parentTransformDef)
        {
            (this as ITransformSetup).InitialiseTransform(transformDef);
            transformDef.ParentId = parentTransformDef.TransformId;
            ITransformTableAdapter adpt = new HeirarchyTransformAdapter(transformDef);
            foreach (TransformRecordDefinition recDef in parentTransformDef)
            {
                // The from option is still empty here, so DetermineParentIdForRecord keeps each
                // copied record's parent id as it is in the parent.
                adpt.AddRecord(recDef, recDef.RecordId);
            }
        }
    }
}

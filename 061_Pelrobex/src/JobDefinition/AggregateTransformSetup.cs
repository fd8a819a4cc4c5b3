using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// This class takes care of the transform definition set up for the aggregate transform
    /// type.
    /// </summary>
    public class AggregateTransformSetup : ITransformSetup
    {
        /// <summary>
        /// Called to initialise the transform definition given
        /// </summary>
        /// <param name="transformDef"></param>
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // first initialise the validator
            if (transformDef.TransformValiditor == null)
            {
                // Type, validator and default options are applied only once, when no validator has
                // been set yet.
                transformDef.TransformType = TransformTypes.eAggregate;
                transformDef.TransformValiditor = new AggregateTransformValidator();
                
                // Also set up default options
                transformDef.Options.CreateProperty(GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT, true);
            }
        }

        /// <summary>
        /// An alternative way to initialise is to have a parent transform definition. This then causes the
        /// parent transform to be cloned into the new transform.
        /// </summary>
        /// <param name="transformDef"></param>
        /// <param name="parentTransformDef"></param>
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
            // The transform is first initialised normally, then linked to its parent. Each parent
            // record is then copied, keeping the same record id.
            transformDef.ParentId = parentTransformDef.TransformId;

            // do the xml nodes now
            ITransformTableAdapter adapter = new AggregateTransformAdapter(transformDef);
            foreach (var tfmRecDef in parentTransformDef)
            {
                adapter.AddRecord(tfmRecDef, tfmRecDef.RecordId);
            }
        }
    }
}

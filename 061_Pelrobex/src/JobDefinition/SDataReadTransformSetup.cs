/*
 * Sets up an SData read transform. A transform with no validator yet gets the eRead type and a CSV
 * input validator. The two-argument form then links the transform to its parent and copies each
 * parent record into it through the table adapter.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class SDataReadTransformSetup : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // Having a validator marks a transform as already set up, so one that already has a
            // validator keeps its type.
            if (transformDef.TransformValiditor == null)
            {
                transformDef.TransformType = TransformTypes.eRead;
                transformDef.TransformValiditor = new CSVInputValidator();
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            transformDef.ParentId = parentTransformDef.TransformId;
            // Every parent record is copied into this reader, whatever options are set.
            foreach(TransformRecordDefinition rec in parentTransformDef)
            {
                transformDef.TableAdapter.AddRecord(rec, rec.RecordId);
            }
        }
    }
}

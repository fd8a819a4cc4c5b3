/*
 * Sets up a sort transform with its type and validator, links it to its parent by id, and copies
 * every parent record into it through a SortTransformAdapter.
 */
using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class SortTransformSetup : ITransformSetup
    {
        #region ITransformSetup Members
        public void InitialiseTransform(TransformDefinition transformDef)
        {
            // A transform that already has a validator keeps its type and validator.
            if (transformDef.TransformValiditor == null)
            {
                transformDef.TransformType = TransformTypes.eSort;
                transformDef.TransformValiditor = new SortTransformValidator();
            }
        }

        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            this.InitialiseTransform(transformDef);
            // The parent must not be null here, because its id and records are read straight away.
            transformDef.ParentId = parentTransformDef.TransformId;

            ITransformTableAdapter transformTableAdapter = new SortTransformAdapter(transformDef);

            foreach (TransformRecordDefinition recordDef in parentTransformDef)
                transformTableAdapter.AddRecord(recordDef, recordDef.RecordId);
        }
        #endregion

    }
}

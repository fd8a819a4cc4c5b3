using Pelrobex.Resources;


namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Sets up a translate transform whose records copy the previous step's records one for one.
    /// </summary>
    public class TranslateTransformSetup : ITransformSetup
    {
        //ITransformSetup

        /// <summary>
        /// Called when a new transform is created during a new workflow definition process
        /// </summary>
        void ITransformSetup.InitialiseTransform(
            TransformDefinition transformDef)
        {
            // An already assigned type is kept, so re-initialising never changes an existing
            // transform's kind.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eTranslate;
            }
        }


        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            // The parent link is set before records are added, because each added record refers
            // back to the parent's records.
            transformDef.ParentId = parentTransformDef.TransformId;

            // There is no additional reader specific logic, so simply create records in the transform writer
            // as per the fields specified - to match the input reader
            ITransformTableAdapter tableAdapter = new TranslateTransformAdapter(transformDef);

            // Each output record reuses its parent's record id, so record ids stay the same across
            // the translate step.
            foreach (TransformRecordDefinition parentTfrmRecordDef in parentTransformDef)
                tableAdapter.AddRecord(parentTfrmRecordDef, parentTfrmRecordDef.RecordId);
        }
    }
}

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Class to facilitate a transform setup
    /// </summary>
    public class SalesForceTransformSetup : ITransformSetup
    {
        #region ITransformSetup Members

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // A validator already being present marks the transform as set up, so repeated calls
            // leave its type and options unchanged.
            if (transformDef.TransformValiditor == null)
            {
                transformDef.TransformType =
                  (TransformTypes.System | TransformTypes.Connector | TransformTypes.SalesForce);

                // The option starts out as an empty string so that it exists on every new
                // transform of this type.
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT, string.Empty, false);
                transformDef.TransformValiditor = new SalesForceTransformValidator();
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
            // ParentId must be set before records are copied, since the field lists of the copied
            // records are read from the parent.
            transformDef.ParentId = parentTransformDef.TransformId;

            // make a copy of all allowable records in this transform from the parents infor
            foreach (TransformRecordDefinition r in parentTransformDef)
            {
                // a mix of used and non used records - but view has all options available to user
                transformDef.TableAdapter.AddRecord(r, r.RecordId);
            }
        }

        #endregion
    }//class
}//namespace

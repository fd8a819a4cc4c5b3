namespace Pelrobex.JobDefinition
{
    using System;
    using Pelrobex.Resources;

    public class Sage200TransformSetup : ITransformSetup
    {
        #region ITransformSetup Members

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // Only an Undefined transform is set up, so later calls keep the type, the options and
            // the validator already set.
            if (transformDef.TransformType == TransformTypes.Undefined)
            {
                transformDef.TransformType = TransformTypes.Sage200SystemConnector;
                transformDef.Options.SetProperty(GlobalResources.SAGE_200_TRAN_TYPE_OPT, String.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, String.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, String.Empty, false);
                transformDef.AuditDefinition.ReportWarnings = true;
                transformDef.TransformValiditor = new Sage200TransformValidator();
            }
        }

        /// <summary>
        /// For systemconnector it implements the abstract method to do specific initialisation
        /// having some understanding of the system being used.  The other methods here just
        /// set a some of the stuff we will use.  Whereas the methods above set a generic base.
        /// </summary>
        /// <param name="transformDef"></param>
        /// <param name="parentTransformDef"></param>
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // do common stuff via other method
            ((ITransformSetup)this).InitialiseTransform(transformDef);
            transformDef.ParentId = parentTransformDef.TransformId;

            // An empty Sage 200 transaction type means none has been chosen, so no parent records
            // are copied yet.
            if (transformDef.Options.GetProperty(GlobalResources.SAGE_200_TRAN_TYPE_OPT) != String.Empty)
            {
                foreach (TransformRecordDefinition recDef in parentTransformDef)
                {
                    transformDef.TableAdapter.AddRecord(recDef, recDef.RecordId);
                }
            }
        }
       #endregion
    }
}

namespace Pelrobex.JobDefinition
{
    using Pelrobex.Resources;

    public class SystemConnectorTransformSetup : ITransformSetup
    {
        #region ITransformSetup Members

        /// <summary>
        /// "0" marks a transaction type that has not been chosen. Until one is chosen, no records
        /// are copied from the parent.
        /// </summary>
        private const string EMPTY_TRAN_TYPE = "0";
        private const eERPUpdateOperation DEFAULT_UPDATE_OP = eERPUpdateOperation.AddEdit;

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            // Properties are set up only for a transform that is still Undefined, so calling this
            // again does not overwrite options already chosen.
            if (transformDef.TransformType == TransformTypes.Undefined)
            {
                SetupTransformProperties(transformDef);
            }
        }

        /// <summary>
        /// For systemconnector it implements the abstract method to do specific initialisation
        /// having some understanding of the system being used.  The other methods here just
        /// set a some of the stuff we will use.  Whereas the methods above set a generic base.
        /// </summary>
        /// <param name="transformDef"></param>
        /// <param name="parentTransformDef"></param>
        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // do common stuff via other method
            InitialiseTransform(transformDef);
            // ParentId is set before records are added, because the adapter looks the parent up
            // through it.
            transformDef.ParentId = parentTransformDef.TransformId;

            if (transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT) != EMPTY_TRAN_TYPE)
            {
                foreach (TransformRecordDefinition recDef in parentTransformDef)
                {
                    transformDef.TableAdapter.AddRecord(recDef, recDef.RecordId);
                }
            }
        }

        /// <summary>
        /// Writes the default connector options: no transaction type, an empty system id, the
        /// AddEdit update operation, and dynamic connect turned off.
        /// </summary>
        protected virtual void SetupTransformProperties(TransformDefinition transformDef)
        {
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, EMPTY_TRAN_TYPE, false);
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, string.Empty, false);
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)DEFAULT_UPDATE_OP).ToString(), false);
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT, bool.FalseString, false);
            transformDef.AuditDefinition.ReportWarnings = true;
        }

        protected virtual void SetTransformValidator(TransformDefinition transformDef)
        {
        }

        #endregion
    }
}

/*
 * Prepares a new Accpac company-coordinator transform with default options, warning reporting and
 * an Accpac validator. Defaults are applied only while the transform type is still Unspecified, so
 * a transform that is already set up is left alone. The two-argument overload runs that step,
 * links the transform to its parent, and copies each parent record through the table adapter only
 * when the transaction type option is non-empty.
 */
using System;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class AccpacTransformSetup : ITransformSetup
    {
        private const eERPUpdateOperation DEFAULT_UPDATE_OP = eERPUpdateOperation.Upsert;

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == TransformTypes.Unspecified)
            {
                transformDef.TransformType = TransformTypes.AccpacCompanyCoordinator;

                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_TRAN_TYPE_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_DYN_COMP_OPT, Boolean.FalseString, false);

                // The update operation is stored as the integer value of Upsert, written as text.
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)eERPUpdateOperation.Upsert).ToString(), false);

                transformDef.AuditDefinition.ReportWarnings = true;

                transformDef.TransformValiditor = new AccpacTransformValidator();
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            /*We are dealing with a writer*/
            transformDef.ParentId = parentTransformDef.TransformId;
            // Parent records are copied only once a transaction type is set; while the option is
            // empty the transform gets no records here.
            if (transformDef.Options.GetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_TRAN_TYPE_OPT) != string.Empty)
            {
                foreach (TransformRecordDefinition rec in parentTransformDef)
                {
                    transformDef.TableAdapter.AddRecord(rec, rec.RecordId);
                }
            }
        }
    }
}

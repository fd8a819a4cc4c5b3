/*
 * Sets up SageCRM transforms as either a reader or an importer, depending on whether a parent
 * transform with records is known. Defaults are applied only while the transform type is
 * Unspecified, and both kinds get empty system id and transaction type options. Readers also get
 * query, filter and hierarchy options and take the table adapter's first supported IO controller;
 * importers get an empty update operation and warning reporting. The two-argument overload stores
 * the parent before initialising, and a reader copies the parent's records only once a transaction
 * type is set.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.JobDefinition
{
    public class SageCRMTransformSetup : ITransformSetup
    {
        /// <summary>
        /// Set only by the two-argument overload and kept between calls; while it is null, IsReader
        /// reports a reader.
        /// </summary>
        private TransformDefinition _parentTfm;

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == TransformTypes.Unspecified)
            {
                /*Default*/
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, string.Empty, false);

                if (this.IsReader())
                {
                    transformDef.TransformType = TransformTypes.ReadImport;
                    transformDef.TransformSubType = 8;
                    transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_QUERY_FILTER, string.Empty, false);
                    transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_TRANSLATED_FILTER, string.Empty, false);
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)Connectors.eReadEmbededStructureOption.NoTfmRecords).ToString(), false);

                    transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS, Boolean.FalseString, false);
                    // Takes element zero of the table adapter's supported controllers; for
                    // SageCRMReaderTransformAdapter that is the hierarchical type.
                    transformDef.IOController.Type = transformDef.TableAdapter.SupportedIOControllers[0];
                }
                else
                {
                    transformDef.TransformType = TransformTypes.SageCRMImporter;
                    transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, string.Empty, false);

                    transformDef.AuditDefinition.ReportWarnings = true;
                }
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // This must be assigned before the call below, because the IsReader check inside
            // InitialiseTransform reads it.
            this._parentTfm = parentTransformDef;

            ((ITransformSetup)this).InitialiseTransform(transformDef);

            if (this.IsReader())
            {
                transformDef.ParentId = parentTransformDef.TransformId;
                // Parent records are copied only when the transaction type option is non-empty.
                if (transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT) != string.Empty)
                {
                    foreach (TransformRecordDefinition rec in parentTransformDef)
                    {
                        transformDef.TableAdapter.AddRecord(rec, rec.RecordId);
                    }
                }
            }
        }

        /// <summary>
        /// When there is no parent transform, or the parent transform does not contain any transform records,
        /// assume it is a reader of some sort.
        /// </summary>
        /// <returns></returns>
        private bool IsReader()
        {
            return this._parentTfm == null || this._parentTfm.TransformRecordCount() == 0;
        }
    }
}

/*
 * Prepares a transform definition for a custom connector step. While the transform type is still
 * unset, it stamps the connector type and its default options. When a parent transform is given,
 * it also links the parent id and, unless the transaction type option holds the empty marker,
 * copies each parent record through a CustomConnectorTransformAdapter built with the stored
 * factory. The two-argument path runs the one-argument overload first, because the option written
 * there is read straight after.
 */
using Pelrobex.Resources;
using Pelrobex.Connectors;

namespace Pelrobex.JobDefinition
{
    public class CustomConnectorTransformSetup : ITransformSetup
    {
        /// <summary>
        /// Marker meaning no transaction type has been chosen; parent records are not copied while
        /// the option equals it.
        /// </summary>
        private const string EMPTY_TRAN_TYPE = "0";
        private const eERPUpdateOperation DEFAULT_UPDATE_OP = eERPUpdateOperation.eUpdateInsert;

        private SystemConnectorFactory _systemConnectorFactory;

        public CustomConnectorTransformSetup()
            : this(null)
        {
        }
        public CustomConnectorTransformSetup(SystemConnectorFactory systemConnectorFactory)
        {
            _systemConnectorFactory = systemConnectorFactory;
        }

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            // Only a transform whose type is still the zero value is set up, so calling this on a
            // configured transform leaves its type and options unchanged.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                SetupTransformProperties(transformDef);
            }
        }
        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            this.InitialiseTransform(transformDef);

            transformDef.ParentId = parentTransformDef.TransformId;
            ITransformTableAdapter adapter = new CustomConnectorTransformAdapter(null, transformDef, null, null, this._systemConnectorFactory);

            // A transform just set up above holds the marker, so parent records are copied only
            // when the option already carried another value.
            if (transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT) != EMPTY_TRAN_TYPE)
            {
                foreach (TransformRecordDefinition parentRecDef in parentTransformDef)
                {
                    adapter.AddRecord(parentRecDef, parentRecDef.RecordId);
                }
            }
        }

        protected virtual void SetupTransformProperties(TransformDefinition transformDef)
        {
            transformDef.TransformType = TransformTypes.eCustomConnector;
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, EMPTY_TRAN_TYPE, false);
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, string.Empty, false);
            // The update operation is stored as the enum's integer value in text form.
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)DEFAULT_UPDATE_OP).ToString(), false);
            transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT, bool.FalseString, false);
            transformDef.AuditDefinition.ReportWarnings = true;
        }
        protected virtual void SetTransformValidator(TransformDefinition transformDef)
        {
        }
    }
}

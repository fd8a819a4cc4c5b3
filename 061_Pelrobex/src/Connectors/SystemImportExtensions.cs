/*
 * Converts a TransformDefinition into a SystemImport. The system id comes from the
 * SYS_CONNECT_TRAN_TYPE_OPT option and every option is copied. Each record and its fields become
 * RecordAttributes and FieldAttributes in definition order.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    public static class SystemImportExtensions
    {
        public static SystemImport ToSystemImport(this TransformDefinition tfmDef)
        {
            var systemId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            var result = new SystemImport(systemId, systemId, eERPUpdateOperation.eAll);

            foreach (var opt in tfmDef.Options.PropertyNames)
            {
                if (tfmDef.Options.IsPropertyList(opt))
                {
                    // List options keep only their first value, so a list of A and B becomes A,
                    // and an empty list becomes an empty string.
                    var optValList = tfmDef.Options.GetPropertyList(opt);
                    result.Options.Add(opt, optValList.Count > 0 ? optValList[0] : string.Empty);
                }
                else
                    result.Options.Add(opt, tfmDef.Options.GetProperty(opt));
            }

            foreach (var tfmRec in tfmDef)
            {
                // The record id fills both the first and third arguments, with the parent id
                // between them.
                RecordAttributes recordAttributes = new RecordAttributes(tfmRec.RecordId, tfmRec.ParentRecordId, tfmRec.RecordId);
                result.Add(recordAttributes);

                foreach (var tfmRecFld in tfmRec)
                {
                    var fieldAttr = new FieldAttributes(tfmRecFld.Name, tfmRecFld.Name, tfmRecFld.Type);
                    recordAttributes.Add(fieldAttr);
                }
            }

            return result;
        }
    }
}

/*
 * Checks that no two fields of a sort transform share a sort key number, walking the record tree
 * from the top record down through every child record. Keys are looked up as 1, 2, 3 and so on
 * until a number has no field. A duplicate is added to the error list and then thrown, which ends
 * the validation.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class SortTransformValidator : ITransformValidator
    {
        #region Member vars
        /// <summary>
        /// This list is filled only after SetErrorList has been called.
        /// </summary>
        private List<JobDefinitionException> _errorList;
        #endregion

        #region ITransformValidator Members
        public void ValidateTransform(TransformDefinition tfmDef)
        {
            CheckSortFieldsOnRecords(tfmDef.TopRecordDefinition);
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            // the sort transform is a passthrough transform. It is impossible to have a field not exist here.
        }
        #endregion

        #region Private methods
        private void CheckSortFieldsOnRecords(TransformRecordDefinition recDef)
        {
            CheckSortFields(recDef);
            foreach (TransformRecordDefinition childRec in recDef.ChildrenRecords)
                CheckSortFieldsOnRecords(childRec);
        }

        private void CheckSortFields(TransformRecordDefinition parent)
        {
            int keyId = 1;
            TransformRecordField fld;
            // The scan stops at the first missing key. For example, with keys 1 and 3 on a record,
            // key 1 is checked, key 2 finds nothing, and key 3 is never looked up.
            do
            {
                fld = GetKeyFieldFromRecord(parent, keyId++);
            } while (fld != null);
        }

        private TransformRecordField GetKeyFieldFromRecord(TransformRecordDefinition record, int keyId)
        {
            List<TransformRecordField> fieldList = record.FieldsByAttributeValue(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY, keyId.ToString());
            // For example, two fields both holding key "2" fail here, and the thrown exception
            // stops any further records from being checked.
            if (fieldList.Count > 1)
            {
                JobDefinitionException jdex = new JobDefinitionException(string.Format("Duplicate sort keys could be found on transaction [{0}] for Key [{1}]", record.RecordId, keyId));
                _errorList.Add(jdex);
                throw jdex;
            }
            return fieldList.FirstOrDefault();
        }
        #endregion
    }
}

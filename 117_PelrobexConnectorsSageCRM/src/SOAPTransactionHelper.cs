using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Helper class help manage specific SOAP transaction details.
    /// </summary>
    internal class SOAPTransactionHelper
    {
        /// <summary>
        /// Create the CRM record field
        /// </summary>
        /// <param name="fieldName">The CRM field name</param>
        /// <param name="fieldType">The CRM field type</param>
        /// <param name="value">The field value</param>
        /// <returns>The CRM record field</returns>
        public static recordfield CreateField(string fieldName, IntManFieldTypeEnum fieldType, object value, int maxLengthString)
        {
            // The name is stored without its entity prefix, so "comp_name" becomes "name".
            // typeSpecified is always true so that the type element is serialised.
            recordfield field = new recordfield();

            string crmFieldName = CRMFieldName(fieldName);

            // Set the outgoing recordfield
            field.name = crmFieldName;
            field.typeSpecified = true;

            // Set the value to the CRM field
            SetValueToField(field, value, fieldType, maxLengthString);

            return field;
        }

        /// <summary>
        /// Extracts CRM Field name from Realsiable field name
        /// </summary>
        /// <param name="fieldName">Pelrobex CRM Field name</param>
        /// <returns>SageCRM Field Name</returns>
        public static string CRMFieldName(string fieldName)
        {
            string crmFieldName = fieldName;
            // Only the first underscore splits the name. "comp_name" gives "name", "a_b_c" gives
            // "b_c", and a name with no underscore comes back unchanged.
            int delimiter = fieldName.IndexOf('_');
            if (delimiter >= 0)
            {
                crmFieldName = fieldName.Substring(delimiter + 1);
            }

            return crmFieldName;
        }

        /// <summary>
        /// Extracts CRM Entity prefix from Realsiable CRM field name
        /// </summary>
        /// <param name="fieldName">Pelrobex CRM Field name</param>
        /// <returns>SageCRM Entity Prefix</returns>
        public static string CRMEntityPrefix(string fieldName)
        {
            string crmFieldName = fieldName;
            // "comp_name" gives "comp". A name with no underscore comes back whole, not empty.
            int delimiter = fieldName.IndexOf('_');
            if (delimiter >= 0)
            {
                crmFieldName = fieldName.Substring(0, delimiter);
            }

            return crmFieldName;
        }

        /// <summary>
        /// Create a new CRM Record
        /// </summary>
        /// <param name="entityName">Name of entity</param>
        /// <param name="fields">Collections of recordfields</param>
        /// <returns>crmrecord</returns>
        public static crmrecord CreateRecord(string entityName, List<recordfield> fields)
        {
            // An empty field list yields null rather than a record with no fields, so callers must
            // check for null.
            if (fields.Count > 0)
            {
                crmrecord crmRecord = new crmrecord();
                crmRecord.entityname = entityName;
                crmRecord.records = fields.ToArray();

                return crmRecord;
            }
            
            return null;
        }


        /// <summary>
        /// Add a recordfield to and exisitng crmrecord.
        /// </summary>
        /// <param name="parentbase"></param>
        /// <param name="newField"></param>
        public static void AddFieldToCRMRecord(crmrecord parentbase, recordfield newField)
        {
            if (newField != null)
            {
                // parentbase.records must not be null. The array is rebuilt and replaced, so
                // earlier references to it no longer see later fields. A null newField is ignored.
                List<recordfield> fields = new List<recordfield>(parentbase.records);
                fields.Add(newField);

                parentbase.records = fields.ToArray();
            }
        }

        /// <summary>
        /// The parent record must already carry its id field, or this throws. The child field is
        /// created as Integer when absent and is otherwise overwritten with the parent's value.
        /// Lookups use the unprefixed name.
        /// </summary>
        public static void SetParentIdToChildRecord(List<recordfield> fields, crmrecord parentRecord, Transaction parentTransaction)
        {
            string fieldName = string.Empty;
            string crmFieldName = string.Empty;

            // Get the id of the parent transaction - this value should have been written to the base record.
            string sageCRMIdFld = GetIdField(parentTransaction, true);
            crmFieldName = CRMFieldName(sageCRMIdFld);

            // What have we called this field in the child record?
            string childEntityPrefix = CRMEntityPrefix(parentTransaction.Definition.FieldById(0).Name);

            fieldName = childEntityPrefix + "_" + crmFieldName;

            // Is there already a record id in the base record?
            recordfield parentSageCRMIdField = FieldByName(parentRecord, crmFieldName);
            // A parent without its id field would leave the child unlinked, so this stops the
            // import instead.
            if (parentSageCRMIdField == null)
            {
                throw new SageCRMImportException(
                    string.Format(SageCRMRsrc.SOAP_IMPORT_PARENT_ID_FLD_UNDEFINED, crmFieldName, parentRecord.entityname),
                    string.Empty
                );
            }

            // Is the child field already in the source?
            recordfield childSageCRMIdField = FieldByName(fields, crmFieldName);
            if (childSageCRMIdField == null)
            {
                childSageCRMIdField = CreateField(crmFieldName, IntManFieldTypeEnum.eLongInt, parentSageCRMIdField.value, 0);
                fields.Add(childSageCRMIdField);
            }
            else
            {
                childSageCRMIdField.value = parentSageCRMIdField.value;
            }
        }


        /// <summary>
        /// Gets the parent field as per the child transaction mapping
        /// E.g. If the child entity has its parent mapped as UDF_3, then return that field name.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static string RecordParentFieldName(Transaction child, Transaction parent)
        {
            // The prefix comes from field 0 of the child's definition and the suffix from the
            // parent's id field. With a child field "addr_street" and a parent id field
            // "comp_companyid", the result is "addr_companyid". Throws when the parent has no id
            // attribute.
            string fieldName = string.Empty;
            string crmFieldName = string.Empty;

            // Get the id of the parent transaction - this value should have been written to the base record.
            string sageCRMIdFld = GetIdField(parent, true);
            crmFieldName = CRMFieldName(sageCRMIdFld);

            // What have we called this field in the child record?
            string childEntityPrefix = CRMEntityPrefix(child.Definition.FieldById(0).Name);

            return childEntityPrefix + "_" + crmFieldName;
        }

        /// <summary>
        /// Add a created child record to a nested record base
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="nestedEntityName"></param>
        /// <param name="records"></param>
        public static void AddNestedRecord(crmrecord parent, string nestedEntityName, List<crmrecord> records)
        {
            // An empty list changes nothing. Otherwise the records are appended to an existing
            // nested field of that name, or a new crmrecord-typed field is added.
            if (records.Count > 0)
            {
                recordfield nestedRecord = FieldByName(parent, nestedEntityName);
                if (nestedRecord != null)
                {
                    if (nestedRecord.records != null)
                    {
                        List<crmrecord> list = new List<crmrecord>(nestedRecord.records);
                        list.AddRange(records);
                        nestedRecord.records = list.ToArray();
                    }
                    else
                    {
                        nestedRecord.records = records.ToArray();
                    }
                }
                else
                {
                    nestedRecord = new recordfield();
                    nestedRecord.name = nestedEntityName;
                    nestedRecord.type = crmrecordtype.crmrecord;
                    nestedRecord.typeSpecified = true;
                    nestedRecord.records = records.ToArray();

                    AddFieldToCRMRecord(parent, nestedRecord);
                }
            }
        }

        /// <summary>
        /// Returns true when the idValue contains valid value for insert - otherwise false.
        /// </summary>
        /// <param name="idValue"></param>
        /// <returns></returns>
        public static bool IsIdValueValid(object idValue)
        {
            // Rejects null, "" and "0". The test is on the string, so the int 0 is invalid, while
            // "00" or " " count as valid.
            return (
                (idValue != null) &&
                (!string.IsNullOrEmpty(idValue.ToString())) &&
                (idValue.ToString() != "0"));
        }

        /// <summary>
        /// Gets the id field.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="throwOnFail">if set to <c>true</c> [throw 
        /// on fail].</param>
        /// <returns></returns>
        public static string GetIdField(Transaction transaction, bool throwOnFail)
        {
            // With throwOnFail false, the result may be null or empty, and callers must check it.
            string sageCRMIdFld = transaction.Definition.RecordAttributeByName(GlobalResources.SAGE_CRM_IMPORT_ATTRIB_IDENTIFIER_FLD);
            if (throwOnFail && string.IsNullOrEmpty(sageCRMIdFld))
            {
                throw new SageCRMImportException(
                    string.Format(SageCRMRsrc.SOAP_IMPORT_ID_FLD_UNDEFINED, transaction.TransactionId),
                    string.Empty
                );
            }

            return sageCRMIdFld;
        }

        /// <summary>
        /// Finds field with specific name and returns a reference. Null if not found.
        /// </summary>
        /// <param name="record">The record that contains recordfield[] records</param>
        /// <param name="fieldName">The name the of the field</param>
        /// <returns>recordfield</returns>
        public static recordfield FieldByName(crmrecord record, string fieldName)
        {
            // record.records must not be null. The first match wins, and names are compared
            // case-sensitively and ordinally.
            recordfield[] arrayFields = record.records;

            foreach (recordfield field in arrayFields)
            {
                if (field.name == fieldName)
                {
                    return field;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds field with specific name and returns a reference. Null if not found.
        /// </summary>
        /// <param name="record">The record that contains recordfield[] records</param>
        /// <param name="fieldName">The name the of the field</param>
        /// <returns>recordfield</returns>
        public static recordfield FieldByName(List<recordfield> fieldList, string fieldName)
        {
            foreach (recordfield field in fieldList)
            {
                if (field.name == fieldName)
                {
                    return field;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the default value to field.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="defaultValue">The default value.</param>
        public static void SetDefaultValueToField(crmrecord record, string fieldName, object defaultValue, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            // Adds the field only when it is absent, so an existing value is never replaced by the
            // default. The lookup uses the unprefixed name.
            if (FieldByName(record, CRMFieldName(fieldName)) == null)
            {
                AddFieldToCRMRecord(record, CreateField(fieldName, fieldType, defaultValue, maxLengthString));
            }
        }

        /// <summary>
        /// Sets the value to field.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        public static void SetValueToField(crmrecord record, string fieldName, object value, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            // Overwrites an existing field or appends a new one. Because the prefix is stripped,
            // "comp_name" and "pers_name" both match a field named "name".
            recordfield sageCRMfield = FieldByName(record, CRMFieldName(fieldName));
            if (sageCRMfield == null)
            {
                AddFieldToCRMRecord(record, CreateField(fieldName, fieldType, value, maxLengthString));
            }
            else
            {
                SetValueToField(sageCRMfield, value, fieldType, maxLengthString);
            }
        }

        public static updaterecordResponse UpdateSageCRMRecord(SessionHeader sessionHeader, WebServiceSoapPort webservice, string entityId, crmrecord record)
        {
            // The check comes first so that the trace string is built only when tracing is on.
            if (TraceWriter.Trace)
            {
                TraceWriter.WriteTrace(OutputCRMRecord("Updating", record));
            }

            // Each call sends exactly one record.
            return webservice.updaterecord(new updaterecordRequest(sessionHeader, entityId, new ewarebase[] { record }));
        }

        public static addrecordResponse InsertSageCRMRecord(SessionHeader sessionHeader, WebServiceSoapPort webservice, string entityId, crmrecord record)
        {
            if (TraceWriter.Trace)
            {
                TraceWriter.WriteTrace(OutputCRMRecord("Inserting", record));
            }

            return webservice.addrecord(new addrecordRequest(sessionHeader, entityId, new ewarebase[] { record }));
        }

        public static deleteResponse DeleteEntry(SessionHeader sessionHeader, WebServiceSoapPort webservice, string id, string idField, string entityId)
        {
            return DeleteEntry(sessionHeader, webservice, new List<string>() { id }, idField, entityId);
        }

        /// <summary>
        /// Every id must convert to int through Converter.ConvertTo, because the service takes
        /// crmid values. idField is used only in the trace output. All ids go in a single delete
        /// call.
        /// </summary>
        public static deleteResponse DeleteEntry(SessionHeader sessionHeader, WebServiceSoapPort webservice, List<string> recordIds, string idField, string entityId)
        {
            if (TraceWriter.Trace)
            {
                foreach(string recordId in recordIds)
                {
                    string s = recordId;
                    TraceWriter.WriteTrace(string.Format("Deleting - Entity - {0} - Field {1} - Value {2}", entityId, idField, s));
                }
            }
            List<crmid> deleteList = new List<crmid>(recordIds.Count);
            foreach (string recordId in recordIds)
            {
                string s = recordId;
                deleteList.Add(new crmid() { crmid1 = Converter.ConvertTo<int>(s) });
            }

            crmid[] deleteArray = deleteList.ToArray();

            deleteRequest deleteRequestStatement = new deleteRequest(sessionHeader, entityId, deleteArray);
            deleteResponse deleteResponseStatement = webservice.delete(deleteRequestStatement);

            return deleteResponseStatement;
        }

        #region Private Methods

        private static string OutputCRMRecord(string action, crmrecord record)
        {
            StringBuilder s = new StringBuilder();

            s.Append(action + " - Entity - " + record.entityname);

            // record.records must not be null here.
            foreach (recordfield field in record.records)
            {
                s.Append(string.Format(" | Field - {0} Value - {1}", field.name, field.value));
            }

            return s.ToString();
        }

        /// <summary>
        /// Sets a value to a recordfield.
        /// </summary>
        /// <param name="field">The field to insert the value into.</param>
        /// <param name="value">The value to insert.</param>
        private static void SetValueToField(recordfield field, object value, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            // value must not be null, since every branch calls ToString on it. The default branch
            // leaves field.type as it was.
            switch (fieldType)
            {
                case IntManFieldTypeEnum.eLongInt:
                    field.type = crmrecordtype.integer;
                    field.value = value.ToString();
                    break;

                case IntManFieldTypeEnum.eDecimal:
                    field.type = crmrecordtype.@decimal;
                    field.value = value.ToString();
                    break;

                case IntManFieldTypeEnum.eDate:
                    field.type = crmrecordtype.datetime;
                    // Parsing follows the current culture, and text it cannot parse throws. The
                    // parsed local time is converted to UTC, so on a machine at UTC
                    // "2005-03-16 01:03:15" becomes "2005-03-16T01:03:15Z".
                    field.value = DateTime.Parse(value.ToString()).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"); //"2005-03-16T01:03:15Z";
                    break;
                case IntManFieldTypeEnum.eBoolean:
                    field.type = crmrecordtype.@string;
                    bool boolValue = false;
                    // Only "true" or "false" in any case parse. Anything else, including "1" or
                    // "Y", is sent as "N". The flag travels as a string type.
                    bool.TryParse(value.ToString(), out boolValue);
                    field.value = boolValue ? "Y" : "N";
                    break;
                default:
                    field.value = value.ToString();
                    break;
            }
        }

        #endregion
    }
}

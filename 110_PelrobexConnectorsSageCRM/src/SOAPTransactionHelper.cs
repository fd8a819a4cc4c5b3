using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Data.SqlTypes;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Static helpers that turn platform transaction fields into CRM SOAP records and send insert,
    /// update and delete calls. Platform field names take the form "prefix_name", where the part
    /// before the first underscore is the CRM entity prefix.
    /// </summary>
    internal class SOAPTransactionHelper
    {
        /// <summary>
        ///		Creates a form <see cref="recordfield"/> object
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="fieldType">Type of field</param>
        /// <param name="value">Value of the field</param>
        /// <returns></returns>
        public static recordfield CreateField(string fieldName, IntManFieldTypeEnum fieldType, object value, int maxLengthString)
        {
            recordfield field = new recordfield();
            // The CRM name is everything after the first underscore, so "comp_name" is sent as
            // "name".
            string fldName = CRMFieldName(fieldName);
            field.name = fldName;
            // XmlSerializer writes the type element only when typeSpecified is true.
            field.typeSpecified = true;
            SetValueToField(field, value, fieldType, maxLengthString);
            return field;
        }

        /// <summary>
        /// Returns the CRM field name from the TRES transaction field name 
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string CRMFieldName(string fieldName)
        {
            string crmFieldName = fieldName;
            // Only the first underscore splits the name: "addr_post_code" gives "post_code". A
            // name with no underscore is returned unchanged.
            var entityNameEnd = fieldName.IndexOf('_');
            if (entityNameEnd >= 0)
            {
                crmFieldName = fieldName.Substring(entityNameEnd + 1);
            }
            
            return crmFieldName;
        }

        /// <summary>
        /// Get CRM entity prefix from TRES transaction field name 
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string CRMEntityPrefix(string fieldName)
        {
            string crmFieldName = fieldName;
            // Splits on the first underscore: "addr_post_code" gives "addr". With no underscore
            // the whole name comes back, so prefix and field name are the same.
            var entityNameEnd = fieldName.IndexOf('_');
            if (entityNameEnd >= 0)
            {
                crmFieldName = fieldName.Substring(0,entityNameEnd);
            }

            return crmFieldName;
        }

        /// <summary>
        ///		Creates a <see cref="crmrecord"/> object based on the specified fields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static crmrecord CreateRecord(string entityName, List<recordfield> fields)
        {
            // With no fields this returns null rather than an empty record, so callers must handle
            // null.
            return fields.Count > 0 ? (new crmrecord { entityname = entityName, records = fields.ToArray() }) : (null);
        }

        /// <summary>
        ///     Add a new field to a CRM record
        /// </summary>
        /// <param name="parentbase"></param>
        /// <param name="newField"></param>
        public static void AddFieldToCRMRecord(crmrecord parentbase, recordfield newField)
        {
            if (newField != null)
            {
                // The records array is copied, extended and replaced, so every added field
                // reallocates it. parentbase.records must not be null, because the List
                // constructor rejects null.
                List<recordfield> records = new List<recordfield>(parentbase.records);
                records.Add(newField);
                parentbase.records = records.ToArray();
            }
        }

        /// <summary>
        ///		Sets the parent id in a child <see cref="crmrecord"/>
        /// </summary>
        /// <param name="record">Record where the parent Id is to be placed</param>
        /// <param name="parentRecord">Parent record containing the id</param>
        public static void SetParentIdToChildRecord(List<recordfield> fields, crmrecord parentRecord, Transaction parentTransaction)
        {
            string parentIdFieldName = string.Empty;
            string parentIdField = string.Empty;

            // The parent's key comes from its "idfld" record attribute. If that attribute is
            // missing, GetIdField throws.
            parentIdField = CRMFieldName(SOAPTransactionHelper.GetIdField(parentTransaction, true));
            parentIdFieldName = parentIdField;

            // The parent record must already carry its id field, otherwise the child cannot be
            // linked and the import fails.
            recordfield idField = FieldByName(parentRecord, parentIdField);
            if (idField == null)
            {
                throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_PARENT_ID_FLD_UNDEFINED, parentIdField, parentRecord.entityname), string.Empty);
            }

            // An existing child field is overwritten with the parent's id. Otherwise the id is
            // added as an integer field.
            recordfield childField = FieldByName(fields, parentIdFieldName);
            if (childField == null)
            {
                childField = CreateField(parentIdFieldName, IntManFieldTypeEnum.Integer, idField.value, 0);
                fields.Add(childField);
            }
            else
            {
                childField.value = idField.value;
            }
        }



        /// <summary>
        /// Builds a child's foreign key name from the prefix of the child field with id 0 and the
        /// parent's stripped id field. A child field "addr_x" and a parent idfld "comp_companyid"
        /// give "addr_companyid".
        /// </summary>
        public static string RecordParentFieldName(Transaction child, Transaction parent)
        {
            string parentIdFieldName = string.Empty;
            string parentIdField = string.Empty;

            //
            // get the name of the first field within the child.  it is the parent id foreign key
            //

                parentIdField = CRMFieldName(SOAPTransactionHelper.GetIdField(parent, true));
                parentIdFieldName = CRMEntityPrefix(child.Definition.FieldById(0).Name) + "_" + parentIdField;

            return parentIdFieldName;
        }



        /// <summary>
        /// Child records sit in one field named after the nested entity with type crmrecord. New
        /// children are appended to any already there. An empty list leaves the parent unchanged
        /// and adds no empty field.
        /// </summary>
        public static void AddNestedRecord(crmrecord parent, string nestedEntityName, List<crmrecord> records)
        {
            if (records.Count > 0)
            {
                recordfield recordsField = FieldByName(parent, nestedEntityName);
                if (recordsField != null)
                {
                    if (recordsField.records != null)
                    {
                        List<crmrecord> existingRecords = new List<crmrecord>(recordsField.records);
                        existingRecords.AddRange(records);
                        recordsField.records = existingRecords.ToArray();
                    }
                    else
                    {
                        recordsField.records = records.ToArray();
                    }
                }
                else
                {
                    recordfield newField = new recordfield();
                    newField.name = nestedEntityName;
                    newField.type = crmrecordtype.crmrecord;
                    newField.typeSpecified = true;
                    newField.records = records.ToArray();
                    AddFieldToCRMRecord(parent, newField);
                }
            }
        }

        /// <summary>
        /// Returns true if the Id value is valid i.e. not null, empty or 0
        /// </summary>
        /// <param name="idValue"></param>
        /// <returns></returns>
        public static bool IsIdValueValid(object idValue)
        {
            // Null, an empty string and exactly "0" count as no id. "00" or " " still pass.
            return (idValue != null &&
                    !String.IsNullOrEmpty(idValue.ToString()) &&
                    idValue.ToString() != "0");
        }


        /// <summary>
        /// Return the id field name or raise an exception if it not a valid field - only for transactions with SOAP 6.6+
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public static string GetIdField(Transaction transaction, bool throwOnFail)
        {
            // "idfld" is the custom record attribute offered by the metadata extender. When
            // throwOnFail is false, an empty or null result is returned to the caller.
            var idField = transaction.Definition.RecordAttributeByName("idfld");
            if (throwOnFail && String.IsNullOrEmpty(idField))
            {
                throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_ID_FLD_UNDEFINED, transaction.TransactionId),String.Empty);
            }
            return idField;
        }


        /// <summary>
        ///		Returns a <see cref="recordfield"/> by the specified field name if found
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static recordfield FieldByName(crmrecord record, string fieldName)
        {
            // The first match wins and the comparison is case-sensitive. Names are compared in
            // their CRM form without the prefix.
            foreach (recordfield field in record.records)
            {
                if (field.name == fieldName)
                {
                    return field;
                }
            }
            return null;
        }


        /// <summary>
        ///		Returns a <see cref="recordfield"/> by the specified field name if found
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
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
        ///		Sets the value of the specified field
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="fieldType"></param>
        public static void SetDefaultValueToField(crmrecord record, string fieldName, object defaultValue, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            // The default is applied only when the field is absent, so a mapped value is never
            // replaced.
            recordfield field = FieldByName(record, SOAPTransactionHelper.CRMFieldName(fieldName));
            if (field == null) // when updating existing only set new values
            {
                AddFieldToCRMRecord(record, SOAPTransactionHelper.CreateField(fieldName, fieldType, defaultValue, maxLengthString));
            }
        }

        /// <summary>
        ///		Sets the value of the specified field
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="fieldType"></param>
        public static void SetValueToField(crmrecord record, string fieldName, object value, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            // The lookup uses the stripped name, so "comp_name" and "name" address the same field.
            recordfield field = FieldByName(record, CRMFieldName(fieldName));
            if (field == null)
            {
                AddFieldToCRMRecord(record, CreateField(fieldName, fieldType, value, maxLengthString));
            }
            else
            {
                SetValueToField(field, value, fieldType, maxLengthString);
            }
        }


        /// <summary>
        ///     Perform SOAP Service for record update
        /// </summary>
        /// <param name="sessionHeader"></param>
        /// <param name="webservice"></param>
        /// <param name="entityId"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public static updaterecordResponse UpdateSageCRMRecord(SessionHeader sessionHeader, WebServiceSoapPort webservice, string entityId, crmrecord record)
        {
            if (TraceWriter.Trace)
            {
                TraceWriter.WriteTrace(OutputCRMRecord("Updating",record));
            }
            // Each call sends exactly one record, wrapped in an array.
            return webservice.updaterecord(new updaterecordRequest(sessionHeader, entityId, new ewarebase[] { record }));
        }

        /// <summary>
        ///     Perform SOAP service for record insert
        /// </summary>
        /// <param name="sessionHeader"></param>
        /// <param name="webservice"></param>
        /// <param name="entityId"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public static addrecordResponse InsertSageCRMRecord(SessionHeader sessionHeader, WebServiceSoapPort webservice, string entityId, crmrecord record)
        {
            if (TraceWriter.Trace)
            {
                TraceWriter.WriteTrace(OutputCRMRecord("Inserting",record));
            }
            return webservice.addrecord(new addrecordRequest(sessionHeader, entityId, new ewarebase[] { record }));
        }

        /// <summary>
        ///     Perform a delete request
        /// </summary>
        /// <param name="sessionHeader"></param>
        /// <param name="webservice"></param>
        /// <param name="entityId"></param>
        /// <param name="recordIds"></param>
        /// <returns></returns>
        public static deleteResponse DeleteEntry(SessionHeader sessionHeader, WebServiceSoapPort webservice, string id, string idField, string entityId)
        {
            return DeleteEntry(sessionHeader, webservice, new List<string> { id }, idField, entityId);
        }


        /// <summary>
        ///     Perform SOAP service for record deletion
        /// </summary>
        /// <param name="sessionHeader"></param>
        /// <param name="webservice"></param>
        /// <param name="entityId"></param>
        /// <param name="recordIds"></param>
        /// <returns></returns>
        public static deleteResponse DeleteEntry(SessionHeader sessionHeader, WebServiceSoapPort webservice, List<string> recordIds, string idField, string entityId)
        {
            if (TraceWriter.Trace)
            {
                foreach (string recordId in recordIds)
                {
                    TraceWriter.WriteTrace(String.Format("Deleting - Entity - {0} - Field {1} - Value {2}", entityId,idField,recordId));
                }
            }

            List<crmid> ids = new List<crmid>(recordIds.Count);
            foreach (string idStr in recordIds)
            {
                // Ids are sent as integers, so each string must convert through
                // Converter.ConvertTo<int>. idField appears only in the trace and is not part of
                // the request.
                ids.Add(new crmid { crmid1 = Converter.ConvertTo<int>(idStr) });
            }

            crmid[] deleteRecords = ids.ToArray();
      
            return webservice.delete(new deleteRequest(sessionHeader, entityId, deleteRecords));
        }


        private static string OutputCRMRecord(string action, crmrecord record)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(action + " - Entity - " + record.entityname);
            foreach (recordfield field in record.records)
            {
                builder.Append(String.Format(" | Field - {0} Value - {1}", field.name, field.value));
            }
            return builder.ToString();
        }


        /// <summary>
        /// Maps platform field types to CRM wire types and text values. A null value fails on
        /// ToString in every branch.
        /// </summary>
        private static void SetValueToField(recordfield field, object value, IntManFieldTypeEnum fieldType, int maxLengthString)
        {
            switch (fieldType)
            {
                case IntManFieldTypeEnum.Integer:
                    field.type = crmrecordtype.integer;
                    field.value = value.ToString();
                    break;
                case IntManFieldTypeEnum.Decimal:
                    field.type = crmrecordtype.@decimal;
                    field.value = value.ToString();
                    break;
                case IntManFieldTypeEnum.Date:
                    field.type = crmrecordtype.datetime;
                    // The value is parsed with the current culture, converted from local time to UTC
                    // and written with a "Z" suffix.
                    field.value = DateTime.Parse(value.ToString()).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                    break;
                case IntManFieldTypeEnum.Boolean:
                    field.type = crmrecordtype.@string;
                    // The CRM receives booleans as the strings "Y" or "N". Any text bool.TryParse
                    // rejects, such as "1" or "yes", becomes "N".
                    bool boolVal = false;
                    bool.TryParse(value.ToString(), out boolVal);
                    field.value = boolVal ? "Y" : "N";
                    break;
                default:
                    field.value = value.ToString();
                    break;
            }
        }
    }
}

/*
 * Collects the field values for one Salesforce record into a dictionary and reports failed
 * transactions to the audit controller. InitialiseObject must run before any SetField, because
 * until then the dictionary is null. FinaliseObject hands back that same dictionary, and the next
 * InitialiseObject replaces it.
 */
using Pelrobex.JobDefinition;
using System;
using System.Collections;
using System.Collections.Generic;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Salesforce
{
    public class ImportHelper
    {
        private TransformDefinition _tfmDef;
        private ForceClient _client;

        private IDictionary<string, object> _fields;

        /// <summary>
        /// The client is stored but no member of this class calls it.
        /// </summary>
        public ImportHelper(TransformDefinition tfmDef, ITransformAuditController _auditController, ForceClient client)
        {
            _tfmDef = tfmDef;
            _client = client;
            AuditController = _auditController;
        }

        public ITransformAuditController AuditController { get; private set; }

        public void InitialiseObject()
        {
            _fields = new Dictionary<string, object>();
        }


        public void SetField(string fieldName, Transaction transaction)
        {
            // Only fields that exist on the transaction, are set and do not hold an ArrayList are
            // copied across.
            if (CanFieldBeSet(transaction, fieldName))
            {
                SetField(fieldName, transaction.GetValue<string>(fieldName));
            }
        }

        public void SetField(string fieldName, string value)
        {
            // Null or empty values are skipped, so the field is left out of the payload rather
            // than sent blank. A repeated fieldName makes Dictionary.Add throw.
            if (string.IsNullOrEmpty(value)) return;
            _fields.Add(fieldName, value);
        }

        public IDictionary<string, object> FinaliseObject()
        {
            return _fields;
        }

        private bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            bool set = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
            if (set)
            {
                var value = transaction.GetValue(fieldName);
                // An ArrayList holds several values, which cannot be stored as one field value, so
                // that field is not set.
                set = !(value is ArrayList);
            }
            return set;
        }

        public void SetUserDefinedFields(object appObject, Transaction transaction)
        {
            throw new NotImplementedException("SetUserDefinedFields");
        }

        public bool IsExisting(Transaction transaction)
        {
            string id = transaction.GetValueNullReturn("Id") as string;
            // A record counts as existing when its Id field holds a non-empty string; a missing Id
            // counts as new.
            return string.IsNullOrEmpty(id) ? false : true;
        }

        public void LogError(Transaction transaction, Exception ex)
        {
            var errorMsg = this.GetErrorMessage(ex);
            // The exception's type name becomes the ResultCode, and the reason is built by
            // GetErrorMessage.
            AuditController.OnError(_tfmDef.TransformId, new List<Pelrobex.Log.Model.ErrorEntry> { new Pelrobex.Log.Model.ErrorEntry { ErrorReason = errorMsg, ResultCode = ex.GetType().Name } }, transaction);
        }

        private string GetErrorMessage(Exception Ex)
        {
            string message = string.Empty;
            if (Ex is AggregateException)
            {
                AggregateException agg = (AggregateException)Ex;
                // Only the first level of inner exceptions is read, each message ending with a
                // newline, so nested aggregates show only their own summary message.
                foreach (Exception innerEx in agg.InnerExceptions)
                {
                    message += innerEx.Message + Environment.NewLine;
                }
                return message;
            }
            return Ex.Message;

        }
    }
}

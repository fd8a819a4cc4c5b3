/*
 * Serves as a base transaction handler that writes transactions as compact JSON into an in-memory
 * buffer, which Result returns as text. The protected Writer and WriteField let derived classes
 * emit a record's properties, with each value's CLR type chosen by its Salesforce field type.
 * GetTransaction adds an audit "process" event for each transaction it returns.
 * OnProcessTransaction gives each accepted transaction without a reference id one built from the
 * batch tag and the current transaction count, so a later response can be matched back to it. The
 * ProcessParent and ProcessChild overrides are empty. Disposing the handler disposes the writer.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.JobDefinition;
using System;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class JSONWriterTransactionHandler : AbstractTransactionHandler, IDisposable
    {
        private readonly StringBuilder _sb;
        private bool _isDisposed = false;
        public string BatchTag { get; }
        public JsonTextWriter Writer { get; }

        public string Result => _sb.ToString();

        public JSONWriterTransactionHandler(IForceClient client, string batchTag, eERPUpdateOperation updateOp, int maximumTransactions, int maximumObjects, bool hierarchichal)
            : base(client, updateOp, maximumTransactions, maximumObjects, hierarchichal)
        {
            // When no batch tag is given, a random six-character tag is used so that generated
            // reference ids still have a prefix.
            BatchTag = batchTag ?? RandomUtils.RandomString(6, false);
            _sb = new StringBuilder();
            // The writer writes straight into _sb, so Result shows everything written so far, with
            // no separate copy step.
            Writer = new JsonTextWriter(new StringWriter(_sb));
            Writer.Formatting = Formatting.None;
        }

        /// <summary>
        /// Writes the property name first and then the value, converted according to the field's
        /// Salesforce type. For example, currency is read as decimal and date is read as DateTime.
        /// </summary>
        protected void WriteField(Transaction transaction, TransformRecordField fldDef, FieldSmall field)
        {

            try
            {
                Writer.WritePropertyName(fldDef.Name);
                switch (field.type)
                {
                    case FieldType.id:
                    case FieldType.reference:
                    case FieldType.@string:
                    case FieldType.picklist:
                    case FieldType.multipicklist:
                    case FieldType.combobox:
                    case FieldType.base64:
                    case FieldType.textarea:
                    case FieldType.phone:
                    case FieldType.url:
                    case FieldType.email:
                    case FieldType.encryptedstring:
                        Writer.WriteValue(transaction.GetValue<string>(fldDef.Name));
                        break;
                    // Both date and datetime are written as DateTime values. The JSON writer
                    // decides how the value is formatted.
                    case FieldType.date:
                    case FieldType.datetime:
                        Writer.WriteValue(transaction.GetValue<DateTime>(fldDef.Name));
                        break;
                    case FieldType.time:
                        Writer.WriteValue(transaction.GetValue<TimeSpan>(fldDef.Name));
                        break;
                    case FieldType.boolean:
                        Writer.WriteValue(transaction.GetValue<bool>(fldDef.Name));
                        break;
                    case FieldType.percent:
                    case FieldType.currency:
                        Writer.WriteValue(transaction.GetValue<decimal>(fldDef.Name));
                        break;
                    case FieldType.@int:
                        Writer.WriteValue(transaction.GetValue<int>(fldDef.Name));
                        break;
                    case FieldType.@double:
                        Writer.WriteValue(transaction.GetValue<double>(fldDef.Name));
                        break;
                    default:
                        // Unlisted types raise InvalidOperationException, which the
                        // FormatException handler below does not catch.
                        throw new InvalidOperationException($"Failed to write field [{fldDef.Name}], cannot write type [{field.type}]");
                }
            }
            catch (FormatException ex)
            {
                // A value that cannot be converted to the expected type is reported as a
                // SalesforceException that names the failing field.
                throw new SalesforceException(string.Format(SalesforceRsrc.EXCEPTION_FIELD_CONVERSION, fldDef.Name, ex.Message), string.Empty, string.Empty);
            }
        }

        protected override Transaction GetTransaction(TransactionIterator transactionIterator, ITransformAuditController auditController)
        {
            Transaction transaction = base.GetTransaction(transactionIterator, auditController);
            auditController.OnProcess(TransformDef.TransformId, transaction);
            return transaction;
        }

        protected override bool OnProcessTransaction(Transaction transaction)
        {

            bool result = base.OnProcessTransaction(transaction);

            // A reference id is added only when the base class accepted the transaction and none
            // is set yet. For example, tag "Ab3xQz" and count 3 give "Ab3xQz3".
            if (string.IsNullOrWhiteSpace((string)transaction.GetTransactionAttribute(REFERENCE_ID)) && BatchTag != null && result)
            {
                transaction.SetTranAttribute(REFERENCE_ID, $"{BatchTag}{CurrentTransactionCount}");
            }

            return result;

        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            // do nothing but keep signature
        }


        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            // do nothing but keep signature;
        }

        #region DISPOSABLE

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing, and the writer is disposed only
        /// when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ((IDisposable)Writer).Dispose();
                }

                _isDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// This is an explicit interface implementation, so Dispose is reached only through
        /// IDisposable, such as in a using block.
        /// </summary>
        void IDisposable.Dispose() => Dispose(true);
    }
}

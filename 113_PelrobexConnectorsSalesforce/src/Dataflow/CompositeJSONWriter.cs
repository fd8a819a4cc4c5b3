/*
 * Builds the JSON body of a Salesforce Composite API request from a set of transactions. Process
 * stores the caller's error action, hands the state to the base ProcessState and returns the base
 * Result. The overrides write the header with allOrNone and an open compositeRequest array
 * (BeforeParents), one sub-request per parent or child transaction, and the footer that closes
 * both (AfterParents). Each sub-request is a POST when the record has no set Id and a PATCH to
 * that Id when it does. A child points at its parent either by the parent's saved Id or by the
 * parent's referenceId.
 */
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Linq;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class CompositeJSONWriter : JSONWriterTransactionHandler
    {
        private const string ID_FIELD = "Id";
        /// <summary>
        /// Passed to the base constructor, together with Int32.MaxValue, as the first of its two
        /// numeric limits.
        /// </summary>
        private static readonly int MAXIMUM_TRANSACTION_COUNT = 25;
        /// <summary>
        /// Read by BeforeParents when it writes allOrNone, so Process must set it before the header
        /// is written; until then it holds the enum's default value.
        /// </summary>
        private eTransformErrorAction _errorAction;
        private ITransformAuditController _auditController;
        private readonly IForceClient _client;
        private readonly bool _isHierarchichal;

        public CompositeJSONWriter(IForceClient client, eERPUpdateOperation updateOp, bool hierarchichal, string batchTag = null) :
            base(client, batchTag, updateOp, MAXIMUM_TRANSACTION_COUNT, Int32.MaxValue, hierarchichal)
        {
            _client = client;
            _isHierarchichal = hierarchichal;
        }

        /// <summary>
        /// Both fields are assigned before ProcessState so that the header written during
        /// processing sees this call's error action; the returned text is whatever the base has
        /// gathered in Result.
        /// </summary>
        public string Process(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description, ITransformAuditController auditController, eTransformErrorAction errAction)
        {
            _errorAction = errAction;
            _auditController = auditController;
            ProcessState(state, description, auditController);
            return Result;
        }

        protected override void BeforeParents(DescribeSObjectResultSmall descripton)
        {
            // Header
            Writer.WriteStartObject();
            Writer.WritePropertyName("allOrNone");
            // Hierarchical batches always send allOrNone true, so a failing sub-request rolls back
            // the whole composite request, including parents that their children reference;
            // otherwise only the abort error action asks for that.
            if (_isHierarchichal)
            {
                Writer.WriteValue(true);
            }
            else
            {
                Writer.WriteValue(_errorAction == eTransformErrorAction.eTransformErrorActionAbort ? true : false);
            }

            // Composite Data
            Writer.WritePropertyName("compositeRequest");
            Writer.WriteStartArray();
        }

        protected override void AfterParents()
        {
            // Footer
            Writer.WriteEndArray();
            Writer.WriteEndObject();
        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            WriteObject(parent, description);
        }

        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            // Without a saved parent Id the child refers to the parent's reference in the same batch
            // instead of to a saved record.
            String parentId = parent.HasField(ID_FIELD) && parent.IsFieldSet(ID_FIELD) ? parent.GetValue<string>(ID_FIELD) : String.Format("@{{{0}.id}}", parent.GetTransactionAttribute(REFERENCE_ID));
            // relationship.field names the lookup field on the child that receives parentId in the
            // child's body.
            WriteObject(child, description, relationship.field, parentId);
        }

        private void WriteObject(Transaction transaction, DescribeSObjectResultSmall description, string referenceField = "", string parentId = "")
        {
            // Every sub-request carries this attribute as its referenceId, and ProcessChild builds
            // its @{...} links from the same attribute on the parent.
            string referenceId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();

            StartObject(transaction, referenceId, description.name);

            WriteBody(transaction, referenceField, description, parentId);

            // Local object end
            Writer.WriteEndObject();
        }

        private void StartObject(Transaction transaction, string referenceId, string objectName)
        {
            bool isInsert = transaction.Definition.ParentRecordId == String.Empty;
            // A set Id means the record already exists. Example: an Account with Id "001A" gives
            // PATCH .../sobjects/Account/001A, and one without an Id gives POST
            // .../sobjects/Account/.
            bool hasID = transaction.HasField(ID_FIELD) && transaction.IsFieldSet(ID_FIELD);
            string id = hasID ? (string)transaction.GetValueNullReturn(ID_FIELD) : String.Empty;

            // Local object start
            Writer.WriteStartObject();
            Writer.WritePropertyName("method");
            Writer.WriteValue(hasID ? "PATCH" : "POST");
            // URL includes Object type name and ID (if describing an update).
            Writer.WritePropertyName("url");
            Writer.WriteValue(String.Concat("/services/data/v41.0/sobjects/", objectName, "/", id));
            Writer.WritePropertyName(REFERENCE_ID);
            Writer.WriteValue(referenceId);
        }

        private void WriteBody(Transaction transaction, string referenceField, DescribeSObjectResultSmall description, string parentId)
        {
            // Uses the same test as StartObject, so the method in the header and the fields in the
            // body agree on whether this is an update or an insert.
            bool isUpdate = transaction.HasField(ID_FIELD) && transaction.IsFieldSet(ID_FIELD);

            // Write object body
            this.Writer.WritePropertyName("body");
            this.Writer.WriteStartObject();

            // Write reference field
            if (!String.IsNullOrWhiteSpace(referenceField) && !isUpdate)
            {
                this.Writer.WritePropertyName(referenceField);
                if (String.IsNullOrWhiteSpace(parentId))
                {
                    // ProcessChild always passes the saved Id or the parent's own reference, so this
                    // fallback to the first sub-request's reference, such as "@{Tag1.id}" when
                    // BatchTag is "Tag", is not reached from it.
                    this.Writer.WriteValue(String.Format("@{{{0}{1}.id}}", this.BatchTag, 1));
                }
                else
                {
                    this.Writer.WriteValue(parentId);
                }
            }

            // Write Local Field Definition 
            foreach (TransformRecordField fldDef in transaction.Definition)
            {
                if (ShouldWriteField(fldDef, description, isUpdate))
                {
                    if (transaction.HasField(fldDef.Name) && transaction.IsFieldSet(fldDef.Name))
                    {
                        // Get Description and check the field can be updated or created.
                        FieldSmall fld = description.fields.SingleOrDefault(f => f.name == fldDef.Name);
                        if (fld != null)
                        {
                            WriteField(transaction, fldDef, fld);
                        }
                    }
                }

            }

            // Write Local Object End
            this.Writer.WriteEndObject();
        }

        /// <summary>
        /// Rejects the error and warning message system fields and any field the description does
        /// not list. On update it also rejects fields not marked updateable, and rejects Id because
        /// it already sits in the URL. On insert every other described field passes. Names must
        /// match exactly, with case.
        /// </summary>
        private bool ShouldWriteField(TransformRecordField fldDef, DescribeSObjectResultSmall description, bool isUpdate)
        {
            if (fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG || fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG)
                return false;
            else if (!description.fields.Any(f => f.name == fldDef.Name))
                return false;
            else if (isUpdate && !description.fields.Any(f => f.name == fldDef.Name && f.updateable == true))
                return false;
            else if (isUpdate && fldDef.Name == ID_FIELD)
                return false;
            else
                return true;
        }
    }
}

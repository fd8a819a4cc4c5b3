/*
 * Serialises transactions as nested JSON of the form {"records":[{"attributes":{type,
 * referenceId}, fields..., relationshipName:{"records":[...]}}]}. The base handler walks the
 * iterator state in ProcessState and calls the overridden hooks. This class only opens and closes
 * JSON objects and arrays in them. The output nests correctly only if the hooks run parent,
 * before-children, each child, after-children, then after-parent. The limits of 200 transactions
 * and 5 object classes are passed to the base handler.
 */
using System.Linq;
using Newtonsoft.Json;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class TreeJSONWriter : JSONWriterTransactionHandler
    {
        private const int MAXIMUM_TRANSACTION_COUNT = 200;
        private const int MAXIMUM_OBJECT_CLASS_COUNT = 5;
        private const string ID_FIELD = "Id";

        private readonly System.Collections.Generic.Dictionary<string, ChildRelationshipSmall> _relationships;
        /// <summary>
        /// Caches each child object's describe result, keyed by object name, so that Describe is
        /// called only once per child type for each writer instance.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, DescribeSObjectResultSmall> _descriptions;

        /// <summary>
        /// Set by Process and used for every parent in place of the description argument the hook
        /// receives.
        /// </summary>
        private DescribeSObjectResultSmall _description;
        /// <summary>
        /// The relationship most recently accepted by ShouldProcessChildRecord. ProcessChild reads
        /// its child object name for the type attribute.
        /// </summary>
        private ChildRelationshipSmall _relationship;

        public TreeJSONWriter(
            IForceClient client,
            eERPUpdateOperation updateOp,
            string batchTag = null,
            bool hierarchichal = false)
            : base(client, batchTag, updateOp, MAXIMUM_TRANSACTION_COUNT, MAXIMUM_OBJECT_CLASS_COUNT, hierarchichal)
        {
            _relationships = new System.Collections.Generic.Dictionary<string, ChildRelationshipSmall>();

            _descriptions = new System.Collections.Generic.Dictionary<string, DescribeSObjectResultSmall>();
        }

        /// <summary>
        /// Wraps the whole walk in {"records":[ ... ]} and returns the text the base handler has
        /// built up.
        /// </summary>
        public string Process(
            TransactionIterator.IteratorState state,
            DescribeSObjectResultSmall description,
            ITransformAuditController auditController)
        {
            _description = description;
            
            Writer.WriteStartObject();
            StartRecordArray(Writer);
            ProcessState(state, description, auditController);
            EndRecordArray(Writer);    
            Writer.WriteEndObject();

            return Result;
        }

        /// <summary>
        /// The parent object is left open so that child relationships can be written as its
        /// properties. AfterParent closes it.
        /// </summary>
        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            Writer.WriteStartObject();
            WriteAttributes(Writer, _description.name, parent);
            WriteFields(Writer, parent, _description);
        }

        protected override void AfterParent()
        {
            Writer.WriteEndObject();
        }

        /// <summary>
        /// Opens "relationshipName":{"records":[. AfterChildren closes the array and then the
        /// object.
        /// </summary>
        protected override void BeforeChildren(ChildRelationshipSmall relationship)
        {
            Writer.WritePropertyName(relationship.relationshipName); 
            Writer.WriteStartObject();
            StartRecordArray(Writer);
        }

        /// <summary>
        /// Always returns true. Its work is to describe the child type on first sight and to record
        /// the relationship for ProcessChild.
        /// </summary>
        protected override bool ShouldProcessChildRecord(ChildRelationshipSmall relationship)
        {
            if(!_descriptions.ContainsKey(relationship.childSObject))
            {
                _descriptions.Add(relationship.childSObject, _forceClient.Describe(relationship.childSObject));
            }

            _relationship = relationship;

            return true;
        }
        
        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            Writer.WriteStartObject();            
            WriteAttributes(Writer, _relationship.childSObject, child);
            WriteFields(Writer, child, description);
            Writer.WriteEndObject();
        }

        protected override void AfterChildren(ChildRelationshipSmall relationship = null)
        {
            EndRecordArray(Writer);    
            Writer.WriteEndObject();    
        }

        private void StartRecordArray(JsonWriter writer)
        {
            writer.WritePropertyName("records");
            writer.WriteStartArray();
        }

        private void EndRecordArray(JsonWriter writer)
        {
            writer.WriteEndArray();
        }

        /// <summary>
        /// A field is written only when it passes ShouldWriteField, is present and set on the
        /// transaction, and appears in the describe result. Unknown fields are skipped silently.
        /// </summary>
        private void WriteFields(JsonWriter writer, Transaction transaction, DescribeSObjectResultSmall description)
        {
            bool update = transaction.HasField(ID_FIELD) && transaction.IsFieldSet(ID_FIELD);

            foreach(var fldDef in transaction.Definition)
            {
                if(ShouldWriteField(fldDef, description))
                {
                    if(transaction.HasField(fldDef.Name) && transaction.IsFieldSet(fldDef.Name))
                    {
                        FieldSmall fldSmall = description.fields.SingleOrDefault(f => f.name == fldDef.Name);

                        if(fldSmall != null)
                        {
                            WriteField(transaction, fldDef, fldSmall);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes {"type":..., "referenceId":...}. The reference id comes from the transaction's
        /// attribute, so each record's reply can be matched back to it.
        /// </summary>
        private void WriteAttributes(JsonWriter writer, string type, Transaction transaction)
        {
            writer.WritePropertyName("attributes");
            writer.WriteStartObject();
            
            writer.WritePropertyName("type");
            writer.WriteValue(type);

            writer.WritePropertyName(REFERENCE_ID);
            string refId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();
            writer.WriteValue(refId.ToString());

            writer.WriteEndObject();
        }

        /// <summary>
        /// Excludes the system error and warning fields, Id, and any field described as not
        /// createable. A field missing from the description passes here but is dropped later in
        /// WriteFields.
        /// </summary>
        private bool ShouldWriteField(TransformRecordField fldDef, DescribeSObjectResultSmall description)
        {
            if(fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG ||
                fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG)
                    return false;
            
            if(fldDef.Name == ID_FIELD)
                return false;

            if(description.fields.Any(f => f.name == fldDef.Name && !f.createable))
                return false;
            
            return true;
        }

    }
}

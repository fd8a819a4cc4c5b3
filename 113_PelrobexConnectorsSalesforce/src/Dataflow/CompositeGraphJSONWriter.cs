/*
 * Writes one Salesforce composite graph request body for a batch of parent and child transactions.
 * Process stores the error action and audit controller and runs the inherited ProcessState, then
 * returns the accumulated Result. The overridden hooks open a single graph, add one subrequest per
 * transaction (POST, PATCH or DELETE), then close the JSON. In implicit-synchronise mode, the
 * first updated child of each existing parent triggers a SOQL query for that parent's current
 * child ids. Ids that the batch mentions are struck off the list, and AfterParents appends DELETE
 * subrequests for the ids that remain.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class CompositeGraphJSONWriter : JSONWriterTransactionHandler
    {
        /// <summary>
        /// Passed to the base constructor as the transaction limit for one request body.
        /// </summary>
        private static readonly int MAXIMUM_TRANSACTION_COUNT = 500;
        private const string ID_FIELD = "Id";
        /// <summary>
        /// Name of the system flag field that marks a transaction for deletion.
        /// </summary>
        private static string DELETE_FIELD = GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN;

        private eTransformErrorAction _errorAction;
        private ITransformAuditController _auditController;

        /// <summary>
        /// Synchronise-mode state shared across the hooks. _parentId and _childId hold object names
        /// taken from description.name, not record ids. _childIds gathers existing child record ids
        /// for the whole request and is cleared in BeforeParents.
        /// </summary>
        private JObject _syncObject;
        private string _parentId;
        private string _childId;
        private List<string> _childIds = new List<string>();
        private bool _atFirstChild = true;

        private readonly bool _isHierarchichal;
        private readonly bool _isSynchUpdate;

        public CompositeGraphJSONWriter(IForceClient client,
            eERPUpdateOperation updateOp,
            bool hierarchichal, string batchTag = null)
            : base(client, batchTag, updateOp, MAXIMUM_TRANSACTION_COUNT, int.MaxValue, hierarchichal)
        {
            _isHierarchichal = hierarchichal;
            // Equality test, so only the exact eSynchroniseImplicit value turns on child pruning.
            _isSynchUpdate = updateOp == eERPUpdateOperation.eSynchroniseImplicit;
        }

        public string Process(TransactionIterator.IteratorState state,
            DescribeSObjectResultSmall description,
            ITransformAuditController auditController,
            eTransformErrorAction errAction)
        {
            _errorAction = errAction;
            _auditController = auditController;
            ProcessState(state, description, auditController);
            return Result;
        }

        /// <summary>
        /// Opens {"graphs":[{"graphId":"1","compositeRequest":[ so that every subrequest lands in
        /// one graph. AfterParents must close these four levels.
        /// </summary>
        protected override void BeforeParents(DescribeSObjectResultSmall descripton)
        {
            _childIds.Clear();
            Writer.WriteStartObject();
            Writer.WritePropertyName("graphs");
            Writer.WriteStartArray();
            Writer.WriteStartObject();
            Writer.WritePropertyName("graphId");
            Writer.WriteValue("1");
            Writer.WritePropertyName("compositeRequest");
            Writer.WriteStartArray();
        }

        protected override void AfterParents()
        {
            if (_isSynchUpdate)
            {
                // Delete subrequests get reference ids BatchTag plus a counter from 5000. For
                // example, a BatchTag of "B" gives "B5000", "B5001" and so on.
                int seq = 5000;
                foreach (var id in _childIds)
                {
                    Writer.WriteStartObject();
                    Writer.WritePropertyName("method");
                    Writer.WriteValue("DELETE");
                    Writer.WritePropertyName("url");
                    // Every leftover id is sent under _childId, the child object name recorded at
                    // the most recent query.
                    Writer.WriteValue("/services/data/v52.0/sobjects/" + _childId + "/" + id);
                    Writer.WritePropertyName(REFERENCE_ID);
                    Writer.WriteValue(string.Format("{0}{1}", BatchTag, seq++));

                    Writer.WriteEndObject();
                }
            }
            
            Writer.WriteEndArray();
            Writer.WriteEndObject();
            Writer.WriteEndArray();
            Writer.WriteEndObject();
        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            if(_isSynchUpdate)
            {
                // Resetting the flag makes the next updated child of this parent run a fresh query
                // for its existing children.
                _atFirstChild = true;
                _parentId = description.name;
            }

            WriteObject(parent, description);
        }

        protected override void ProcessChild(Transaction parent, Transaction child,
            ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            // Empty when the parent has no Id yet, which is an insert in the same graph. WriteBody
            // then links the child through the parent's reference id instead.
            string parentId = parent.HasField(ID_FIELD) && parent.IsFieldSet(ID_FIELD) ? parent.GetValue<string>(ID_FIELD) : string.Empty;

            WriteObject(child, description, relationship.field, parentId);
        }

        private void WriteObject(Transaction transaction, DescribeSObjectResultSmall description,
            string referenceField = "", string parentId = "")
        {
            string referenceId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();
            bool isUpdate = transaction.HasField(ID_FIELD) && transaction.IsFieldSet(ID_FIELD);
            bool isDelete = transaction.HasField(DELETE_FIELD) &&
                            transaction.IsFieldSet(DELETE_FIELD) && transaction.GetValue<bool>(DELETE_FIELD);
            // True only for a child whose parent already has an Id, so children of new parents are
            // never tracked for pruning.
            var relationship = parentId != string.Empty;

            //do this for the synch write - store off the lists of ids of all the children
            if (_isSynchUpdate && isUpdate && relationship)
            {
                if (_atFirstChild)
                {
                    //store off the child nodes from an inital query
                    var parentName = transaction.ParentTransaction.Definition.RecordId;
                    var childName = transaction.Definition.RecordId;
                    // Selects the parent row together with a subquery of child ids. For example,
                    // child Contacts under parent Account gives "SELECT id, (SELECT id FROM
                    // Contacts) FROM Account WHERE Id = '...'". The parent id is escaped before it
                    // is placed in the quoted literal.
                    var clientQuery = "SELECT id, (SELECT id FROM " + childName + ") FROM " + _parentId + " WHERE Id = '" + EscapeSoql(parentId) + "'";
                    var str = client.Query(clientQuery);
                    // If the query returns null, this parent contributes no existing children.
                    _syncObject = str != null ? JObject.Parse(str) : null;
                    // Reads records[0][childName].records[*].Id. A null query result or any
                    // missing level adds nothing, rather than throwing.
                    _childIds.AddRange(_syncObject?["records"]?.FirstOrDefault()?[childName]?["records"]?.Select(c => c[ID_FIELD].ToString())?.ToList() ?? new List<string>());
                    _childId = description.name;
                    _atFirstChild = false;
                }

                var recordId = transaction.GetValue<string>(ID_FIELD);
                // A child that is present in the batch is kept in Salesforce, so its id leaves the
                // delete list. List.Remove drops only the first match.
                _childIds.Remove(recordId);
            }
            
            // StartObject opens the subrequest object. The WriteEndObject below closes it, whether
            // or not a body was written.
            StartObject(transaction, referenceId, description.name,
                isUpdate, isDelete);

            if (!isDelete)
            {
                WriteBody(transaction, referenceField, description, parentId);
            }

            Writer.WriteEndObject();
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslash added before each quote is not doubled
        /// again. For example, O'Brien becomes O\'Brien. A null value gives null.
        /// </summary>
        private static string EscapeSoql(string value)
            => value?.Replace("\\", "\\\\").Replace("'", "\\'");

        private void StartObject(Transaction transaction, string referenceId, string objectName,
            bool isUpdate, bool isDelete)
        {
            // On an insert the id is empty, so the url ends in a slash, such as
            // /services/data/v52.0/sobjects/Account/.
            string id = isUpdate ? (string)transaction.GetValueNullReturn(ID_FIELD) : string.Empty;
            // A delete flag takes precedence over an Id when the HTTP method is chosen.
            var method = isDelete ? "DELETE" : isUpdate ? "PATCH" : "POST";
            Writer.WriteStartObject();
            Writer.WritePropertyName("method");
            Writer.WriteValue(method);
            Writer.WritePropertyName("url");
            Writer.WriteValue("/services/data/v52.0/sobjects/" + objectName + "/" + id);

            Writer.WritePropertyName(REFERENCE_ID);
            Writer.WriteValue(referenceId);
        }

        private void WriteBody(Transaction transaction, string referenceField,
            DescribeSObjectResultSmall description, string parentId)
        {
            bool isUpdate = transaction.HasField(ID_FIELD) && transaction.IsFieldSet(ID_FIELD);

            Writer.WritePropertyName("body");
            Writer.WriteStartObject();

            //is update then no reference field and maybe no reference
            if (!string.IsNullOrWhiteSpace(referenceField) && !isUpdate)
            {
                Writer.WritePropertyName(referenceField);
                if (string.IsNullOrWhiteSpace(parentId))
                {
                    // With no known parent id, this points at the response id of the parent's
                    // own subrequest, for example "@{B1.id}" when its reference id is "B1".
                    Writer.WriteValue(string.Format("@{{{0}.id}}", transaction.ParentTransaction.GetTransactionAttribute(REFERENCE_ID)));
                }
                else
                {
                    Writer.WriteValue(parentId);
                }
            }

            // Fields are written in record-definition order. A field must pass ShouldWriteField,
            // be set on the transaction and have an object description entry.
            foreach (var fldDef in transaction.Definition)
            {
                if (ShouldWriteField(fldDef, description, isUpdate))
                {
                    if (transaction.HasField(fldDef.Name) && transaction.IsFieldSet(fldDef.Name))
                    {
                        var fieldDesc = description.fields.FirstOrDefault(f => f.name == fldDef.Name);
                        if (fieldDesc != null)
                        {
                            WriteField(transaction, fldDef, fieldDesc);
                        }
                    }
                }
            }

            Writer.WriteEndObject();
        }

        /// <summary>
        /// Excludes the system error, warning and delete fields, and any field the object
        /// description lacks. On updates it also excludes non-updateable fields and the Id field,
        /// because the Id is already in the url.
        /// </summary>
        private bool ShouldWriteField(TransformRecordField fldDef,
            DescribeSObjectResultSmall description, bool isUpdate)
        {
            if (fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG ||
                fldDef.Name == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG ||
                fldDef.Name == DELETE_FIELD)
            {
                return false;
            }

            if (!description.fields.Any(f => f.name == fldDef.Name))
            {
                return false;
            }

            if (isUpdate && !description.fields.Any(f => f.name == fldDef.Name && f.updateable))
            {
                return false;
            }

            if (isUpdate && fldDef.Name == ID_FIELD)
            {
                return false;
            }

            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Pelrobex.Connectors.SageCRM.Properties;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;

namespace Pelrobex.Connectors.SageCRM
{
    //This class supports the import of data through the SOAP API of SageCRM
    //This API supports inserts and updates and has a more limited set of entities. Also, for this reason the API is slower than SData API.

    internal class SOAPImport : ISageCRMImport
    {
        // Helper class
        private class TransactionMapItem
        {
            /// <summary>
            /// Index in ChildItems of the last child whose relationship is "child". A nested insert
            /// is sent once that child group has been read; -1 means there are no such children.
            /// </summary>
            public int ChildAssociationSplit { get; set; }
            public List<string> ChildItems { get; set; }
            public bool HasFields { get; set; }
        }

        // Private data members
        private readonly SOAPLogon _logon;
        private readonly WebServiceSoapPort _webservice;
        private ITransformAuditController _auditController;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        private readonly Dictionary<string, TransactionMapItem> _transactionProcessMap = new Dictionary<string, TransactionMapItem>();
        private Dictionary<string, string[]> _selectFieldValuesCache = new Dictionary<string, string[]>();
        private bool _isInserting;
        private bool _isUpdating;
        private bool _isSyncing;
        
        // Constructor
        public SOAPImport(SOAPLogon logon)
        {
            _logon = logon;
            _webservice = _logon.WebService;
        }

        //ISageCRMImport Members
        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _auditController = auditController;
            PickListValueCache.Initialise();

            // The SOAP API requires know if a specific record existing in the target system when sending Sage CRM the data to 
            // work out if this is an insert or an update. Although this involves an additional request to check if the record
            // is found as there seemed no way to get Sage CRM to insert or update based on the primary or alternate key. This
            // implementation is only really likely to be used for system element(compaeis) so performance is less of an issue.

            //This extra request could be dealt with with an option and avoided by user trying to ensure most records did share a
            //common primary key choice. Transaction id, were the same as an existing id and updating, rather than inserting 
            //would have the desired effect

            //The ranking is: 
            // - Inserts
            // - Updates
            // - Sync(inserts and updates)

            // Although as you will see in the following code sync(insert and delete children) is very different. 

            _updateOp = updateOperation;
            // The operation is a flag set, so Insert, Update and SyncChild can each be on at the
            // same time.
            _isInserting = ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert);
            _isUpdating = ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate);
            // SyncChild also lets inserts and updates through, and it deletes stored children that
            // are missing from the source.
            _isSyncing = ((_updateOp & eERPUpdateOperation.eSynchroniseImplicit) == eERPUpdateOperation.eSynchroniseImplicit);
        }

        public void CreateTransactions()
        {
            string topTransactionId = string.Empty;
            SystemImport systemImport = null;

            // The map, the pick-list cache and the metadata are built only when there is data.
            // With an empty iterator, systemImport stays null and the read loop below never runs.
            if (!_iterator.EOF)
            {
                // Align the iterator
                _iterator.MoveFirst();
                Transaction trn = _iterator.Item();
                TransformDefinition tfmDef = trn.Definition.TransformDefinition;

                topTransactionId = tfmDef.TopRecordDefinition.RecordId;

                //Some validation tasks, handled here and not in initialisation as the iterator wasn't moved
                //Just most convenient to move it and then not have to move it back!
                CacheTransactionFields(trn);
                DefineTransactionMap(trn.Definition);
                systemImport = GetImportMetaData(tfmDef);

                // The first transaction must be the top record of the definition. Otherwise the
                // recursion through the map would start from the wrong entity.
                if (topTransactionId != trn.TransactionId)
                {
                    throw new SageCRMImportException(string.Format(SageCRMRsrc.INVALID_ENTRY_TRAN_ID, trn.TransactionId, topTransactionId), _logon.Uri);
                }
            }

            ISOAPImportExtender extender = CreateExtender();

            // Now create the entries
            while (_iterator.Read())
            {
                Transaction trn = _iterator.Item();
                // A top-level record has no parent. Its own commit type and its own insert state
                // are passed in place of the parent's, so the override in CreateEntry never forces
                // it to Immediate.
                CreateEntry(trn, null, null, extender, CommitImmediately(topTransactionId, string.Empty), IsRecordInsert(trn), systemImport);
            }
        }

        public void Post()
        {
            // Post does nothing for SOAP, only SData
        }

        // Helper Methods
        private crmrecord CreateEntry(Transaction transaction, crmrecord parent, Transaction parentTransaction, ISOAPImportExtender extender, CommitType parentCommitType, bool parentInserting, SystemImport systemImport)
        {
            try
            {
                // This call comes before the insert/update skip checks, so skipped records are
                // still seen by the audit.
                _auditController.OnProcess(_transformId, transaction);

                // Determine whether this will be an insert or an update
                bool isRecordInsert = IsRecordInsert(transaction);

                TraceWriter.WriteTrace("CreateEntry - isInserting - " + _isInserting);

                if (isRecordInsert)
                {
                    // An insert is skipped unless Insert or SyncChild is set. A skipped record
                    // returns null, and so do its children, since they are never read.
                    if (!_isInserting && !_isSyncing)
                    {
                        // Skip any inserts
                        return null;
                    }
                }
                else
                {
                    if (!_isUpdating && !_isSyncing)
                    {
                        // Skip any updates
                        return null;
                    }
                }

                // Determine if the commit will be immediate or nested
                string parentEntityId = (parentTransaction == null) ? string.Empty : parentTransaction.TransactionId;
                // Quotes, orders and company wait for their children (Nested). Some of their
                // children are never sent alone (Never), and every other entity is sent at once.
                CommitType commitType = CommitImmediately(transaction.TransactionId, parentEntityId);

                // Overrides to Nested commits. It may not be possible to know all mandatory fields until a nested commit
                if (!parentInserting && isRecordInsert)
                {
                    commitType = CommitType.Immediate;
                }

                TraceWriter.WriteTrace("CreateEntry - commitType - " + commitType);

                string entityName = transaction.TransactionId;
                crmrecord record = new crmrecord { entityname = entityName };

                // Add the fields
                SetFieldsToRecord(ref isRecordInsert, record, transaction, parent, commitType, parentTransaction, extender, systemImport);

                if (isRecordInsert)
                {
                    // Nested inserts are held back until their children are added. Never records
                    // are only returned to the parent and are not sent here.
                    if (commitType == CommitType.Immediate)
                    {
                        InsertRecord(transaction, commitType, record);
                        extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, entityName, _logon.SessionHeader, _webservice);
                    }
                }
                else 
                {
                    UpdateRecord(transaction, record);
                    extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, entityName, _logon.SessionHeader, _webservice);
                }

                // Check to see if this transaction should process any child transactions
                if (!_transactionProcessMap.ContainsKey(transaction.TransactionId))
                {
                    TraceWriter.WriteTrace("CreateEntry - Skipping Record - " + transaction.TransactionId);
                    return null;
                }

                TransactionMapItem mapItem = _transactionProcessMap[transaction.TransactionId];
                bool nestedParentInserted = false;

                for (int i = 0; i < mapItem.ChildItems.Count; i++)
                {
                    string childItemId = mapItem.ChildItems[i];

                    // Process child transactions
                    // Use "if" as only want to move the cursor down for the children that have fields
                    if (_transactionProcessMap[childItemId].HasFields)
                    {

                        if (_iterator.MoveChild(childItemId))
                        {
                            // Empty lists, populate if is Sync(delete children)
                            List<string> childRecordIds = null;
                            string childIdField = string.Empty;
                            bool firstTime = true;

                            List<crmrecord> nestedCrmrecordList = new List<crmrecord>();
                            string childEntityId = string.Empty;
                            while (_iterator.Read())
                            {
                                Transaction child = _iterator.Item();
                                childEntityId = child.TransactionId;

                                // Stored child ids are fetched once per child group, on the first
                                // child read, and only when syncing an existing parent.
                                if (firstTime && _isSyncing && !isRecordInsert)
                                {
                                    // Cache child records persisted
                                    childIdField = SOAPTransactionHelper.GetIdField(transaction, true);
                                    int parentEntityValue = transaction.GetValue<int>(childIdField);
                                    childRecordIds = GetChildIdsFromParent(child, transaction, parentEntityValue, _logon.SystemId);

                                    // From here on, childIdField names the child's id, not the
                                    // parent's. It is used both to match source children and to
                                    // delete.
                                    childIdField = SOAPTransactionHelper.GetIdField(child, true);
                                    firstTime = false;
                                }

                                crmrecord result = CreateEntry(child, record, transaction, extender, commitType, isRecordInsert, systemImport);

                                if (_isSyncing && !isRecordInsert)
                                {
                                    string childIdFieldName = SOAPTransactionHelper.CRMFieldName(childIdField);
                                    // A child that failed returns no record; its own id keeps it off the delete list.
                                    string childIdValue = result != null ? SOAPTransactionHelper.FieldByName(result, childIdFieldName).value : Convert.ToString(child.GetValueNullReturn(childIdField));

                                    // Each child found in the source is removed from the stored
                                    // list. The ids left over at the end are the ones deleted.
                                    childRecordIds.Remove(childIdValue);
                                }

                                if (result != null)
                                {
                                    nestedCrmrecordList.Add(result);
                                }
                            }

                            // All nested children of this group are attached to the parent record
                            // under the last child's entity name.
                            if (commitType == CommitType.Nested)
                            {
                                SOAPTransactionHelper.AddNestedRecord(record, childEntityId, nestedCrmrecordList);
                            }

                            if (extender != null)
                            {
                                extender.OnRecordGroupFinish(isRecordInsert, record, childEntityId, nestedCrmrecordList, _logon.SessionHeader, _webservice);
                            }

                            // Deletion runs after the whole group has been read, so only children
                            // missing from the source are removed.
                            if (_isSyncing && !isRecordInsert)
                            {
                                DeleteRecords(childRecordIds, childIdField, childEntityId);
                            }

                            // The cursor returns to the parent level before the next child type is
                            // handled.
                            _iterator.MoveParent();
                        }

                        TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert");
                        TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - isRecordInsert - " + isRecordInsert);
                        TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - commitType - " + commitType);
                        TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - mapItem.ChildAssociationSplit - " + mapItem.ChildAssociationSplit);
                        TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - mapItem.ChildAssociationSplit - i" + i);

                        // Expected Insert
                        if (isRecordInsert && commitType == CommitType.Nested && !nestedParentInserted && (mapItem.ChildAssociationSplit == -1 || mapItem.ChildAssociationSplit == i))
                        {
                            nestedParentInserted = true;
                            InsertRecord(transaction, commitType, record);
                            extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, transaction.TransactionId, _logon.SessionHeader, _webservice);
                        }
                    }
                }

                TraceWriter.WriteTrace("CreateEntry - Before Expected Insert");
                TraceWriter.WriteTrace("CreateEntry - Before Expected Insert - commitType - " + commitType);
                TraceWriter.WriteTrace("CreateEntry - Before Expected Insert - mapItem.ChildItems.Count - " + mapItem.ChildItems.Count);

                // Expected Insert
                if (isRecordInsert && commitType == CommitType.Nested && mapItem.ChildItems.Count == 0)
                {
                    InsertRecord(transaction, commitType, record);
                    extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, transaction.TransactionId, _logon.SessionHeader, _webservice);
                }

                return record;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                LogError(transaction, ex);

                // The error is logged before the chosen action is applied.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        // Abort stops the whole import.
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        // SkipTransformation drops only this record and carries on with the rest.
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // Only skip this transaction and its children if it is a top level transaction
                        if (parent != null)
                        {
                            // SkipTransactions rethrows inside nested calls, so the error reaches
                            // the top-level call. That call catches it, and the whole top
                            // transaction with its children is skipped.
                            throw;
                        }
                        break;
                }

                return null;
            }
            finally
            {
                // Move back down to the child records after moving down to the parent in the recursive loop
                if (_iterator.Item().TransactionId != transaction.TransactionId)
                    _iterator.MoveParent();
            }
        }

        private void UpdateRecord(Transaction transaction, crmrecord record)
        {
            updaterecordResponse response = SOAPTransactionHelper.UpdateSageCRMRecord(_logon.SessionHeader, _webservice, transaction.TransactionId, record);
            // Only exactly one updated row counts as success. Zero rows with updatesuccess true
            // passes without an audit.
            if (response.result.numberupdated == 1)
            {
                // Update the source transaction with the updated primary field
                string primaryIdField = SOAPTransactionHelper.GetIdField(transaction, true);
                if (transaction.HasField(primaryIdField))
                {
                    recordfield idField = SOAPTransactionHelper.FieldByName(record, SOAPTransactionHelper.CRMFieldName(primaryIdField));
                    if(idField != null)
                        transaction.SetFieldValue(primaryIdField, idField.value, true);
                }

                _auditController.OnUpdate(_transformId, transaction);
            }
            else if(!response.result.updatesuccess)
            {
                // Assume its anything but a record not updated - everything else is unusual
                throw new SageCRMImportException(SageCRMRsrc.SOAP_IMPORT_UNKNOWN_UPDATE_FAILURE, _logon.Uri);
            }
        }

        private void InsertRecord(Transaction transaction, CommitType commitType, crmrecord record)
        {
            addrecordResponse response = SOAPTransactionHelper.InsertSageCRMRecord(_logon.SessionHeader, _webservice, transaction.TransactionId, record);
            if (response.result.records == null)
            {
                throw new SageCRMImportException(SageCRMRsrc.SOAP_IMPORT_INSERT_FAILURE, _logon.Uri);
            }

            // Update the source transaction with the new id
            string idField = SOAPTransactionHelper.GetIdField(transaction, true);
            // Only the first returned id is used, even when nested children were inserted in the
            // same call.
            crmid crmId = (crmid)response.result.records[0];
            if (transaction.HasField(idField))
            {
                transaction.SetFieldValue(idField, crmId.crmid1, true);
            }

            // The new id is written into the record, so children handled after the insert can take
            // it as their foreign key.
            SOAPTransactionHelper.SetValueToField(record, idField, crmId.crmid1, IntManFieldTypeEnum.eLongInt, 0);

            _auditController.OnInsert(_transformId, transaction);
        }

        private void DeleteRecords(List<string> recordsToDelete, string idField, string entityId)
        {
            deleteResponse response = SOAPTransactionHelper.DeleteEntry(_logon.SessionHeader, _webservice, recordsToDelete, idField, entityId);
            // Any difference between the ids sent and the count deleted is an error, including a
            // partial delete.
            if (response.result.numberdeleted != recordsToDelete.Count)
            {
                throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_MULTI_DELETE_FAILURE, recordsToDelete, response.result.numberdeleted), _logon.Uri);
            }
        }

        public bool DeleteEntry(int id, string idField, string entityId)
        {
            crmid crmId = new crmid {crmid1 = id};
            ewarebase[] recordsToDelete = {crmId};
            deleteRequest request = new deleteRequest(_logon.SessionHeader, entityId, recordsToDelete);
            deleteResponse response = _webservice.delete(request);

            return response.result.deletesuccess;
        }

        private bool IsRecordInsert(Transaction transaction)
        {
            // Determine whether this will be an insert or an update
            string primaryKeyField = SOAPTransactionHelper.GetIdField(transaction, false);
            if (transaction.HasField(primaryKeyField))
            {
                object primaryKeyValue = transaction.GetValueNullReturn(primaryKeyField);
                // An id that is missing or not valid means a new record.
                return !(SOAPTransactionHelper.IsIdValueValid(primaryKeyValue));
            }
            return true; // Insert if can't find the primary key field
        }

        private void SetFieldsToRecord(ref bool isRecordInsert, crmrecord record, Transaction transaction, crmrecord parentRecord, CommitType parentCommitType, Transaction parentTransaction, ISOAPImportExtender extender, SystemImport systemImport)
        {
            string entityName = transaction.TransactionId;
            string primaryKeyField = SOAPTransactionHelper.GetIdField(transaction, false);

            // Gets all the fields which are for imports.
            RecordAttributes recordFields = systemImport[entityName];

            List<recordfield> recordFieldCol = new List<recordfield>();

            for (int j = 0; j < transaction.FieldCount; j++)
            {
                string fieldName = transaction.FieldName(j);
                if (recordFields.Contains(fieldName) && transaction.IsFieldSet(fieldName))
                {
                    object fieldValue = transaction.GetValue(fieldName);

                    // Don't skip zero, as it has specific meaning, ie do not update that IdField as an update
                    // This was important for synchronisation which had no way of knowing whether the record did already exist
                    // and needed to be updated or inserted.
                    if (primaryKeyField == fieldName)
                    {
                        int intPrimaryKeyValue = 0;
                        int.TryParse(fieldValue.ToString(), out intPrimaryKeyValue);
                        // A zero or unparsable key is left out, so the record goes as an insert
                        // and does not target id 0.
                        if (intPrimaryKeyValue == 0)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Only non-key fields are checked against the drop-down lists.
                        if (!ValidateFieldValue(entityName, fieldName, fieldValue))
                        {
                            throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_INVALID_FLD_VAL, fieldName, fieldValue), string.Empty);
                        }
                    }

                    recordfield toAdd = SOAPTransactionHelper.CreateField(fieldName, transaction.GetType(fieldName), fieldValue, 0);

                    recordFieldCol.Add(toAdd);
                }
            }

            // Now need to set FKeys to all child records
            if ((parentCommitType == CommitType.Never || parentCommitType == CommitType.Nested) && (parentRecord != null))
            {
                SOAPTransactionHelper.SetParentIdToChildRecord(recordFieldCol, parentRecord, parentTransaction);
            }

            record.records = recordFieldCol.ToArray();

            if (extender != null)
            {
                // The extender may change fields and may flip isRecordInsert. That is why the flag
                // is passed by ref.
                extender.SetFieldsToRecord(ref isRecordInsert, parentRecord, parentTransaction, record, transaction);
            }

        }

        private bool ValidateFieldValue(string recordId, string fieldName, object fieldValue)
        {
            // Currently only supports dropdowns - could be extended to handle direct SQL lookups
            string value = fieldValue as string;
            // Empty or non-string values are always accepted. Only non-empty strings are checked.
            return string.IsNullOrEmpty(value) || PickListValueCache.ValidateDropDownValue(recordId, fieldName, value, false);
        }

       
        private void CacheTransactionFields(Transaction trn)
        {
            // Find all the select(dropdown pick lists)
            foreach (TransformRecordDefinition rec in trn.Definition.TransformDefinition)
            {
                // Definitions with no fields are skipped, since the entity prefix comes from the
                // first field.
                if (rec.FieldCount() > 0)
                {
                    // There is actually no string or id anywhere in the system. It is all dynamically generated
                    // so it is cached for the whole import job, rather than obtained for each process. It is
                    // obtained using the first field of the record definition being edited.
                    string entity = SOAPTransactionHelper.CRMEntityPrefix(rec.FieldById(0).Name);
                    PickListValueCache.CacheEntity(_logon, entity, rec.RecordId);
                }
            }
        }

        private void DefineTransactionMap(TransformRecordDefinition recDef)
        {
            List<string> orderedChildrenIds = new List<string>();
            List<string> parentChildrenIds = new List<string>();
            TransactionMapItem transactionMapItem = new TransactionMapItem();
            transactionMapItem.HasFields = recDef.FieldCount() > 0;

            // Some entities may not have attributes specificed in the format
            // This is to stop the include: all option from exporting all the irrelevant tags
            // This attribute is set by Sage so should be a reliable check.
            if (recDef.Attributes.HasAttribute(GlobalResources.SAGE_CRM_IMPORT_ATTRIB_IDENTIFIER_FLD))
            {
                // Need to find out what the children types are
                foreach (TransformRecordDefinition recDefChild in recDef.ChildrenRecords)
                {
                    // Some children entities may not have attributes specificed in the format
                    // This is to stop the include: all option from exporting all the irrelevant tags
                    // This attribute is set by Sage so should be a reliable check.
                    if (recDefChild.Attributes.HasAttribute(GlobalResources.SAGE_CRM_IMPORT_ATTRIB_IDENTIFIER_FLD))
                    {
                        // Children with the "child" relationship go first in the order, and all
                        // other relationships go after them.
                        if (recDefChild.Attributes.AttributeByName(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP) == "child")
                        {
                            orderedChildrenIds.Add(recDefChild.RecordId);
                        }
                        else
                        {
                            parentChildrenIds.Add(recDefChild.RecordId);
                        }
                        // Process the child definitions
                        DefineTransactionMap(recDefChild);
                    }
                    else
                    {
                        TraceWriter.WriteTrace("DefineTransactionMap - RecordId - Not Adding Child Def - " + recDef.RecordId);
                    }
                }

                // See where to split when adding nested records or when determining whether to add the 
                // record after all fields have been covered.
                transactionMapItem.ChildAssociationSplit = orderedChildrenIds.Count - 1;

                orderedChildrenIds.AddRange(parentChildrenIds);

                transactionMapItem.ChildItems = orderedChildrenIds;

                // Add them to the map
                _transactionProcessMap.Add(recDef.RecordId, transactionMapItem);

                // When a new transaction is being processed, look it up in the map to determine what children 
                // records should be processed
            }
            else
            {
                TraceWriter.WriteTrace("DefineTransactionMap - RecordId - Not Adding - " + recDef.RecordId);
            }
        }

        private string CreateSelectCacheKeyId(string recordId, string fieldName)
        {
            // For example, "company" and "comp_status" give "company-comp_status".
            return recordId + "-" + fieldName;
        }

        private void UpdateIdsOnNestedTransaction(int topId)
        {
            Transaction trn = _iterator.Item();
            string eName = trn.TransactionId;
            TransformDefinition tfmDef = trn.Definition.TransformDefinition;

            // Need to construct a where clause for the query to restrict the return of the child records for the top entity
            SDataQueryGenerator queryGenerator = new SDataQueryGenerator(true, eName, tfmDef, topId);
            SDataIterator sDataIterator = new SDataIterator(queryGenerator, SystemConnectorLookup.Get(_logon.SystemId));

            if (sDataIterator.RecordCount == 1)
            {
                UpdateIdsRecursively(sDataIterator);
            }
        }

        private void UpdateIdsRecursively(SDataIterator sDataIterator)
        {
            for (int i = 0; i < _iterator.ChildRecords(); i++)
            {
                if (_iterator.MoveChild(i))
                {
                    List<crmrecord> nestedCrmrecordList = new List<crmrecord>();
                    string eName = string.Empty;
                    int readCount = 0;
                    while (_iterator.Read())
                    {
                        Transaction trn = _iterator.Item();

                        readCount++;
                        if (readCount == 1)
                        {
                            if (sDataIterator.MoveChild(trn.TransactionId))
                            {
                               
                            }
                            
                        }
                       
                    }
                    _iterator.MoveParent();
                }
            }
        }

    
        private void LogError(Transaction transaction, Exception ex)
        {
            // Log error and set current transaction RtnCode
            string message = String.Format(SageCRMRsrc.SOAP_IMPORT_ERROR, transaction.TransactionId, ex.Message);
            _auditController.OnError(_transformId, new List<ErrorEntry>
                                                   {
                                                       new ErrorEntry
                                                       {
                                                           ErrorReason = message,
                                                           ResultCode = ex.GetType().Name
                                                       }
                                                   }, transaction);
        }

        private ISOAPImportExtender CreateExtender()
        {
            return new CompanyImportExtender(SystemConnectorLookup.Get(_logon.SystemId), _webservice, _logon.SessionHeader, _logon.UserId);
        }

        private CommitType CommitImmediately(string entityId, string parentEntityId)
        {
            // These parents collect their children and are sent together with them.
            if (entityId == "quotes" || entityId == "orders" || entityId == "company")
            {
                // Split into a seperate transaction to avoid problems with line item additon and total field updates
                return CommitType.Nested;
            }
            // These children are never sent alone. They go inside their parent's insert.
            if (entityId == "quoteitems" || entityId == "orderitems" || ((parentEntityId == "company") && (entityId == "person" || entityId == "phone" || entityId == "email" || entityId == "address" || entityId == "communication" || entityId == "person")))
            {
                // Should not be any immediate commits when child relationships are directly added 
                // Will be a commit of all associated records once fully populated
                return CommitType.Never;
            }

            return CommitType.Immediate;
        }


        internal static List<string> GetChildIdsFromParent(Transaction child, Transaction parent, int parentValue, string systemId)
        {
            List<string> childIds = new List<string>();

            // Find the parent id column name
            string parentIdField = SOAPTransactionHelper.RecordParentFieldName(child, parent);

            // Build the filter to restrict the child ids returned
            string childWhere = string.Format("{0} = {1}", parentIdField, parentValue);

            // Find the primary id for the child
            string childIdField = SOAPTransactionHelper.GetIdField(child, true);

            SDataQueryGenerator queryGenerator = new SDataQueryGenerator(true, child.TransactionId, childWhere);
            SDataIterator sDataIterator = new SDataIterator(queryGenerator, SystemConnectorLookup.Get(systemId));

            while (sDataIterator.MoveNext())
            {
                // Only the first value of the id column is taken for each row.
                childIds.Add(sDataIterator.GetValues(new string[] { childIdField })[0]);
            }

            return childIds;
        }

        private SystemImport GetImportMetaData(TransformDefinition tfmDef)
        {
            string systemId = tfmDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_SYSID_OPT);
            string importType = tfmDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            SageCRMMetaDataExtender metaDataExtender = new SageCRMMetaDataExtender { ConnectorSettings = SystemConnectorLookup.Get(systemId), ImportType = importType };

            // The indexer selects the import metadata for the configured import type.
            SystemImport import = metaDataExtender.MetaDataDocument[importType];

            return import;
        }
    }
}

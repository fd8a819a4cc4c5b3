/*
 * Imports transactions from a TransactionIterator into Sage CRM through its SOAP web service: it
 * inserts or updates records and, when syncing, deletes existing child records that no longer
 * appear in the input. Initialise stores the run settings and must be called before
 * CreateTransactions. CreateTransactions checks the first transaction against the transform's top
 * record, caches pick-list values and builds a map of identified records and their children. It
 * then loads the import metadata and passes each top-level transaction to CreateEntry. CreateEntry
 * recurses into child transactions by moving the shared iterator down and back up, and chooses per
 * entity whether a record is inserted at once, inserted together with its nested children, or
 * handed back to its parent to be carried in the parent's insert. Errors are logged through the
 * audit controller and then rethrown or swallowed according to the configured error action.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Xml;

using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Logging;



namespace Pelrobex.Connectors.SageCRM
{
	/// <summary>
	/// All state set by Initialise and CreateTransactions lives in instance fields that the
	/// recursive CreateEntry calls share, so an instance serves one import run at a time.
	/// </summary>
	class SOAPImport : ISageCRMImport
	{
		private readonly SOAPLogon _logon;
		private readonly WebServiceSoapPort _webservice;
		/// <summary>
		/// Keyed by record id and filled by DefineTransactionMap, but only for definitions carrying
		/// an idfld attribute; CreateEntry uses it to find which child record ids to descend into.
		/// </summary>
		private readonly Dictionary<string, TransactionMapItem> _transactionProcessMap = new Dictionary<string, TransactionMapItem>();

		private ITransformAuditController _auditController;
		private eTransformErrorAction _errAction;
		/// <summary>
		/// Shared cursor over the transaction tree; CreateEntry moves it into child lists with
		/// MoveChild and back with MoveParent, so every move down has to be matched by a move up or
		/// later reads land at the wrong level.
		/// </summary>
		private TransactionIterator _iterator;
		private string _transformId;
		private eERPUpdateOperation _updateOp;
		/// <summary>
		/// The three flags are derived once in Initialise from the operation bits and decide in
		/// CreateEntry which records are written.
		/// </summary>
		private bool _isInserting;
		private bool _isUpdating;
		private bool _isSyncing;

		private Dictionary<string, string[]> _selectFieldValuesCache = new Dictionary<string, string[]>();

		public SOAPImport(SOAPLogon logon)
		{
			_logon = logon;
			_webservice = _logon.WebService;
		}

		#region ISageCRMImport Implementation

		/// <summary>
		/// The update operation is a bit set, so INSERT and UPDATE together set both _isInserting
		/// and _isUpdating; SYNC permits both kinds of write and also turns on deletion of
		/// unmatched child records.
		/// </summary>
		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_auditController = auditController;

            // Prepares the shared pick-list cache that CacheTransactionFields fills and
            // ValidateFieldValue reads, so it has to run before CreateTransactions.
            PickListValueCache.Initialise();
			_updateOp = updateOperation;
			_isInserting = (_updateOp & eERPUpdateOperation.INSERT_OPERATION) == eERPUpdateOperation.INSERT_OPERATION;
			_isUpdating = (_updateOp & eERPUpdateOperation.UPDATE_OPERATION) == eERPUpdateOperation.UPDATE_OPERATION;
			_isSyncing = (_updateOp & eERPUpdateOperation.SYNC_OPERATION) == eERPUpdateOperation.SYNC_OPERATION;
		}

		public void CreateTransactions()
		{
			string topLevelDocumentRecordId = string.Empty;
			SystemImport systemImport = null;

			// All set-up is skipped for an empty iterator, which leaves systemImport null.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction topTransaction = _iterator.Item();
				TransformDefinition tfmDefinition = topTransaction.Definition.TransformDefinition;
				// The first transaction has to be the transform's top record; otherwise the import
				// stops with an exception before anything is sent to CRM.
				topLevelDocumentRecordId = tfmDefinition.TopRecordDefinition.RecordId;

				CacheTransactionFields(topTransaction);
				DefineTransactionMap(topTransaction.Definition);
				systemImport = GetImportMetaData(tfmDefinition);


				// get the top record
				
				if (topLevelDocumentRecordId != topTransaction.TransactionId)
					throw new SageCRMImportException(string.Format(SageCRMRsrc.INVALID_ENTRY_TRAN_ID, topTransaction.TransactionId, topLevelDocumentRecordId), _logon.Uri);
			}

			// One extender is created per run and shared by every entry and child entry, so it can
			// keep state across the whole document.
			ISOAPImportExtender extender = CreateExtender();
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();

				// The commit type comes from the top record id with no parent, so 'company' gives
				// Nested. IsRecordInsert is passed as parentInserting, which makes the
				// forced-immediate check in CreateEntry a no-op for a top-level insert.
				CreateEntry(transaction, null, null, extender, CommitImmediately(topLevelDocumentRecordId, string.Empty), IsRecordInsert(transaction), systemImport);
			}
		}

		public void Post()
		{
		}
		#endregion

		/// <summary>
		/// Writes one transaction and then, recursively, its children. It returns the built record
		/// so the caller can nest it, or null when the operation mode skips the record, when an
		/// error is swallowed, or when the record has no map entry (after it has already been
		/// written). The iterator must be positioned on this transaction when the method is
		/// entered.
		/// </summary>
		private crmrecord CreateEntry(Transaction transaction, crmrecord parent, Transaction parentTransaction, ISOAPImportExtender extender, CommitType parentCommitType, bool parentInserting, SystemImport systemImport)
		{
			try
			{
				_auditController.OnProcess(_transformId, transaction);

				bool isRecordInsert = IsRecordInsert(transaction);
				TraceWriter.WriteTrace("CreateEntry - isInserting - " + _isInserting);
				// Mode filter: with only UPDATE set, a transaction without a valid id is skipped
				// without being audited as written; SYNC lets both inserts and updates through.
				if (isRecordInsert && !_isInserting && !_isSyncing)
					return null;
				if (!isRecordInsert && !_isUpdating && !_isSyncing)
				{
					return null;
				}

				string parentTransactionId = parentTransaction == null ? string.Empty : parentTransaction.TransactionId;

				// Under an updating parent, an insert commits on its own because no parent insert
				// exists to carry it. For example, a new person under an existing company would
				// otherwise get Never and not be sent at all.
				CommitType commitType = CommitImmediately(transaction.TransactionId, parentTransactionId);
				if (!parentInserting && isRecordInsert) //if we are on the second transaction and we are updating, issues with nested commit
					commitType = CommitType.Immediate;

				TraceWriter.WriteTrace("CreateEntry - commitType - " + commitType);
				crmrecord record = new crmrecord();
				record.entityname = transaction.TransactionId;

				// isRecordInsert is passed by ref because the extender may flip it, and all
				// branching below uses the possibly changed value.
				SetFieldsToRecord(ref isRecordInsert, record, transaction, parent, commitType, parentTransaction, extender, systemImport);

				// Updates are always sent at once whatever the commit type; only inserts wait for
				// the Nested path in the child loop, or for the parent's insert when the type is
				// Never.
				if (isRecordInsert)
				{
					if (commitType == CommitType.Immediate)
					{
						InsertRecord(transaction, commitType, record);

						extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, transaction.TransactionId, _logon.SessionHeader, _webservice);
					} //if not immediate just continue on and nest the transactions together
				}
				else
				{
					UpdateRecord(transaction, record);

					extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, transaction.TransactionId, _logon.SessionHeader, _webservice);
				}


				// Records without an idfld attribute were never added to the map, so their
				// children are not processed and the caller receives null even though this record
				// was written above.
				if (!_transactionProcessMap.ContainsKey(transaction.TransactionId))
				{
					TraceWriter.WriteTrace("CreateEntry - Skipping Record - " + transaction.TransactionId);
					return null;
				}
				TransactionMapItem mapItem = _transactionProcessMap[transaction.TransactionId];
				bool nestedParentInserted = false;
				// ChildItems lists 'child'-relationship records first and linked records after
				// them; ChildAssociationSplit is the index of the last 'child' entry, or -1 when
				// there is none.
				for (int i = 0; i < mapItem.ChildItems.Count; i++)
				{
					string child = mapItem.ChildItems[i];
					// Child definitions with no fields are passed over entirely: the iterator does
					// not move into them and they add nothing to the parent.
					if (_transactionProcessMap[child].HasFields)
					{
                        // We have child records (eg. contacts for a company).
						
						if (_iterator.MoveChild(child))
						{
                            List<string> recordsToDelete = null;
                            string deleteIdField = string.Empty;
                            // Makes the existing-children query run once per child list, on the
                            // first child read, rather than once for every child.
                            bool retrieveChildRecordsFromGraphQL = true;

							List<crmrecord> children = new List<crmrecord>();
                            string lastChildTransactionId = string.Empty;    // The iterator will be pointing to the last child record on return so store this for use below
							while (_iterator.Read())
							{
                                // Loop through child records

                                Transaction tranForDelete = _iterator.Item();
                                lastChildTransactionId = tranForDelete.TransactionId;

                                if (retrieveChildRecordsFromGraphQL && _isSyncing && !isRecordInsert)
                                {
                                    // First pass: retrieve the ids of the existing child records so unmatched ones can be deleted

                                    string idField = SOAPTransactionHelper.GetIdField(transaction, true);
                                    // The parent's id comes from this transaction; on the update
                                    // path, UpdateRecord may have just copied it back from the
                                    // record.
                                    int parentValue = transaction.GetValue<int>(idField);
                                    recordsToDelete = GetChildIdsFromParent(tranForDelete, transaction, parentValue, _logon.SystemId);
                                    deleteIdField = SOAPTransactionHelper.GetIdField(tranForDelete, true);
                                    retrieveChildRecordsFromGraphQL = false;
                                }

                                // Recursion: the child sees this record as its parent, inherits
                                // this record's commit type as its parent commit type, and
                                // receives isRecordInsert as parentInserting.
                                crmrecord childRecord = CreateEntry(tranForDelete, record, transaction, extender, commitType, isRecordInsert, systemImport);

                                // Tick off the child records found from the map
                               
                                if (_isSyncing && !isRecordInsert)
                                {
                                    string idField = SOAPTransactionHelper.CRMFieldName(deleteIdField);
                                    // A child that failed returns no record; its own id keeps it off the delete list.
                                    string idValue = childRecord != null ? SOAPTransactionHelper.FieldByName(childRecord, idField).value : Convert.ToString(tranForDelete.GetValueNullReturn(deleteIdField));
                                    // List.Remove ignores ids not in the list, such as a newly
                                    // inserted child's; whatever remains after the loop exists in
                                    // CRM but not in the incoming data.
                                    recordsToDelete.Remove(idValue);
                                }

                                // Add the record to the array of child records that will be sent with the parent creation

                                if (childRecord != null)
									children.Add(childRecord);
							}

							// Children are attached under the last child's entity id, so they
							// travel inside the parent's own insert request rather than being sent
							// separately.
							if (commitType == CommitType.Nested)
								SOAPTransactionHelper.AddNestedRecord(record, lastChildTransactionId, children);

							if (extender != null)
							{
								extender.OnRecordGroupFinish(isRecordInsert, record, lastChildTransactionId, children, _logon.SessionHeader, _webservice);
							}

							// In sync mode the leftovers are deleted in one call, and a mismatch
							// in the deleted count raises an exception.
							if (_isSyncing && !isRecordInsert)
							{
                                DeleteRecords(recordsToDelete, deleteIdField, lastChildTransactionId);
							}

							// Returns to this record's level so the next child list, and the
							// caller, see the iterator where they expect it.
							_iterator.MoveParent();
						}
						TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert");
						TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - isRecordInsert - "+ isRecordInsert);
						TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - commitType - "+ commitType);
						TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - mapItem.ChildAssociationSplit - "+ mapItem.ChildAssociationSplit);
						TraceWriter.WriteTrace("CreateEntry - Nested - Before Expected Insert - mapItem.ChildAssociationSplit - i"+ i);
						// A nested parent is inserted once, right after the child list at index
						// ChildAssociationSplit, so the 'child' records ride along in the insert.
						// The linked lists processed afterwards can then link to the new id that
						// InsertRecord writes into record. With split -1 this happens on the first
						// list that has fields. Example: for children [person, address] with split
						// 0, the insert fires at i = 0.
						if (isRecordInsert && commitType == CommitType.Nested)
						{
							if (!nestedParentInserted && (mapItem.ChildAssociationSplit == -1 || mapItem.ChildAssociationSplit == i))
							{
								nestedParentInserted = true;
								InsertRecord(transaction, commitType, record);

								extender.OnInsertUpdate(isRecordInsert, parent, parentTransaction, record, transaction, transaction.TransactionId, _logon.SessionHeader, _webservice);
							}
						}
					}				                               
				}

				TraceWriter.WriteTrace("CreateEntry - Before Expected Insert");
				TraceWriter.WriteTrace("CreateEntry - Before Expected Insert - commitType - "+ commitType);
				TraceWriter.WriteTrace("CreateEntry - Before Expected Insert - mapItem.ChildItems.Count - "+ mapItem.ChildItems.Count);
				// A Nested record with no child items never enters the loop above, so it is
				// inserted here instead.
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

				// Abort always rethrows. Child rethrows only for nested entries, so the failure
				// climbs to the top-level entry, whose own catch swallows it; each level it passes
				// through logs it again. Any other action returns null, and the caller then leaves
				// this record out of its children.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorAbort:
						throw;
					case eTransformErrorAction.eTransformErrorChild:
						if (parent != null)
							throw;
						break;
				}
				return null;
			}
			finally
			{
				if (_iterator.Item().TransactionId != transaction.TransactionId) //if we are at the document recordId then dont move parent, but since everybody is technically a document need to check that we arent actually the first record as well
					_iterator.MoveParent();
			}
		}

		/// <summary>
		/// Exactly one updated record counts as success: the id field from the sent record is
		/// copied back into the transaction and the update is audited. Any other count throws only
		/// when updatesuccess is false, so zero updates with updatesuccess true returns without an
		/// audit entry.
		/// </summary>
		private void UpdateRecord(Transaction transaction, crmrecord record)
		{
			updaterecordResponse response = SOAPTransactionHelper.UpdateSageCRMRecord(_logon.SessionHeader, _webservice, transaction.TransactionId, record);
			if (response.result.numberupdated == 1)
			{
				string idField = SOAPTransactionHelper.GetIdField(transaction, true);
				if (transaction.HasField(idField))
				{
					recordfield field = SOAPTransactionHelper.FieldByName(record, SOAPTransactionHelper.CRMFieldName(idField));
					if (field != null)
						transaction.SetFieldValue(idField, field.value, true);
				}
                _auditController.OnUpdate( _transformId, transaction );
            }
            else
			{
				if (!response.result.updatesuccess)
					throw new SageCRMImportException(SageCRMRsrc.SOAP_IMPORT_UNKNOWN_UPDATE_FAILURE, _logon.Uri);
			}
		}

		/// <summary>
		/// Takes the first returned id (for example crmid1 = 42) and writes it both into the
		/// transaction, when the transaction has the id field, and into record. Putting it into
		/// record lets children that are linked afterwards reference the new parent.
		/// </summary>
		private void InsertRecord(Transaction transaction, CommitType commitType, crmrecord record)
		{
			addrecordResponse response = SOAPTransactionHelper.InsertSageCRMRecord(_logon.SessionHeader, _webservice, transaction.TransactionId, record);
			if (response.result.records == null)
				throw new SageCRMImportException(SageCRMRsrc.SOAP_IMPORT_INSERT_FAILURE, _logon.Uri);

			string idField = SOAPTransactionHelper.GetIdField(transaction, true);
			crmid newCrmRecord = (crmid)response.result.records[0];
			if (transaction.HasField(idField))
				transaction.SetFieldValue(idField, newCrmRecord.crmid1, true);
			SOAPTransactionHelper.SetValueToField(record, idField, newCrmRecord.crmid1, IntManFieldTypeEnum.Actual, 0);

			_auditController.OnInsert(_transformId, transaction);
		}                               

        /// <summary>
        /// Sends every leftover id in one request and requires the server's deleted count to equal
        /// the list size.
        /// </summary>
        private void DeleteRecords( List<string> recordsToDelete, string idField, string entityId )
        {
            deleteResponse response = SOAPTransactionHelper.DeleteEntry(_logon.SessionHeader, _webservice, recordsToDelete, idField, entityId);
            if (response.result.numberdeleted != recordsToDelete.Count)
                throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_MULTI_DELETE_FAILURE, recordsToDelete, response.result.numberdeleted), _logon.Uri);
        }

        /// <summary>
        /// Deletes a single record of entity entityId by CRM id and returns the server's
        /// deletesuccess flag rather than throwing.
        /// </summary>
        public bool DeleteEntry(int id, string idField, string entityId)
		{
			crmid ident = new crmid();
			ident.crmid1 = id;

			ewarebase[] records = new ewarebase[] { ident };

			var request = new deleteRequest(_logon.SessionHeader,
											 entityId,
											 records);

			return _webservice.delete(request).result.deletesuccess;
		}

        

        /// <summary>
        /// A transaction counts as an insert when it has no id field, or when its id value fails
        /// IsIdValueValid.
        /// </summary>
        private bool IsRecordInsert( Transaction transaction)
        {

            string idField = SOAPTransactionHelper.GetIdField (transaction, false);
            bool result = !transaction.HasField(idField) ||
                          !SOAPTransactionHelper.IsIdValueValid(transaction.GetValueNullReturn(idField));
            return result;
        }

        /// <summary>
        /// Copies only fields that are both in this entity's import metadata and set in the
        /// transaction. An id field whose value parses to 0, or does not parse at all, is left out
        /// so that CRM assigns the id. Every other field has to pass pick-list validation, or the
        /// whole entry fails.
        /// </summary>
        private void SetFieldsToRecord(ref bool isRecordInsert, crmrecord record, Transaction transaction, crmrecord parentRecord, CommitType parentCommitType, Transaction parentTransaction, ISOAPImportExtender extender, SystemImport systemImport)
		{
			string transactionId = transaction.TransactionId;
			string idField = SOAPTransactionHelper.GetIdField(transaction, false);

			RecordAttributes ra = systemImport[transactionId];
			List<recordfield> fields = new List<recordfield>();
			for (int i = 0; i < transaction.FieldCount; i++)
			{
				string fieldName = transaction.FieldName(i);
				if (ra.Contains(fieldName) && transaction.IsFieldSet(fieldName))
				{
					FieldAttributes fa = ra[fieldName];
					object fieldValue = transaction.GetValue(fieldName);
					if (idField == fieldName)
					{
						int intValue = 0;
						// TryParse leaves intValue at 0 on failure, so both "abc" and "0" are
						// dropped from the record.
						int.TryParse(fieldValue.ToString(), out intValue);
                        if (intValue == 0)
						{
							continue;
						}
					}
					else
					{
						string selectType;
	                    // Fields without a selecttype attribute are validated with an empty select
	                    // type.
	                    selectType = fa.Attributes.TryGetValue("selecttype", out selectType) ? selectType : string.Empty;

	                    bool validValue = ValidateFieldValue(transactionId, fieldName, fieldValue, selectType);
	                    if ( validValue == false)
							throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_INVALID_FLD_VAL, fieldName, fieldValue), string.Empty);
					}

					recordfield field = SOAPTransactionHelper.CreateField(fieldName, transaction.GetType(fieldName), fieldValue, 0);
					fields.Add(field);
				}
			}
			// The parameter carries this entry's own commit type (see the call in CreateEntry), so
			// a Never record receives no parent id from this step.
			if (parentCommitType == CommitType.Immediate || parentCommitType == CommitType.Nested)
			{
				if (parentRecord != null)
                { 
                    SOAPTransactionHelper.SetParentIdToChildRecord(fields, parentRecord, parentTransaction);
				}
			}

			record.records = fields.ToArray();

			if (extender != null)
			{
				// Runs last, so the extender sees the finished field array and may still change it
				// or flip isRecordInsert.
				extender.SetFieldsToRecord(ref isRecordInsert, parentRecord, parentTransaction, record, transaction);
			}
		}

		/// <summary>
		/// Values that are not strings, and empty strings, always pass; other strings are checked
		/// against the cached drop-down values for that entity and field.
		/// </summary>
		private bool ValidateFieldValue(string recordId, string fieldName, object fieldValue, string selectType)
		{
			string stringFieldValue = fieldValue as string;

			return (String.IsNullOrEmpty(stringFieldValue) || PickListValueCache.ValidateDropDownValue(_logon.SystemId, recordId, fieldName, stringFieldValue, selectType, false));
		}

		/// <summary>
		/// Each record definition's entity name is derived by CRMEntityPrefix from its first
		/// field's name; definitions with no fields are skipped.
		/// </summary>
		private void CacheTransactionFields(Transaction trn)
		{
			TransformDefinition def = trn.Definition.TransformDefinition;
			foreach(TransformRecordDefinition recDef in def)
			{
				if( recDef.FieldCount( ) > 0 )
				{
					string entityName = SOAPTransactionHelper.CRMEntityPrefix(recDef.FieldById(0).Name);
					PickListValueCache.CacheEntity(_logon, entityName, recDef.RecordId);
				}
			}
		}

		//--------------------------------------------------
		// DefineTransactionMap
		//
		// Strips out data from the transform that is not physically part of the
		// data that is being imported
		//--------------------------------------------------

		private void DefineTransactionMap(TransformRecordDefinition recDef)
		{
			// Recurses depth-first and adds a record's entry only after all of its children.
			// Example: a company with children person (relationship child) and address (another
			// relationship) gives ChildItems [person, address] and ChildAssociationSplit 0.
			List<string> nestedRecords = new List<string>();
			List<string> linkedRecords = new List<string>();
			TransactionMapItem map = new TransactionMapItem();
			map.HasFields = recDef.FieldCount() > 0;
			// A record without idfld gets no entry, and its subtree is never visited.
			if (!recDef.Attributes.HasAttribute("idfld"))
			{
				TraceWriter.WriteTrace("DefineTransactionMap - RecordId - Not Adding - " + recDef.RecordId);
				return; //not an identified record so dont even bother
			}
			foreach (TransformRecordDefinition childRecDef in recDef.ChildrenRecords)
			{
				if( !childRecDef.Attributes.HasAttribute("idfld"))
				{
					TraceWriter.WriteTrace("DefineTransactionMap - RecordId - Not Adding Child Def - " + recDef.RecordId);
					continue; //not an identified record so dont even bother
				}

				// Only relationship exactly "child" counts as nested; any other value, including a
				// missing attribute, is treated as linked.
				if(childRecDef.Attributes.AttributeByName("relationship") == "child")
					nestedRecords.Add(childRecDef.RecordId);
				else
					linkedRecords.Add(childRecDef.RecordId);
				DefineTransactionMap(childRecDef);
			}
			map.ChildAssociationSplit = nestedRecords.Count - 1; //need to know where to split the child and associated records
			nestedRecords.AddRange(linkedRecords);
			map.ChildItems = nestedRecords;

			_transactionProcessMap.Add(recDef.RecordId, map);
		}

		/// <summary>
		/// One entry per identified record definition: its child record ids split into nested and
		/// linked, and whether it defines any fields.
		/// </summary>
		private class TransactionMapItem
		{
			public List<string> ChildItems { get; set; }
			public int ChildAssociationSplit { get; set; }
			public bool HasFields { get; set; }
		}

		/// <summary>
		/// For example, ("company", "comp_type") gives "company-comp_type".
		/// </summary>
		private string CreateSelectCacheKeyId(string recordId, string fieldName)
		{
			return recordId + "-" + fieldName;
		}

		//no longer in use
		private void UpdateIdsOnNestedTransaction(int topId)
		{
			Transaction item = _iterator.Item();
			string entityId = item.TransactionId;
			TransformDefinition tfmDefinition = item.Definition.TransformDefinition;


			//setting topId to 1 will prevent paging

			var iterator = new SDataIterator(new SDataQueryGenerator(true, entityId, tfmDefinition, topId), new SystemConnectorDTO(_logon.SystemId));
			if (iterator.RecordCount == 1)
			{
				UpdateIdsRecursively(iterator);
			}
		}

		private void UpdateIdsRecursively(SDataIterator sDataIterator)
		{
			for (int i = 0; i < _iterator.ChildRecords(); i++)
			{
				if (_iterator.MoveChild(i))
				{
					List<crmrecord> children = new List<crmrecord>();
					string lastChildTransactionId = string.Empty;
					int j = 0;
					while (_iterator.Read())
					{
						Transaction item = _iterator.Item();

						j++;
						if (j == 1)
						{
							sDataIterator.MoveChild(item.TransactionId);
						}
					}
					_iterator.MoveParent();

				}
			}
		}

		/// <summary>
		/// Reports the exception under the transaction id, with the exception's type name as result
		/// code, so a SageCRMImportException gives ResultCode "SageCRMImportException".
		/// </summary>
		private void LogError(Transaction transaction, Exception ex)
		{
			string reason = string.Format(SageCRMRsrc.SOAP_IMPORT_ERROR, transaction.TransactionId, ex.Message);
			_auditController.OnError(_transformId, new List<ErrorEntry>
				                                        {new ErrorEntry
					                                        {
						                                        ErrorReason = reason,
						                                        ResultCode = ex.GetType().Name
					                                        }
				                                        }, transaction);
		}

		private ISOAPImportExtender CreateExtender()
		{
			return new CompanyImportExtender(new SystemConnectorDTO(_logon.SystemId), _webservice, _logon.SessionHeader, _logon.UserId);
		}

        // Do we have to do a database commit on a record by record basis (not a Nested transaction)
        // Can have nested transaction can have indivdual entity commits (In import .Xml its called a NestedImport)
        // Can have top level transaction commits ( "" "" Join with entity import "")
        //
		private CommitType CommitImmediately(string entityId, string parentEntityId)
		{
			// Nested entities are tested first. Examples: ("company", "") gives Nested, ("person",
			// "company") gives Never, ("quoteitems", anything) gives Never, and ("person", "")
			// gives Immediate.
			if (entityId == "quotes" || entityId == "orders" || entityId == "company") //extenders assume we only have 1 company
				return CommitType.Nested;
			if (entityId == "quoteitems" || entityId == "orderitems" || (parentEntityId == "company" && (entityId == "person" || entityId == "phone" || entityId == "email" || entityId == "address" || entityId == "communication" || entityId == "person")))
				return CommitType.Never;
			return CommitType.Immediate;
		}

		/// <summary>
		/// Lists the ids of the child entity's records whose parent-link field equals parentValue.
		/// For example, parentValue 17 gives the filter "&lt;parentField&gt; = 17". Ids are
		/// returned as strings so CreateEntry can match them against record field values, and a
		/// null id becomes a null entry.
		/// </summary>
		internal static List<string> GetChildIdsFromParent(Transaction child, Transaction parent, int parentValue, string systemId)
		{
			List<string> result = new List<string>();
			string parentField = SOAPTransactionHelper.RecordParentFieldName(child, parent);

			string whereString = string.Format("{0} = {1}", parentField, parentValue);

			string idField = SOAPTransactionHelper.GetIdField(child, true);

			SDataIterator it = new SDataIterator(new SDataQueryGenerator(true, child.TransactionId, whereString), (new SystemConnectorDTO(systemId)));
			while (it.MoveNext())
			{
				object[] values = new object[1];
				it.GetValues(new [] {idField}, values);
				result.Add(values[0]?.ToString());
			}

			return result;
		}

		private SystemImport GetImportMetaData(TransformDefinition tfmDef)
		{
			// The system id and import type both come from the transform options, and the import
			// type also selects which SystemImport is returned from the metadata document.
			string systemId = tfmDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_SYSID_OPT);
			string importType = tfmDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			var metaDataExt = new SageCRMMetaDataExtender {ConnectorSettings = new SystemConnectorDTO(systemId), ImportType = importType };
			return metaDataExt.MetaDataDocument[importType];
		}
	}
}

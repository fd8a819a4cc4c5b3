/*
 * Loads bills of materials from a hierarchical transaction iterator into Sage 200 manufacturing.
 * It inserts, updates or deletes each BOM header along with its component, operation, operation
 * resource, subcontract supplier and operation component lines. Initialise must run first to store
 * the iterator, the API wrapper and the insert, update and delete flags. CreateTransactions reads
 * header transactions and passes each to CreateEntry, which fetches or creates the BomRecord,
 * writes its fields, then steps the one shared iterator into child levels and hands each child to
 * an Add method. Line errors are logged and rethrown up to CreateEntry, whose error action decides
 * whether the import stops.
 */
using System;
using Pelrobex.Data.Transform.InteropThunk;

using Sage.Accounting.NominalLedger;
using Sage.Accounting.Stock;
using Sage.Common.DataAccess;
using Pelrobex.Resources;
using Sage.Manufacturing.AccountsBusinessObjects.Factories;
using Sage.Manufacturing.BusinessObjects;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories;
using Sage.Manufacturing.BusinessObjects.Operations;
using Sage.Manufacturing.BusinessObjects.Operations.Factories;
using Sage.Manufacturing.BusinessObjects.Resources;
using Sage.Manufacturing.BusinessObjects.Stock;
using Sage.Manufacturing.BusinessObjects.Stock.Factories;
using Sage.Manufacturing.BusinessObjects.SystemManager.Factories;
using Sage.Manufacturing.BusinessObjects.WorkOrders;
using Sage.ObjectStore;

using Sage.Accounting.Common;

namespace Pelrobex.Connectors45.Sage200
{
    // Sage 200MRP10 Import Class
    #region BOM Bill of Materials
    internal class BOMBillOfMaterials : ISage200Import, IDisposable
    {
        #region Transaction and field name constant values
        /// <summary>
        /// These are the transaction names expected from the iterator. The header name is checked
        /// against the first transaction. The line names are passed to MoveChild, and each block of
        /// child lines runs only when MoveChild returns true for that exact name.
        /// </summary>
        private const string SAGE200_BOM_HDR = "BillOfMaterials";
        private const string SAGE200_COMPONENT_LINE = "ComponentLine";
        private const string SAGE200_OPERATION_LINE = "OperationLine";
        private const string SAGE200_DRAWING_LINE = "DrawingLine";
        private const string SAGE200_OPERATION_RSRC_LINE = "OperationResourceLine";
        private const string SAGE200_OPERATION_SUBCONTRACT_LINE = "OperationSubcontractLine";
        private const string SAGE200_OPERATION_COMPONENT_LINE = "OperationComponentLine";

        /// <summary>
        /// These are source field names read from the transactions. StockCode is read on header,
        /// component line and operation component transactions, and VersionNumber only on headers.
        /// </summary>
        private const string FIELD_STOCK_CODE = "StockCode";
        private const string FIELD_VERSION_NO = "VersionNumber";
        private const string FIELD_COMPONENT_LINE_TYPE = "LineType";
        private const string FIELD_COMPONENT_SEQUENCE = "VersionNumber";
        private const string FIELD_OPERATION_LINE_TYPE = "LineType";
        private const string FIELD_OPERATION_REFERENCE = "OperationReference";
        private const string FIELD_OPERATION_RSRC_TYPE = "ResourceType";
        private const string FIELD_OPERATION_RSRC_PHASE = "OperationPhase";
        #endregion

        #region Local Member Variables
        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        /// <summary>
        /// This is a single cursor shared by every method. CreateEntry and
        /// ProcessOperationOperationLine move it into child levels and back, and the Add methods
        /// receive its current Item. Each MoveChild must therefore be paired with a MoveParent
        /// before the caller reads its next sibling.
        /// </summary>
        private Data.Transform.InteropThunk.TransactionIterator _iterator;
        Sage200APIWrapper _sageWrap;

        /// <summary>
        /// This is cached once from the first header transaction by CacheTransactionFields. When it
        /// is false, CreateEntry never reads VersionNumber and fetches every bill by stock code
        /// alone.
        /// </summary>
        private bool _tranHasVersion;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        /// <summary>
        /// These flags are derived from the bit flags in Initialise. They start false, and
        /// Initialise only ever sets them, never clears them.
        /// </summary>
        bool _isUpdating = false;
        bool _isInserting = false;
        bool _isDeleting = false;

        /// <summary>
        /// Holds the bill most recently reached in CreateEntry after the insert, delete and skip
        /// checks. It is set before the header fields are written.
        /// </summary>
        BomRecord _bomRecord;
        #endregion
        #region ISage200Import Implementation
        // Interface method
        void ISage200Import.Initialise(
                            string transformId,
                            Data.Transform.InteropThunk.TransactionIterator iterator,
                            eERPUpdateOperation updateOperation,
                            eTransformErrorAction errorAction,
                            Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;

            // Each flag is tested as a bit mask, so a combined value sets several at once. For
            // example, eInsert | eUpdate sets _isInserting and _isUpdating and leaves _isDeleting
            // false, so delete flags in the data have no effect.
            if ((_updateOperation & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate) _isUpdating = true;
            if ((_updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert) _isInserting = true;
            if ((_updateOperation & eERPUpdateOperation.eDelete) == eERPUpdateOperation.eDelete) _isDeleting = true;
        }

        // Interface method
        bool ISage200Import.IsPrintJob { get { return false; } }

        // Interface method
        void ISage200Import.CreateTransactions()
        {
            Data.Transform.InteropThunk.Transaction objTranEntry;            // Any transaction

            // Only the first transaction is inspected here. It fixes _tranHasVersion for the whole
            // run and must be a BillOfMaterials header, otherwise the import throws before any
            // bill is written. With an empty iterator this block is skipped and _tranHasVersion
            // stays false.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                objTranEntry = _iterator.Item;
                string tranId = objTranEntry.TransactionId();

                // Cache the field, rather than repetitively check the field exists per tran
                this.CacheTransactionFields(objTranEntry);

                // Check this really is a bill of materials
                if (tranId != SAGE200_BOM_HDR)
                {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_BOM_HDR));
                }
            }

            // i counts processed bills and is passed by reference to
            // MemoryManager.UpdateReleaseMemory after each one.
            int i = 0;

            // Each Read yields one header transaction, which is reported to the audit controller
            // before it is processed. CreateEntry leaves the iterator at header level in its
            // finally block, so the next Read continues among the headers.
            while (_iterator.Read())
            {
                objTranEntry = _iterator.Item;
                _sageWrap.AuditController.OnProcess(ref _transformId, ref objTranEntry);

                // Process the transactions...
                CreateEntry(objTranEntry);

                ++i;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        // Interface method
        void ISage200Import.Post()
        {
            // No need to do anything
        }
        #endregion

        #region Sage 200 Input methods
        /// <summary>
        /// Handles one header transaction. It resolves the stock code and optional version to an
        /// existing BomRecord or a new one, then applies the insert, update and delete flags. It
        /// writes the header fields, loads the child lines, saves with Update and audits the
        /// result. Errors from any child Add method end up in this catch, so a failing line stops
        /// the bill before Update is reached.
        /// </summary>
        private void CreateEntry(Data.Transform.InteropThunk.Transaction transaction)
        {
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord bomRecord = null;
            bool isProcessingInsert = false;

            try
            {
                // Decalre our variables which will hold the incoming transaction field values
                string stockCode, versionNo;
                // The stock code is mandatory. A null or empty value throws and is handled by the
                // catch below like any other failure of this bill.
                stockCode = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;
                versionNo = String.Empty; // We may not have a version number for a given BOM

                if (this._tranHasVersion)
                {
                    versionNo = transaction.GetValueNullReturn(FIELD_VERSION_NO) as string;
                }

                if (string.IsNullOrEmpty(stockCode))
                {
                    throw new Sage200ImportException(Sage200Rsrc.BOM_EMPTY_ITEM_CODE_ERR);
                }

                // The version narrows the lookup when present. StockCode A1 with VersionNumber 2
                // calls Fetch(A1, 2), while a blank or absent version calls Fetch(A1).
                if (!string.IsNullOrEmpty(stockCode) && !string.IsNullOrEmpty(versionNo))
                {
                    bomRecord = BomRecordFactory.Factory.Fetch(stockCode, versionNo);
                }
                else if (!string.IsNullOrEmpty(stockCode))
                {
                    bomRecord = BomRecordFactory.Factory.Fetch(stockCode);
                }

                // We will look the BOM up in the Sage 200 target. If the BOM does not exist we will insert this BOM,
                // otherwise the update logic is applied.

                if (bomRecord == null)
                {
                    // A missing bill is created only when inserting is enabled. Otherwise the bill
                    // is skipped with no audit entry, and the finally block still runs with no
                    // record to dispose.
                    if (this._isInserting)
                    {
                        // Marks the bill as new, so the audit records an insert and
                        // AddBomOperationComponent skips its search for stored operation
                        // components.
                        isProcessingInsert = true;
                        // The first occurance of the BOM record. Create the new BOM record
                        bomRecord = BomRecordFactory.Factory.CreateNew(stockCode, true, true); // The ERP will generate a version no.
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // With delete enabled and the delete flag set, the bill is deleted and the
                    // delete is audited here. The finally block still runs.
                    if (this._isDeleting && IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomRecord.Delete();
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        return;
                    }
                    else if (!this._isUpdating)
                    {
                        // An existing bill that is not flagged for deletion is left untouched and
                        // unaudited when updating is disabled.
                        return;
                    }
                }

                this._bomRecord = bomRecord;

                this._sageWrap.SetField(bomRecord, "Reference", transaction);
                this._sageWrap.SetField(bomRecord, "Description", transaction);
                this._sageWrap.SetField(bomRecord, "ChangeReference", transaction);
                this._sageWrap.SetField(bomRecord, "QualityStandard", transaction);
                this._sageWrap.SetField(bomRecord, "BomVersion", transaction);

                // IsOnHold is written before it is read below. The hold reason is therefore looked
                // up only when the resulting value leaves the bill on hold.
                this._sageWrap.SetField(bomRecord, "IsOnHold", transaction);

                if (bomRecord.IsOnHold)
                {
                    this._sageWrap.SetFieldFromFactoryFetch(transaction, "BomReasonForHold", bomRecord, "BomReasonForHoldObject", BomReasonForHoldFactory.Factory, true);
                }

                this._sageWrap.SetField(bomRecord, "EffectiveFromDate", transaction);
                this._sageWrap.SetField(bomRecord, "EffectiveToDate", transaction);

                // process the sub-entries.

                // Second level iterator tests first
                if (_iterator.MoveChild(SAGE200_COMPONENT_LINE))
                {
                    // Component lines are loaded before operation lines because
                    // AddBomOperationComponent links operation components to component lines by
                    // stock code. Components added in this same bill are therefore already in the
                    // collection when operations are read.
                    while (_iterator.Read())
                    {
                        AddBomComponentLines(bomRecord, _iterator.Item);
                    }

                    // Returns the iterator to header level. Without this, the next MoveChild would
                    // search beneath the component lines instead of beneath the header.
                    _iterator.MoveParent();
                }

                if (_iterator.MoveChild(SAGE200_OPERATION_LINE))
                {
                    while (_iterator.Read())
                    {
                        // The default build package's component line collection is passed in so
                        // that operation components can be matched against it. isProcessingInsert
                        // tells the operation code that the bill is new.
                        AddBomOperationsLines(bomRecord, _iterator.Item, isProcessingInsert, bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection);
                    }

                    _iterator.MoveParent();
                }

                if (_iterator.MoveChild(SAGE200_DRAWING_LINE))
                {
                    while (_iterator.Read())
                    {
                        AddBomDrawingsLines(bomRecord, _iterator.Item);
                    }

                    _iterator.MoveParent();
                }

                // Analysis fields are set after all child lines, and only then is the record saved
                // with Update. If an exception occurs before this point, this method saves nothing
                // for the bill.
                _sageWrap.SetAnalysisFields(transaction, typeof(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord), bomRecord);

                // Save the record
                bomRecord.Update();

                // The bill's audit entry is written after Update returns. Child lines have already
                // recorded their own insert, update or delete audits as they were processed.
                if (isProcessingInsert)
                {
                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception err)
            {
                string errText = String.Empty;

                // Every failure of this bill is logged here, including errors already logged and
                // rethrown by the line methods, so a line error is logged at both levels.
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_COMPONENT_ERR);

                switch (_errAction)
                {
                    // Rethrowing ends the read loop in CreateTransactions, so later bills are not
                    // processed. Continue and RejectRecord move on to the next bill.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        {
                            // Throw exception
                            throw;
                        }
                    // With these actions the exception is swallowed. The bill is not saved, and
                    // the read loop in CreateTransactions continues with the next header.
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // Ignore
                        break;
                }
            }
            finally
            {
                // Move back to header
                if (_iterator.Item.TransactionId() != SAGE200_BOM_HDR) _iterator.MoveParent();
                // The finally block moves up one level only when the current item is not the
                // header, which restores header level after a failure inside a child loop. The
                // fetched or created record is disposed on every path where one exists, including
                // after Delete.
                if (bomRecord != null) bomRecord.Dispose();
            }
        }

        /// <summary>
        /// Sets one nominal code of a stock item from a transaction field. A blank field, or a code
        /// for which CreateNonimalSpec returns null, leaves the stock item unchanged. Otherwise the
        /// code that the nominal ledger finds for that specification is stored under the given
        /// usage type.
        /// </summary>
        private void SetStockNominalCodes(Data.Transform.InteropThunk.Transaction transaction, string fieldName, Sage.Accounting.Stock.StockItem stockItem, NominalUsageTypeEnum nomType)
        {
            string code = transaction.GetValueNullReturn(fieldName) as string;

            if (!string.IsNullOrEmpty(code))
            {
                NominalCodes nomCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
                NominalSpecification nomSpec = this._sageWrap.CreateNonimalSpec(code);

                if (nomSpec != null)
                {
                    stockItem.StockItemNominalCodes[nomType].NominalCode = nomCodes.FindNominalCode(nomSpec);
                }
            }
        }

        private void AddBomComponentLines(BomRecord bomRecord, Data.Transform.InteropThunk.Transaction transaction)
        {
            bool isUpdating = false;
            // As BOM components can be reappplied, the SequenceNumber is used to uniquely identfy the item corresponds to a SequenceNumber.
            BomComponentLine bomComponentLine = null;
            decimal seqNo = 0;

            try
            {
                string strSeqNo = transaction.GetValueNullReturn("SequenceNumber") as string;
                // Lets use the sequence number we've get in the BOM as PK, or make a new one.
                if (!string.IsNullOrEmpty(strSeqNo))
                {
                    // Get the sequence number value
                    seqNo = Pelrobex.Utils.Converter.ConvertTo<decimal>(strSeqNo);

                    // try to iddentiy a line with the sequence number comming in
                    for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Count; i++)
                    {
                        // If the loop ends without a match, bomComponentLine still refers to the
                        // last line examined. isUpdating stays false, so that reference is
                        // replaced by a new line below and the existing line is not modified.
                        bomComponentLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection[i];
                        if (bomComponentLine.SequenceNumber == seqNo)
                        {
                            isUpdating = true;
                            break;
                        }
                    }
                }
                else
                {
                    // There were wasnt a sequence number loaded in the file: GetNextSequenceNumber, to add a new 
                    // component line with a new sequence number.
                    seqNo = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.GetNextSequenceNumber();
                }

                // No line identified with the sequence number: Make a new one
                if (!isUpdating)
                {
                    // Nothing to update, so make a new one
                    bomComponentLine = BomComponentLineFactory.Factory.CreateNew();
                    // Add the providid PK
                    this._sageWrap.SetField(bomComponentLine, "SequenceNumber", seqNo);
                }
                else
                {
                    // It is an udpate, but there may still be a deleted line.
                    if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        // The removal is made only on the in-memory collection, which is saved
                        // when CreateEntry calls Update on the bill. The delete is audited
                        // immediately.
                        bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Remove(bomComponentLine);
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        return;
                    }
                }


                // LineType is written first because the switch below reads it back from the line
                // to choose which fields apply.
                this._sageWrap.SetField(bomComponentLine, "LineType", transaction);

                switch (bomComponentLine.LineType)
                {
                    // Comment lines carry only their text and the report flag. Stock, quantity and
                    // the other material fields are not written.
                    case BomComponentLineType.Comment:
                    {
                        this._sageWrap.SetField(bomComponentLine, "CommentText", transaction);
                        this._sageWrap.SetField(bomComponentLine, "ShowCommentOnReport", transaction);
                    } break;

                    default:
                    {
                        // The stock item is fetched only when StockCode exists and is set, so a
                        // transaction without a stock code does not replace the line's item
                        // through this fetch.
                        if (transaction.HasField(FIELD_STOCK_CODE) && transaction.IsFieldSet(FIELD_STOCK_CODE))
                        {
                            bomComponentLine.StockItem = MseStockItemFactory.Factory.Fetch(transaction.GetFieldValues<string>(FIELD_STOCK_CODE));
                        }

                        this._sageWrap.SetField(bomComponentLine, FIELD_STOCK_CODE, transaction);

                        this._sageWrap.SetFieldDecimal(bomComponentLine, "Quantity", transaction, 5);

                        this._sageWrap.SetField(bomComponentLine, "UnitOfMeasure", transaction);
                        this._sageWrap.SetField(bomComponentLine, "Description", transaction);
                        this._sageWrap.SetField(bomComponentLine, "Instructions", transaction);

                        this._sageWrap.SetFieldDecimal(bomComponentLine, "ScrapPercentage", transaction, 2);

                        this._sageWrap.SetField(bomComponentLine, "FixedQuantity", transaction);
                        this._sageWrap.SetField(bomComponentLine, "Notes", transaction);

                    } break;
                }

                // New lines are added to the collection only after all their fields are set. The
                // sequence number the line holds is then written back to the transaction when it
                // has that field, so later processing sees the assigned value.
                if (!isUpdating)
                {
                    // When we construct a new Component we insert it in to teh collection.
                    bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Add(bomComponentLine);

                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                    
                    if (transaction.HasField("SequenceNumber"))
                        transaction.SetFieldValue("SequenceNumber", bomComponentLine.SequenceNumber);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception err)
            {
                // The error is logged with the line's context and rethrown, so CreateEntry
                // abandons the whole bill. One bad line prevents the bill from being saved.
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_COMPONENT_LINE_ERR);
                throw;
            }
        }


        /// <summary>
        /// Adds, updates or deletes one operation line keyed by SequenceNumber, matching the same
        /// way as component lines. Operation and subcontract lines are passed to
        /// ProcessOperationOperationLine, which adds new lines to the collection itself, while
        /// comment lines are added here. isNewBOM and components are passed through for matching
        /// operation components.
        /// </summary>
        private void AddBomOperationsLines(BomRecord bomRecord, Data.Transform.InteropThunk.Transaction transaction, bool isNewBOM, BomComponentLineCollection components)
        {
            bool isNew = true;
            var lineType = BomOperationLineType.Operation;

            BomOperationLine bomOperationLine = null;
            try
            {
                string strSeqNo = transaction.GetValueNullReturn("SequenceNumber") as string;
                // Lets use the sequence number we've get in the BOM as PK, or make a new one.
                if (!string.IsNullOrEmpty(strSeqNo))
                {
                    // Get the sequence number value
                    decimal seqNo = Pelrobex.Utils.Converter.ConvertTo<decimal>(strSeqNo);

                    // try to iddentiy a line with the sequence number comming in
                    for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Count; i++)
                    {
                        bomOperationLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection[i];
                        if (bomOperationLine.SequenceNumber == seqNo)
                        {
                            isNew = false; ;
                            break;
                        }
                    }
                }

                // No line identified with the sequence number: Make a new one
                if (isNew)
                {
                    // Nothing to update, so make a new one
                    bomOperationLine = BomOperationLineFactory.Factory.CreateNew();
                    
                    // A supplied but unmatched sequence number is copied from the transaction. A
                    // blank one takes the collection's next number, which is also written back to
                    // the transaction when it has the field.
                    if(!string.IsNullOrEmpty(strSeqNo))
                    {
                        this._sageWrap.SetField(bomOperationLine, "SequenceNumber", transaction);
                    }
                    else
                    {
                        decimal seqNo = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.GetNextSequenceNumber();
                        this._sageWrap.SetField(bomOperationLine, "SequenceNumber", seqNo);

                        if (transaction.HasField("SequenceNumber"))
                            transaction.SetFieldValue("SequenceNumber", seqNo);
                    }

                    // The line type is only set when supplied.
                    if (transaction.HasField("LineType") && transaction.IsFieldSet("LineType"))
                    {
                        this._sageWrap.SetField(bomOperationLine, "LineType", transaction);
                    }

                    isNew = true;
                }
                else
                {
                    // It is an udpate, but there may still be a deleted line.
                    if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Remove(bomOperationLine);
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        return;
                    }
                }

                // The type is read from the line, not from the transaction. An existing line
                // therefore keeps its stored type until ProcessOperationOperationLine sets it from
                // the Subcontract value.
                lineType = bomOperationLine.LineType;

                switch (lineType)
                {
                        // If the line is an operation or subcontract then we process the operation itself
                    case BomOperationLineType.Operation:
                    case BomOperationLineType.Subcontract:
                    {
                        // we need to see if the operation exists in the bom
                            this.ProcessOperationOperationLine(isNew, bomOperationLine, transaction, isNewBOM, components, bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection);
                    }
                    break;

                    case BomOperationLineType.Comment:
                    {
                        this._sageWrap.SetField(bomOperationLine, "CommentText", transaction);
                        this._sageWrap.SetField(bomOperationLine, "ShowCommentOnReport", transaction);

                        // Comment lines are added to the collection here because they do not pass
                        // through ProcessOperationOperationLine.
                        if (isNew)
                            bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Add(bomOperationLine);
                    }
                    break;
                }

                // Each operation line is audited once, after its children, so the child resource
                // and subcontract audits are recorded before it.
                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception err)
            {
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_OPERATION_ERR);
                throw;
            }
        }

        /// <summary>
        /// Creates or loads the BomOperation behind an operation line, writes its fields, then
        /// loads its resource, subcontract supplier and operation component child lines. A new line
        /// with an OperationReference is populated from the operations register. In both cases the
        /// new line is added to the operations collection before its fields and children are
        /// written.
        /// </summary>
        private void ProcessOperationOperationLine(bool isNew, BomOperationLine bomOperationLine,
            Data.Transform.InteropThunk.Transaction transaction, bool isNewBOM, BomComponentLineCollection components, BomOperationLineCollection operations)
        {
            // True only while the iterator is inside one of the child levels below. If an
            // exception escapes a child loop, the finally block uses this flag to move the
            // iterator back up to the operation line level.
            bool isResourceLine = false;

            try
            {
                Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperation bomOperation = null;

                if (isNew)
                {
                    bomOperation = BomOperationFactory.Factory.CreateNew();

                    if (transaction.HasField(FIELD_OPERATION_REFERENCE) && transaction.IsFieldSet(FIELD_OPERATION_REFERENCE))
                    {
                        // Populate the BOM operation from the operations register.
                        Operation operationsRegisteroperation;
                        operationsRegisteroperation = OperationFactory.Factory.Fetch(transaction.GetFieldValues<string>(FIELD_OPERATION_REFERENCE));
                        bomOperation.PopulateFromOperationsRegister(operationsRegisteroperation);

                        bomOperationLine.BomOperationObject = bomOperation;
                        bomOperationLine.LineType = BomOperationLineType.Operation;
                        // The line stores the database key of the register operation it was
                        // populated from.
                        bomOperationLine.OPOperationID = operationsRegisteroperation.PrimaryKey.GetDbKey();
                    }
                    else
                    {
                        // Without an OperationReference, the line gets a fresh operation whose
                        // fields come only from this transaction.
                        bomOperationLine.BomOperationObject = bomOperation;
                        bomOperationLine.LineType = BomOperationLineType.Operation;
                    }

                    // New operation lines are added before their fields and children are written,
                    // unlike component lines, which are added last.
                    operations.Add(bomOperationLine);
                }
                else
                {
                    bomOperation = bomOperationLine.BomOperationObject;
                }

                _sageWrap.SetField(bomOperation, "Reference", transaction);
                _sageWrap.SetField(bomOperation, "Description", transaction);

                _sageWrap.SetField(bomOperation, "Subcontract", transaction);
                // The line type is finally decided by the Subcontract value, overriding the
                // Operation type set for new lines. True gives a Subcontract line and false an
                // Operation line.
                if (bomOperation.Subcontract)
                {
                    bomOperationLine.LineType = BomOperationLineType.Subcontract;
                }
                else
                {
                    bomOperationLine.LineType = BomOperationLineType.Operation;
                }


                _sageWrap.SetField(bomOperation, "Nonprinting", transaction, "NonPrinting");
                _sageWrap.SetField(bomOperation, "OverlapPercentage", transaction);
                _sageWrap.SetField(bomOperation, "OverlapQuantity", transaction);
                _sageWrap.SetField(bomOperation, "Shrinkage", transaction);
                _sageWrap.SetField(bomOperation, "QuantityPerRun", transaction);

                _sageWrap.SetField(bomOperation, "DefaultRunTimeHours", transaction);
                _sageWrap.SetField(bomOperation, "DefaultRunTimeMinutes", transaction);
                _sageWrap.SetField(bomOperation, "DefaultRunTimeSeconds", transaction);

                _sageWrap.SetField(bomOperation, "DelayHours", transaction);
                _sageWrap.SetField(bomOperation, "DelayMinutes", transaction);
                _sageWrap.SetField(bomOperation, "DelaySeconds", transaction);

                _sageWrap.SetField(bomOperation, "Notes", transaction);

                // Must match onState Tran Name
                if (_iterator.MoveChild(SAGE200_OPERATION_RSRC_LINE))
                {
                    // The flag is set before reading and cleared only after MoveParent. A failure
                    // inside the loop leaves it true, so the finally block performs the missing
                    // MoveParent.
                    isResourceLine = true;
                    while (_iterator.Read())
                    {
                        AddBomOperationResource(bomOperation, _iterator.Item);
                    }

                    _iterator.MoveParent();
                    isResourceLine = false;
                }

                if (_iterator.MoveChild(SAGE200_OPERATION_SUBCONTRACT_LINE))
                {
                    isResourceLine = true;
                    while (_iterator.Read())
                    {
                        AddBomOperationSubcontract(bomOperation, _iterator.Item);
                    }

                    _iterator.MoveParent();
                    isResourceLine = false;
                }

                if (_iterator.MoveChild(SAGE200_OPERATION_COMPONENT_LINE))
                {
                    isResourceLine = true;
                    while (_iterator.Read())
                    {
                        // The operation line, not the operation, is passed because a new operation
                        // component records the line's key and object.
                        AddBomOperationComponent(bomOperationLine, _iterator.Item, isNewBOM, components);
                    }

                    _iterator.MoveParent();
                    isResourceLine = false;
                }

            }
            catch (Exception err)
            {
                // The error is logged and rethrown. The finally block then restores the iterator
                // level, and the caller logs the error again.
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_OPERATION_ERR);
                throw;
            }
            finally
            {
                if (isResourceLine)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds, updates or deletes one resource of a BomOperation keyed by SequenceNumber, with
        /// the same rules as operation lines. A supplied unmatched number is copied from the
        /// transaction, while a blank one takes the next number and writes it back. Only a matched
        /// resource can be deleted. New resources are added to OperationResources after their
        /// fields are set.
        /// </summary>
        private void AddBomOperationResource(BomOperation bomOperation, Data.Transform.InteropThunk.Transaction transaction)
        {
            try
            {
                bool isNew = true;

                BomOperationResource bomOperationResource = null;

                string strSeqNo = transaction.GetValueNullReturn("SequenceNumber") as string;

                // try to iddentiy a line with the sequence number comming in
                if (!string.IsNullOrEmpty(strSeqNo))
                {
                    // Get the sequence number value
                    decimal seqNo = Pelrobex.Utils.Converter.ConvertTo<decimal>(strSeqNo);

                    for (int i = 0; i < bomOperation.OperationResources.Count; i++)
                    {
                        // Items of OperationResources are cast to BomOperationResource so that
                        // SequenceNumber can be read.
                        bomOperationResource = (BomOperationResource)bomOperation.OperationResources[i];
                        if (bomOperationResource.SequenceNumber == seqNo)
                        {
                            isNew = false;
                            break;
                        }
                    }
                }

                // No line identified with the sequence number: Make a new one
                if (isNew)
                {
                    // Nothing to update, so make a new one
                    bomOperationResource = BomOperationResourceFactory.Factory.CreateNew();

                    if (!string.IsNullOrEmpty(strSeqNo))
                    {
                        this._sageWrap.SetField(bomOperationResource, "SequenceNumber", transaction);
                    }
                    else
                    {
                        decimal seqNo = bomOperation.OperationResources.GetNextSequenceNumber();
                        this._sageWrap.SetField(bomOperationResource, "SequenceNumber", seqNo);

                        if (transaction.HasField("SequenceNumber"))
                            transaction.SetFieldValue("SequenceNumber", seqNo);
                    }
                }
                else
                {
                    // It is an udpate, but there may still be a deleted line.
                    if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomOperation.OperationResources.Remove(bomOperationResource);
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        return;
                    }
                }

                _sageWrap.SetField(bomOperationResource, FIELD_OPERATION_RSRC_TYPE, transaction);
                _sageWrap.SetField(bomOperationResource, FIELD_OPERATION_RSRC_PHASE, transaction);
                _sageWrap.SetField(bomOperationResource, "Reference", transaction);
                _sageWrap.SetField(bomOperationResource, "Description", transaction);
                _sageWrap.SetField(bomOperationResource, "Hours", transaction);
                _sageWrap.SetField(bomOperationResource, "Minutes", transaction);
                _sageWrap.SetField(bomOperationResource, "Seconds", transaction);
                _sageWrap.SetField(bomOperationResource, "CostQuantity", transaction);
                _sageWrap.SetField(bomOperationResource, "CostRate", transaction);
                _sageWrap.SetField(bomOperationResource, "PrimaryResource", transaction);

                _sageWrap.SetField(bomOperationResource, "SecondaryResource", transaction);

                _sageWrap.SetField(bomOperationResource, "ExportToGraphicalPlanner", transaction);
                _sageWrap.SetField(bomOperationResource, "FixedLength", transaction);
                _sageWrap.SetField(bomOperationResource, "FixedLengthQuantity", transaction);

                _sageWrap.SetField(bomOperationResource, "ManningLevel", transaction);

                _sageWrap.SetField(bomOperationResource, "Notes", transaction);

                if (isNew)
                {
                    bomOperation.OperationResources.Add(bomOperationResource);
                    
                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception err)
            {
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_OPERATION_RSRC_ERR);
                throw;
            }
        }

        /// <summary>
        /// Adds, updates or deletes one subcontract supplier of a BomOperation, keyed by the
        /// Supplier account reference rather than a sequence number. With a blank reference no
        /// search is made, so a new supplier row is created.
        /// </summary>
        private void AddBomOperationSubcontract(BomOperation bomOperation, Data.Transform.InteropThunk.Transaction transaction)
        {
            try
            {
                bool isNew = true;

                BomOperationSubcontractSupplier bomOperationSubcontractSupplier = null;

                string accountReference = transaction.GetValueNullReturn("Supplier") as string;

                if (!string.IsNullOrEmpty(accountReference))
                {
                    for (int i = 0; i < bomOperation.SubcontractSuppliers.Count; i++)
                    {
                        bomOperationSubcontractSupplier = (BomOperationSubcontractSupplier)bomOperation.SubcontractSuppliers[i];
                        // Account references are compared with ==, so case and spacing must match
                        // exactly for a row to be found.
                        if (bomOperationSubcontractSupplier.SupplierAccountRef == accountReference)
                        {
                            isNew = false;
                            break;
                        }
                    }
                }

                if (isNew)
                {
                    // A new row gets its supplier account by fetching the incoming account
                    // reference. An existing row keeps its current supplier.
                    bomOperationSubcontractSupplier = BomOperationSubcontractSupplierFactory.Factory.CreateNew();

                    // For sage 200 - We need to go get the suuplier object
                    bomOperationSubcontractSupplier.Supplier = SupplierAccountFactory.Factory.Fetch(accountReference);
                }
                else
                {
                    // It is an udpate, but there may still be a deleted line.
                    if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomOperation.SubcontractSuppliers.Remove(bomOperationSubcontractSupplier);
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        return;
                    }
                }

                _sageWrap.SetField(bomOperationSubcontractSupplier, "OrderReference", transaction);

                _sageWrap.SetField(bomOperationSubcontractSupplier, "OrderDetails", transaction);

                _sageWrap.SetField(bomOperationSubcontractSupplier, "LeadTime", transaction);
                _sageWrap.SetField(bomOperationSubcontractSupplier, "Saturday", transaction);
                _sageWrap.SetField(bomOperationSubcontractSupplier, "Sunday", transaction);

                _sageWrap.SetFieldFromFactoryFetch(transaction, "CostHeading", bomOperationSubcontractSupplier, CostHeadingFactory.Factory, true);

                _sageWrap.SetField(bomOperationSubcontractSupplier, "DefaultSupplier", transaction);


                if (isNew)
                {
                    bomOperation.SubcontractSuppliers.Add(bomOperationSubcontractSupplier);

                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception err)
            {
                _sageWrap.LogError(transaction, err, Sage200Rsrc.BOM_OPERATION_SUBCTRCT_ERR);
                throw;
            }
        }


        /// <summary>
        /// Links a component line of the bill to an operation with a quantity. For an existing
        /// bill, it first looks for an operation component with the incoming stock code. Failing
        /// that, it creates one only when componentLines holds a line with that stock code, so
        /// StockCode B2 with no B2 component line is ignored. This method has no catch and writes
        /// no audit entry, so exceptions reach the catch in ProcessOperationOperationLine.
        /// </summary>
        private void AddBomOperationComponent(BomOperationLine bomOperationLine, Data.Transform.InteropThunk.Transaction transaction, bool isNewBOM, BomComponentLineCollection componentLines)
        {
            bool isNew = true;
            BomOperationComponent bomOperationComponent = null;

            string strSourceSeqNo = transaction.GetValueNullReturn("Sequence") as string;
            string stockCode = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;
            BomOperation bomOperation = bomOperationLine.BomOperationObject;

            // Attempt to find an existing operation component by its stock code
            if (!isNewBOM && !string.IsNullOrEmpty(stockCode))
            {
                // A new bill has no stored operation components, so matching is skipped when
                // isNewBOM is true and every loaded row is treated as new.
                for (int i = 0; i < bomOperation.BomOperationComponents.Count; i++)
                {
                    bomOperationComponent = bomOperation.BomOperationComponents[i];
                    if (bomOperationComponent.BomComponentLineObject.StockCode == stockCode)
                    {
                        isNew = false;
                        break;
                    }
                }
            }

            if (isNew)
            {
                // Clears the last item examined by the search, so a null after the loop means no
                // matching component line was found.
                bomOperationComponent = null;

                // Make sure the component being loaded is a component in the bom.
                foreach (Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomComponentLine component in componentLines)
                {
                    if (component.StockCode == stockCode)
                    {
                        bomOperationComponent = BomOperationComponentFactory.Factory.CreateNew();
                        // The new row records the database keys of both the component line and the
                        // operation line, as well as the objects themselves.
                        bomOperationComponent.BomComponentLineID = component.PrimaryKey.GetDbKey();
                        bomOperationComponent.BomOperationLineID = ((BomOperationLine)bomOperationLine).PrimaryKey.GetDbKey();
                        bomOperationComponent.BomOperationLineObject = bomOperationLine;
                        bomOperationComponent.BomComponentLineObject = component;
                        break;
                    }
                }
            }

            // If we're updating we need to have a component to update.
            if (!isNew || (isNew && bomOperationComponent != null))
            {
                // Reached for a matched component or a newly created one. When no matching
                // component line exists, nothing is written.
                _sageWrap.SetField(bomOperationComponent, "Quantity", transaction);

                if (isNew)
                {
                    bomOperation.BomOperationComponents.Add(bomOperationComponent);
                }
            }
        }

        private void AddBomDrawingsLines(BomRecord bomRecord, Data.Transform.InteropThunk.Transaction transaction)
        {
        }
        #endregion

        #region Private Support Methods
        private void CacheTransactionFields(Data.Transform.InteropThunk.Transaction transaction)
        {
            // Field presence is checked once on the first header and applied to every later
            // header, so all headers are expected to share the first one's field layout.
            this._tranHasVersion = transaction.HasField(FIELD_VERSION_NO);
        }

        /// <summary>
        /// Returns true only when the field exists, is set and its string value parses as Boolean
        /// true. Boolean.TryParse ignores case and surrounding whitespace, so TRUE is accepted
        /// while 1 or yes give false. A missing or unset field passes null to TryParse, which
        /// yields false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Data.Transform.InteropThunk.Transaction transaction, string fieldId)
        {
            bool ret = false;

            Boolean.TryParse(transaction.HasField(fieldId) && transaction.IsFieldSet(fieldId) ? transaction.GetFieldValues(fieldId).ToString() : null, out ret);

            return (transaction.HasField(fieldId) && transaction.IsFieldSet(fieldId) && ret);
        }
        #endregion

        #region IDisposable Methods
        // ~ = destructor
        ~BOMBillOfMaterials()
        {
            // Finalizer
            Dispose(false);
        }

        // Implement IDisposable interface
        public void Dispose()
        {
            // Dispose of managed code...
            Dispose(true);
            // Dispose of all objects...
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the wrapper received in Initialise. The finalizer path
        /// passes false and touches no other objects, because they may already have been finalized.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The wrapper handed to Initialise is disposed together with this importer.
                DisposeObj(_sageWrap);
            }
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
        #endregion
    }
    #endregion
}

/*
 * Imports bills of materials into Sage 200 manufacturing from a transaction iterator whose entries
 * form a tree. A BillOfMaterials header entry has ComponentLine, OperationLine and DrawingLine
 * children, and each operation line has resource, subcontract and component children. Initialise
 * stores the iterator, the wrapper and the insert, update and delete flags. CreateTransactions
 * then reads each top-level entry, and CreateEntry fetches or creates the BOM, copies header
 * fields, steps into each child group with MoveChild, Read and MoveParent, and saves everything
 * with one Update. The child handlers match existing lines, apply deletes or field values, and log
 * and rethrow errors. CreateEntry's error action decides whether the import aborts or continues,
 * and its finally block returns the cursor to header level.
 */
using System;

#region Sage Usings

using Sage.Common.DataAccess;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials;
using Sage.Manufacturing.BusinessObjects.Operations;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories;
using Sage.Manufacturing.BusinessObjects.Operations.Factories;
using Sage.Manufacturing.BusinessObjects.Stock.Factories;
using Sage.Accounting.Stock;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.Common;
using Sage.Manufacturing.BusinessObjects.CostingRun.Factories;
using Sage.Manufacturing.AccountsBusinessObjects.Factories;
using Sage.Manufacturing.BusinessObjects.SystemManager.Factories;
using Sage.Manufacturing.BusinessObjects;

#endregion

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Log;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// BOMBillOfMaterials is an import utility, runs inside Sage 200  Professional Edition '06 
    ///  and updates Bills of Materials.
    /// </summary>
    class BOMBillOfMaterials : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// The TransactionId expected on top-level entries. CreateTransactions checks the first
        /// entry against it, and CreateEntry's finally block compares the current entry with it to
        /// tell whether the cursor is still below header level.
        /// </summary>
        const string SAGE200_BOM_HDR = "BillOfMaterials";
        /// <summary>
        /// Child group names passed to MoveChild. The component, operation and drawing groups sit
        /// under a header entry. The resource, subcontract and component groups sit under an
        /// operation line entry.
        /// </summary>
        private const string SAGE200_COMPONENT_LINE = "ComponentLine";
        private const string SAGE200_OPERATION_LINE = "OperationLine";
        private const string SAGE200_DRAWING_LINE = "DrawingLine";
        private const string SAGE200_OPERATION_RSRC_LINE = "OperationResourceLine";
        private const string SAGE200_OPERATION_SUBCONTRACT_LINE = "OperationSubcontractLine";
        private const string SAGE200_OPERATION_COMPONENT_LINE = "OperationComponentLine";

        /// <summary>
        /// Field names looked up on entries. The stock code field keys the BOM on header entries,
        /// chooses the stock item on component entries, and links to a component line on operation
        /// component entries.
        /// </summary>
        const string FIELD_STOCK_CODE = "StockCode";
        const string FIELD_VERSION_NO = "VersionNumber";
        const string FIELD_COMPONENT_LINE_TYPE = "LineType";
        const string FIELD_COMPONENT_SEQUENCE = "VersionNumber";
        const string FIELD_OPERATION_LINE_TYPE = "LineType";
        const string FIELD_OPERATION_REFERENCE = "OperationReference";
        const string FIELD_OPERATION_RSRC_TYPE = "ResourceType";
        const string FIELD_OPERATION_RSRC_PHASE = "OperationPhase";

        #endregion

        #region Instance Fields

        /// <summary>
        /// Set once by Initialise and shared by every method below. The iterator is a single cursor
        /// that the nested child loops move down and back up, so each MoveChild must be matched by
        /// a MoveParent before the next group is entered.
        /// </summary>
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Consulted only in CreateEntry's catch block. The child handlers always rethrow whatever
        /// this holds, so the choice between aborting and continuing is made once per header entry.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Cached from the first entry only. When this is false, CreateEntry never reads a version
        /// and always fetches the BOM by stock code alone.
        /// </summary>
        private bool _tranHasVersion;
        private String _transformId;
        private eERPUpdateOperation _updateOperation;

        /// <summary>
        /// Read only at header level. A missing BOM is created only when inserting, an existing BOM
        /// is deleted only when deleting and its delete flag is true, and it is changed only when
        /// updating. Child lines apply their own delete flags whatever these hold.
        /// </summary>
        private bool _isUpdating;
        private bool _isInserting;
        private bool _isDeleting;

        private Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord _bomRecord;

        #endregion

        #region ISage200Import Members

        /// <summary>
        /// Must run before CreateTransactions, because it supplies the iterator, wrapper and
        /// transform id that every later call uses. The Sage application object is taken from the
        /// wrapper.
        /// </summary>
        void ISage200Import.Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._updateOperation = updateOperation;
            this._sageWrap = wrapper;
            this._application = wrapper.Application;

            // Each test masks one bit, so several modes can be on together. For example, eInsert
            // combined with eDelete sets _isInserting and _isDeleting and leaves _isUpdating
            // false, so existing BOMs without a delete flag are left untouched.
            if ((this._updateOperation & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                this._isUpdating = true;
            if ((this._updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                this._isInserting = true;
            if ((this._updateOperation & eERPUpdateOperation.eDelete) == eERPUpdateOperation.eDelete)
                this._isDeleting = true;
        }

        /// <summary>
        /// This import is NOT a print job. This method is stubbed out.
        /// </summary>
        bool ISage200Import.IsPrintJob { get { return false; } }

        /// <summary>
        /// This method iterates through the transaction entries (outer memory) and calls the function to
        /// import a bill of material entries.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // Move the iterator to the first entry and cache all the headers from this entry so that they
            // can be used throughout all the entries in the transaction - improves performance since we
            // don't need to check whether the headers exist on each and every entry
            if (!this._iterator.EOF)
            {
                // Only the first entry is inspected here. Its field layout is cached for all
                // entries and its TransactionId is checked, so later entries are taken to share
                // both.
                this._iterator.MoveFirst();

                Transaction transactionHeader = this._iterator.Item();

                string curTransactionId = transactionHeader.TransactionId;
                this.CacheTransactionFields(transactionHeader);


                // Check that the operation is bill of material
                if (curTransactionId != SAGE200_BOM_HDR)
                {
                    // This throw is outside CreateEntry's try block, so it bypasses per-entry
                    // logging and the error action, and the import stops before any entry is
                    // processed.
                    string errMsg = String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, curTransactionId, SAGE200_BOM_HDR);
                    throw new Exception(errMsg);
                }
            }

            // Process the entries - at start the iterator was positioned to the first entry
            int memoryManager = 0;
            // Read steps through the top-level entries. CreateEntry moves the cursor into child
            // groups, and its finally block brings it back, which keeps this loop at header level.
            while (this._iterator.Read())
            {
                Transaction transaction = this._iterator.Item();

                // Inform the audit controller that a transaction (entry) is processed
                this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

                // CreateEntry handles its own failures according to the error action, so only an
                // Abort rethrow ends this loop early.
                this.CreateEntry(transaction);
                ++memoryManager;
                MemoryManager.UpdateReleaseMemory(ref memoryManager);
            }
        }


        /// <summary>
        /// This method is stubbed out. The posting of print jobs is handled by Sage 200.
        /// </summary>
        void ISage200Import.Post()
        {
            // Post does nothing, stubbed out
        }

        /// <summary>
        ///This function synchronises a bill of material entry in the Sage200 BILL OF MATERIAL table with the transaction.
        ///Bill of Material Record is updated at this stage, and now items are added.
        /// There are not Independent Save/Update functions for the componments of a BOM, as there is for 
        /// a Build Entries, because you can only update a BOM for a locked date range, you can't cherry
        /// pick them like you can with a Build entry.
        /// </summary>
        /// <param name="transaction">A single transaction entry.</param>
        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try block so the finally block can dispose whichever record was
            // fetched or created, including after early returns and deletes.
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord curBom = null;
            // Decides whether the header is audited as an insert or an update. It is also passed
            // down so that operation components skip the search for existing links on a brand new
            // BOM.
            bool isNewBOM = false;

            try
            {
                // The stock code is the BOM key. An empty value is turned into an import exception
                // inside the try block, so it is logged and handled by the error action like any
                // other failure.
                string stockCode = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;
                string versionNo = string.Empty;
                if (this._tranHasVersion)
                {
                    versionNo = transaction.GetValueNullReturn("VersionNumber") as string;
                }
                if (string.IsNullOrEmpty(stockCode))
                {
                    string errMsg = Sage200Rsrc.BOM_EMPTY_ITEM_CODE_ERR;
                    throw new Sage200ImportException(errMsg);
                }

                // The stock code is already known to be non-empty here, so only the version
                // decides which fetch runs. For example, StockCode "A1" with VersionNumber "2"
                // fetches that version, while a missing or empty version fetches by "A1" alone.
                if (!string.IsNullOrEmpty(stockCode) && !string.IsNullOrEmpty(versionNo))
                {
                    //Fetch the BOM based on the key, Item Code and version number.
                    curBom = BomRecordFactory.Factory.Fetch(stockCode, versionNo);
                }
                else if (!string.IsNullOrEmpty(stockCode))
                {
                    //Fetch the BOM based on key with Item code only.
                    curBom = BomRecordFactory.Factory.Fetch(stockCode);
                }

                if (curBom == null)
                {
                    // The Bill of material record is not present on the Sage 200 data base; so create a new one.
                    if (this._isInserting)
                    {
                        isNewBOM = true;
                        // Only a null fetch result leads here. When inserting is off, the entry is
                        // dropped without an audit call.
                        curBom = BomRecordFactory.Factory.CreateNew(stockCode, true, true);
                    }
                    else
                    {
                        // Ignore it
                        return;
                    }
                }
                else
                {
                    // Process the data to see if there's a Delete Record Indicator in it.
                    // The Bill of material record Is present on the Sage 200 data base
                    if (this._isDeleting && this.IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        // Delete the bill and log the delete
                        curBom.Delete();
                        this._sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        // Returning here skips the header fields and all child groups of the
                        // entry. The finally block still disposes the deleted record.
                        return;
                    }
                    else if (!this._isUpdating)
                    {
                        // Do nothing, not updating
                        return;
                    }
                }


                // When the BOM already exists and updating is off, or a delete flag applied, the
                // method has returned above. Header fields are then overwritten only from
                // fields present in the transaction.
                this._bomRecord = curBom;
                this._sageWrap.SetField(curBom, "Reference", transaction);
                this._sageWrap.SetField(curBom, "Description", transaction);
                this._sageWrap.SetField(curBom, "ChangeReference", transaction);
                this._sageWrap.SetField(curBom, "QualityStandard", transaction);
                this._sageWrap.SetField(curBom, "BomVersion", transaction);
                this._sageWrap.SetField(curBom, "IsOnHold", transaction);
                // IsOnHold is read after the transaction value has been applied, so the reason for
                // hold is looked up only when the resulting record is on hold, whether that state
                // came from the entry or was already stored.
                if (curBom.IsOnHold)
                {
                    // The BomReasonForHold value from the entry is resolved through its factory,
                    // and the object found is stored on BomReasonForHoldObject.
                    this._sageWrap.SetFieldFromFactoryFetch(transaction, "BomReasonForHold", curBom, "BomReasonForHoldObject", BomReasonForHoldFactory.Factory, true);
                }
                this._sageWrap.SetField(curBom, "EffectiveFromDate", transaction);
                this._sageWrap.SetField(curBom, "EffectiveToDate", transaction);

                // Component lines are processed before operation lines. This lets operation
                // component entries link by stock code to component lines, including lines this
                // same entry has just added.
                if (this._iterator.MoveChild(SAGE200_COMPONENT_LINE))
                {
                    while (this._iterator.Read())
                    {
                        AddBomComponentLines(curBom, this._iterator.Item());
                    }

                    // Returning to the header entry here lets the next MoveChild look for
                    // operation lines under the header and not under the last component line.
                    this._iterator.MoveParent();
                }

                if (this._iterator.MoveChild(SAGE200_OPERATION_LINE))
                {
                    while (this._iterator.Read())
                    {
                        // The default build package's component collection is passed down to
                        // AddBomOperationComponent, which searches it by stock code when creating
                        // links.
                        AddBomOperationsLines(curBom, this._iterator.Item(), isNewBOM, curBom.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection);
                    }

                    this._iterator.MoveParent();
                }

                if (this._iterator.MoveChild(SAGE200_DRAWING_LINE))
                {
                    while (this._iterator.Read())
                    {
                        AddBomDrawingsLines(curBom, this._iterator.Item());
                    }

                    this._iterator.MoveParent();
                }

                // Analysis fields are set after every child group and just before the single save.
                this._sageWrap.SetAnalysisFields(transaction, typeof(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord), curBom);

                // One Update saves the header together with every child line added, changed or
                // removed above. None of the child handlers calls Update itself.
                curBom.Update();

                // Auditing follows Update, so a save that throws goes to the catch block and is
                // logged as an error, not audited as an insert or update.
                if (isNewBOM)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception ex)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, ex, Sage200Rsrc.BOM_COMPONENT_ERR);

                // Handle the error
                switch (this._errAction)
                {
                    // Abort stops the whole import by rethrowing. RejectRecord, Continue and any other
                    // value swallow the error, so the next entry is processed. Child methods log
                    // and rethrow, so a child failure is logged at each level it passes through.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
            finally
            {
                //We need to move back to the heading transaction, because
                // we did an iterator.MoveChild on it.
                if (this._iterator.Item().TransactionId != SAGE200_BOM_HDR)
                    this._iterator.MoveParent();

                // The record is disposed on every path, including inserts, updates, early returns
                // and deletes.
                if (curBom != null)
                {
                    curBom.Dispose();
                }
            }
        }
        /// <summary>
        /// Sets the stock item's nominal code of the given usage type from the nominal code
        /// held in the transaction field.
        /// </summary>
        /// <param name="transaction">The transaction entry to act on</param>
        /// <param name="fieldName">One of: Stock Purchase Nominal Code | Stock Sales Nominal Code
        ///	Stock Cost of Sale Nominal Code | Stock Variance Nominal Code | Stock Work In Progress Nominal Code
        ///	Stock Materials Due</param>
        /// <param name="stockItem">The stock item belonging to the stock item record to act on</param>
        /// <param name="nomType">The nominal usage type</param>
        private void SetStockNominalCodes(Transaction transaction, string fieldName, StockItem stockItem, NominalUsageTypeEnum nomType)
        {
            // Nothing changes when the field is absent or empty, or when CreateNonimalSpec returns
            // null. Otherwise, the nominal code found for the spec is assigned to the slot of the
            // given usage type.
            String nomCodeStringRep = transaction.GetValueNullReturn(fieldName) as String;
            if (!String.IsNullOrEmpty(nomCodeStringRep))
            {
                //Get a NominalCodes object instance so we can find a nominal code object
                NominalCodes nomCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
                NominalSpecification spec = _sageWrap.CreateNonimalSpec(nomCodeStringRep);
                if (spec != null)
                {
                    stockItem.StockItemNominalCodes[nomType].NominalCode = nomCodes.FindNominalCode(spec);
                }
            }
        }

        /// <summary>
        /// Adds, updates or removes one component line of the default build package, matched by
        /// SequenceNumber. isNewBomComponentLine becomes true only when an existing line with the
        /// same number is found. The true case updates or deletes that line, and the false case
        /// builds and adds a new one. Failures are logged with the component line message and
        /// rethrown to CreateEntry.
        /// </summary>
        private void AddBomComponentLines(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord bomRecord, Transaction transaction)
        {
            bool isNewBomComponentLine = false;
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomComponentLine curBomComponentLine = null;
            decimal seqNumber = 0;

            try
            {
                string seqNumInTrans = transaction.GetValueNullReturn("SequenceNumber") as string;
                if (!string.IsNullOrEmpty(seqNumInTrans))
                {
                    // Matching compares decimals, so "10" and "10.0" both find a line numbered 10.
                    // When nothing matches, the loop variable ends on the last line, but it is
                    // replaced by a new line below.
                    seqNumber = Converter.ConvertTo<decimal>(seqNumInTrans);
                    //Try to look for the BOM component line.
                    for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Count; ++i)
                    {
                        curBomComponentLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection[i];
                        if (curBomComponentLine.SequenceNumber == seqNumber)
                        {
                            isNewBomComponentLine = true;
                            break;
                        }
                    }
                }
                else          
                {
                    // With no sequence number in the entry, the collection's next number is given
                    // to the new line and later written back to the entry.
                    seqNumber = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.GetNextSequenceNumber();
                }

                if (!isNewBomComponentLine)
                {
                    curBomComponentLine = BomComponentLineFactory.Factory.CreateNew();
                    this._sageWrap.SetField(curBomComponentLine, "SequenceNumber", seqNumber);
                }
                else
                {
                    // The delete flag is honoured only for a matched line. For an unmatched
                    // sequence number, it is ignored and a new line is created.
                    if (this.IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Remove(curBomComponentLine);
                        _sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        return;
                    }
                }

                // LineType is applied before the branch, so the choice between a comment line and
                // a stock line uses the incoming type when the entry has one, and the line's
                // current type otherwise.
                this._sageWrap.SetField(curBomComponentLine, "LineType", transaction);
                
                if (curBomComponentLine.LineType == BomComponentLineType.Comment)
                {
                    // This is a comment line
                    this._sageWrap.SetField(curBomComponentLine, "CommentText", transaction);
                    this._sageWrap.SetField(curBomComponentLine, "ShowCommentOnReport", transaction);
                }
                else
                {
                    //Attempt to set the stock item (doing this here, so that it will act as a form of validation)
                    if (transaction.HasField(FIELD_STOCK_CODE) && transaction.IsFieldSet(FIELD_STOCK_CODE))
                    {
                        curBomComponentLine.StockItem = MseStockItemFactory.Factory.Fetch(transaction.GetValue<string>(FIELD_STOCK_CODE));
                    }

                    this._sageWrap.SetField(curBomComponentLine, FIELD_STOCK_CODE, transaction);
                    this._sageWrap.SetFieldDecimal(curBomComponentLine, "Quantity", transaction, 5);		// Note: Extra constraints
                    this._sageWrap.SetField(curBomComponentLine, "UnitOfMeasure", transaction);
                    this._sageWrap.SetField(curBomComponentLine, "Description", transaction);
                    this._sageWrap.SetField(curBomComponentLine, "Instructions", transaction);
                    this._sageWrap.SetFieldDecimal(curBomComponentLine, "ScrapPercentage", transaction, 2);
                    this._sageWrap.SetField(curBomComponentLine, "FixedQuantity", transaction);
                    this._sageWrap.SetField(curBomComponentLine, "Notes", transaction);
                }

                // A new line is added only after all its fields are set. The sequence number it
                // ends up holding is then copied back into the entry when the entry has that
                // field.
                if (!isNewBomComponentLine)
                {
                    bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Add(curBomComponentLine);
                    this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                    if (transaction.HasField("SequenceNumber"))
                    {
                        transaction.SetFieldValue("SequenceNumber", curBomComponentLine.SequenceNumber, true);
                    }
                }
                else
                {
                    this._sageWrap.AuditController.OnUpdate(this._transformId, transaction);
                }
            }
            catch (Exception error)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, error, Sage200Rsrc.BOM_COMPONENT_LINE_ERR);
                throw;
            }
        }

        /// <summary>
        /// Adds, updates or removes one operation line of the default build package, matched by
        /// SequenceNumber. Operation and subcontract lines are completed by
        /// ProcessOperationOperationLine, which also adds new lines to the collection. Comment
        /// lines are filled and added here. isNewBOM and the component collection are only passed
        /// through for operation component linking.
        /// </summary>
        private void AddBomOperationsLines(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord bomRecord, Transaction transaction, bool isNewBOM, BomComponentLineCollection components)
        {
            bool isNewOperationLine = true;
            BomOperationLineType lineType = BomOperationLineType.Operation;
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperationLine curBomOperationLine = null;

            try
            {
                //Attempt to find a pre-existing OPERATION LINE
                string seqNumInTrans = transaction.GetValueNullReturn("SequenceNumber") as string;
                if (!string.IsNullOrEmpty(seqNumInTrans))
                {
                    decimal seqNumber = Converter.ConvertTo<decimal>(seqNumInTrans);
                    //Attempt to find a pre-existing operation line
                    for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Count; ++i)
                    {
                        curBomOperationLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection[i];
                        if (curBomOperationLine.SequenceNumber == seqNumber)
                        {
                            isNewOperationLine = false;
                            break;
                        }
                    }
                }

                //Create the operation
                if (isNewOperationLine)
                {
                    curBomOperationLine = BomOperationLineFactory.Factory.CreateNew();
                    if (!string.IsNullOrEmpty(seqNumInTrans))
                    {
                        //Set the sequence number in Operation.
                        this._sageWrap.SetField(curBomOperationLine, "SequenceNumber", transaction);
                    }
                    else
                    {
                        // The number returned by GetNextSequenceNumber is stored on the new line
                        // and, when the entry has the field, on the entry as well.
                        decimal seqNumber = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.GetNextSequenceNumber();
                        this._sageWrap.SetField(curBomOperationLine, "SequenceNumber", seqNumber);
                        if (transaction.HasField("SequenceNumber"))
                        {
                            transaction.SetFieldValue("SequenceNumber", seqNumber, true);
                        }
                    }
                    // LineType comes from the entry only when it is present and set. Otherwise,
                    // the new line keeps the type it was created with.
                    if (transaction.HasField("LineType") && transaction.IsFieldSet("LineType"))
                    {
                        this._sageWrap.SetField(curBomOperationLine, "LineType", transaction);
                    }
                    isNewOperationLine = true;
                }
                else
                {
                    // As with component lines, the delete flag applies only to a matched operation
                    // line.
                    if (this.IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Remove(curBomOperationLine);
                        this._sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        return;
                    }
                }
                // The switch uses the line's type after any entry value has been applied. Types
                // other than the three listed fall through without any fields set.
                lineType = curBomOperationLine.LineType;
                //Populate OperationLine
                switch (lineType)
                {
                    case BomOperationLineType.Operation:
                    case BomOperationLineType.Subcontract:
                        //It's an operation or a subcontract
                        this.ProcessOperationOperationLine(isNewOperationLine, curBomOperationLine, transaction, isNewBOM, components, bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection);
                        break;
                    case BomOperationLineType.CommentLine:
                        //It's a comment line
                        this._sageWrap.SetField(curBomOperationLine, "CommentText", transaction);
                        this._sageWrap.SetField(curBomOperationLine, "ShowCommentOnReport", transaction);
                        if (isNewOperationLine)
                            bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Add(curBomOperationLine);
                        break;
                }

                // The audit call also runs for comment lines and for lines completed by
                // ProcessOperationOperationLine, after their child groups have been handled.
                if (isNewOperationLine)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }

            }
            catch (Exception error)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, error, Sage200Rsrc.BOM_OPERATION_ERR);
                throw;
            }
        }

        /// <summary>
        /// Fills the BomOperation behind an operation or subcontract line and walks its three child
        /// groups. For a new line, it creates the operation, seeds it from the operations register
        /// when OperationReference is set, attaches it, and adds the line to the operations
        /// collection before any fields are set. An existing line reuses the operation already
        /// attached to it.
        /// </summary>
        private void ProcessOperationOperationLine(bool isNew, Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperationLine bomOperationLine, Transaction transaction, bool isNewBOM, BomComponentLineCollection components, BomOperationLineCollection operations)
        {
            bool drillDown = false;

            try
            {
                Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperation operation = null;

                if (isNew)
                {
                    operation = BomOperationFactory.Factory.CreateNew();

                    //Set BomOperationLine line properties
                    if (transaction.HasField(FIELD_OPERATION_REFERENCE) && transaction.IsFieldSet(FIELD_OPERATION_REFERENCE))
                    {
                        Sage.Manufacturing.BusinessObjects.Operations.Operation op = OperationFactory.Factory.Fetch(transaction.GetValue<String>(FIELD_OPERATION_REFERENCE));
                        operation.PopulateFromOperationsRegister(op);
                        bomOperationLine.BomOperationObject = operation;
                        bomOperationLine.LineType = BomOperationLineType.Operation;
                        // The register operation's database key is stored on the line alongside
                        // the data copied into the BOM operation.
                        bomOperationLine.OPOperationID = op.PrimaryKey.GetDbKey();
                    }
                    else
                    {
                        bomOperationLine.BomOperationObject = operation;
                        bomOperationLine.LineType = BomOperationLineType.Operation;
                    }
                    // The line joins the collection as soon as it is created, ahead of its field
                    // values and child lines.
                    operations.Add(bomOperationLine);
                }
                else
                {
                    operation = bomOperationLine.BomOperationObject;
                }

                this._sageWrap.SetField(operation, "Reference", transaction);
                this._sageWrap.SetField(operation, "Description", transaction);
                this._sageWrap.SetField(operation, "Subcontract", transaction);
                // The Subcontract value decides the final line type, overriding both the Operation
                // type set above and any LineType taken from the entry: true gives Subcontract and
                // false gives Operation.
                if (operation.Subcontract)
                {
                    bomOperationLine.LineType = BomOperationLineType.Subcontract;
                }
                else
                {
                    bomOperationLine.LineType = BomOperationLineType.Operation;
                }
                // The extra argument supplies a second spelling of the field name, with a capital
                // P.
                this._sageWrap.SetField(operation, "Nonprinting", transaction, "NonPrinting");
                this._sageWrap.SetField(operation, "OverlapPercentage", transaction);
                this._sageWrap.SetField(operation, "OverlapQuantity", transaction);
                this._sageWrap.SetField(operation, "Shrinkage", transaction);
                this._sageWrap.SetField(operation, "QuantityPerRun", transaction);
                this._sageWrap.SetField(operation, "DefaultRunTimeHours", transaction);
                this._sageWrap.SetField(operation, "DefaultRunTimeMinutes", transaction);
                this._sageWrap.SetField(operation, "DefaultRunTimeSeconds", transaction);
                this._sageWrap.SetField(operation, "DelayHours", transaction);
                this._sageWrap.SetField(operation, "DelayMinutes", transaction);
                this._sageWrap.SetField(operation, "DelaySeconds", transaction);
                this._sageWrap.SetField(operation, "Notes", transaction);

                //Operation resource child lines				
                if (this._iterator.MoveChild(SAGE200_OPERATION_RSRC_LINE))
                {
                    drillDown = true;
                    while (this._iterator.Read())
                    {
                        AddBomOperationResource(operation, this._iterator.Item());
                    }
                    this._iterator.MoveParent();
                    drillDown = false;
                }

                //Operation subcontract child lines				
                if (this._iterator.MoveChild(SAGE200_OPERATION_SUBCONTRACT_LINE))
                {
                    drillDown = true;
                    while (this._iterator.Read())
                    {
                        AddBomOperationSubcontract(operation, this._iterator.Item());
                    }
                    this._iterator.MoveParent();
                    drillDown = false;
                }

                //Operation Component child lines				
                if (this._iterator.MoveChild(SAGE200_OPERATION_COMPONENT_LINE))
                {
                    drillDown = true;
                    while (this._iterator.Read())
                    {
                        AddBomOperationComponent(bomOperationLine, this._iterator.Item(), isNewBOM, components);
                    }
                    this._iterator.MoveParent();
                    drillDown = false;
                }
            }
            catch (Exception error)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, error, Sage200Rsrc.BOM_OPERATION_ERR);
                throw;
            }
            finally
            {
                // If a child handler throws, its loop never reaches MoveParent, so this call lifts
                // the cursor one level. For example, a failing resource entry leaves the cursor at
                // resource level, and this block moves it to the operation line. The rethrow then
                // passes through AddBomOperationsLines, and CreateEntry's finally block sees an
                // entry other than the header and moves up once more.
                if(drillDown)
                    this._iterator.MoveParent();
            }
        }

        /// <summary>
        /// Adds, updates or removes one resource of the given operation, matched by SequenceNumber
        /// in OperationResources. The delete flag applies only to a matched resource. A new
        /// resource is added to the collection only after its fields are set, unlike operation
        /// lines, which are added first.
        /// </summary>
        private void AddBomOperationResource(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperation bomOperation, Transaction transaction)
        {
            try
            {
                bool isNewResource = true;
                BomOperationResource operationResource = null;
                string seqNumInTrans = transaction.GetValueNullReturn("SequenceNumber") as string;
                if (!string.IsNullOrEmpty(seqNumInTrans))
                {
                    decimal seqNumber = Converter.ConvertTo<decimal>(seqNumInTrans);
                    for (int i = 0; i < bomOperation.OperationResources.Count; ++i)
                    {
                        operationResource = (BomOperationResource)bomOperation.OperationResources[i];
                        if (operationResource.SequenceNumber == seqNumber)
                        {
                            isNewResource = false;
                            break;
                        }
                    }
                }

                if (isNewResource)
                {
                    operationResource = BomOperationResourceFactory.Factory.CreateNew();
                    if (!string.IsNullOrEmpty(seqNumInTrans))
                    {
                        this._sageWrap.SetField(operationResource, "SequenceNumber", transaction);
                    }
                    else
                    {
                        decimal seqNumber = bomOperation.OperationResources.GetNextSequenceNumber();
                        this._sageWrap.SetField(operationResource, "SequenceNumber", seqNumber);
                        if (transaction.HasField("SequenceNumber"))
                        {
                            transaction.SetFieldValue("SequenceNumber", seqNumber, true);
                        }
                    }
                }
                else
                {
                    if (this.IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomOperation.OperationResources.Remove(operationResource);
                        this._sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        return;
                    }                    
                }

                // If any of these calls throws, the remaining fields are skipped, a new resource
                // is not added, and the error is logged with the resource message and rethrown.
                this._sageWrap.SetField(operationResource, FIELD_OPERATION_RSRC_TYPE, transaction);
                this._sageWrap.SetField(operationResource, FIELD_OPERATION_RSRC_PHASE, transaction);
                this._sageWrap.SetField(operationResource, "Reference", transaction);
                this._sageWrap.SetField(operationResource, "Description", transaction);
                this._sageWrap.SetField(operationResource, "Hours", transaction);
                this._sageWrap.SetField(operationResource, "Minutes", transaction);
                this._sageWrap.SetField(operationResource, "Seconds", transaction);
                this._sageWrap.SetField(operationResource, "CostQuantity", transaction);
                this._sageWrap.SetField(operationResource, "CostRate", transaction);
                this._sageWrap.SetField(operationResource, "PrimaryResource", transaction);
                this._sageWrap.SetField(operationResource, "SecondaryResource", transaction);
                this._sageWrap.SetField(operationResource, "ExportToGraphicalPlanner", transaction);
                this._sageWrap.SetField(operationResource, "FixedLength", transaction);
                this._sageWrap.SetField(operationResource, "FixedLengthQuantity", transaction);
                this._sageWrap.SetField(operationResource, "ManningLevel", transaction);
                this._sageWrap.SetField(operationResource, "Notes", transaction);

                if (isNewResource)
                {
                    bomOperation.OperationResources.Add(operationResource);
                    this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                }
                else
                {
                    this._sageWrap.AuditController.OnUpdate(this._transformId, transaction);
                }
            }
            catch (Exception error)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, error, Sage200Rsrc.BOM_OPERATION_RSRC_ERR);
                throw;
            }
        }

        /// <summary>
        /// Matches subcontract suppliers by the Supplier account reference, not by a sequence
        /// number. For example, Supplier "S100" updates the existing supplier line with that
        /// account reference, or removes it when the delete flag is true. An empty reference never
        /// matches, so a new supplier line is created for it.
        /// </summary>
        private void AddBomOperationSubcontract(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperation bomOperation, Transaction transaction)
        {
            try
            {
                bool isNewSupplier = true;
                Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperationSubcontractSupplier operationSubcontractSupplier = null;
                string accountRef = transaction.GetValueNullReturn("Supplier") as string;
                // Check whether the supplier line already exists
                if (!string.IsNullOrEmpty(accountRef))
                {
                    for (int i = 0; i < bomOperation.SubcontractSuppliers.Count; ++i)
                    {
                        operationSubcontractSupplier = (BomOperationSubcontractSupplier)bomOperation.SubcontractSuppliers[i];
                        if (operationSubcontractSupplier.SupplierAccountRef == accountRef)
                        {
                            isNewSupplier = false;
                            break;
                        }
                    }
                }

                if (isNewSupplier)
                {
                    operationSubcontractSupplier = BomOperationSubcontractSupplierFactory.Factory.CreateNew();
                    operationSubcontractSupplier.Supplier = SupplierAccountFactory.Factory.Fetch(accountRef);
                }
                else
                {
                    if (this.IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    {
                        bomOperation.SubcontractSuppliers.Remove(operationSubcontractSupplier);
                        _sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        return;
                    }                    
                }

                this._sageWrap.SetField(operationSubcontractSupplier, "OrderReference", transaction);
                this._sageWrap.SetField(operationSubcontractSupplier, "OrderDetails", transaction);
                this._sageWrap.SetField(operationSubcontractSupplier, "LeadTime", transaction);
                this._sageWrap.SetField(operationSubcontractSupplier, "Saturday", transaction);
                this._sageWrap.SetField(operationSubcontractSupplier, "Sunday", transaction);
                // CostHeading is resolved through its factory from the entry value, not copied
                // directly.
                this._sageWrap.SetFieldFromFactoryFetch(transaction, "CostHeading", operationSubcontractSupplier, CostHeadingFactory.Factory, true);
                this._sageWrap.SetField(operationSubcontractSupplier, "DefaultSupplier", transaction);

                if (isNewSupplier)
                {
                    bomOperation.SubcontractSuppliers.Add(operationSubcontractSupplier);
                    this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                }
                else
                {
                    this._sageWrap.AuditController.OnUpdate(this._transformId, transaction);
                }
            }
            catch (Exception error)
            {
                // Log the error (in the log file)
                this._sageWrap.LogError(transaction, error, Sage200Rsrc.BOM_OPERATION_SUBCTRCT_ERR);
                throw;
            }
        }

        /// <summary>
        /// Links a component line to an operation line by stock code and sets the link's Quantity.
        /// This method has no try block, delete handling or audit calls, so its errors are logged
        /// by the calling handlers as they propagate.
        /// </summary>
        private void AddBomOperationComponent(BomOperationLine bomOperationLine, Transaction transaction, bool isNewBOM, BomComponentLineCollection componentLines)
        {
            bool isNewComponent = true;
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperationComponent operationComponent = null;
            transaction.GetValueNullReturn("Sequence");
            string stockCode = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;
            Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperation operation = bomOperationLine.BomOperationObject;
            // On a new BOM, the operation's existing links are not searched, so every entry goes
            // straight to creating a link.
            if (!isNewBOM)
            {
                if (!string.IsNullOrEmpty(stockCode))
                {
                    for (int i = 0; i < operation.BomOperationComponents.Count; ++i)
                    {
                        operationComponent = operation.BomOperationComponents[i];
                        if (operationComponent.BomComponentLineObject.StockCode == stockCode)
                        {
                            isNewComponent = false;
                            break;
                        }
                    }
                }
            }
            if (isNewComponent)
            {
                operationComponent = null;
                // A new link needs a component line with the same stock code in componentLines.
                // For example, StockCode "B2" with no such component line leaves
                // operationComponent null, and the entry passes without a change or an error. A
                // matching link stores both database keys and both objects.
                foreach (Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomComponentLine cl in componentLines)
                {
                    if (cl.StockCode == stockCode)
                    {
                        operationComponent = BomOperationComponentFactory.Factory.CreateNew();
                        operationComponent.BomComponentLineID = cl.PrimaryKey.GetDbKey();
                        operationComponent.BomOperationLineID = bomOperationLine.PrimaryKey.GetDbKey();
                        operationComponent.BomOperationLineObject = bomOperationLine;
                        operationComponent.BomComponentLineObject = cl;
                        break;
                    }
                }
            }
            // Quantity is set on a matched existing link or on a newly built one, and only the new
            // one is added to the operation's components.
            if (isNewComponent == false || (isNewComponent == true && operationComponent != null))
            {
                this._sageWrap.SetField(operationComponent, "Quantity", transaction);
                if (isNewComponent)
                    operation.BomOperationComponents.Add(operationComponent);
            }
        }

        private void AddBomDrawingsLines(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord bomRecord, Transaction transaction)
        {
        }

        /// <summary>
        /// This funciton takes a single transaction entry and caches that headers in that entry.
        /// This improves performance since we don't need to check whether the headers exist on each and every entry
        /// Checking that the header information exists is expensive (performance) since it involves checking a text
        /// field to see whether it exists
        /// </summary>
        /// <param name="transaction"> A single transaction entry.</param>
        private void CacheTransactionFields(Transaction transaction)
        {			
            this._tranHasVersion = transaction.HasField(FIELD_VERSION_NO);
        }

        private bool IsBooleanFieldSetTrue(Transaction transaction, String fieldId)
        {
            bool val = false;
            // True only when the field exists, is set, and its text parses as true. bool.TryParse
            // ignores case and surrounding whitespace, so "True" and " true " count, while "1",
            // "yes" or "false" give false.
            return transaction.HasField(fieldId) &&
                transaction.IsFieldSet(fieldId) &&
                bool.TryParse(transaction.GetValue(fieldId).ToString(), out val) &&
                    val;
        }

        /// <summary>
        /// Dispose's the Sage 200 object passed to it
        /// </summary>
        /// <param name="obj">The Sage 200 object to be disposed</param>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes of the memory actually being accessed
        /// </summary>
        ~BOMBillOfMaterials()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wrapper passed to Initialise and stops the finalizer from running. The
        /// finalizer calls Dispose(false), which releases nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// What is called in the finalize method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }			
        }

        #endregion
    }
}

/*
 * Imports stock item transactions into Sage 50, creating or editing one stock record per
 * transaction. Initialise stores the transform id, iterator, update mode, error action and wrapper
 * that the other calls share, so it must run first. CreateTransactions checks that the iterator
 * starts at a StockItem entry, then reads each transaction, reports it to the audit controller and
 * passes it to CreateEntry. CreateEntry uses the update mode to choose insert, edit or skip,
 * copies fields through the wrapper, saves the record and audits the result. The error action
 * decides whether a failure stops the run. Post and Dispose(bool) have empty bodies.
 */
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.Connectors.Sage50
{
    internal class StockItem : ISage50Import, IDisposable
    {
        private const string SAGE50_STOCK_ITEM = "StockItem";
        private const string SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";

        /// <summary>
        /// Sage workspace taken from the wrapper; used only to create the SetupData object and new
        /// StockRecord objects.
        /// </summary>
        private WorkSpace _application;
        /// <summary>
        /// Decides in CreateEntry's catch whether a failed record aborts the run (STOP) or is
        /// logged and passed over.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        /// <summary>
        /// Tested bitwise for INSERT and UPDATE; a record whose path lacks its flag is skipped
        /// without an error.
        /// </summary>
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Stores the run settings for the later calls; wrapper.Application is read here, so a null
        /// wrapper fails at once.
        /// </summary>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._updateOp = updateOperation;
            this._sageWrap = wrapper;
            this._application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            // An empty iterator skips the first-item check; otherwise the iterator is rewound and
            // its first item must be a StockItem entry.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                // check the first object is a stock item
                var transId = _iterator.Item().TransactionId;
                // This exception is raised outside CreateEntry's catch, so the error action does
                // not apply and no record is written.
                if (transId != SAGE50_STOCK_ITEM)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE50_STOCK_ITEM));
            }

            // iterate through it and post it
            while (_iterator.Read())
            {
                var transaction = _iterator.Item();
                // OnProcess is raised for each transaction read, before CreateEntry decides
                // whether to insert it, update it, skip it or fail it.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        /// <summary>
        /// CreateEntry saves each record with its own Update call, so no batch step remains here.
        /// </summary>
        void ISage50Import.Post()
        {
            // nothing to do
        }

        /// <summary>
        /// Writes one transaction to a stock record and handles its own errors, so one bad record
        /// ends the loop only when the error action is STOP.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool addNew = false;
            // Company setup data supplies the default tax code and is passed to several field
            // writes and foreign key lookups.
            SDOFile setupFile = null;
            StockRecord stockRecord = null;
            // Item type for a new record when ITEM_TYPE is missing or unset.
            StockItemType itemType = StockItemType.sdoStockItem;

            try
            {
                // open the company setup data
                setupFile = (SDOFile)_application.CreateObject("SetupData");

                // A null result means no record with this stock code exists, which leads to the
                // insert path.
                stockRecord = _sageWrap.GetStockCodeByRef(transaction.GetValueNullReturn("STOCK_CODE") as string);
                if (stockRecord == null)
                {
                    // skip adding the record, if set to only update
                    if ((_updateOp & eERPUpdateOperation.INSERT) == eERPUpdateOperation.INSERT)
                    {
                        addNew = true;
                        stockRecord = (StockRecord)this._application.CreateObject("StockRecord");
                        stockRecord.AddNew();

                        // Even thought we are going to replace the data we are importing, Sage does not like the following 3 fields appearing twice. If these fields recieve a
                        // null value whilst already containing a value, Sage will error.
                        _sageWrap.SetField(stockRecord, "STOCK_CODE", transaction);

                        if (transaction.HasField("ITEM_TYPE") && transaction.IsFieldSet("ITEM_TYPE"))
                        {
                            // A code that cannot be translated throws FormatException, which the
                            // catch below logs as a failed record.
                            itemType = TranslateItemType(transaction.GetValue("ITEM_TYPE") as string);
                        }
                        // ITEM_TYPE is written only on insert, so an existing record keeps its
                        // type during an update.
                        _sageWrap.SetField(stockRecord, "ITEM_TYPE", itemType);
                    }
                    else
                    {
                        // skip the insert
                        return;
                    }
                }
                else
                {
                    // skip if it's an insert only
                    if ((_updateOp & eERPUpdateOperation.UPDATE) == eERPUpdateOperation.UPDATE)
                        stockRecord.Edit();
                    else
                    {
                        // skip the update
                        return;
                    }
                }

                // Transform fields //
                _sageWrap.SetField(stockRecord, "DESCRIPTION", transaction);
                // The five-argument form also hands the setup record and one of its field names to
                // the wrapper.
                _sageWrap.SetField(stockRecord, "STOCK_CAT", transaction, setupFile, "STOCK_CATEGORY");
                _sageWrap.SetField(stockRecord, "INTRASTAT_COMMODITY_CODE", transaction);
                _sageWrap.SetField(stockRecord, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(stockRecord, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(stockRecord, "UNIT_WEIGHT", transaction);
                _sageWrap.SetField(stockRecord, "PRODUCT_BARCODE", transaction);
                _sageWrap.SetField(stockRecord, "LOCATION", transaction);

                // Foreign Key objects
                _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", stockRecord, "NominalRecord", "ACCOUNT_REF", setupFile, "SALES_NOMINAL");
                // Each foreign key call names the transaction field, the Sage object type and its
                // key field, and the setup record and setup field.
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", stockRecord, "DepartmentData", "NUMBER", setupFile, "STOCK_DEPARTMENT");
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_NOMINAL_CODE", stockRecord, "NominalRecord", "ACCOUNT_REF", setupFile, "STOCK_PURCHASE_NOMINAL");

                // Tax code - This field can be left blank if the item type is SERVICE
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // A tax code that is supplied but invalid fails the record rather than falling
                    // back to the company default.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                        _sageWrap.SetTaxCodeField(stockRecord, "TAX_CODE", transaction);
                    else
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                }
                else
                {
                    // and if no tax code is specified use the company default
                    _sageWrap.SetField(stockRecord, "TAX_CODE", _sageWrap.Read<int>(setupFile, "STOCK_TAXCODE"));
                }

                _sageWrap.SetField(stockRecord, "SUPPLIER_PART_NUMBER", transaction);
                // Unlike the other foreign keys, no setup record is passed for the supplier
                // account reference.
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_REF", stockRecord, "PurchaseRecord", "ACCOUNT_REF", null, string.Empty);
                _sageWrap.SetField(stockRecord, "QTY_REORDER", transaction);
                _sageWrap.SetField(stockRecord, "QTY_REORDER_LEVEL", transaction);
                _sageWrap.SetField(stockRecord, "SALES_PRICE", transaction);
                _sageWrap.SetField(stockRecord, "UNIT_OF_SALE", transaction, setupFile, "STOCK_UNITS");
                _sageWrap.SetField(stockRecord, "LAST_PURCHASE_PRICE", transaction);
                _sageWrap.SetField(stockRecord, "LAST_COST_DISCOUNT", transaction);
                _sageWrap.SetField(stockRecord, "STOCK_TAKE_DATE", transaction);
                _sageWrap.SetField(stockRecord, "QTY_LAST_STOCK_TAKE", transaction);
                _sageWrap.SetField(stockRecord, "WEB_DESCRIPTION", transaction);
                _sageWrap.SetField(stockRecord, "WEB_IMAGE", transaction);
                _sageWrap.SetField(stockRecord, "WEB_LONGDESCRIPTION", transaction);
                _sageWrap.SetField(stockRecord, "WEB_PUBLISH", transaction);
                _sageWrap.SetField(stockRecord, "WEB_SPECIAL_OFFER", transaction);
                _sageWrap.SetField(stockRecord, "CUSTOM_1", transaction);
                _sageWrap.SetField(stockRecord, "CUSTOM_2", transaction);
                _sageWrap.SetField(stockRecord, "CUSTOM_3", transaction);

                // update the container
                if (!stockRecord.Update())
                    throw new Sage50ImportException("Error whilst updating Invoice.");

                // The audit result is recorded only after Update succeeds; a skipped record gets
                // only the OnProcess call.
                if (addNew)
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Every failure is logged first; STOP rethrows and ends CreateTransactions at this
                // record, while DELETE, DEFAULT and any other value return, and the loop moves on
                // to the next transaction.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.STK_ITM_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.STOP:
                        throw;
                    case eTransformErrorAction.DELETE:
                    case eTransformErrorAction.DEFAULT:
                    default:
                        return;
                }
            }
            finally
            {
                // Runs after success, skip and failure alike; if the current item is no longer a
                // StockItem entry, the iterator is moved back to its parent before the next Read.
                if (this._iterator.Item().TransactionId != SAGE50_STOCK_ITEM)
                    this._iterator.MoveParent();

                // Clearing the locals drops this method's references to the Sage objects it
                // created or fetched.
                stockRecord = null;
                setupFile = null;
            }
        }

        /// <summary>
        /// Maps the short codes to Sage item types, for example "SI" to sdoServiceItem; other text
        /// goes to Converter.ConvertTo, and any failure there becomes a FormatException that names
        /// the value and ITEM_TYPE.
        /// </summary>
        private StockItemType TranslateItemType(string docType)
        {
            switch (docType)
            {
                case "ST":
                    return StockItemType.sdoStockItem;
                case "NS":
                    return StockItemType.sdoNonStockItem;
                case "SI":
                    return StockItemType.sdoServiceItem;
                default:
                    try
                    {
                        return Converter.ConvertTo<StockItemType>(docType);
                    }
                    catch (Exception) { }
                    throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "ITEM_TYPE"));
            }
        }

        #region IDisposable Member

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false so Dispose(bool) can tell finalization apart from an explicit
        /// Dispose call.
        /// </summary>
        ~StockItem()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Mark that we don't need to initiate the finalize operation
            Dispose(true);
            // After an explicit Dispose the finalizer is not needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body is empty, so nothing is released in either mode.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            /*
             * This method will be called when we are actually disposing of the object
             * (disposing == true) or finalizing it (disposing == false).
             */
        }

        #endregion
    }
}

/*
 * Creates or updates Sage 50 stock records from a TransactionIterator of stock item transactions.
 * CreateTransactions checks the first record's type and calls CreateEntry for each record in turn.
 * CreateEntry looks up the stock code and uses the update-operation flags to decide whether to
 * add, edit or skip the record. It fills fields from the transaction with SetupData defaults and
 * saves with Update. TranslateItemType turns the ITEM_TYPE text into a StockItemType for new
 * records, and failures are logged and rethrown only for throwException.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    class StockItem : ISage50Import, IDisposable
    {
        #region LocalConstants
        /// <summary>
        /// The TransactionId that the first record must carry; the finally block of CreateEntry
        /// also checks against it.
        /// </summary>
        private const String SAGE50_STOCK_ITEM = "StockItem";
        private const String SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";
        #endregion
        #region Member Variables
        Sage50APIWrapper _sageWrap;
        WorkSpace _application;
        string _transformId;
        TransactionIterator _iterator;
        eTransformErrorAction _errAction;
        eERPUpdateOperation _updateOp;
        #endregion

        #region ISage50Import Interface Implementation
        /// <summary>
        /// Must be called before CreateTransactions; the update operation stored here is a flag set
        /// that decides which of create and edit CreateEntry may perform.
        /// </summary>
        public void Initialise(string transformId, 
                               TransactionIterator iterator, 
                               eERPUpdateOperation updateOperation,
                               eTransformErrorAction errorAction,
                               Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Same walk as the other importers: nothing happens on an empty iterator, only the first
        /// record's type is checked, and a rethrown error stops the loop.
        /// </summary>
        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                String docType = _iterator.Item().TransactionId;
                if (docType != SAGE50_STOCK_ITEM)
                {
                    throw new Exception(
                        String.Format(
                            Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                            docType,
                            SAGE50_STOCK_ITEM
                        ));
                }
                do
                {
                    Transaction transaction = _iterator.Item();
                    _sageWrap.AuditController.OnProcess(_transformId, transaction);
                    CreateEntry(transaction);
                }
                while (_iterator.Read());
            }
        }

        public void Post()
        {
        }
        #endregion

        #region Record Creation
        private void CreateEntry(Transaction transaction)
        {
            bool newStockRecord = false;
            SDOFile setupData = null;
            StockRecord stock = null;
            // The default type, used only when a new record is created without a set ITEM_TYPE.
            StockItemType itemType = StockItemType.stockItemTypeStock;

            try
            {
                setupData = (SDOFile)_application.CreateObject("SetupData");
                stock = _sageWrap.GetStockCodeByRef(transaction.GetValueNullReturn("STOCK_CODE") as string);
                if(stock == null)
                {
                    // The flags are tested bit by bit, so a value combining New and Update allows
                    // both creation and editing. A missing record without New is skipped with no
                    // log entry and no audit call.
                    if((_updateOp & eERPUpdateOperation.New) == eERPUpdateOperation.New)
                    {
                        newStockRecord = true;
                        stock = (StockRecord)_application.CreateObject("StockRecord");
                        stock.AddNew();
                        _sageWrap.SetField(stock, "STOCK_CODE", transaction);
                        // ITEM_TYPE is applied only on creation; an edited record keeps its
                        // existing type.
                        if (transaction.HasField("ITEM_TYPE") && transaction.IsFieldSet("ITEM_TYPE"))
                        {
                            itemType = TranslateItemType(transaction.GetValue("ITEM_TYPE") as string);
                        }
                        _sageWrap.SetField(stock, "ITEM_TYPE", itemType);
                    }
                    else
                    {
                        // don't throw an exception - fail silently.
                        return;
                    }
                }
                else
                {
                    // An existing record without the Update flag is skipped silently; otherwise
                    // Edit is called before any field is written.
                    if ((_updateOp & eERPUpdateOperation.Update) != eERPUpdateOperation.Update)
                    {
                        return;
                    }
                    stock.Edit();
                }

                _sageWrap.SetField(stock, "DESCRIPTION", transaction);
                // Defaults such as the stock category, nominal codes, department and units come
                // from the SetupData record created for this entry.
                _sageWrap.SetField(stock, "STOCK_CAT", transaction, setupData, "STOCK_CATEGORY");
                _sageWrap.SetField(stock, "INTRASTAT_COMMODITY_CODE", transaction);
                _sageWrap.SetField(stock, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(stock, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(stock, "UNIT_WEIGHT", transaction);
                _sageWrap.SetField(stock, "PRODUCT_BARCODE", transaction);
                _sageWrap.SetField(stock, "LOCATION", transaction);
                // Each foreign key is validated against its target table (NominalRecord or
                // DepartmentData), with a named SetupData field as the fallback.
                _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", stock,
                                   "NominalRecord", "ACCOUNT_REF", setupData,
                                   "SALES_NOMINAL");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", stock,
                                   "DepartmentData", "NUMBER", setupData,
                                   "STOCK_DEPARTMENT");
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_NOMINAL_CODE", stock,
                                   "NominalRecord", "ACCOUNT_REF", setupData,
                                   "STOCK_PURCHASE_NOMINAL");

                // An explicit tax code must be valid or the record fails; otherwise the SetupData
                // STOCK_TAXCODE is used.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(stock, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(
                            string.Format(
                                Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, 
                                "TAX_CODE",
                                transaction.GetValueNullReturn("TAX_CODE")
                                ));
                    }
                }
                else
                {
                    _sageWrap.SetField(stock, "TAX_CODE", _sageWrap.Read<int>(setupData, "STOCK_TAXCODE"));
                }

                _sageWrap.SetField(stock, "SUPPLIER_PART_NUMBER", transaction);
                // The supplier reference is validated against PurchaseRecord accounts, with no
                // fallback record.
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_REF", stock,
                                   "PurchaseRecord", "ACCOUNT_REF", null, String.Empty);

                _sageWrap.SetField(stock, "QTY_REORDER", transaction);
                _sageWrap.SetField(stock, "QTY_REORDER_LEVEL", transaction);
                _sageWrap.SetField(stock, "SALES_PRICE", transaction);
                _sageWrap.SetField(stock, "UNIT_OF_SALE", transaction, setupData, "STOCK_UNITS");
                _sageWrap.SetField(stock, "LAST_PURCHASE_PRICE", transaction);
                _sageWrap.SetField(stock, "LAST_COST_DISCOUNT", transaction);
                _sageWrap.SetField(stock, "STOCK_TAKE_DATE", transaction);
                _sageWrap.SetField(stock, "QTY_LAST_STOCK_TAKE", transaction);
                _sageWrap.SetField(stock, "WEB_DESCRIPTION", transaction);
                _sageWrap.SetField(stock, "WEB_IMAGE", transaction);
                _sageWrap.SetField(stock, "WEB_LONGDESCRIPTION", transaction);
                _sageWrap.SetField(stock, "WEB_PUBLISH", transaction);
                _sageWrap.SetField(stock, "WEB_SPECIAL_OFFER", transaction);
                _sageWrap.SetField(stock, "CUSTOM_1", transaction);
                _sageWrap.SetField(stock, "CUSTOM_2", transaction);
                _sageWrap.SetField(stock, "CUSTOM_3", transaction);

                // Update saves both new and edited records; a false result becomes an exception,
                // so nothing is audited.
                if(!stock.Update())
                {
                    throw new Sage50ImportException("Error whilst updating Invoice.");
                }

                // The audit call records an insert or an update depending on which path created
                // the record.
                if(newStockRecord)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception e)
            {
                // Only throwException rethrows; every other action logs the error and lets the
                // loop continue with the next record.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.STK_ITM_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.throwException:
                        throw;
                }
            }
            finally
            {
                // This class never moves into child records, so the iterator normally stays put;
                // the check only moves it back if it ended up off a stock item record.
                if (_iterator.Item().TransactionId != SAGE50_STOCK_ITEM)
                {
                    _iterator.MoveParent();
                }
                stock = null;
                setupData = null;
            }
        }

        /// <summary>
        /// "ST", "NS" and "SI" map directly to stock, non-stock and service. Any other text is
        /// handed to Converter.ConvertTo, and if that fails a FormatException naming the value and
        /// ITEM_TYPE is thrown.
        /// </summary>
        private StockItemType TranslateItemType(string docType)
        {
            StockItemType itemType;
            switch(docType)
            {
                case "ST":
                {
                    return StockItemType.stockItemTypeStock;   
                }
                case "NS":
                {
                    return StockItemType.stockItemTypeNonStock;
                }
                case "SI":
                {
                    return StockItemType.stockItemTypeService;
                }
                default:

                    try
                    {
                        itemType = Converter.ConvertTo<StockItemType>(docType);
                    }
                    catch(Exception)
                    {
                        throw new System.FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "ITEM_TYPE"));
                    }
                    break;
            }

            return itemType;
        }
        #endregion
        #region Dispose Pattern
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~StockItem()
        {
            // do not re-create Dispose clean-up code here 
            // calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources 
            Dispose(true);

            // Telling the garbage collector not to call the finalizer 
            //  since all the resources have been released. 
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no cleanup; both Dispose and the finalizer route here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
        #endregion
    }
}

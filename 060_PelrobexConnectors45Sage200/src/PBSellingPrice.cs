/*
 * Imports selling prices. Each top-level record, whose id must be PBSellingPrices, names a stock
 * item and a price band, and the item's price for that band is changed. CreateTransactions checks
 * the first record, builds the lookup collections and passes each record to CreateEntry.
 * CreateEntry sets UseStandard and Price, saves inside an object transaction and audits the
 * change. Failures are logged and then handled according to the configured error action.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors45.Sage200;
using Sage.Accounting;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Connectors45.Sage200.Loops;
using Pelrobex.Resources.Sage200;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.VAT;
using Sage.Accounting.Exceptions.Commercials;

namespace Pelrobex.Connectors45.Sage200
{
    class PBSellingPrice : ISage200Import, IDisposable
    {
        private const string SAGE200_SELLING_PRICE = "PBSellingPrices";
        private Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private PriceBands _priceBands;
        private Sage200APIWrapper _sageWrap;
        private StockItemPrices _stockItemPrices;
        private StockItems _stockItems;
        private string _transformId;


        /// <summary>
        /// Stores the run settings and the wrapper's Application; nothing is read from the iterator
        /// here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob => false;

        /// <summary>
        /// Only the first record's id is checked. An empty iterator skips both that check and the
        /// collection setup.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var firstTranInFile = _iterator.Item;
                var tranId = firstTranInFile.TransactionId();
                CacheTransactionFields(firstTranInFile);
                if (tranId != SAGE200_SELLING_PRICE)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SELLING_PRICE));
                }
            }

            int count = 0;
            while (_iterator.Read())
            {
                var tran = _iterator.Item;
                var transformId = _transformId;
                var t = tran;
                _sageWrap.AuditController.OnProcess(ref transformId, ref t);
                CreateEntry(tran);

                count++;

                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Does nothing for this import, since each record is saved in CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {

        }
        /// <summary>
        /// Requires non-empty Item and PriceBand fields and resolves them by Code and by Name. It
        /// then narrows the item's price list to that band, and when exactly one price matches,
        /// that price is the one changed.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            StockItemPrice sip = null;
            StockItemPrices sips = null;
            var isInsert = false;
            StockItem stockItem = null;
            PriceBand priceBand = null;
            Filter sipFilter = null;
            try
            {
                var field = "Item";
                var key = transaction.GetValueNullReturn(ref field) as string;
                if (string.IsNullOrEmpty(key)) throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, "Item"));
                // The wrapper's lookup resolves the stock item by its Code column.
                stockItem = (StockItem)_sageWrap.QueryLookupTable(key, _stockItems, "Code");

                field = "PriceBand";
                var priceBandName = transaction.GetValueNullReturn(ref field) as string;
                if (string.IsNullOrEmpty(priceBandName)) throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, "PriceBand"));
                priceBand = (PriceBand)_sageWrap.QueryLookupTable(priceBandName, _priceBands, "Name");

                sipFilter = new Filter("PriceBand", priceBandName);
                sips = stockItem.StockItemPrices;
                // The item's own price list is filtered by the resolved band before Find.
                sips.Query.Filters.Add(new Filter("PriceBand", priceBand.PriceBand));
                sips.Find();

                if (sips.Count == 1)
                {
                    //An existing stock item price to update
                    sip = sips[0];
                }

                // Allows the free-of-charge warning for this price so that it does not stop the
                // save.
                Application.AllowableWarnings.Add(sip, typeof(PriceStructureStockItemFreeOfChargeException)); // Stock item is free of charge.  This may cause problems when generating invoices.


                // UseStandard is set first because it decides below whether Price is written.
                _sageWrap.SetField(sip, "UseStandard", transaction);

                // Price is written only when the price does not follow the standard band, or when
                // this band is the standard band itself. Otherwise the stored price is kept.
                if (!sip.UseStandard || sip.PriceBand.ThisIsTheStandardBand)
                {
                    _sageWrap.SetFieldDecimal(sip, "Price", transaction, 5);
                }


                // The save is committed inside its own object transaction.
                using (var pt = new PersistentObjectTransaction())
                {
                    sip.Update();
                    pt.Commit();
                }

                var transformId = _transformId;
                Transaction t = transaction;
                if (isInsert)
                {
                    _sageWrap.AuditController.OnInsert(ref transformId, ref t);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref transformId, ref t);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_SELL_PRICE_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    // Continue retries the save once in a new transaction and audits it. A failure
                    // here is not caught and leaves this method.
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //last ditch effort at saving the record.
                        using (var pt = new PersistentObjectTransaction())
                        {
                            sip.Update();
                            pt.Commit();
                        }

                        var transformId = _transformId;
                        Transaction t = transaction;
                        if (isInsert)
                        {
                            _sageWrap.AuditController.OnInsert(ref transformId, ref t);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(ref transformId, ref t);
                        }
                        break;
                    // RejectRecord only logs, so the record is left unsaved.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        //Do what is done in the finally block.
                        break;
                }
            }
            finally
            {
                if (sipFilter != null)
                {
                    sips.Query.Filters.Remove(sipFilter);
                }
            }
        }


        /// <summary>
        /// Creates the lookup collections used for the whole run.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _stockItems = new StockItems();
            _priceBands = new PriceBands();
            _stockItemPrices = new StockItemPrices();
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }


        ~PBSellingPrice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from Dispose, disposes the three collections and the wrapper. The finalizer
        /// passes false, so it disposes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_stockItems);
                DisposeObj(_priceBands);
                DisposeObj(_stockItemPrices);
                DisposeObj(_sageWrap);
            }
        }
    }
}

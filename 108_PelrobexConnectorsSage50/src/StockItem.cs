/*
 * Creates or updates Sage 50 stock records from "StockItem" transactions. Each record is looked up
 * by STOCK_CODE. It is created when absent and eInsert is allowed, edited when present and eUpdate
 * is allowed, and otherwise skipped without an error or audit event. Fields the transaction leaves
 * out fall back to company setup data, then the record is saved with Update and audited as an
 * insert or an update. Errors are logged, then rethrown under Abort or skipped under the other
 * actions.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Follows the ISage50Import sequence Initialise, CreateTransactions, Post. Each record is
    /// saved inside CreateEntry, so Post has nothing to do.
    /// </summary>
    internal class StockItem : ISage50Import, IDisposable
    {
        #region Constants

        private const string SAGE50_STOCK_ITEM = "StockItem";
        private const string SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";

        #endregion Constants

        #region Data Members

        /// <summary>
        /// Decides whether a failed record stops the import (Abort) or is logged and skipped.
        /// </summary>
        private Resources.eTransformErrorAction _errAction;
        private Data.Transform.TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private String _transformId;
        private WorkSpace _application;

        /// <summary>
        /// Bit flags tested separately for eInsert and eUpdate, so a value carrying both allows
        /// upserts. For example, a value with only eUpdate skips every new stock code.
        /// </summary>
        private Resources.eERPUpdateOperation _updateOp;

        #endregion Data Members
        #region ISage50Import Members

        void ISage50Import.Initialise(string transformId, Data.Transform.TransactionIterator iterator, Resources.eERPUpdateOperation updateOperation, Resources.eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Only the first record's TransactionId is validated. An iterator already at EOF skips the
        /// check.
        /// </summary>
        void ISage50Import.CreateTransactions()
        {
            // Ensure the data is in the form we are expecting
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();
                String tId = t.TransactionId;

                if (tId != SAGE50_STOCK_ITEM)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tId, SAGE50_STOCK_ITEM));
            }

            while (_iterator.Read())
            {
                Transaction t = _iterator.Item();

                // Fire off event to indicate that we have started processing an individual
                // transaction.
                _sageWrap.AuditController.OnProcess(_transformId, t);

                CreateEntry(t);
            }
        }

        void ISage50Import.Post()
        {
        }

        #endregion ISage50Import Members
        #region Private Methods

        /// <summary>
        /// Setup data is loaded first because it supplies the default category, nominal codes,
        /// department, tax code and units.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool insert = false;
            SDOFile sdo = null;
            StockRecord si = null;
            StockItemType itemType;

            try
            {
                sdo = (SDOFile)_application.CreateObject("SetupData");

                // Search for a stock record that matches the
                // transaction's stock code.

                si = _sageWrap.GetStockCodeByRef(transaction.GetValueNullReturn("STOCK_CODE") as String);

                if (si == null)
                {
                    // The record is created only when the insert flag is set. Without it, an
                    // unknown code returns early, and the finally block still runs.
                    if ((_updateOp & Resources.eERPUpdateOperation.eInsert) == Resources.eERPUpdateOperation.eInsert)
                    {
                        insert = true;
                        si = (StockRecord)_application.CreateObject("StockRecord");

                        if (!si.AddNew())
                        {
                        }

                        _sageWrap.SetField(si, "STOCK_CODE", transaction);

                        // ITEM_TYPE is set only on insert, defaulting to a stock item, so an
                        // update never changes an existing record's type.
                        itemType = StockItemType.sdoStockItem;

                        if (transaction.HasField("ITEM_TYPE") && transaction.IsFieldSet("ITEM_TYPE"))
                        {
                            itemType = TranslateItemType(transaction.GetValue("ITEM_TYPE") as string);
                        }

                        _sageWrap.SetField(si, "ITEM_TYPE", itemType);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // An existing record is left untouched unless the update flag is set.
                    if ((_updateOp & Resources.eERPUpdateOperation.eUpdate) != Resources.eERPUpdateOperation.eUpdate)
                    {
                        return;
                    }

                    // Edit must be called before the field writes below so that Update saves the
                    // changes to this record.
                    si.Edit();
                }

                _sageWrap.SetField(si, "DESCRIPTION", transaction);

                // The category falls back to setup data's STOCK_CATEGORY.
                _sageWrap.SetField(si, "STOCK_CAT", transaction, sdo, "STOCK_CATEGORY");

                _sageWrap.SetField(si, "INTRASTAT_COMMODITY_CODE", transaction);
                _sageWrap.SetField(si, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(si, "COMMODITY_CODE", transaction);
                _sageWrap.SetField(si, "UNIT_WEIGHT", transaction);
                _sageWrap.SetField(si, "PRODUCT_BARCODE", transaction);
                _sageWrap.SetField(si, "LOCATION", transaction);

                // The nominal and department values are foreign keys checked against NominalRecord
                // and DepartmentData, falling back to setup data's SALES_NOMINAL, STOCK_DEPARTMENT
                // and STOCK_PURCHASE_NOMINAL.
                _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", si, "NominalRecord", "ACCOUNT_REF", sdo, "SALES_NOMINAL");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", si, "DepartmentData", "NUMBER", sdo, "STOCK_DEPARTMENT");
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_NOMINAL_CODE", si, "NominalRecord", "ACCOUNT_REF", sdo, "STOCK_PURCHASE_NOMINAL");


                // A transaction TAX_CODE must pass HasValidTaxCode or the record fails. Without
                // one, setup data's STOCK_TAXCODE is used.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(si, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    _sageWrap.SetField(si, "TAX_CODE", _sageWrap.Read<int>(sdo, "STOCK_TAXCODE"));
                }

                _sageWrap.SetField(si, "SUPPLIER_PART_NUMBER", transaction);

                // The supplier reference must match a PurchaseRecord ACCOUNT_REF. No fallback
                // source is given.
                _sageWrap.SetFieldForeignKeyObject(transaction, "PURCHASE_REF", si, "PurchaseRecord", "ACCOUNT_REF", null, String.Empty);

                _sageWrap.SetField(si, "QTY_REORDER", transaction);
                _sageWrap.SetField(si, "QTY_REORDER_LEVEL", transaction);

                _sageWrap.SetField(si, "SALES_PRICE", transaction);

                // The unit of sale falls back to setup data's STOCK_UNITS.
                _sageWrap.SetField(si, "UNIT_OF_SALE", transaction, sdo, "STOCK_UNITS");

                _sageWrap.SetField(si, "LAST_PURCHASE_PRICE", transaction);
                _sageWrap.SetField(si, "LAST_COST_DISCOUNT", transaction);

                _sageWrap.SetField(si, "STOCK_TAKE_DATE", transaction);
                _sageWrap.SetField(si, "QTY_LAST_STOCK_TAKE", transaction);

                _sageWrap.SetField(si, "WEB_DESCRIPTION", transaction);
                _sageWrap.SetField(si, "WEB_IMAGE", transaction);
                _sageWrap.SetField(si, "WEB_LONGDESCRIPTION", transaction);
                _sageWrap.SetField(si, "WEB_PUBLISH", transaction);
                _sageWrap.SetField(si, "WEB_SPECIAL_OFFER", transaction);

                _sageWrap.SetField(si, "CUSTOM_1", transaction);
                _sageWrap.SetField(si, "CUSTOM_2", transaction);
                _sageWrap.SetField(si, "CUSTOM_3", transaction);

                if (!si.Update())
                {
                    throw new Sage50ImportException("Error whilst updating Invoice.");
                }

                // The audit event matches the path taken above: insert for a new record, update
                // for an edited one.
                if (insert)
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
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.STK_ITM_ERR);

                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                        // Abort rethrows out of CreateTransactions and ends the import. Continue
                        // and RejectRecord both skip to the next record.
                        throw;

                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
            finally
            {
                // If the current item is not a StockItem record, the iterator is moved back to its
                // parent.
                if(_iterator.Item().TransactionId != SAGE50_STOCK_ITEM)_iterator.MoveParent();

                si = null;
                sdo = null;
            }
        }

        /// <summary>
        /// The short codes ST, NS and SI map directly to item types. Any other value, null
        /// included, goes to Converter.ConvertTo. If that conversion fails, the method throws
        /// FormatException naming the value and ITEM_TYPE.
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
            }

            try
            {
                return Converter.ConvertTo<StockItemType>(docType);
            }
            catch (Exception)
            {
            }

            throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "ITEM_TYPE"));
        }

        #endregion Private Methods
        #region Destructors

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, so the empty disposing branch never runs from the garbage
        /// collector. Dispose() suppresses this finalizer.
        /// </summary>
        ~StockItem()
        {
            this.Dispose(false);
        }

        #endregion Destructors
        #region IDisposable Members

        /// <summary>
        /// Gracefully releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        #endregion IDisposable Members

    }
}

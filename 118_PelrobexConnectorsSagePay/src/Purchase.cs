/*
 * Sends each purchase record to SagePay as a POST payment request, adding a Basket field built
 * from the record's child Items rows. Initialise stores the shared state and must run first.
 * CreateTransactions validates the first record's id and feeds each record to CreateEntry.
 * CreateEntry checks TxType and VendorTxCode and fills the request. SetBasketField then steps the
 * shared iterator down into the Items rows and back up, so the outer loop can carry on at the
 * purchase level.
 */
using System;
using System.Linq;
using System.Text;
using Pelrobex.ConnectorMessage;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SagePay
{
    internal class Purchase : ISagePayTransaction, IDisposable
    {
        public const string FIELD_AUTHORISATION_BASKET = "Basket";
        /// <summary>
        /// Splits the basket string into the item count and the field values; a separator inside a
        /// value is swapped for the replace character so the number of slots stays fixed.
        /// </summary>
        public const char FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR = ':';
        public const char FIELD_AUTHORISATION_BASKET_FLD_REPLACE = '.';
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        private SagePayWrapper _wrapper;

        #region ISagePayTransaction Members

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
                               eTransformErrorAction errorAction, SagePayWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _wrapper = wrapper;
        }

        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionIdentifier = transaction.TransactionId;
                if (transactionIdentifier != "Purchase")
                {
                    throw new Exception(String.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionIdentifier, "Purchase"));
                }
            }

            while (_iterator.Read())
            {
                Transaction thisTransaction = _iterator.Item();
                _wrapper.AuditController.OnProcess(_transformId, thisTransaction);
                CreateEntry(thisTransaction);
            }
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            RequestMessage sagePayPurchase = _wrapper.GenerateRequest(MessageType.Post);

            string purchaseTxType = transaction.GetValueNullReturn("TxType") as string;
            SagePayImportType importType = SagePayWrapper.ConvertTxTypeToEnum(purchaseTxType);
            // Only a TxType that converts to Payment is accepted; any other value throws outside
            // the try below, ending the run whatever the error action is.
            if (importType != SagePayImportType.Payment)
            {
                throw new SagePayException(String.Empty, String.Empty, string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE_FOR_UNDERLYING_TX, purchaseTxType));
            }
            sagePayPurchase.TransactionType = importType;

            string merchRef = transaction.GetValueNullReturn("VendorTxCode") as string;
            if (String.IsNullOrEmpty(merchRef))
            {
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            }
            sagePayPurchase.MerchantReference = merchRef;
            _wrapper.SetFields(sagePayPurchase, transaction);
            // The basket is built after SetFields, so when it is produced the indexer replaces any
            // Basket entry already in the request.
            SetBasketField(sagePayPurchase);
            try
            {
                _wrapper.RunTransaction(sagePayPurchase, transaction);
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper.LogError(transaction, ex, String.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.Payment)));
                // Anything but Abandon swallows the failure and lets CreateTransactions continue
                // with the next purchase.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abandon:
                        throw;
                }
            }
        }

        /// <summary>
        /// Produces the count followed by every field value, all joined by the separator. For
        /// example, two items with fields Description and Quantity holding "Pen","2" and "Ink:
        /// blue","1" give "2:Pen:2:Ink. blue:1".
        /// </summary>
        private void SetBasketField(RequestMessage request)
        {
            try
            {
                // MoveChild moves the shared iterator into the Items rows, so the Read loop below
                // consumes child rows instead of purchase records.
                if (_iterator.MoveChild("Items"))
                {
                    StringBuilder basketField = new StringBuilder();
                    int itemCount = 0;
                    int fieldCount = 0;
                    while (_iterator.Read())
                    {
                        Transaction item = _iterator.Item();
                        itemCount++;
                        foreach (FieldAttributes field in _wrapper.GetFieldsForObject(item, String.Empty))
                        {
                            string fieldId = field.Id;
                            if (_wrapper.CanFieldBeSet(item, fieldId))
                            {
                                basketField.Append((item.GetValue(fieldId) as string).Replace(FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR, FIELD_AUTHORISATION_BASKET_FLD_REPLACE));
                                fieldCount++;
                            }
                            // The separator follows every field, set or not, so an unset field
                            // leaves an empty slot and the positions line up from item to item.
                            basketField.Append(FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR);
                        }
                    }
                    // When no field on any item could be set, no Basket entry is added at all.
                    if (fieldCount > 0)
                    {
                        string basketData =
                            String.Concat(itemCount.ToString(), FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR,
                                          basketField.ToString(0, basketField.Length - 1));
                        request[FIELD_AUTHORISATION_BASKET] = basketData;
                    }
                }
            }
            finally
            {
                // Runs even when building the basket throws, returning the iterator to the parent
                // level so the Read loop in CreateTransactions resumes over purchase records.
                if (_iterator.EOF || _iterator.Item().TransactionId == "Items")
                {
                    _iterator.MoveParent();
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the wrapper shared through Initialise, so it cannot be used once this
                // object is gone.
                _wrapper.Dispose();
            }
        }

        ~Purchase()
        {
            Dispose(false);
        }
    }
}

/*
 * Sends one SagePay release request per record from the iterator. Initialise has to run first to
 * store the transform id, iterator, error action and wrapper. CreateTransactions refuses the batch
 * unless the first record's TransactionId is "Release", then audits each record as processed and
 * hands it to CreateEntry. CreateEntry sets VendorTxCode as the merchant reference, has the
 * wrapper fill and run the post request, and audits the record as inserted on success. The object
 * owns the wrapper and disposes it.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class Release : ISagePayTransaction, IDisposable
    {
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
            // An empty iterator sends nothing. Otherwise, a first record whose TransactionId is
            // not "Release" stops the batch with a plain Exception before any request.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();
                
                string txType = t.TransactionId;
                if (txType != "Release")
                {
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, txType, "Release"));
                }
            }

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _wrapper.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            RequestMessage msg = _wrapper.GenerateRequest(MessageType.Post);
            msg.TransactionType = SagePayImportType.Release;
            string transactionReference = transaction.GetValueNullReturn("VendorTxCode") as string;
            // A missing or empty VendorTxCode throws before the try, so no error action can turn
            // it into a logged, skipped record.
            if (string.IsNullOrEmpty(transactionReference))
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            msg.MerchantReference = transactionReference; 
            _wrapper.SetFields(msg, transaction);
            try
            {
                _wrapper.RunTransaction(msg, transaction);
                // Reached only if RunTransaction did not throw, so a failed release is never
                // audited as inserted.
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper
                    .LogError(transaction, ex,
                              string.Format(
                                  SagePayRsrc.PROCESING_EXCEPTION,
                                  ResourceEnumConverter.ConvertToString(SagePayImportType.Release)));
                // The failure is logged first in every case. Fail then rethrows with its stack
                // trace intact, while Log, Ignore and unknown values continue with the next
                // record.
                switch (_errAction)
                {
                    case eTransformErrorAction.Fail:
                        throw;
                    case eTransformErrorAction.Log:
                        break;
                    case eTransformErrorAction.Ignore:
                        break;
                    default:
                        break;
                }
            }
        }

        #region Dispose Pattern

        ~Release()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _wrapper.Dispose();
            }
        }

        #endregion
    }
}

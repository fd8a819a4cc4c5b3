/*
 * Sends one SagePay refund request per record. Initialise must run before CreateTransactions.
 * CreateTransactions rejects the batch unless the first record's TransactionId is "Refund", then
 * reports each record to the audit controller and passes it to CreateEntry. CreateEntry takes
 * VendorTxCode as the merchant reference, lets the wrapper copy the record's fields into a post
 * request and runs it. It then records success, or logs the failure as the error action directs.
 * Disposing disposes the wrapper handed to Initialise.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class Refund : ISagePayTransaction, IDisposable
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
            // With no records the check is skipped and nothing is sent. A wrong TransactionId on
            // the first record throws a plain Exception before any request.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();

                string txType = t.TransactionId;
                if (txType != "Refund")
                {
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, txType, "Refund"));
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
            msg.TransactionType = SagePayImportType.Refund;
            string transactionReference = transaction.GetValueNullReturn("VendorTxCode") as string;
            // This throws outside the try, so an empty or missing VendorTxCode ends the run
            // whatever the error action.
            if (string.IsNullOrEmpty(transactionReference))
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            msg.MerchantReference = transactionReference;
            _wrapper.SetFields(msg, transaction);
            try
            {
                _wrapper.RunTransaction(msg, transaction);
                // OnInsert is reached only when RunTransaction returns without throwing.
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper
                    .LogError(transaction, ex,
                              string.Format(
                                  SagePayRsrc.PROCESING_EXCEPTION,
                                  ResourceEnumConverter.ConvertToString(SagePayImportType.Refund)));
                // Only Fail rethrows, with the original stack trace. Every other action leaves the
                // error logged and moves on to the next record.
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

        ~Refund()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false from the finalizer, so the wrapper is touched only on an explicit
        /// Dispose.
        /// </summary>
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

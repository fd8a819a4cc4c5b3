/*
 * Sends one SagePay token request per record. After Initialise stores the transform id, iterator,
 * error action and wrapper, CreateTransactions requires the first record's TransactionId to be
 * "Token". It then audits each record as processed and passes it to CreateEntry. Unlike Abort,
 * Refund and Release, CreateEntry neither reads VendorTxCode nor sets a merchant reference. It
 * lets the wrapper copy the record's fields into a post request, runs it and handles failures by
 * the error action. Disposing disposes the wrapper.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class Token : ISagePayTransaction, IDisposable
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
            // An empty iterator skips this check. A first record with any other TransactionId
            // stops the batch with a plain Exception before anything is sent.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();
                
                string txType = t.TransactionId;
                if (txType != "Token")
                {
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, txType, "Token"));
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
            msg.TransactionType = SagePayImportType.Token;
            _wrapper.SetFields(msg, transaction);
            try
            {
                _wrapper.RunTransaction(msg, transaction);
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper
                    .LogError(transaction, ex,
                              string.Format(
                                  SagePayRsrc.PROCESING_EXCEPTION,
                                  ResourceEnumConverter.ConvertToString(SagePayImportType.Token)));
                // LogError has run whatever the action. Only Fail rethrows, keeping the stack
                // trace, and all other values let the loop continue.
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

        ~Token()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the wrapper is disposed only through an explicit Dispose
        /// call.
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

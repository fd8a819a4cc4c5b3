/*
 * Sends one SagePay abort request per record read from the iterator. Initialise must run first: it
 * stores the transform id, iterator, error action and wrapper, which CreateTransactions and
 * CreateEntry then use. CreateTransactions checks that the first record's TransactionId is
 * "Abort". It then reports each record to the audit controller and calls CreateEntry. CreateEntry
 * builds a post request, fills it through the wrapper, runs it and handles any failure according
 * to the error action. Disposing the object disposes the wrapper it was given.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Each request is an abort; the record's TxType names the transaction it cancels.
    /// Only Abort, Deferred and RepeatDeferred are accepted.
    /// </summary>
    internal class Abort : ISagePayTransaction, IDisposable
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
            // An empty iterator skips this check, and the loop below sends nothing. Otherwise the
            // whole batch is refused with a plain Exception when the first record's TransactionId
            // is anything but "Abort", before any request goes out.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();

                string txType = t.TransactionId;
                if (txType != "Abort")
                {
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, txType, "Abort"));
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
            msg.TransactionType = SagePayImportType.Abort;
            string transactionReference = transaction.GetValueNullReturn("VendorTxCode") as string;
            // A missing or empty VendorTxCode throws here, outside the try below, so it stops the
            // batch whatever the error action is.
            if (string.IsNullOrEmpty(transactionReference))
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            msg.MerchantReference = transactionReference;
            _wrapper.SetFields(msg, transaction);
            string txType = transaction.GetValueNullReturn("TxType") as string;
            // This only checks the record's TxType; the switch sets Abort again over the TxType
            // that SetFields copied.
            SagePayImportType type = SagePayWrapper.ConvertTxTypeToEnum(txType);
            // Any TxType other than these three falls to the default case and throws outside the
            // try, so it also ends the run regardless of the error action.
            switch (type)
            {
                case SagePayImportType.Abort:
                case SagePayImportType.Deferred:
                case SagePayImportType.RepeatDeferred:
                    msg.TransactionType = SagePayImportType.Abort;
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
                                          ResourceEnumConverter.ConvertToString(SagePayImportType.Abort)));
                        // LogError has already run for every action. Only Fail rethrows, keeping
                        // the original stack trace; Log, Ignore or any other value let the loop go
                        // on to the next record.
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
                    break;
                default:
                    throw new SagePayException(String.Empty, String.Empty,
                                               string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE_FOR_UNDERLYING_TX, txType));
            }
        }

        #region Dispose Pattern

        ~Abort()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the wrapper is disposed only on an explicit Dispose call,
        /// never from finalization.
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

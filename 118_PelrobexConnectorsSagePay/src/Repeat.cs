/*
 * Sends repeat-payment records to SagePay as POST requests. Initialise stores the shared state and
 * must precede CreateTransactions. CreateTransactions verifies that the first record's id is
 * Repeat, then audits each record and passes it to CreateEntry. CreateEntry accepts only the two
 * repeat TxType values, both of which are sent as a repeat authorisation. Run failures are logged
 * and rethrown only under the Abandon error action.
 */
using System;
using Pelrobex.ConnectorMessage;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SagePay
{
    internal class Repeat : ISagePayTransaction, IDisposable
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
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionIdentifier = transaction.TransactionId;
                // Any other first-record id aborts before any request is built.
                if (transactionIdentifier != "Repeat")
                {
                    throw new Exception(String.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionIdentifier, "Repeat"));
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
            // The TxType text is turned into an enum first, so only the two repeat cases reach the
            // request-building branch.
            switch (importType)
            {
                case SagePayImportType.RepeatAuthorisation:
                case SagePayImportType.RepeatDeferred:
                    // Both RepeatAuthorisation and RepeatDeferred records go out with the
                    // RepeatAuthorisation transaction type.
                    sagePayPurchase.TransactionType = SagePayImportType.RepeatAuthorisation;
                    string merchRef = transaction.GetValueNullReturn("VendorTxCode") as string;
                    if (String.IsNullOrEmpty(merchRef))
                    {
                        // This throw is outside the try, so an empty VendorTxCode ends the run
                        // regardless of the error action.
                        throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
                    }
                    sagePayPurchase.MerchantReference = merchRef;
                    _wrapper.SetFields(sagePayPurchase, transaction);
                    try
                    {
                        _wrapper.RunTransaction(sagePayPurchase, transaction);
                        // OnInsert is recorded only after RunTransaction completes without
                        // throwing.
                        _wrapper.AuditController.OnInsert(_transformId, transaction);
                    }
                    catch (Exception ex)
                    {
                        _wrapper.LogError(transaction, ex, String.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.RepeatAuthorisation)));
                        // Anything but Abandon swallows the exception, and the break below returns
                        // normally so the next record is processed.
                        switch (_errAction)
                        {
                            case eTransformErrorAction.Abandon:
                                throw;
                        }
                    }
                    break;
                default:
                    // An unsupported TxType also throws outside the try, so the error action
                    // cannot skip it.
                    throw new SagePayException(String.Empty, String.Empty, string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE_FOR_UNDERLYING_TX, purchaseTxType));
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
                // Disposes the wrapper passed to Initialise, so it is finished with once this
                // object is disposed.
                _wrapper.Dispose();
            }
        }

        ~Repeat()
        {
            Dispose(false);
        }
    }
}

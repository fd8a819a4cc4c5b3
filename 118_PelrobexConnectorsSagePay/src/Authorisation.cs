/*
 * Sends each authorisation record from a transform to SagePay as a POST request. Initialise stores
 * the transform id, the shared iterator, the error action and the wrapper, and must run before
 * CreateTransactions. CreateTransactions checks the first record's id, then walks the records,
 * auditing each one and passing it to CreateEntry. CreateEntry fills the request through the
 * wrapper, runs it and records the insert, logging failures and rethrowing them only when the
 * error action is Abandon.
 */
using System;
using Pelrobex.ConnectorMessage;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SagePay
{
    internal class Authorisation : ISagePayTransaction, IDisposable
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
            // The id check only runs when the iterator is not at its end, so an empty input skips
            // it.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionIdentifier = transaction.TransactionId;
                // A first record with any other id stops the whole run before any request is sent.
                if (transactionIdentifier != "Authorisation")
                {
                    throw new Exception(String.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionIdentifier, "Authorisation"));
                }
            }

            while (_iterator.Read())
            {
                Transaction thisTransaction = _iterator.Item();
                // Each record is audited as processed before CreateEntry runs, so records that
                // later fail still appear in the OnProcess audit.
                _wrapper.AuditController.OnProcess(_transformId, thisTransaction);
                CreateEntry(thisTransaction);
            }
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            RequestMessage sagePayAuth = _wrapper.GenerateRequest(MessageType.Post);
            sagePayAuth.TransactionType = SagePayImportType.Authorisation;
            string merchRef = transaction.GetValueNullReturn("VendorTxCode") as string;
            // This throw sits outside the try below, so a missing VendorTxCode ends the run
            // whatever the error action is.
            if (String.IsNullOrEmpty(merchRef))
            {
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            }
            sagePayAuth.MerchantReference = merchRef;
            _wrapper.SetFields(sagePayAuth, transaction);
            try
            {
                _wrapper.RunTransaction(sagePayAuth, transaction);
                // OnInsert is reached only when RunTransaction returns without throwing.
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper.LogError(transaction, ex, String.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.Authorisation)));
                // Any error action other than Abandon swallows the exception, so the loop in
                // CreateTransactions moves on to the next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abandon:
                        throw;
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
                // The wrapper handed to Initialise is disposed here, so it must not be used again
                // once this object is disposed.
                _wrapper.Dispose();
            }
        }

        ~Authorisation()
        {
            // The finalizer passes false, so the wrapper is left alone during finalization.
            Dispose(false);
        }
    }
}

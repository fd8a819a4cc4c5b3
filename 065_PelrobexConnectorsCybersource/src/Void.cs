/*
 * Sends one void request for each record read from a TransactionIterator, following the same
 * pattern as the authorisation class. Initialise stores the iterator, audit controller and error
 * action, and CreateTransactions needs them. It requires the first record's TransactionId to be
 * "Void", then audits each record it reads and passes it to CreateEntry. CreateEntry copies mapped
 * fields into the void service, sends the request through the wrapper and maps voidReply values
 * back onto the record.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Cybersource
{
    class Void : ICybersourceTransaction, IDisposable
    {
        /// <summary>
        /// Disposed together with this object through Dispose(true).
        /// </summary>
        private readonly CybersourceWrapper _wrapper;
        private ITransformAuditController _auditController;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;

        #region Constructors

        public Void(CybersourceWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        #endregion

        #region ICybersourceTransaction Members

        public void Initialise(string transformId, TransactionIterator iterator, 
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _auditController = auditController;
        }

        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction docTransaction = _iterator.Item();

                string tranCode = docTransaction.TransactionId;
                // A first record with any other id, such as "CCAuth", throws before any request is
                // sent.
                if (tranCode != "Void")
                    throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, tranCode, "Void"));
            }

            while (_iterator.Read())
            {
                Transaction childTran = _iterator.Item();
                // The record is reported to the audit controller before its request is built.
                _auditController.OnProcess(_transformId, childTran);
                CreateEntry(childTran);
            }
        }

        public void Post()
        {
            throw new NotImplementedException();
        }

        private void CreateEntry(Transaction transaction)
        {
            RequestMessage request = _wrapper.GenerateRequest();
            request.voidService = new VoidService();
            request.voidService.run = "true";

            const string service = "VoidService";
            string merchantTransactionIdentifier = transaction.GetValueNullReturn("merchantReferenceCode") as string;
            if (String.IsNullOrEmpty(merchantTransactionIdentifier))
            {
                // Raised outside the try below, so it ends the run whatever _errAction is and is
                // not logged through LogError.
                throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
            }
            request.merchantReferenceCode = merchantTransactionIdentifier;
            request.orderRequestToken = transaction.GetValueNullReturn("orderRequestToken") as string;

            //Get the Fields for a given service
            var fields = _wrapper.GetFieldsForObject(transaction, service);
            if (fields.Count > 0)
            {
                _wrapper.SetFields(request.voidService, fields, transaction);
            }

            try
            {
                var reply = _wrapper.RunTransaction(request, transaction);
                // Reached only when RunTransaction returns without throwing.
                _auditController.OnInsert(_transformId, transaction);

                fields = _wrapper.GetFieldsForObject(transaction, "voidReply");
                if (fields.Count > 0)
                {
                    VoidReply ccAuthReply = reply.voidReply;
                    _wrapper.SetFieldsFromReply(ccAuthReply, fields, transaction);
                }
            }
            catch (Exception ex)
            {
                // ErrorOut rethrows and stops processing; otherwise the error is only logged and
                // the next record is handled.
                _wrapper.LogError(transaction, ex, CybersourceRsrc.AUTHORISATION_EXCEPTION);
                if (_errAction == eTransformErrorAction.ErrorOut)
                    throw;
            }


        }
        #endregion
        #region Implementation of IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false from the finalizer, so the wrapper is disposed only through explicit
        /// disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _wrapper.Dispose();
            }
        }

        ~Void()
        {
            Dispose(false);
        }

        #endregion
    }
}

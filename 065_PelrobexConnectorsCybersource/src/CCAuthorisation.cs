/*
 * Builds and sends one card-authorisation request for each record read from a TransactionIterator,
 * then copies mapped reply values back onto that record. Initialise must run first, because
 * CreateTransactions relies on the iterator, audit controller and error action it stores.
 * CreateTransactions checks that the first record's TransactionId is "CCAuth", then reads records
 * one by one, reports each to the audit controller and hands it to CreateEntry. CreateEntry fills
 * the request from field mappings the wrapper supplies, and disposing this object also disposes
 * that wrapper.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Cybersource
{
    class CCAuthorisation : ICybersourceTransaction, IDisposable
    {
        /// <summary>
        /// Owned by this object from construction: Dispose(true) disposes it, so the wrapper must
        /// not be reused after this object is disposed.
        /// </summary>
        private readonly CybersourceWrapper _wrapper;
        private ITransformAuditController _auditController;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;

        #region Constructors

        public CCAuthorisation(CybersourceWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        #endregion

        #region ICybersourceTransaction Members

        /// <summary>
        /// Only stores its arguments; calling CreateTransactions before this leaves _iterator and
        /// _auditController null.
        /// </summary>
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
            // An empty iterator skips the header check, so no TransactionId is validated.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction docTransaction = _iterator.Item();

                string tranCode = docTransaction.TransactionId;
                // For example, a first record with id "Void" throws INVALID_ENTRY_TRAN_ID
                // formatted with "Void" and "CCAuth", and no request is sent.
                if (tranCode != "CCAuth")
                    throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, tranCode, "CCAuth"));
            }

            while (_iterator.Read())
            {
                Transaction childTran = _iterator.Item();
                // OnProcess is called before the request is built, so a record is reported even
                // when CreateEntry then throws.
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
            request.ccAuthService = new CCAuthService();
            request.ccAuthService.run = "true";
            List<FieldAttributes> fields;
            string merchantTransactionIdentifier = transaction.GetValueNullReturn("merchantReferenceCode") as string;
            // This throw sits outside the try below, so a missing or empty reference is neither
            // passed to LogError nor suppressed by _errAction; it always ends the run.
            if (String.IsNullOrEmpty(merchantTransactionIdentifier))
            {
                throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
            }
            request.merchantReferenceCode = merchantTransactionIdentifier;
            // The "as string" cast gives null when the value is absent or not a string, leaving
            // the token unset on the request.
            request.orderRequestToken = transaction.GetValueNullReturn("orderRequestToken") as string;
            // linkToRequest carries the identifier of a prior request, when one is supplied.
            request.linkToRequest = transaction.GetValueNullReturn("linkToRequest") as string;

            // Each request section is created only when the wrapper returns at least one mapped
            // field for that object name, so sections with no mappings stay null.
            fields = _wrapper.GetFieldsForObject(transaction, "BillTo");
            if (fields.Count > 0)
            {
                request.billTo = new BillTo();
                _wrapper.SetFields(request.billTo, fields, transaction);
            }
            fields = _wrapper.GetFieldsForObject(transaction, "Card");
            if (fields.Count > 0)
            {
                request.card = new Card();
                _wrapper.SetFields(request.card, fields, transaction);
            }
            fields = _wrapper.GetFieldsForObject(transaction, "PurchaseTotals");
            if (fields.Count > 0)
            {
                request.purchaseTotals = new PurchaseTotals();
                _wrapper.SetFields(request.purchaseTotals, fields, transaction);
            }
            fields = _wrapper.GetFieldsForObject(transaction, "recurringSubscriptionInfo");
            if (fields.Count > 0)
            {
                request.recurringSubscriptionInfo = new RecurringSubscriptionInfo();
                _wrapper.SetFields(request.recurringSubscriptionInfo, fields, transaction);
            }
            fields = _wrapper.GetFieldsForObject(transaction, "BusinessRules");
            if (fields.Count > 0)
            {
                request.businessRules = new BusinessRules();
                _wrapper.SetFields(request.businessRules, fields, transaction);
            }
            fields = _wrapper.GetFieldsForObject(transaction, "ShipTo");
            if (fields.Count > 0)
            {
                request.shipTo = new ShipTo();
                _wrapper.SetFields(request.shipTo, fields, transaction);
            }

            // MoveChild enters the "Items" child records, and the array is sized from Count after
            // that move, so three item rows give Item[3]. Each item is filled using the mappings
            // returned for an empty object name. MoveParent returns the iterator to the parent, so
            // the read loop in CreateTransactions carries on from there.
            if (_iterator.MoveChild("Items"))
            {
                Item[] tranItems = new Item[_iterator.Count];
                fields = _wrapper.GetFieldsForObject(transaction, string.Empty);
                int itemCount = 0;
                while (_iterator.Read())
                {
                    Item item = new Item();
                    _wrapper.SetFields(item, fields, _iterator.Item());
                    tranItems[itemCount++] = item;
                }
                request.item = tranItems;

                _iterator.MoveParent();
            }

            // Only sending and reply mapping are guarded, so errors while building the request
            // propagate unlogged.
            try
            {
                var reply = _wrapper.RunTransaction(request, transaction);
                // OnInsert runs only when RunTransaction returns without throwing.
                _auditController.OnInsert(_transformId, transaction);

                fields = _wrapper.GetFieldsForObject(transaction, "ccAuthReply");
                if (fields.Count > 0)
                {
                    CCAuthReply ccAuthReply = reply.ccAuthReply;
                    _wrapper.SetFieldsFromReply(ccAuthReply, fields, transaction);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged against the record. ErrorOut rethrows it and stops the loop;
                // any other action drops it and moves on to the next record.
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
        /// The finalizer passes false, so the managed wrapper is disposed only through an explicit
        /// Dispose call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _wrapper.Dispose();
            }
        }

        ~CCAuthorisation()
        {
            Dispose(false);
        }

        #endregion
    }
}

/*
 * Creates a Cybersource payment subscription for each transaction read from the iterator.
 * CreateTransactions checks that the first transaction carries the subscription service id and
 * passes each transaction to CreateEntry. CreateEntry turns on the create service and requires a
 * merchant reference. It fills up to eight request parts from the wrapper's field mappings, sets
 * the comments field, runs the request and writes mapped reply values back to the transaction.
 * Initialise must run first, because both methods use the iterator, audit controller and error
 * action it stores.
 */
namespace Pelrobex.Connectors.Cybersource
{
	using Data.Transform;
	using Resources;
	using System;
	using System.Collections.Generic;

	class PaymentSubscription : ICybersourceTransaction, IDisposable
	{
		private readonly CybersourceWrapper _wrapper;
		private ITransformAuditController _auditController;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private string _transformId;
		private eERPUpdateOperation _updateOperation;

		public PaymentSubscription(CybersourceWrapper wrapper)
		{
			_wrapper = wrapper;
		}

		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOperation = updateOperation;
			_auditController = auditController;
		}

		public void CreateTransactions()
		{
			// Only the first transaction is checked, and only when the iterator is not empty.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				string transId = _iterator.Item().TransactionId;
				if (transId != CybersourceConstants.CYBSRC_SUBSCRIPTION_SERVICE)
				{
					throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, transId, CybersourceConstants.CYBSRC_SUBSCRIPTION_SERVICE));
				}
			}

			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				_auditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
			}
		}

		private void CreateEntry(Transaction transaction)
		{
			RequestMessage request = _wrapper.GenerateRequest();
			request.paySubscriptionCreateService = new PaySubscriptionCreateService();
			request.paySubscriptionCreateService.run = "true";

			// A missing or empty merchant reference throws outside the try, so the run stops under
			// any error action.
			string merchantId = transaction.GetValueNullReturn(CybersourceConstants.FIELD_MERCHANT_ID) as string;
			if (string.IsNullOrEmpty(merchantId))
			{
				throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
			}
			request.merchantReferenceCode = merchantId;

			// The create service already exists, so its mapped fields are set on it directly. The
			// parts below are created only when their mapping has fields, and otherwise stay null.
			List<FieldAttributes> fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_SUBSCRIPTION_CREATE);
			if (fields.Count > 0)
			{
				_wrapper.SetFields(request.paySubscriptionCreateService, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_BILL_TO);
			if (fields.Count > 0)
			{
				request.billTo = new BillTo();
				_wrapper.SetFields(request.billTo, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_SUBSCRIPTION);
			if (fields.Count > 0)
			{
				request.subscription = new Subscription();
				_wrapper.SetFields(request.subscription, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_SUBSCRIPTION_INFO);
			if (fields.Count > 0)
			{
				request.recurringSubscriptionInfo = new RecurringSubscriptionInfo();
				_wrapper.SetFields(request.recurringSubscriptionInfo, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_CARD);
			if (fields.Count > 0)
			{
				request.card = new Card();
				_wrapper.SetFields(request.card, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_PURCH_TOTALS);
			if (fields.Count > 0)
			{
				request.purchaseTotals = new PurchaseTotals();
				_wrapper.SetFields(request.purchaseTotals, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_BUS_RULES);
			if (fields.Count > 0)
			{
				request.businessRules = new BusinessRules();
				_wrapper.SetFields(request.businessRules, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_MERCHANT_SEC_DATA);
			if (fields.Count > 0)
			{
				request.merchantSecureData = new MerchantSecureData();
				_wrapper.SetFields(request.merchantSecureData, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_MERCHANT_DEF_DATA);
			if (fields.Count > 0)
			{
				request.merchantDefinedData = new MerchantDefinedData();
				_wrapper.SetFields(request.merchantDefinedData, fields, transaction);
			}

			// Comments are set on the request object itself, not on one of its parts.
			_wrapper.SetField(request, CybersourceConstants.FIELD_REQUEST_COMMENTS, transaction);

			try
			{
				// The audit insert is recorded only after RunTransaction returns. If it throws,
				// neither the insert nor the reply mapping happens.
				ReplyMessage reply = _wrapper.RunTransaction(request, transaction);
				_auditController.OnInsert(_transformId, transaction);

				fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REP_OBJ_SUBSCRIPTION_CREATE);
				if (fields.Count > 0)
				{
					PaySubscriptionCreateReply cyberSourceReply = reply.paySubscriptionCreateReply;
					_wrapper.SetFieldsFromReply(cyberSourceReply, fields, transaction);
				}
			}
			catch (Exception ex)
			{
				// Only the abort error action rethrows. Any other action logs the failure and the
				// loop goes on to the next transaction.
				_wrapper.LogError(transaction, ex, CybersourceRsrc.AUTHORISATION_EXCEPTION);
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					default:
						break;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing also disposes the wrapper passed to the constructor. The finalizer path passes
		/// false and does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_wrapper.Dispose();
			}
		}

		~PaymentSubscription()
		{
			Dispose(false);
		}
	}
}

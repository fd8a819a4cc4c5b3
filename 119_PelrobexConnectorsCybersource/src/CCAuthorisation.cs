/*
 * Sends one credit card authorisation request to Cybersource for each transaction from the
 * iterator. CreateTransactions checks the first transaction's id and passes each transaction to
 * CreateEntry. CreateEntry sets the merchant reference, order token and link id, and fills the
 * bill-to, card, totals, subscription, business rules and ship-to parts only where the wrapper
 * finds mapped fields. It then adds line items from the "Items" child rows. The item loop moves
 * the same iterator that CreateTransactions is reading, so it must return to the parent level
 * before the outer loop continues.
 */
namespace Pelrobex.Connectors.Cybersource
{
	using Pelrobex.Data.Transform;
	using Pelrobex.Resources;
	using System;
	using System.Collections.Generic;

	class CCAuthorisation : ICybersourceTransaction, IDisposable
	{
		private readonly CybersourceWrapper _wrapper;
		private ITransformAuditController _auditController;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private string _transformId;
		private eERPUpdateOperation _updateOperation;

		public CCAuthorisation(CybersourceWrapper wrapper)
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
			// Only the first transaction's id is checked. An empty iterator skips the check and
			// nothing is sent.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				string transId = _iterator.Item().TransactionId;
				if (transId != CybersourceConstants.CYBSRC_AUTHORISATION)
				{
					throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, transId, CybersourceConstants.CYBSRC_AUTHORISATION));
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
			request.ccAuthService = new CCAuthService();
			request.ccAuthService.run = "true";

			// A missing merchant reference throws before the try, so the run ends under any error
			// action.
			string merchantId = transaction.GetValueNullReturn(CybersourceConstants.FIELD_MERCHANT_ID) as string;
			if (string.IsNullOrEmpty(merchantId))
			{
				throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
			}
			request.merchantReferenceCode = merchantId;

			// The token and link id are left null when the transaction holds no such values.
			request.orderRequestToken = transaction.GetValueNullReturn(CybersourceConstants.FIELD_ORD_REQUEST_TOKEN) as string;

			request.linkToRequest = transaction.GetValueNullReturn("linkToRequest") as string;

			// Each request part is created only when the mapping holds fields for it, so unmapped
			// parts stay null.
			List<FieldAttributes> fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_BILL_TO);
			if (fields.Count > 0)
			{
				request.billTo = new BillTo();
				_wrapper.SetFields(request.billTo, fields, transaction);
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

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_SUBSCRIPTION_INFO);
			if (fields.Count > 0)
			{
				request.recurringSubscriptionInfo = new RecurringSubscriptionInfo();
				_wrapper.SetFields(request.recurringSubscriptionInfo, fields, transaction);
			}

			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_BUS_RULES);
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

			// For three child rows, Count is 3, idx runs 0, 1, 2 and request.item ends up with
			// three entries. The field list is looked up once against the parent transaction and
			// reused for every row.
			if (_iterator.MoveChild(CybersourceConstants.CYBSRC_AUTH_ITEMS))
			{
				Item[] items = new Item[_iterator.Count];
				fields = _wrapper.GetFieldsForObject(transaction, string.Empty);
				int idx = 0;
				while (_iterator.Read())
				{
					Item item = new Item();
					_wrapper.SetFields(item, fields, _iterator.Item());
					items[idx++] = item;
				}
				request.item = items;
				// This returns the shared iterator to the parent level, so the Read loop in
				// CreateTransactions carries on with the next transaction.
				_iterator.MoveParent();
			}

			try
			{
				ReplyMessage reply = _wrapper.RunTransaction(request, transaction);
				_auditController.OnInsert(_transformId, transaction);

				fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REP_OBJ_AUTHORISATION);
				if (fields.Count > 0)
				{
					CCAuthReply cyberSourceReply = reply.ccAuthReply;
					_wrapper.SetFieldsFromReply(cyberSourceReply, fields, transaction);
				}
			}
			catch (Exception ex)
			{
				// Only the abort action rethrows. Otherwise the failure is logged and the next
				// transaction is processed.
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
	}
}

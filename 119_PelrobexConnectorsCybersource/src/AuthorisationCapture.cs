/*
 * Sends one capture request to Cybersource for each transaction read from the iterator, and can
 * combine it with an authorisation against a stored subscription. CreateTransactions checks the
 * first transaction's id and passes each transaction to CreateEntry. CreateEntry builds a
 * RequestMessage from the wrapper's field mappings, runs it, and copies mapped reply values back
 * onto the transaction. Both methods use the iterator, audit controller and error action that
 * Initialise stores, so Initialise must be called first.
 */
namespace Pelrobex.Connectors.Cybersource
{
	using Pelrobex.Data.Transform;
	using Pelrobex.Resources;
	using System;
	using System.Collections.Generic;

	class AuthorisationCapture : ICybersourceTransaction, IDisposable
	{
		private readonly CybersourceWrapper _wrapper;
		private ITransformAuditController _auditController;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private string _transformId;
		private eERPUpdateOperation _updateOperation;

		public AuthorisationCapture(CybersourceWrapper wrapper)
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
			// An empty iterator skips this check and the loop below sends nothing. Only the first
			// transaction's id is compared, and a mismatch throws before any request goes out.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				string transId = _iterator.Item().TransactionId;
				if (transId != CybersourceConstants.CYBSRC_AUTH_CAPTURE)
				{
					throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, transId, CybersourceConstants.CYBSRC_AUTH_CAPTURE));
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
			request.ccCaptureService = new CCCaptureService();
			request.ccCaptureService.run = "true";

			// A missing or empty merchant reference throws outside the try below, so it ends the
			// whole run whatever the error action is.
			string merchantId = transaction.GetValueNullReturn(CybersourceConstants.FIELD_MERCHANT_ID) as string;
			if (string.IsNullOrEmpty(merchantId))
			{
				throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
			}
			request.merchantReferenceCode = merchantId;

			List<FieldAttributes> fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_CAPTURE_SERVICE);
			if (fields.Count > 0)
			{
				_wrapper.SetFields(request.ccCaptureService, fields, transaction);
			}

			bool processSub = false;
			// TryParse accepts "true" in any letter case. A null or unparsable value leaves
			// processSub false, and a plain capture is sent.
			if (bool.TryParse(transaction.GetValueNullReturn(CybersourceConstants.FIELD_PROCESS_SUBSCRIPTION_AUTH) as string, out processSub) && processSub)
			{
				string subsId = transaction.GetValueNullReturn(CybersourceConstants.FIELD_SUBSCRIPTION_ID) as string;
				if (!string.IsNullOrEmpty(subsId))
				{
					request.ccAuthService = new CCAuthService();
					request.ccAuthService.run = "true";

					request.recurringSubscriptionInfo = new RecurringSubscriptionInfo();
					request.recurringSubscriptionInfo.subscriptionID = subsId;

					// The auth request id set from the mappings is copied to linkToRequest before
					// it is cleared, so these two steps must stay in this order or the id is lost.
					request.linkToRequest = request.ccCaptureService.authRequestID;

					request.ccCaptureService.authRequestID = null;

					fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_BUS_RULES);
					if (fields.Count > 0)
					{
						request.businessRules = new BusinessRules();
						_wrapper.SetFields(request.businessRules, fields, transaction);
					}
				}
			}


			fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_PURCH_TOTALS);
			if (fields.Count > 0)
			{
				request.purchaseTotals = new PurchaseTotals();
				_wrapper.SetFields(request.purchaseTotals, fields, transaction);
			}

			// OnInsert runs only when RunTransaction returns without throwing, and reply values
			// are copied back only after that.
			try
			{
				ReplyMessage reply = _wrapper.RunTransaction(request, transaction);
				_auditController.OnInsert(_transformId, transaction);

				fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REP_OBJ_CAPTURE_SERVICE);
				if (fields.Count > 0)
				{
					CCCaptureReply cyberSourceReply = reply.ccCaptureReply;
					_wrapper.SetFieldsFromReply(cyberSourceReply, fields, transaction);
				}
			}
			catch (Exception ex)
			{
				// Each failure is logged against its transaction. Only the abort action rethrows
				// and stops the loop; any other action moves on to the next transaction.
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
		/// The finalizer passes false, so the wrapper is disposed only by an explicit Dispose call.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_wrapper.Dispose();
			}
		}

		~AuthorisationCapture()
		{
			Dispose(false);
		}
	}
}

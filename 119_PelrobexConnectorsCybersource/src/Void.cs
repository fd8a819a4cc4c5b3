/*
 * Sends a void request to Cybersource for each transaction from the iterator. CreateTransactions
 * checks the first transaction's id against the void id, then calls CreateEntry for each
 * transaction. CreateEntry sets the merchant reference and order token, fills the void service
 * from mapped fields, runs the request and copies mapped reply fields back to the transaction.
 */
namespace Pelrobex.Connectors.Cybersource
{
	using Pelrobex.Data.Transform;
	using Pelrobex.Resources;
	using System;
	using System.Collections.Generic;

	class Void : ICybersourceTransaction, IDisposable
	{
		private readonly CybersourceWrapper _wrapper;
		private ITransformAuditController _auditController;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private string _transformId;
		private eERPUpdateOperation _updateOperation;

		public Void(CybersourceWrapper wrapper)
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
			// Only the first transaction's id is checked, and an empty iterator sends nothing.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				string transId = _iterator.Item().TransactionId;
				if (transId != CybersourceConstants.CYBSRC_VOID_SERVICE)
				{
					throw new Exception(string.Format(CybersourceRsrc.INVALID_ENTRY_TRAN_ID, transId, CybersourceConstants.CYBSRC_VOID_SERVICE));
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
			request.voidService = new VoidService();
			request.voidService.run = "true";

			// A missing merchant reference throws before the try, so the run ends whatever the
			// error action is.
			string merchantId = transaction.GetValueNullReturn(CybersourceConstants.FIELD_MERCHANT_ID) as string;
			if (string.IsNullOrEmpty(merchantId))
			{
				throw new CybersourceException(string.Empty, string.Empty, CybersourceRsrc.MERCHANT_REF_EMPTY, string.Empty, string.Empty);
			}
			request.merchantReferenceCode = merchantId;

			// The token is left null when the transaction has no value for it.
			request.orderRequestToken = transaction.GetValueNullReturn(CybersourceConstants.FIELD_ORD_REQUEST_TOKEN) as string;

			List<FieldAttributes> fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REQ_OBJ_VOID);
			if (fields.Count > 0)
			{
				_wrapper.SetFields(request.voidService, fields, transaction);
			}

			try
			{
				// The audit insert and the reply mapping happen only when RunTransaction returns
				// without throwing.
				ReplyMessage reply = _wrapper.RunTransaction(request, transaction);
				_auditController.OnInsert(_transformId, transaction);

				fields = _wrapper.GetFieldsForObject(transaction, CybersourceConstants.REP_OBJ_VOID);
				if (fields.Count > 0)
				{
					VoidReply cyberSourceReply = reply.voidReply;
					_wrapper.SetFieldsFromReply(cyberSourceReply, fields, transaction);
				}
			}
			catch (Exception ex)
			{
				// Only the abort action rethrows. Under any other action the loop continues with
				// the next transaction.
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
			// The wrapper is disposed only through an explicit Dispose call, never from the
			// finalizer.
			if (disposing)
			{
				_wrapper.Dispose();
			}
		}

		~Void()
		{
			Dispose(false);
		}
	}
}

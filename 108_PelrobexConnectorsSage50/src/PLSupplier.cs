using System;
using System.ComponentModel;

using interop.sage50;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

using LogType = interop.sage50.LogType;

namespace Pelrobex.Connectors.Sage50
{
	/// <summary>
	/// Imports supplier entries. Whether each one creates a new account, updates an existing one,
	/// or is skipped depends on the UPD_NEW and UPD_IN_PLACE flags.
	/// </summary>
	internal class PLSupplier: ISage50Import, IDisposable
	{
		private const string SAGE50_PL_SUPPLIER = "Supplier";

		private WorkSpace _application;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private Sage50APIWrapper _sageWrap;
		private string[] _supplierFields;
		private string _transformId;
		private eERPUpdateOperation _updateOp;

		//---------------------------------------------------------------------
		// MethodDescr: ISage50Import.Initialise
		// Date       : 29/1/2008
		// Revisions  : 1.0
		//---------------------------------------------------------------------
		void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		//---------------------------------------------------------------------
		// MethodDescr: ISage50Import.CreateTransactions
		// Date       : 29/1/2008
		// Revisions  : 1.0
		//---------------------------------------------------------------------
		void ISage50Import.CreateTransactions()
		{
			// The field list is cached from the first entry only, so it is filled only when there
			// is at least one entry. BulkSetField uses it for every supplier.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				Transaction t = _iterator.Item();
				string transactionID = t.TransactionId;
				
				// Cache the supplier field names we're dealing with.
				this.CacheTransactionFields(t);

				if (transactionID != SAGE50_PL_SUPPLIER)
				{
					throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transactionID, SAGE50_PL_SUPPLIER));
				}
			}

			while (_iterator.Read())
			{
				Transaction t = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, t);
				CreateEntry(t);
			}
		}

		//---------------------------------------------------------------------
		// MethodDescr: ISage50Import.Post
		// Date       : 29/1/2008
		// Revisions  : 1.0
		//---------------------------------------------------------------------
		void ISage50Import.Post()
		{
			// Nothing to do...
		}

		//---------------------------------------------------------------------
		// MethodDescr: CreateEntry
		// Date       : 20/7/2008
		// Notes      : Creates a supplier in the current workspace. If the
		//				supplier already exists in the workspace and the 
		//				update operation is 'in place', the current information
		//				is updated.
		// Revisions  : 1
		//---------------------------------------------------------------------
		private void CreateEntry( Transaction transaction )
		{
			PurchaseRecord supplier = null;
			bool isNew = false;

			try
			{
				supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);

				if (supplier == null)
				{
					// An unknown supplier is created only when UPD_NEW is set. Otherwise the entry
					// is skipped silently, with no audit call.
					if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
					{
						isNew = true;
						supplier = (PurchaseRecord)_application.CreateObject("PurchaseRecord");
						if (supplier.AddNew())
						{
						}

						_sageWrap.SetField(supplier, "ACCOUNT_REF", transaction);
					}
					else
					{
						return;
					}
				}
				else
				{
					// An existing supplier is changed only when UPD_IN_PLACE is set. Otherwise it
					// is left as it is, with no audit call.
					if (!((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate))
					{
						// We don't want to update an in-place record.
						return;
					}

					supplier.Edit();
				}

				// This applies every cached field from the entry. The foreign-key fields, such as
				// tax, status, nominal, country and department, are set afterwards through
				// lookups.
				_sageWrap.BulkSetField(supplier, _supplierFields, transaction);

				// Some fields we only want to set when creating a new record.
				if (isNew && 
					transaction.HasField("CURRENCY") && transaction.IsFieldSet("CURRENCY"))
				{
					string currency = transaction.GetValue("CURRENCY") as string;
					int currencyId = 0;
					if (int.TryParse(currency, out currencyId) && 
						currencyId > 0 && currencyId < 100)
					{
						_sageWrap.SetField(supplier, "CURRENCY", currencyId - 1);
					}
					else
					{
						throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "CURRENCY", currency));
					}
				}

				_sageWrap.SetTaxCodeField(supplier, "DEF_TAX_CODE", transaction);
				_sageWrap.SetFieldForeignKeyObject(transaction, "CREDIT_BUREAU", supplier, "CreditWWWData", "NAME", null, "");
				_sageWrap.SetFieldForeignKeyObject(transaction, "ACCOUNT_STATUS", supplier, "AccountStatusData", "STATUS", null, "");
				_sageWrap.SetFieldForeignKeyObject(transaction, "DEF_NOM_CODE", supplier, "NominalRecord", "ACCOUNT_REF", null, "");
				_sageWrap.SetFieldForeignKeyObject(transaction, "COUNTRY_CODE", supplier, "CountryCodeData", "COUNTRY_CODE", null, "");

				_sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", supplier, "DepartmentData", "NUMBER", null, "");

				// Post the changes to the file.
				supplier.Update();

				if (isNew)
				{
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);

				_sageWrap.LogError(transaction, e, Sage50Rsrc.PL_SUPPLIER_IMP_ERR);

				// TRANSFORM_SAVE writes whatever fields were set before the failure and records an
				// audit entry, when a supplier was found or created. TRANSFORM_LOG only logs the
				// error.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						{
							throw;
						}
					case eTransformErrorAction.eTransformErrorActionContinue:
						{
							if (supplier == null)
								break;
							supplier.Update();

							if (isNew)
							{
								_sageWrap.AuditController.OnInsert(_transformId, transaction);
							}
							else
							{
								_sageWrap.AuditController.OnUpdate(_transformId, transaction);
							}
							return;
						}
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						{
							break;
						}
				}
			}
			finally
			{
				// This puts the iterator back on a supplier entry if it was left on a child entry,
				// so the outer Read loop continues correctly.
				if (_iterator.Item().TransactionId != SAGE50_PL_SUPPLIER)_iterator.MoveParent();
				supplier = null;
			}
		}

		//---------------------------------------------------------------------
		// MethodDescr: CacheTransactionFields
		// Date       : 21/8/2008
		// Notes      : Caches the fields that we're creating or updating for
		//				the supplier record.
		//				NOTE: This doesn't deal with credit card information.
		//					  We can't put that in here without easily creating
		//					  a new credit card record and we don't generally
		//					  have that information, or it's not particularly
		//					  useful to import.
		// Revisions  : 1
		//---------------------------------------------------------------------
		private void CacheTransactionFields(Transaction transaction)
		{
			_supplierFields = new string[] 
			{ 
				"ACCOUNT_OPENED",
				"ACCOUNT_REF",
				"ADDRESS_1",
				"ADDRESS_2",
				"ADDRESS_3",
				"ADDRESS_4",
				"ADDRESS_5",
				"ANALYSIS_1",
				"ANALYSIS_2",
				"ANALYSIS_3",
				"BACS",
				"BACS_REFERENCE",
				"BANK_ACCOUNT_NAME",
				"BANK_ACCOUNT_NUMBER",
				"BANK_ADDITIONAL_REF1",
				"BANK_ADDITIONAL_REF2",
				"BANK_ADDITIONAL_REF3",
				"BANK_ADDRESS_1",
				"BANK_ADDRESS_2",
				"BANK_ADDRESS_3",
				"BANK_ADDRESS_4",
				"BANK_ADDRESS_5",
				"BANK_BICSWIFT",
				"BANK_IBAN",
				"BANK_NAME",
				"BANK_ROLL_NUMBER",
				"BANK_SORT_CODE",
				"CAN_APPLY_CHARGES",
				"CONTACT_NAME",
				"CREDIT_APP_RECEIVED",
				"CREDIT_APPLIED_FOR",
				"CREDIT_LIMIT",
				"CREDIT_POSITION",
				"CREDIT_REFERENCE",
				"DATE_CREDIT_APP_RECEIVED",
				"DEL_ADDRESS_1",
				"DEL_ADDRESS_2",
				"DEL_ADDRESS_3",
				"DEL_ADDRESS_4",
				"DEL_ADDRESS_5",
				"DEL_CONTACT_NAME",
				"DEL_FAX",
				"DEL_NAME",
				"DEL_TELEPHONE",
				"DISCOUNT_RATE",
				"DUNS_NUMBER",
				"E_MAIL",
				"EMAIL_2",
				"EMAIL_3",
				"FAX",
				"HOLD_MAIL",
				"LAST_CREDIT_REV",
				"NAME",
				"NEXT_CREDIT_REV",
				"OVERRIDE_PRODUCT_TAX",
				"OVERRIDE_PRODUCT_NOMINAL",
				"PRIORITY_TRADER",
				"SEND_INVOICES_ELECTRONICALLY",
				"SEND_LETTERS_ELECTRONICALLY",
				"PAYMENT_DUE_DAYS",
				"SETTLEMENT_DISC_RATE",
				"SETTLEMENT_DUE_DAYS",
				"TELEPHONE",
				"TELEPHONE_2",
				"TERMS",
				"TERMS_AGREED_FLAG",
				"TRADE_CONTACT",
				"VAT_REG_NUMBER",
				"WWW"
			};
		}

		#region Private test methods.

		//---------------------------------------------------------------------
		// MethodDescr: DisposeObj
		// Date       : 16/9/2004
		// Revisions  : 1
		//---------------------------------------------------------------------
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null) 
			{
				obj.Dispose();
				obj = null;
			}
		}

		// Destructor...
		~PLSupplier() 
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		public void Dispose() 
		{
			// Dispose of the Component
			Dispose(true);
			// Take yourself off the Finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) 
		{
			// Perform Component-level finalization...			

			if (disposing) {

			}
			// Release unmanaged resources. If disposing is false,
			// only the following code is executed.
		}
		#endregion
	}
}

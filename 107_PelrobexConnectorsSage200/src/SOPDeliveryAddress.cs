/*
 * Creates or updates customer delivery addresses in Sage 200 from imported records.
 * CreateTransactions checks that the first record is a SOPDeliveryAddress, notes which optional
 * code columns exist, then passes each record to CreateEntry. CreateEntry finds the customer and
 * looks for an address with the same customer and description. Depending on the permitted update
 * operations, it updates that address, adds a new one, or skips the record. It copies the address
 * fields, saves, and records an insert or update audit. Failures are logged, then rethrown or
 * skipped according to the error action.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Financials;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SOP;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TaxModule;
using Sage.ObjectStore;
using System;

namespace Pelrobex.Connectors.Sage200
{
	class SOPDeliveryAddress : ISage200Import, IDisposable
	{
		private const string SAGE200_SOP_ADDRESS = "SOPDeliveryAddress";

		private string _transformId;
		private TransactionIterator _iterator;
		private eTransformErrorAction _errAction;
		private eERPUpdateOperation _updateOp;
		private Sage200APIWrapper _sageWrap;
		private Application _application;

		private CustDeliveryAddresses _addresses;

		/// <summary>
		/// Checked once from the first record; a code is only read when its column exists and is
		/// also set on the record.
		/// </summary>
		private bool _hasTaxCode;
		private bool _hasCountryCode;
		private bool _hasAddressCountryCode;

		public bool IsPrintJob
		{
			get
			{
				return false;
			}
		}

		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		public void CreateTransactions()
		{
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction transaction = _iterator.Item();
				string tranId  = transaction.TransactionId;

				CacheTransactionFields(transaction);
				if (tranId != SAGE200_SOP_ADDRESS)
				{
					throw new Exception(
						string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_ADDRESS));
				}
			}

			int iCount = 0;
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				this.CreateEntry(transaction);

				// Increment count and potentially clean up memory
				iCount++;
				MemoryManager.UpdateReleaseMemory(ref iCount);
			}
		}

		public void Post()
		{
			throw new NotImplementedException();
		}

		private void CacheTransactionFields(Transaction transaction)
		{
			_addresses = new CustDeliveryAddresses();

			_hasTaxCode				= transaction.HasField("TaxCode");
			_hasCountryCode			= transaction.HasField("CountryCode");
			_hasAddressCountryCode	= transaction.HasField("AddressCountryCode");
		}

		private void CreateEntry(Transaction transaction)
		{
			CustDeliveryAddress address = null;
			bool isNew = false;
			
			Customer customer = null;

			try
			{
				string customerCode = transaction.GetValueNullReturn("Customer") as string;
				customer = _sageWrap.GetCustomerByRef(customerCode);
				if (customer == null)
				{
					throw new Sage200ImportException(
						string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerCode));
				}

				// The description is the match key within a customer: a record whose description
				// already exists targets that address, otherwise a new one is added.
				Query query = new Query();
				query.Filters.Add(new Filter("CustomerDbKey", customer.PrimaryKey.GetDbKey()));
				query.Filters.Add(new Filter("Description", transaction.GetValue("Description")));

				_addresses.Find(query);

				if (_addresses.First != null)
				{
					// Update and insert are separate flags: with both set the import upserts, with
					// only insert an existing address is left alone, and with only update a
					// missing one is not created.
					if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
					{
						address = _addresses.First;
					} // if
				} // if
				else
				{
					if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
					{
						address = (CustDeliveryAddress)_addresses.AddNew();
						isNew = true;
					} // if
				} // else

				if (address == null)
				{
					// Returning here still runs the finally block, and no audit entry is written
					// for a skipped record.
					return;
				} // if

				CountryCode countryCode = null;
				CountryCode addresscountryCode = null;
				TaxCode taxCode = null;

				if (_hasCountryCode && transaction.IsFieldSet("CountryCode"))
				{
					countryCode = _sageWrap.GetCountryByCode(transaction.GetValue("CountryCode") as string);
				}

				if (_hasTaxCode && transaction.IsFieldSet("TaxCode"))
				{
					// The tax code arrives as a numeric id in text; a value that int.Parse rejects
					// fails the record through the handler below.
					string tax = transaction.GetValue("TaxCode") as string;
					taxCode = _sageWrap.GetTaxCodeById(int.Parse(tax));
				}

				if (_hasAddressCountryCode && transaction.IsFieldSet("AddressCountryCode"))
				{
					addresscountryCode = _sageWrap.GetCountryByCode(transaction.GetValue("AddressCountryCode") as string);
				}

				// The country and tax codes passed below stay null when their columns are missing
				// or unset.
				_sageWrap.SetField(address, "Customer", customer);
				_sageWrap.SetField(address, "Description", transaction);
				_sageWrap.SetField(address, "PostalName", transaction);
				_sageWrap.SetField(address, "AddressLine1", transaction);
				_sageWrap.SetField(address, "AddressLine2", transaction);
				_sageWrap.SetField(address, "AddressLine3", transaction);
				_sageWrap.SetField(address, "AddressLine4", transaction);
				_sageWrap.SetField(address, "PostCode", transaction);
				_sageWrap.SetField(address, "City", transaction);
				_sageWrap.SetField(address, "County", transaction);
				_sageWrap.SetField(address, "AddressCountryCode", addresscountryCode);
				_sageWrap.SetField(address, "Contact", transaction);
				_sageWrap.SetField(address, "TelephoneNo", transaction);
				_sageWrap.SetField(address, "FaxNo", transaction);
				_sageWrap.SetField(address, "EmailAddress", transaction);
				_sageWrap.SetField(address, "TaxNo", transaction);
				_sageWrap.SetField(address, "TaxCode", taxCode);
				_sageWrap.SetField(address, "CountryCode", countryCode);
				_sageWrap.SetField(address, "ThisIsDefaultAddress", transaction);
				address.Update();

				if (isNew)
				{
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.SOP_ADDRESS_IMP_ERR);

				// Only Abort rethrows; a rejected or continued record is skipped and the loop
				// moves on.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
			finally
			{
				// Return the iterator to the address level if processing left it elsewhere, and
				// release the customer fetched for this record.
				if (_iterator.Item().TransactionId != SAGE200_SOP_ADDRESS)
				{
					_iterator.MoveParent();
				}

				if (customer != null) customer.Dispose();
			}
		}
		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Explicit disposal releases the wrapper, the application taken from it and the
			// address collection; the iterator is only dropped, not disposed.
			if (disposing)
			{
				_iterator = null;
				this.DisposeObj(_sageWrap);
				this.DisposeObj(_application);
				this.DisposeObj(_addresses);
			} // if
		}

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			} // if
		}

		~SOPDeliveryAddress()
		{
			Dispose(false);
		}
		#endregion
	}
}

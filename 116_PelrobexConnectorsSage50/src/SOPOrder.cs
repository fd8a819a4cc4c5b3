using System;
using System.Reflection;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
	/// <summary>
	/// Summary description for SOPOrder.
	/// </summary>
	internal class SOPOrder : ISage50Import, IDisposable
	{
		/// <summary>
		/// Initialise must run before CreateTransactions, because every member relies on these
		/// fields.
		/// </summary>
		private string _transformId;
		private TransactionIterator _iterator;
		private eTransformErrorAction _errAction;
		private eERPUpdateOperation _updateOp;
		private Sage50APIWrapper _sageWrap;
		private WorkSpace _application;

		private const string SAGE50_SOP_ORDER			= "SOPOrder";
		private const string SAGE50_SOP_ORDER_DETAIL	= "SOPOrderDetail";

		#region ISage50Import Members

		void ISage50Import.Initialise(System.String transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
		{
			_transformId	= transformId;
			_iterator		= iterator;
			_errAction		= errorAction;
			_updateOp		= updateOperation;
			_sageWrap		= wrapper;
			_application	= wrapper.Application;
		}
		/// <summary>
		/// Only the first transaction's id is checked, and a mismatch throws before anything is
		/// imported. An empty iterator skips the check and processes nothing.
		/// </summary>
		void ISage50Import.CreateTransactions()
		{
			//start at top of transaction file
			if (_iterator.EOF == false)
			{
				_iterator.MoveFirst();

				//check its the right type
				string tranId = _iterator.Item().TransactionId;
				if (tranId != SAGE50_SOP_ORDER)
				{
					throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_SOP_ORDER));
				}
			}

			//process all transactions
			while (_iterator.Read() != false)
			{
				// OnProcess runs for every order, including ones that later fail. OnInsert is only
				// reached after a successful save.
				Transaction transaction = _iterator.Item();

				//handle audit
				_sageWrap.AuditController.OnProcess(_transformId, transaction);

				//create order
				CreateEntry(transaction);
			}
		}
		/// <summary>
		/// There is nothing to do here. Each order is saved as it is created in CreateEntry.
		/// </summary>
		void ISage50Import.Post()
		{
		}

		#endregion

		#region Create Invoice

		/// <summary>
		/// Builds and saves one order and its detail lines. The customer must already exist, since
		/// orders are only added for existing accounts.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			SalesRecord			TheCustomer		= null;
            SopPost				TheInvoice		= null;
			CurrencyData		TheCurrency		= null;
			SDOFile				DefaultFile		= null;

			try
			{
				//create default file..it holds default data
				DefaultFile = (SDOFile)_application.CreateObject("SetupData");

				//get the customer, must exist..can only update
				string customerCode = (transaction.GetValueNullReturn("ACCOUNT_REF")) as string;
				TheCustomer = _sageWrap.GetCustomerByRef(customerCode);
				if (TheCustomer == null)
				{
					throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, customerCode));
				}

				//cast to a data record so we can read fields.
				sdoRecord customerRec = TheCustomer as sdoRecord;

				TheCurrency = (CurrencyData)_application.CreateObject("CurrencyData");
				// The currency record read is one higher than the value stored on the customer. A
				// stored 0 reads record 1.
				TheCurrency.Read(_sageWrap.Read<byte>(customerRec, "CURRENCY") + 1);

				//get a new invoice.
				TheInvoice = (SopPost)_application.CreateObject("SOPPost");

                //set header fields
                _sageWrap.SetField(TheInvoice.Header, "ACCOUNT_REF", customerCode);
				_sageWrap.SetField(TheInvoice.Header, "NAME", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "ADDRESS_1", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "ADDRESS_2", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "ADDRESS_3", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "ADDRESS_4", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "ADDRESS_5", transaction, customerRec);
				// The default order date is today's date. ToLongDateString formats it with the
				// current culture.
				_sageWrap.SetField(TheInvoice.Header, "ORDER_DATE", transaction, DateTime.Now.Date.ToLongDateString());
				_sageWrap.SetField(TheInvoice.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(TheCurrency, "EXCHANGE_RATE"));
				_sageWrap.SetField(TheInvoice.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(customerRec, "CURRENCY"));
				_sageWrap.SetField(TheInvoice.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(customerRec, "CURRENCY"));

				// Delivery
				if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
				{
					_sageWrap.SetField(TheInvoice.Header, "DELIVERY_NAME",		transaction);
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_1",		transaction);
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_2",		transaction);
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_3",		transaction);
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_4",		transaction);
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_5",		transaction);
				}
				else
				{
					// Default the delivery address from the customer record 
					_sageWrap.SetField(TheInvoice.Header, "DELIVERY_NAME",		_sageWrap.Read<string>(customerRec, "DEL_NAME"));
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_1",		_sageWrap.Read<string>(customerRec, "DEL_ADDRESS_1"));
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_2",		_sageWrap.Read<string>(customerRec, "DEL_ADDRESS_2"));
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_3",		_sageWrap.Read<string>(customerRec, "DEL_ADDRESS_3"));
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_4",		_sageWrap.Read<string>(customerRec, "DEL_ADDRESS_4"));
					_sageWrap.SetField(TheInvoice.Header, "DEL_ADDRESS_5",		_sageWrap.Read<string>(customerRec, "DEL_ADDRESS_5"));
				}
				// Optional fields
				_sageWrap.SetField(TheInvoice.Header, "CUST_ORDER_NUMBER", transaction);
				_sageWrap.SetField(TheInvoice.Header, "CUST_TEL_NUMBER", transaction, customerRec, "TELEPHONE");
				_sageWrap.SetField(TheInvoice.Header, "CONTACT_NAME", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "TAKEN_BY", transaction);
				
				// Notes
				_sageWrap.SetField(TheInvoice.Header, "NOTES_1", transaction);
				_sageWrap.SetField(TheInvoice.Header, "NOTES_2", transaction);
				_sageWrap.SetField(TheInvoice.Header, "NOTES_3", transaction);

				// Sage 50 order header fields
				_sageWrap.SetField(TheInvoice.Header, "DUNS_NUMBER", transaction, customerRec);

				// Carriage and courier
				_sageWrap.SetField(TheInvoice.Header, "CARR_NET", transaction);
				_sageWrap.SetTaxCodeField(TheInvoice.Header, "CARR_TAX_CODE", transaction);
				// The tax code is read back from the header, so the rate comes from whatever code
				// SetTaxCodeField left there.
				int taxCodeId = _sageWrap.Read<int>(TheInvoice.Header, "CARR_TAX_CODE");
				decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
				// Carriage tax is the net times the rate, rounded to 2 places. Example: 50.00 at
				// 20% gives 10.00.
				decimal carriageTaxAmount = decimal.Round(_sageWrap.Read<decimal>(TheInvoice.Header, "CARR_NET") * (taxRate / 100), 2);
				_sageWrap.SetField(TheInvoice.Header, "CARR_TAX", carriageTaxAmount);
				// This runs after the computed value, so a CARR_TAX given in the transaction is
				// applied last.
				_sageWrap.SetField(TheInvoice.Header, "CARR_TAX", transaction);
				
				// Courier
				_sageWrap.SetFieldForeignKeyObject(transaction, "COURIER", TheInvoice.Header, "CourierWWWData", "NAME");
				
				_sageWrap.SetField(TheInvoice.Header, "CARR_NOM_CODE", transaction, DefaultFile, "INVOICE_CARR_NOMINAL");
				_sageWrap.SetField(TheInvoice.Header, "CARR_DEPT_NUMBER", transaction, DefaultFile, "INVOICE_CARR_DEPT");

				_sageWrap.SetField(TheInvoice.Header, "CONSIGNMENT_REF", transaction);
				// Settlement discount - these are optional - they default from the customer record
				_sageWrap.SetField(TheInvoice.Header, "SETTLEMENT_DISC_RATE", transaction, customerRec);
				_sageWrap.SetField(TheInvoice.Header, "SETTLEMENT_DUE_DAYS", transaction, customerRec);
				
				_sageWrap.SetTaxCodeField(TheInvoice.Header, "GLOBAL_TAX_CODE", transaction);
				_sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", TheInvoice.Header, "NominalRecord", "ACCOUNT_REF");
				_sageWrap.SetField(TheInvoice.Header, "GLOBAL_DETAILS", transaction);
				_sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER", TheInvoice.Header, "DepartmentData", "NUMBER", customerRec, "DEPT_NUMBER");

				// Payment details
				_sageWrap.SetField(TheInvoice.Header, "PAYMENT_REF", transaction);
				_sageWrap.SetField(TheInvoice.Header, "BANK_CODE", transaction);
				// When no PAYMENT_TYPE is supplied, the default is transTypePURCHRCPT.
				TransType transType = TransType.transTypePURCHRCPT;
				if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
				{
					transType = this.TranslatePaymentType( transaction.GetValue("PAYMENT_TYPE") as string);
				}
				// The payment type is stored on the header as a byte.
				_sageWrap.SetField(TheInvoice.Header, "PAYMENT_TYPE", (byte)transType);
				_sageWrap.SetField(TheInvoice.Header, "AMOUNT_PREPAID", transaction);

				if (_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL))
				{
					if (_iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
					{
						int counter = 0;
						while (_iterator.Read())
						{
							counter++;
							// Each child is added to the same SopPost before the header's
							// Update(), so all lines are saved together with the order.
							CreateDetailEntry(TheInvoice, _iterator.Item(), TheCustomer as sdoRecord);
						}
						_iterator.MoveParent();
					}
				}

				_sageWrap.SetField(TheInvoice.Header, "NETVALUE_DESCRIPTION", transaction);
				_sageWrap.SetField(TheInvoice.Header, "NETVALUE_DISCOUNT", transaction);
				_sageWrap.SetField(TheInvoice.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);
				_sageWrap.SetField(TheInvoice.Header, "DUE_DATE", transaction);

				//add record
                if (TheInvoice.Update() == false)
				{
					throw new Sage50ImportException("Error whilst updating Order.");
				}

				// use new PK to updae transaction back
				if (transaction.HasField("ORDER_NUMBER"))
				{
					// This is read after Update() so the header holds the saved order's number. It
					// is only written back when the transaction declares an ORDER_NUMBER field.
					transaction.SetFieldValue("ORDER_NUMBER",
						_sageWrap.Read<int>(TheInvoice.Header, "ORDER_NUMBER"), true);
				}

				//handle audit
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage50Rsrc.SOP_ORD_IMP_ERR);
				// HaltAtError stops the whole import. Both skip options swallow the error, so
				// CreateTransactions goes on to the next order, and this one is left unsaved if
				// the failure came before Update().
				switch (_errAction)
				{
					case eTransformErrorAction.HaltAtError:
						throw;
					case eTransformErrorAction.SkipTransaction:
						break;
					case eTransformErrorAction.SkipTransform:
						break;
				}
			}
			finally
			{
				// An exception thrown while reading detail lines skips the MoveParent call above
				// and leaves the iterator on a child. This moves it back to the order, so the
				// outer Read loop continues from the parent level.
				if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
				{
					_iterator.MoveParent();
				}
				TheCustomer		= null;
				DefaultFile		= null;
			}
		}

		private void CreateDetailEntry(SopPost invoice,
										Transaction transaction, sdoRecord customer)
		{
			//handle audit
			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			try
			{
                // Add a new item line to the invoice
				SopItem salesLine = (SopItem)_sageWrap.Add(invoice.Items);

				// set the service flag

				if (string.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string) == false)
				{
					_sageWrap.SetFieldByEnumeratedType(salesLine, "SERVICE_FLAG", transaction, typeof(InvoiceItemType));
				}
				_sageWrap.Read<string>(salesLine, "SERVICE_FLAG");

				string stockCode = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE") == true) ? transaction.GetValue<string>("STOCK_CODE") : string.Empty;
				string flag = stockCode;

				// Default a flag to indicate a stock item  - Overwrites any value on the record
				bool isServiceItem = (flag == "S3");
				bool isCommentLine = (flag == "M");

				StockRecord stockDetails = null;

				// Comment field - only need to basic fields, sage is controlling rest of details
				if (isCommentLine)
				{
					// Note these fields must get set in this order. Failure to set the stock code first will cause
					// the invoice line to not be saved into the Sage 50 database. Failure to set description will 
					// cause Sage 50 to fail to add the invoice.
					_sageWrap.SetField(salesLine, "STOCK_CODE", stockCode);
					_sageWrap.SetField(salesLine, "DESCRIPTION", transaction);
					
					_sageWrap.SetField(salesLine, "COMMENT_1", transaction);
					_sageWrap.SetField(salesLine, "COMMENT_2", transaction);

					//handle audit
					_sageWrap.AuditController.OnInsert(_transformId, transaction);

					//get out of here
					return;
				}

				if (isServiceItem)
				{
					_sageWrap.SetField(salesLine, "STOCK_CODE", stockCode);
					_sageWrap.SetField(salesLine, "DESCRIPTION", transaction);
				}
				else
				{
					// The stock code is set before the record is looked up, so the line carries
					// the code even when the lookup then throws.
					_sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", salesLine, "StockRecord", "STOCK_CODE");
					stockDetails = _sageWrap.GetStockCodeByRef(stockCode);
					// Because this throws, stockDetails is never null in the later non-S3 branches
					// that read from it.
					if (stockDetails == null)
					{
						throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));
					}
					// Stock code
					_sageWrap.SetField(salesLine, "DESCRIPTION", transaction, _sageWrap.Read<string>(stockDetails, "DESCRIPTION"));
					_sageWrap.SetField(salesLine, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stockDetails, "UNIT_OF_SALE"));
				}

				_sageWrap.SetField(salesLine, "SERVICE_ITEM_LINES", transaction);
				_sageWrap.SetField(salesLine, "TEXT", transaction);
				
				// Comment - these must be set in this order - otherwise formatting fails.
				_sageWrap.SetField(salesLine, "COMMENT_1", transaction);
				_sageWrap.SetField(salesLine, "COMMENT_2", transaction);

				// Nominal code details - because these are only set from the stock record in the API - we need to fetch them.
				if (isServiceItem)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", salesLine, "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");
					_sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", salesLine, "DepartmentData", "NUMBER", customer, "DEPT_NUMBER");
				}
				else
				{
					// For stock lines, the nominal code and department default from the stock
					// record. For "S3" lines they default from the customer.
					_sageWrap.SetField(salesLine, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockDetails, "NOMINAL_CODE"));
					_sageWrap.SetField(salesLine, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stockDetails, "DEPT_NUMBER"));
				}
				
				//QTY_ORDER - This doesn't appear to add to the ordered qty in the stock record. 
				//NB: when this entry is changed to an invoice the ordered qty gets removed and the sales qty incremented.
				_sageWrap.SetField(salesLine, "QTY_ORDER", transaction);
				
				//unit price - this needs to be set before discounts are calculated. This freezes the customer
				// price structure for this line. This is only consulted when a price
				// isn't set.
				_sageWrap.SetField(salesLine, "UNIT_PRICE", transaction,
					_sageWrap.DetermineCustomerPrice(_sageWrap.Read<string>(salesLine, "STOCK_CODE"), _sageWrap.Read<string>(customer, "ACCOUNT_REF")));
				
				// Discount % - get default from customer first - if this is a service line - we need to perform the calc.
				_sageWrap.SetField(salesLine, "DISCOUNT_RATE", transaction);
				// This comes from the customer code
				decimal customerDiscount = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
				decimal ourDiscount = _sageWrap.Read<decimal>(salesLine, "DISCOUNT_RATE"); 
				// A zero line rate falls back to the customer's rate. That fallback is only used
				// in the amount, not written to the line. Example: qty 4, price 12.50, 10% gives a
				// discount of 5.00 and a net of 45.00.
				if (ourDiscount == decimal.Zero)
				{
					ourDiscount = customerDiscount;
				}
				decimal qtyOrdered		= _sageWrap.Read<decimal>(salesLine, "QTY_ORDER");
				decimal pricePerItem	= _sageWrap.Read<decimal>(salesLine, "UNIT_PRICE");
				decimal calculatedDiscountAmount = decimal.Round(qtyOrdered * pricePerItem * (ourDiscount / 100), 2);
				decimal ourNetAmount;
				int taxCodeId;
				decimal taxRate;
				decimal ourTaxAmount;
				
				// If a discount was specified, recalc the discount now - only if the stock item has a value
				if (pricePerItem != decimal.Zero && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
				{
					string totalDiscount = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;
					if (string.IsNullOrEmpty(totalDiscount) == false)
					{
						// If the text does not parse, TryParse sets the discount to 0, giving a 0%
						// rate. Example: a 5.00 discount on 4 x 12.50 = 50.00 gives a rate of 10%.
						decimal.TryParse(totalDiscount, out calculatedDiscountAmount);
						// Item discount %
						ourDiscount = (calculatedDiscountAmount / (qtyOrdered * pricePerItem)) * 100;
						_sageWrap.SetField(salesLine, "DISCOUNT_RATE", ourDiscount);
					}
				}

				// Net amount = base value - discounted amount
				ourNetAmount = (qtyOrdered * pricePerItem) - calculatedDiscountAmount;
				
				// Service lines - these just take what ever we say.
				_sageWrap.SetField(salesLine, "DISCOUNT_AMOUNT",						calculatedDiscountAmount);
				_sageWrap.SetField(salesLine, "NET_AMOUNT",									ourNetAmount);
				_sageWrap.SetField(salesLine, "FULL_NET_AMOUNT",						ourNetAmount);
				
				// Tax codes - these must be valid. Pick an item tax rate or use the one specified.
				// Errors if non-existent.
				if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
				{
					if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
					{
						_sageWrap.SetTaxCodeField(salesLine, "TAX_CODE", transaction);
					}
					else
					{
						throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
							"TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
					}
				}
				else
				{
					if (isServiceItem)
					{
						_sageWrap.SetField(salesLine, "TAX_CODE", _sageWrap.Read<int>(customer, "DEF_TAX_CODE"));
					}
					else
					{
						_sageWrap.SetField(salesLine, "TAX_CODE", _sageWrap.Read<int>(stockDetails, "TAX_CODE"));
					}
				}

				// Always calculate tax amount at the line level - no entity information for tax yet
				taxCodeId = _sageWrap.Read<int>(salesLine, "TAX_CODE");
				taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);

				_sageWrap.SetField(salesLine, "TAX_RATE", taxRate);
				// Tax is calculated per line on the net, rounded to 2 places. Example: 45.00 at
				// 20% gives 9.00.
				ourTaxAmount = decimal.Round(ourNetAmount * (taxRate / 100), 2);
				
				// Tax information
				_sageWrap.SetField(salesLine, "TAX_FLAG",							1);
				_sageWrap.SetField(salesLine, "TAX_AMOUNT",							ourTaxAmount);
				// A TAX_AMOUNT supplied in the transaction is applied after the calculated one.
				if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT")) // Optional
				{
					_sageWrap.SetField(salesLine, "TAX_AMOUNT",						transaction);
				}

				_sageWrap.SetField(salesLine, "EXT_ORDER_REF",						transaction);
				_sageWrap.SetField(salesLine, "EXT_ORDER_LINE_REF",					transaction);

				_sageWrap.SetField(salesLine, "JOB_REFERENCE",						transaction);

				//handle audit
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage50Rsrc.SOP_ORD_DTL_IMP_ERR);
				// HaltAtError and SkipTransaction rethrow, so one bad line fails the whole order
				// through the catch in CreateEntry, where it is logged a second time. Only
				// SkipTransform drops just this line and keeps building the order.
				switch (_errAction)
				{
					case eTransformErrorAction.HaltAtError:
					case eTransformErrorAction.SkipTransaction:
						throw;
					case eTransformErrorAction.SkipTransform:
						break;
				}
			}
		}

		/// <summary>
		/// "SI" and "SC" are mapped directly. Anything else is parsed as an InvoiceType name,
		/// ignoring case, and only the four sales types are accepted. Null, unknown or non-sales
		/// values end in a FormatException.
		/// </summary>
		private InvoiceType TranslateDocumentType(string docType)
		{
			// For backwards compatibility we translate certain documents that our files use.
			switch (docType)
			{
				case "SI":
					return InvoiceType.InvoiceTypeSALESINVOICE;
                    
				case "SC":
					return InvoiceType.InvoiceTypeSALESCREDIT;
                    
				default:
					try
					{
						InvoiceType docEnum = (InvoiceType)Enum.Parse(typeof(InvoiceType), docType, true);
						if (Enum.IsDefined(typeof(InvoiceType), docEnum))
						{
							switch (docEnum)
							{
								case InvoiceType.InvoiceTypeSALESINVOICE:
								case InvoiceType.InvoiceTypeSALESCREDIT:
								case InvoiceType.InvoiceTypeSALESESTIMATE:
								case InvoiceType.InvoiceTypeSALESORDER:
									return docEnum;
							}
						}

					}
					catch (Exception)
					{};
					break;
			}

			throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "INVOICE_TYPE_CODE"));
		}
		
		/// <summary>
		/// "SA" and "SR" are mapped directly. By name, only transTypeSALESRCPT and
		/// transTypePURCHCREDIT are accepted. Null, unknown or other values end in a
		/// FormatException.
		/// </summary>
		private TransType TranslatePaymentType(string paymentType)
		{
			switch(paymentType)
			{
				case "SA":
					return TransType.transTypeSALESRCPT;
                    
				case "SR":
					return TransType.transTypePURCHRCPT;

				default:
					try
					{
						TransType ttEnum = (TransType)Enum.Parse(typeof(TransType), paymentType, true);
						if (Enum.IsDefined(typeof(TransType), ttEnum))
						{
							switch (ttEnum)
							{
								case TransType.transTypeSALESRCPT:
								case TransType.transTypePURCHCREDIT:
									return ttEnum;
							}
						}
					}
					catch (Exception)
					{};
					break;
			}
			throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, paymentType, "PAYMENT_TYPE"));
		}

		#endregion

		#region DisposeObj

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion

		#region IDispose

		~SOPOrder()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

	}
}

/*
 * Imports sales ledger invoices into a Sage 50 workspace from a tree of transform records. A
 * caller runs Initialise to hand over the iterator, update mode, error action and API wrapper,
 * then CreateTransactions, which checks that the first record is an "SLInvoice" header and reads
 * the headers one by one. CreateEntry builds an InvoicePost from each header plus the customer
 * record, then steps into any "SLInvoiceDetail" children so CreateDetailEntry can add the lines.
 * It then saves the invoice and writes the new invoice number back to the transaction. Audit
 * events are raised for each header and each line, and failures go through the error action.
 */
using System;

using interop.sage50;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;


namespace Pelrobex.Connectors.Sage50
{
	/// <summary>
	/// Every other method reads the fields that Initialise stores, so Initialise must run before
	/// CreateTransactions.
	/// </summary>
	internal class SLInvoice: ISage50Import, IDisposable
	{
		/// <summary>
		/// Transaction id of top-level records. CreateTransactions rejects an import whose first
		/// record has another id, and the finally block in CreateEntry uses it to tell whether the
		/// iterator was left on a child level.
		/// </summary>
		private const string SAGE50_SL_INVOICE = "SLInvoice";
		/// <summary>
		/// Child level under a header whose records become the invoice's line items.
		/// </summary>
		private const string SAGE50_SL_INVOICE_DETAIL = "SLInvoiceDetail";

		/// <summary>
		/// Creates the SDO objects used per invoice: SetupData, CurrencyData and InvoicePost.
		/// </summary>
		private WorkSpace _application;
		/// <summary>
		/// Read in both catch blocks to decide between rethrowing, saving what was built, or
		/// skipping the record.
		/// </summary>
		private eTransformErrorAction _errAction;
		/// <summary>
		/// One cursor shared by header and detail reading. CreateEntry moves it down to the lines
		/// and back up, so its position when CreateEntry returns decides what the outer Read loop
		/// sees next.
		/// </summary>
		private TransactionIterator _iterator;
		private Sage50APIWrapper _sageWrap;
		private string _transformId;
		private eERPUpdateOperation _updateOp;

		//---------------------------------------------------------------------
		// MethodDescr: ISage50Import.Initialise
		// Date       : 29/1/2008
		// Revisions  : 1.0
		//---------------------------------------------------------------------
		void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
		{
			// Only stores references and does no checks. The wrapper must be non-null because its
			// Application is read at once.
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
			// An empty iterator skips the id check, and the loop below reads nothing, so no
			// invoice is created.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				Transaction t = _iterator.Item();
				string transactionID = t.TransactionId;

				// Only the first record's id is checked here, with a case-sensitive comparison;
				// later headers are not checked.
				if (transactionID != SAGE50_SL_INVOICE)
				{
					throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transactionID, SAGE50_SL_INVOICE));
				}
			}

			// OnProcess is raised before CreateEntry, so every attempted header is audited even if
			// it then fails.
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
			// We don't explicitly post invoices, because we can't specifically 
			// target and post only those invoices in the data.
		}

		//---------------------------------------------------------------------
		// MethodDescr: CreateEntry
		// Date       : 31/7/2008
		// Notes      : Creates an invoice header.
		// Revisions  : 1
		//---------------------------------------------------------------------
		private void CreateEntry(Transaction transaction)
		{
			// These are declared outside the try block so the catch can still reach the invoice
			// when the error action is TRANSFORM_SAVE.
			SalesRecord customer	= null;
			// These stay null until created. The eTransformErrorActionContinue branch saves only
			// when invoice is non-null.
			InvoicePost invoice		= null;
			CurrencyData currency	= null;
			SDOFile settings		= null;

			try
			{
				// Passed later as the second source for the carriage nominal code and department.
				settings = (SDOFile)_application.CreateObject("SetupData");

				string accountReference = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
				// The customer must already exist; this import never creates one.
				customer = _sageWrap.GetCustomerByRef(accountReference);

				if (customer == null)
				{
					throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, accountReference));
				}

				// The customer is cast to a generic record so the wrapper can read its fields and
				// use them as second sources below.
				sdoRecord cRec = customer as sdoRecord;

				currency = (CurrencyData)_application.CreateObject("CurrencyData");
				// The customer's CURRENCY is read as a byte and one is added before reading the
				// currency record, e.g. a stored 0 reads CurrencyData record 1. That record's
				// EXCHANGE_RATE becomes the FOREIGN_RATE second source.
				currency.Read(_sageWrap.Read<byte>(cRec, "CURRENCY") + 1);

				invoice = (InvoicePost)_application.CreateObject("InvoicePost");

				// Set header fields from transaction data.
				InvoiceType type = InvoiceType.sdoProductInvoice;
				// Without an INVOICE_TYPE_CODE the document is a product invoice.
				if (transaction.HasField("INVOICE_TYPE_CODE") && 
					transaction.IsFieldSet("INVOICE_TYPE_CODE"))
				{
					type = TranslateDocumentType(transaction.GetValue("INVOICE_TYPE_CODE") as string);
				}

				// Maps each of the four kinds that TranslateDocumentType can return to its printed
				// InvoicePost type, so every case sets Type. The header's INVOICE_TYPE_CODE keeps
				// the kind without "printed".
				switch (type)
				{
					case InvoiceType.sdoProductInvoice:
						invoice.Type = InvoiceType.sdoProductPrinted;
						break;

					case InvoiceType.sdoProductCredit:
						invoice.Type = InvoiceType.sdoProductCreditPrinted;
						break;

					case InvoiceType.sdoServiceCredit:
						invoice.Type = InvoiceType.sdoServiceCreditPrinted;
						break;

					case InvoiceType.sdoServiceInvoice:
						invoice.Type = InvoiceType.sdoServicePrinted;
						break;
				}

				_sageWrap.SetField(invoice.Header, "INVOICE_TYPE_CODE", type);
				// The number is taken before Update. The saved number is read back from the header
				// afterwards for the transaction.
				_sageWrap.SetField(invoice.Header, "INVOICE_NUMBER", invoice.GetNextNumber());
				_sageWrap.SetField(invoice.Header, "ACCOUNT_REF", accountReference);
				// The customer record is passed as a second source for each of these name and
				// address fields.
				_sageWrap.SetField(invoice.Header, "NAME", transaction, cRec);
				_sageWrap.SetField(invoice.Header, "ADDRESS_1", transaction, cRec);
				_sageWrap.SetField(invoice.Header, "ADDRESS_2", transaction, cRec);
				_sageWrap.SetField(invoice.Header, "ADDRESS_3", transaction, cRec);
				_sageWrap.SetField(invoice.Header, "ADDRESS_4", transaction, cRec);
				_sageWrap.SetField(invoice.Header, "ADDRESS_5", transaction, cRec);
				// The second source is today's date as culture-formatted long-date text.
				_sageWrap.SetField(invoice.Header, "INVOICE_DATE", transaction, DateTime.Now.ToLongDateString());
				_sageWrap.SetField(invoice.Header, "ORDER_NUMBER", transaction);
				_sageWrap.SetField(invoice.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currency, "EXCHANGE_RATE"));
				// CURRENCY and CURRENCY_USED fall back to the customer's stored value without the
				// +1 used for the CurrencyData lookup.
				_sageWrap.SetField(invoice.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(cRec, "CURRENCY"));
				_sageWrap.SetField(invoice.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(cRec, "CURRENCY"));

				// Delivery details come either all from the transaction, when DEL_NAME is set, or
				// all from the customer record. The transaction's DEL_NAME feeds the header's
				// DELIVERY_NAME.
				if (transaction.HasField("DEL_NAME") && 
					transaction.IsFieldSet("DEL_NAME"))
				{
					_sageWrap.SetField(invoice.Header, "DELIVERY_NAME", transaction.GetValue<string>("DEL_NAME"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", transaction);
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", transaction);
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", transaction);
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", transaction);
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", transaction);
				}
				else
				{
					_sageWrap.SetField(invoice.Header, "DELIVERY_NAME",		_sageWrap.Read<string>(cRec, "DEL_NAME"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1",		_sageWrap.Read<string>(cRec, "DEL_ADDRESS_1"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2",		_sageWrap.Read<string>(cRec, "DEL_ADDRESS_2"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3",		_sageWrap.Read<string>(cRec, "DEL_ADDRESS_3"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4",		_sageWrap.Read<string>(cRec, "DEL_ADDRESS_4"));
					_sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5",		_sageWrap.Read<string>(cRec, "DEL_ADDRESS_5"));
				}

				_sageWrap.SetField(invoice.Header, "CUST_ORDER_NUMBER", transaction);
				// The header field is CUST_TEL_NUMBER, so the customer's TELEPHONE is named as the
				// second source.
				_sageWrap.SetField(invoice.Header, "CUST_TEL_NUMBER",	transaction, cRec, "TELEPHONE");
				_sageWrap.SetField(invoice.Header, "CONTACT_NAME",		transaction, cRec);
				_sageWrap.SetField(invoice.Header, "TAKEN_BY",			transaction);
				_sageWrap.SetField(invoice.Header, "NOTES_1",			transaction);
				_sageWrap.SetField(invoice.Header, "NOTES_2",			transaction);
				_sageWrap.SetField(invoice.Header, "NOTES_3",			transaction);
				_sageWrap.SetField(invoice.Header, "DUNS_NUMBER",		transaction, cRec);
				_sageWrap.SetField(invoice.Header, "CARR_NET",			transaction);

				_sageWrap.SetTaxCodeField(invoice.Header, "CARR_TAX_CODE", transaction);
				// Tax on carriage is computed from the header's tax code. For example, a CARR_NET
				// of 50.00 at rate 20 gives 50.00 × 0.20 = 10.00, rounded to 2 places. It is set
				// first so the transaction's own CARR_TAX, set next, can replace it.
				int taxCodeId = _sageWrap.Read<int>(invoice.Header, "CARR_TAX_CODE");
				decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
				decimal taxValue = decimal.Round(_sageWrap.Read<decimal>(invoice.Header, "CARR_NET") * (taxRate / 100.0M), 2);
				_sageWrap.SetField(invoice.Header,	"CARR_TAX",			taxValue);
				_sageWrap.SetField(invoice.Header,	"CARR_TAX",			transaction);
				// SetupData fields INVOICE_CARR_NOMINAL and INVOICE_CARR_DEPT are the second
				// sources for the carriage nominal code and department.
				_sageWrap.SetField(invoice.Header,	"CARR_NOM_CODE",	transaction, settings, "INVOICE_CARR_NOMINAL");
				_sageWrap.SetField(invoice.Header,	"CARR_DEPT_NUMBER", transaction, settings, "INVOICE_CARR_DEPT");
				_sageWrap.SetField(invoice.Header,	"CONSIGNMENT_REF",	transaction);
				_sageWrap.SetField(invoice.Header,	"SETTLEMENT_DISC_RATE", transaction, cRec);
				_sageWrap.SetField(invoice.Header,	"SETTLEMENT_DUE_DAYS",	transaction, cRec);

				_sageWrap.SetTaxCodeField(invoice.Header, "GLOBAL_TAX_CODE", transaction);
				// The nominal code is looked up as a NominalRecord ACCOUNT_REF with no second
				// source. The department below falls back to the customer's DEPT_NUMBER.
				_sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", invoice.Header, "NominalRecord", "ACCOUNT_REF", null, "");
				_sageWrap.SetField(invoice.Header,	"GLOBAL_DETAILS",			transaction);
				_sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER", invoice.Header, "DepartmentData", "NUMBER", cRec, "DEPT_NUMBER");

				_sageWrap.SetField(invoice.Header,	"PAYMENT_REF", transaction);
				_sageWrap.SetField(invoice.Header,	"BANK_CODE", transaction);

				// Without PAYMENT_TYPE the payment is sdoSR. The enum is stored in the header as a
				// byte.
				TransType paymentType = TransType.sdoSR;
				if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
				{
					paymentType = TranslatePaymentType(transaction.GetValue("PAYMENT_TYPE") as string);
				}
				_sageWrap.SetField(invoice.Header, "PAYMENT_TYPE",			(byte)paymentType);
				_sageWrap.SetField(invoice.Header, "AMOUNT_PREPAID",		transaction);

				// Create detail records if needed.
				if (_iterator.HasChild(SAGE50_SL_INVOICE_DETAIL))
				{
					// MoveChild enters the detail level and the loop reads every line. MoveParent
					// then returns to the header level so the outer loop carries on with headers.
					if (_iterator.MoveChild(SAGE50_SL_INVOICE_DETAIL))
					{
						int lineCount = 0;
						while (_iterator.Read())
						{
							lineCount++;

							// If CreateDetailEntry rethrows, MoveParent is skipped; the finally
							// block below climbs back up.
							CreateDetailEntry(invoice, _iterator.Item(), cRec);
						}
						_iterator.MoveParent();
					}
				}

				// These net-value fields are set after the lines are added.
				_sageWrap.SetField(invoice.Header, "NETVALUE_DESCRIPTION", transaction);
				_sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT", transaction);
				_sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);

				// Now the invoice has been constructed, update the database.
				if (!invoice.Update())
				{
					// A false result becomes an exception. Under eTransformErrorActionContinue the
					// catch then calls Update a second time.
					throw new Sage50ImportException("Error whilst updating Invoice.");
				}

				// Update the transaction with the new invoice number.
				if (transaction.HasField("INVOICE_NUMBER")) 
				{
					// The number is written back only when the transaction declares an
					// INVOICE_NUMBER field.
					transaction.SetFieldValue("INVOICE_NUMBER", _sageWrap.Read<int>(invoice.Header, "INVOICE_NUMBER"), true);
				}

				// The insert audit is raised only after a successful Update.
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);

				// TRANSFORM_STOP rethrows and ends the import. TRANSFORM_SAVE and TRANSFORM_LOG
				// log the error and move on to the next entry. SAVE first saves whatever invoice was
				// built and records an insert audit.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						{
							// Rethrowing leaves CreateTransactions, so the remaining headers are
							// not imported.
							_sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR);

							throw;
						}
					case eTransformErrorAction.eTransformErrorActionContinue:
						{
							// Update's result is ignored here, and the insert audit is raised even
							// when no invoice was created.
							_sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR_SAVED);
							if (invoice != null)
							{
								invoice.Update();
							}

							_sageWrap.AuditController.OnInsert(_transformId, transaction);

							return;
						}
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						{
							_sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR);
							return;
						}
				}
			}
			finally
			{
				// A line failure can leave the cursor on a detail record. Climbing one level here
				// puts it back among headers before the next Read.
				if (_iterator.Item().TransactionId != SAGE50_SL_INVOICE) _iterator.MoveParent();
				customer = null;
			}
		}

		//---------------------------------------------------------------------
		// MethodDescr: CreateDetailEntry
		// Notes      : Creates an invoice line item.
		// Revisions  : 1
		//---------------------------------------------------------------------
		private void CreateDetailEntry(InvoicePost invoice, Transaction transaction, sdoRecord customer)
		{
			// Each line is audited as processed here and as inserted once its fields are set. It
			// is saved only by the invoice's Update in CreateEntry.
			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			try
			{
				// The line joins invoice.Items before any field is set, so fields set before a
				// later failure stay on it if the invoice is saved.
				InvoiceItem detail = (InvoiceItem)_sageWrap.Add(invoice.Items);

				// Determine the item type.
				string serviceFlag = transaction.GetValueNullReturn("SERVICE_FLAG") as string;
				// An explicit SERVICE_FLAG is read as an InvoiceItemType name. Without one, lines
				// on service documents become service lines, and lines on product documents keep
				// the default flag.
				if (!string.IsNullOrEmpty(serviceFlag))
				{
					_sageWrap.SetFieldByEnumeratedType(detail, "SERVICE_FLAG", transaction, typeof(InvoiceItemType));
				}
				else
				{
					if (invoice.Type == InvoiceType.sdoServicePrinted ||
						invoice.Type == InvoiceType.sdoServiceCreditPrinted)
					{
						_sageWrap.SetField(detail, "SERVICE_FLAG", InvoiceItemType.sdoItemQtyService);
					}
				}

				InvoiceItemType itemType = _sageWrap.Read<InvoiceItemType>(detail, "SERVICE_FLAG");

				// A missing or unset STOCK_CODE becomes an empty string.
				string stockCode = (transaction.HasField("STOCK_CODE") && 
									transaction.IsFieldSet("STOCK_CODE")) 
									? transaction.GetValue<string>("STOCK_CODE") : string.Empty;

				// "M" gives a message-only line. "S3", the empty code and every other code share
				// the default block.
				switch (stockCode)
				{
					default:
						case "S3":
					{
						// An empty code or "S3" needs no stock record: nominal code, department
						// and tax code come from the transaction or the customer. Any other code
						// must match a StockRecord or the line throws.
						bool useDefaultNominalCodes = stockCode == "S3" || string.IsNullOrEmpty(stockCode);
						StockRecord stockItem = null;

						if (useDefaultNominalCodes)
						{
							_sageWrap.SetField(detail, "STOCK_CODE", stockCode);
							_sageWrap.SetField(detail, "DESCRIPTION", transaction);
						}
						else
						{
							_sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", detail, "StockRecord", "STOCK_CODE", null, "");
							stockItem = _sageWrap.GetStockCodeByRef(stockCode);

							if (stockItem == null)
							{
								throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));
							}

							// The stock item supplies the second source for description and unit
							// of sale.
							_sageWrap.SetField(detail, "DESCRIPTION", transaction, _sageWrap.Read<string>(stockItem, "DESCRIPTION"));
							_sageWrap.SetField(detail, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stockItem, "UNIT_OF_SALE"));
						}

						_sageWrap.SetField(detail, "SERVICE_ITEM_LINES", transaction);
						_sageWrap.SetField(detail, "TEXT",				 transaction);
						if (useDefaultNominalCodes)
						{
							_sageWrap.SetDetailTextField(detail, "DETAIL_TEXT", transaction);
						}
						_sageWrap.SetField(detail, "COMMENT_1", transaction);
						_sageWrap.SetField(detail, "COMMENT_2", transaction);

						if (useDefaultNominalCodes)
						{
							_sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", detail, "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");
							_sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", detail, "DepartmentData", "NUMBER", customer, "DEPT_NUMBER");
						}
						else
						{
							_sageWrap.SetField(detail, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockItem, "NOMINAL_CODE"));
							_sageWrap.SetField(detail, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stockItem, "DEPT_NUMBER"));
						}

						_sageWrap.SetField(detail, "QTY_ORDER",				transaction);
						_sageWrap.SetField(detail, "UNIT_OF_SALE",			transaction);
						_sageWrap.SetField(detail, "UNIT_PRICE",			transaction);

						_sageWrap.SetField(detail, "DISCOUNT_RATE",			transaction, customer); // customer

						// A zero rate on the line, from the transaction or the customer, falls
						// back to the customer's DISCOUNT_RATE. For example, qty 3 × price 10.00
						// at 5% gives a discount of 1.50.
						decimal customerDiscountRate = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
						decimal discountRate = _sageWrap.Read<decimal>(detail, "DISCOUNT_RATE");
						discountRate = discountRate == decimal.Zero ? customerDiscountRate : discountRate;

						decimal quantity = _sageWrap.Read<decimal>(detail, "QTY_ORDER");
						decimal unitPrice = _sageWrap.Read<decimal>(detail, "UNIT_PRICE");
						decimal discounted = decimal.Round(quantity * unitPrice * (discountRate / 100.0M), 2);

						// A DISCOUNT_AMOUNT replaces the computed discount and sets the rate from
						// it: 6 off 3 × 10.00 gives 6 / 30 × 100 = 20. If the text doesn't parse,
						// TryParse leaves the discount at 0, so the rate becomes 0. The price
						// check keeps the division off a zero price.
						if (unitPrice != decimal.Zero && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
						{
							string discAmt = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;
							if (!string.IsNullOrEmpty(discAmt))
							{
								decimal.TryParse(discAmt, out discounted);
								discountRate = discounted / (quantity * unitPrice) * 100.0M;

								_sageWrap.SetField(detail, "DISCOUNT_RATE", discountRate);
							}
						}

						// Net is gross less discount, e.g. 30.00 − 6.00 = 24.00. The same value
						// goes to NET_AMOUNT and FULL_NET_AMOUNT.
						decimal netAmount = (quantity * unitPrice) - discounted;
						_sageWrap.SetField(detail, "DISCOUNT_AMOUNT", discounted);
						_sageWrap.SetField(detail, "NET_AMOUNT", netAmount);
						_sageWrap.SetField(detail, "FULL_NET_AMOUNT", netAmount);

						// A given tax code must pass HasValidTaxCode or the line fails. Without
						// one, the default comes from the customer or the stock item, matching the
						// source chosen for the nominal code.
						if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
						{
							if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
							{
								_sageWrap.SetTaxCodeField(detail, "TAX_CODE", transaction);
							}
							else 
							{
								throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
							}
						}
						else
						{
							if (useDefaultNominalCodes)
							{
								_sageWrap.SetField(detail, "TAX_CODE", _sageWrap.Read<int>(customer, "DEF_TAX_CODE"));
							}
							else
							{
								_sageWrap.SetField(detail, "TAX_CODE", _sageWrap.Read<int>(stockItem, "TAX_CODE"));
							}
						}

						// The code is read back from the line so both paths share one rate lookup.
						// For example, net 24.00 at rate 20 gives tax 4.80, and a TAX_AMOUNT in
						// the transaction then replaces it.
						int taxCodeId = _sageWrap.Read<int>(detail, "TAX_CODE");
						decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);

						_sageWrap.SetField(detail,	"TAX_RATE", taxRate);
						decimal taxValue = decimal.Round(netAmount * (taxRate / 100.0M), 2);
						_sageWrap.SetField(detail,	"TAX_FLAG", 1);
						_sageWrap.SetField(detail,	"TAX_AMOUNT", taxValue);

						if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
						{
							_sageWrap.SetField(detail, "TAX_AMOUNT", transaction);
						}

						_sageWrap.SetField(detail, "EXT_ORDER_REF",		transaction);
						_sageWrap.SetField(detail, "EXT_ORDER_LINE_REF", transaction);

						_sageWrap.AuditController.OnInsert(_transformId, transaction);
						return;
					}

					// Message lines carry only code, description and comments, with no amounts,
					// nominal code or tax.
					case "M":
					{
						_sageWrap.SetField(detail, "STOCK_CODE",		stockCode);
						_sageWrap.SetField(detail, "DESCRIPTION",		transaction);
						_sageWrap.SetField(detail, "COMMENT_1",			transaction);
						_sageWrap.SetField(detail, "COMMENT_2",			transaction);

						_sageWrap.AuditController.OnInsert(_transformId, transaction);
						return;
					}
				}
			}
			catch (Exception e)
			{
				// Every line error is logged first. Abort and RejectRecord rethrow into
				// CreateEntry's catch, which then treats the whole invoice by the same action.
				// Continue drops the error and goes on to the next line.
				_sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_DTL_IMP_ERR);

				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						{
							throw;
						}
					case eTransformErrorAction.eTransformErrorActionContinue:
						{
							break;
						}
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						{
							throw;
						}
				}
			}
		}

		//---------------------------------------------------------------------
		// MethodDescr: TranslateDocumentType
		// Revisions  : 1
		//---------------------------------------------------------------------
		private InvoiceType TranslateDocumentType(string docType)
		{
			// The short codes "SI" and "SC" map directly. Any other value is parsed as an
			// InvoiceType name, ignoring case, and only the four invoice and credit kinds are
			// accepted. Null or unknown input ends in a FormatException.
			switch (docType)
			{
				case "SI":
					return InvoiceType.sdoServiceInvoice;

				case "SC":
					return InvoiceType.sdoServiceCredit;
			}

			try
			{

				InvoiceType documentType = (InvoiceType)Enum.Parse(typeof(InvoiceType), docType, true);
				// Enum.Parse also accepts numeric text, so IsDefined filters out numbers that name
				// no member.
				if (Enum.IsDefined(typeof(InvoiceType), documentType))
				{
					if (documentType == InvoiceType.sdoServiceInvoice ||
						documentType == InvoiceType.sdoServiceCredit ||
						documentType == InvoiceType.sdoProductInvoice ||
						documentType == InvoiceType.sdoProductCredit)
					{
						return documentType;
					}
				}
			}
			catch (Exception) 
			{
			}

			throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "INVOICE_TYPE_CODE"));
		}

		private TransType TranslatePaymentType(string paymentType)
		{
			// Same scheme as TranslateDocumentType: "SA" and "SR" map directly, otherwise a
			// case-insensitive TransType name is parsed, and only sdoSA or sdoSR is accepted.
			switch (paymentType)
			{
				case "SA":
					return TransType.sdoSA;

				case "SR":
					return TransType.sdoSR;
			}

			try
			{

				TransType documentType = (TransType)Enum.Parse(typeof(TransType), paymentType, true);
				if (Enum.IsDefined(typeof(TransType), documentType))
				{
					if (documentType == TransType.sdoSA ||
						documentType == TransType.sdoSR)
					{
						return documentType;
					}
				}
			}
			catch (Exception) 
			{
			}

			throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, paymentType, "PAYMENT_TYPE"));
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
		~SLInvoice() 
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		/// <summary>
		/// Runs Dispose(true), then suppresses the finalizer so Dispose(bool) runs only once per
		/// object.
		/// </summary>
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

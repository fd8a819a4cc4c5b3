/*
 * Imports sales ledger invoices and credit notes into Sage 200 from a transform's header records,
 * each with optional child detail rows and tax rows. CreateTransactions checks the first record,
 * caches which optional fields the definition has, then reads each header and hands it to
 * CreateEntry. CreateEntry picks the instrument type: opening balance types go to
 * CreateOpeningBalanceItem, while the others build a notification instrument, add nominal lines
 * from the detail rows and tax analysis lines from the tax rows and from tax data on detail rows,
 * then total tax and discount before saving. Initialise must run first, since every step uses the
 * iterator, wrapper and error action it stores.
 */
using System;

using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.TradeLedger;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.CreditControl;
using Pelrobex.Data.Transform;
using Pelrobex.Resources.ERP;
using Pelrobex.Resources;
using Pelrobex.Utils;



namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Allows transactions to be sent to Sage Accounts Administration using Sage APIs.
	/// </summary>
	internal class SLInvoice : ISage200Import, IDisposable
	{
		#region Constants

		/// <summary>
		/// Transaction ids at the header, detail-child and tax-child levels of the iterator; the
		/// first record must carry the header id, and the two child ids are passed to HasChild and
		/// MoveChild.
		/// </summary>
		const string SAGE200_SL_INV_HDR			= "SLInvoice";				// Sage 200 Entry header transaction id
		const string SAGE200_SL_INV_DTL			= "SLInvoiceDetail";		// Sage 200 Entry detail transaction id
		const string SAGE200_SL_INV_TAX_DTL		= "SLInvoiceTaxDetail";		// Sage 200 Entry tax detail transaction id
		/// <summary>
		/// Field names looked up in each record; CacheTransactionFields checks the definition for
		/// each one, and a missing InstrumentType stops the import.
		/// </summary>
		const string FIELD_INSTRUMENT_TYPE		= "InstrumentType";			// Name of instrument type in input file
		const string FIELD_EXCHANGE_RATE		= "ExchangeRate";			// Name of exchange rate in input file
		const string FIELD_DUP_REFERENCE		= "CheckDuplicateReference";// Name of the dup reference in input file
		const string FIELD_POSTED_DOC_TOTAL		= "PostedDocumentTotal";	// Name of the gross value in input file

		/// <summary>
		/// Text spellings of the instrument type that GetInstrumentType accepts when the field is
		/// not a number; the switch match is exact and case-sensitive, so "invoice" in lower case
		/// is rejected.
		/// </summary>
		const string INVOICE_TEXT_INSTR_TYPE			= "INVOICE";			// Text value in input file
		const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE	= "OPENBALINVOICE";		// Text value in input file
		const string CREDIT_TEXT_INSTR_TYPE				= "CREDITNOTE";			// Text value in input file
		const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE	= "OPENBALCREDITNOTE";	// Text value in input file

		#endregion
		#region Variables

		Sage.Accounting.Application		_application;
        /// <summary>
        /// Chooses whether a failure stops the import, skips the record or, for a detail or tax
        /// row, ignores just that row.
        /// </summary>
        eTransformErrorAction           _errAction;
		Pelrobex.Data.Transform.TransactionIterator				_iterator;
		Sage200APIWrapper				_sageWrap;
		/// <summary>
		/// Set once by CacheTransactionFields from the first record and then applied to every
		/// record, so they describe the definition; a true flag does not mean a given record has
		/// the value set.
		/// </summary>
		bool							_tranHasDupReference;
		bool							_tranHasExchangeRate;
		bool							_tranHasInstrumentType;
		bool							_tranHasPostedDocTotalFld;
		bool							_tranHasURNFld;
		/// <summary>
		/// Shared between CreateEntry and CreateDetailEntry: reset to true before each invoice's
		/// detail rows and cleared after the first row, so only that row can take the instrument's
		/// default nominal line.
		/// </summary>
		bool							_useFirstNominalLine;
		string							_transformId;

		#endregion
		#region Methods

		#region Interface
		/// <summary>
		/// The method that must be called first to initialise the connector class
		/// before any transactions can be exported to Sage.
		/// </summary>
		/// <param name="transformId">The ID of the transform currently being processed</param>
		/// <param name="iterator">TransationIterator containing whole transaction</param>
		/// <param name="updateOperation">Insert/Update/Both</param>
		/// <param name="errorAction">What to do if an error occurs</param>
		/// <param name="wrapper">The Sage API wrapper holding the current application instance</param>
		void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation,
										Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			this._transformId	= transformId;
			this._iterator		= iterator;
            this._errAction     = errorAction;
            _sageWrap           = wrapper;
			_application		= wrapper.Application;
		}

		bool ISage200Import.IsPrintJob
		{
			get{ return false; }
		}

		/// <summary>
		/// Creates transactions using transfrom supplied in method Initialise.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			string transactionType = string.Empty;

			// An empty iterator skips these checks, and the loop below then finds nothing to read.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Pelrobex.Data.Transform.Transaction tran = _iterator.Item();

				transactionType = tran.TransactionId;

				// Caching happens before the id check, and the flags come from the first record
				// only.
				CacheTransactionFields(tran);

				// A wrong id on the first record throws before any record is written.
				if (transactionType != SAGE200_SL_INV_HDR)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionType, SAGE200_SL_INV_HDR));


				// InstrumentType is required because GetInstrumentType needs it to pick the
				// instrument for every record.
				if (!_tranHasInstrumentType)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
			}

            int count = 0;

			// Each Read moves to the next header; CreateEntry may step into child levels, but its
			// finally block returns the iterator to the header level so this loop keeps its place.
			while (_iterator.Read())
			{
				Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

				// OnProcess is reported before CreateEntry, so each header is audited as processed
				// even if creation then fails.
				_sageWrap.AuditController.OnProcess(_transformId, transaction);

				CreateEntry(transaction);

                count++;
                // count goes by reference so the memory manager can act on it and change it
                // between records.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
		}

		void ISage200Import.Post()
		{
		}

		#endregion // Interface

		#region Implementation

		/// <summary>
		/// Create instrument
		/// </summary>
		/// <param name="transaction"></param>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			SalesNotificationInstrument siHeader = null;
			Customer customer					 = null;

			try
			{
				CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);

				// Opening balance types use a different instrument class with no nominal or tax
				// lines, so they are handled apart and return early; any failure in them still
				// reaches this method's catch.
				if (instrumentType == CreateInstrumentTypeEnum.OpeningBalanceCreditNote || 
					instrumentType == CreateInstrumentTypeEnum.OpeningBalanceInvoice )
				{
					CreateOpeningBalanceItem(transaction, instrumentType);
					return;
				}

				// The factory returns an instrument for the chosen type, and both invoices and
				// credit notes are used here as SalesNotificationInstrument.
				siHeader	= SalesModuleFactory.Factory.Fetch().CreateInstrument(instrumentType) as SalesNotificationInstrument;
				// Credit limit and discount-versus-net checks are suppressed so records are not
				// refused on those grounds when saved.
				siHeader.SuppressExceedsCreditLimitException		= true;
				siHeader.SuppressDiscountLessThanNetValueException	= true;

				string customerRef = transaction.GetValueNullReturn("Customer") as string;

				//Find the customer by account reference
				customer = _sageWrap.GetCustomerByRef(customerRef);

				// A reference with no matching customer throws a customer-not-found exception,
				// which the catch below logs and handles under the chosen error action.
				if ( customer == null )
					throw new Sage.Accounting.Exceptions.CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef), null);

				// The customer object is set directly, while the other header fields are copied by
				// name from the record through the wrapper.
				_sageWrap.SetField(siHeader, "Customer", customer);
				_sageWrap.SetField(siHeader, "InstrumentNo", transaction);
				_sageWrap.SetField(siHeader, "SecondReferenceNo", transaction);
				_sageWrap.SetField(siHeader, "InstrumentDate", transaction);
				_sageWrap.SetField(siHeader, "DueDate", transaction);

				if (_tranHasDupReference)
				{
					bool checkDup = false;
					// Anything other than a parseable true, including a missing or unset value,
					// leaves checkDup false and skips the reference check.
					bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDup);

					if (checkDup)
					{
						try
						{
							// Uses the instrument number and date just set, so it must follow
							// those SetField calls.
							siHeader.ValidateReference(customer, siHeader.InstrumentNo, siHeader.InstrumentDate);
						}
						catch ( Sage.Accounting.Exceptions.Ex10752Exception )	// Reference in use, the record is rejected
						{
							// Rethrowing sends the reference-in-use error to the outer catch,
							// where the error action decides whether the import stops.
							throw;
						}
					}
				}

				SetExchangeRate(siHeader, customer, transaction);

				// Shared by reference across both tax passes so the instrument's single default
				// tax line is reused once, by whichever tax row reaches it first.
				bool useFirstTaxLine = true;

				//Create the detail lines
				if ( _iterator.HasChild(SAGE200_SL_INV_DTL) && _iterator.MoveChild(SAGE200_SL_INV_DTL) )
				{
					int detailLineCount = 0;
					_useFirstNominalLine = true;
					while (_iterator.Read())
					{
						detailLineCount++;

						CreateDetailEntry(siHeader, _iterator.Item(), ref useFirstTaxLine );
					}
					
					// MoveParent pairs with MoveChild so the next HasChild check runs from the
					// header level.
					_iterator.MoveParent();
				}

				//Create tax analysis for header so that we can update it
				//based on taxes in the detail/tax lines
				if ( _iterator.HasChild(SAGE200_SL_INV_TAX_DTL) && _iterator.MoveChild(SAGE200_SL_INV_TAX_DTL) )
				{
					int taxLineCount = 0;
					while (_iterator.Read())
					{
						taxLineCount++;
						// Separate tax rows pass false, so each one fills a tax line with its own
						// goods, discount and tax values.
						CreateTaxDetail(siHeader, _iterator.Item(), customer, ref useFirstTaxLine, false );
					}

					_iterator.MoveParent();
				}

				//...and tax held on the detail lines
				if ( _iterator.HasChild(SAGE200_SL_INV_DTL) && _iterator.MoveChild(SAGE200_SL_INV_DTL) )
				{
					int detailTaxLineCount = 0;
					while (_iterator.Read())
					{
						Pelrobex.Data.Transform.Transaction taxDetails = _iterator.Item();
						
						// The detail child is read a second time; only rows with a set TaxCode
						// feed the tax analysis, merged by tax code into lines that may already
						// exist from the tax rows.
						if ( taxDetails.HasField("TaxCode") && taxDetails.IsFieldSet("TaxCode"))
						{
							detailTaxLineCount++;
							CreateTaxDetail(siHeader, taxDetails, customer, ref useFirstTaxLine, true );
						}
					}
					
					_iterator.MoveParent();
				}

				// These header discount fields are read from the record first; DiscountValue is
				// then replaced by the sum computed below.
				_sageWrap.SetFieldDecimal(siHeader, "DiscountPercent", transaction, 2);
				_sageWrap.SetField(siHeader, "DiscountDays", transaction);
				_sageWrap.SetFieldDecimal(siHeader, "DiscountValue", transaction, 2);

				decimal discount = 0;
				decimal tax		 = 0;

				// Totals come from the tax analysis lines, e.g. lines with tax 20.00 and 5.00 and
				// discount 2.00 and 0.00 give TaxValue 25.00 and DiscountValue 2.00.
				for (int index = 0; index < siHeader.TaxAnalysisItems.Count; index++)
				{
					TaxAnalysisItem tai = siHeader.TaxAnalysisItems[ index ];
					tax		+= tai.TaxAmount;
					discount+= tai.DiscountAmount;
				}

				siHeader.DiscountValue = discount; 
				siHeader.TaxValue = tax;

				// Passed to the wrapper after the totals, so any value it writes here replaces the
				// summed TaxValue and the NetValue built up from the detail rows.
				_sageWrap.SetFieldDecimal(siHeader, "NetValue", transaction, 2);
				_sageWrap.SetFieldDecimal(siHeader, "TaxValue", transaction, 2);

				// Validate runs before Update, so a rule failure stops the save and goes to the
				// catch.
				siHeader.Validate();

				siHeader.Update();

				// OnInsert is used here because each header record creates a new instrument.
				_sageWrap.AuditController.OnInsert(_transformId, transaction);

				// The URN and gross value of the saved instrument are written back into the
				// record, but only where the definition has those fields.
				if ( _tranHasURNFld == true )
					transaction.SetFieldValue("URN", siHeader.PostingReference.URN, true);

				if ( _tranHasPostedDocTotalFld == true )
					transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, siHeader.GrossValue, true);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_INV_IMP_ERR);

				// Abort stops the whole import. RejectRecord and Continue log the error and skip this
				// record.
				switch (_errAction)
				{
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

					case eTransformErrorAction.eTransformErrorActionContinue:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						break;
				}
			}
			finally
			{
				DisposeObj(customer);
				DisposeObj(siHeader);

				// If an exception left the iterator on a child level, it is moved back to the
				// header so the outer Read loop continues from the right record.
				if (_iterator.Item().TransactionId != SAGE200_SL_INV_HDR )
					_iterator.MoveParent();
			}
		}


		private void CreateOpeningBalanceItem(Pelrobex.Data.Transform.Transaction transaction, CreateInstrumentTypeEnum instrumentType )
		{
			SalesOpeningBalanceInstrument siHeader = null;

			// With no catch here, errors go up to CreateEntry, which logs them and applies the
			// error action.
			try
			{
				// Used as SalesOpeningBalanceInstrument, which here gets header fields only, with
				// its net value taken straight from the record instead of from detail lines.
				siHeader	= SalesModuleFactory.Factory.Fetch().CreateInstrument(instrumentType) as SalesOpeningBalanceInstrument;
				siHeader.SuppressExceedsCreditLimitException		= true;
				siHeader.SuppressDiscountLessThanNetValueException	= true;

				string customerRef = transaction.GetValueNullReturn("Customer") as string;

				//Find the customer by account reference
				Customer customer = _sageWrap.GetCustomerByRef(customerRef);

				if ( customer == null )
					throw new Sage.Accounting.Exceptions.CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER , customerRef), null);

				_sageWrap.SetField(siHeader, "Customer", customer);
				_sageWrap.SetField(siHeader, "InstrumentNo", transaction);
				_sageWrap.SetField(siHeader, "SecondReferenceNo", transaction);
				_sageWrap.SetField(siHeader, "InstrumentDate", transaction);
				_sageWrap.SetField(siHeader, "DueDate", transaction);

				// The same optional duplicate reference check as for ordinary invoices, using the
				// number and date just set.
				if (_tranHasDupReference)
				{
					bool checkDup = false;
					bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDup);

					if (checkDup)
					{
						try
						{
							siHeader.ValidateReference(customer, siHeader.InstrumentNo, siHeader.InstrumentDate);
						}
						catch ( Sage.Accounting.Exceptions.Ex10752Exception )	// Reference in use, the record is rejected
						{
							throw;
						}
					}
				}

				SetExchangeRate(siHeader, customer, transaction);

				_sageWrap.SetFieldDecimal(siHeader, "DiscountPercent", transaction, 2);
				_sageWrap.SetField(siHeader, "DiscountDays", transaction);
				_sageWrap.SetFieldDecimal(siHeader, "DiscountValue", transaction, 2);
				_sageWrap.SetFieldDecimal(siHeader, "NetValue", transaction, 2);

				siHeader.Validate();

				// Update runs inside an object-store transaction that is committed only after
				// Update returns; if Update throws, Commit is not reached.
				using (Sage.ObjectStore.PersistentObjectTransaction poTran = new Sage.ObjectStore.PersistentObjectTransaction())
				{
					siHeader.Update();

					poTran.Commit();
				}

				_sageWrap.AuditController.OnInsert(_transformId, transaction);

				if ( _tranHasURNFld == true )
					transaction.SetFieldValue("URN", siHeader.PostingReference.URN, true);

				if ( _tranHasPostedDocTotalFld == true )
					transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, siHeader.GrossValue, true);
			}
			finally
			{
				DisposeObj(siHeader);
			}
		}

		/// <summary>
		/// Takes TradingInstrument so both notification and opening balance headers share it; it
		/// acts only when the definition has ExchangeRate and this record sets it, otherwise the
		/// instrument keeps its current rates.
		/// </summary>
		private void SetExchangeRate(TradingInstrument salesInvoice, Customer customer, Pelrobex.Data.Transform.Transaction transaction)
		{
			if ( _tranHasExchangeRate && transaction.IsFieldSet(FIELD_EXCHANGE_RATE) )
			{
				object rate = transaction.GetValue(FIELD_EXCHANGE_RATE);

				Sage.Accounting.SystemManager.CurrencyCoordinator currCoord = salesInvoice.CurrencyCoordinator;
				
				// Euro accounts get the rate as the to-rate and other non-base currencies as the
				// from-rate, both to six places; base currency accounts set neither but still
				// reach the copy below.
				if ( customer.CustomerAccount.Currency.ThisIsEuroCurrency )
				{
					_sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyToRate", rate, 6);
				}
				else if ( customer.CustomerAccount.Currency.ThisIsBaseCurrency == false ) 
				{
					_sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyFromRate", rate, 6);
				}
			
				//This will ensure the doc to base rate object is also populated.
				salesInvoice.DocumentToBaseCurrencyRate.Copy(currCoord.CalculateCurrencyRates());
			}
		}

		/// <summary>
		/// Create a sales invoice detail entry, add it to the header
		/// </summary>
		/// <param name="salesInvoice"></param>
		/// <param name="transaction"></param>
		/// <param name="useFirstTaxLine"></param>
		private void CreateDetailEntry(SalesNotificationInstrument salesInvoice, Pelrobex.Data.Transform.Transaction transaction, 
										ref bool	useFirstTaxLine )
		{
			NominalAnalysisItem nom = null;

			// Each detail row is audited as processed before it is tried, and as inserted only
			// after its fields are set.
			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			try
			{
				// The first detail row reuses the instrument's single default nominal line; later
				// rows add new lines.
				if (_useFirstNominalLine && salesInvoice.NominalAnalysisItems.Count == 1)
					nom = salesInvoice.NominalAnalysisItems[ 0 ];
				else
					nom = salesInvoice.NominalAnalysisItems.AddNew() as NominalAnalysisItem;
				_useFirstNominalLine = false;

				// The nominal specification is built by the wrapper's CreateNonimalSpec from this
				// row's fields.
				_sageWrap.SetField(nom, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
				_sageWrap.SetField(nom, "Narrative", transaction);
				_sageWrap.SetFieldDecimal(nom, "Amount", transaction, 2);
				_sageWrap.SetField(nom, "TransactionAnalysisCode", transaction);

				// Adds each line to the header's net value, e.g. rows of 100.00 and 50.00 raise it
				// by 150.00; the record's NetValue applied later in CreateEntry may replace this.
				salesInvoice.NetValue += nom.Amount;

				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_INV_DTL_IMP_ERR);

				// RejectRecord rethrows as well, so a failed line fails the whole invoice, which
				// CreateEntry then logs and skips. Only Continue ignores the line.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;

					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case eTransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
			finally
			{
				DisposeObj(nom);
			}
		}
		
		/// <summary>
		/// Create instrument tax detail
		/// </summary>
		/// <param name="salesInvoice"></param>
		/// <param name="transaction"></param>
		/// <param name="customer"></param>
		private void CreateTaxDetail(SalesNotificationInstrument salesInvoice, Pelrobex.Data.Transform.Transaction transaction, 
										Customer customer, ref bool	useFirstTaxLine, bool isInlineTax )
		{
			// isNew marks a line whose tax code must be set here, whether it is the reused default
			// line or a newly added one.
			bool isNew = false;

			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			TaxAnalysisItem taxAnalysis = null;

			try
			{
				// The instrument's single default tax line is taken by the first tax row of either
				// pass, and the shared flag is cleared so no later row reuses it.
				if (useFirstTaxLine && salesInvoice.TaxAnalysisItems.Count == 1 )
				{
					taxAnalysis		 = salesInvoice.TaxAnalysisItems[0];
					isNew			 = true;
					useFirstTaxLine  = false;
				}
				else if ( isInlineTax == false )
				{
					// Separate tax rows that miss the default line always add a new line, even for
					// a tax code already present.
					taxAnalysis = salesInvoice.TaxAnalysisItems.AddNew() as Sage.Accounting.TradeLedger.TaxAnalysisItem;
					isNew = true;
				}
				else
				{
					// Inline tax rows look for an existing line with the same numeric code, with
					// an empty code falling back to the customer's default; e.g. two detail rows
					// with code 1 share one line.
					string txCode = transaction.GetValueNullReturn("TaxCode") as string;

					if ( string.IsNullOrEmpty(txCode) )
						txCode = customer.DefaultTaxCode.Code.ToString();

					// The code text is converted to a number so it can be compared with each
					// line's TaxCode.Code.
					int taxCode = Converter.ConvertTo<int>(txCode);

					//Check to see if a line already exists
					for ( int index = 0; index < salesInvoice.TaxAnalysisItems.Count; index++ )
					{
						if ( salesInvoice.TaxAnalysisItems[index].TaxCode.Code == taxCode )
						{
							taxAnalysis = salesInvoice.TaxAnalysisItems[index];
							break;
						}
					}

					if ( taxAnalysis == null )
					{
						taxAnalysis = salesInvoice.TaxAnalysisItems.AddNew() as TaxAnalysisItem;
						isNew = true;
					}
				}
			
				if ( isNew )
				{
					// A reused or new line gets the customer's default tax code when the row has
					// none, otherwise the row's code through the wrapper.
					if ( string.IsNullOrEmpty(transaction.GetValueNullReturn("TaxCode") as string) )
						taxAnalysis.TaxCode = customer.DefaultTaxCode;
					else
						_sageWrap.SetTaxCode(transaction, "TaxCode", taxAnalysis, "TaxCode");
				}

				//Accumulate tax values /discounts
				if ( isInlineTax == true )
				{
					
					// The line's tax is saved before goods and discount are changed, because
					// setting them on an existing line can alter TaxAmount.
					System.Decimal taxAmt = taxAnalysis.TaxAmount;

					bool hasValues = false;

					//Add the goods
					if ( transaction.HasField("Amount") &&
						transaction.IsFieldSet("Amount") )
					{
						Decimal goods = transaction.GetValue<Decimal>("Amount");
						
						if ( isNew == true )
							_sageWrap.SetFieldDecimal(taxAnalysis, "Goods" , goods, 2);
						else
							_sageWrap.SetFieldDecimal(taxAnalysis, "Goods", taxAnalysis.Goods + goods, 2);

						hasValues = true;
					}

					//Add the discount
					if ( transaction.HasField("DiscountAmount") && 
						transaction.IsFieldSet("DiscountAmount") )
					{
						//Accumulate the discount values....
						if ( isNew == true )
							_sageWrap.SetFieldDecimal(taxAnalysis, "DiscountAmount" , transaction, 2);
						else
							_sageWrap.SetFieldDecimal(taxAnalysis, "DiscountAmount", 
														taxAnalysis.DiscountAmount + transaction.GetValue<Decimal>("DiscountAmount"), 2);
						
						hasValues = true;
					}

					//The sage api assumes discount is a % of tax amt gained from that
					//we know the value that we need to add so re-calc
					if ( isNew == false && hasValues )
					{
						// Restores the saved tax before this row's tax is added, e.g. a line at
						// goods 100.00 and tax 20.00 plus a row of 50.00 and 10.00 ends at goods
						// 150.00 and tax 30.00.
						_sageWrap.SetFieldDecimal(taxAnalysis, "TaxAmount" , Convert.ToDecimal(taxAmt), 2);
					}

					//Add the tax
					if ( transaction.HasField("TaxAmount") && 
						transaction.IsFieldSet("TaxAmount") )
					{
						//Accumulate the tax values....
						if ( isNew == true )
							_sageWrap.SetFieldDecimal(taxAnalysis, "TaxAmount" , transaction, 2);
						else
							_sageWrap.SetFieldDecimal(taxAnalysis, "TaxAmount" , taxAnalysis.TaxAmount + transaction.GetValue<Decimal>("TaxAmount"), 2);
					}
				}
				else
				{
					// Separate tax rows set goods, discount and tax directly from the row, with no
					// accumulation.
					_sageWrap.SetFieldDecimal(taxAnalysis, "Goods" , transaction, 2);
					_sageWrap.SetFieldDecimal(taxAnalysis, "DiscountAmount" , transaction, 2);
					_sageWrap.SetFieldDecimal(taxAnalysis, "TaxAmount" , transaction, 2);
				}

				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_INV_TAX_DTL_IMP_ERR);

				// As for detail rows, only Continue ignores a failed tax row; the other actions
				// fail the whole invoice.
				switch (_errAction)
				{
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case eTransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
			finally
			{
				DisposeObj(taxAnalysis);
			}
		}

		/// <summary>
		/// Returns the enum instrument type which must be used to create a sales invoice
		/// </summary>
		/// <param name="transaction"></param>
		/// <returns></returns>
		private CreateInstrumentTypeEnum GetInstrumentType(Pelrobex.Data.Transform.Transaction transaction)
		{
			// A numeric value is checked against the enum and limited to the four supported types;
			// any other text must match one of the four text constants.
			string instrumentType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

			int instType = 0;
			CreateInstrumentTypeEnum invType = 0;

			if (int.TryParse(instrumentType, out instType ) )
			{
				if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instType) == true)
				{
					invType = (CreateInstrumentTypeEnum)instType;

					if (invType != CreateInstrumentTypeEnum.Invoice && 
						invType != CreateInstrumentTypeEnum.CreditNote && 
						invType != CreateInstrumentTypeEnum.OpeningBalanceInvoice && 
						invType != CreateInstrumentTypeEnum.OpeningBalanceCreditNote )
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
				}
			}
			else
			{
				// A null value from a missing or unset field reaches the default case and throws.
				switch (instrumentType)
				{
					case INVOICE_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.Invoice;
 
					case CREDIT_TEXT_INSTR_TYPE:
					return CreateInstrumentTypeEnum.CreditNote;

					case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.OpeningBalanceInvoice;
 
					case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.OpeningBalanceCreditNote;

					default:
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
				}
			}

			return invType;
		}

		/// <summary>
		/// Check which optional fields exist on the transaction defn.
		/// </summary>
		/// <param name="transaction"></param>
		private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			// HasField checks the definition, not whether a value is set; later code tests that
			// separately with IsFieldSet where it matters.
			_tranHasURNFld				= transaction.HasField("URN");
			_tranHasInstrumentType		= transaction.HasField(FIELD_INSTRUMENT_TYPE);
			_tranHasDupReference		= transaction.HasField(FIELD_DUP_REFERENCE);
			_tranHasPostedDocTotalFld	= transaction.HasField(FIELD_POSTED_DOC_TOTAL);
			_tranHasExchangeRate		= transaction.HasField(FIELD_EXCHANGE_RATE);
		}

		#endregion // Implementation



		#region Destruction	

		private void DisposeObj(IDisposable obj)
		{
		}

		/// <summary>
		/// The finalizer passes false, so no managed object is disposed on the finalizer path.
		/// </summary>
		~SLInvoice()
		{
            Dispose(false);
		}

		public void Dispose()
		{
			// Dispose(true) passes the shared wrapper to DisposeObj, and SuppressFinalize then
			// keeps the finalizer from running.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				DisposeObj(_sageWrap);
		}
		#endregion // Destruction

		#endregion // Methods
	}
}

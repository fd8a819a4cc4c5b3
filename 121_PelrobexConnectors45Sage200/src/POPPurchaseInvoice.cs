/*
 * Imports transformed records into Sage 200 as purchase order invoices or credit notes matched
 * against goods received lines. CreateTransactions checks the first record's id and caches which
 * header fields exist. It then hands each header record to CreateEntry, which fills a match
 * coordinator, walks the child detail records to select and size lines (and, if the ledger allows,
 * goods received note lines), posts, adjusts the resulting instrument, commits, and writes
 * extender values and the URN back. All methods share the iterator's position, which MoveChild and
 * MoveParent must leave on the header, and the configured error action, which decides whether a
 * failure stops the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sage.Accounting.PurchaseLedger;
using Pelrobex.Utils;
using Pelrobex.Resources;
using System.Diagnostics;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.POP;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.TradeLedger;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Initialise must run before CreateTransactions, because every other member reads the
	/// iterator, wrapper and error action it stores. Disposing this object disposes the wrapper
	/// passed to Initialise.
	/// </summary>
	internal class POPPurchaseInvoice : ISage200Import, IDisposable
	{
		#region Constants
		/// <summary>
		/// Id every top-level record must carry; CreateEntry's finally block also uses it to tell
		/// whether the iterator is still on a child record.
		/// </summary>
		private const string SAGE200_POP_INV_CRD_HDR = "POPMatchInvCredCoordinator";
		private const string SAGE200_POP_INV_CRD_DTL = "POPInvCredItem";
		private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
		private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
		private const string FIELD_DTL_POP_ORDER_NO = "OrderReturnNo";
		private const string FIELD_DTL_POP_PROCESS_AS_PL_INV = "ProcessLinesAsPLInvoice";
		#endregion

		#region Fields
		private Sage.Accounting.Application _application;
		/// <summary>
		/// Set by the first detail line processed; the cached match-method presence is then reused
		/// for detail lines under every later header.
		/// </summary>
		private bool _cachedDetailFields;
		private eTransformErrorAction _errAction;
		private Pelrobex.Data.Transform.TransactionIterator _iterator;
		/// <summary>
		/// True when the POP ledger setting does not limit matching to order/return only, so each
		/// detail line also selects goods received note lines.
		/// </summary>
		private bool _matchGRN;
		private Sage200APIWrapper _sageWrap;
		private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
		private ExtenderFieldHelper _extender;
		private bool _tranHasInvDate;
		private bool _tranHasMatchMethodFld;
		private bool _tranHasOrderReturnFld;
		private bool _tranHasReceiptSelectionCriteria;
		private bool _tranHasURNFld;
		private string _transformId;
		#endregion

		#region ISage200Import implementation

		void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator,
			eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		bool ISage200Import.IsPrintJob { get { return false; } }

		/// <summary>
		/// Only the first record's id is validated and used to cache header field presence, so
		/// later headers are expected to share its layout. When the iterator starts at EOF the
		/// check is skipped.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			string tranId = string.Empty;

			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Pelrobex.Data.Transform.Transaction tran = _iterator.Item();
				tranId = tran.TransactionId;
				CacheTransactionFields(tran);
				if (tranId != SAGE200_POP_INV_CRD_HDR)
				{
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_INV_CRD_HDR));
				}
			}

			int count = 0;
			while (_iterator.Read())
			{
				Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
				count++;
				// The running count is passed by reference, so the memory manager may change it
				// between records.
				MemoryManager.UpdateReleaseMemory(ref count);
			}
		}

		void ISage200Import.Post()
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Builds, posts and commits one invoice or credit note for a header record.
		/// processedPOLines records the order line ids already given a quantity, so repeated detail
		/// lines for one order line add up instead of overwriting.
		/// </summary>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			List<Int64> processedPOLines = new List<long>();
			POPMatchInvCredCoordinator invCredCoord = new POPMatchInvCredCoordinator();

			//Ignore the following warnings as they are not relevent to an API import
			Sage.Accounting.Application.AllowableWarnings.Add(invCredCoord, typeof(Sage.Accounting.Exceptions.Ex20541Exception)); //Allow the matching of an invoice for a supplier that is not on hold
			Sage.Accounting.Application.AllowableWarnings.Add(invCredCoord, typeof(Sage.Accounting.Exceptions.Ex20450Exception)); //Allow ToTax to be zero when from code is not zero
			Sage.Accounting.Application.AllowableWarnings.Add(invCredCoord, typeof(Sage.Accounting.Exceptions.Ex20451Exception)); //Allow FromTax to be zero when to code is not zero

			try
			{
				//Only process a tran if it matches an inv (ie invDate and invNo set)
				invCredCoord.MatchInvoices = true;
				// SetField may replace the true default with the record's own value; the final
				// flag decides whether the posted batch item is read as an invoice or a credit
				// note.
				_sageWrap.SetField(invCredCoord, "MatchInvoices", transaction);
				_sageWrap.SetFieldForeignKeyObject(
					transaction,
					"Supplier",
					invCredCoord,
					_suppliers,
					"Reference",
					true);
				// The date falls back to today when the layout lacks the field or this record
				// leaves it unset.
				if (_tranHasInvDate && transaction.IsFieldSet("InvoiceCreditDate"))
				{
					_sageWrap.SetField(invCredCoord, "InvoiceCreditDate", transaction);
				}
				else
				{
					_sageWrap.SetField(invCredCoord, "InvoiceCreditDate", DateTime.Today);
				}
				_sageWrap.SetField(invCredCoord, "InvoiceCreditNo", transaction);
				_sageWrap.SetField(invCredCoord, "InvCredGoodsValue", transaction);
				_sageWrap.SetField(invCredCoord, "InvCredTaxValue", transaction);
				_sageWrap.SetField(invCredCoord, "ExchangeRate", transaction);

				// The order/return lookup runs only when the header layout has an OrderReturn
				// field.
				if (_tranHasOrderReturnFld)
				{
					_sageWrap.SetFieldForeignKeyObject(
						transaction,
						"OrderReturn",
						invCredCoord,
						new POPOrderReturns(),
						"DocumentNo",
						false);
				}

				//This will populate InvCredItem. This routine will get all Purchase Goods Received lines from POP. (Includes both receipts and Credits - Qty sign indicates which)
				//The import will then fill in the qty for the relevent lines. All lines not found will remain unselected and therefore not match.
				invCredCoord.PopulateInvCredItems();

				// When no goods received lines are found, nothing is posted and only a debug
				// message is written; no error is logged.
				if (!invCredCoord.InvCredItems.IsEmpty)
				{

					//Make detail entries
					if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL) && _iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
					{
						while (_iterator.Read())
						{
							UpdateDetailEntry(invCredCoord, _iterator.Item(), processedPOLines);
						}
						// Returning to the header lets the later HasChild and MoveChild calls, and
						// the finally check, start from the header record.
						_iterator.MoveParent();
					}

					//Post the entry as a bill
					DateTime start = DateTime.Now;
					// Post yields a pending batch that is not committed yet; the instrument is
					// adjusted first and the batch committed afterwards.
					PendingPurchaseBatchEntry pendTran = invCredCoord.Post();

					PurchaseNotificationInstrument txn = null;
					//Set the instrument number, extra fields and other fields as required.
					if (invCredCoord.MatchInvoices)
					{
						// Only the first batch item is read, cast to the invoice item type when
						// MatchInvoices is true and to the credit note type otherwise.
						txn = ((pendTran.BatchItems as IList)[0] as PendingPurchaseInvoiceBatchItem).Instrument;
						txn.InstrumentNo = invCredCoord.InvoiceCreditNo;
						_sageWrap.SetField(txn, "SecondReferenceNo", transaction);
						_sageWrap.SetField(txn, "DiscountDays", transaction);
						_sageWrap.SetField(txn, "DiscountPercent", transaction);
						_sageWrap.SetField(txn, "DiscountValue", transaction);
						_sageWrap.SetField(txn, "DiscountValue", transaction);
						_sageWrap.SetField(txn, "DueDate", transaction);
					}
					else
					{
						txn = ((pendTran.BatchItems as IList)[0] as PendingPurchaseCreditNoteBatchItem).Instrument;
						txn.InstrumentNo = invCredCoord.InvoiceCreditNo;
					}


					// The header tax code overrides only the first tax analysis line, and only
					// when at least one exists.
					if (transaction.HasField("TaxCode") && transaction.IsFieldSet("TaxCode") && ((TradingInstrument)txn).TaxAnalysisItems.Count > 0)
					{
						_sageWrap.SetTaxCode(transaction, "TaxCode", txn.TaxAnalysisItems.First, "TaxCode");
					}

					// When the header asks for it, a matched invoice's nominal and tax analysis
					// are rebuilt from the detail records, which are walked twice more: once for
					// nominal lines, once for tax.
					if (invCredCoord.MatchInvoices && transaction.HasField(FIELD_DTL_POP_PROCESS_AS_PL_INV) && transaction.IsFieldSet(FIELD_DTL_POP_PROCESS_AS_PL_INV) && transaction.GetValue<bool>(FIELD_DTL_POP_PROCESS_AS_PL_INV))
					{
						PendingPurchaseInvoiceBatchItem pendInvTran = ((pendTran.BatchItems as IList)[0] as PendingPurchaseInvoiceBatchItem);

						//Make detail entries
						bool first = true;
						// Sum of the stored nominal amounts; for example, lines of 10.00 × 3 and
						// 5.50 × 2 give 30.00 + 11.00 = 41.00.
						decimal netValue = 0;
						if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL))
						{
							if (_iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
							{
								// Clears the nominal lines Post created, so only the rebuilt lines
								// remain.
								pendInvTran.Instrument.NominalAnalysisItems.Clear();
								while (_iterator.Read())
								{
									CreatePLInvoiceDetailEntry(pendInvTran, _iterator.Item(), ref first, ref netValue);
								}
								_iterator.MoveParent();
							}
							pendInvTran.Instrument.NetValue = netValue;
						}

						//Make tax entries
						if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL) &&
							_iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
						{
							// Passed by reference so that the first tax detail clears the existing
							// tax analysis and later ones merge into it by tax code.
							bool firstTax = true;
							while (_iterator.Read())
							{
								Pelrobex.Data.Transform.Transaction taxTransaction = _iterator.Item();
								// Detail records without a tax code add no tax analysis.
								if (taxTransaction.HasField("TaxCode") && taxTransaction.IsFieldSet("TaxCode"))
								{
									CreatePLInvoiceTaxDetail(pendInvTran.Instrument, taxTransaction, invCredCoord.Supplier, ref firstTax,
										"Amount");
								}
							}
							_iterator.MoveParent();
						}

						decimal taxValue = 0;
						decimal discValue = 0;
						// Totals are taken from the merged tax analysis items; for example, items
						// taxed at 2.00 and 1.20 give a TaxValue of 3.20.
						for (int i = 0; i < pendInvTran.Instrument.TaxAnalysisItems.Count; i++)
						{
							TaxAnalysisItem tai = pendInvTran.Instrument.TaxAnalysisItems[i];
							taxValue = taxValue + tai.TaxAmount;
							discValue = discValue + tai.DiscountAmount;
						}
						pendInvTran.Instrument.DiscountValue = discValue;
						pendInvTran.Instrument.TaxValue = taxValue;

						//Set Parent fields
						_sageWrap.SetFieldDecimal(pendInvTran.Instrument, "NetValue", transaction, 2);
						// These header values are applied after the computed totals, so wherever
						// SetFieldDecimal writes them they take precedence.
						_sageWrap.SetFieldDecimal(pendInvTran.Instrument, "TaxValue", transaction, 2);
						_sageWrap.SetField(pendInvTran.Instrument, "Authorised", transaction);
					}
					else
					{
						// On this path the totals come from the coordinator's confirmed values,
						// rounded to two places. Header InvCredGoodsValue and InvCredTaxValue,
						// when set, then replace them.
						txn.NetValue = Math.Round(invCredCoord.ConfirmedGoodsValue, 2);
						txn.DiscountValue = txn.TaxAnalysisItems.Sum(o => (o as TaxAnalysisItem).DiscountAmount);
						txn.TaxValue = Math.Round(invCredCoord.ConfirmedTaxValue, 2);
						if (transaction.HasField("InvCredGoodsValue") && transaction.IsFieldSet("InvCredGoodsValue"))
						{
							_sageWrap.SetFieldDecimal(txn, "NetValue", transaction.GetValue("InvCredGoodsValue"), 2);
						}
						if (transaction.HasField("InvCredTaxValue") && transaction.IsFieldSet("InvCredTaxValue"))
						{
							_sageWrap.SetFieldDecimal(txn, "TaxValue", transaction.GetValue("InvCredTaxValue"), 2);
						}
					}

					//commit
					pendTran.Commit();
					//Update extender values
					UpdatePostedTransactionExtenderValues(transaction, pendTran.ActualPostedAccountEntry);
					// The posted URN is written back into the record so later stages can read it.
					if (_tranHasURNFld)
					{
						transaction.SetFieldValue("URN", txn.PostingReference.URN, true);
					}
					// The insert is audited only after the commit succeeds.
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
					// Reports the seconds component of the elapsed TimeSpan.
					Debug.WriteLine("Time to Post - " + (DateTime.Now - start).Seconds);
				}
				else
				{
					Debug.WriteLine("There are no items to invoice.");
				}
			}
			catch (Exception exc)
			{
				// Only Stop rethrows here. Report, Skip and Log record the error and let the
				// caller move on to the next header. A detail-line error that rethrows under
				// Report is therefore logged again here and then swallowed.
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.POP_PO_INV_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.Stop:
						{
							throw;
						}
					case eTransformErrorAction.Report:
					case eTransformErrorAction.Skip:
					case eTransformErrorAction.Log:
						{
							break;
						}
				}
			}
			finally
			{
				// Runs on success and failure, releasing the coordinator's locks and disposing it
				// before the next header builds a new one.
				invCredCoord.LockingCoordinator.Clear();
				invCredCoord.Dispose();
				//Ensure we come back out of header coordinator transaction
				if (_iterator.Item().TransactionId != SAGE200_POP_INV_CRD_HDR)
				{
					// If an exception left the iterator inside the detail records, this restores
					// the header position so the outer Read continues with the next header.
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Selects and sizes the goods received line that matches one detail record. On any failure
		/// the line is deselected, so it stays out of the match when the error action lets
		/// processing continue.
		/// </summary>
		private void UpdateDetailEntry(POPMatchInvCredCoordinator popMatchInvCredCoordinator, Pelrobex.Data.Transform.Transaction dtlTransaction, List<long> processedPOLines)
		{
			if (!_cachedDetailFields)
			{
				CacheDetailFields(dtlTransaction);
			}

			POPInvCredItem line = null;
			try
			{
				line = FindReceiptDetailLine(popMatchInvCredCoordinator.InvCredItems, dtlTransaction);
				long invCrdId = line.POPOrderReturnLineID;
				Debug.WriteLine("Processing Line - " + invCrdId);
				line.IsSelected = true;
				decimal Qty = dtlTransaction.GetValue<decimal>("LineUnitQuantity");
				if (processedPOLines.Contains(invCrdId))
				{
					line.LineUnitQuantity = line.LineUnitQuantity + Qty;
				}
				else
				{
					line.LineUnitQuantity = Qty;
				}
				// The id is added each time; duplicates in the list only affect Contains, which
				// they do not change.
				processedPOLines.Add(line.POPOrderReturnLineID);

				if (_matchGRN)
				{
					SelectGRN(line, dtlTransaction, Qty);
				}

				_sageWrap.SetField(line, "NewDiscountedUnitPrice", dtlTransaction);

				// Validate may throw, which sends control to the catch block and deselects the
				// line.
				line.Validate();

			}
			catch (Exception exc)
			{
				_sageWrap.LogError(dtlTransaction, exc, Sage200Rsrc.POP_PO_INV_LINE_ERR);
				if (line != null)
				{
					line.IsSelected = false;
				}
				// Stop and Report both rethrow to CreateEntry, whose own catch logs again and
				// applies the error action there.
				switch (_errAction)
				{
					case eTransformErrorAction.Stop:
					case eTransformErrorAction.Report:
						{
							throw;
						}
					case eTransformErrorAction.Skip:
					case eTransformErrorAction.Log:
						{
							break;
						}
				}
			}
		}

		/// <summary>
		/// Matches by order/return line id when the match-method field is absent, unset or set to
		/// ByOrderReturnLineID; otherwise by order number and item code together. The first match
		/// wins. With no match it throws with the key used, such as "PO123-WIDGET" for order PO123
		/// and item WIDGET.
		/// </summary>
		private POPInvCredItem FindReceiptDetailLine(POPInvCredItems popInvCrdItems, Pelrobex.Data.Transform.Transaction dtlTransaction)
		{
			string searchByStr = string.Empty;
			string orderRetKey = string.Empty;
			if (!_tranHasMatchMethodFld || !dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) || dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) == (int)Pelrobex.Utils.ReceiptMatch.ByOrderReturnLineID)
			{
				Int64 orderLineId = dtlTransaction.GetValue<Int64>(FIELD_DTL_POP_ORDER_RETURN_LINE_ID);
				orderRetKey = orderLineId.ToString();
				searchByStr = FIELD_DTL_POP_ORDER_RETURN_LINE_ID;
				foreach (POPInvCredItem invCredItem in popInvCrdItems)
				{
					if (invCredItem.POPOrderReturnLineID == orderLineId)
					{
						return invCredItem;
					}
				}
			}
			else
			{
				string orderNo = dtlTransaction.GetValue<string>(FIELD_DTL_POP_ORDER_NO);
				string itemCode = dtlTransaction.GetValue<string>("ItemCode");
				orderRetKey = orderNo + "-" + itemCode;
				searchByStr = "OrderReturnNo-ItemCode";
				foreach (POPInvCredItem invCredItem in popInvCrdItems)
				{
					if (invCredItem.DocumentNo == orderNo &&
						invCredItem.ItemCode == itemCode)
					{
						return invCredItem;
					}
				}
			}

			Exception exc = new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, searchByStr, orderRetKey));
			throw (exc);
		}

		/// <summary>
		/// Selects every GRN line whose number equals the record's GRNNo and gives each the
		/// quantity capped at its received quantity; for example, 12 against a receipt of 10 sets
		/// 10.
		/// </summary>
		public void SelectGRN(POPInvCredItem popInvCredItem, Pelrobex.Data.Transform.Transaction detailTransaction, decimal qty)
		{
			string grnNo = detailTransaction.GetValue<string>("GRNNo");
			foreach (POPMatchInvCredGRNLine grnLine in popInvCredItem.GRNLines)
			{
				if (grnLine.GRNNo == grnNo)
				{
					grnLine.IsSelected = true;
					if (qty > grnLine.ReceiptReturnQuantity)
					{
						grnLine.LineUnitQuantity = grnLine.ReceiptReturnQuantity;
					}
					else
					{
						grnLine.LineUnitQuantity = qty;
					}
				}
			}
		}

		/// <summary>
		/// Extender errors are logged but never rethrown, whatever the error action, because the
		/// entry has already been committed.
		/// </summary>
		private void UpdatePostedTransactionExtenderValues(Pelrobex.Data.Transform.Transaction transaction,
			PostedTradingAccountEntry postedEntry)
		{
			try
			{
				// Created on first use and reused for every later header.
				_extender = _extender ?? new ExtenderFieldHelper();
				PLInvoice.UpdatePostedTransactionExtenderValues(_extender, transaction, postedEntry);
			}
			catch (Exception excep)
			{
				_sageWrap.LogError(transaction, excep, Sage200Rsrc.POP_INV_EXTENDER_ERR);
			}
		}

		/// <summary>
		/// Adds one nominal line per detail record. Its amount is the discounted unit price times
		/// the quantity, rounded to two places by the wrapper. Stop and Report rethrow to
		/// CreateEntry's catch.
		/// </summary>
		private void CreatePLInvoiceDetailEntry(
			PendingPurchaseInvoiceBatchItem batchItem,
			Pelrobex.Data.Transform.Transaction transaction,
			ref Boolean useFirstTaxLine,
			ref decimal netValue)
		{
			_sageWrap.AuditController.OnProcess(_transformId, transaction);
			try
			{
				NominalAnalysisItem naTran = (NominalAnalysisItem)batchItem.Instrument.NominalAnalysisItems.AddNew();
				decimal goodsVal = (transaction.GetValue<decimal>("NewDiscountedUnitPrice") * transaction.GetValue<decimal>("LineUnitQuantity"));
				_sageWrap.SetField(naTran, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
				_sageWrap.SetField(naTran, "Narrative", transaction);
				_sageWrap.SetFieldDecimal(naTran, "Amount", goodsVal, 2);
				_sageWrap.SetField(naTran, "TransactionAnalysisCode", transaction);
				// Adds the stored (rounded) amount, so the running net equals the sum of the lines
				// as saved.
				netValue = netValue + naTran.Amount;

				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.PL_INV_DTL_IMP_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.Stop:
					case eTransformErrorAction.Report:
						{
							throw;
						}
					case eTransformErrorAction.Skip:
					case eTransformErrorAction.Log:
						{
							break;
						}
				}
			}
		}

		/// <summary>
		/// Merges detail records into tax analysis items by tax code. The first call clears the
		/// items and starts one new item. Later calls reuse the item with the same code, using the
		/// supplier's default code when the record has none, or add a new item. Goods, discount and
		/// tax then accumulate on a reused item.
		/// </summary>
		private void CreatePLInvoiceTaxDetail(PurchaseNotificationInstrument purchaseInvoice,
			Pelrobex.Data.Transform.Transaction transaction,
			Sage.Accounting.PurchaseLedger.Supplier supplier,
			ref Boolean useFirstTaxLine, string amountField)
		{
			Boolean addNew = false;
			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			TaxAnalysisItem taxTran = null;
			try
			{
				if (useFirstTaxLine)
				{
					purchaseInvoice.TaxAnalysisItems.Clear();
					taxTran = ((TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew());
					addNew = true;
				}
				else
				{
					String taxCodeStr = transaction.GetValueNullReturn("TaxCode") as String;
					if (string.IsNullOrEmpty(taxCodeStr))
					{
						taxCodeStr = supplier.DefaultTaxCode.Code.ToString();
					}
					// The code string is converted to an integer so it can be compared with each
					// item's TaxCode.Code.
					Int32 taxCode = Pelrobex.Utils.Converter.ConvertTo<Int32>(taxCodeStr);

					for (int i = 0; i < purchaseInvoice.TaxAnalysisItems.Count; i++)
					{
						if (purchaseInvoice.TaxAnalysisItems[i].TaxCode.Code == taxCode)
						{
							taxTran = purchaseInvoice.TaxAnalysisItems[i];
							break;
						}
					}

					if (taxTran == null)
					{
						taxTran = ((TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew());
						addNew = true;
					}
				}
				if (addNew)
				{
					// A new item takes the supplier's default tax code when the record gives none.
					if (string.IsNullOrEmpty(transaction.GetValueNullReturn("TaxCode") as String))
					{
						taxTran.TaxCode = supplier.DefaultTaxCode;
					}
					else
					{
						_sageWrap.SetTaxCode(transaction, "TaxCode", taxTran, "TaxCode");
					}
				}

				// Saved before Goods and DiscountAmount change, so a reused item's tax can be
				// restored afterwards.
				Decimal curTaxAmt = taxTran.TaxAmount;
				bool fldSetFlg = false;
				Decimal goodsVal = transaction.GetValue<decimal>("NewDiscountedUnitPrice") * transaction.GetValue<decimal>("LineUnitQuantity");
				if (addNew)
				{
					_sageWrap.SetFieldDecimal(taxTran, "Goods", goodsVal, 2);
				}
				else
				{
					_sageWrap.SetFieldDecimal(taxTran, "Goods", taxTran.Goods + goodsVal, 2);
				}
				fldSetFlg = true;
				if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
				{
					if (addNew)
					{
						_sageWrap.SetFieldDecimal(taxTran, "DiscountAmount", transaction, 2);
					}
					else
					{
						_sageWrap.SetFieldDecimal(taxTran, "DiscountAmount", taxTran.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount"), 2);
					}
					fldSetFlg = true;
				}
				//Have to reset TAX for some reason wild.
				if (!addNew & fldSetFlg)
				{
					_sageWrap.SetFieldDecimal(taxTran, "TaxAmount", Convert.ToDecimal(curTaxAmt), 2);
				}

				if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
				{
					if (addNew)
					{
						_sageWrap.SetFieldDecimal(taxTran, "TaxAmount", transaction, 2);
					}
					else
					{
						// A reused item adds the record's tax to what it holds; for example, 2.00
						// plus 1.20 gives 3.20.
						_sageWrap.SetFieldDecimal(taxTran, "TaxAmount", taxTran.TaxAmount + transaction.GetValue<decimal>("TaxAmount"), 2);
					}
				}

				// After the first item exists, later records search by tax code instead of
				// clearing the analysis again.
				if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
				{
					useFirstTaxLine = false;
				}
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.Stop:
					case eTransformErrorAction.Report:
						{
							throw;
						}
					case eTransformErrorAction.Skip:
					case eTransformErrorAction.Log:
						{
							break;
						}
				}
			}
		}

		private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			// Read once per run from the POP ledger settings and applied to every detail line.
			_matchGRN = !Sage.Accounting.POP.POPLedger.CreateNew().Setting.MatchInvCredToOrdRetOnly;
			_tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
			_tranHasURNFld = transaction.HasField("URN");
			_tranHasInvDate = transaction.HasField("InvoiceCreditDate");
			_tranHasOrderReturnFld = transaction.HasField("OrderReturn");

			// One supplier collection is created per run and reused for each header's supplier
			// lookup by Reference.
			_suppliers = Sage.Accounting.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
		}

		/// <summary>
		/// Called once, with the first detail record; later detail records are expected to share
		/// its layout.
		/// </summary>
		private void CacheDetailFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			_tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD);
			_cachedDetailFields = true;
		}

		/// <summary>
		/// Null references are ignored; assigning null clears only the local parameter.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// The finalizer passes false, so it disposes nothing.
		/// </summary>
		~POPPurchaseInvoice()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the explicit Dispose path disposes the wrapper.
		/// </summary>
		protected virtual void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				DisposeObj(_sageWrap);
			}
		}
		#endregion
	}
}

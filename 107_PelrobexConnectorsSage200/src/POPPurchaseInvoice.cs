/*
 * Imports purchase order invoice and credit-note matches into Sage 200, one header record at a
 * time from the transform iterator. CreateTransactions checks the first record's transaction id,
 * caches which optional fields the layout carries, and then hands each header to CreateEntry.
 * CreateEntry fills a POPMatchInvCredCoordinator, walks the header's child detail records through
 * UpdateDetailEntry to select and size the matching order lines, and posts straight away.
 * FindReceiptDetailLine locates each detail's order line, and SelectGRN ties it to goods received
 * notes when the POP ledger allows GRN matching. Flags cached from the first header and the first
 * detail are reused for every later record, so all records are expected to share one layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Sage.Common.Collections.Generic;
using Sage.Accounting;
using Sage.Accounting.Exceptions;
using Sage.Accounting.POP;
using Sage.Accounting.PurchaseLedger;
using Sage.Common.Data;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Financials;
using Sage.Accounting.Financials.Resources;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System.Diagnostics; using Sage.Accounting.POP.Views;

namespace Pelrobex.Connectors.Sage200
{

	using Sage.Accounting.PurchaseLedger;

	using Transaction = Pelrobex.Data.Transform.Transaction;


	/// <summary>
	/// Sage 200 POP Match Invoice Connecter.
	/// </summary>
	internal class POPPurchaseInvoice : ISage200Import, IDisposable
	{

		#region Private Constants

		/// <summary>
		/// Transaction id the first header record must carry; the finally block in CreateEntry also
		/// compares against it to tell whether the iterator is still on a detail record.
		/// </summary>
		private const string SAGE200_POP_INV_CRD_HDR = "POPMatchInvCredCoordinator";
		/// <summary>
		/// Child transaction id of the detail records read under each header.
		/// </summary>
		private const string SAGE200_POP_INV_CRD_DTL = "POPInvCredItem";
		private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
		/// <summary>
		/// Detail field holding the order line id used by the default line-matching mode.
		/// </summary>
		private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";

		/// <summary>
		/// Detail field holding the order document number, used together with ItemCode by the
		/// alternative matching mode.
		/// </summary>
		private const string FIELD_DTL_POP_ORDER_NO = "OrderReturnNo";

		#endregion

	
		#region Private Data

		private Sage.Accounting.Application _application = null;
		/// <summary>
		/// Set after the first detail record has been inspected, so the match-method flag is then
		/// reused for every later detail of every header.
		/// </summary>
		private bool _cachedDetailFields = false;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator = null;
		/// <summary>
		/// True when the POP ledger setting does not restrict matching to orders only, which makes
		/// UpdateDetailEntry also select GRN lines.
		/// </summary>
		private bool _matchGRN;
		private Sage200APIWrapper _sageWrap = null;
		/// <summary>
		/// Supplier collection created once in CacheTransactionFields and reused to resolve each
		/// header's Supplier reference.
		/// </summary>
		private Suppliers _suppliers = null;
		/// <summary>
		/// These flags record whether the import layout defines a field at all and are read once
		/// from the first header; per-record IsFieldSet checks are still needed to see whether a
		/// given record supplies a value.
		/// </summary>
		private bool _tranHasInvDate = false;
		private bool _tranHasMatchMethodFld = false;
		private bool _tranHasOrderReturnFld = false;
		private bool _tranHasReceiptSelectionCriteria = false;
		private bool _tranHasURNFld = false;
		private string _transformId;

		#endregion

		#region ISage200Import implementation

		/// <summary>
		/// Stores the run settings; this must be called before CreateTransactions, which reads the
		/// iterator, wrapper and error action set here.
		/// </summary>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			this._transformId = transformId;
			this._iterator = iterator;
			this._errAction = errorAction;
			this._sageWrap = wrapper;
			this._application = wrapper.Application;
		}

		/// <summary>
		/// Reports this importer as a posting import rather than a print job.
		/// </summary>
		bool ISage200Import.IsPrintJob
		{
			get { return false; }
		}


		void ISage200Import.CreateTransactions()
		{
			string tranId = string.Empty;

			// Only the first record is checked and used to cache field flags; an empty input skips
			// both steps, and the loop below simply reads nothing.
			if (!this._iterator.EOF)
			{
				this._iterator.MoveFirst();
				tranId = this._iterator.Item().TransactionId;
				this.CacheTransactionFields(this._iterator.Item());

				if (tranId != SAGE200_POP_INV_CRD_HDR) throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_INV_CRD_HDR));
			}
			
			int i = 0;
			while (this._iterator.Read())
			{
				Transaction transaction = this._iterator.Item();

				this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

				this.CreateEntry(transaction);

				i++;
				// Passes the running header count by reference to MemoryManager after each header.
				MemoryManager.UpdateReleaseMemory(ref i);
			}
		}

		/// <summary>
		/// Empty because each header is already posted inside CreateEntry as soon as its lines are
		/// set.
		/// </summary>
		void ISage200Import.Post()
		{
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Builds and posts one matched invoice or credit note for a header record.
		/// processedPOLines is local, so quantity accumulation for repeated order lines applies
		/// only within this header. On failure the error is logged and, unless the action is Abort,
		/// the header is dropped and the run continues with the next one.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			List<long> processedPOLines = new List<long>();
			POPMatchInvCredCoordinator popMatchInvCredCoordinator = new POPMatchInvCredCoordinator();

			// Registers three Sage exception types as allowable warnings for this coordinator, so
			// they are treated as warnings rather than failures during matching and posting.
			Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof(Ex20541Exception));
			Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof (Ex20450Exception));
			Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof (Ex20451Exception));

			
			try
			{

				// Defaults to invoice matching. A MatchInvoices value from the record, applied by
				// SetField, can switch this to credit-note matching, which decides which
				// instrument type is read back after Post.
				popMatchInvCredCoordinator.MatchInvoices = true;
				this._sageWrap.SetField(popMatchInvCredCoordinator, "MatchInvoices", transaction);

				// Resolves the supplier by its Reference through the cached supplier collection.
				this._sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", popMatchInvCredCoordinator, this._suppliers, "Reference", true);


				// Falls back to today's date when the layout has no InvoiceCreditDate field or
				// this record leaves it unset.
				if (this._tranHasInvDate && transaction.IsFieldSet("InvoiceCreditDate"))
				{
					this._sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditDate", transaction);
				} else {
					this._sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditDate", DateTime.Today);
				}
				
				this._sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditNo", transaction);
				this._sageWrap.SetField(popMatchInvCredCoordinator, "InvCredGoodsValue", transaction);
				this._sageWrap.SetField(popMatchInvCredCoordinator, "InvCredTaxValue", transaction);
				this._sageWrap.SetField(popMatchInvCredCoordinator, "ExchangeRate", transaction);

				// When the layout has the OrderReturn field, an order document number looked up by
				// DocumentNo narrows the coordinator to that order.
				if (this._tranHasOrderReturnFld) {
					this._sageWrap.SetFieldForeignKeyObject(transaction, "OrderReturn", popMatchInvCredCoordinator, new POPOrderReturns(), "DocumentNo", false);
				}
			
				// Loads the candidate order lines for the chosen supplier and order; the detail
				// records below only select and adjust lines already in this list.
				popMatchInvCredCoordinator.PopulateInvCredItems();

				if (!popMatchInvCredCoordinator.InvCredItems.IsEmpty) {
					if (!popMatchInvCredCoordinator.InvCredItems.IsEmpty) {
				
						// Moves down to this header's detail records and back up afterwards, so
						// the outer loop keeps reading headers.
						if (this._iterator.HasChild(SAGE200_POP_INV_CRD_DTL))
						{
							if (this._iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
							{
								while (this._iterator.Read())
								{
									this.UpdateDetailEntry(popMatchInvCredCoordinator, this._iterator.Item(), processedPOLines);
								}
								this._iterator.MoveParent();
							}
						}

						// Post returns the pending batch entry, whose first batch item holds the
						// created invoice or credit note. That item is then given the import's
						// document number and extra reference fields and saved again with Update.
						DateTime posttime = DateTime.Now;
						PendingPurchaseBatchEntry pendingPurchaseBatchEntry = popMatchInvCredCoordinator.Post();
						PurchaseNotificationInstrument purchaseNotificationInstrument = null;
						
						if (popMatchInvCredCoordinator.MatchInvoices)
						{
							PurchaseInvoiceInstrument purchaseInvoiceInstrument1 = ((PendingPurchaseInvoiceBatchItem)pendingPurchaseBatchEntry.BatchItems[0]).Instrument;

							purchaseInvoiceInstrument1.InstrumentNo = popMatchInvCredCoordinator.InvoiceCreditNo;
							this._sageWrap.SetField(purchaseInvoiceInstrument1, "SecondReferenceNo", transaction);
							this._sageWrap.SetField(purchaseInvoiceInstrument1, "DiscountDays", transaction);
							this._sageWrap.SetField(purchaseInvoiceInstrument1, "DiscountPercent", transaction);
							this._sageWrap.SetField(purchaseInvoiceInstrument1, "DiscountValue", transaction);
							purchaseInvoiceInstrument1.Update();

							purchaseNotificationInstrument = purchaseInvoiceInstrument1;
						} else {
							PurchaseCreditNoteInstrument purchaseCreditNoteInstrument = ((PendingPurchaseCreditNoteBatchItem) pendingPurchaseBatchEntry.BatchItems[0]).Instrument;

							purchaseCreditNoteInstrument.InstrumentNo = popMatchInvCredCoordinator.InvoiceCreditNo;
							this._sageWrap.SetField(purchaseCreditNoteInstrument, "SecondReferenceNo", transaction);
							purchaseCreditNoteInstrument.Update();

							purchaseNotificationInstrument = purchaseCreditNoteInstrument;
						}

						// Writes the posting's URN back into the record's URN field when the
						// layout defines that field.
						if (this._tranHasURNFld)
						{
							transaction.SetFieldValue("URN", purchaseNotificationInstrument.PostingReference.URN, true);
						}

						this._sageWrap.AuditController.OnInsert(this._transformId, transaction);

						// TimeSpan.Seconds is only the seconds component, so a 65-second post logs
						// 5.
						Debug.WriteLine("Time to Post - " + (DateTime.Now - posttime).Seconds);
					
					} else {
						Debug.WriteLine("There are no items to invoice.");
					}
				}

				return;

			}
			catch (Exception ex)
			{
				// Abort rethrows to stop the whole run; RejectRecord and Continue both return,
				// which leaves this header unposted.
				this._sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_INV_ERR);

				switch (this._errAction) {
					case eTransformErrorAction.eTransformErrorActionAbort: throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord: return;
					case eTransformErrorAction.eTransformErrorActionContinue: return;
				}

				return;
			}
			finally
			{
				// Runs on every path and releases the coordinator's locks before disposing it.
				popMatchInvCredCoordinator.LockingCoordinator.Clear();
				((MetaDataObject)popMatchInvCredCoordinator).Dispose();

                // If an exception left the iterator on a detail record before the detail loop's
                // own MoveParent ran, this returns it to the header level, so the next Read in
                // CreateTransactions fetches a header.
                if (this._iterator.Item().TransactionId != SAGE200_POP_INV_CRD_HDR) {
                    this._iterator.MoveParent();
                }

			}

		}

		private void UpdateDetailEntry(POPMatchInvCredCoordinator popMatchInvCredCoordinator, Transaction dtlTransaction, List<long> processedPOLines)
		{
			if (!this._cachedDetailFields)
			{
				this.CacheDetailFields(dtlTransaction);
			}

            POPInvCredItem popInvCredItem = null;

			try
			{
				popInvCredItem = this.FindReceiptDetailLine(popMatchInvCredCoordinator.InvCredItems, dtlTransaction);

			    long lineId = popInvCredItem.POPOrderReturnLineID;

                Debug.WriteLine("Processing Line - " + lineId);

				popInvCredItem.IsSelected = true;

				decimal lineQty = dtlTransaction.GetValue<decimal>("LineUnitQuantity");

				if (processedPOLines.Contains(lineId)) {
					popInvCredItem.LineUnitQuantity += lineQty;
				} else {
					popInvCredItem.LineUnitQuantity = lineQty;
				}

				processedPOLines.Add(popInvCredItem.POPOrderReturnLineID);

				if (this._matchGRN) {
					this.SelectGRN(popInvCredItem, dtlTransaction, lineQty);
				}
				
				this._sageWrap.SetField(popInvCredItem, "NewDiscountedUnitPrice", dtlTransaction);
				popInvCredItem.Validate();

			} catch (Exception ex) {

				// The failed line is deselected so it is not included in the posting. Abort and
				// RejectRecord rethrow into CreateEntry, where RejectRecord drops the whole
				// header; Continue skips only this line, and the header still posts.
				this._sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_INV_LINE_ERR);
				if (popInvCredItem != null) {
					popInvCredItem.IsSelected = false;
				}

				switch (this._errAction) {
					case eTransformErrorAction.eTransformErrorActionAbort: throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord: throw;
					case eTransformErrorAction.eTransformErrorActionContinue: break;
				}

			}
        }


        /// <summary>
        /// Finds the coordinator line that a detail record refers to; the first match wins. When
        /// none matches, it throws Sage200ImportException naming the key that was used.
        /// </summary>
        private POPInvCredItem FindReceiptDetailLine(POPInvCredItems popInvCrdItems, Transaction dtlTransaction) {
            string fieldName = String.Empty;
            string fieldValue = string.Empty;

            // Parsed as (flag && IsFieldSet) ? value == 0 : true. Line-id matching is therefore
            // used when the layout has no match-method field, when the record leaves it unset, or
            // when it is 0; any other value selects document number plus item code.
            if (this._tranHasMatchMethodFld && dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) ? dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) == 0 : true) { 
                    
                long targetPopLineId = dtlTransaction.GetValue<long>(FIELD_DTL_POP_ORDER_RETURN_LINE_ID);
                fieldValue = targetPopLineId.ToString();
                fieldName = FIELD_DTL_POP_ORDER_RETURN_LINE_ID;

                foreach (POPInvCredItem i in popInvCrdItems)
                {
                    if (i.POPOrderReturnLineID == targetPopLineId)
                    {
                        return i;
                    }
                }
                        
            } else {

                string targetREF = dtlTransaction.GetValue<string>(FIELD_DTL_POP_ORDER_NO);

                string itemCode = dtlTransaction.GetValue<string>("ItemCode");
        
                // Key shown in the no-match message; for example, order PO100 with item ABC gives
                // PO100-ABC.
                fieldValue = targetREF + "-" + itemCode;
                fieldName = "OrderReturnNo-ItemCode";

                foreach (POPInvCredItem i in popInvCrdItems)
                {
                    // DocumentNo and ItemCode are read through the POPInvCredItemView type.
                    if(((POPInvCredItemView)i).DocumentNo == targetREF && ((POPInvCredItemView)i).ItemCode == itemCode)
                    {
                        return i;
                    }
                }
            }

            throw new Sage200ImportException(String.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldName, fieldValue));

        }

        /// <summary>
        /// Selects every GRN line of the order line whose GRNNo equals the record's GRNNo and caps
        /// its quantity at what that GRN received. A quantity of 10 against a receipt of 8 sets 8,
        /// while a quantity of 5 sets 5. Each matching GRN line gets the same capped value, and no
        /// match leaves all GRN lines unchanged without an error.
        /// </summary>
        public void SelectGRN(POPInvCredItem popInvCredItem, Transaction detailTransaction, decimal qty) {
            string grnDocNo = detailTransaction.GetValue<string>("GRNNo");

                foreach (POPMatchInvCredGRNLine j in popInvCredItem.GRNLines)
                {
                    if(j.GRNNo == grnDocNo) {
                        j.IsSelected = true;

                        if (qty > j.ReceiptReturnQuantity) {
                            j.LineUnitQuantity = j.ReceiptReturnQuantity;
                        } else {
                            j.LineUnitQuantity = qty;
                        }

                    }
                }

        }

        /// <summary>
        /// Reads the POP ledger setting and the header layout flags once, from the first header;
        /// they are not refreshed for later records.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
		{
			this._matchGRN = !((PersistentPOPSetting)POPLedger.CreateNew().Setting).MatchInvCredToOrdRetOnly;
			this._tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
			this._tranHasURNFld = transaction.HasField("URN");
			this._tranHasInvDate = transaction.HasField("InvoiceCreditDate");
			this._tranHasOrderReturnFld = transaction.HasField("OrderReturn");
			this._suppliers = SuppliersFactory.Factory.CreateNew();

		}

		/// <summary>
		/// Records once, from the first detail record, whether the layout carries the match-method
		/// field.
		/// </summary>
		private void CacheDetailFields(Transaction transaction) {

			this._tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD);
			this._cachedDetailFields = true;
		
		}
		#endregion

		#region IDisposable Implementation

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~POPPurchaseInvoice()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the wrapper received in Initialise, so this importer owns that wrapper once it
		/// is disposed; the finalizer path disposes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DisposeObj(this._sageWrap);
			}
		}

		#endregion
    }
}

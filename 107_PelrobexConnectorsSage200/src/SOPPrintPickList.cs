/*
 * Prints or exports Sage 200 picking lists for one sales order per input record.
 * CreateTransactions validates the first record's transaction id and caches which optional fields
 * its layout defines. CreateEntry reads each record through SetValueToVar, using that cache, and
 * calls PrintPickList. PrintPickList drives a SOPPrintPickingListCoordinator for the order, runs
 * the report when picking list items are found, and then updates their print status.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting.SOP;
using Sage.Common.Data;
using Sage.Accounting.Exceptions.Common;

namespace Pelrobex.Connectors.Sage200
{
	using Transaction = Pelrobex.Data.Transform.Transaction;
	

	/// <summary>
	/// Sage 200 SOP Picking List print Connector.
	/// </summary>
	internal class SOPPrintPickList : ISage200Import, IDisposable
	{

		#region Constants

		/// <summary>
		/// Transaction id the first record must carry.
		/// </summary>
		private const string SAGE200_SOP_PRINT = "SOPPrintPickList";
		/// <summary>
		/// Report path used when a record gives no PickListLayout.
		/// </summary>
		private const string SOP_DEFAULT_PICKLIST_LAYOUT = "Reports\\SOP\\Picking List.report";

		private const string FIELD_PICKLIST_NOTE_LAYOUT = "PickListLayout";
		private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
		private const string FIELD_PRINT_PICKLIST_NO = @"PrintPickList";
		private const string FIELD_PRINTER_NAME = @"PrinterName";
		private const string FIELD_EXPORT_DESPATCH_NOTE = @"ExportPickList";
		/// <summary>
		/// Field whose value feeds the coordinator's PrintOnlyPrevUnprinted setting.
		/// </summary>
		private const string FIELD_PRINT_ONLY_UNPRINTED = @"PrintOnlyUnprinted";

		#endregion

		#region Private Data

		/// <summary>
		/// Dictionary to contain all field information on import File
		/// </summary>
		private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

	    /// <summary>
		/// Action to take when an error occurs.
		/// </summary>
		private eTransformErrorAction _errAction;

		private TransactionIterator _iterator = null;

		/// <summary>
		/// Sage200.NET API.
		/// </summary>
		private Sage200APIWrapper _sageWrap;

		/// <summary>
		/// Unique identifier for this SAGE 200 Import transform.
		/// </summary>
		private string _transformId;

		private eERPUpdateOperation _updateOp;

		#endregion

		/// <summary>
		/// Stores the run settings; this must run before CreateTransactions.
		/// </summary>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			this._transformId = transformId;
			this._iterator = iterator;
			this._errAction = errorAction;
			this._updateOp = updateOperation;
			this._sageWrap = wrapper;
		}

		bool ISage200Import.IsPrintJob
		{
			get { return true; }
		}

		void ISage200Import.CreateTransactions()
		{
			// Field presence comes from the first record only and is reused for every record; an
			// empty input skips the check, and the loop reads nothing.
			if (!this._iterator.EOF)
			{
				this._iterator.MoveFirst();
				
				Transaction tran = this._iterator.Item();

				string tranId = tran.TransactionId;
				this.CacheTransactionFields(tran);

				if (tranId != SAGE200_SOP_PRINT) throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_PRINT));
			}

			int i = 0;
			while (this._iterator.Read())
			{
				Transaction transaction = this._iterator.Item();

				this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

				this.CreateEntry(transaction);

				i++;
				// Passes the running record count by reference to MemoryManager after each record.
				MemoryManager.UpdateReleaseMemory(ref i);
			}
		}

		void ISage200Import.Post() { }

		#region Creation of Items

		/// <summary>
		/// Collects one record's options and prints its picking list. Printing and the
		/// only-unprinted filter both default to true when the record does not set them. On error,
		/// Abort rethrows, while RejectRecord and Continue return after logging.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			string orderReturnNo = string.Empty;
			string despatchNo = string.Empty;
			bool printDespatchNote = true;
			string printerName = string.Empty;
			bool includeCompleted = true; 
			string exportDespatchNote = string.Empty;
			string pickListNoteLayout = string.Empty;

			try
			{
				// OrderReturnNo must always be present.
				this.SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);

				// despatchNo is never read from the record here, so this throws whenever
				// OrderReturnNo is missing or empty.
				if (String.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNo))
				{
					throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
				}
				
				this.SetValueToVar<bool>(FIELD_PRINT_PICKLIST_NO, ref printDespatchNote, transaction);
				this.SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
				this.SetValueToVar<bool>(FIELD_PRINT_ONLY_UNPRINTED, ref includeCompleted, transaction);
				this.SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref exportDespatchNote, transaction);
				this.SetValueToVar<string>(FIELD_PICKLIST_NOTE_LAYOUT, ref pickListNoteLayout, transaction);

				this.PrintPickList(orderReturnNo, includeCompleted, printDespatchNote, exportDespatchNote, pickListNoteLayout, printerName);

				// The record is audited as inserted even when the order has no picking list items
				// and nothing is printed.
				this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
			}
			catch (Exception ex)
			{
				this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);

				switch (this._errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort: throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord: return;
					case eTransformErrorAction.eTransformErrorActionContinue: return;
				}
			}
		}

		#endregion

		/// <summary>
		/// The includeCompleted argument carries the PrintOnlyUnprinted value and sets
		/// PrintOnlyPrevUnprinted.
		/// </summary>
		public void PrintPickList(string orderReturnNo, bool includeCompleted, bool printPickList, string printFileName, string pickListNoteLayout, string printerName)
		{

			SOPPrintPickingListCoordinator pickListCoordinator = new SOPPrintPickingListCoordinator();
			// Registers this Sage exception type as an allowable warning for the coordinator, so
			// it is treated as a warning rather than a failure.
			Sage.Accounting.Application.AllowableWarnings.Add(pickListCoordinator, typeof(Sage.Accounting.Exceptions.Ex20246Exception));
			
			Dictionary<string, object> criteria = new Dictionary<string, object>();

			pickListCoordinator.ClearCriteria();
			pickListCoordinator.PrintOnlyPrevUnprinted = includeCompleted;
			// From and To are the same order number, which selects exactly one order; the report
			// criteria are set to that same order.
			pickListCoordinator.OrderNumberFrom = orderReturnNo;
			pickListCoordinator.OrderNumberTo = orderReturnNo;
			
			ReportUtility.SetCriteria(criteria, @"OrderNo", orderReturnNo);
			// The report gets an extra print-status criterion only when restricted to previously
			// unprinted lists, which keeps it in step with the coordinator's selection.
			if (pickListCoordinator.PrintOnlyPrevUnprinted)
			{
				ReportUtility.SetCriteria(criteria, @"PickingListPrintStatusID", 0);
			}

			pickListCoordinator.PrintPickingLists();

			if (!pickListCoordinator.PickingListItems.IsEmpty)
			{
				string reportToUse = string.IsNullOrEmpty(pickListNoteLayout) ? SOP_DEFAULT_PICKLIST_LAYOUT : pickListNoteLayout;
				ReportQueueManager.RunReport(new ReportRequest { ReportFileName = reportToUse, Criteria = criteria, ExportFilePath = printFileName, Print = printPickList, PrinterName = printerName });
				// Print status is updated only after the report request has run, and only when
				// items were found, so an order with nothing to pick is left unchanged.
				pickListCoordinator.UpdatePrintStatus();
			}

		}

		/// <summary>
		/// Overwrites fieldValue only when the layout defines the field and this record sets it, so
		/// otherwise the caller's default survives. A name missing from the cache throws
		/// KeyNotFoundException.
		/// </summary>
		private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
		{

			if (this._fieldCache[fieldName])
				if (transaction.IsFieldSet(fieldName))
					fieldValue = transaction.GetValue<T>(fieldName);

		}

		/// <summary>
		/// Adds one entry per known field; because Dictionary.Add throws on an existing key, this
		/// must run only once per instance.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{

			List<string> fields = new List<string>{FIELD_ORDER_RETURN_NO, FIELD_PRINT_PICKLIST_NO, FIELD_PRINTER_NAME, FIELD_EXPORT_DESPATCH_NOTE, FIELD_PRINT_ONLY_UNPRINTED, FIELD_PICKLIST_NOTE_LAYOUT};

			fields.ForEach(i =>
							{
								if (transaction.HasField(i))
								{
									this._fieldCache.Add(i, true);
								} else
								{
									this._fieldCache.Add(i, false);
								}
							});
		}

		#region IDisposable Implementation

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~SOPPrintPickList()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the wrapper received in Initialise; the finalizer path disposes nothing.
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

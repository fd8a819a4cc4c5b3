/*
 * Prints or exports Sage 200 sales order despatch notes, one request per input record.
 * CreateTransactions checks the first record's transaction id and records which optional fields
 * its layout defines. CreateEntry then reads each record's values through SetValueToVar, which
 * relies on that cache, and passes them to PrintDespatchNote. PrintDespatchNote selects a single
 * order or despatch note with a SOPPrintDespatchCoordinator and, when matching items are found,
 * runs a report with the same single-value criteria. Nothing is posted, so Post is empty.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.SOP;
using Sage.Common.Data;

namespace Pelrobex.Connectors.Sage200
{
    using Transaction = Pelrobex.Data.Transform.Transaction;

    /// <summary>
    /// Sage 200 SOP Despatch Note print Connector.
    /// </summary>
    internal class SOPPrintDespatchNote : ISage200Import, IDisposable
    {

        #region Constants

        /// <summary>
        /// Transaction id the first record must carry.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintDespatchNote";
        /// <summary>
        /// Layout name used under the Layouts folder when a record gives no DespatchNoteLayout.
        /// </summary>
        private const string SOP_DEFAULT_DESPATCH_LAYOUT = "SOP Despatch Note (Single)";

        private const string FIELD_DESPATCH_NOTE_LAYOUT = "DespatchNoteLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_DESPATCH_NOTE_NO = "DespatchNoteNo";
        private const string FIELD_PRINT_DESPATCH_NO = @"PrintDespatchNote";
        private const string FIELD_PRINTER_NAME = @"PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = @"ExportDespatchNote";
        private const string FIELD_INCLUDE_COMPLETED = @"IncludeCompleted";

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
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper) {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._updateOp = updateOperation;
            this._sageWrap = wrapper;
        }

        /// <summary>
        /// Marks this importer as a print job rather than a posting import.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return true; }

        }

        void ISage200Import.CreateTransactions() {
            // Field presence is read from the first record only and reused for every record; an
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

                this._sageWrap.AuditController.OnProcess(_transformId, transaction);

                this.CreateEntry(transaction);

                i++;
                // Passes the running record count by reference to MemoryManager after each record.
                MemoryManager.UpdateReleaseMemory(ref i);

            }
			
        }

		void ISage200Import.Post() {}

		#region Creation of Items

		/// <summary>
		/// Collects one record's print options, defaulting to not printing and not including
		/// completed orders, and runs the print. On failure the error is logged; Abort rethrows,
		/// while RejectRecord and Continue return so the next record is processed.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			string orderReturnNo = string.Empty;
			string despatchNo = string.Empty;
			bool printDespatchNote = false;
			string printerName = string.Empty;
			bool includeCompleted = false; 
			string exportDespatchNote = string.Empty;
			string despatchNoteLayout = string.Empty;

			try
			{
				this.SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
				this.SetValueToVar<string>(FIELD_DESPATCH_NOTE_NO, ref despatchNo, transaction);

				// At least one of order number or despatch note number must be supplied; when both
				// are given, PrintDespatchNote uses the order number.
				if (String.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNo))
				{
					throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
				}

				this.SetValueToVar<bool>(FIELD_PRINT_DESPATCH_NO, ref printDespatchNote, transaction);
				this.SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
				this.SetValueToVar<bool>(FIELD_INCLUDE_COMPLETED, ref includeCompleted, transaction);
				this.SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref exportDespatchNote, transaction);
				this.SetValueToVar<string>(FIELD_DESPATCH_NOTE_LAYOUT, ref despatchNoteLayout, transaction);

				this.PrintDespatchNote(orderReturnNo, despatchNo, includeCompleted, printDespatchNote, exportDespatchNote, despatchNoteLayout, printerName);

				// The record is audited as inserted even when no despatch note items matched and
				// no report ran.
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
		/// Selects documents for a single order or despatch note and runs the report only when the
		/// coordinator finds items; otherwise it returns without any output.
		/// </summary>
		public void PrintDespatchNote(string orderReturnNo, string despatchNo, bool includeCompleted, bool printDespatchNote, string printFileName, string despatchNoteLayout, string printerName)
		{

			SOPPrintDespatchCoordinator despatchCoorinator = new SOPPrintDespatchCoordinator();
			Dictionary<string, object> criteria = new Dictionary<string, object>();


			despatchCoorinator.ClearCriteria();
			// FROM and TO take the same value, so the report criteria cover exactly one document,
			// matching the coordinator's single-number selection.
			if (!string.IsNullOrEmpty(orderReturnNo))
			{
				despatchCoorinator.SingleOrderNo = orderReturnNo;
				criteria.Add(@"OrderReturnNo_FROM", orderReturnNo);
				criteria.Add(@"OrderReturnNo_TO", orderReturnNo);
			} else {
				despatchCoorinator.SingleDespatchNoteNo = despatchNo;
				criteria.Add(@"DespatchReceiptNo_FROM", despatchNo);
				criteria.Add(@"DespatchReceiptNo_TO", despatchNo);
			}

			despatchCoorinator.IncludeCompletedOrders = includeCompleted;
			// Fills DespatchNoteItems for the selection, and the count of those items decides
			// whether a report is run.
			despatchCoorinator.PrintDespatchNotes();


			if (despatchCoorinator.DespatchNoteItems.Count > 0)
			{
				List<DbKey> keys = new List<DbKey>();

				foreach (SOPPrintDespatchNoteView i in despatchCoorinator.DespatchNoteItems)
				{
					keys.Add(i.SOPOrderReturnID);
				}

				// With no layout given, the report path is the default layout name inside the
				// Layouts folder with a .layout extension; otherwise the record's value is used
				// exactly as given.
				string reportToUse = string.IsNullOrEmpty(despatchNoteLayout) ? string.Format(@"Layouts\{0}.layout", SOP_DEFAULT_DESPATCH_LAYOUT) : despatchNoteLayout;
				// ExportFilePath comes from the ExportDespatchNote field, and Print from
				// PrintDespatchNote, with both passed in the same request.
				ReportQueueManager.RunReport(new ReportRequest { ReportFileName = reportToUse, Criteria = criteria, ExportFilePath = printFileName, Print = printDespatchNote, PrinterName = printerName });
			}


		}

		/// <summary>
		/// Overwrites fieldValue only when the layout defines the field and this record sets it, so
		/// otherwise the caller's default survives. A field name missing from the cache throws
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

			List<string> fields = new List<string>{FIELD_ORDER_RETURN_NO, FIELD_DESPATCH_NOTE_NO, FIELD_PRINT_DESPATCH_NO, FIELD_PRINTER_NAME, FIELD_EXPORT_DESPATCH_NOTE, FIELD_INCLUDE_COMPLETED, FIELD_DESPATCH_NOTE_LAYOUT};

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
		~SOPPrintDespatchNote()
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

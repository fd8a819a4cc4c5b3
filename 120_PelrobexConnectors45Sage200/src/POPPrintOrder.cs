namespace Pelrobex.Connectors45.Sage200 {
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting.POP;

	/// <summary>
	/// Prints or exports one purchase order per entry. No ledger data is saved, so Post has nothing
	/// to do.
	/// </summary>
	class POPPrintOrder : ISage200Import, IDisposable
	{
		#region Constants

		/// <summary>
		/// Field cache
		/// </summary>
		private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

		/// <summary>
		/// The Sage200 purchase order print entry
		/// </summary>
		private const string SAGE200_POP_PRINT = "POPPrintOrder";

		/// <summary>
		/// The Sage200 default Order layout
		/// </summary>
		private const string POP_DEFAULT_ORDER_LAYOUT = "POP Purchase Order (Single)";

		private const string FIELD_ORD_ACK_LAYOUT = "OrderLayout";
		private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
		private const string FIELD_PRINT_ORDER = "PrintOrder";
		private const string FIELD_PRINTER_NAME = "PrinterName";
		private const string FIELD_EXPORT_ORD_ACK = "ExportOrder";

		#endregion

		#region Data Members

		/// <summary>
		/// error resolution action
		/// </summary>
		private eTransformErrorAction _errAction;

		/// <summary>
		/// Iterator for reading a number of parent/child transactions
		/// </summary>
		private TransactionIterator _iterator;

		/// <summary>
		/// Wrapper object for Sage 200 - provides a lot of barebones functionality
		/// such as creating objects and raising exceptions.
		/// </summary>
		private Sage200APIWrapper _sageWrap;

		/// <summary>
		/// The unique ID of the transform
		/// </summary>
		private string _transformId;

		/// <summary>
		/// the update operation
		/// </summary>
		private eERPUpdateOperation _updateOp;



		#endregion

		#region Methods - Public

		/// <summary>
		/// Initialises the import
		/// </summary>
		/// <param name="transformId">the transform id</param>
		/// <param name="iterator">the iterator containing the entries</param>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
		}

		/// <summary>
		/// Determines whether the transform is a print job
		/// </summary>
		/// <value></value>
		/// <returns><c>true</c> if the transform is a print job</returns>
		bool ISage200Import.IsPrintJob
		{
			get{return true;}
		}

		/// <summary>
		/// Call to create entries
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			// Check the root transaction is a supported parent
			if (!(_iterator.EOF))
			{
				_iterator.MoveFirst();
				Transaction parentTran = _iterator.Item();

				string tranName = parentTran.TransactionId;

				// Cache the transaction fields for better performance
				CacheTransactionFields(parentTran);

				// If the first transaction is not the expected one, then throw an exception
				if(tranName != SAGE200_POP_PRINT)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranName, SAGE200_POP_PRINT));
			}

			int countTrans = 0;

			while(_iterator.Read())
			{
				Transaction tran = _iterator.Item();

				// Determine if auditing is available and add the 'on process' entry if necessary
				_sageWrap.AuditController.OnProcess(_transformId, tran);
				CreateEntry(tran);

				// Tell the memory manager to GC collect and then record the current memory usage
				countTrans++;
				MemoryManager.UpdateReleaseMemory(ref countTrans);
			}
		}

		/// <summary>
		/// Call to post entries
		/// </summary>
		void ISage200Import.Post()
		{}

		#endregion

		#region Methods - Private

		/// <summary>
		/// Creates the entry.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		private void CreateEntry(Transaction transaction)
		{
			string orderReturnNo = string.Empty;
			bool printOrder = false;
			string printerName = string.Empty;
			string printFileName = string.Empty;
			string printLayout = string.Empty;
			

			// Wrap in a try block for debugging and error handling
			try
			{
				SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
				
				// Check if orderReturnNo
				if (string.IsNullOrEmpty(orderReturnNo))
				{
					throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
				}
				
				SetValueToVar<bool>(FIELD_PRINT_ORDER, ref printOrder, transaction);
				
				SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
				
				SetValueToVar<string>(FIELD_EXPORT_ORD_ACK, ref printFileName, transaction);

				SetValueToVar<string>(FIELD_ORD_ACK_LAYOUT, ref printLayout, transaction);

				PrintOrder(orderReturnNo, printOrder, printFileName, printLayout, printerName);
				
				// Mark this as Inserted for the audit
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch(Exception ex)
			{
				// Log the error and throw for transformation to decide action
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);
				
				switch(_errAction)
				{	
					case eTransformErrorAction.FailEntireImport:
					{
						// Fail the entire import by rethrowing the exception
						throw;
					}

					// We don't need to do anything if the recover or continue processing options have been selected
					// since this was a print job we don't have any data to save
					case eTransformErrorAction.Recover:
					// With nothing to save, recovering and continuing behave the same. No audit
					// insert is written for the failed entry.
					case eTransformErrorAction.ContinueProcessing:
					{}
					break;
				}
			}
		}

		/// <summary>
		/// Method to Print Purchase Orders
		/// </summary>
		public void PrintOrder(string orderReturnNo, bool printOrder, string printFileName, string orderLayout, string printerName)
		{
			string identifier = string.Empty;
			POPPrintOrderCoordinator orderCoordinator = new POPPrintOrderCoordinator();

			Dictionary<string, object> criteria = new Dictionary<string, object>();
			orderCoordinator.ClearCriteria();
			orderCoordinator.SelectSingleOrderReturn = true;
			orderCoordinator.SingleOrderReturnNo = orderReturnNo;
			orderCoordinator.ApplyOrdersListFilters();

			// The same number is used as both bounds, so the report selects exactly one order.
			criteria.Add("OrderNo_FROM", orderReturnNo);
			criteria.Add("OrderNo_TO", orderReturnNo);

			orderCoordinator.Populate();					

			// When no order matches, nothing is printed and no error is raised, so the entry is
			// still audited as inserted.
			if(orderCoordinator.OrderReturnItems.Count > 0)
			{
				// Without a layout, the relative path "Layouts\POP Purchase Order (Single).layout"
				// is used. A supplied layout is passed through unchanged.
				string actualOrderLayout = string.IsNullOrEmpty(orderLayout) ? 
					string.Format(@"Layouts\{0}.layout", POP_DEFAULT_ORDER_LAYOUT) 
					: orderLayout;
				
				ReportQueueManager.RunReport(new ReportRequest
				{
					ReportFileName = actualOrderLayout, 
					Criteria = criteria,
					ExportFilePath = printFileName, 
					Print = printOrder,
					PrinterName = printerName
				});
	
				// The print status is updated only after the report request has run.
				orderCoordinator.UpdatePrintStatus();
			}
		}

		private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
		{
			// The variable keeps its initial value when the field is absent or unset. For example,
			// PrintOrder stays false and the printer name stays empty.
			if (_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
			{
				fieldValue = transaction.GetValue<T>(fieldName);
			}
		}

		/// <summary>
		/// Cache the transaction fields for faster processing.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		private void CacheTransactionFields(Transaction transaction)
		{
			List<string> listOfCheckFields = new List<string>
			{
				FIELD_ORDER_RETURN_NO, FIELD_PRINT_ORDER, FIELD_PRINTER_NAME, FIELD_EXPORT_ORD_ACK, FIELD_ORD_ACK_LAYOUT
			};

			listOfCheckFields.ForEach(i => 
				{ 
					if (transaction.HasField(i)) _fieldCache.Add(i, true);
					else _fieldCache.Add(i, false);
				});
		}

		private void DisposeObj(IDisposable obj)
		{
			if(obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~POPPrintOrder()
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
			if (disposing)
			{
				// The wrapper passed into Initialise is disposed here, so this class owns it after
				// initialisation.
				DisposeObj(_sageWrap);
			}
		}

		#endregion
	}
}

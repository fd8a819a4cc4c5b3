/*
 * Imports Sage 200 sales order despatch adjustments from the rows of a transform iterator.
 * CreateTransactions checks the id of the first header row and caches which optional header fields
 * it has. It then hands each header row to CreateEntry, which selects outstanding despatch lines
 * by order number or customer, locks the orders involved, applies any detail rows through
 * UpdateDetailEntry, posts, and writes the despatch number back. The iterator position is shared
 * by all methods: each MoveChild must be matched by a MoveParent before the next header Read. The
 * configured error action decides whether a failure is rethrown or logged and skipped.
 */
using System;
using System.Collections.Generic;
using Sage.Accounting.SOP.Views;

using TransformErrorAction = Pelrobex.Resources.eTransformErrorAction;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Posts directly to Sage while rows are read, so the separate Post step of the interface is
	/// unsupported.
	/// </summary>
	internal class SOPOrderDespatchReturn : ISage200Import, IDisposable
	{
		/// <summary>
		/// Transaction id that every header row must carry.
		/// </summary>
		private const string SAGE200_SOP_DSP_RCP_HDR = "SOPDespatchReceiptAdjustment";
		/// <summary>
		/// Transaction id of the child rows that adjust individual despatch lines.
		/// </summary>
		private const string SAGE200_SOP_DSP_RCP_DTL = "SOPDespatchReceiptItem";
		/// <summary>
		/// Transaction id of the grandchild rows that pick serial or batch numbers under a detail
		/// row.
		/// </summary>
		private const string SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
		private const string FIELD_DTL_SOP_STOCK_ITEM = "StockItem";
		private const string FIELD_DTL_SOP_AUTO_SEL_SERIALS = "AutoSelectSerials";
		private const string FIELD_DTL_SOP_AUTO_SEL_SERIAL_START = "AutoSelectSerialStart";
		private const string FIELD_DTL_LINE_MATCH_METHOD = "LineMatchMethod";
		private const string FIELD_HDR_DESPATCH_RECEIPT_NO = "DespatchReceiptNumber";
		private const string FIELD_HDR_DESPATCH_DATE = "DespatchReceiptDate";
		private const string FIELD_HDR_ORDER_RETURN_NO = "OrderReturnNo";
		private const string FIELD_HDR_CUSTOMER = "Customer";

		private Sage.Accounting.Application						_application;
		/// <summary>
		/// Set by the first detail row seen, so the LineMatchMethod check is made once and reused
		/// for every later detail row of the run.
		/// </summary>
		private bool																	_cachedDetailFields;
		private Sage.Accounting.SalesLedger.Customers	_customers;
		private TransformErrorAction												_errAction;
		private Pelrobex.Data.Transform.TransactionIterator	_iterator;
		private Sage200APIWrapper											_sageWrap;
		/// <summary>
		/// These flags come only from the first header row and are applied to every header row, so
		/// all rows are expected to share one field layout.
		/// </summary>
		private bool																	_tranHasCustomerFld;
		private bool																	_tranHasDespatchReceiptNoFld;
		private bool																	_tranHasWarehouseFld;
		private bool																	_tranHasDetailBinFld;
		private bool																	_tranHasDetailWarehouseFld;
		private bool																	_tranHasMatchMethodFld;
		private bool																	_tranHasOrderReturnNoField;
		private string																_transformId;
		private Sage.Accounting.Stock.Warehouses							_warehouses;

		/// <summary>
		/// Must run before CreateTransactions. The application and wrapper are taken from the same
		/// wrapper object.
		/// </summary>
		void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId	= transformId;
			_iterator			= iterator;
			_errAction		= errorAction;
			_sageWrap			= wrapper;
			_application	= wrapper.Application;
		}

		/// <summary>
		/// False, so no print handling is requested for this import.
		/// </summary>
		bool ISage200Import.IsPrintJob
		{
			get { return false; }
		}

		/// <summary>
		/// Reads header rows only; detail rows are reached inside CreateEntry through MoveChild.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			string	orderRetId	= string.Empty;

			// With no rows the check is skipped, the flags stay false and the loop below does
			// nothing.
			if (_iterator.EOF == false)
			{
				_iterator.MoveFirst();
				Pelrobex.Data.Transform.Transaction transaction	= _iterator.Item();
				orderRetId																				= transaction.TransactionId;
				// The field flags are cached before the id check, so a wrong id still throws
				// before any row is imported.
				CacheTransactionFields(transaction);

				if (orderRetId != SAGE200_SOP_DSP_RCP_HDR)
				{
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, orderRetId, SAGE200_SOP_DSP_RCP_HDR));
				}
			}

			// i counts processed rows and is passed by reference to the memory manager after each
			// entry.
			int i = 0;
			while (_iterator.Read() == true)
			{
				Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
				i++;
				MemoryManager.UpdateReleaseMemory(ref i);
			}
		}

		/// <summary>
		/// Posting happens per header row inside CreateEntry, so this entry point always throws.
		/// </summary>
		void ISage200Import.Post()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Builds, locks and posts one despatch adjustment for a header row, logging any failure
		/// and rethrowing it only when the error action is Abort.
		/// </summary>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			string															sopOrderReturnId	= string.Empty;
			Sage.Accounting.SOP.SOPDespatchReceiptAdjustment	receiptReturn			= new Sage.Accounting.SOP.SOPDespatchReceiptAdjustment();

			try
			{
				string			orderReturnNo	= string.Empty;
				// The order number takes precedence over the customer. Setting both From and To to
				// the same number narrows the selection to that one order.
				if (_tranHasOrderReturnNoField == true && transaction.IsFieldSet(FIELD_HDR_ORDER_RETURN_NO)==true)
				{
					orderReturnNo	= transaction.GetValue<string>(FIELD_HDR_ORDER_RETURN_NO);
					_sageWrap.SetField(receiptReturn,"OrderReturnNoFrom",orderReturnNo);
					_sageWrap.SetField(receiptReturn,"OrderReturnNoTo",orderReturnNo);
				}
				else if (_tranHasCustomerFld == true && transaction.IsFieldSet(FIELD_HDR_CUSTOMER) == true)
				{
					// The customer is looked up by Reference in the cached customer list.
					// orderReturnNo then holds the customer name so that later messages still name
					// something.
					_sageWrap.SetFieldForeignKeyObject(transaction, FIELD_HDR_CUSTOMER, "SingleCustomer", receiptReturn, _customers, string.Empty, "Reference", true);
					orderReturnNo	=	receiptReturn.SingleCustomer.Name;
				}
				else
				{
					// A header with neither selector set cannot select any lines and is rejected.
					throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_NO_SELECT_CRITERIA);
				}
				_sageWrap.SetField(receiptReturn, "DoConfirmationOnly", false);

				_sageWrap.SetField(receiptReturn, FIELD_HDR_DESPATCH_DATE, transaction);
				_sageWrap.SetField(receiptReturn, "DoDespatches", transaction);
				if (_tranHasWarehouseFld == true)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "SingleWarehouse", receiptReturn, _warehouses, "Name", false);
				}

				// Loads the outstanding lines that match the criteria above, so it must come after
				// every criterion field is set.
				receiptReturn.PopulateDespatchReceipts();

				if (receiptReturn.DespatchReceiptItems.IsEmpty == false)
				{
					// One concurrency lock is created per line, keyed by its order's db key, with
					// the listed values attached. sopOrderReturnId keeps the key of the last line;
					// with lines from orders 10 and 12 it ends as 12 and only that order is
					// searched for the despatch number.
					foreach (Sage.Accounting.SOP.SOPDespatchReceiptItem sopDespatchReceiptItem in receiptReturn.DespatchReceiptItems)
					{
						sopOrderReturnId	= sopDespatchReceiptItem.SOPOrderReturnDbKey.ToString();
						Sage.Accounting.Common.ConcurrencyLockKey concurrencyLockKey	= new Sage.Accounting.Common.ConcurrencyLockKey("SOPOrder", sopOrderReturnId);
						Sage.Accounting.Common.ConcurrencyLock concurrencyLock = receiptReturn.LockingCoordinator.CreateConcurrencyLock(concurrencyLockKey);
						concurrencyLock.AddFieldValue((sopDespatchReceiptItem.OrderReturnNo));
						concurrencyLock.AddFieldValue(sopDespatchReceiptItem.DocumentDate.ToShortDateString());
						concurrencyLock.AddFieldValue((sopDespatchReceiptItem.CustomerReference));
						concurrencyLock.AddFieldValue((sopDespatchReceiptItem.CustomerName));
						concurrencyLock.AddFieldValue((sopDespatchReceiptItem.DocumentValue).ToString());
					}

					// All locks are requested together. If any of them is not granted, the
					// could-not-lock exception below rejects the whole row.
					receiptReturn.LockingCoordinator.Lock();

					if (receiptReturn.LockingCoordinator.AllEntriesAreLocked)
					{
						if (receiptReturn.DespatchReceiptItems.IsEmpty == false)
						{
							if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL) == true)
							{
                // Quantities are cleared first so that only lines named by a detail row are
                // despatched. When the header has no detail rows, the populated quantities are
                // posted unchanged.
                ZeroDespatchQuantities(receiptReturn.DespatchReceiptItems);
                if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL) == true)
                {
                  while (_iterator.Read())
                  {
                    UpdateDetailEntry(receiptReturn, _iterator.Item());
                  }

                  // Returns the iterator to the header after the last detail row, so the outer
                  // loop's next Read continues at header level.
                  _iterator.MoveParent();
                }
              }

              DateTime startTime = DateTime.Now;
              receiptReturn.Post();
              // Seconds is only the seconds component of the TimeSpan, so a 65-second post prints
              // 5.
              System.Diagnostics.Debug.WriteLine("Time to Post - " + (DateTime.Now - startTime).Seconds);
						}
						else
						{
							// When no items remain, a warning with result code -1 is recorded
							// instead of an error, and the row still reaches the insert audit
							// below.
							List<Pelrobex.Log.Model.ErrorEntry>	errors = new List<Pelrobex.Log.Model.ErrorEntry>
							{
								new Pelrobex.Log.Model.ErrorEntry
								{
									ErrorReason	=string.Format(Sage200Rsrc.SOP_DESPATCH_NO_ITEMS_WARNING, orderReturnNo),
									ResultCode	="-1"
								}
							};

							_sageWrap.AuditController.OnWarning(_transformId, errors, transaction);
						}
					}
					else
					{
						throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_COULD_NOT_LOCK);
					}

					_sageWrap.AuditController.OnInsert(_transformId, transaction);
					if (_tranHasDespatchReceiptNoFld == true)
					{
						// Stores the document number found for the last order key back on the
						// header row; this is an empty string if the query finds nothing.
						transaction.SetFieldValue(FIELD_HDR_DESPATCH_RECEIPT_NO, GetDespatchNumber(sopOrderReturnId, orderReturnNo), true);
					}
				}
				else
				{
					throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_DESPATCH_NO_DOCUMENT, orderReturnNo));
				}
			}
			catch (Exception e)
			{
				_sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_DESPATCH_ERR);

				switch (_errAction)
				{
					case TransformErrorAction.eTransformErrorActionAbort:
						throw;

					case TransformErrorAction.eTransformErrorActionRejectRecord:
					case TransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
			finally
			{
				// Runs on every outcome so locks are released and the Sage object freed even after
				// a failure. If an exception left the iterator on a child row, one MoveParent
				// restores header level before the next Read.
				receiptReturn.LockingCoordinator.Clear();
				receiptReturn.Dispose();

				if (_iterator.Item().TransactionId != SAGE200_SOP_DSP_RCP_HDR)
				{
					_iterator.MoveParent();
				}
			}
		}

    /// <summary>
    /// Sets every populated line to zero despatch quantity before detail rows assign their own
    /// quantities.
    /// </summary>
    private void ZeroDespatchQuantities(Sage.Accounting.SOP.SOPDespatchReceiptItems sopDespatchReceiptItems)
    {
      foreach (Sage.Accounting.SOP.SOPDespatchReceiptItem item in sopDespatchReceiptItems)
      {
        item.Quantity = 0;
      }
    }

		/// <summary>
		/// Applies one detail row: finds its line, sets Quantity and, for traceable stock, selects
		/// serial or batch numbers.
		/// </summary>
		private void UpdateDetailEntry(Sage.Accounting.SOP.SOPDespatchReceiptAdjustment receiptReturn, Pelrobex.Data.Transform.Transaction dtlTransaction)
		{
			if (_cachedDetailFields == false)
			{
				CacheDetailFields(dtlTransaction);
			}

			Sage.Accounting.SOP.SOPDespatchReceiptItem sopDespatchReceiptItem	= null;

			try
			{
        sopDespatchReceiptItem        = FindDespatchDetailLine(receiptReturn.DespatchReceiptItems, dtlTransaction);
        // Ex20655Exception is registered as an allowable warning for this line before its quantity
        // is assigned.
        Sage.Accounting.Application.AllowableWarnings.Add(sopDespatchReceiptItem, typeof(Sage.Accounting.Exceptions.Ex20655Exception));

        _sageWrap.SetField(sopDespatchReceiptItem, "Quantity", dtlTransaction);

        if (sopDespatchReceiptItem.TraceableType != Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeNone)
        {
          ProcessTraceableDetail(sopDespatchReceiptItem, dtlTransaction);
        }
			}
			catch (Exception e)
			{
				_sageWrap.LogError(dtlTransaction, e, Sage200Rsrc.SOP_DESPATCH_LINE_ERR);

				switch (_errAction)
				{
					case TransformErrorAction.eTransformErrorActionAbort:
					case TransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

          case TransformErrorAction.eTransformErrorActionContinue:
            break;
        }
			}
		}

		/// <summary>
		/// Selects traceable numbers for one despatch line: either auto-selects all serials or
		/// marks the numbers named by child rows, then confirms. The cast assumes the line's
		/// adjustment is a goods-out-at-despatch adjustment.
		/// </summary>
		public void ProcessTraceableDetail(Sage.Accounting.SOP.SOPDespatchReceiptItem sopDespatchReceiptItem, Pelrobex.Data.Transform.Transaction detailTransaction)
		{
			Sage.Accounting.Stock.TraceableSOPGoodsOutAtDespatchAdjustment	traceableAdjustment	= (Sage.Accounting.Stock.TraceableSOPGoodsOutAtDespatchAdjustment)sopDespatchReceiptItem.TraceableAdjustment;
      Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20864Exception));
      Sage.Accounting.Stock.TraceableAdjustmentItems									adjustmentItems			= (Sage.Accounting.Stock.TraceableAdjustmentItems)sopDespatchReceiptItem.TraceableAdjustment.AdjustmentItems;
			Sage.Accounting.Stock.TraceableTypeEnum													traceableType				= sopDespatchReceiptItem.TraceableType;
			// Records whether MoveChild succeeded, so the finally block calls MoveParent only when
			// the iterator actually moved down.
			bool																										haveChild						= false;

      // Loads the available traceable items so child rows can select among them by identification
      // number.
      traceableAdjustment.Populate();

      try
			{
				// Auto Select Serials
				if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeSerial)
				{
					bool	autoSelSerials	= false;

          object  bo  = detailTransaction.GetValueNullReturn(FIELD_DTL_SOP_AUTO_SEL_SERIALS);
          // Auto select applies only to serial items and only when the field parses as true; it
          // confirms the selection and returns before any child rows, which are then not read.
          if (bo != null && bool.TryParse(bo.ToString(),out autoSelSerials) == true && autoSelSerials == true)
					{
            traceableAdjustment.AutoSelect();
            traceableAdjustment.Confirm();
            return;
          }
				}

				// Each child row selects one matching traceable item; rows whose number is not in
				// the populated list change nothing.
				if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM) == true)
				{
					if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM) == true)
					{
						haveChild	= true;

						// Processing Child Items
						while (_iterator.Read() == true)
						{
							AddAdjustOutTraceableItem(adjustmentItems, traceableType, _iterator.Item());
						}
					}
				}

        // save changes to the sales traceable items
        traceableAdjustment.Confirm();
      }
			finally
			{
				if (haveChild == true)
				{
					_iterator.MoveParent();
				}
			}
		}

		private void AddTraceableItem(Sage.Accounting.Stock.TraceableSOPDespatchViews traceableItems, Sage.Accounting.Stock.TraceableTypeEnum traceableType, Pelrobex.Data.Transform.Transaction traceableTransaction)
		{
			try
			{
				Sage.Accounting.Stock.TraceableAdjustmentItem	adjustmentItem	= (Sage.Accounting.Stock.TraceableAdjustmentItem)traceableItems.AddNew();
				_sageWrap.SetField(adjustmentItem, "IsSelected", true);
				_sageWrap.SetField(adjustmentItem, "IdentificationNo", traceableTransaction);

				if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeBatch)
				{	//	Adds extra quantity
					_sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", traceableTransaction, 5);
				}
				else
				{	//	Overrides default quantity
					_sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", decimal.One, 5);
				}

				adjustmentItem.AddGoodsInItem();
			}
			catch (Exception e)
			{
				_sageWrap.LogError(traceableTransaction, e, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

				switch (_errAction)
				{
					case TransformErrorAction.eTransformErrorActionAbort:
					case TransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case TransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
		}

		/// <summary>
		/// Marks the populated traceable item whose IdentificationNo equals the row's value. For
		/// batch items the quantity is the absolute row value, so -3 becomes 3. Serial items keep
		/// their own quantity. Only the first match is used, and no match raises no error.
		/// </summary>
		private void AddAdjustOutTraceableItem(Sage.Accounting.Stock.ITraceableItems traceableItems, Sage.Accounting.Stock.TraceableTypeEnum traceableType, Pelrobex.Data.Transform.Transaction traceableTransaction)
		{
			try
			{
				string	serialNo	= traceableTransaction.GetValue<string>("IdentificationNo");
				decimal	qty				= Math.Abs(traceableTransaction.GetValue<decimal>("Quantity"));

				foreach (Sage.Accounting.Stock.TraceableAdjustmentItem adjustmentItem in (System.Collections.IEnumerable)traceableItems)
				{
					if (adjustmentItem.IdentificationNo == serialNo)
					{
						adjustmentItem.IsSelected = true;
						if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeBatch)
						{
							adjustmentItem.Quantity = qty;
						}

						break;
					}
				}
			}
			catch (Exception e)
			{
				_sageWrap.LogError(traceableTransaction, e, Sage200Rsrc.TRACE_ITEM_ERROR);

				switch (_errAction)
				{
					case TransformErrorAction.eTransformErrorActionAbort:
					case TransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case TransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
		}

		/// <summary>
		/// Line matching is used when the header has no LineMatchMethod field, when the field is
		/// unset, or when it is 0. Any other value, for example 1, matches on the StockItem code
		/// instead. The first matching line is returned; lines without a stock item are skipped in
		/// code matching.
		/// </summary>
		private Sage.Accounting.SOP.SOPDespatchReceiptItem FindDespatchDetailLine(Sage.Accounting.SOP.SOPDespatchReceiptItems popReceiptReturnItems, Pelrobex.Data.Transform.Transaction dtlTransaction)
		{
			bool	matchByLine	= _tranHasMatchMethodFld == false || (_tranHasMatchMethodFld == true && dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD) == false) 
										? true : dtlTransaction.GetValue<int>(FIELD_DTL_LINE_MATCH_METHOD) == 0 ? true : false;

			string	searchField	= matchByLine == true ? "SOPOrderReturnLine" : FIELD_DTL_SOP_STOCK_ITEM;
			string	searchValue	= string.Empty;

			// The chosen search field must be present and set, otherwise the row fails before any
			// line is scanned.
			if (dtlTransaction.HasField(searchField) == true && dtlTransaction.IsFieldSet(searchField) == true)
			{
				searchValue	= dtlTransaction.GetValue<string>(searchField);
			}
			else
			{
				throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, searchField));
			}

			foreach (Sage.Accounting.SOP.SOPDespatchReceiptItem sopDespatchReceiptItem in popReceiptReturnItems)
			{
				if (matchByLine == true)
				{
					// Line keys are compared as strings, so the detail value must be the line's db
					// key written as text.
					if (sopDespatchReceiptItem.SOPOrderReturnLineDbKey.ToString() == searchValue)
					{
						return sopDespatchReceiptItem;
					}
				}
				else if (sopDespatchReceiptItem.StockItem != null && sopDespatchReceiptItem.StockItem.Code == searchValue)
				{
					return sopDespatchReceiptItem;
				}
			}

			// Reached only when no populated line matches, which rejects the detail row under
			// RejectRecord or Abort.
			throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, searchField, searchValue));
		}

		/// <summary>
		/// Looks up despatch receipts for the order key that were made by the current user number
		/// and user name, sorts them on SOPDespatchReceipt and returns the DocumentNo of the first
		/// result. Returns an empty string when none match. The orderReturnId argument plays no
		/// part in the query.
		/// </summary>
		private string GetDespatchNumber(string sopOrderReturnId, string orderReturnId)
		{
			int											activeUserNumber	= _sageWrap.ActiveUserNumber;
			string									activeUserName		= _sageWrap.ActiveUserName;
			Sage.Accounting.SOP.SOPDespatchReceipts	despatchReceipts	= new Sage.Accounting.SOP.SOPDespatchReceipts();

			despatchReceipts.Query.Filters.Add(new Sage.ObjectStore.Filter("SOPOrderDbKey", sopOrderReturnId));
			despatchReceipts.Query.Filters.Add(new Sage.ObjectStore.Filter("User", activeUserNumber));
			despatchReceipts.Query.Filters.Add(new Sage.ObjectStore.Filter("UserName", activeUserName));
			despatchReceipts.Query.Sorts.Add(new Sage.ObjectStore.Sort("SOPDespatchReceipt", false));
			despatchReceipts.Find();

			if (despatchReceipts.Count == 0)
			{
				return string.Empty;
			}

			return despatchReceipts.First.DocumentNo;
		}

		/// <summary>
		/// Besides the presence flags, this creates the warehouse and customer collections once;
		/// they are reused for foreign-key lookups on every header row.
		/// </summary>
		private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			_tranHasCustomerFld						= transaction.HasField(FIELD_HDR_CUSTOMER);
			_tranHasOrderReturnNoField		= transaction.HasField(FIELD_HDR_ORDER_RETURN_NO);
			_tranHasDespatchReceiptNoFld	= transaction.HasField(FIELD_HDR_DESPATCH_RECEIPT_NO);
			_tranHasWarehouseFld					= transaction.HasField("SingleWarehouse");

			_warehouses										= new Sage.Accounting.Stock.Warehouses();
			_customers										= Sage.Accounting.SalesLedger.CustomersFactory.Factory.CreateNew();
		}

		/// <summary>
		/// Only LineMatchMethod is checked, and only on the first detail row, because the flag is
		/// then marked as cached.
		/// </summary>
		private void CacheDetailFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			_tranHasMatchMethodFld				= transaction.HasField("LineMatchMethod");

			_cachedDetailFields						= true;
		}

		/// <summary>
		/// Null arguments are ignored. Clearing obj affects only the local parameter, not the field
		/// that was passed in.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj				= null;
			}
		}

		/// <summary>
		/// The finalizer passes false, so nothing is disposed on that path.
		/// </summary>
		~SOPOrderDespatchReturn()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the warehouse list and the wrapper that Initialise received, so the wrapper
		/// must not be used again after this object is disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				DisposeObj(_warehouses);
				DisposeObj(_sageWrap);
			}
		}
	}
}

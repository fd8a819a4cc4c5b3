/*
 * Runs a Sage 200 import for one transform. Process picks an ISage200Import implementation from
 * the transform's transaction type option and starts the report queue when that import is a print
 * job. It then logs on to the company, builds a Sage200APIWrapper around the session, hands the
 * wrapper and the iterator to the import, and runs CreateTransactions. Cleanup in finally disposes
 * the import, closes the company and shuts the report queue down, in that order. The file also
 * declares the import contract and the numeric Sage200ImportType values that the transform option
 * is parsed into.
 */
using System;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Sage.Reporting.Engine.Integration;
using System.ComponentModel;
using Sage.ObjectStore;
using Sage.Accounting.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Financials;
using Sage.Common.Exceptions;
using Sage.Accounting.Exceptions.Commercials;
using Pelrobex.Utils.DTO;

internal enum SOPOrderLineType
{
	OrderLineTypeStandard = 1,
	OrderLineTypeFreeText = 2,
	OrderLineTypeAddCharge = 3,
	OrderLineTypeComment = 4
}

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Contract that each import type meets. PushDataInterop reads IsPrintJob before calling
	/// Initialise, so that property must not depend on Initialise; Initialise must come before
	/// CreateTransactions, which reads the whole iterator.
	/// </summary>
	internal interface ISage200Import
	{
		#region Properties...

		bool IsPrintJob { get; }

		#endregion

		#region Methods...

		void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper);

		void CreateTransactions();

		void Post();

		#endregion
	}

	public class PushDataInterop : ITransformProcess, IDisposable
	{
		#region Fields...

		private eTransformErrorAction _errAction;
		private Sage200Logon _sageLogon;
		private SystemConnectorDTO _system;
		private bool _testMode;
		private TransformDefinition _transformDef;
		private eERPUpdateOperation _updateOperation;

		#endregion

		#region Static construction...

		/// <summary>
		/// Registers the assembly resolver once per process, before the first instance is created.
		/// </summary>
		static PushDataInterop()
		{
			Sage200AssemblyResolver.AddResolver();
		}

		#endregion

		#region Construction...

		/// <summary>
		/// Only stores the settings; logging on to the company happens later, inside Process.
		/// </summary>
		public PushDataInterop(TransformDefinition transformDef, SystemConnectorDTO system, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
		{
			_testMode = testMode;
			_transformDef = transformDef;
			_errAction = errAction;
			_updateOperation = updateOperation;
			_system = system;
		}

		#endregion

		#region ITransformProcess Members...

		public void Process(TransactionIterator iterator, ITransformAuditController auditController)
		{
			ISage200Import import = null;
			// Starts false so that the finally block shuts the report queue down only when it was
			// started for a print job.
			bool isPrintJob = false;

			try
			{
				import = CreateImportObject();

				isPrintJob = import.IsPrintJob;
				if (isPrintJob)
				{
					ReportQueueManager.Start();
				}

				OpenCompany(_system);
				// The wrapper is not disposed in this method; it is passed to the import through
				// Initialise.
				var sageWrapper = new Sage200APIWrapper(_sageLogon.Application, _transformDef.TransformId, auditController, _testMode);

				import.Initialise(_transformDef.TransformId, iterator, _updateOperation, _errAction, sageWrapper);
				import.CreateTransactions();

			}
			finally
			{
				// The import is disposed before CloseCompany, so its disposal runs while the Sage
				// session is still open; imports that are not IDisposable are simply dropped.
				if (import != null)
				{
					if (import is IDisposable)
					{
						((IDisposable)import).Dispose();
						import = null;
					}
				}
				CloseCompany();

				if (isPrintJob)
				{
					ReportQueueManager.Shutdown();
				}
			}
		}

		#endregion

		#region IDisposable Members...

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Destructors...

		~PushDataInterop()
		{
			Dispose(false);
		}

		#endregion

		#region Implementation - Managed Code...

		/// <summary>
		/// Maps the transaction type option to an import. The text must parse as an int that is a
		/// defined Sage200ImportType: "101" gives ePCAdjustment, while "abc" or "3" fail here with
		/// a FormatException.
		/// </summary>
		private ISage200Import CreateImportObject()
		{
			var transId = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			var importType = 0;

			if (!int.TryParse(transId, out importType) || !Enum.IsDefined(typeof(Sage200ImportType), (Sage200ImportType)importType))
			{
				throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, transId, _transformDef.TransformId));
			}

			// A defined value that has no case, such as 53 (eSOAllocate), reaches default and
			// fails with the same FormatException.
			switch ((Sage200ImportType)importType)
			{
				case Sage200ImportType.eNLManualEntry:
					{
						return new NLManualEntry();
					}

				case Sage200ImportType.eNLCashEntry:
					{
						return new NLCashEntry();
					}

				case Sage200ImportType.eCBGroupedTransaction:
					{
						return new CBGroupedTransaction();
					}

				case Sage200ImportType.eSLCustomer:
					{
						return new SLCustomer();
					}

				case Sage200ImportType.eICItem:
					{
						return new ICItem();
					}

				case Sage200ImportType.eSCAdjustment:
					{
						return new SCAdjustment();
					}

				case Sage200ImportType.eSCTransfer:
					{
						return new SCStockTransfer();
					}

				case Sage200ImportType.ePBSellPricing:
					{
						return new PBSellingPrice();
					}

				case Sage200ImportType.eSOOrder:
					{
						return new SOPSalesOrder();
					}

				case Sage200ImportType.eSODespatch:
					{
						return new SOPOrderDespatchReturn();
					}

				case Sage200ImportType.eSOInvoicePrintPost:
					{
						return new SOPPrintPostInvoice();
					}

				case Sage200ImportType.eSOPrintDespatchNote:
					{
						return new SOPPrintDespatchNote();
					}

				case Sage200ImportType.eSOPPrintPickingList:
					{
						return new SOPPrintPickList();
					}

				case Sage200ImportType.eSOPPrintOrdAck:
					{
						return new SOPPrintOrderAcknowledgment();
					}

				case Sage200ImportType.eSOPDeliveryAddress:
					{
						return new SOPDeliveryAddress();
					}

				case Sage200ImportType.eSLInvoice:
					{
						return new SLInvoice();
					}

				case Sage200ImportType.eSLReceipt:
					{
						return new SLReceipt();
					}

				case Sage200ImportType.ePLSupplier:
					{
						return new PLSupplier();
					}

				case Sage200ImportType.ePLInvoice:
					{
						return new PLInvoice();
					}

				case Sage200ImportType.ePLPayment:
					{
						return new PLPayment();
					}

				case Sage200ImportType.ePOOrder:
					{
						return new POPPurchaseOrder();
					}

				case Sage200ImportType.ePOReceiptReturn:
					{
						return new POPPurchaseReceiptReturn();
					}

				case Sage200ImportType.ePOReturn:
					{
						return new POPPurchaseReturn();
					}

				case Sage200ImportType.ePOConfirmDirectDelivery:
					{
						return new POPPurchaseReceiptConfirmDirectDelivery();
					}

				case Sage200ImportType.ePOInvoice:
					{
						return new POPPurchaseInvoice();
					}

				case Sage200ImportType.ePOPrintOrder:
					{
						return new POPPrintOrder();
					}

				case Sage200ImportType.ePBDiscount:
					{
						return new PBDiscount();
					}

				case Sage200ImportType.ePBDiscountGroup:
					{
						return new PBDiscountGroup();
					}

				case Sage200ImportType.eBillOfMaterials:
					{
						return new BOMBillOfMaterials();
					}

				case Sage200ImportType.eBOMBuild:
					{
						return new BOMBuild();
					}

				case Sage200ImportType.eTimesheet:
					{
						return new Timesheet();
					}

				case Sage200ImportType.ePCProject:
					{
						return new PCProject1();
					}

				case Sage200ImportType.ePCAdjustment:
					{
						return new PCAdjustment();
					}

				default:
					{
						throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, transId, _transformDef.TransformId));
					}
			}
		}

		/// <summary>
		/// Replaces any previous logon and connects with the system connector's settings; Process
		/// calls it after the import has been created.
		/// </summary>
		private void OpenCompany(SystemConnectorDTO system)
		{
			_sageLogon = new Sage200Logon();
			_sageLogon.Logon(system);
		}

		/// <summary>
		/// Null-guarded and clears the field, so a second call from Dispose after Process has
		/// already closed the company does nothing.
		/// </summary>
		private void CloseCompany()
		{
			if (_sageLogon != null)
			{
				_sageLogon.Close();
				_sageLogon.Dispose();
				_sageLogon = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Dispose of managed resources here...
				CloseCompany();
			}
		}

		#endregion
	}

	#region Global Enums...

	internal enum ReplySuccess
	{
		Success,
		Exception
	}

	/// <summary>
	/// Both selection criteria enums start at 1, so 0 is not a named member.
	/// </summary>
	internal enum ReceiptSelectCriteria
	{
		PurchaseOrder = 1,
		Supplier,
		StockItem,
		Customer,
		SalesOrder
	}

	internal enum InvoiceSelectCriteria
	{
		PurchaseOrder = 1,
		Supplier,
		StockItem,
		Customer,
		SalesOrder
	}

	public enum POPDirectDeliverySelectBy
	{
		SalesOrder,
		PurchaseOrder
	}

	internal enum DiscountClass
	{
		ProductGroup = 1,
		StockItem
	}

	internal enum SOPPrintPostDocumentType
	{
		SOPOrder,
		SOPInvoice,
		SOPReturn,
		SOPCreditNote
	}

	#endregion

	#region Sage 200 Import Type...

	/// <summary>
	/// Each group starts at its own base, such as 1, 10 or 100, and later members count up from it:
	/// ePOInvoice is 64 and eTimesheet is 92. These numbers are what the transform option holds, so
	/// changing a member's value changes which import an existing option selects.
	/// </summary>
	[TypeConverter(typeof(Sage200ResourceConverter))]
	public enum Sage200ImportType
	{
		// Nominal Ledger...
		eNLManualEntry = 1,
		eNLCashEntry,

		// Sales Ledger...
		eSLCustomer = 10,
		eSLInvoice,
		eSLReceipt,

		// Purchase Ledger...
		ePLSupplier = 20,
		ePLInvoice,
		ePLPayment,

		// Inventory Control...
		eICItem = 30,
		eSCAdjustment,
		eSCTransfer,

		// Pricing & Bill Rules...
		ePBSellPricing = 40,
		ePBDiscount,
		ePBDiscountGroup,

		// Sales Order Processing...
		eSOOrder = 50,
		eSODespatch,
		eSOInvoicePrintPost,
		eSOAllocate,
		eSOPrintDespatchNote,
		eSOPPrintPickingList,
		eSOPDeliveryAddress,
		eSOPPrintOrdAck,

		// Purchase Order Processing...
		ePOOrder = 60,
		ePOReceiptReturn,
		ePOReturn,
		ePOConfirmDirectDelivery,
		ePOInvoice,
		ePOPrintOrder,

		eCBGroupedTransaction = 80,

		eBillOfMaterials = 90,
		eBOMBuild,
		eTimesheet,
		ePCProject = 100,
		ePCAdjustment
	}

	#endregion
}

/*
 * Prints and optionally posts Sage 200 sales documents. PrintPostSOPDocument first turns the
 * document number into a list; a comma-separated list must be orders for one customer with
 * consolidated billing. It then runs PrintInvoiceDocument to lock the orders, prepare invoices and
 * print or export their layouts. If posting is requested, it locks the first document, posts it
 * through SOPPostInvCredCoordinator and runs the posted-invoices report. Consolidated batches
 * reach into a private field and a private method of SOPPrintInvCredCoordinator by reflection. The
 * returned number comes from the print step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting.Common;
using Sage.Accounting.SOP;
using Sage.Accounting.SOP.Views;
using Sage.Common.Collections.Generic;
using Sage.Common.Data;
using Sage.Common.ExceptionHandling;
using Sage.Common.Syscon;
using Sage.ObjectStore;
using Sage.Reporting.Engine.Integration;
using Sage.Utils.Engine;
using Sage.Utils.Engine.Reporting;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintPostInvoiceCoordinator
    {

        /// <summary>
        /// Report file and catalogue used for the post report that runs after PostInvoiceCredits.
        /// </summary>
        private const string INVC_POST_RPT = @"Reports\\SOP\\SOP Posted Invoices and Credit Notes Report.report";
        private const string INVC_POST_CATALOG = "SOP_POSTINGS_5303";

        #region Methods

        public static string PrintPostSOPDocument(TransformAuditThunker auditController,
            string transformId, SOPPrintPostDocumentType documentType, string documentNumber, DateTime invCrdDate,
            string invoiceLayout, bool printInvoice, string printerName, string printFileName, bool postInvoice, 
            bool printPostReport, string printPostReportFileName)
        {
            string invNo = string.Empty;            

            SOPPostInvCredCoordinator coord = new SOPPostInvCredCoordinator();
            // Validates the number list before either coordinator is used. An empty list or an
            // invalid consolidated batch throws here.
            List<string> orderNumbers = CheckDocumentNumberRange(documentNumber);

            try
            {
                //Print Invoice/Order
                if (postInvoice || printInvoice || !string.IsNullOrEmpty(printFileName))
                {
                    // Also runs when only posting is requested, so the invoice is prepared before
                    // posting. With postInvoice true, printInvoice false and no export file,
                    // invoices are prepared but PrintInvoiceDocument skips RunReport.
                    invNo = PrintInvoiceDocument(auditController, transformId, documentType, orderNumbers, invCrdDate,
                        invoiceLayout, printInvoice, printFileName, printerName);
                }

                //Post Invoice
                if (postInvoice)
                {
                    // Posting selects only the first document number. RetrieveDocument throws if
                    // that document does not exist.
                    string documentId = orderNumbers[0];
                    var doc = RetrieveDocument(documentType, documentId);
                    // The application lock is held across both posting and the post report. The
                    // using block releases it even if posting throws.
                    using (Sage.Accounting.Application.Lock(doc))
                    {
                        coord.SelectorType = TranslatePostDocSelector(documentType);
                        coord.SingleDocumentNo = documentId;
                        coord.PopulateInvoiceCreditItems();
                        coord.PostInvoiceCredits();

                        //Print Post Report
                        ReportQueueManager.RunReport(new ReportRequest
                        {
                            ReportFileName = INVC_POST_RPT,
                            ReportCatalogue = INVC_POST_CATALOG,
                            TransientData = coord.InvoiceCreditItems,
                            ExportFilePath = printPostReportFileName,
                            Print = printPostReport,
                            PrinterName = printerName,
                            AuditController = auditController,
                            TransformId = transformId
                        });
                    }
                }

                // invNo is empty when none of print, export or post was requested.
                return invNo;
            }
            finally
            {
                // The post coordinator is disposed whether printing or posting succeeded or threw.
                coord.Dispose();
                coord = null;
            }
        }

        /// <summary>
        /// Orders and returns are filtered by an order range whose start and end are both the first
        /// number. Other types use SingleInvoiceNumber, and that number also becomes the initial
        /// result.
        /// </summary>
        public static string PrintInvoiceDocument(TransformAuditThunker auditController,
            string transformId, SOPPrintPostDocumentType documentType, List<string> documentNumbers, DateTime invCrdDate,
            string invoiceLayout, bool printInvoice, string printFileName, string printerName)
        {
            string result = string.Empty;
            bool consolidatedOrder = false;
            string orderNumber = documentNumbers[0];

            var coord = new SOPPrintInvCredCoordinator();
            try
            {
                coord.ClearCriteria();

                if (documentType == SOPPrintPostDocumentType.SOPOrder || documentType == SOPPrintPostDocumentType.SOPReturn)
                {                    
                    coord.OrderNumberFrom = orderNumber;
                    coord.OrderNumberTo = orderNumber;

                    // More than one number marks a consolidated batch, but only for orders and
                    // returns. For other types the extra numbers are ignored.
                    consolidatedOrder = documentNumbers.Count > 1;
                }
                else
                {
                    coord.SingleInvoiceNumber = orderNumber;
                    result = orderNumber;
                }
                                
                // Only invoices and orders print invoices here. For example, SOPReturn and
                // SOPCreditNote both give false.
                coord.DoPrintInvoices = documentType == SOPPrintPostDocumentType.SOPInvoice ||
                    documentType == SOPPrintPostDocumentType.SOPOrder;

                //Invoice date
                coord.InvoiceCreditDate = invCrdDate;
                // Filters are applied after the criteria and date are set. The extra orders are
                // added afterwards, straight into the coordinator's private order collection.
                coord.ApplyFilters();

                //Add Child Orders
                if (consolidatedOrder)
                {
                    var otherOrders = new List<string>(documentNumbers);
                    otherOrders.RemoveAt(0); // Remove the primary order
                    AddOtherOrdersIntoFilterList(coord, otherOrders);
                }

                // If nothing matches the filter, nothing is locked or prepared. The result stays
                // as set above, which is empty for orders and returns.
                if (!coord.FilteredOrderList.IsEmpty)
                {                    
                    //-- lock orders
                    foreach (SOPOrderItemView orderView in coord.FilteredOrderList)
                    {
                        // Creates one concurrency lock per filtered order, keyed by its
                        // SOPOrderReturn id and carrying its number, date, account and value.
                        // Lock() below takes them all together. If any lock fails,
                        // AllEntriesAreLocked is false and an import exception naming the first
                        // number is thrown.
                        ConcurrencyLockKey key = new ConcurrencyLockKey("SOPOrder", orderView.SOPOrderReturn.ToString());
                        ConcurrencyLock orderLock = coord.LockingCoordinator.CreateConcurrencyLock(key);
                        orderLock.AddFieldValue(orderView.DocumentNo);
                        orderLock.AddFieldValue(orderView.DocumentDate.ToShortDateString());
                        orderLock.AddFieldValue(orderView.AccountReference);
                        orderLock.AddFieldValue(orderView.AccountName);
                        orderLock.AddFieldValue(orderView.DocumentValue.ToString());
                    }

                    coord.LockingCoordinator.Lock();

                    if (coord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        // Consolidated batches run the private PopulatePrintItems by reflection
                        // instead of PrepareInvoiceCreditsToPrint(false).
                        if (consolidatedOrder)
                        {
                            InvokePopulate(coord);
                        }
                        else
                        {
                            coord.PrepareInvoiceCreditsToPrint(false);
                        }
                       
                        if (!coord.PreparedItems.IsEmpty)
                        {
                            // result is overwritten for each prepared item, so when there are
                            // several items the last number is returned.
                            foreach (SOPInvCredPreparedItem item in coord.PreparedItems)
                            {
                                result = item.InvoiceCreditNo;
                                if (printInvoice || !string.IsNullOrEmpty(printFileName))
                                {
                                    // When no layout is passed, the first item's layout version
                                    // name fills invoiceLayout. For example, the name "Invoice"
                                    // gives Layouts\Invoice.layout. Later items reuse that path
                                    // because the parameter is no longer empty.
                                    if (string.IsNullOrEmpty(invoiceLayout))
                                    {
                                        invoiceLayout = string.Format(@"Layouts\{0}.layout",
                                            RetrieveLayout(item.SYSDocumentLayoutVersionID).Name);
                                    }

                                    //Criteria
                                    var reportCriteria = new Dictionary<string, object>();
                                    // Sets FROM and TO to the same type and number, so the report
                                    // covers exactly this one invoice or credit note.
                                    reportCriteria.Add("UseAlternativeLayout", "All");
                                    reportCriteria.Add("SOPInvoiceCreditTypeID_FROM", item.InvoiceCreditType);
                                    reportCriteria.Add("SOPInvoiceCreditTypeID_TO", item.InvoiceCreditType);
                                    reportCriteria.Add("InvoiceCreditNo_FROM", item.InvoiceCreditNo);
                                    reportCriteria.Add("InvoiceCreditNo_TO", item.InvoiceCreditNo);

                                    //Print Invoice
                                    ReportQueueManager.RunReport(
                                        new ReportRequest
                                            {
                                                ReportFileName = invoiceLayout,
                                                Criteria = reportCriteria,
                                                ExportFilePath = printFileName,
                                                Print = printInvoice,
                                                PrinterName = printerName,
                                                AuditController = auditController,
                                                TransformId = transformId
                                            });
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_POST_INVC_LOCK_ERR, documentNumbers[0]));
                    }
                }

                return result;
            }
            finally
            {
                if (coord != null)
                {
                    // Locks are cleared only when every entry was locked.
                    if (coord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        coord.LockingCoordinator.Clear();
                    }
                    coord.Dispose();
                    coord = null;
                }
            }
        }

        /// <summary>
        /// Scans all layout versions in turn and returns the first whose id matches, or null if
        /// none does.
        /// </summary>
        private static SYSDocumentLayoutVersion RetrieveLayout(DbKey layoutId)
        {
            var versions = new SYSDocumentLayoutVersions();

            foreach (SYSDocumentLayoutVersion item in versions)
            {
                if (item.SYSDocumentLayoutVersionID == layoutId)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a document by DocumentNo in the collection for its type, returning the first match
        /// or throwing. Invoices and credit notes share the SOPInvoiceCredits collection.
        /// </summary>
        private static PersistentObject RetrieveDocument(SOPPrintPostDocumentType documentType, string documentNumber)
        {
            PersistentObjectCollection list = null;
            string filterField = string.Empty;
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    list = new SOPOrders();
                    filterField = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPReturn:
                    list = new SOPReturns();
                    filterField = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPInvoice:
                case SOPPrintPostDocumentType.SOPCreditNote:
                    list = new SOPInvoiceCredits();
                    filterField = "DocumentNo";
                    break;
            }

            list.Query.Filters.Add(new Filter(filterField, documentNumber));

            var result = list.First as PersistentObject;
            if (result != null)
                return result;

            throw new Exception(string.Format("Document [{0}] does not exist.", documentNumber));
        }


        /// <summary>
        /// Maps each of the four document types to a post selector. Any other value throws.
        /// </summary>
        private static SOPPostInvCredSelectorTypeEnum TranslatePostDocSelector(SOPPrintPostDocumentType documentType)
        {
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    return SOPPostInvCredSelectorTypeEnum.Order;
                case SOPPrintPostDocumentType.SOPReturn:
                    return SOPPostInvCredSelectorTypeEnum.Returns;
                case SOPPrintPostDocumentType.SOPCreditNote:
                    return SOPPostInvCredSelectorTypeEnum.NonRegularCreditNote;
                case SOPPrintPostDocumentType.SOPInvoice:
                    return SOPPostInvCredSelectorTypeEnum.SOPInvoiceFull;
            }

            throw new Exception(string.Format("Cannot translate document type [{0}].", documentType));
        }

        /// <summary>
        /// Calls the coordinator's non-public PopulatePrintItems. If no such method is found,
        /// nothing happens. Invoke wraps the method's own exceptions, so the inner exception is
        /// rethrown to surface the real error.
        /// </summary>
        private static void InvokePopulate(SOPPrintInvCredCoordinator coord)
        {
            try
            {
                string methodName = "PopulatePrintItems";
                MethodInfo mi = coord.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
                if (mi != null)
                {
                    mi.Invoke(coord, null);
                }
            }
            catch(Exception ex)
            {
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }

        /// <summary>
        /// Reads the private field _oSOPOrderReturnItems, whose Value is an SOPOrderItems
        /// collection, and appends each extra order to it. If the field is not found, the extra
        /// orders are not added and no error is raised.
        /// </summary>
        private static void AddOtherOrdersIntoFilterList(SOPPrintInvCredCoordinator coord, List<string> otherOrderNumbers)
        {
            var others = GetOrders(otherOrderNumbers);

            string filterName = "_oSOPOrderReturnItems";
            FieldInfo fi = coord.GetType().GetField(filterName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null)
            {
                var orderItemField = (Field)fi.GetValue(coord);
                var orderItems = (SOPOrderItems)orderItemField.Value;
                
                foreach (SOPOrderItemView orderView in others)
                {
                    orderItems.Add(orderView);
                } 
            }
        }

        private static List<string> CheckDocumentNumberRange(string documentNumber)
        {
            // Splits on commas and drops empty entries without trimming. For example, "SO1,,SO2"
            // gives ["SO1","SO2"], while "SO1, SO2" gives ["SO1"," SO2"].
            var documentNumbers = documentNumber.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (documentNumbers.Count == 0)
            {
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_INVOICE_NO_DOCUMENTS);
            }

            // A single number is returned without any lookup.
            if (documentNumbers.Count == 1)
            {
                return documentNumbers;
            }

            //check that all orders can be grouped i.e they have the same account code and Consolidated Billing is ticked
            string accountCode = string.Empty;
            // i marks the first order in query result order, which may differ from the input
            // order. That order must have consolidated billing, and each later order must share
            // the previous order's account, so all orders share one account. Numbers that match no
            // order are not reported here.
            int i = 0;
            foreach (SOPOrderItem item in GetOrders(documentNumbers))
            {
                if (i == 0)
                {
                    if (!Convert.ToBoolean(item.ConsolidatedBilling))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_NOT_ENABLED, item.AccountReference));
                    }
                }
                else
                {
                    if (accountCode != item.AccountReference)
                    {
                         throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_DIFF_CUST, documentNumber));
                    }
                }
                accountCode = item.AccountReference;
                i++;
            }
            return documentNumbers;
        }

        /// <summary>
        /// Builds a DocumentNo IN filter, doubling any single quotes. For example, ["SO1","O'B"]
        /// gives DocumentNo IN ('SO1','O''B'). Find then loads the matching orders.
        /// </summary>
        private static SOPOrderItems GetOrders(List<string> orderNumbers)
        {
            SOPOrderItems collect = new SOPOrderItems();
            StringBuilder sb = new StringBuilder();

            sb.Append("DocumentNo IN (");
            int cnt = orderNumbers.Count;
            for (int i = 0; i < cnt; i++)
            {
                sb.Append("'" + orderNumbers[i].Replace("'", "''") + "'");
                if (i != cnt - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append(")");

            collect.Query.FilterText = sb.ToString();
            collect.Find();

            return collect;
        }
        #endregion

    }
}

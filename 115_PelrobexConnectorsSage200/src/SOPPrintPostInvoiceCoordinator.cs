/*
 * Prints and posts Sage 200 sales order, return, invoice and credit note documents, taking one
 * number or a comma-separated list of order numbers. PrintPostSOPDocument first validates the
 * list, then, when asked to print, export or post, passes it to PrintInvoiceDocument, which locks
 * the matching orders and prepares invoices or credits through SOPPrintInvCredCoordinator. Posting
 * then runs on the first number only, under an application lock on that document, and is followed
 * by a posted-items report. Several orders are merged into one print run by writing into
 * non-public members of the print coordinator through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Sage.ObjectStore;
using Sage.MMS.SAA.Client;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.SOP;
using Sage.Accounting.PersistentObjects;
using Sage.Accounting.Exceptions.Financials;
using Sage.Common.Data;

namespace Pelrobex.Connectors.Sage200 {
    /// <summary>
    /// Stateless holder of static methods; each call creates and disposes its own Sage
    /// coordinators.
    /// </summary>
    internal class SOPPrintPostInvoiceCoordinator
    {
        #region Constants

        /// <summary>
        /// Report definition and catalogue used for the report run after posting, fed with the
        /// posted items.
        /// </summary>
        private const string INVC_POST_RPT = @"Reports\\SOP\\SOP Posted Invoices and Credit Notes Report.report";
        private const string INVC_POST_CATALOG = "SOP_POSTINGS_5303";

        #endregion

        /// <summary>
        /// Prints and/or Posts the given document.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <param name="documentNumber">The document number.</param>
        /// <param name="invCrdDate">This is the earlist date for which the 
        /// printed documents will be posted</param>
        /// <param name="invoiceLayout">The layout to use. Use an empty string for the same layout to be used</param>
        /// <param name="printInvoice">Whether the invoice should be printed.</param>
        /// <param name="printerName">The printer name.</param>
        /// <param name="printFileName">The file where the invoice will be printed.</param>
        /// <param name="postInvoice">Whether the invoice will be posted.</param>
        /// <param name="printPostReport">Whether Post Print report should be printed.</param>
        /// <param name="printPostReportFileName">The file where the report will be printed.</param>
        public static string PrintPostSOPDocument(
            SOPPrintPostDocumentType documentType,
            string documentNumber,
            DateTime invCrdDate,
            string invoiceLayout,
            bool printInvoice, 
            string printerName,
            string printFileName,
            bool postInvoice, 
            bool printPostReport,
            string printPostReportFileName)
        {
            // Stays empty when nothing is printed, exported or posted, because the print step
            // below is skipped.
            string numbers = string.Empty;
            SOPPostInvCredCoordinator postCoord = new SOPPostInvCredCoordinator();
            // Runs before the try block, so an empty or invalid list throws before any coordinator
            // work begins.
            List<string> documentNumbers = CheckDocumentNumberRange(documentNumber);

            try
            {
                // The print step also runs when only posting is asked for, since it prepares the
                // invoices or credits that posting picks up; with printInvoice false and no file
                // name it runs no report.
                if (postInvoice || printInvoice || ! string.IsNullOrEmpty(printFileName))
                    numbers = PrintInvoiceDocument(
                        documentType,
                        documentNumbers,
                        invCrdDate,
                        invoiceLayout,
                        printInvoice,
                        printFileName,
                        printerName);

                if (postInvoice)
                {
                    // Only the first number is posted, even when several orders were combined for
                    // printing.
                    string documentNo = documentNumbers[0];
                    PersistentObject document = RetrieveDocument(documentType, documentNo);
                    using (Sage.Accounting.Application.Lock(document))
                    {
                        // Selector and document number must be set before
                        // PopulateInvoiceCreditItems, which fills InvoiceCreditItems from them;
                        // PostInvoiceCredits then posts those items, and the report reuses them.
                        postCoord.SelectorType = TranslatePostDocSelector(documentType);
                        postCoord.SingleDocumentNo = documentNo;
                        postCoord.PopulateInvoiceCreditItems();
                        postCoord.PostInvoiceCredits();

                        ReportRequest reportRequest = new ReportRequest();
                        reportRequest.ReportFileName = INVC_POST_RPT;
                        reportRequest.ReportCatalogue = INVC_POST_CATALOG;
                        reportRequest.TransientData = postCoord.InvoiceCreditItems;
                        reportRequest.ExportFilePath = printPostReportFileName;
                        reportRequest.Print = printPostReport;
                        reportRequest.PrinterName = printerName;
                        ReportQueueManager.RunReport(reportRequest);
                    }
                }
                return numbers;
            }
            finally 
            {
                // Disposed whether posting succeeds or throws.
                postCoord.Dispose();
                postCoord = null;
            }
        }

        /// <summary>
        /// Sets up the print coordinator for the given documents, locks the filtered orders and
        /// prepares invoices or credits, printing or exporting each prepared item when asked.
        /// Returns the last prepared invoice or credit number. For invoice or credit note types it
        /// falls back to the given number, and for orders that match nothing it returns an empty
        /// string.
        /// </summary>
        public static string PrintInvoiceDocument(
            SOPPrintPostDocumentType documentType,
            List<string> documentNumbers,
            DateTime invCrdDate,
            string invoiceLayout,
            bool printInvoice,
            string printFileName,
            string printerName)
        {
            string invoiceCreditNo = string.Empty;
            bool multipleOrders = false;
            string documentNumber = documentNumbers[0];
            SOPPrintInvCredCoordinator coord = new SOPPrintInvCredCoordinator();
            try
            {
                coord.ClearCriteria();
                // Orders and returns are filtered by an order range from the first number to the
                // first number; the other numbers are added after ApplyFilters. Only these types
                // can set multipleOrders.
                if (documentType == SOPPrintPostDocumentType.SOPOrder || documentType == SOPPrintPostDocumentType.SOPReturn)
                {
                    coord.OrderNumberFrom = documentNumber;
                    coord.OrderNumberTo = documentNumber;
                    multipleOrders = documentNumbers.Count > 1;
                }
                else
                {
                    coord.SingleInvoiceNumber = documentNumber;
                    invoiceCreditNo = documentNumber;
                }
                // True for invoices and orders, false for returns and credit notes.
                coord.DoPrintInvoices = (documentType == SOPPrintPostDocumentType.SOPInvoice || documentType == SOPPrintPostDocumentType.SOPOrder);
                coord.InvoiceCreditDate = invCrdDate;
                coord.ApplyFilters();

                // Must follow ApplyFilters, which fills the list that the extra orders are
                // appended to; otherwise the filter could replace them.
                if (multipleOrders)
                {
                    List<string> otherOrderNumbers = new List<string>(documentNumbers);
                    otherOrderNumbers.RemoveAt(0);
                    AddOtherOrdersIntoFilterList(coord, otherOrderNumbers);
                }

                if (!coord.FilteredOrderList.IsEmpty)
                {
                    foreach (Sage.Accounting.SOP.Views.SOPOrderItemView orderItem in coord.FilteredOrderList)
                    {
                        // One lock per filtered order, keyed on the order's id; the added field
                        // values describe the locked order.
                        ConcurrencyLockKey uniqueKey = new ConcurrencyLockKey("SOPOrder", orderItem.SOPOrderReturn.ToString());
                        ConcurrencyLock theLock = coord.LockingCoordinator.CreateConcurrencyLock(uniqueKey);
                        theLock.AddFieldValue(orderItem.DocumentNo);
                        theLock.AddFieldValue(orderItem.DocumentDate.ToShortDateString());
                        theLock.AddFieldValue(orderItem.AccountReference);
                        theLock.AddFieldValue(orderItem.AccountName);
                        theLock.AddFieldValue(orderItem.DocumentValue.ToString());
                    }
                    coord.LockingCoordinator.Lock();

                    // Locking covers every filtered order together; if any one fails, nothing is
                    // prepared and the exception names only the first number.
                    if (coord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        // A single order uses the public preparation call; merged orders need the
                        // non-public PopulatePrintItems so that the added orders are included.
                        if (!multipleOrders)
                        {
                            coord.PrepareInvoiceCreditsToPrint(false);
                        }
                        else
                        {
                            InvokePopulate(coord);
                        }

                        if (!coord.PreparedItems.IsEmpty)
                        {
                            foreach (SOPInvCredPreparedItem item in coord.PreparedItems)
                            {
                                // Overwritten on each pass, so the method returns the number of
                                // the last prepared item.
                                invoiceCreditNo = item.InvoiceCreditNo;
                                if (printInvoice || ! string.IsNullOrEmpty(printFileName))
                                {
                                    // An empty layout is resolved once, from the first printed
                                    // item's layout version. For example, a version named Invoice
                                    // gives Layouts\Invoice.layout, and later items reuse that
                                    // path because the parameter itself is overwritten.
                                    if (string.IsNullOrEmpty(invoiceLayout))
                                        invoiceLayout = string.Format(
                                            @"Layouts\{0}.layout",
                                            RetrieveLayout(item.SYSDocumentLayoutVersionID).Name);

                                    // From and to bounds set to the same type and number limit
                                    // each report run to exactly this one document.
                                    Dictionary<string, object> criteria = new Dictionary<string, object>();
                                    criteria.Add("UseAlternativeLayout", "All");
                                    criteria.Add("SOPInvoiceCreditTypeID_FROM", item.InvoiceCreditType);
                                    criteria.Add("SOPInvoiceCreditTypeID_TO", item.InvoiceCreditType);
                                    criteria.Add("InvoiceCreditNo_FROM", item.InvoiceCreditNo);
                                    criteria.Add("InvoiceCreditNo_TO", item.InvoiceCreditNo);

                                    ReportRequest reportRequest = new ReportRequest();
                                    reportRequest.ReportFileName = invoiceLayout;
                                    reportRequest.Criteria = criteria;
                                    reportRequest.ExportFilePath = printFileName;
                                    reportRequest.Print = printInvoice;
                                    reportRequest.PrinterName = printerName;
                                    ReportQueueManager.RunReport(reportRequest);
                                }

                            }
                        }
                    }
                    else 
                    {
                        // Couldn't get the lock
                        throw new Sage200ImportException(
                            string.Format(Sage200Rsrc.SOP_PRINT_POST_INVC_LOCK_ERR, documentNumbers[0]));
                    }
                }
                return invoiceCreditNo;
            }
            finally 
            {
                if (coord != null)
                {
                    // Locks are released only when all were taken; a partial lock leaves Clear
                    // uncalled here.
                    if (coord.LockingCoordinator.AllEntriesAreLocked)
                        coord.LockingCoordinator.Clear();

                    coord.Dispose();
                    coord = null;
                }
            }
        }


        /// <summary>
        /// Walks every document layout version and returns the first whose id equals layoutId, or
        /// null when none match.
        /// </summary>
        private static SYSDocumentLayoutVersion RetrieveLayout(DbKey layoutId)
        {
            SYSDocumentLayoutVersions layouts = new SYSDocumentLayoutVersions();
            foreach (SYSDocumentLayoutVersion layout in layouts)
            {
                if (layout.SYSDocumentLayoutVersionID == layoutId)
                    return layout;
            }
            return null;
        }

        /// <summary>
        /// Loads the order, return, invoice or credit note whose DocumentNo matches, so that
        /// posting can lock it. Throws when no record matches.
        /// </summary>
        private static PersistentObject RetrieveDocument(SOPPrintPostDocumentType documentType, string documentNumber)
        {
            PersistentObjectCollection docs = null;
            string keyFieldName = string.Empty;

            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    docs = new SOPOrders();
                    keyFieldName = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPReturn:
                    docs = new SOPReturns();
                    keyFieldName = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPInvoice:
                case SOPPrintPostDocumentType.SOPCreditNote:
                    docs = new SOPInvoiceCredits();
                    keyFieldName = "DocumentNo";
                    break;
            }

            // Invoices and credit notes share one collection, so for these two types the filter
            // matches on number alone.
            docs.Query.Filters.Add(new Filter(keyFieldName, documentNumber));

            PersistentObject doc = docs.First as PersistentObject;
            if (doc != null)
                return doc;
            else
                throw new Exception(string.Format("Document [{0}] does not exist.", documentNumber));
        }


        /// <summary>
        /// Maps the print/post document type to the posting coordinator's selector; any other value
        /// throws.
        /// </summary>
        private static SOPPostInvCredSelectorTypeEnum 
        TranslatePostDocSelector(SOPPrintPostDocumentType documentType)
        {
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    return SOPPostInvCredSelectorTypeEnum.ORDER;
                case SOPPrintPostDocumentType.SOPReturn:
                    return SOPPostInvCredSelectorTypeEnum.RETURN;
                case SOPPrintPostDocumentType.SOPCreditNote:
                    return SOPPostInvCredSelectorTypeEnum.CN;
                case SOPPrintPostDocumentType.SOPInvoice:
                    return SOPPostInvCredSelectorTypeEnum.INV;
                default:
                    throw new Exception(string.Format("Cannot translate document type [{0}].", documentType));
            }

        }


        /// <summary>
        /// This calls the PopulatePrintItems in the event one wants to print multiple invoices
        /// </summary>
        /// <param name="coord"></param>
        private static void InvokePopulate(SOPPrintInvCredCoordinator coord)
        {
            // Looks up a non-public instance method by name; if it is not found the call silently
            // does nothing and no merged items are prepared.
            try
            {
                const string methodName = "PopulatePrintItems";
                MethodInfo method = coord.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(coord, null);
            }
            catch (Exception ex)
            {
                // Reflection wraps the method's own exception in TargetInvocationException, so the
                // inner exception is rethrown to show callers the real error.
                if (ex.InnerException != null)
                    throw ex.InnerException;
                else
                    throw;
            }
        }

        /// <summary>
        /// Adds the additional order numbers to the list of orders to print to the print coordinator
        /// </summary>
        private static void AddOtherOrdersIntoFilterList(SOPPrintInvCredCoordinator coord, List<string> otherOrderNumbers)
        {
            // Reads the coordinator's non-public order list, held inside a Field wrapper, and
            // appends the extra orders so that locking and preparing treat them as one batch. If
            // the field is not found, nothing is added.
            SOPOrderItems otherOrders = GetOrders(otherOrderNumbers);

            const string fieldName = "_oSOPOrderReturnItems";
            FieldInfo orderItemsField = coord.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (orderItemsField != null)
            {
                Field field = (Field) orderItemsField.GetValue(coord);
                SOPOrderItems orderItems = (SOPOrderItems) field.Value;
                foreach (Sage.Accounting.SOP.Views.SOPOrderItemView otherOrder in otherOrders)
                {
                    orderItems.Add(otherOrder);
                }
            }
        }

        /// <summary>
        /// Splits on commas, dropping empty entries, so "A,,B" gives ["A","B"] and ",," throws. A
        /// single number is returned unchecked. Several numbers are looked up as orders: the first
        /// order found must have consolidated billing, and each later order must share the previous
        /// order's account reference.
        /// </summary>
        private static List<string> CheckDocumentNumberRange(string documentNumber)
        {
            List<string> documentNumbers = 
                new List<string>(documentNumber.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

            if (documentNumbers.Count == 0)
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_INVOICE_NO_DOCUMENTS);

            if (documentNumbers.Count == 1)
                return documentNumbers;

            string previousAccount = string.Empty;
            int orderCount = 0;
            foreach (Sage.Accounting.SOP.SOPOrderItem item in GetOrders(documentNumbers))
            {
                if (orderCount == 0)
                {
                    if (! Convert.ToBoolean(item.ConsolidatedBilling))
                        throw new Sage200ImportException(
                            string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_NOT_ENABLED, item.AccountReference));
                }
                else
                {
                    if (previousAccount != item.AccountReference)
                        throw new Sage200ImportException(
                            string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_DIFF_CUST, documentNumber));
                }

                previousAccount = item.AccountReference;
                orderCount++;
            }

            return documentNumbers;
        }

        /// <summary>
        /// Builds one IN filter for all numbers and doubles single quotes inside each value, so
        /// ["A","O'1"] becomes DocumentNo IN ('A','O''1'); a null entry becomes ''. Find then loads
        /// the matching order items.
        /// </summary>
        private static SOPOrderItems GetOrders(List<string> orderNumbers)
        {
            SOPOrderItems coll = new SOPOrderItems();

            StringBuilder filter = new StringBuilder();
            filter.Append("DocumentNo IN (");

            int count = orderNumbers.Count;
            for (int i = 0; i < count; i++)
            {
                filter.Append("'" + (orderNumbers[i] ?? string.Empty).Replace("'", "''") + "'");
                if (i != count - 1)
                    filter.Append(",");
            }
            filter.Append(")");

            coll.Query.FilterText = filter.ToString();

            coll.Find();
            return coll;
        }
    }
}

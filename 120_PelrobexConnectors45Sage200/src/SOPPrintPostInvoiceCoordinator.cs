/*
 * Prints and optionally posts Sage 200 sales order processing documents for a comma-separated list
 * of document numbers. PrintPostSOPDocument splits and checks the list, then calls
 * PrintInvoiceDocument. That method filters the print coordinator to the first number, plus any
 * further orders added into its private order list by reflection. It then locks every filtered
 * order, prepares invoice/credit items and runs one report per item. When posting is requested,
 * the first document is reloaded, locked, posted through the post coordinator, and a posting
 * report runs over the posted items. Both coordinators are disposed in finally blocks.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
    using Sage.Accounting.Common;
    using Sage.Accounting.PersistentObjects;
    using Sage.Accounting.SOP;
    using Sage.Accounting.SOP.Views;
    using Sage.Common.Collections.Generic;
    using Sage.Common.Data;
    using Sage.ObjectStore;

    internal class SOPPrintPostInvoiceCoordinator
    {
        /// <summary>
        /// Returns the invoice/credit number found by the print step, or an empty string when that
        /// step is skipped. Posting is limited to the first document number only.
        /// </summary>
        public static string PrintPostSOPDocument(SOPPrintPostDocumentType documentType, string documentNumber, DateTime invCrdDate, string invoiceLayout, bool printInvoice, string printerName, string printFileName, bool postInvoice, bool printPostReport, string printPostReportFileName)
        {
            string invoiceNumber = string.Empty;
            SOPPostInvCredCoordinator postCoord = new SOPPostInvCredCoordinator();
            // Runs before the try block. It throws when the string holds no numbers, or when
            // several orders fail the consolidated-billing or same-account checks.
            List<string> documentNumbers = CheckDocumentNumberRange(documentNumber);
            try
            {
                // The print step is what prepares the invoice/credit items, so it also runs when
                // only posting is requested. With printInvoice false and no file name, it prepares
                // items but runs no report.
                if (postInvoice || printInvoice || !string.IsNullOrEmpty(printFileName))
                {
                    invoiceNumber = PrintInvoiceDocument(documentType, documentNumbers, invCrdDate, invoiceLayout, printInvoice, printFileName, printerName);
                }

                if (postInvoice)
                {
                    string documentNo = documentNumbers[0];

                    // We lock the document here which we have already locked before within the PrintInvoice call. 
                    // When the print call is made it saves the data hence the lock is released.
                    PersistentObject document = RetrieveDocument(documentType, documentNo);
                    // The lock is held across population, posting and the posting report, and is
                    // released when the using block ends.
                    using (Sage.Accounting.Application.Lock(document))
                    {
                        // The selector type and single document number must be set before
                        // PopulateInvoiceCreditItems, so that population picks just this document.
                        postCoord.SelectorType = TranslatePostDocSelector(documentType);
                        postCoord.SingleDocumentNo = documentNo;
                        postCoord.PopulateInvoiceCreditItems();

                        postCoord.PostInvoiceCredits();
                        // The posted items are passed as transient report data. The report is
                        // exported to printPostReportFileName and sent to the printer only when
                        // printPostReport is true.
                        ReportQueueManager.RunReport(
                            new ReportRequest
                                {
                                ReportFileName = SOPPrintPostInvoiceCoordinator.INVC_POST_RPT,
                                ReportCatalogue = SOPPrintPostInvoiceCoordinator.INVC_POST_CATALOG,
                                TransientData = postCoord.InvoiceCreditItems,
                                ExportFilePath = printPostReportFileName,
                                Print = printPostReport,
                                PrinterName = printerName
                                });
                    }
                }

                return invoiceNumber;
            }
            finally
            {
                // Runs on both the success and the exception path after the post coordinator is
                // created.
                postCoord.Dispose();
                postCoord = null;
            }
        }

        #region Printing logic

        /// <summary>Prints a collection of documents based on the criteria given.</summary>        
        public static string PrintInvoiceDocument(SOPPrintPostDocumentType documentType, List<string> documentNumbers, DateTime invCrdDate, string invoiceLayout, bool printInvoice, string printFileName, string printerName)
        {
            // Prepares and prints invoices/credits for the first number, or for several orders
            // together. It returns the number of the last prepared item, or the given number for
            // invoice and credit note types when nothing was prepared.
            string invoiceNumber = string.Empty;
            bool otherDocumentsAvailable = false;
            // The list is never empty here because CheckDocumentNumberRange throws on an empty
            // list.
            string documentNo = documentNumbers[0];
            SOPPrintInvCredCoordinator invCrdCoord = new SOPPrintInvCredCoordinator();

            try
            {
                invCrdCoord.ClearCriteria();
                // Orders and returns are filtered by a from/to order range set to the same first
                // number. Invoices and credit notes are filtered by a single invoice number, which
                // also becomes the provisional return value.
                if (documentType == SOPPrintPostDocumentType.SOPOrder || documentType == SOPPrintPostDocumentType.SOPReturn)
                {
                    invCrdCoord.OrderNumberFrom = documentNo;
                    invCrdCoord.OrderNumberTo = documentNo;
                    // Only orders and returns take part in multi-document handling; extra numbers
                    // for invoice types are not used in this method.
                    otherDocumentsAvailable = documentNumbers.Count > 1;
                }
                else
                {
                    invCrdCoord.SingleInvoiceNumber = documentNo;
                    invoiceNumber = documentNo;
                }

                // True for SOPInvoice and SOPOrder, false for SOPReturn and SOPCreditNote.
                invCrdCoord.DoPrintInvoices = documentType == SOPPrintPostDocumentType.SOPInvoice || documentType == SOPPrintPostDocumentType.SOPOrder;
                invCrdCoord.InvoiceCreditDate = invCrdDate;
                // The additional orders are appended after ApplyFilters, directly into the
                // coordinator's order collection.
                invCrdCoord.ApplyFilters();

                // We handle the logic that if we have multiple invoices. e.g. First check for success the invoice etc rather than process each again.
                if (otherDocumentsAvailable)
                { 
                   // A copy is used so that removing the first entry leaves the caller's list
                   // intact.
                   List<string> otherOrderNumbers = new List<string>(documentNumbers);
                   otherOrderNumbers.RemoveAt(0); // InvCrdCoord contains the first document already                 
                   AddOtherOrdersIntoFilterList(invCrdCoord, otherOrderNumbers);                    
                }

                if (!invCrdCoord.FilteredOrderList.IsEmpty)
                {
                    foreach (SOPOrderItemView invc in invCrdCoord.FilteredOrderList)
                    {
                        // One concurrency lock per filtered item, keyed on "SOPOrder" and the
                        // item's order/return id, carrying its number, date, account, name and
                        // value. The Lock call below attempts them all together.
                        ConcurrencyLockKey lockKey = new ConcurrencyLockKey("SOPOrder", invc.SOPOrderReturn.ToString());
                        ConcurrencyLock cLock = invCrdCoord.LockingCoordinator.CreateConcurrencyLock(lockKey);
                        cLock.AddFieldValue(invc.DocumentNo);
                        cLock.AddFieldValue(invc.DocumentDate.ToShortDateString());
                        cLock.AddFieldValue(invc.AccountReference);
                        cLock.AddFieldValue(invc.AccountName);
                        cLock.AddFieldValue(invc.DocumentValue.ToString());
                    }

                    invCrdCoord.LockingCoordinator.Lock();

                    // If any entry failed to lock, the lock error naming the first number is
                    // thrown. The finally block then skips Clear, because not all entries are
                    // locked.
                    if (invCrdCoord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        // A single document goes through the public
                        // PrepareInvoiceCreditsToPrint(false). Several orders go through the
                        // non-public populate method instead.
                        if (!otherDocumentsAvailable)
                        {    
                            invCrdCoord.PrepareInvoiceCreditsToPrint(false);
                        }
                        else
                        {    // We need to perform an additional step on multi-invoice
                             // i.e. It prints evey order we have added                             
                             InvokePopulate(invCrdCoord);
                        }

                        if (!invCrdCoord.PreparedItems.IsEmpty)                            
                        {
                            foreach (SOPInvCredPreparedItem item in invCrdCoord.PreparedItems)
                            {
                                // Overwritten for each item, so the method returns the number of
                                // the last prepared item.
                                invoiceNumber = item.InvoiceCreditNo;
                                if (printInvoice || !string.IsNullOrEmpty(printFileName))
                                {
                                    // When no layout is given, the first item's layout version
                                    // decides it. For a layout named X this gives
                                    // Layouts\X.layout, and later items reuse that value because
                                    // it is no longer empty.
                                    if (string.IsNullOrEmpty(invoiceLayout))
                                    {
                                        invoiceLayout = string.Format(@"Layouts\{0}.layout", RetrieveLayout(item.SYSDocumentLayoutVersionID).Name);
                                    }

                                    // FROM and TO are both set to the item's own type and number,
                                    // so each report run covers exactly that one prepared item.
                                    Dictionary<string, object> printCriteria = new Dictionary<string, object>();
                                    printCriteria.Add("UseAlternativeLayout", "All");
                                    printCriteria.Add("SOPInvoiceCreditTypeID_FROM", item.InvoiceCreditType);
                                    printCriteria.Add("SOPInvoiceCreditTypeID_TO", item.InvoiceCreditType);
                                    printCriteria.Add("InvoiceCreditNo_FROM", item.InvoiceCreditNo);
                                    printCriteria.Add("InvoiceCreditNo_TO", item.InvoiceCreditNo);

                                    ReportQueueManager.RunReport(new ReportRequest
                                    {
                                        ReportFileName = invoiceLayout,
                                        Criteria = printCriteria,
                                        ExportFilePath = printFileName,
                                        Print = printInvoice,
                                        PrinterName = printerName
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

                return invoiceNumber;
            }
            finally
            {
                if (invCrdCoord != null)
                {
                    // Entries are cleared only when every one was locked; after a partial lock the
                    // coordinator is disposed without Clear.
                    if (invCrdCoord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        invCrdCoord.LockingCoordinator.Clear();
                    }

                    invCrdCoord.Dispose();
                    invCrdCoord = null;
                }
            }
        }
    
        #endregion
        #region Utils

        /// <summary>
        /// Scans every layout version for a matching id and returns null when none matches.
        /// </summary>
        private static SYSDocumentLayoutVersion RetrieveLayout(DbKey layoutId)
        {
            SYSDocumentLayoutVersions layouts = new SYSDocumentLayoutVersions();

            foreach (SYSDocumentLayoutVersion layout in layouts)
            {
                if (layout.SYSDocumentLayoutVersionID == layoutId)
                {
                    return layout;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the first document of the given type whose DocumentNo equals the number; all
        /// handled types filter on the same field name.
        /// </summary>
        private static PersistentObject RetrieveDocument(SOPPrintPostDocumentType documentType, string documentNumber)
        {
            PersistentObjectCollection documents = null;
            string documentNumberFieldName = string.Empty;

            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    documents = new SOPOrders();
                    documentNumberFieldName = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPReturn:
                    documents = new SOPReturns();
                    documentNumberFieldName = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPInvoice:
                case SOPPrintPostDocumentType.SOPCreditNote:
                    documents = new SOPInvoiceCredits();
                    documentNumberFieldName = "DocumentNo";
                    break;
            }

            // add filter on document number
            documents.Query.Filters.Add(new Filter(documentNumberFieldName, documentNumber));

            // return the persistent object
            PersistentObject document = (PersistentObject)documents.First;
            // A document that is not found raises a general exception carrying its number.
            if (document != null)
            {
                return document;
            }

            // Throw an exception if the document does not exist.
            throw new System.Exception(string.Format("Document [{0}] does not exist.", documentNumber));
        }

        /// <summary>
        /// Maps the print/post document type onto the posting selector; any other type throws.
        /// </summary>
        private static SOPPostInvCredSelectorTypeEnum TranslatePostDocSelector(SOPPrintPostDocumentType documentType)
        {
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    return SOPPostInvCredSelectorTypeEnum.SelectOrders;
                case SOPPrintPostDocumentType.SOPReturn:
                    return SOPPostInvCredSelectorTypeEnum.SelectOrderReturns;
                case SOPPrintPostDocumentType.SOPCreditNote:
                    return SOPPostInvCredSelectorTypeEnum.SelectCreditNotes;
                case SOPPrintPostDocumentType.SOPInvoice:
                    return SOPPostInvCredSelectorTypeEnum.SelectInvoices;
                default:
                    throw new System.Exception(string.Format("Cannot translate document type [{0}].", documentType));
            }
        }

        /// <summary>
        /// Calls the coordinator's non-public instance method PopulatePrintItems by reflection, and
        /// does nothing if no such method exists.
        /// </summary>
        private static void InvokePopulate(SOPPrintInvCredCoordinator coord)
        {
            try
            {
                const string PopName = "PopulatePrintItems";
                var mi = coord.GetType().GetMethod(PopName, BindingFlags.Instance | BindingFlags.NonPublic);
                if (mi != null)
                { 
                    mi.Invoke(coord, null); 
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions raised by the invoked method in a
                // TargetInvocationException; the inner exception is rethrown so callers see the
                // original type.
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }

        /// <summary>
        /// Loads the extra orders and appends each one to the SOPOrderItems held in the
        /// coordinator's non-public field _oSOPOrderReturnItems. Nothing is added if the field is
        /// not found.
        /// </summary>
        private static void AddOtherOrdersIntoFilterList(SOPPrintInvCredCoordinator coord, List<string> otherOrderNumbers)
        {
            SOPOrderItems otherOrders = GetOrders(otherOrderNumbers);

            // We grab the collection as we can't set the value of the field using Field(string) 
            // We need to get on finding an FW method for this.
            const string FilterField = "_oSOPOrderReturnItems";
            var filterField = coord.GetType().GetField(FilterField, BindingFlags.Instance | BindingFlags.NonPublic);
            if (filterField != null)
            {
                Field result = (Field)filterField.GetValue(coord);
                SOPOrderItems filteredOrders = (SOPOrderItems)result.Value;
                foreach (SOPOrderItemView order in otherOrders)
                {
                    filteredOrders.Add(order);
                }
            }
        }

        /// <summary>
        /// Splits on commas and drops empty entries, so "A,,B" gives A and B; spaces are kept, so
        /// "A, B" gives A and " B". A single number is returned without any database lookup.
        /// </summary>
        private static List<string> CheckDocumentNumberRange(string documentNumber)
        {
            List<string> documentNumbers = new List<string>(documentNumber.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            if (documentNumbers.Count == 0)
            {
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_INVOICE_NO_DOCUMENTS);
            }

            if (documentNumbers.Count == 1)
            {
                return documentNumbers; // the caller does not check if the document exists, it's handled in printing
            }

            string documentAccount = string.Empty;
            int counter = 0;
            // Rows come back in query order, and the first row returned is the one whose
            // consolidated-billing flag is checked.
            foreach (SOPOrderItem order in GetOrders(documentNumbers))
            {
                if (counter == 0)
                {
                    if (!Convert.ToBoolean(order.ConsolidatedBilling))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_NOT_ENABLED, order.AccountReference));
                    }
                }
                else
                {
                    // Each row is compared with the previous row's account, so all rows must share
                    // the first row's account reference. For example, accounts C1, C1, C2 fail on
                    // the third row.
                    if (documentAccount != order.AccountReference)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_DIFF_CUST, documentNumber));
                    }
                }

                documentAccount = order.AccountReference;
                counter++;
            }

            return documentNumbers;
        }

        /// <summary>
        /// Builds a filter such as DocumentNo IN ('A','B'), doubling single quotes, so O'1 becomes
        /// 'O''1'. Find then runs the query into the returned collection.
        /// </summary>
        private static SOPOrderItems GetOrders(List<string> orderNumbers)
        {
            SOPOrderItems orders = new SOPOrderItems();
            
            StringBuilder criteria = new StringBuilder();
            criteria.Append("DocumentNo IN (");
            int count = orderNumbers.Count;
            for (int i = 0; i < count; i++)
            {
                criteria.Append("'" + orderNumbers[i].Replace("'", "''") + "'");
                if (i != count - 1)
                {
                    criteria.Append(",");
                }
            }

            criteria.Append(")");
            orders.Query.FilterText = criteria.ToString();
            orders.Find();

            return orders;
        }
        #endregion
        #region Private constants
        /// <summary>
        /// Report file and catalogue used for the posting report in PrintPostSOPDocument.
        /// </summary>
        private const string INVC_POST_RPT = @"Reports\\SOP\\SOP Posted Invoices and Credit Notes Report.report";
        private const string INVC_POST_CATALOG = "SOP_POSTINGS_5303";
        #endregion
    }
}

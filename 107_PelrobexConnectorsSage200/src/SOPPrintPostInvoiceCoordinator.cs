/*
 * Prints and optionally posts Sage 200 sales order processing documents. A comma-separated list of
 * document numbers is checked first. The matching orders or invoices are then locked, and their
 * invoices and credit notes are prepared and sent to the report queue. After that the first
 * document is posted and a posting report is run. PrintPostSOPDocument drives this flow, calling
 * CheckDocumentNumberRange, then PrintInvoiceDocument, then the posting coordinator. When several
 * orders go on one consolidated invoice, the printing coordinator is filtered on the first order
 * and the others are pushed into its private order list and populate step by reflection.
 */
using Sage.Accounting.Common;
using Sage.Common.Data;
using Sage.Accounting.SOP;
using Sage.Accounting.SOP.Views;
using Sage.ObjectStore;
using System;
using System.Collections.Generic;

using System.Text;
using System.Reflection;

namespace Pelrobex.Connectors.Sage200
{
    internal class SOPPrintPostInvoiceCoordinator
    {
        /// <summary>
        /// Report layout and catalogue for the posting report, which is run after a successful post
        /// with the posted items passed as transient data.
        /// </summary>
        private const string INVC_POST_RPT = "Reports\\\\SOP\\\\SOP Posted Invoices and Credit Notes Report.report";
        private const string INVC_POST_CATALOG = "SOP_POSTINGS_5303";


        /// <summary>
        /// Returns the invoice or credit note number found while printing, or an empty string when
        /// printing is skipped or nothing was prepared. Posting always reads element 0 of the
        /// parsed list, so with "100,101" only order 100 is given to the posting coordinator as its
        /// single document.
        /// </summary>
        public static string PrintPostSOPDocument(SOPPrintPostDocumentType documentType, string documentNumber, DateTime invCrdDate, string invoiceLayout, bool printInvoice, string printerName, string printFileName, bool postInvoice, bool printPostReport, string printPostReportFileName)
        {
            // return data to transaction
            string invoiceCreditNo = string.Empty;

            // Created before the try so the finally block can always dispose it, even when
            // CheckDocumentNumberRange or printing throws.
            SOPPostInvCredCoordinator postCoord = new SOPPostInvCredCoordinator();

            // Throws before any printing or posting if the list is empty or the orders cannot be
            // consolidated.
            List<string> ordersToPrintAndPost = CheckDocumentNumberRange(documentNumber);

            try
            {
                // print
                if (postInvoice | printInvoice || !string.IsNullOrEmpty(printFileName))
                {
                    // Printing also runs when only posting is asked for, so the invoice is
                    // prepared and its number is captured before posting.
                    invoiceCreditNo = PrintInvoiceDocument(documentType, ordersToPrintAndPost, invCrdDate, invoiceLayout, printInvoice, printFileName, printerName);
                }

                // post
                if (postInvoice)
                {
                    string singleDocumentNumber = ordersToPrintAndPost[0];
                    // The application lock on the loaded document is held for the whole post and
                    // posting report, and it is released when the using block ends.
                    // RetrieveDocument throws if the number does not exist, so nothing is posted
                    // in that case.
                    using (Sage.Accounting.Application.Lock(RetrieveDocument(documentType, singleDocumentNumber)))
                    {
                        postCoord.SelectorType = TranslatePostDocSelector(documentType);
                        postCoord.SingleDocumentNo = singleDocumentNumber;

                        // Items must be populated before PostInvoiceCredits is called, and the
                        // same collection then feeds the posting report.
                        postCoord.PopulateInvoiceCreditItems();
                        postCoord.PostInvoiceCredits();

                        // run posting report through the report queue
                        ReportQueueManager.RunReport(new ReportRequest()
                        {
                            ReportFileName = INVC_POST_RPT,
                            ReportCatalogue = INVC_POST_CATALOG,
                            TransientData = postCoord.InvoiceCreditItems,
                            ExportFilePath = printPostReportFileName,
                            Print = printPostReport,
                            PrinterName = printerName,
                        }
                        );
                    }
                }


                return invoiceCreditNo;
            }
            finally
            {
                postCoord.Dispose();
                postCoord = null;
            }
        }

        /// <summary>
        /// For orders and returns the coordinator filters on the first order number. For invoices
        /// and credit notes it selects that single invoice, and that number is the default result.
        /// Each prepared item overwrites the result, so with several prepared items the last one's
        /// number is returned.
        /// </summary>
        public static string PrintInvoiceDocument(SOPPrintPostDocumentType documentType, List<string> documentNumbers, DateTime invCrdDate, string invoiceLayout, bool printInvoice, string printFileName, string printerName)
        {
            // return data to transaction
            string invoiceCreditNo = string.Empty;

            // if analysis contains more than one order, we will in fact add additional orders
            bool hasMultipleOrders = false;
            string firstDocumentNumber = documentNumbers[0];

            SOPPrintInvCredCoordinator creCoord = null;

            try
            {
                creCoord = new SOPPrintInvCredCoordinator();
                creCoord.ClearCriteria();

                if (documentType == SOPPrintPostDocumentType.SOPOrder || documentType == SOPPrintPostDocumentType.SOPReturn)
                {
                    creCoord.OrderNumberFrom = firstDocumentNumber;
                    creCoord.OrderNumberTo = firstDocumentNumber;
                    // Only orders and returns can be consolidated; for invoices or credit notes
                    // any extra numbers are ignored.
                    hasMultipleOrders = documentNumbers.Count > 1;
                }
                else
                {
                    creCoord.SingleInvoiceNumber = firstDocumentNumber;
                    invoiceCreditNo = firstDocumentNumber;
                }
                // Sets the coordinator flag to true for orders and invoices and false for returns
                // and credit notes.
                creCoord.DoPrintInvoices = documentType == SOPPrintPostDocumentType.SOPInvoice || documentType == SOPPrintPostDocumentType.SOPOrder;
                creCoord.InvoiceCreditDate = invCrdDate;
                // Filters must be applied before extra orders are added, because
                // AddOtherOrdersIntoFilterList appends to the list this call fills.
                creCoord.ApplyFilters();

                // add extra order numbers to the filter
                if (hasMultipleOrders)
                {
                    // A copy is made so that removing the first order, which is already in the
                    // filter range, leaves the caller's list unchanged.
                    List<string> otherOrders = new List<string>(documentNumbers);
                    otherOrders.RemoveAt(0);

                    AddOtherOrdersIntoFilterList(creCoord, otherOrders);
                }

                // if all invoices were already printed at SOP/PL stage, then no order is returned in the filtered items
                if (!creCoord.FilteredOrderList.IsEmpty)
                {
                    // One concurrency lock per filtered order, keyed on the order's identifier and
                    // carrying its number, date, account and value.
                    foreach (SOPOrderItemView itemView in creCoord.FilteredOrderList)
                    {
                        Sage.Accounting.Common.ConcurrencyLockKey lockKey = new ConcurrencyLockKey("SOPOrder", itemView.SOPOrderReturn.ToString());
                        Sage.Accounting.Common.ConcurrencyLock lockItem = creCoord.LockingCoordinator.CreateConcurrencyLock(lockKey);

                        lockItem.AddFieldValue(itemView.DocumentNo);
                        lockItem.AddFieldValue(itemView.DocumentDate.ToShortDateString());
                        lockItem.AddFieldValue(itemView.AccountReference);
                        lockItem.AddFieldValue(itemView.AccountName);
                        lockItem.AddFieldValue(itemView.DocumentValue.ToString());
                    }

                    // Record Lock housekeeping. Lock all the records about to be processed - if successful, continue...

                    creCoord.LockingCoordinator.Lock();

                    // If any entry failed to lock, the method throws with the first document
                    // number and nothing is prepared or printed.
                    if (creCoord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!hasMultipleOrders)
                        {
                            // single order, use normal process
                            creCoord.PrepareInvoiceCreditsToPrint(false);
                        }
                        else
                        {
                            // multiple orders, use tweaked process
                            InvokePopulate(creCoord);
                        }

                        // This can be empty after locking succeeds, in which case the method
                        // returns without printing.
                        if (!creCoord.PreparedItems.IsEmpty)
                        {
                            foreach (SOPInvCredPreparedItem preparedItem in creCoord.PreparedItems)
                            {
                                invoiceCreditNo = preparedItem.InvoiceCreditNo;

                                if (printInvoice || !string.IsNullOrEmpty(printFileName))
                                {
                                    // When no layout is passed, it is taken from the first
                                    // prepared item's layout version. For a version named
                                    // "Standard" this gives "Layouts\Standard.layout", and that
                                    // value is reused for later items because the parameter is
                                    // overwritten.
                                    if (string.IsNullOrEmpty(invoiceLayout))
                                    {
                                        invoiceLayout = string.Format("Layouts\\{0}.layout", RetrieveLayout(preparedItem.SYSDocumentLayoutVersionID).Name);
                                    }

                                    Dictionary<string, object> criteria = new Dictionary<string, object>();
                                    // Each FROM and TO pair is set to the same value, so the
                                    // report covers just this one invoice or credit note.
                                    criteria.Add("UseAlternativeLayout", "All");
                                    criteria.Add("SOPInvoiceCreditTypeID_FROM", preparedItem.InvoiceCreditType);
                                    criteria.Add("SOPInvoiceCreditTypeID_TO", preparedItem.InvoiceCreditType);
                                    criteria.Add("InvoiceCreditNo_FROM", preparedItem.InvoiceCreditNo);
                                    criteria.Add("InvoiceCreditNo_TO", preparedItem.InvoiceCreditNo);

                                    ReportQueueManager.RunReport(new ReportRequest()
                                    {
                                        ReportFileName = invoiceLayout,
                                        Criteria = criteria,
                                        ExportFilePath = printFileName,
                                        Print = printInvoice,
                                        PrinterName = printerName,
                                    }
                                    );
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_POST_INVC_LOCK_ERR, documentNumbers[0]));
                    }

                }
                return invoiceCreditNo;
            }
            finally
            {
                if (creCoord != null)
                {
                    // Locks are cleared only when all of them were taken.
                    if (creCoord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        creCoord.LockingCoordinator.Clear();
                    }

                    creCoord.Dispose();
                    creCoord = null;
                }
            }
        }

        /// <summary>
        /// retrieve layout given a layout id
        /// </summary>
        private static SYSDocumentLayoutVersion RetrieveLayout(DbKey layoutId)
        {
            // Loads every layout version and scans for a matching ID, returning null when none
            // matches.
            SYSDocumentLayoutVersions documentLayouts = new SYSDocumentLayoutVersions();

            foreach (SYSDocumentLayoutVersion docLayout in documentLayouts)
            {
                if (docLayout.SYSDocumentLayoutVersionID == layoutId)
                {
                    return docLayout;
                }
            }

            return null;
        }

        /// <summary>
        /// retrieves a document of the relevant type using document number
        /// </summary>
        private static PersistentObject RetrieveDocument(SOPPrintPostDocumentType documentType, string documentNumber)
        {
            PersistentObjectCollection col = null;
            string field = string.Empty;

            // Invoices and credit notes share one collection, and all three cases filter on
            // DocumentNo.
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    col = new SOPOrders();
                    field = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPReturn:
                    col = new SOPReturns();
                    field = "DocumentNo";
                    break;
                case SOPPrintPostDocumentType.SOPInvoice:
                case SOPPrintPostDocumentType.SOPCreditNote:
                    col = new SOPInvoiceCredits();
                    field = "DocumentNo";
                    break;
            }

            col.Query.Filters.Add(new Filter(field, documentNumber));

            // The first match is taken, and a plain Exception naming the number is thrown when
            // there is none.
            PersistentObject obj = (PersistentObject)col.First;

            if (obj != null)
            {
                return obj;
            }

            throw new Exception(string.Format("Document [{0}] does not exist.", documentNumber));
        }

        /// <summary>
        /// translates document type to relevant post inv cred selector enum
        /// </summary>
        private static SOPPostInvCredSelectorTypeEnum TranslatePostDocSelector(SOPPrintPostDocumentType documentType)
        {
            // Maps each of the four document types one to one; any other value throws.
            switch (documentType)
            {
                case SOPPrintPostDocumentType.SOPOrder:
                    return SOPPostInvCredSelectorTypeEnum.SOPOrder;
                case SOPPrintPostDocumentType.SOPReturn:
                    return SOPPostInvCredSelectorTypeEnum.SOPReturn;
                case SOPPrintPostDocumentType.SOPCreditNote:
                    return SOPPostInvCredSelectorTypeEnum.SOPCreditNote;
                case SOPPrintPostDocumentType.SOPInvoice:
                    return SOPPostInvCredSelectorTypeEnum.SOPInvoice;
                default:
                    throw new Exception(string.Format("Cannot translate document type [{0}].", documentType));
            }
        }


        /// <summary>
        /// execute the populate method directly
        /// </summary>
        private static void InvokePopulate(SOPPrintInvCredCoordinator coord)
        {
            try
            {
                string methodName = "PopulatePrintItems";
                // Looks up the non-public PopulatePrintItems instance method on the coordinator's
                // runtime type; if it is not found, this method does nothing.
                MethodInfo methodInfo = coord.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);

                if (methodInfo != null)
                {
                    methodInfo.Invoke(coord, null);
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps errors thrown by the invoked method in a
                // TargetInvocationException, so the inner exception is rethrown to give callers
                // the coordinator's own error.
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }


        /// <summary>
        /// add back other orders into the filter list
        /// </summary>
        private static void AddOtherOrdersIntoFilterList(SOPPrintInvCredCoordinator coord, List<string> otherOrderNumbers)
        {
            // Loads the remaining orders with the same IN filter used for validation.
            SOPOrderItems otherOrderItems = GetOrders(otherOrderNumbers);

            string fieldName = "_oSOPOrderReturnItems";
            FieldInfo fieldInfo = coord.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);

            if (fieldInfo != null)
            {
                // The private field holds a Field wrapper whose Value is the coordinator's
                // filtered order collection, and the loaded orders are appended to it. If the
                // field is not found, no orders are added.
                SOPOrderItems filteredOrderItems = (SOPOrderItems)((Field)fieldInfo.GetValue(coord)).Value;

                foreach (SOPOrderItemView orderItem in otherOrderItems)
                {
                    filteredOrderItems.Add(orderItem);
                }
            }
        }

        /// <summary>
        /// check for ranges
        /// </summary>
        private static List<string> CheckDocumentNumberRange(string documentNumber)
        {
            // Splits on commas and drops empty parts, so "100,,101," gives ["100", "101"]. Spaces
            // are not trimmed.
            List<string> documentNumbers = new List<string>(documentNumber.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

            // A single number is returned without any lookup or consolidation check.
            if (documentNumbers.Count == 0)
            {
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_INVOICE_NO_DOCUMENTS);
            }
            else if (documentNumbers.Count > 1)
            {
                string customerAccountRef = string.Empty;
                int count = 0;

                foreach (SOPOrderItemView orderItem in GetOrders(documentNumbers))
                {
                    if (count == 0)
                    {
                        // Consolidated billing is checked only on the first order returned.
                        if (!Convert.ToBoolean(orderItem.ConsolidatedBilling))
                        {
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_NOT_ENABLED, orderItem.AccountReference));
                        }
                    }
                    else if (customerAccountRef != orderItem.AccountReference)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_PRINT_INVOICE_CONSOLIDATED_DIFF_CUST, documentNumber));
                    }

                    customerAccountRef = orderItem.AccountReference;
                    count++;
                }
            }

            return documentNumbers;
        }

        /// <summary>
        /// get order items given a list of order numbers
        /// </summary>
        private static SOPOrderItems GetOrders(List<string> orderNumbers)
        {
            // Builds an IN filter with each number in single quotes and embedded quotes doubled.
            // For ["A1", "O'B"] this gives DocumentNo IN ('A1','O''B'). Null entries become ''.
            // Callers here always pass at least one number.
            SOPOrderItems items = new SOPOrderItems();

            StringBuilder sb = new StringBuilder();
            sb.Append("DocumentNo IN (");

            int length = orderNumbers.Count;
            for (int i = 0; i < length; i++)
            {
                sb.Append("'" + (orderNumbers[i] ?? string.Empty).Replace("'", "''") + "'");
                if (i != length - 1)
                {
                    sb.Append(",");
                }
            }

            sb.Append(")");

            items.Query.FilterText = sb.ToString();
            // Find runs the query with the filter text set above, and the loaded items are
            // returned.
            items.Find();

            return items;
        }
    }
}

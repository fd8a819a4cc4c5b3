/*
 * Prints, exports and optionally posts Sage 200 SOP invoices or credit notes, one per incoming
 * record, as an ISage200Import print job. CreateTransactions checks the first record's
 * TransactionId, caches which of ten optional fields the records declare, and passes each audited
 * record to CreateEntry. CreateEntry reads the document number, overlays the declared, set fields
 * on defaults and calls the static SOPPrintPostInvoiceCoordinator.PrintPostSOPDocument. It writes
 * the returned number back to the record when InvoiceCreditNo is declared. Initialise must run
 * before CreateTransactions.
 */
using Sage.Accounting.SOP;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintPostInvoice : ISage200Import, IDisposable
    {
        #region Constants
        /// <summary>
        /// The first record's TransactionId must equal this string; otherwise the run aborts before
        /// any record is processed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPostInvoice";

        private const string FIELD_DOC_TYPE = "DocumentType";
        private const string FIELD_DOCUMENT_NO = "DocumentNo";
        private const string FIELD_INV_CRD_DATE = "InvoiceCreditDate";
        private const string FIELD_INVOICE_LAYOUT = "InvoiceLayout";
        private const string FIELD_PRINT_INVOICE = "PrintInvoice";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_INVOICE = "InvoiceExportFile";
        private const string FIELD_PRINT_POST_RPT = "PrintPostReport";
        private const string FIELD_EXPORT_POST_RPT = "PostReportFile";
        private const string FIELD_POST_INVOICE = "PostInvoice";
        private const string FIELD_INV_CRD_NO = "InvoiceCreditNo";

        #endregion

        #region Private Data Members

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Field name to whether the first record declares it. DocumentNo is not in this map.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        #endregion

        #region ISage200Import Implementation

        /// <summary>
        /// Stores its arguments only; CreateTransactions and CreateEntry rely on _iterator and
        /// _sageWrap set here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
                                       eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return true; }
        }

        void ISage200Import.CreateTransactions()
        {
            // The cache is built from the first record before the id check. The throw sits outside
            // CreateEntry's try block, so it stops the run under any _errAction.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionId = transaction.TransactionId;
                CacheTransactionFields(transaction);
                if (transactionId != SAGE200_SOP_PRINT)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_SOP_PRINT));
                }
            }

            int count = 0;
            // OnProcess audits every record; OnInsert audits only records whose print/post call
            // succeeded.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                // count is a ref argument, so the call may change it.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Empty, because printing and posting both happen per record in CreateTransactions.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion

        #region Private Methods

        private void CreateEntry(Transaction transaction)
        {
            string documentNo = string.Empty;
            // Without a set InvoiceCreditDate, the document is dated with today's date at the
            // moment CreateEntry runs.
            DateTime invCrdDate = DateTime.Today;
            // Undeclared or unset DocumentType leaves the document type as SOPOrder.
            SOPPrintPostDocumentType docType = SOPPrintPostDocumentType.SOPOrder;

            // Initialise field values.

            string invoiceLayout = string.Empty;
            bool printInvoice = false;
            string fileName = string.Empty;
            bool printPstRpt = false;
            bool postInvoice = false;
            string printerName = string.Empty;
            string pstRptFile = string.Empty;
            string invCrdNo = string.Empty;
            try
            {
                // Read directly, without the cache and IsFieldSet checks applied to the other
                // fields.
                documentNo = transaction.GetValue<string>(FIELD_DOCUMENT_NO);
                SetValueToVar<SOPPrintPostDocumentType>(FIELD_DOC_TYPE, ref docType, transaction);

                SetValueToVar<bool>(FIELD_POST_INVOICE, ref postInvoice, transaction);
                SetValueToVar<bool>(FIELD_PRINT_POST_RPT, ref printPstRpt, transaction);
                SetValueToVar<bool>(FIELD_PRINT_INVOICE, ref printInvoice, transaction);
                SetValueToVar<string>(FIELD_EXPORT_INVOICE, ref fileName, transaction);
                SetValueToVar<string>(FIELD_EXPORT_POST_RPT, ref pstRptFile, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<string>(FIELD_INVOICE_LAYOUT, ref invoiceLayout, transaction);
                // All flags default to false and strings to empty when their fields are absent, so
                // a bare record posts nothing and prints nothing by flag.
                SetValueToVar<DateTime>(FIELD_INV_CRD_DATE, ref invCrdDate, transaction);

                // One call carries all of the record's print, export and post choices and returns
                // the invoice or credit number.
                invCrdNo = SOPPrintPostInvoiceCoordinator.PrintPostSOPDocument
                    (docType, documentNo, invCrdDate, invoiceLayout, printInvoice, printerName, fileName,
                     postInvoice, printPstRpt, pstRptFile);

                // The number is written back only when the first record declared InvoiceCreditNo;
                // otherwise it is dropped.
                if(_fieldCache[FIELD_INV_CRD_NO])
                {
                    transaction.SetFieldValue(FIELD_INV_CRD_NO, invCrdNo, true);
                }
                
                // Reached only after the coordinator call and any write-back succeed.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Logged before the error action is applied, so every failure is recorded.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_POST_ERR);
                switch (_errAction)
                {
                    // Rethrow keeps the stack trace and ends the CreateTransactions loop.
                    case eTransformErrorAction.StopOnError:
                        throw;
                    // Continue, Rollback and any unlisted value swallow the error, and the next
                    // record is processed.
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Rollback:
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces fieldValue only when the cache marks the field declared and the record has it
        /// set. For example, an unset PrintInvoice leaves printInvoice false. An uncached name
        /// throws KeyNotFoundException.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        /// <summary>
        /// Adds an entry for each of the ten names; a second call on one instance throws on
        /// duplicate keys.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> fieldNames = new List<string>()
                                          {FIELD_DOC_TYPE, FIELD_INVOICE_LAYOUT, FIELD_PRINT_INVOICE, FIELD_EXPORT_INVOICE,
                                              FIELD_PRINT_POST_RPT, FIELD_EXPORT_POST_RPT, FIELD_POST_INVOICE, FIELD_INV_CRD_NO,
                                              FIELD_PRINTER_NAME, FIELD_INV_CRD_DATE};

            fieldNames.ForEach(i => { 
                                        if (transaction.HasField(i))
                                            _fieldCache.Add(i, true);
                                        else
                                            _fieldCache.Add(i, false); });
        }

        /// <summary>
        /// Null check allows disposal even if Initialise was never called.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (null != obj)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region Destructor disposing

        /// <summary>
        /// Passes false, so the finalizer leaves _sageWrap untouched.
        /// </summary>
        ~SOPPrintPostInvoice()
        {
            Dispose(false);
        }
           
        /// <summary>
        /// Dispose of this object's resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already run, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes _sageWrap, which came from Initialise, so the caller must not use that
            // wrapper afterwards.
            if (disposing)
            {
                // Release disposable objects used by this instance here.
                DisposeObj(_sageWrap);

            }

            // Release unmanaged resources. If disposing is false,
            // only the following code is executed.
        }

        #endregion
    }
}

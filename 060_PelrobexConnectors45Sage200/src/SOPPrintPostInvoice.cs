/*
 * Imports print-and-post requests for Sage 200 sales documents, one iterator record at a time.
 * Initialise stores the iterator, error action and API wrapper, and must be called before
 * CreateTransactions. CreateTransactions checks the first record: it notes which optional fields
 * that record has in _fieldCache and requires its transaction id to match SAGE200_SOP_PRINT. It
 * then reads every record, passes that record's settings to SOPPrintPostInvoiceCoordinator, and
 * writes the returned invoice or credit number back to the record. Post is empty, so all Sage
 * updates happen inside CreateTransactions.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintPostInvoice : ISage200Import, IDisposable
    {
        #region members

        /// <summary>
        /// Maps each optional field name to whether the first record had it. It is read through the
        /// indexer, so a name missing from the list in CacheTransactionFields would throw
        /// KeyNotFoundException. DocumentNo is not cached because CreateEntry reads it directly.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();
        /// <summary>
        /// Transaction id the first record must carry. Any other id throws before any record is
        /// processed.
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

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #endregion

        #region ISage200Import Members

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator,
                                       eERPUpdateOperation updateOperation, eTransformErrorAction errorAction,
                                       Sage200APIWrapper wrapper)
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
            // The first record is looked at before the read loop, and its field layout is cached
            // before the id check. The cache is filled with Dictionary.Add, so calling
            // CreateTransactions a second time on the same instance would throw on duplicate keys.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item;
                string tranId = tran.TransactionId();
                CacheTransactionFields(tran);
                if (tranId != SAGE200_SOP_PRINT)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_PRINT));
                }
            }
            int iterations = 0;
            // Each record is reported to the audit controller before CreateEntry runs. The running
            // count goes to MemoryManager by ref.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item;
                _sageWrap.AuditController.OnProcess(ref _transformId, ref transaction);
                CreateEntry(transaction);
                iterations++;
                MemoryManager.UpdateReleaseMemory(ref iterations);
            }
        }

        /// <summary>
        /// Does nothing, because printing and posting are done per record in CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion

        /// <summary>
        /// Each setting starts from a default: today's date, SOPOrder, no print, no post and empty
        /// names. A default is replaced only when the field exists and is set on this record. For
        /// example, a record with only DocumentNo "SO1" and PostInvoice true posts order SO1 dated
        /// today, with no printout. DocumentNo is read unconditionally and may be a comma-separated
        /// list.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            string documentNumber = string.Empty;
            DateTime invCrdDate = DateTime.Today;
            SOPPrintPostDocumentType docType = SOPPrintPostDocumentType.SOPOrder;
            string invoiceLayout = string.Empty;
            bool printInvoice = false;
            string printerName = string.Empty;
            string printInvoiceFileName = string.Empty;
            bool postInvoice = false;
            bool printPostReport = false;
            string printPostReportFileName = string.Empty;

            try
            {
                documentNumber = transaction.GetFieldValues<string>(FIELD_DOCUMENT_NO);
                SetValueToVar(FIELD_DOC_TYPE, ref docType, transaction);
                SetValueToVar(FIELD_POST_INVOICE, ref postInvoice, transaction);
                SetValueToVar(FIELD_PRINT_POST_RPT, ref printPostReport, transaction);
                SetValueToVar(FIELD_PRINT_INVOICE, ref printInvoice, transaction);
                SetValueToVar(FIELD_EXPORT_INVOICE, ref printInvoiceFileName, transaction);
                SetValueToVar(FIELD_EXPORT_POST_RPT, ref printPostReportFileName, transaction);
                SetValueToVar(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar(FIELD_INVOICE_LAYOUT, ref invoiceLayout, transaction);
                SetValueToVar(FIELD_INV_CRD_DATE, ref invCrdDate, transaction);

                string newInvCrdNo = SOPPrintPostInvoiceCoordinator.PrintPostSOPDocument(_sageWrap.AuditController,
                    _transformId, docType, documentNumber, invCrdDate, invoiceLayout, printInvoice,
                    printerName, printInvoiceFileName, postInvoice, printPostReport, printPostReportFileName);

                //Try load Invoice/CreditNo for trancsactions
                if (_fieldCache[FIELD_INV_CRD_NO])
                {
                    // The new number is written back only if the first record had an
                    // InvoiceCreditNo field. SetFieldValue takes ref arguments, which is why
                    // locals are used here.
                    string fldName = FIELD_INV_CRD_NO;
                    object fldValue = newInvCrdNo;
                    transaction.SetFieldValue(ref fldName, ref fldValue);
                }

                // OnInsert is reached only when printing and posting succeeded. A failed record
                // goes to the catch block and is logged instead.
                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
            }
            catch (Exception e)
            {
                // Every failure is logged first. Only Abort rethrows and stops the run;
                // RejectRecord and Continue go on with the next record.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_PRINT_POST_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves fieldValue at the caller's default unless the field was on the first record and
        /// is also set on this one. Because &amp;&amp; short-circuits, IsFieldSet is never called
        /// for a field the record layout lacks.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(ref fieldName))
            {
                fieldValue = transaction.GetFieldValues<T>(fieldName);
            }
        }

        /// <summary>
        /// Cache Transaction fields(if Exist) for better performance
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Lists every field read through SetValueToVar, plus InvoiceCreditNo for the
            // write-back.
            var list = new List<string>
                           {
                               FIELD_DOC_TYPE,
                               FIELD_INVOICE_LAYOUT,
                               FIELD_PRINT_INVOICE,
                               FIELD_EXPORT_INVOICE,
                               FIELD_PRINT_POST_RPT,
                               FIELD_EXPORT_POST_RPT,
                               FIELD_POST_INVOICE,
                               FIELD_INV_CRD_NO,
                               FIELD_PRINTER_NAME,
                               FIELD_INV_CRD_DATE
                           };

            list.ForEach(i =>
            {
                if (transaction.HasField(ref i))
                {
                    _fieldCache.Add(i, true);
                }
                else
                {
                    _fieldCache.Add(i, false);
                }
            });
        }

        #region IDispose

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~SOPPrintPostInvoice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wrapper is disposed only on the explicit Dispose path; the finalizer path disposes
        /// nothing. The wrapper arrives through Initialise, so disposing this importer also
        /// disposes the caller's wrapper.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}

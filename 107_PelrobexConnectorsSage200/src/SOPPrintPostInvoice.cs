/*
 * Prints, exports and posts Sage 200 sales order documents, one per imported record, through
 * SOPPrintPostInvoiceCoordinator. CreateTransactions checks the first record's transaction ID and
 * records which optional fields its layout has, then hands every record to CreateEntry.
 * CreateEntry starts from defaults and overwrites them with each optional field that is present
 * and set. It then makes one coordinator call and writes the returned number back when the layout
 * allows it. Errors are logged, and rethrown only when the error action is abort.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.ObjectStore;
using System.Drawing.Printing;
using Sage.Accounting;
using Sage.Accounting.SalesOrderProcessing;

namespace Pelrobex.Connectors.Sage200
{
  class SOPPrintPostInvoice : ISage200Import, IDisposable
  {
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

    /// <summary>
    /// Maps each optional field name to whether the first record's layout has it. It is filled once
    /// by CacheTransactionFields and read by indexer, so a name not in that list would throw.
    /// </summary>
    private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();
    private eTransformErrorAction _errAction;
    private Pelrobex.Data.Transform.TransactionIterator _iterator;
    private Sage200APIWrapper _sageWrap;
    private string _transformId;
    private eERPUpdateOperation _updateOp;

    /// <summary>
    /// Stores its arguments for the run.
    /// </summary>
    void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
    {
      _transformId = transformId;
      _iterator    = iterator;
      _errAction   = errorAction;
      _updateOp    = updateOperation;
      _sageWrap    = wrapper;
    }

    /// <summary>
    /// Reports this import to the caller as a print job.
    /// </summary>
    bool ISage200Import.IsPrintJob { get { return true; } }

    void ISage200Import.CreateTransactions()
    {
      // When any record is present, the first one must carry the SOPPostInvoice transaction ID,
      // and its layout fixes the field cache for the whole run.
      if (!_iterator.EOF)
      {
        // cache transaction fields and perform necessary checks.
        _iterator.MoveFirst();
        Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
        string hdrTransactionId = transaction.TransactionId;

        CacheTransactionFields(transaction);

        if (hdrTransactionId != SAGE200_SOP_PRINT)
          throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, hdrTransactionId, SAGE200_SOP_PRINT));
      }

      int recordCount = 0;
      // Each record is audited as processed before CreateEntry runs; the counter is passed by
      // reference, so MemoryManager can change it.
      while (_iterator.Read())
      {
        Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

        _sageWrap.AuditController.OnProcess(_transformId, transaction);

        CreateEntry(transaction);

        recordCount++;
        MemoryManager.UpdateReleaseMemory(ref recordCount);
      }
    }

    void ISage200Import.Post()
    {
    }

    private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
    {
      // Defaults used when a field is absent or unset: document type SOPOrder, today's date, empty
      // strings, and false for every switch.
      string documentNo = string.Empty;
      string layoutName  = string.Empty;
      System.DateTime userDate = System.DateTime.Today; 
      bool   isPrint     = false;
      string printName   = string.Empty;
      bool   isPost      = false;
      string exportFile  = string.Empty;
      bool   printReport = false;
      bool   postReport  = false;
      string reportFile = string.Empty;
      string crdNo = string.Empty;
      SOPPrintPostDocumentType invoiceType = SOPPrintPostDocumentType.SOPOrder;

      try
      {
        // DocumentNo is read directly rather than through the cache, so every record must supply
        // it; a failure there goes to the catch like any other error.
        documentNo = transaction.GetValue<string>(FIELD_DOCUMENT_NO);

        SetValueToVar<SOPPrintPostDocumentType>(FIELD_DOC_TYPE, ref invoiceType, transaction);
        SetValueToVar<bool>(FIELD_POST_INVOICE, ref isPost, transaction);
        SetValueToVar<bool>(FIELD_PRINT_POST_RPT, ref printReport, transaction);
        SetValueToVar<bool>(FIELD_PRINT_INVOICE, ref isPrint, transaction);
        SetValueToVar<string>(FIELD_EXPORT_INVOICE, ref exportFile, transaction);
        SetValueToVar<string>(FIELD_EXPORT_POST_RPT, ref reportFile, transaction);
        SetValueToVar<string>(FIELD_PRINTER_NAME, ref printName, transaction);
        SetValueToVar<string>(FIELD_INVOICE_LAYOUT, ref layoutName, transaction);
        SetValueToVar<System.DateTime>(FIELD_INV_CRD_DATE, ref userDate, transaction);

        // A single call handles printing, export, posting and the posting report as the flags ask,
        // and returns the number that is written back below.
        crdNo = SOPPrintPostInvoiceCoordinator.PrintPostSOPDocument(invoiceType, documentNo, userDate, layoutName, isPrint, printName, exportFile, isPost, printReport, reportFile);

        // The number is written back only when the layout has InvoiceCreditNo, and auditing of the
        // insert follows the write-back.
        if (_fieldCache[FIELD_INV_CRD_NO])
        {
          transaction.SetFieldValue(FIELD_INV_CRD_NO, crdNo, true);
        }
        _sageWrap.AuditController.OnInsert(_transformId, transaction);
      }
      catch(Exception e)
      {
        _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_PRINT_POST_ERR);

        // Abort rethrows and stops the run; Continue and RejectRecord skip this record and move
        // on.
        switch (_errAction)
        {
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
            throw;

          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
            break;
        }
      }
    }

    private void SetValueToVar<T>(string fieldName, ref T fieldValue, Pelrobex.Data.Transform.Transaction transaction)
    {
      // Leaves the default in place unless the field is both in the layout and set on this record;
      // for example, a layout without PrinterName keeps printName empty.
      if (_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
      {
        fieldValue = transaction.GetValue<T>(fieldName);
      }
    }

    private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
    {
      List<string> fieldsToFind = new List<string>() { FIELD_DOC_TYPE
                                                     , FIELD_INVOICE_LAYOUT
                                                     , FIELD_PRINT_INVOICE
                                                     , FIELD_EXPORT_INVOICE
                                                     , FIELD_PRINT_POST_RPT
                                                     , FIELD_EXPORT_POST_RPT
                                                     , FIELD_POST_INVOICE
                                                     , FIELD_INV_CRD_NO
                                                     , FIELD_PRINTER_NAME
                                                     , FIELD_INV_CRD_DATE
      };
      // Uses Add, so this runs once per instance; a second call would throw on the duplicate keys.
      fieldsToFind.ForEach(i =>
      {
        if (transaction.HasField(i))
        {
          _fieldCache.Add(i, true);
        }
        else
        {
          _fieldCache.Add(i, false);
        }
      });
    }

    private void DisposeObj(IDisposable obj)
    {
      // Tolerates null, so Dispose works even if Initialise never ran.
      if (obj != null)
      {
        obj.Dispose();
        obj = null;
      }
    }

    ~SOPPrintPostInvoice()
    {
      // The finalizer path disposes nothing.
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);

      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Disposing this object also disposes the wrapper received in Initialise.
      if (disposing)
      {
        DisposeObj(_sageWrap);
      }
    }
  }
}

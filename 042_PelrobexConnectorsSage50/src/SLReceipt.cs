/*
 * Imports customer receipts into Sage 50 from a transaction iterator. Each "Receipt" transaction
 * becomes a posted receipt with one split line against the header's bank code, and its child
 * "Allocation" rows then allocate that payment to the customer's existing documents, matched by
 * reference. Initialise must run before CreateTransactions, since it supplies the iterator,
 * wrapper, workspace, audit target and error policy. CreateTransactions loops over the rows,
 * CreateEntry builds and commits each receipt, and CreateDetailEntry with FindSalesDocument
 * handles each allocation. The shared iterator is moved into child rows and back to the parent, so
 * the outer loop keeps its place.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Sage50
{
    internal class SLReceipt : ISage50Import, IDisposable
    {
        private interop.sage50.WorkSpace _application;
        /// <summary>
        /// Decides what CreateEntry and CreateDetailEntry do after logging a failure: rethrow it or
        /// carry on.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Must equal the TransactionId of every top-level row; CreateTransactions rejects any
        /// other first row.
        /// </summary>
        private const string SAGE50_SL_RECEIPT = "Receipt";
        /// <summary>
        /// Name of the child collection that holds payment allocations for a receipt.
        /// </summary>
        private const string SAGE50_SL_ALLOCATION = "Allocation";

        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            // Only the first row's id is checked, and only when the iterator has rows. A wrong
            // first id aborts the whole import before anything is posted.
            if (_iterator.EOF != true)
            {
                _iterator.MoveFirst();
                string tId = _iterator.Item().TransactionId;
                if (tId != SAGE50_SL_RECEIPT)
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tId, SAGE50_SL_RECEIPT));
            }

            while (_iterator.Read() != false)
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        /// <summary>
        /// Nothing is left to post here, because CreateEntry commits each receipt itself with
        /// doc.Update.
        /// </summary>
        void ISage50Import.Post()
        {
        }

        private void CreateEntry(Transaction transaction)
        {
            interop.sage50.sdoRecord customer = null;
            interop.sage50.TransactionPost doc = null;
            interop.sage50.TransType docType = interop.sage50.TransType.sdoSA;

            try
            {
                doc = (interop.sage50.TransactionPost)_application.CreateObject("TransactionPost");
                // With no TYPE value the receipt keeps the sdoSA default set above.
                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                    docType = TranslateDocumentType(transaction.GetValue("TYPE") as string);
                _sageWrap.SetField(doc.Header, "TYPE", docType);
                //
                // Check customer exists
                string ccRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                customer = _sageWrap.GetCustomerByRef(ccRef) as interop.sage50.sdoRecord;
                if (customer == null)
                    throw new Sage50ImportException(String.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, ccRef));

                interop.sage50.CurrencyData currency = (interop.sage50.CurrencyData)_application.CreateObject("CurrencyData");
                // The customer's CURRENCY byte plus one is the record number read. For example,
                // currency 0 reads record 1.
                currency.Read(_sageWrap.Read<byte>(customer, "CURRENCY") + 1);

                _sageWrap.SetField(doc.Header, "ACCOUNT_REF", ccRef);
                _sageWrap.SetField(doc.Header, "INV_REF", transaction);
                _sageWrap.SetField(doc.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(doc.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(doc.Header, "DETAILS", transaction, docType == interop.sage50.TransType.sdoSR ? "Sales Receipt" : "Payment On Account");
                _sageWrap.SetField(doc.Header, "BANK_CODE", transaction);

                // Compares the customer's currency byte with the wrapper's base currency. The
                // result goes to each allocation call.
                bool isForeignReceipt = _sageWrap.Read<byte>(customer, "CURRENCY") != _sageWrap.BaseCurrency;

                // The split line copies TYPE, BANK_CODE, DATE and DETAILS back out of the header.
                // The header fields above must therefore be set before these reads.
                interop.sage50.SplitData pl = (interop.sage50.SplitData)_sageWrap.Add(doc.Items);
                _sageWrap.SetField(pl, "TYPE", _sageWrap.Read<byte>(doc.Header, "TYPE"));
                _sageWrap.SetField(pl, "NOMINAL_CODE", _sageWrap.Read<string>(doc.Header, "BANK_CODE"));
                _sageWrap.SetField(pl, "TAX_CODE", (Int16)9); // MAGIC NUMBER!
                _sageWrap.SetField(pl, "NET_AMOUNT", transaction);
                _sageWrap.SetField(pl, "TAX_AMOUNT", (double)0.0);
                _sageWrap.SetField(pl, "DATE", _sageWrap.Read<string>(doc.Header, "DATE"));
                _sageWrap.SetField(pl, "DETAILS", _sageWrap.Read<string>(doc.Header, "DETAILS"));

                // The receipt must be committed first, because the allocations below use its
                // PostingNumber. A failed update goes to the catch block and no allocations are
                // made.
                if (doc.Update() == false)
                    throw new Sage50ImportException("Error whilst updating Receipt.");

                // Each allocation row is processed while the iterator sits in the child
                // collection. MoveParent then returns it to the receipt so the outer Read loop can
                // go on.
                if (_iterator.HasChild(SAGE50_SL_ALLOCATION))
                    if (_iterator.MoveChild(SAGE50_SL_ALLOCATION))
                    {
                        while (_iterator.Read() != false)
                        {
                            CreateDetailEntry(doc, _iterator.Item(), customer as interop.sage50.SalesRecord, isForeignReceipt);
                        }
                        // Move back to parent
                        _iterator.MoveParent();
                    }

                //
                // update audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                string errMessage = (docType == interop.sage50.TransType.sdoPI) ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR;
                _sageWrap.LogError(transaction, ex, errMessage);
                // ABORT rethrows and stops the import. RESUME and SKIP both swallow the error, so
                // the next receipt is processed.
                switch (_errAction)
                {
                    case eTransformErrorAction.ABORT:
                        throw;
                    case eTransformErrorAction.RESUME:
                        break;
                    case eTransformErrorAction.SKIP:
                        break;
                }
            }
            finally
            {
                // An exception raised during allocation can leave the iterator on a child row.
                // This moves it back so the outer loop reads the next receipt and not the
                // remaining allocations.
                if (_iterator.Item().TransactionId != SAGE50_SL_RECEIPT)
                    _iterator.MoveParent();
                customer = null;
            }
        }

        /// <summary>
        /// Errors from the lookup or from AllocatePayment are not caught here. They reach
        /// CreateEntry's handler and are treated as a failure of the whole receipt.
        /// </summary>
        private void CreateDetailEntry(interop.sage50.TransactionPost receipt, Transaction transaction, interop.sage50.SalesRecord customer, bool isForeignReceipt)
        {
            //
            // update audit
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            interop.sage50.HeaderData doc = FindSalesDocument(customer, transaction.GetValue<string>("INV_REF"));
            int split = _sageWrap.Read<int>(doc, "FIRST_SPLIT");
            double amount = transaction.GetValue<double>("AMOUNT");
            DateTime datePosted = _sageWrap.Read<DateTime>(receipt.Header, "DATE");
            // Allocates the amount against the matched document's FIRST_SPLIT, using the receipt's
            // posting number and its header date.
            receipt.AllocatePayment(split, receipt.PostingNumber, amount, datePosted);
            //
            // update audit
            try
            {
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (System.Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.PL_INV_DTL_IMP_ERR);
                // Only an audit failure reaches this point. Both ABORT and RESUME rethrow it to
                // CreateEntry, and only SKIP ignores it.
                switch (_errAction)
                {
                    case eTransformErrorAction.ABORT:
                        throw;
                    case eTransformErrorAction.RESUME:
                        throw;
                    case eTransformErrorAction.SKIP:
                        break;
                }
            }
        }

        private interop.sage50.HeaderData FindSalesDocument(interop.sage50.SalesRecord customer, string invoiceNumber)
        {
            // Walks the customer's linked header records from the first one. The do-while tests
            // the current record before MoveNext, so the first record is compared too, and the
            // first match is returned.
            interop.sage50.HeaderData docs = (interop.sage50.HeaderData)customer.Link;
            docs.MoveFirst();
            do
            {
                if (_sageWrap.Read<string>(docs, "INV_REF") == invoiceNumber)
                    return docs;
            } while (docs.MoveNext());

            // Reached when no linked record has that INV_REF, which makes the allocation fail.
            throw new Sage50ImportException(String.Format("Could not find document [{0}] for Customer [{1}].",
                                            invoiceNumber, _sageWrap.Read<string>(customer, "ACCOUNT_REF")));

        }

        private interop.sage50.TransType TranslateDocumentType(string docType)
        {
            // "SA" and "SR" map directly. Any other text goes through a case-insensitive enum
            // parse, so "sdosr" gives sdoSR. A value that parses to another type, such as "sdoPI",
            // is still rejected.
            switch (docType)
            {
                case "SA":
                    return interop.sage50.TransType.sdoSA;
                case "SR":
                    return interop.sage50.TransType.sdoSR;
                default:
                    try
                    {
                        interop.sage50.TransType parsedType = (interop.sage50.TransType)Enum.Parse(typeof(interop.sage50.TransType), docType, true);
                        if (Enum.IsDefined(typeof(interop.sage50.TransType), parsedType))
                            if (parsedType == interop.sage50.TransType.sdoSA || parsedType == interop.sage50.TransType.sdoSR)
                                return parsedType;
                    }
                    catch (Exception) { }
                    break;
            }
            throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "TYPE"));
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~SLReceipt()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// The usual dispose pattern. Once Dispose(true) has run, the finalizer is suppressed so
        /// Dispose(false) does not run again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}

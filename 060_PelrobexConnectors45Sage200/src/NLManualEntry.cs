/*
 * Imports nominal manual journals into Sage 200 from a transform's transaction iterator, building
 * one journal per header record. CreateTransactions checks that the first record is a journal
 * header and then walks the headers. CreateEntry builds a journal instrument for each header,
 * steps the shared iterator into its detail records and back out, and passes each detail to
 * CreateDetailEntry. Each header and detail is reported to the wrapper's audit controller before
 * and after it is written. The configured error action decides whether a failure is rethrown or
 * logged and skipped, and Initialise must run first because it supplies the iterator, wrapper and
 * error action.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System;
    using Pelrobex.Resources;
    using Pelrobex.Data.Transform.InteropThunk;
    using Sage.Common.DataAccess;
    using Sage.Accounting;
    using Sage.Accounting.Common;
    using Sage.Accounting.Financials;
    using Sage.Accounting.NominalLedger;

    internal class NLManualEntry : ISage200Import, IDisposable
    {
        #region Private Members

        private const string SAGE200_NOM_JNL_HDR = "NominalManualJournal";
        private const string SAGE200_NOM_JNL_DTL = "NominalManualJournalItem";

        /// <summary>
        /// Set by the caller in Initialise and read by both catch blocks to choose between
        /// rethrowing and carrying on.
        /// </summary>
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Read from the first header only, so every later header is treated as having the same
        /// layout. When true, each journal's posting URN is written back onto its header.
        /// </summary>
        private bool _tranHasURNFld;
        private string _transformId;

        #endregion

        #region ISage200Import Members

        void ISage200Import.Initialise(string transformId,
                                       TransactionIterator iterator,
                                       Pelrobex.Resources.eERPUpdateOperation updateOperation,
                                       Pelrobex.Resources.eTransformErrorAction errorAction,
                                       Sage200APIWrapper wrapper
                                       )
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing, because each journal is updated in the ledger inside CreateEntry as soon
        /// as it is built.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        void ISage200Import.CreateTransactions()
        {
            Transaction transaction;
            TransformAuditThunker auditController;
            var memManCheck = 0;

            // Only the first record's transaction id is checked, and an empty iterator skips the
            // check.
            if (!_iterator.EOF) {
                _iterator.MoveFirst();
                transaction = _iterator.Item;
                _tranHasURNFld = transaction.HasField("URN");

                // A mismatch throws whatever the error action is, so input of the wrong type stops
                // the import before any journal is created.
                if (transaction.TransactionId() != SAGE200_NOM_JNL_HDR) {
                    throw new System.Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, 
                                                             transaction.TransactionId(),
                                                             SAGE200_NOM_JNL_HDR
                                                             )
                                               );
                }
            }

            while (_iterator.Read()) {
                transaction = _iterator.Item;

                // The header is reported to the audit controller before its journal is built, and
                // reported again through OnInsert only after a successful update.
                auditController = _sageWrap.AuditController;
                auditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                // Counts processed headers and passes the counter by reference to the memory
                // manager after every header.
                ++memManCheck;
                MemoryManager.UpdateReleaseMemory(ref memManCheck);

            }

        }

        #endregion

        #region Private Methods

        private void CreateEntry(Transaction transaction)
        {
            NominalJournalInstrument inst;
            NominalManualJournalInstrumentFactory factory = NominalManualJournalInstrumentFactory.Factory;

            inst = factory.CreateNew();

            try {

                // Routes the instrument's warnings to the wrapper's handler while the journal is
                // being built.
                inst.Warnings += _sageWrap.Transaction_Warnings;

                _sageWrap.SetField(inst, "InstrumentItemNarrative", transaction);
                _sageWrap.SetField(inst, "Source", (LedgerNumberEnum)3); // nominal ledger
                
                // When the header has no InstrumentNo field, the next journal reference number is
                // fetched from Sage. Otherwise the header's own value is copied.
                if (!transaction.HasField("InstrumentNo")) {
                    NominalNextJournalReferenceNumberFactory nomJrnlNomFact = NominalNextJournalReferenceNumberFactory.Factory;
                    var nominalNextJournalRef = nomJrnlNomFact.Fetch();
                    var jNo = nominalNextJournalRef.GetNextJournalReferenceNo();
                    _sageWrap.SetField(inst, "InstrumentNo", jNo);

                } else {
                    _sageWrap.SetField(inst, "InstrumentNo", transaction);
                }

                _sageWrap.SetField(inst, "UpdateNominalOnLine", true);
                _sageWrap.SetField(inst, "InstrumentDate", transaction);

                // Moves the shared iterator down into this header's detail records and then back
                // up, so the outer loop in CreateTransactions resumes at the next header.
                if (_iterator.HasChild(SAGE200_NOM_JNL_DTL)) {
                    if (_iterator.MoveChild(SAGE200_NOM_JNL_DTL)) {
                        while (_iterator.Read()) {
                            // Details.
                            CreateDetailEntry(_iterator.Item, inst);

                        }
                        _iterator.MoveParent();
                    }
                }

                //don't call inst.SaveInstrument() its behaviour in manual journals is different
                //to that required when updating the ledger

                inst.Validate();
                // If Validate or Update throws, the audit insert and URN copy below are skipped
                // and the catch block decides what happens next.
                inst.Update();

                var auditController = _sageWrap.AuditController;
                auditController.OnInsert(_transformId, transaction);

                // The URN is read from the posting reference that Update produced, so it is only
                // available after the update.
                if (_tranHasURNFld) {
                    transaction.SetFieldValue("URN", _sageWrap.GetField(inst.PostingReference, "URN"));
                }

                inst.Dispose();
            }

            catch (Exception ex) {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC);

                // A header failure stops the import only under Abort. Under RejectRecord a failed
                // detail rethrows and lands here, so that whole journal is logged a second time,
                // never updated, and the next header is processed.
                switch (_errAction) {
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // ignore the error.!
                        break;
                }
            }

            finally {
                // If an exception left the iterator inside the detail records, this returns it to
                // the header so that reading can continue over headers. After a normal pass,
                // MoveParent has already run and the id matches, so nothing moves.
                if (_iterator.Item.TransactionId() != SAGE200_NOM_JNL_HDR) _iterator.MoveParent();
                if (inst != null) inst.Dispose();
            }
        }

        /// <summary>
        /// Adds one line to the journal being built, filling it from the detail record. The line is
        /// created on the instrument before any field is set, so it is attached to the journal even
        /// if a later step fails.
        /// </summary>
        private void CreateDetailEntry(Transaction transaction, NominalJournalInstrument nominalInstrument)
        {
            NominalJournalInstrumentItem manItem;
            TransformAuditThunker auditController = _sageWrap.AuditController;

            manItem = nominalInstrument.CreateNewInstrumentItem();
            manItem.Warnings += _sageWrap.Transaction_Warnings;

            auditController.OnProcess(_transformId, transaction);

            try {

                // The nominal account specification is built by the wrapper from the detail's
                // fields before it is assigned.
                var nominalSpec = _sageWrap.CreateNonimalSpec(transaction);
                _sageWrap.SetField(manItem, "NominalSpecification", nominalSpec);

                _sageWrap.SetField(manItem, "Narrative", transaction);
                _sageWrap.SetField(manItem, "InstrumentNo", transaction);
                _sageWrap.SetFieldDecimal(manItem, "DebitAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(manItem, "CreditAmount", transaction, 2);

                // Tax type arrives as text. For example, "2" is cast to TaxTypeEnum only when 2 is
                // a defined member and is not zero, while "0", an empty value or "abc" leave both
                // tax type and tax code unset.
                string taxType = (string)transaction.GetValueNullReturn("TaxType");
                int i = 0;
                if (!string.IsNullOrEmpty(taxType) &&
                    int.TryParse(taxType, out i) &&
                    Enum.IsDefined(typeof(TaxTypeEnum), i) &&
                    i != 0)
                {

                    _sageWrap.SetField(manItem, "TaxType", (TaxTypeEnum)i);
                    string taxCode = (string)transaction.GetValueNullReturn("TaxCode");
                    int j = 0;
                    // The tax code is looked up by its numeric id, and only when a valid tax type
                    // was set above.
                    if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out j)) {
                        _sageWrap.SetField(manItem, "TaxCode", _sageWrap.GetTaxCodeById(j));
                    }
                }

                _sageWrap.SetField(manItem, "TransactionAnalysisCode", transaction);

                // The insert is audited once every field is set. This happens before the journal
                // itself is validated, so a later journal failure can follow an audited line.
                auditController = _sageWrap.AuditController;
                auditController.OnInsert(_transformId, transaction);

            }

            catch (Exception ex) {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_DTL_ERR);

                // Under Continue a failed line stays attached to the journal with whatever fields
                // were set before the error, and the journal is still validated and updated.
                switch (_errAction) {
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }

        }

        #endregion

        #region IDisposable

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null) {
                obj.Dispose();
                obj = null;
            }
        }

        ~NLManualEntry()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wrapper is released only through an explicit Dispose call. A finalizer run passes
        /// false and releases nothing, because managed objects may already have been finalized by
        /// then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                DisposeObj(_sageWrap);
            }
        }

        #endregion

    }
}

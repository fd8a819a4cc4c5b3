/*
 * Imports nominal manual journals into Sage 200 as pending nominal batch entries, posting one
 * batch per header transaction. CreateTransactions checks that the first item is a
 * NominalManualJournal header and notes whether headers carry a URN field. It then hands each
 * header to CreateEntry, forcing a collection every hundred headers. CreateEntry gives the batch a
 * unique suffixed title, fills the journal instrument and adds one batch item per
 * NominalManualJournalItem child through CreateDetailEntry. It then validates, updates and posts
 * everything inside one persistent transaction, and on failure it acts by error action: Abort
 * rethrows, Hold saves without posting, Continue logs and skips.
 */
using System;

using Sage.ObjectStore;
using Sage.Common.Collections.Generic;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    internal class NLManualEntry : ISage200Import, IDisposable
    {
        private const string SAGE200_NOM_JNL_HDR = "NominalManualJournal";
        private const string SAGE200_NOM_JNL_DTL = "NominalManualJournalItem";

        private string _transformId;
        private Sage.Accounting.Application _application;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private Pelrobex.Data.Transform.TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;

        /// <summary>
        /// Read from the first header only, then applied to every header.
        /// </summary>
        private bool _tranHasURNFld;

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._sageWrap = wrapper;
            this._application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            // An empty iterator skips the header check. Otherwise a first item of any other type
            // rejects the whole batch before anything is written.
            string firstTranCode = string.Empty;
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                Transaction firstTran = this._iterator.Item();
                firstTranCode = firstTran.TransactionId;
                this._tranHasURNFld = firstTran.HasField("URN");

                if (firstTranCode != NLManualEntry.SAGE200_NOM_JNL_HDR)
                {
                    throw new System.Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTranCode, NLManualEntry.SAGE200_NOM_JNL_HDR));
                }
            }

            int MemoryCounter = 0;
            while (this._iterator.Read())
            {
                Transaction tran = this._iterator.Item();
                this._sageWrap.AuditController.OnProcess(this._transformId, tran);
                this.CreateEntry(tran);

                MemoryCounter++;
                MemoryManager.UpdateReleaseMemory(ref MemoryCounter);
            }
        }

        /// <summary>
        /// Empty because each batch is posted and committed inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try because the Hold branch of the catch block saves this same
            // journal, and the finally block disposes it.
            PendingNominalBatchEntry journal = null;
            PendingNominalBatchEntries journals = null;
            NominalJournalInstrument instr = null;

            try
            {
                // This collection is used only in the Hold branch, where it is updated alongside
                // the journal.
                journals = PendingNominalBatchEntriesFactory.Factory.CreateNew();

                journal = PendingNominalBatchEntryFactory.Factory.CreateNew();
                journal.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(this._sageWrap.Transaction_Warnings);

                // batch title - lookup
                string batchTitle = (string)transaction.GetValueNullReturn("BatchTitle");
                // A missing or empty title falls back to the NOM_MAN_ENTRY_DEF_BATCH_TITLE
                // resource.
                if (string.IsNullOrEmpty(batchTitle))
                {
                    batchTitle = Sage200Rsrc.NOM_MAN_ENTRY_DEF_BATCH_TITLE;
                }

                // Four characters of the field's precision are held back for the suffix. Example:
                // with a precision of 30, a long title is cut to 26 characters, so "Title - 1"
                // through "Title - 9" fit exactly; a " - 10" suffix would need 31, which ends the
                // attempts after nine.
                int titleLen = journal.MetaData.FieldDescriptors["BatchTitle"].Precision - 4;
                if (batchTitle.Length > titleLen)
                {
                    batchTitle = batchTitle.Substring(0, titleLen);
                }

                // Tries "Title - 1", "Title - 2" and so on, while the suffixed title still fits
                // the field, until SetField accepts a title; otherwise the last rejection is raised.
                int titleCtr = 0;
                bool titleSet;
                do
                {
                    titleCtr++;
                    titleSet = this.PutUniqueBatchTitle(journal, string.Format("{0} - {1}", batchTitle, titleCtr));
                }
                while (!titleSet && string.Format("{0} - {1}", batchTitle, titleCtr + 1).Length <= titleLen + 4);
                if (!titleSet)
                {
                    // Repeats the last attempt outside PutUniqueBatchTitle so that its
                    // SageAccountingException reaches the catch block instead of being swallowed.
                    this._sageWrap.SetField(journal, "BatchTitle", string.Format("{0} - {1}", batchTitle, titleCtr));
                }

                this._sageWrap.SetField(journal, "BatchReferenceNo", transaction);
                this._sageWrap.SetField(journal, "BatchDate", transaction);
                this._sageWrap.SetField(journal, "JournalType", transaction);
                this._sageWrap.SetField(journal, "ReverseDate", transaction);

                instr = journal.JournalInstrument;
                instr.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(this._sageWrap.Transaction_Warnings);

                this._sageWrap.SetField(instr, "InstrumentItemNarrative", transaction);
                // The source is fixed to NominalSet1 for every journal.
                this._sageWrap.SetField(instr, "Source", LedgerNumberEnum.NominalSet1);

                // check for the InstrumentNo
                if (!transaction.HasField("InstrumentNo"))
                {
                    NominalNextJournalReferenceNumber nextRef = NominalNextJournalReferenceNumberFactory.Factory.Fetch();
                    this._sageWrap.SetField(instr, "InstrumentNo", nextRef.GetNextJournalReferenceNo());
                }
                else {
                    this._sageWrap.SetField(instr, "InstrumentNo", transaction);
                }

                this._sageWrap.SetField(instr, "UpdateNominalOnLine", true);
                this._sageWrap.SetField(instr, "InstrumentDate", transaction);

                // Detail failures are handled in CreateDetailEntry; any failure it rethrows ends
                // this header's processing through the catch block below.
                if (this._iterator.HasChild(NLManualEntry.SAGE200_NOM_JNL_DTL))
                {
                    if (this._iterator.MoveChild(NLManualEntry.SAGE200_NOM_JNL_DTL))
                    {
                        while (this._iterator.Read())
                        {
                            this.CreateDetailEntry(this._iterator.Item(), journal);
                        }
                        this._iterator.MoveParent();
                    }
                }

                // Both objects are validated before the transaction opens, so a validation failure
                // is raised before any Update.
                journal.Validate();
                instr.Validate();

                // Commit runs only when both Update and Post succeed; an exception leaves the
                // transaction uncommitted when it is disposed.
                using (PersistentObjectTransaction tran = new PersistentObjectTransaction())
                {

                    journal.Update();
                    journal.Post();
                    tran.Commit();
                }

                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);

                // The URN of the posting reference is written back onto the source header.
                if (this._tranHasURNFld)
                {
                    PostingReference postRef = instr.PostingReference;
                    transaction.SetFieldValue("URN", this._sageWrap.GetField(postRef, "URN"), true);
                }

                // Reached only on success; after a failure, only the journal is disposed, in the
                // finally block.
                instr.Dispose();
            }
            catch (Exception ex)
            {
                switch (this._errAction)
                {
                    // Logged as discarded and rethrown, which also stops CreateTransactions from
                    // reading any further headers.
                    case eTransformErrorAction.Abort:
                        this._sageWrap.LogError(
                            transaction,
                            ex,
                            Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC
                        );

                        throw;

                    // The batch is saved with Update but never posted, leaving it pending for
                    // later attention, and is then audited as inserted. A batch that cannot be
                    // saved is logged as discarded.
                    case eTransformErrorAction.Hold:
                        this._sageWrap.LogError(
                            transaction,
                            ex,
                            Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_HELD
                        );

                        try
                        {
                            using (PersistentObjectTransaction tran = new PersistentObjectTransaction())
                            {
                                journal.Update();
                                journals.Update();
                                tran.Commit();
                            }

                            this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                        }
                        catch (Exception holdEx)
                        {
                            this._sageWrap.LogError(
                                transaction,
                                holdEx,
                                Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC
                            );
                        }
                        break;

                    // The header is logged as discarded and skipped, and the read loop carries on
                    // with the next header.
                    case eTransformErrorAction.Continue:
                        this._sageWrap.LogError(
                            transaction,
                            ex,
                            Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC
                        );
                        break;
                }
            }
            finally
            {
                // If a failure left the iterator on a detail item, it is moved back to the header
                // level so the outer loop resumes there.
                if (this._iterator.Item().TransactionId != NLManualEntry.SAGE200_NOM_JNL_HDR)
                    this._iterator.MoveParent();

                if (journal != null) {
                    journal.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds one batch item from a detail transaction and adds it to the batch only after it
        /// validates. The item is audited as processed before its fields are set, and as inserted
        /// after it is added.
        /// </summary>
        private void CreateDetailEntry(Transaction transaction, PendingNominalBatchEntry batchEntry)
        {
            PendingNominalBatchEntryItem batchItem = batchEntry.CreateNewBatchItem();
            batchItem.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(this._sageWrap.Transaction_Warnings);
            this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

            try
            {
                NominalSpecification nomSpec = this._sageWrap.CreateNonimalSpec(transaction);
                this._sageWrap.SetField(batchItem, "NominalSpecification", nomSpec);

                this._sageWrap.SetField(batchItem, "Narrative", transaction);
                this._sageWrap.SetField(batchItem, "InstrumentNo", transaction);
                this._sageWrap.SetFieldDecimal(batchItem, "DebitAmount", transaction, 2);
                this._sageWrap.SetFieldDecimal(batchItem, "CreditAmount", transaction, 2);

                // Tax
                string taxType = (string)transaction.GetValueNullReturn("TaxType");
                int iTaxType = 0;
                // Tax is set only for a TaxType that parses, is a defined TaxTypeEnum value and is
                // non-zero. A TaxCode is then looked up by its numeric id; any other input leaves
                // the line untaxed.
                if (!string.IsNullOrEmpty(taxType) && int.TryParse(taxType, out iTaxType)
                    && Enum.IsDefined(typeof(TaxTypeEnum), iTaxType) && iTaxType != 0)
                {
                    this._sageWrap.SetField(batchItem, "TaxType", (TaxTypeEnum)iTaxType);

                    string taxId = (string)transaction.GetValueNullReturn("TaxCode");
                    int iTaxId = 0;
                    if (!string.IsNullOrEmpty(taxId) && int.TryParse(taxId, out iTaxId))
                    {
                        this._sageWrap.SetField(batchItem, "TaxCode", this._sageWrap.GetTaxCodeById(iTaxId));
                    }
                }

                // analysis
                this._sageWrap.SetField(batchItem, "TransactionAnalysisCode", transaction);

                batchItem.Validate();
                batchEntry.PendingNominalBatchItems.Add(batchItem);
                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
            }
            catch (System.Exception ex)
            {
                this._sageWrap.LogError(
                    transaction,
                    ex,
                    Sage200Rsrc.NOM_MAN_ENTRY_DTL_ERR
                );

                // Abort and Continue both rethrow, so the catch block in CreateEntry decides what
                // happens to the header. Hold drops only this line, and the batch carries on
                // without it.
                switch (this._errAction)
                {
                    // disc
                    case eTransformErrorAction.Abort:
                        throw;

                    // 'hold'
                    case eTransformErrorAction.Hold:
                        break;

                    case eTransformErrorAction.Continue:
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns false only when Sage rejects the title with a SageAccountingException, which
        /// makes the title loop in CreateEntry try the next suffix. Other exceptions propagate.
        /// </summary>
        private bool PutUniqueBatchTitle(PendingNominalBatchEntry entry, string title)
        {
            try
            {
                this._sageWrap.SetField(entry, "BatchTitle", title);
                return true;
            }
            catch (Sage.Accounting.Exceptions.SageAccountingException)
            {
                return false;
            }
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #region IDisposable Members
        ~NLManualEntry()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the wrapper handed over in Initialise; the finalizer
        /// passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeObj(this._sageWrap);
            }
        }
        #endregion
    }
}

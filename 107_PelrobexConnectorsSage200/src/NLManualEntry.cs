/*
 * Imports nominal manual journals into Sage 200, one posted batch entry for each header
 * transaction read from the iterator. Initialise must run first: it stores the iterator, the error
 * action and the wrapper that every later step uses. CreateTransactions checks that the first
 * record is a journal header, then calls CreateEntry for each header. CreateEntry builds the entry
 * and journal instrument, then moves the iterator into the child detail records. It passes each
 * detail to CreateDetailEntry before it validates, saves and posts. Failures are handled by the
 * configured error action at both header and detail level.
 */
using System;

using Sage.Accounting;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;
using Sage.ObjectStore;

using Pelrobex.Data;
using Pelrobex.Data.DataSource;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utilities;
using Pelrobex.Log;
using System.Reflection;

namespace Pelrobex.Connectors.Sage200
{
    internal class NLManualEntry : ISage200Import, IDisposable
    {
        #region FIELDS
        private const string SAGE200_NOM_JNL_HDR = "NominalManualJournal";
        private const string SAGE200_NOM_JNL_DTL = "NominalManualJournalItem";

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor: CreateEntry moves it into the detail children and back, so the header
        /// loop in CreateTransactions depends on it being returned to the parent level.
        /// </summary>
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Read from the first transaction only and then applied to every header, so all headers
        /// are assumed to share one layout.
        /// </summary>
        private bool _tranHasURNFld;
        private string _transformId;
        #endregion

        #region ISage200Import Members

        void ISage200Import.Initialise(string transformId,
                                        TransactionIterator iterator,
                                        eERPUpdateOperation updateOperation,
                                        eTransformErrorAction errorAction,
                                        Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            string id = string.Empty;
            // An empty iterator skips the header check and the loop below does nothing. Otherwise
            // the first record's TransactionId must equal the header id, or the whole import
            // throws before anything is written.
            if (!(_iterator.EOF))
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                id = transaction.TransactionId;
                _tranHasURNFld = transaction.HasField("URN");

                if (id != SAGE200_NOM_JNL_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, id, SAGE200_NOM_JNL_HDR));
                }
            }

            int count = 0;
            // SAGE200_NOM_JNL_HDR
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                count++;
                // The running count is passed by reference, so the memory helper can reset it as
                // it sees fit.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        void ISage200Import.Post()
        {
            // Only direct posting is supported: CreateEntry already posts each entry as it is
            // saved.
            throw new NotSupportedException();
        }
        #endregion

        #region METHODS

        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try, so the catch can save the held entry and the finally can
            // dispose it. Both stay null if creation fails early.
            PendingNominalBatchEntry entry = null;
            PendingNominalBatchEntries entries = null;
            NominalJournalInstrument batch = null;

            try
            {
                entries = PendingNominalBatchEntriesFactory.Factory.CreateNew();

                entry = PendingNominalBatchEntryFactory.Factory.CreateNew();
                entry.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);

                //  Batch Title may have a unique constraint
                string title = (string)transaction.GetValueNullReturn("BatchTitle");

                if (string.IsNullOrEmpty(title))
                {
                    // if we don't have one then supply a default value Sage will expect
                    title = Sage200Rsrc.NOM_MAN_ENTRY_DEF_BATCH_TITLE;
                }    

                // Four characters of the field's precision are kept free for the numeric suffix.
                // For example, a precision of 30 keeps at most 26 title characters, with maxLength
                // 30.
                int precision = entry.MetaData.FieldDescriptors["BatchTitle"].Precision - 4;
                if (title.Length > precision)
                {
                    title = title.Substring(0, precision);
                }

                int count = 0;
                int maxLength = precision + 4;
                string candidate;

                // Tries "title - 1", "title - 2" and so on until Sage accepts the title. Any
                // SageAccountingException on set counts as a clash. The title is shortened so
                // longer suffixes still fit, and the attempts stop once no title text would remain.
                do
                {
                    count++;
                    string suffix = string.Format(" - {0}", count);
                    if (suffix.Length >= maxLength)
                    {
                        throw new InvalidOperationException(string.Format("Batch title '{0}' could not be set.", title));
                    }
                    // With a 26-character title and maxLength 30, " - 1" gives 26 + 4 = 30, which
                    // fits unchanged. " - 10" gives 31, so the title is cut to 25 characters and
                    // becomes title + " - 10".
                    candidate = (title.Length + suffix.Length > maxLength ? title.Substring(0, maxLength - suffix.Length) : title) + suffix;
                }
                while (PutUniqueBatchTitle(entry, candidate) == false);

                _sageWrap.SetField(entry, "BatchReferenceNo", transaction);
                _sageWrap.SetField(entry, "BatchDate", transaction);
                _sageWrap.SetField(entry, "JournalType", transaction);
                _sageWrap.SetField(entry, "ReverseDate", transaction);

                batch = entry.JournalInstrument;
                
                // override with these constant values - Same for every nominal Transaction
                batch.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);
                _sageWrap.SetField(batch, "InstrumentItemNarrative", transaction);
                _sageWrap.SetField(batch, "Source", LedgerNumberEnum.NominalLedger);

                // When the input has no InstrumentNo column, Sage's next journal reference number
                // is fetched and used instead.
                if (!transaction.HasField("InstrumentNo")) 
                {
                    NominalNextJournalReferenceNumber nextNo = NominalNextJournalReferenceNumberFactory.Factory.Fetch();
                    _sageWrap.SetField(batch, "InstrumentNo", nextNo.GetNextJournalReferenceNo());
                }
                else 
                {
                    _sageWrap.SetField(batch, "InstrumentNo", transaction);
                }

                _sageWrap.SetField(batch, "UpdateNominalOnLine", true);
                _sageWrap.SetField(batch, "InstrumentDate", transaction);
                

                // Each detail read here is added to this entry through CreateDetailEntry.
                // MoveParent returns the cursor to the header level, so the outer Read loop
                // continues with the next header.
                if (_iterator.HasChild(SAGE200_NOM_JNL_DTL))
                {
                    // SAGE200_NOM_JNL_DTL
                    if (_iterator.MoveChild(SAGE200_NOM_JNL_DTL))
                    {
                        while (_iterator.Read())
                        {
                            CreateDetailEntry(_iterator.Item(), entry);
                        }
                        _iterator.MoveParent();
                    }   // MoveChild                   
                }


                // The entry and its instrument are validated before any database write, so a
                // validation failure reaches the catch with nothing saved.
                entry.Validate();
                batch.Validate();

                // Update and Post run in one PersistentObjectTransaction that is committed only
                // after both return.
                using (PersistentObjectTransaction pot = new PersistentObjectTransaction())
                {
                    entry.Update();
                    entry.Post();
                    pot.Commit();
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // After posting, the Sage posting reference URN is written back into the source
                // transaction.
                if (_tranHasURNFld)
                {
                    PostingReference reference = batch.PostingReference;
                    transaction.SetFieldValue("URN", _sageWrap.GetField(reference, "URN"), true);
                }

                batch.Dispose();
            }

            catch (Exception ex)
            {
                // Abort rethrows, which ends the header loop in CreateTransactions. Continue and
                // RejectRecord log the failure and let the next header be processed.
                switch (_errAction)
                {
                    // Discard whole Transaction
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC);
                        throw;

                    // Save Transaction only
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_HELD);

                        // An entry that cannot be saved (or was never created) is logged as discarded.
                        try
                        {
                            // The entry and the entries collection are saved without posting, so
                            // the journal is held rather than posted.
                            using (PersistentObjectTransaction pot = new PersistentObjectTransaction())
                            {
                                entry.Update();
                                entries.Update();
                                pot.Commit();
                            }
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        catch (Exception holdEx)
                        {
                            _sageWrap.LogError(transaction, holdEx, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC);
                        }
                        break;

                    // Disregard error and save whole Transaction
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC);
                        break;
                }
            }
            finally
            {
                // If a detail failure skipped the MoveParent above, the cursor is still on a child
                // record; this puts it back on the header level.
                if (_iterator.Item().TransactionId != SAGE200_NOM_JNL_HDR)
                {
                    _iterator.MoveParent();
                }   

                if (entry != null)
                {
                    entry.Dispose();
                }

            }
        }


        private void CreateDetailEntry(Transaction transaction, PendingNominalBatchEntry batchEntry)
        {
            // The item is created up front, but it joins the batch only if every field and
            // Validate succeed.
            PendingNominalBatchEntryItem item = batchEntry.CreateNewBatchItem();
            item.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                NominalSpecification nominal = _sageWrap.CreateNonimalSpec(transaction);

                _sageWrap.SetField(item, "NominalSpecification", nominal);
                _sageWrap.SetField(item, "Narrative", transaction);
                _sageWrap.SetField(item, "InstrumentNo", transaction);
                _sageWrap.SetFieldDecimal(item, "DebitAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(item, "CreditAmount", transaction, 2);

                // taxtype needs validating to have been set...
                // get it as a string and check it is a defined number

                string taxtypeValue = (string)transaction.GetValueNullReturn("TaxType");
                int taxtypeInt = 0;
                // TaxType must parse as an integer that is a defined, non-zero TaxTypeEnum value.
                // For example, "1" is set; "0", "" or "abc" are left unset, and TaxCode is then
                // ignored.
                if ((!string.IsNullOrEmpty(taxtypeValue)) && int.TryParse(taxtypeValue, out taxtypeInt))
                {
                    if (System.Enum.IsDefined(typeof(TaxTypeEnum), taxtypeInt))
                    {
                        if (taxtypeInt != 0) // gives an error even if it is set to 0
                        {
                            _sageWrap.SetField(item, "TaxType", (TaxTypeEnum)taxtypeInt);
                            string taxRate = (string)transaction.GetValueNullReturn("TaxCode");
                            int taxRateID = 0;
                            // TaxCode is read as a numeric id and looked up as a Sage tax code. A
                            // missing or non-numeric value leaves the item's tax code unset.
                            if ((!string.IsNullOrEmpty(taxRate)) && int.TryParse(taxRate, out taxRateID))
                            {
                                _sageWrap.SetField(item, "TaxCode", _sageWrap.GetTaxCodeById(taxRateID));
                            }
                        }
                    }

                }
                _sageWrap.SetField(item, "TransactionAnalysisCode", transaction);

                item.Validate();

                batchEntry.PendingNominalBatchItems.Add(item);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_DTL_ERR);
                // Abort and RejectRecord rethrow to CreateEntry, whose handler then deals with the
                // whole header. Continue drops only this detail line and keeps reading the others.
                switch (_errAction)
                {
                    // Allow error to propagate so that the whole transformation process is stopped
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;

                    // Ignore remaining detail transactions and reset pending header transaction to post
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Any SageAccountingException raised while setting the title is treated as a clash and
        /// reported as false. Other exceptions reach CreateEntry's handler.
        /// </summary>
        private bool PutUniqueBatchTitle(PendingNominalBatchEntry entry, string title)
        {
            try
            {
                _sageWrap.SetField(entry, "BatchTitle", title);
                return true;
            }
            catch (SageAccountingException ex)
            {
                return false;
            }
        }



        #region IDisposable

        // DO NOT FORGET TO DISPOSE NON-MANAGED RESOURCES!!!
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~NLManualEntry()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wrapper received in Initialise, so this object ends that wrapper's
        /// lifetime. The finalizer path disposes nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // DISPOSE
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
        #endregion
    }
}

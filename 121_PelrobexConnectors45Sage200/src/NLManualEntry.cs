/*
 * Imports nominal manual journals into Sage 200, building one journal instrument per header record
 * with one instrument item per child record. CreateTransactions checks that the first record is a
 * manual journal header and then passes each header to CreateEntry. CreateEntry sets the header
 * fields and calls CreateDetailEntry for each item row, then validates and updates the instrument
 * and writes the URN back. Errors at item or header level are logged, and only the two Stop
 * actions rethrow. After each entry the iterator is put back at header level.
 */
using System;
using Microsoft.Win32.SafeHandles;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;

namespace Pelrobex.Connectors45.Sage200
{
    class NLManualEntry : ISage200Import, IDisposable
    {
        const string SAGE200_NOM_JNL_HDR = "NominalManualJournal";
        const string SAGE200_NOM_JNL_DTL = "NominalManualJournalItem";

        Pelrobex.Resources.eTransformErrorAction _errAction;
        Pelrobex.Data.Transform.TransactionIterator _iterator;
        Sage200APIWrapper _sageWrap;
        bool _tranHasURNFld;
        string _transformId;

        void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
        }
        /// <summary>
        /// It has no setter or initialiser, so it stays false.
        /// </summary>
        bool ISage200Import.IsPrintJob { get; }
        void ISage200Import.CreateTransactions()
        {
            if(!_iterator.EOF)
            {
                 _iterator.MoveFirst();

                //test the transaction with first record
                Transaction transaction = _iterator.Item();

                // Whether to write back the URN is decided once from the first header and applies
                // to every header.
                _tranHasURNFld = transaction.HasField("URN");

                string tranId = transaction.TransactionId;

                if (tranId != SAGE200_NOM_JNL_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_NOM_JNL_HDR));
                 
            }
            
            int i = 0;

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);
                i++;

                // Releases memory after every 100 headers.
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }
        void ISage200Import.Post()
        {
        }
        void CreateEntry(Transaction transaction)
        {
            // Created before the try so the finally block can dispose it whether or not the entry
            // succeeds.
            NominalJournalInstrument nomInstr = NominalManualJournalInstrumentFactory.Factory.CreateNew();

            try
            {
                nomInstr.Warnings += _sageWrap.Transaction_Warnings;

                _sageWrap.SetField(nomInstr, "InstrumentItemNarrative", transaction);
                _sageWrap.SetField(nomInstr, "Source", LedgerNumberEnum.linNominalLedger);

                // Presence of the field is checked for each header. Without InstrumentNo, the next
                // Sage journal reference number is fetched and used instead.
                if(!transaction.HasField("InstrumentNo"))
                {
                    NominalNextJournalReferenceNumber nextRef = NominalNextJournalReferenceNumberFactory.Factory.Fetch();
                    _sageWrap.SetField(nomInstr, "InstrumentNo", nextRef.GetNextJournalReferenceNo());
                }  
                else
                {
                    _sageWrap.SetField(nomInstr, "InstrumentNo", transaction);
                } 

                _sageWrap.SetField(nomInstr, "UpdateNominalOnLine", true);
                
                _sageWrap.SetField(nomInstr, "InstrumentDate", transaction);

                // Each item row goes to CreateDetailEntry. Under error actions other than the two
                // Stop actions, a failing row is logged and the remaining rows still run against
                // the same instrument.
                if (_iterator.HasChild(SAGE200_NOM_JNL_DTL)
                    && _iterator.MoveChild(SAGE200_NOM_JNL_DTL))
                {
                    while (_iterator.Read())
                    {
                        CreateDetailEntry(_iterator.Item(), nomInstr);
                    }
                    _iterator.MoveParent();
                }

                // The instrument is checked once all items are added. An exception from Validate
                // or Update goes to the catch below, and the header is not audited as inserted.
                nomInstr.Validate();
                nomInstr.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if(_tranHasURNFld)
                {
                    PostingReference pr = nomInstr.PostingReference;
                    // The URN is read from the posting reference through the wrapper's GetField
                    // and stored on the source transaction.
                    transaction.SetFieldValue("URN", _sageWrap.GetField(pr, "URN"), true);
                }
                
                nomInstr.Dispose();
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_MAN_ENTRY_IMP_ERR_DISC);

                // Stop and StopAndTryToRollbackTransaction rethrow here. Under any other action the
                // error is logged, that journal is not written and the next header is processed.
                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.StopAndTryToRollbackTransaction:
                        throw;
                }
            }
            finally
            {
                // An error raised while reading items leaves the iterator on an item record.
                // Moving to the parent lets the outer Read loop continue with headers.
                if (_iterator.Item().TransactionId != SAGE200_NOM_JNL_HDR)
                {
                    _iterator.MoveParent();
                }

                nomInstr?.Dispose();
            }
        }
        void CreateDetailEntry(Transaction transaction, NominalJournalInstrument nominalInstrument)
        {
            NominalJournalInstrumentItem nomInstrItem = nominalInstrument.CreateNewInstrumentItem();
            nomInstrItem.Warnings += _sageWrap.Transaction_Warnings;

            // Each item row is audited as processed before any field is set, and as inserted only
            // after all its fields are set.
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {

                NominalSpecification nomSpec = _sageWrap.CreateNonimalSpec(transaction);
                _sageWrap.SetField(nomInstrItem, "NominalSpecification", nomSpec);

                _sageWrap.SetField(nomInstrItem, "Narrative", transaction);
                
                _sageWrap.SetField(nomInstrItem, "InstrumentNo", transaction);

                _sageWrap.SetFieldDecimal(nomInstrItem, "DebitAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(nomInstrItem, "CreditAmount", transaction, 2);

                string taxType = (string)transaction.GetValueNullReturn("TaxType");
                int tTypeInt = 0;

                // TaxType must be numeric text for a defined TaxTypeEnum value other than 0. For
                // example, "abc", an undefined number or "0" leave both tax type and tax code
                // unset.
                if (!string.IsNullOrEmpty(taxType)
                    && int.TryParse(taxType, out tTypeInt)
                    && Enum.IsDefined(typeof(TaxTypeEnum), tTypeInt)
                    && tTypeInt != 0)
                {
                    _sageWrap.SetField(nomInstrItem, "TaxType", (TaxTypeEnum)tTypeInt);
                    
                    string taxCode = (string)transaction.GetValueNullReturn("TaxCode");
                    int taxCodeInt = 0;

                    // TaxCode is looked up by numeric id, and only once a tax type has been
                    // accepted.
                    if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out taxCodeInt))
                    {
                        _sageWrap.SetField(nomInstrItem, "TaxCode", _sageWrap.GetTaxCodeById(taxCodeInt));
                    }
                }

               _sageWrap.SetField(nomInstrItem, "TransactionAnalysisCode", transaction);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
                 
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.NOM_MAN_ENTRY_DTL_ERR);

                // Rethrowing here skips the rest of CreateEntry for this header. The header catch
                // then logs the error again and applies the same action.
                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.StopAndTryToRollbackTransaction:
                        throw;
                }
            }
        }

        void DisposeObj(IDisposable obj)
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
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposing this importer disposes the wrapper it was given, while the finalizer path
        /// disposes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }
    }
}

/*
 * Imports nominal cash journal transactions into Sage 200 as bank tax payment journal instruments,
 * one instrument per header transaction. CreateTransactions first checks that the first item is a
 * NominalCashJournal header and records which optional fields it carries. It then reads each
 * header and passes it to CreateEntry, forcing a collection every hundred headers. CreateEntry
 * walks the header's NominalCashJournalItem children, builds settlement lines or bank charges,
 * totals the cheque and goods values and commits the instrument. Errors are logged per header and
 * are rethrown only for the Abort action.
 */
using System;

using Sage.ObjectStore;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.CashBook;

using Pelrobex.Data.Transform;
using Sage.Common.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    internal class NLCashEntry : ISage200Import, IDisposable
    {
        private const string SAGE200_NOM_CASH_JNL_HDR = "NominalCashJournal";
        private const string SAGE200_NOM_CASH_JNL_DTL = "NominalCashJournalItem";
        private const string SAGE200_NOM_CASH_IS_BANC_CHG_FLAG = "IsBankCharge";
        private const string SAGE200_NOM_CASH_IS_PAYMENT_FLAG = "IsPaymentEntry";

        private string _transformId;
        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;

        /// <summary>
        /// These flags are read once from the first header and then applied to every header in the
        /// batch.
        /// </summary>
        private bool _tranHasURNFld;
        private bool _tranHasChqValFld;
        private bool _tranHasGoodsValFld;
        private bool _tranHasEntryTypeFld;
        private bool _tranHasBnkChgFld;

        /// <summary>
        /// Keeps the iterator, error action and wrapper, and takes the Application from the
        /// wrapper; Dispose later disposes that same wrapper.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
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
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                Transaction firstTran = this._iterator.Item();
                string firstTranCode = firstTran.TransactionId;
                this._tranHasURNFld = firstTran.HasField("URN");
                this._tranHasChqValFld = firstTran.HasField("ChequeValue");
                this._tranHasGoodsValFld = firstTran.HasField("ChequeGoodsValue");
                this._tranHasEntryTypeFld = firstTran.HasField(NLCashEntry.SAGE200_NOM_CASH_IS_PAYMENT_FLAG);

                // A batch whose first item is of any other transaction type is rejected before
                // anything is written.
                if (firstTranCode != NLCashEntry.SAGE200_NOM_CASH_JNL_HDR)
                {
                    throw new System.Exception(
                        string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTranCode, NLCashEntry.SAGE200_NOM_CASH_JNL_HDR)
                    );
                }
            }

            int MemoryCounter = 0;
            while (this._iterator.Read())
            {
                Transaction tran = this._iterator.Item();
                // Each header is audited as processed before CreateEntry runs, and as inserted
                // only after its instrument commits.
                this._sageWrap.AuditController.OnProcess(this._transformId, tran);
                this.CreateEntry(tran);

                MemoryCounter++;
                MemoryManager.UpdateReleaseMemory(ref MemoryCounter);
            }
        }

        /// <summary>
        /// Empty because each instrument is already committed inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so that the finally block can dispose whichever objects
            // were created before a failure.
            BankTaxPaymentJournalInstrument instr = null;
            NominalSettlementJournalInstrumentItem details = null;
            BankSettlementNominalCharge charges = null;

            try
            {
                instr = BankTaxPaymentJournalInstrumentFactory.Factory.CreateNew();

                decimal chequeValue = 0M;
                decimal goodsValue = 0M;
                bool hasTaxCode = false;

                //bank
                string bankRef = (string)transaction.GetValueNullReturn("Bank");
                // The bank reference string is resolved to a bank object before it is assigned.
                this._sageWrap.SetField(instr, "Bank", this._sageWrap.GetBankByReference(bankRef));

                this._sageWrap.SetField(instr, "UpdateBankOnLine", true);
                this._sageWrap.SetField(instr, "UpdateNominalOnLine", true);
                this._sageWrap.SetField(instr, "ChequeDescription", transaction);
                this._sageWrap.SetField(instr, "InstrumentDate", transaction);
                this._sageWrap.SetField(instr, "SecondReferenceNo", transaction);

                // Entry Type - only if field present 
                JournalEntryTypeEnum entryType = JournalEntryTypeEnum.NominalJournalCreditEntry;

                if (this._tranHasEntryTypeFld)
                {
                    string tranEntryType = (string)transaction.GetValueNullReturn(NLCashEntry.SAGE200_NOM_CASH_IS_PAYMENT_FLAG);
                    bool isPayment = false;

                    if (bool.TryParse(tranEntryType, out isPayment) && isPayment)
                    {
                        entryType = JournalEntryTypeEnum.NominalJournalDebitEntry;
                    }
                }
                this._sageWrap.SetField(instr, "EntryType", entryType);

                // The flag is true when the wrapper's base currency differs from the bank's ISO
                // currency code. In that case tax comes from the header and both exchange rates
                // are set; otherwise tax comes from each detail line.
                bool currenciesTheSame = (this._sageWrap.BaseCurrency != instr.BankCurrency.CurrencyISOCode.Code);

                if (currenciesTheSame)
                {
                    // tax code
                    string taxCode = (string)transaction.GetValueNullReturn("TaxCode");
                    int iTaxCode = 0;
                    // Header tax is applied only when TaxCode parses as an integer.
                    if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out iTaxCode))
                    {
                        this._sageWrap.SetField(instr, "TaxCode", this._sageWrap.GetTaxCodeById(iTaxCode));
                        // ChequeTaxValue is read back after it is set. Only a non-zero value marks
                        // the entry as taxed, which later lets ChequeGoodsValue be written.
                        this._sageWrap.SetFieldDecimal(instr, "ChequeTaxValue", transaction, 2);

                        decimal taxValue = (decimal)this._sageWrap.GetField(instr, "ChequeTaxValue");
                        hasTaxCode = (taxValue != 0M);
                    }

                    this._sageWrap.SetField(instr.ChequeToAccountCurrencyRate, "CurrencyToRate", transaction, "ChequeToAccountCurrencyRate");
                    this._sageWrap.SetField(instr.BankChequeToBaseCurrencyRate, "CurrencyToRate", transaction, "BankChequeToBaseCurrencyRate");
                }

                if (this._iterator.HasChild(NLCashEntry.SAGE200_NOM_CASH_JNL_DTL))
                {
                    if (this._iterator.MoveChild(NLCashEntry.SAGE200_NOM_CASH_JNL_DTL))
                    {
                        while (this._iterator.Read())
                        {
                            Transaction dtlTran = this._iterator.Item();
                            this._sageWrap.AuditController.OnProcess(this._transformId, dtlTran);
                            // Unlike the header flags, IsBankCharge is checked on every detail
                            // line. A missing or unparseable value treats the line as an ordinary
                            // settlement line.
                            this._tranHasBnkChgFld = dtlTran.HasField(NLCashEntry.SAGE200_NOM_CASH_IS_BANC_CHG_FLAG);

                            bool isBankCharge = false;
                            if (this._tranHasBnkChgFld)
                            {
                                string isBankChargeStr = dtlTran.GetValueNullReturn(NLCashEntry.SAGE200_NOM_CASH_IS_BANC_CHG_FLAG) as string;
                                bool.TryParse(isBankChargeStr, out isBankCharge);
                            }

                            string grossAmount = dtlTran.GetValueNullReturn("GrossAmount") as string;

                            decimal iGrossAmount = 0;
                            // decimal.TryParse uses the current culture. A missing or unparseable
                            // amount fails the whole header, and the error message names the
                            // header's transaction id.
                            if (!decimal.TryParse(grossAmount, out iGrossAmount))
                            {
                                throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, grossAmount, "GrossAmount", transaction.TransactionId));
                            }

                            if (!isBankCharge)
                            {
                                details = instr.CreateNewSettlementJournalInstrumentItem();
                                details.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(this._sageWrap.Transaction_Warnings);
                                this._sageWrap.SetField(details, "NominalSpecification", this._sageWrap.CreateNonimalSpec(dtlTran));
                                this._sageWrap.SetField(details, "Narrative", dtlTran);
                                // Example: lines of 100 and 50 plus a bank charge of 5 leave
                                // goodsValue at 150 and chequeValue at 145.
                                goodsValue += iGrossAmount;
                                chequeValue += iGrossAmount;
                                this._sageWrap.SetFieldDecimal(details, "GrossAmount", iGrossAmount, 2);
                                this._sageWrap.SetField(details, "InstrumentDate", dtlTran);

                                if (!currenciesTheSame)
                                {
                                    string taxCode = dtlTran.GetValueNullReturn("TaxCode") as string;
                                    int iTaxCode = 0;
                                    if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out iTaxCode))
                                    {
                                        this._sageWrap.SetField(details, "TaxCode", this._sageWrap.GetTaxCodeById(iTaxCode));
                                        this._sageWrap.SetFieldDecimal(details, "TaxAmount", dtlTran, 2);
                                    }
                                }
                            }
                            else
                            {
                                // A bank charge lowers the cheque value but not the goods value.
                                // It goes into the instrument's BankCharges collection rather than
                                // becoming a settlement line.
                                charges = BankSettlementNominalChargeFactory.Factory.CreateNew();
                                charges.Warnings += new Sage.Common.DataAccess.BusinessObject.WarningHandler(this._sageWrap.Transaction_Warnings);

                                chequeValue -= iGrossAmount;

                                this._sageWrap.SetFieldDecimal(charges, "Amount", iGrossAmount, 2);
                                this._sageWrap.SetField(charges, "NominalSpecification", this._sageWrap.CreateNonimalSpec(dtlTran));
                                this._sageWrap.SetField(charges, "Narrative", dtlTran);

                                instr.BankCharges.Add(charges);
                            }

                            this._sageWrap.AuditController.OnInsert(this._transformId, dtlTran);
                        }

                        // Returns to the header level so that the outer loop in CreateTransactions
                        // reads the next header.
                        this._iterator.MoveParent();
                    }
                }

                // A ChequeValue supplied on the header takes precedence over the computed total.
                // This applies only when the first header carried the field and this header has it
                // set.
                if (this._tranHasChqValFld && transaction.IsFieldSet("ChequeValue"))
                {
                    this._sageWrap.SetFieldDecimal(instr, "ChequeValue", transaction, 2);
                }
                else
                {
                    this._sageWrap.SetField(instr, "ChequeValue", chequeValue);
                }

                // ChequeGoodsValue is written only in the differing-currency case or when the
                // header tax was non-zero; otherwise it is not set here.
                if (currenciesTheSame || hasTaxCode)
                {
                    if (this._tranHasGoodsValFld && transaction.IsFieldSet("ChequeGoodsValue"))
                    {
                        this._sageWrap.SetFieldDecimal(instr, "ChequeGoodsValue", transaction, 2);
                    }
                    else {
                        this._sageWrap.SetField(instr, "ChequeGoodsValue", goodsValue);
                    }
                }

                // Commit is reached only if Update succeeds; an exception leaves the transaction
                // uncommitted when it is disposed.
                using (PersistentObjectTransaction tran = new PersistentObjectTransaction())
                {
                    instr.Update();
                    tran.Commit();
                }

                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);

                // The URN of the posting reference is written back onto the source transaction.
                if (this._tranHasURNFld)
                {
                    PostingReference postRef = instr.PostingReference;
                    transaction.SetFieldValue("URN", this._sageWrap.GetField(postRef, "URN"), true);
                }
            }
            catch (Exception ex)
            {
                // Other error actions swallow the exception, so this header is skipped and
                // CreateTransactions carries on with the next one.
                this._sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_CASH_IMPORT_ERR);

                if (this._errAction == eTransformErrorAction.Abort)
                {
                    throw;
                }
            }
            finally
            {
                // A failure inside the detail loop leaves the iterator on a child item, so it is
                // moved back to the header level for the outer loop to resume there.
                if (this._iterator.Item().TransactionId != NLCashEntry.SAGE200_NOM_CASH_JNL_HDR)
                    this._iterator.MoveParent();

                if (instr != null) instr.Dispose();
                if (details != null) details.Dispose();
                if (charges != null) charges.Dispose();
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
        ~NLCashEntry()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the wrapper; the finalizer passes false and releases
        /// nothing.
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

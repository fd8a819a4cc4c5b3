/*
 * Imports nominal cash journal records as bank tax payment journals, one journal per header
 * record. CreateTransactions checks that the first record is a journal header, notes which
 * optional fields the feed carries, then walks every header and hands it to CreateEntry.
 * CreateEntry fills the journal header, turns each child item into either a nominal settlement
 * line or a bank charge, derives the cheque and goods totals where the feed omits them, saves the
 * journal and writes the posting URN back to the source. Initialise must run first, since both
 * methods rely on the iterator, wrapper and error action it stores.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Sage.Common.Collections.Generic;

namespace Pelrobex.Connectors.Sage200 {
    class NLCashEntry : ISage200Import, IDisposable {
        private const string SAGE200_NOM_CASH_JNL_HDR = "NominalCashJournal";
        private const string SAGE200_NOM_CASH_JNL_DTL = "NominalCashJournalItem";
        private const string SAGE200_NOM_CASH_IS_BANK_CHG_FLAG = "IsBankCharge";
        private const string SAGE200_NOM_CASH_IS_PAYMENT_FLAG = "IsPaymentEntry";
        private TransactionIterator _iterator;
        private Application _application;
        /// <summary>
        /// These flags are set once from the first header record in CreateTransactions and then
        /// assumed to hold for every later record; the bank-charge flag is instead re-read on each
        /// detail item.
        /// </summary>
        private bool _tranHasChqValFld = false;
        private bool _tranHasGoodsValFld = false;
        private bool _tranHasEntryTypeFld = false;
        private bool _tranHasBnkChgFld = false;
        private bool _tranHasURNFld = false;
        private eTransformErrorAction _errAction;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;

        /// <summary>
        /// Stores the run context used by CreateTransactions and CreateEntry; the application
        /// object comes from the wrapper.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage200APIWrapper wrapper) {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob {
            get { return false; }
        }

        void ISage200Import.CreateTransactions() {
            int trnCount;

            // On an empty iterator these checks are skipped and the read loop below simply finds
            // nothing.
            if (_iterator.EOF == false) {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                String tranType = tran.TransactionId;
                _tranHasURNFld = tran.HasField("URN");
                _tranHasChqValFld = tran.HasField("ChequeValue");
                _tranHasGoodsValFld = tran.HasField("ChequeGoodsValue");
                _tranHasEntryTypeFld = tran.HasField(SAGE200_NOM_CASH_IS_PAYMENT_FLAG);

                // Any other transaction id in the first record stops the import before anything is
                // saved, so a feed of the wrong kind fails as a whole.
                if (tranType != SAGE200_NOM_CASH_JNL_HDR) {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                        tranType, SAGE200_NOM_CASH_JNL_HDR));
                }
                
            }
            trnCount = 0;
            // Each header record is audited before CreateEntry runs; a failure inside CreateEntry
            // is logged there and only reaches this loop when the error action is abort.
            while (_iterator.Read()) {
                Transaction tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(this._transformId, tran);

                CreateEntry(tran);

                trnCount++;
                MemoryManager.UpdateReleaseMemory(ref trnCount);
            }
        }

        /// <summary>
        /// Nothing remains to post here because CreateEntry commits each journal as soon as it is
        /// built.
        /// </summary>
        void ISage200Import.Post() {
        }

        /// <summary>
        /// Builds, saves and disposes one journal for the header at the iterator's current
        /// position, stepping into its child items and back out, so the iterator is left at header
        /// level for the next Read in CreateTransactions.
        /// </summary>
        private void CreateEntry(Transaction transaction) {
            BankTaxPaymentJournalInstrument nomBankCashJnl = null;
            NominalSettlementJournalInstrumentItem nomBKCashJnlDtl = null;
            BankSettlementNominalCharge nomCharge = null;
            try {
                nomBankCashJnl = BankTaxPaymentJournalInstrumentFactory.Factory.CreateNew();
                decimal totalGoods = 0.0M;
                decimal totalEntries = 0.0M;

                bool isTaxEntry = false;

                //We have to set any default fields if required to avoid compulsory fields as defined in DD
                string bankStr = transaction.GetValueNullReturn("Bank") as string;
                // The bank is resolved from the record's bank reference, and both online-update
                // flags are set to true for every journal.
                _sageWrap.SetField(nomBankCashJnl, "Bank", _sageWrap.GetBankByReference(bankStr));
                _sageWrap.SetField(nomBankCashJnl, "UpdateBankOnLine", true);
                _sageWrap.SetField(nomBankCashJnl, "UpdateNominalOnLine", true);

                //hdr
                _sageWrap.SetField(nomBankCashJnl, "InstrumentNo", transaction);
                _sageWrap.SetField(nomBankCashJnl, "ChequeDescription", transaction);
                _sageWrap.SetField(nomBankCashJnl, "InstrumentDate", transaction);
                _sageWrap.SetField(nomBankCashJnl, "SecondReferenceNo", transaction);

                //Entry type
                JournalEntryTypeEnum jType = JournalEntryTypeEnum.ReceiptTax;
                // A receipt is the default; only a present flag field whose text parses as a
                // boolean true makes it a payment, so "True" or "true" give a payment while "1",
                // "yes" or an empty value leave it a receipt.
                if (_tranHasEntryTypeFld) {
                    string isPaymentStr = transaction.GetValueNullReturn(SAGE200_NOM_CASH_IS_PAYMENT_FLAG) as string;
                    bool isPayment = false;
                    if (bool.TryParse(isPaymentStr, out isPayment)) {
                        if (isPayment)
                            jType = JournalEntryTypeEnum.PaymentTax;
                    }
                }

                _sageWrap.SetField(nomBankCashJnl, "EntryType", jType);

                // skipTax is true when the bank's currency code equals the base currency; then tax
                // is taken per line below, otherwise the header gets a tax code, tax value and
                // both exchange rates.
                bool skipTax = _sageWrap.BaseCurrency == nomBankCashJnl.BankCurrency.CurrencyISOCode.Code;
                if (!skipTax) {
                    //Tax Code
                    string tc = transaction.GetValueNullReturn("TaxCode") as string;
                    int taxCodeInt = 0;
                    // The tax code must be an integer id; an empty or non-numeric value leaves the
                    // header without tax code or tax value.
                    if (!string.IsNullOrEmpty(tc) && int.TryParse(tc, out taxCodeInt)) {
                        _sageWrap.SetField(nomBankCashJnl, "TaxCode", _sageWrap.GetTaxCodeById(taxCodeInt));
                        _sageWrap.SetFieldDecimal(nomBankCashJnl, "ChequeTaxValue", transaction);
                        // A nonzero tax value marks the entry as taxed, which later lets the goods
                        // value be set.
                        isTaxEntry = (decimal)_sageWrap.GetField(nomBankCashJnl, "ChequeTaxValue") != 0.0M;
                    }
                    _sageWrap.SetField(nomBankCashJnl.ChequeToAccountCurrencyRate, "CurrencyToRate", transaction, "ChequeToAccountCurrencyRate");
                    _sageWrap.SetField(nomBankCashJnl.BankChequeToBaseCurrencyRate, "CurrencyToRate", transaction, "BankChequeToBaseCurrencyRate");
                } 

                // Child items are read by moving the shared iterator into the detail level; Read
                // then walks those items until MoveParent returns to the header.
                if (_iterator.HasChild(SAGE200_NOM_CASH_JNL_DTL)) {
                    if (_iterator.MoveChild(SAGE200_NOM_CASH_JNL_DTL)) {
                        while (_iterator.Read()) {
                            Transaction dtlTran = _iterator.Item();
                            _sageWrap.AuditController.OnProcess(this._transformId, dtlTran);

                            // A missing flag field or text that does not parse as a boolean leaves
                            // isBnkChg false, so the item is treated as an ordinary nominal line.
                            _tranHasBnkChgFld = dtlTran.HasField(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG);

                            bool isBnkChg = false;
                            if (_tranHasBnkChgFld) {
                                bool.TryParse(dtlTran.GetValueNullReturn(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG) as string, out isBnkChg);
                            }

                            string grossStr = dtlTran.GetValueNullReturn("GrossAmount") as string;
                            decimal gross = 0.0M;
                            // Every item needs a parseable gross amount, charges included; the
                            // message names the header's transaction id, and the exception is
                            // handled by CreateEntry's own catch.
                            if (!decimal.TryParse(grossStr, out gross)) {
                                throw new FormatException(
                                    String.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, grossStr, "GrossAmount", transaction.TransactionId));
                            }

                            // For a receipt with items of 100 and 20 and a bank charge of 5,
                            // totalGoods ends at 120 and totalEntries at 115; as a payment
                            // totalEntries would be 125. Only ordinary lines count toward goods.
                            if (!isBnkChg) {
                                nomBKCashJnlDtl = nomBankCashJnl.CreateNewSettlementJournalInstrumentItem();
                                nomBKCashJnlDtl.Warnings += new BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);
                                _sageWrap.SetField(nomBKCashJnlDtl, "NominalSpecification", _sageWrap.CreateNonimalSpec(dtlTran));
                                _sageWrap.SetField(nomBKCashJnlDtl, "Narrative", dtlTran);

                                totalGoods += gross;
                                totalEntries += gross;

                                _sageWrap.SetFieldDecimal(nomBKCashJnlDtl, "GrossAmount", gross);

                                _sageWrap.SetField(nomBKCashJnlDtl, "InstrumentDate", dtlTran);
                                _sageWrap.SetField(nomBKCashJnlDtl, "TransactionAnalysisCode", dtlTran);
                                // With bank currency equal to base currency, tax is set per line
                                // instead: a numeric tax code brings the line's goods and tax
                                // amounts from the item.
                                if (skipTax) {
                                    string taxStr = dtlTran.GetValueNullReturn("TaxCode") as string;
                                    int taxCodeId = 0;
                                    if (!string.IsNullOrEmpty(taxStr) && int.TryParse(taxStr, out taxCodeId)) {
                                        _sageWrap.SetField(nomBKCashJnlDtl, "TaxCode", _sageWrap.GetTaxCodeById(taxCodeId));
                                        _sageWrap.SetFieldDecimal(nomBKCashJnlDtl, "GoodsAmount", dtlTran);
                                        _sageWrap.SetFieldDecimal(nomBKCashJnlDtl, "TaxAmount", dtlTran);
                                    }
                                }
                            } else {
                                // Charges are added to the journal's BankCharges collection rather
                                // than created through the journal like ordinary lines.
                                nomCharge = BankSettlementNominalChargeFactory.Factory.CreateNew();
                                nomCharge.Warnings += new BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);
                                // A charge adds to a payment's total and is taken off a receipt's.
                                if (jType == JournalEntryTypeEnum.PaymentTax) {
                                    totalEntries += gross;
                                }
                                else {
                                    totalEntries -= gross;
                                }

                                _sageWrap.SetFieldDecimal(nomCharge, "Amount", gross);
                                _sageWrap.SetField(nomCharge, "NominalSpecification", _sageWrap.CreateNonimalSpec(dtlTran));
                                _sageWrap.SetField(nomCharge, "Narrative", dtlTran);
                                nomBankCashJnl.BankCharges.Add(nomCharge);
                            }

                            // Each item is audited as inserted once it is attached to the journal,
                            // before the journal itself is saved.
                            _sageWrap.AuditController.OnInsert(this._transformId, dtlTran);
                        }

                        // Returns the iterator to the header level so the caller's next Read moves
                        // on to the next header.
                        _iterator.MoveParent(); //parent node of the CB entry - Header
                    }
                }

                // A cheque value present and set in the source wins over the computed total;
                // otherwise totalEntries is used, for example 115 in the receipt above.
                if (_tranHasChqValFld && transaction.IsFieldSet("ChequeValue")) {
                    _sageWrap.SetFieldDecimal(nomBankCashJnl, "ChequeValue", transaction);
                } else {
                    _sageWrap.SetField(nomBankCashJnl, "ChequeValue", totalEntries);
                }

                // The goods value follows the same rule, falling back to totalGoods, and is only
                // written when tax is not skipped or the entry carries a nonzero tax value.
                if (!skipTax || isTaxEntry) {
                    if (_tranHasGoodsValFld && transaction.IsFieldSet("ChequeGoodsValue")) {
                        _sageWrap.SetFieldDecimal(nomBankCashJnl, "ChequeGoodsValue", transaction);
                    } else {
                        _sageWrap.SetField(nomBankCashJnl, "ChequeGoodsValue", totalGoods);
                    }
                }


                // Update and Commit share one persistent-object transaction; if Update throws,
                // Commit is not reached and the error goes to the catch below.
                using (var psTran = new PersistentObjectTransaction()) {
                    nomBankCashJnl.Update();
                    psTran.Commit();
                }

                _sageWrap.AuditController.OnInsert(this._transformId, transaction);
                // After a successful save, the posting reference's URN is written back to the
                // source record when the feed has a URN field.
                if (_tranHasURNFld) {
                    PostingReference pr = nomBankCashJnl.PostingReference;
                    transaction.SetFieldValue("URN", _sageWrap.GetField(pr, "URN"), true);
                }
            } catch (Exception exc) {
                // Every failure is logged against the header record; only the abort action
                // rethrows, otherwise the record is skipped and the caller goes on to the next
                // header.
                _sageWrap.LogError(transaction, exc, Sage200Rsrc.NOM_CASH_IMPORT_ERR);
                if (_errAction == eTransformErrorAction.eTransformErrorActionAbort) {
                    throw;//move up
                }
            } finally {
                // When a failure leaves the iterator on a detail item, this steps it back to the
                // header level so the outer loop stays in step.
                if (_iterator.Item().TransactionId != SAGE200_NOM_CASH_JNL_HDR) {
                    //only the header is not child as the root of all
                    _iterator.MoveParent();
                }

                // The journal and the last line and charge objects built are disposed whether or
                // not the save succeeded.
                if (nomBankCashJnl != null) {
                    nomBankCashJnl.Dispose();
                }
                if (nomBKCashJnlDtl != null) {
                    nomBKCashJnlDtl.Dispose();
                }
                if (nomCharge != null) {
                    nomCharge.Dispose();
                }
            }
        }

        ~NLCashEntry() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the importer also disposes the wrapper handed in through Initialise, so that
        /// wrapper must not be used afterwards; the finalizer path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (_sageWrap != null) this.DisposeObj(_sageWrap);
            }
        }

        private void DisposeObj(IDisposable obj) {
            if (obj != null) {
                obj.Dispose();
                obj = null;
            }
        }
    }
}

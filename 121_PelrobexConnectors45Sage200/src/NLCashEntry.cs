/*
 * Imports nominal cash journals into Sage 200 from a transform's transaction iterator, writing one
 * bank payment instrument per header record. Initialise stores the iterator, the error action and
 * the shared API wrapper. CreateTransactions then checks the first record and walks the headers,
 * passing each one to CreateEntry. CreateEntry fills the header fields, descends into the child
 * item records to add settlement items and bank charges while keeping totals, writes the
 * instrument and returns its URN to the transaction. Field-presence flags taken from the first
 * header apply to every later header, and the iterator is put back at header level after each
 * entry.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.DataMap;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.Tax;

namespace Pelrobex.Connectors45.Sage200
{
    class NLCashEntry : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids expected for header and item records. The header id is checked on the
        /// first record and again in the finally block of CreateEntry.
        /// </summary>
        const string SAGE200_NOM_CASH_JNL_HDR = "NominalCashJournal";
        const string SAGE200_NOM_CASH_JNL_DTL = "NominalCashJournalItem";
        /// <summary>
        /// Optional item field. Its text, parsed with bool.TryParse, marks the row as a bank charge
        /// rather than a settlement item.
        /// </summary>
        const string SAGE200_NOM_CASH_IS_BANK_CHG_FLAG = "IsBankCharge";
        /// <summary>
        /// Optional header field. Only a value that parses to true changes the entry type to
        /// Payment.
        /// </summary>
        const string SAGE200_NOM_CASH_IS_PAYMENT_FLAG = "IsPaymentEntry";

        Application _application;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator;
        Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Presence flags for optional fields. All but the bank-charge flag are read once from the
        /// first header, while the bank-charge flag is read again for every item row.
        /// </summary>
        bool _tranHasBnkChgFld;
        bool _tranHasChqValFld;
        bool _tranHasEntryTypeFld;
        bool _tranHasGoodsValFld;
        bool _tranHasURNFld;
        string _transformId;

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }
        bool ISage200Import.IsPrintJob => false;
        void ISage200Import.CreateTransactions()
        {
            // Validation is skipped when the iterator is already at EOF.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                //test the transaction with first record
                Transaction tran = _iterator.Item();

                _tranHasURNFld = tran.HasField("URN");
                _tranHasChqValFld = tran.HasField("ChequeValue");
                _tranHasGoodsValFld = tran.HasField("ChequeGoodsValue");
                _tranHasEntryTypeFld = tran.HasField(SAGE200_NOM_CASH_IS_PAYMENT_FLAG);

                string tranId = tran.TransactionId;

                // Only the first record's id is checked, and a wrong id stops the whole import
                // before anything is written.
                if (tranId != SAGE200_NOM_CASH_JNL_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_NOM_CASH_JNL_HDR));
            }
            int i = 0;

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                i++;

                // i counts headers processed, so memory is released after every 100 entries.
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }
        void ISage200Import.Post()
        {
        }
        void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so the finally block can dispose whatever was created. The
            // item and charge variables hold only the most recently created objects.
            BankTaxPaymentJournalInstrument nomCashInstr = null;
            NominalSettlementJournalInstrumentItem nomCashInstrItem = null;
            BankSettlementNominalCharge bankCharge = null;

            try
            {
                nomCashInstr = BankTaxPaymentJournalInstrumentFactory.Factory.CreateNew();

                // Running totals built from item rows. goodsVal sums the settlement item amounts,
                // and chqVal adds those and adjusts for bank charges. They are used only when the
                // header does not supply ChequeValue or ChequeGoodsValue.
                decimal chqVal = 0;
                decimal goodsVal = 0;
                bool hasTax = false;

                
                string bankRef = (string)transaction.GetValueNullReturn("Bank");
                // The bank is looked up by the header's Bank reference, and its currency later
                // decides whether the foreign-currency path is taken.
                _sageWrap.SetField(nomCashInstr, "Bank", _sageWrap.GetBankByReference(bankRef));
                _sageWrap.SetField(nomCashInstr, "UpdateBankOnLine", true);
                _sageWrap.SetField(nomCashInstr, "UpdateNominalOnLine", true);

                _sageWrap.SetField(nomCashInstr, "InstrumentNo", transaction);
                _sageWrap.SetField(nomCashInstr, "ChequeDescription", transaction);
                _sageWrap.SetField(nomCashInstr, "InstrumentDate", transaction);
                _sageWrap.SetField(nomCashInstr, "SecondReferenceNo", transaction);

                // Defaults to FeesAndPayment. For example, IsPaymentEntry "True" or "true" gives
                // Payment, while "yes", an empty value or a missing field keeps the default.
                JournalEntryTypeEnum entryType = JournalEntryTypeEnum.FeesAndPayment;

                if (_tranHasEntryTypeFld)
                {
                    string isPayment = (string)transaction.GetValueNullReturn(SAGE200_NOM_CASH_IS_PAYMENT_FLAG);
                    bool isPaymentBln = false;

                    if (bool.TryParse(isPayment, out isPaymentBln)
                        && isPaymentBln)
                    {
                        entryType = JournalEntryTypeEnum.Payment;
                    }

                }
                _sageWrap.SetField(nomCashInstr, "EntryType", entryType);

                // Compares the wrapper's base currency code with the chosen bank's ISO code, and
                // any difference counts as foreign currency.
                bool isForeignCurrency = _sageWrap.BaseCurrency != nomCashInstr.BankCurrency.CurrencyISOCode.Code;

                // For foreign currency, tax is taken once at header level and both exchange rates
                // are copied from the transaction. The per-item tax block below is skipped on this
                // path.
                if (isForeignCurrency)
                {
                    string taxCode = (string)transaction.GetValueNullReturn("TaxCode");
                    int taxCodeInt = 0;

                    if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out taxCodeInt))
                    {
                        //catch foreign currencies
                        _sageWrap.SetField(nomCashInstr, "TaxCode", _sageWrap.GetTaxCodeById(taxCodeInt));
                        _sageWrap.SetFieldDecimal(nomCashInstr, "ChequeTaxValue", transaction, 2);
                        // The value is read back after being set, and hasTax is assigned only
                        // here, so a non-zero ChequeTaxValue on a foreign-currency entry is what
                        // makes it true.
                        hasTax = (decimal)_sageWrap.GetField(nomCashInstr, "ChequeTaxValue") != decimal.Zero;
                    }
                    _sageWrap.SetField(nomCashInstr.ChequeToAccountCurrencyRate, "CurrencyToRate", transaction, "ChequeToAccountCurrencyRate");
                    _sageWrap.SetField(nomCashInstr.BankChequeToBaseCurrencyRate, "CurrencyToRate", transaction, "BankChequeToBaseCurrencyRate");
                }

                // Moves the iterator down to the item records. The MoveParent after the loop
                // returns it to the header once the last item is read.
                if (_iterator.HasChild(SAGE200_NOM_CASH_JNL_DTL)
                    && _iterator.MoveChild(SAGE200_NOM_CASH_JNL_DTL))
                {
                    while (_iterator.Read())
                    {
                        Transaction dtlTransaction = _iterator.Item();

                        _sageWrap.AuditController.OnProcess(_transformId, dtlTransaction);

                        // Checked per row, so rows may differ in whether the field is present. A
                        // missing or unparseable value leaves isBankCharge false.
                        _tranHasBnkChgFld = dtlTransaction.HasField(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG);

                        bool isBankCharge = false;
                        if (_tranHasBnkChgFld)
                        {
                            bool.TryParse(dtlTransaction.GetValueNullReturn(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG) as string, out isBankCharge);
                        }

                        string strField = dtlTransaction.GetValueNullReturn("GrossAmount") as string;
                        decimal amount = 0;

                        // An amount that does not parse throws. The outer catch logs it against
                        // the header, and the finally block restores the iterator.
                        if (!decimal.TryParse(strField, out amount))
                        {
                            throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, strField, "GrossAmount", transaction.TransactionId));
                        }

                        // Example: items of 100 and 50 plus a bank charge of 5 on a Payment entry
                        // give goodsVal 150 and chqVal 145.
                        if (!isBankCharge)
                        {
                            nomCashInstrItem = nomCashInstr.CreateNewSettlementJournalInstrumentItem();
                            nomCashInstrItem.Warnings += _sageWrap.Transaction_Warnings;
                            _sageWrap.SetField(nomCashInstrItem, "NominalSpecification", _sageWrap.CreateNonimalSpec(dtlTransaction));
                            _sageWrap.SetField(nomCashInstrItem, "Narrative", dtlTransaction);

                            goodsVal += amount;
                            chqVal += amount;

                            _sageWrap.SetFieldDecimal(nomCashInstrItem, "GrossAmount", amount, 2);

                            _sageWrap.SetField(nomCashInstrItem, "InstrumentDate", dtlTransaction);
                            _sageWrap.SetField(nomCashInstrItem, "TransactionAnalysisCode", dtlTransaction);

                            // Domestic entries take tax per item. A numeric TaxCode sets the code
                            // plus the goods and tax amounts from the row; otherwise no tax fields
                            // are set on the item.
                            if (!isForeignCurrency)
                            {
                                string taxCode = dtlTransaction.GetValueNullReturn("TaxCode") as string;
                                int taxCodeInt = 0;

                                if (!string.IsNullOrEmpty(taxCode) && int.TryParse(taxCode, out taxCodeInt))
                                {
                                    _sageWrap.SetField(nomCashInstrItem, "TaxCode", _sageWrap.GetTaxCodeById(taxCodeInt));
                                    _sageWrap.SetFieldDecimal(nomCashInstrItem, "GoodsAmount", dtlTransaction, 2);
                                    _sageWrap.SetFieldDecimal(nomCashInstrItem, "TaxAmount", dtlTransaction, 2);
                                }
                            }
                        }
                        else
                        {
                            bankCharge = BankSettlementNominalChargeFactory.Factory.CreateNew();
                            bankCharge.Warnings += _sageWrap.Transaction_Warnings;

                            // A receipt's charge adds to the cheque value, and for other entry
                            // types it is deducted.
                            if (entryType == JournalEntryTypeEnum.Receipt)
                            {
                                chqVal += amount;
                            }

                            else
                            {
                                chqVal -= amount;
                            }

                            _sageWrap.SetFieldDecimal(bankCharge, "Amount", amount, 2);
                            _sageWrap.SetField(bankCharge, "NominalSpecification", _sageWrap.CreateNonimalSpec(dtlTransaction));
                            _sageWrap.SetField(bankCharge, "Narrative", dtlTransaction);
                            nomCashInstr.BankCharges.Add(bankCharge);
                        }
                        _sageWrap.AuditController.OnInsert(_transformId, dtlTransaction);
                    }
                    _iterator.MoveParent();
                }

                // A ChequeValue supplied on the header wins over the computed total, but only if
                // the first header had the field and this one has it set.
                if (_tranHasChqValFld && transaction.IsFieldSet("ChequeValue"))
                {
                    _sageWrap.SetFieldDecimal(nomCashInstr, "ChequeValue", transaction, 2);
                }
                else
                {
                    _sageWrap.SetField(nomCashInstr, "ChequeValue", chqVal);
                }

                // ChequeGoodsValue is set only for foreign-currency entries or when header tax was
                // found, and again the header's own value is preferred.
                if (isForeignCurrency || hasTax)
                {
                    if (_tranHasGoodsValFld && transaction.IsFieldSet("ChequeGoodsValue"))
                    {
                        _sageWrap.SetFieldDecimal(nomCashInstr, "ChequeGoodsValue", transaction, 2);
                    } 
                    else
                    {
                        _sageWrap.SetField(nomCashInstr, "ChequeGoodsValue", goodsVal);
                    }
                }

                // Writes the instrument. The audit insert and the URN write-back happen only if
                // Update returns without throwing.
                nomCashInstr.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if (_tranHasURNFld)
                {
                    transaction.SetFieldValue("URN", nomCashInstr.PostingReference.URN, true);
                }
            }
            catch (Exception e)
            {
                // Errors are logged against the header. Only Stop rethrows, so every other action
                // carries on with the next header.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.NOM_CASH_IMPORT_ERR);

                if (_errAction == eTransformErrorAction.Stop)
                    throw;
            }
            finally
            {
                // If an error was thrown while reading items, the iterator is still on an item
                // record. Moving to the parent puts it back at header level for the outer Read
                // loop.
                if (_iterator.Item().TransactionId != SAGE200_NOM_CASH_JNL_HDR)
                {
                    _iterator.MoveParent();
                }

                DisposeObj(nomCashInstr);
                DisposeObj(nomCashInstrItem);
                DisposeObj(bankCharge);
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
        /// <summary>
        /// The finalizer passes false, so nothing is disposed from it.
        /// </summary>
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
        /// Disposing this importer also disposes the wrapper that was given to Initialise.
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

/*
 * Imports nominal cash journal records into Sage 200 as bank tax payment journal instruments.
 * Initialise must run first to store the iterator, the error action and the API wrapper.
 * CreateTransactions checks the first record's transaction id and which optional fields it
 * carries, then reads each header record and hands it to CreateEntry. CreateEntry fills the
 * instrument header and steps into the child item section to add nominal items or bank charges
 * while totalling net and gross. It then sets the cheque values, saves the instrument and writes
 * back the posting URN. A failed record is logged and rethrown only when the error action is
 * abort, and disposing the importer disposes the wrapper.
 */
using System;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.NominalLedger;
using Sage.Common.DataAccess;
using Sage.Common.Collections.Generic;
using Sage.Common;

namespace Pelrobex.Connectors45.Sage200
{
    class NLCashEntry : ISage200Import, IDisposable
    {
        
        private Application _application;
        /// <summary>
        /// Read in CreateEntry's catch to decide whether a failed record stops the import or is
        /// only logged.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared by CreateTransactions and CreateEntry; CreateEntry moves it into a child section
        /// and back, so the outer loop relies on it pointing at header level when CreateEntry
        /// returns.
        /// </summary>
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;

        private const string SAGE200_NOM_CASH_JNL_HDR = "NominalCashJournal";
        private const string SAGE200_NOM_CASH_JNL_DTL = "NominalCashJournalItem";
        private const string SAGE200_NOM_CASH_IS_BANK_CHG_FLAG = "IsBankCharge";
        private const string SAGE200_NOM_CASH_IS_PAYMENT_FLAG = "IsPaymentEntry";

        /// <summary>
        /// Optional-field flags; all except the bank-charge flag are set once from the first record
        /// and then applied to every record, while the bank-charge flag is set again for each item.
        /// </summary>
        private bool _tranHasBnkChgFld = false;
        private bool _tranHasChqValFld = false;
        private bool _tranHasEntryTypeFld = false;
        private bool _tranHasGoodsValFld = false;
        private bool _tranHasURNFld = false;

        #region Public methods

        /// <summary>
        /// Initialise the Data Importer using core application data which may be required.
        /// </summary>
        /// <param name="transformId">Unique id of the Transform</param>
        /// <param name="iterator">Iterator over the transactions to import</param>
        /// <param name="updateOperation">Sage200 update operation</param>
        /// <param name="errorAction">Action to take when an error occurs</param>
        /// <param name="wrapper">Sage200 API wrapper</param>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Create all the necessary transactions in the opened database for this import
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // The first record is inspected only when there is data; an empty iterator skips the
            // check, and the loop below then creates nothing.
            if (!_iterator.EOF)
            {
                // The first record is read to set the field flags and check its id; the flags
                // found here are then used for every record.
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item;
                
                //Check to see if transaction includes extra fields
                _tranHasURNFld = tran.HasField("URN");
                _tranHasChqValFld = tran.HasField("ChequeValue");
                _tranHasGoodsValFld = tran.HasField("ChequeGoodsValue");
                _tranHasEntryTypeFld = tran.HasField(SAGE200_NOM_CASH_IS_PAYMENT_FLAG);

                string tranId = tran.TransactionId();

                // Any other id stops the whole import before anything is written, whatever the
                // error action, because this throw is outside CreateEntry's catch.
                if (tranId != SAGE200_NOM_CASH_JNL_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                        tranId, SAGE200_NOM_CASH_JNL_HDR));
                }
            }

            // Counts the records handed to CreateEntry for the memory manager; with 250 records,
            // collection runs after the 100th and the 200th.
            int i = 0;
            
            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item;
                // Each record is audited as processed before creation, and as inserted only inside
                // CreateEntry after a successful save.
                _sageWrap.AuditController.OnProcess(_transformId, tran); 
                CreateEntry(tran);
                i++;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        /// <summary>
        /// Method called after transactions have been inserted
        /// </summary>
        void ISage200Import.Post()
        {
        }
       #endregion


        #region Private methods

        /// <summary>
        /// Create a new cash entry record
        /// </summary>
        /// <param name="transaction"></param>
        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so that the finally block can dispose whatever was created,
            // including after a failure; only the last item and the last charge created are held
            // here.
            BankTaxPaymentJournalInstrument nle = null;
            NominalSettlementJournalInstrumentItem nlei = null;
            BankSettlementNominalCharge bsChgNom = null;

            try
            {
                //Create the new Cash book entry
                nle = BankTaxPaymentJournalInstrumentFactory.Factory.CreateNew();

                // net becomes the cheque value when none is supplied and gross the goods value;
                // nominal items add to both, bank charges only to net.
                decimal net = 0;
                decimal gross = 0;

                // Set only in the multi-currency branch, when a non-zero cheque tax value is read;
                // it causes the goods value to be set further down.
                bool hasTax = false;

                //Set header values

                string ssBank = (string) transaction.GetValueNullReturn("Bank");
                // The bank is set before nle.BankCurrency is read below for the currency
                // comparison.
                _sageWrap.SetField(nle, "Bank", _sageWrap.GetBankByReference(ssBank));
                _sageWrap.SetField(nle, "UpdateBankOnLine", true);
                _sageWrap.SetField(nle, "UpdateNominalOnLine", true);
                _sageWrap.SetField(nle, "InstrumentNo", transaction);
                _sageWrap.SetField(nle, "ChequeDescription", transaction);
                _sageWrap.SetField(nle, "InstrumentDate", transaction);
                _sageWrap.SetField(nle, "SecondReferenceNo", transaction);

                //Default entry type
                JournalEntryTypeEnum entType = JournalEntryTypeEnum.MiscellaneousReceipt;

                //If payment field is present and it is a payment entry set type to miscellaneous payment
                if (_tranHasEntryTypeFld)
                {
                    string val = (string)transaction.GetValueNullReturn(SAGE200_NOM_CASH_IS_PAYMENT_FLAG);
                    bool bVal = false;
                    // Only text that parses as true selects a payment; null, empty, "false" or
                    // unparseable text keeps the receipt default.
                    if (Boolean.TryParse(val, out bVal) && bVal)
                    {
                        entType = JournalEntryTypeEnum.MiscellaneousPayment;
                    }
                }

                _sageWrap.SetField(nle, "EntryType", entType);

                // Compares the bank's currency ISO code with the wrapper's base currency; when
                // they differ, tax and rates go on the header, otherwise tax codes go on each
                // nominal item.
                bool doMultiCurr = _sageWrap.BaseCurrency != nle.BankCurrency.CurrencyISOCode.Code;

                //Set currency fields if defined
                if (doMultiCurr)
                {
                    string sTaxCode = (string)transaction.GetValueNullReturn("TaxCode");
                    int iTaxCode = 0;
                    // A missing or non-integer tax code leaves the tax and the tax value unset.
                    if (!String.IsNullOrEmpty(sTaxCode) && Int32.TryParse(sTaxCode, out iTaxCode))
                    {
                        _sageWrap.SetField(nle, "TaxCode", _sageWrap.GetTaxCodeById(iTaxCode));
                        _sageWrap.SetFieldDecimal(nle, "ChequeTaxValue", transaction, Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                        decimal chqTaxVal = (decimal)_sageWrap.GetField(nle, "ChequeTaxValue");
                        hasTax = chqTaxVal != decimal.Zero;
                    }

                    //Set the currency rate details
                    _sageWrap.SetField(nle.ChequeToAccountCurrencyRate, 
                        "CurrencyToRate", transaction, "ChequeToAccountCurrencyRate");
                    _sageWrap.SetField(nle.BankChequeToBaseCurrencyRate,
                        "CurrencyToRate", transaction, "BankChequeToBaseCurrencyRate");
                }

                //Check for a charges child section
                if (_iterator.HasChild(SAGE200_NOM_CASH_JNL_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_NOM_CASH_JNL_DTL))
                    {
                        while (_iterator.Read())
                        {
                            Transaction itemTran = _iterator.Item;
                            _sageWrap.AuditController.OnProcess(_transformId, itemTran);
                            // Checked for each item, since items in one record may differ in
                            // whether they carry the flag.
                            _tranHasBnkChgFld = itemTran.HasField(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG);
                            
                            bool isBnkChg = false;
                            if (_tranHasBnkChgFld)
                            {
                                String isBankChargeStr = itemTran.GetValueNullReturn(SAGE200_NOM_CASH_IS_BANK_CHG_FLAG) as String;
                                // A missing or unparseable flag leaves isBnkChg false, so the line
                                // is treated as a nominal item.
                                Boolean.TryParse(isBankChargeStr, out isBnkChg);
                            }

                            string sTranAmt = itemTran.GetValueNullReturn("GrossAmount") as String;
                            decimal tranAmt = 0M;

                            // A missing or non-numeric GrossAmount throws to the outer catch, so
                            // Update is never reached and nothing of this record is saved.
                            if (!decimal.TryParse(sTranAmt, out tranAmt))
                            {
                                throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR,
                                    sTranAmt, "GrossAmount", transaction.TransactionId()));
                            }

                            // For example, items of 100 and 20 plus a bank charge of 5 on a
                            // receipt give a net of 115 and a gross of 120.
                            if (!isBnkChg)
                            {
                                //Create a new instrument nominal item
                                nlei = nle.CreateNewSettlementJournalInstrumentItem();
                                // Warnings raised by the item are routed to the wrapper's handler.
                                nlei.Warnings += new BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);

                                //Populate and add it to the instrument
                                _sageWrap.SetField(nlei, "NominalSpecification", _sageWrap.CreateNonimalSpec(itemTran));
                                _sageWrap.SetField(nlei, "Narrative", itemTran);
                                net += tranAmt;
                                gross += tranAmt;
                                _sageWrap.SetFieldDecimal(nlei, "GrossAmount", tranAmt,
                                    Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                                _sageWrap.SetField(nlei, "InstrumentDate", itemTran);
                                _sageWrap.SetField(nlei, "TransactionAnalysisCode", itemTran);

                                // With a single-currency bank, the tax code and the goods and tax
                                // amounts are set per item; a missing or non-integer code leaves
                                // them unset.
                                if (!doMultiCurr)
                                {
                                    string sTaxCode = (string)itemTran.GetValueNullReturn("TaxCode");
                                    int iTaxCode = 0;
                                    if (!String.IsNullOrEmpty(sTaxCode) && Int32.TryParse(sTaxCode, out iTaxCode))
                                    {
                                        _sageWrap.SetField(nlei, "TaxCode", _sageWrap.GetTaxCodeById(iTaxCode));
                                        _sageWrap.SetFieldDecimal(nlei, "GoodsAmount", itemTran, Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                                        _sageWrap.SetFieldDecimal(nlei, "TaxAmount", itemTran, Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                                    }
                                }
                            }
                            else
                            {
                                bsChgNom = BankSettlementNominalChargeFactory.Factory.CreateNew();
                                bsChgNom.Warnings += new BusinessObject.WarningHandler(_sageWrap.Transaction_Warnings);
                                // A charge raises the net on a payment and lowers it on a receipt,
                                // while gross is never changed by charges.
                                if (entType == JournalEntryTypeEnum.MiscellaneousPayment)
                                {
                                    net += tranAmt;
                                }
                                else
                                {
                                    net -= tranAmt;
                                }
                                _sageWrap.SetFieldDecimal(bsChgNom, "Amount", tranAmt,
                                    Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                                _sageWrap.SetField(bsChgNom, "NominalSpecification", _sageWrap.CreateNonimalSpec(itemTran));
                                _sageWrap.SetField(bsChgNom, "Narrative", itemTran);
                                nle.BankCharges.Add(bsChgNom);
                            }

                            //If it has gone this far we are good
                            _sageWrap.AuditController.OnInsert(_transformId, itemTran);

                        }

                        //Move back out
                        _iterator.MoveParent();
                        
                    }
                }

                //Set cheque values from the transaction when present, otherwise from the item totals
                if (_tranHasChqValFld && transaction.IsFieldSet("ChequeValue"))
                {
                    _sageWrap.SetFieldDecimal(nle, "ChequeValue", transaction,
                                    Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                }
                else
                {
                    _sageWrap.SetField(nle, "ChequeValue", net);
                }
                // The goods value is set only for a multi-currency bank or when a non-zero header
                // tax value was read.
                if (doMultiCurr || hasTax)
                {
                    if (_tranHasGoodsValFld && transaction.IsFieldSet("ChequeGoodsValue"))
                    {
                        _sageWrap.SetFieldDecimal(nle, "ChequeGoodsValue", transaction,
                                        Sage200APIWrapper.DP_ACCOUNTS_MONETARY_QTY);
                    }
                    else
                    {
                        _sageWrap.SetField(nle, "ChequeGoodsValue", gross);
                    }
                }

                // Saves the instrument; only after this succeeds is the header audited as inserted
                // and its URN written back.
                nle.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if (_tranHasURNFld)
                {
                    // Copies the posting reference's URN into the source record when the layout
                    // has a URN field.
                    transaction.SetFieldValue("URN", (object)nle.PostingReference.URN);
                }

            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.NOM_CASH_IMPORT_ERR);
                // With any other error action, the failure is only logged and the caller goes on
                // to the next record.
                if (_errAction == eTransformErrorAction.eTransformErrorActionAbort) { throw; }
            }
            finally
            {
                //Move the iterator back if not a child section
                //Also covers instances where no data was present in 
                //child section so method not called
                if (_iterator.Item.TransactionId() != SAGE200_NOM_CASH_JNL_HDR) _iterator.MoveParent();
                // Disposes the instrument and the last item and charge objects once each record is
                // done, whether it succeeded or failed.
                DisposeObj(nle);
                DisposeObj(nlei);
                DisposeObj(bsChgNom);
            }
        }


        /// <summary>
        /// Check the object is defined and then dispose of it
        /// </summary>
        /// <param name="obj">Object to dispose of</param>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }



        #endregion

        #region IDisposable Members

        /// <summary>
        /// Passes false, so finalization never disposes the wrapper.
        /// </summary>
        ~NLCashEntry()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Ensures that resources are freed and other cleanup operations are performed 
        /// when the garbage collector reclaims the NLCashEntry object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose disposes the wrapper received through Initialise, so
            // disposing this importer ends the wrapper's use for any other code that holds it.
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}

/*
 * Imports customer receipts into Sage 50, posting each top-level "Receipt" record as either a
 * sales receipt or a payment on account, and optionally allocating it to existing sales documents
 * listed in child "Allocation" records. Initialise must run first to supply the iterator, API
 * wrapper, workspace and error policy. CreateTransactions checks the first record's id, then hands
 * each record to CreateEntry. CreateEntry builds a header with one split, posts it, and walks the
 * child allocations through CreateDetailEntry, which locates each invoice with FindSalesDocument.
 * Post is empty because each receipt is saved by Update as it is built.
 */
namespace Pelrobex.Connectors.Sage50
{
    using System;
    using Pelrobex.Resources;
    using Pelrobex.Data.Transform;
    using Pelrobex.Utils;
    using IS = interop.sage50;

    internal class SLReceipt : ISage50Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// Transaction id that every top-level record must carry, and the child collection name
        /// that holds allocations.
        /// </summary>
        const string SAGE50_SL_RECEIPT = "Receipt";
        const string SAGE50_SL_ALLOCATION = "Allocation";

        #endregion // Constants

        #region Fields

        IS.WorkSpace _application;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator;
        Sage50APIWrapper _sageWrap;
        string _transformId;
        eERPUpdateOperation _updateOp;

        #endregion // Fields

        #region Constructors

        public SLReceipt() { }

        #endregion // Constructors

        #region ISage50Import Members

        /// <summary>
        /// Must be called before CreateTransactions, because every other method reads these fields
        /// and the workspace taken from the wrapper.
        /// </summary>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, 
			eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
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
            // Only the first record's id is checked, and an empty iterator skips the check
            // entirely.
            if (_iterator.EOF == false)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string currTransId = transaction.TransactionId;
                if (currTransId != SAGE50_SL_RECEIPT)
                {
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, currTransId, SAGE50_SL_RECEIPT));
                }
            }
            
			// Each top-level record is audited as processed before the attempt, whether or not its
			// import succeeds.
			while(_iterator.Read())
			{
				Transaction currTran = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, currTran);
				CreateEntry(currTran);
			}
		}

		void ISage50Import.Post()
        {
        }        

        #endregion // ISage50Import Members

        #region Private Methods

        void CreateEntry(Transaction transaction)
        {
            IS.sdoRecord currCustomer = null;
            IS.TransactionPost receipt = null;
            IS.CurrencyData currCur = null;            
            IS.TransType transType = IS.TransType.sdoSA;   // default to 'on account', unless it is overridden by 'TYPE'

            try
            {
                receipt =
					(IS.TransactionPost)_application.CreateObject("TransactionPost");

                // A missing or unset TYPE leaves the on-account default in place.
                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                {
					transType = TranslateDocumentType(transaction.GetValue("TYPE") as string);
				}
				_sageWrap.SetField(receipt.Header, "TYPE", transType);

                // The value is the customer account reference, despite the variable name.
                string supplierId = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                currCustomer = _sageWrap.GetCustomerByRef(supplierId) as IS.sdoRecord;

                // An unknown account is raised as an exception so the catch below logs it and
                // applies the error policy.
                if (currCustomer == null)
                {
					throw new Sage50ImportException(String.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, supplierId));
				}

                currCur = (IS.CurrencyData)_application.CreateObject("CurrencyData");
                // The record number read is one higher than the customer's CURRENCY byte, so
                // CURRENCY 0 reads record 1.
                currCur.Read((int)_sageWrap.Read<byte>(currCustomer, "CURRENCY") + 1);
				_sageWrap.SetField(receipt.Header, "ACCOUNT_REF", supplierId);
				_sageWrap.SetField(receipt.Header, "INV_REF", transaction);
				// Today's date is passed as a long date string together with the transaction
				// record.
				_sageWrap.SetField(receipt.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
				_sageWrap.SetField(receipt.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());
				// DETAILS gets "Sales Receipt" for sdoSR and "Payment On Account" for anything
				// else.
				_sageWrap.SetField(receipt.Header, "DETAILS", transaction, transType == IS.TransType.sdoSR ? "Sales Receipt" : "Payment On Account");
				_sageWrap.SetField(receipt.Header, "BANK_CODE", transaction);
				// The receipt counts as foreign when the customer's currency byte differs from the
				// wrapper's base currency.
				bool foreignReceipt = _sageWrap.Read<byte>(currCustomer, "CURRENCY") != _sageWrap.BaseCurrency;
                
                // The single split mirrors the header. Type, nominal (the bank code), date and
                // details are read back from the header, so the split matches what was stored
                // there, with tax code 9 and zero tax.
                IS.SplitData currSplit = (IS.SplitData)_sageWrap.Add(receipt.Items);
                _sageWrap.SetField(currSplit, "TYPE", _sageWrap.Read<byte>(receipt.Header, "TYPE"));
				_sageWrap.SetField(currSplit, "NOMINAL_CODE", _sageWrap.Read<string>(receipt.Header, "BANK_CODE"));
				_sageWrap.SetField(currSplit, "TAX_CODE", (short)9);
				_sageWrap.SetField(currSplit, "NET_AMOUNT", transaction);
				_sageWrap.SetField(currSplit, "TAX_AMOUNT", 0.0d);
				_sageWrap.SetField(currSplit, "DATE", _sageWrap.Read<string>(receipt.Header, "DATE"));
				_sageWrap.SetField(currSplit, "DETAILS", _sageWrap.Read<string>(receipt.Header, "DETAILS"));

				// Allocation has to wait until after Update, because AllocatePayment uses the
				// receipt's PostingNumber.
				if (!receipt.Update())
				{
					throw new Sage50ImportException("Error whilst updating Receipt.");
				}

				if (_iterator.HasChild(SAGE50_SL_ALLOCATION))
				{
					// The iterator is moved into the allocation children, and MoveParent returns
					// it to the receipt level after they are read.
					if (_iterator.MoveChild(SAGE50_SL_ALLOCATION))
					{
						while (_iterator.Read())
						{
							CreateDetailEntry(receipt, _iterator.Item(), currCustomer as IS.SalesRecord, foreignReceipt);
						}
                        
						_iterator.MoveParent();
					}
				}
                
				// Audited as inserted only when posting and every allocation complete without an
				// exception.
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
				string transActionErrorName = transType == IS.TransType.sdoPI ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR;
                _sageWrap.LogError(transaction, ex, transActionErrorName);

                // Abort rethrows, which ends CreateTransactions. RejectRecord and Continue only
                // log, so the loop moves on to the next receipt.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        // nothing
                        break;
                }
            }	
            finally
            {
                // remove invoice detail level
                if (_iterator.Item().TransactionId != SAGE50_SL_RECEIPT)
                    _iterator.MoveParent();

                currCustomer = null;
            }
        }

        /// <summary>
        /// Allocates the child's AMOUNT to the first split of the customer's document whose INV_REF
        /// matches, dated with the receipt header's DATE. A lookup or allocation failure is not
        /// caught here, so it reaches CreateEntry's handler. Only the audit call is guarded: Abort
        /// and Continue rethrow, and RejectRecord swallows the error.
        /// </summary>
        void CreateDetailEntry(IS.TransactionPost receipt, Transaction transaction, IS.SalesRecord customer, bool isForeignReceipt)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            IS.HeaderData doc;
            doc = FindSalesDocument(customer, transaction.GetValue<String>("INV_REF"));
			int id = _sageWrap.Read<int>(doc, "FIRST_SPLIT");
			double amount = transaction.GetValue<double>("AMOUNT");
			DateTime datePosted = _sageWrap.Read<DateTime>(receipt.Header, "DATE");
			receipt.AllocatePayment(id, receipt.PostingNumber, amount, datePosted);

            try
            {
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {                
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.PL_INV_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        throw;
                }
            }
        }

        /// <summary>
        /// Scans the customer's linked headers from the first and returns the first one whose
        /// INV_REF equals the number, using an ordinal, case-sensitive comparison. If none matches,
        /// it throws an exception that names both the document and the account.
        /// </summary>
        IS.HeaderData FindSalesDocument(IS.SalesRecord customer, string invoiceNumber)
        {
            IS.HeaderData head = (IS.HeaderData)customer.Link;
            head.MoveFirst();
            do
            {
				if (_sageWrap.Read<string>(head, "INV_REF") == invoiceNumber)
				{
					return head;
                }
                else continue;
            } while (head.MoveNext());

            throw new Sage50ImportException(String.Format("Could not find document [{0}] for Customer [{1}].", 
					invoiceNumber, _sageWrap.Read<string>(customer, "ACCOUNT_REF")));
        }


        /// <summary>
        /// Accepts only sdoSA or sdoSR. The exact strings "SA" and "SR" match directly, and other
        /// input is parsed case-insensitively as an enum name or number, so "sdosr" gives sdoSR.
        /// Anything else, including null, ends in a FormatException that names the TYPE field.
        /// </summary>
        IS.TransType TranslateDocumentType(string docType)
        {
            switch (docType) // check strings first
            {
                case "SA": 
                    return IS.TransType.sdoSA;
                case "SR":
                    return IS.TransType.sdoSR;
                default:
                    break;
            }

            try
            {
                IS.TransType parsedType = (IS.TransType)Enum.Parse(typeof(IS.TransType), docType, true);
                // Enum.Parse accepts numeric strings that match no member, so IsDefined filters
                // those out.
                if (Enum.IsDefined(typeof(IS.TransType), parsedType))
                {
                    if (parsedType == IS.TransType.sdoSA || parsedType == IS.TransType.sdoSR)
                    {
                        return parsedType;
                    }
                }
            }
            catch (Exception)
            {            
                // not defined.
            }
			throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "TYPE"));
		}
        
		#endregion // Methods

		#region Destructors

		void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

        /// <summary>
        /// The finalizer passes false, so the managed-resource branch is skipped.
        /// </summary>
        ~SLReceipt()
        {
            Dispose(false);
        }

        #endregion // Destructors

        #region IDisposable Members

        /// <summary>
        /// Finalization is suppressed after explicit disposal so the finalizer does not run Dispose
        /// a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Release the managed resources you added in
                // this derived class here.
            }
        }

        #endregion // IDisposable Members
    }
}

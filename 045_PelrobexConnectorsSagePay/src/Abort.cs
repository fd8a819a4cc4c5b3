using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Sends one gateway request per record of an 'Abort' job. It takes over the wrapper passed to
    /// Initialise and disposes it along with itself.
    /// </summary>
    class Abort : ISagePayTransaction, IDisposable
    {
        #region Local Members

        // members local to our class that are customised for our needs
        private eTransformErrorAction _errAction;               //  what we do when couldn't submit an order
        private TransactionIterator _iterator;                  //  our interator to access all our data values for a 'Post'
        private string _transformId;                            //  our transform id
        private eERPUpdateOperation _updateOperation;           //  what we is trying to do with our data, for 'Abrot' we wouldn't
                                                                //  use this field
        private SagePayWrapper _wrapper;                        //  our wrapper provides access to the Sage Pay Apis
        #endregion

        #region Public Methods
        /// <summary>
        /// Must run before CreateTransactions, which uses the iterator and wrapper without a null
        /// check. The update operation is stored but never read by this class.
        /// </summary>
        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
                               eTransformErrorAction errorAction, SagePayWrapper wrapper)
        {
            // initialise our local class members for our various post types, we do this as our transaction
            // details are dependent on the 'Post' sections value within the job XML

            // store our transform name
            _transformId = transformId;
            // set our iterator, access 'Post' v ery little outside of here
            _iterator = iterator;
            // store what we are going to do if we encounter erros within our 'Post'
            _errAction = errorAction;
            // since we are using an abstract class for all our types can save the update operation, this 
            // allows us to expand in the future to use other forms of transaction types
            _updateOperation = updateOperation;
            // stores our wrapper object that provide the cotnext in which are api operate,
            // this then gives us access to all the important bits and pieces we need for our
            // communication to the end point
            _wrapper = wrapper;
        }

        /// <summary>
        /// An empty iterator sends nothing and raises no error. Only the first record's id is
        /// compared, and a mismatch throws before any record is audited or sent.
        /// </summary>
        public void CreateTransactions()
        {
            // if we have some data, check it before processing
            if (_iterator.EOF == false)
            {
                // reset our pointer
                _iterator.MoveFirst();

                // double check to make sure we have the right transaction type
                string transactionId;

                transactionId = _iterator.Item().TransactionId;
                if (transactionId != "Abort")
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionId, "Abort"));
            }

            // process each of our entries
            while (_iterator.Read())
            {
                // get our current transaction
                Transaction transaction = _iterator.Item();

                // notify that we are going to process a transaction
                _wrapper.AuditController.OnProcess(_transformId, transaction);

                // now create the SagePay transaction
                CreateEntry(transaction);
            }
        }

        /// <summary>
        /// Always throws, so records are sent only through CreateTransactions.
        /// </summary>
        public void Post()
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Internal Auxiliary
        private void CreateEntry(Transaction transaction)
        {
            // create our request structure
            RequestMessage request = _wrapper.GenerateRequest(MessageType.Post);
            // This is only a default. The TxType switch below either replaces it or throws before
            // the request is sent.
            request.TransactionType = SagePayImportType.ePurchase;

            // get our vendor code value
            string code;

            // we need to set our vendor code, it must be unique!!!
            code = transaction.GetValueNullReturn("VendorTxCode") as string;
            // This check and the TxType check below throw outside the try. They skip LogError and
            // end the run whatever the error action is.
            if (string.IsNullOrEmpty(code))
                throw new SagePayException(string.Empty, string.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            request.MerchantReference = code;

            // this will now set our properties using our class properties over any fields
            _wrapper.SetFields(request, transaction);

            // determine what kind of transaction type
            string txType;

            // determine our entry type
            txType = transaction.GetValueNullReturn("TxType") as string;
            var importType = SagePayWrapper.ConvertTxTypeToEnum(txType);

            // Only these three TxType values are accepted, and any other value throws.
            switch (importType)
            {
                // valid types for this underlying transaction type
                case SagePayImportType.ePurchase:
                case SagePayImportType.eDeferred:
                case SagePayImportType.eRepeatDeferred:
                    // The record's TxType names the transaction to cancel; the request itself
                    // is an abort, so this replaces the TxType that SetFields copied above.
                    request.TransactionType = SagePayImportType.eAbort;
                    break;
                default:
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE_FOR_UNDERLYING_TX, txType));
            }

            // OnInsert runs only when RunTransaction returns without throwing.
            try
            {
                // do the transaction from user entered components, it also wotnts the 
                // context of the whole transaction for reporting
                ReplyMessage response = _wrapper.RunTransaction(request, transaction);

                // notify wer have inserted a new element
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                /// log the exception to our file, this call might throw another exception and hide the 
                // origianl issue with the entry, but we still need to log it to our file
                _wrapper.LogError(transaction, ex, string.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.eAbort)));

                // Only ABORT rethrows. Every other action swallows the logged error, so OnInsert
                // is skipped for this record and the loop moves to the next.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:      // bubble the exception out to the client that called us
                        // A bare throw keeps the original stack trace.
                        throw;
                }
            }
        }
        #endregion

        #region "Dispose"
        public void Dispose()
        {
            Dispose(true);
            // The object is already cleaned up, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the wrapper is released only through an explicit Dispose
        /// and never from the finalizer thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _wrapper.Dispose();
        }

        ~Abort()
        {
            Dispose(false);
        }
        #endregion
    }
}

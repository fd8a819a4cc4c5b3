using System;
using System.Linq;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Sends one getTransactionDetail lookup per record of a 'TransactionDetail' job, built as an
    /// XML message rather than a post.
    /// </summary>
    class TransactionDetail : ISagePayTransaction, IDisposable
    {
        #region Local Members

        // members local to our class that are customised for our needs
        private eTransformErrorAction _errAction;               //  what we do when couldn't submit an order
        private TransactionIterator _iterator;                  //  our interator to access all our data values for a 'Post'
        private string _transformId;                            //  our transform id
        private eERPUpdateOperation _updateOperation;           //  what we is trying to do with our data, for 'TransactionDetail' we wouldn't
                                                                //  use this field
        private SagePayWrapper _wrapper;                        //  our wrapper provides access to the Sage Pay Apis
        #endregion

        #region Public Methods
        /// <summary>
        /// Must run before CreateTransactions, which uses the iterator and wrapper unchecked. The
        /// update operation is kept but never read here.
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
        /// An empty iterator sends nothing. Only the first record's id is compared, and a mismatch
        /// throws before anything is audited or sent.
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
                if (transactionId != "TransactionDetail")
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionId, "TransactionDetail"));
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
        /// Always throws, so records go through CreateTransactions.
        /// </summary>
        public void Post()
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Internal Auxiliary
        /// <summary>
        /// SetFields is never called here, so the request carries only the command and the one
        /// identifier.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            // create our request structure
            RequestMessage request = _wrapper.GenerateRequest(MessageType.Xml);
            request.TransactionType = SagePayImportType.eTransactionDetail;

            // get our vendor code value & vpstxid
            string vendorTxCode, vpsTxId;

            // exactly one of 'vpstxid' or 'vendortxcode' must be supplied
            vpsTxId = transaction.GetValueNullReturn("vpstxid") as string;
            vendorTxCode = transaction.GetValueNullReturn("vendortxcode") as string;

            // Passes only when exactly one identifier is non-empty. A vpstxid with no vendortxcode
            // passes, but both set or both empty throw, and both cases report the same empty-code
            // message.
            if (!(string.IsNullOrEmpty(vpsTxId) ^ string.IsNullOrEmpty(vendorTxCode)))
                throw new SagePayException(string.Empty, string.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);

            // now we need to create our command message with whichever identifier was supplied
            request["command"] = "getTransactionDetail";
            // The identifiers are read here under their lowercase field names, the same names used
            // in the check above.
            if (transaction.HasField("vpstxid") && transaction.IsFieldSet("vpstxid"))
                request["vpstxid"] = transaction.GetValue<string>("vpstxid");
            if (transaction.HasField("vendortxcode") && transaction.IsFieldSet("vendortxcode"))
                request["vendortxcode"] = transaction.GetValue<string>("vendortxcode");

            // The identifier check above throws outside this try, so it skips LogError and ends
            // the run under any error action.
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
                _wrapper.LogError(transaction, ex, string.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.eTransactionDetail)));

                // Anything but ABORT swallows the logged error, skips OnInsert and moves to the
                // next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:      // bubble the exception out to the client that called us
                        throw;
                }
            }
        }
        #endregion

        #region "Dispose"
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the wrapper is released only through Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _wrapper.Dispose();
        }

        ~TransactionDetail()
        {
            Dispose(false);
        }
        #endregion
    }
}

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Linq;
using System.Text;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Sends the records of a 'Purchase' job as Authenticate requests, each carrying a Basket value
    /// built from the record's 'Items' children. It disposes the wrapper it is given.
    /// </summary>
    class Purchase : ISagePayTransaction, IDisposable
    {
        // any static members we may use
        public const string FIELD_AUTHORISATION_BASKET = "Basket";                  // the raw body key for the 'Baskets'
        /// <summary>
        /// Ends every basket field, set or not, so each item takes the same number of slots.
        /// </summary>
        public const char FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR = ':';           // end of each basket field
        /// <summary>
        /// Any ':' inside a value becomes '.', so a value cannot add a slot. For example,
        /// "Ink:Blue" is sent as "Ink.Blue".
        /// </summary>
        public const char FIELD_AUTHORISATION_BASKET_FLD_REPLACE = '.';             // replaces any separator found within a basket field value

        #region Local Members

        // members local to our class that are customised for our needs
        private eTransformErrorAction _errAction;               //  what we do when couldn't submit an order
        private TransactionIterator _iterator;                  //  our interator to access all our data values for a 'Post'
        private string _transformId;                            //  our transform id
        private eERPUpdateOperation _updateOperation;           //  what we is trying to do with our data, for 'Payment' we wouldn't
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
                if (transactionId != "Purchase")
                    throw new Exception(string.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionId, "Purchase"));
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
        private void CreateEntry(Transaction transaction)
        {
            // create our request structure
            RequestMessage request = _wrapper.GenerateRequest(MessageType.Post);

            // determine what kind of transaction type
            string txType;

            // determine our entry type
            txType = transaction.GetValueNullReturn("TxType") as string;
            var importType = SagePayWrapper.ConvertTxTypeToEnum(txType);

            // Authenticate is the only accepted TxType. Any other value, and an empty
            // VendorTxCode, throws outside the try, skipping LogError and ending the run under any
            // error action.
            switch (importType)
            {
                // the only valid type for this underlying transaction type
                case SagePayImportType.eAuthenticate:
                    {
                        request.TransactionType = importType;

                        // get our vendor code value
                        string code;

                        // we need to set our vendor code, it must be unique!!!
                        code = transaction.GetValueNullReturn("VendorTxCode") as string;
                        if (string.IsNullOrEmpty(code))
                            throw new SagePayException(string.Empty, string.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
                        request.MerchantReference = code;

                        // this will now set our properties using our class properties over any fields
                        _wrapper.SetFields(request, transaction);
						
						// set our basket field
						SetBasketField(request);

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
                            _wrapper.LogError(transaction, ex, string.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.eAuthenticate)));

                            // Anything but ABORT swallows the logged error, skips OnInsert and
                            // moves to the next record.
                            switch (_errAction)
                            {
                                case eTransformErrorAction.eTransformErrorActionAbort:      // bubble the exception out to the client that called us
                                    throw;
                            }
                        }
                    } break;
                default:
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE_FOR_UNDERLYING_TX, txType));
            }
        }

        /// <summary>
        /// Moves the shared iterator into the 'Items' children of the current record. The finally
        /// block steps back to the parent, even on error, so the outer loop in CreateTransactions
        /// resumes from the purchase record. It runs after SetFields, so the Basket written here is
        /// the last value set under that key.
        /// </summary>
        private void SetBasketField(RequestMessage request)
        {
            try
            {
                // A record without 'Items' children gets no Basket field.
                if (_iterator.MoveChild("Items"))
                {
                    StringBuilder basket = new StringBuilder();
                    int itemCount = 0;
                    // Counts set fields across all items. It only decides whether a Basket is sent
                    // at all.
                    int itemFields = 0;

                    while (_iterator.Read())
                    {
                        Transaction item = _iterator.Item();
                        itemCount++;

                        // each field value has any separator replaced so it cannot collide with our
                        // delimiter, and every field is followed by the separator, so the basket becomes:
                        //                  <item count>:<field>:<field>:...
                        foreach (FieldAttributes column in _wrapper.GetFieldsForObject(item, string.Empty))
                        {
                            string fieldName;

                            fieldName = column.Id;

                            // only try to use set values, cannot write an empty string as this
                            // will actually clear it from post values
                            if (_wrapper.CanFieldBeSet(item, fieldName))
                            {
                                // An unset field appends nothing here but still gets its separator
                                // below, so later fields keep their positions.
                                basket.Append((item.GetValue(fieldName) as string).Replace(FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR, FIELD_AUTHORISATION_BASKET_FLD_REPLACE));
                                itemFields++;
                            }

                            // we don;t care if we set a value for this field, 
                            // always append our seperator sicne are building a set of 
                            // key values, that also act as a unique set
                            basket.Append(FIELD_AUTHORISATION_BASKET_FLD_SEPARATOR);
                        }
                    }

                    // Items whose fields are all unset send no Basket, even though itemCount is
                    // above zero.
                    if (itemFields > 0)
                    {
                        string value;
                        // Drops the final separator and puts the item count in front. Items
                        // ("Pen","2") and ("Ink:Blue","1") build "Pen:2:Ink.Blue:1:", which is
                        // sent as "2:Pen:2:Ink.Blue:1". The colon after the count is written
                        // literally, not taken from the separator constant.
                        value = itemCount.ToString() + ":" + basket.ToString(0, basket.Length - 1);

                        // set the field but as a standard text item with a key index, this is crucial as this
                        // will trigger the generation of the 'Basket:' block within the API parameters
                        request[FIELD_AUTHORISATION_BASKET] = value;
                    }
                }
            }
            finally
            {
                // make sure we aren't lost after we are don e as we are in a child
                if (_iterator.EOF || _iterator.Item().TransactionId == "Items")
                    _iterator.MoveParent();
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

        ~Purchase()
        {
            Dispose(false);
        }
        #endregion
    }
}

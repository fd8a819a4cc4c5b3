/*
 * Sends a getTransactionDetail query, delivered as an XML-type request, for each TransactionDetail
 * record. Initialise stores the shared state and must run first. CreateTransactions checks the
 * first record's id and then feeds each record to CreateEntry. A record must identify its
 * transaction by exactly one of vpstxid or vendortxcode. Run failures are logged and rethrown only
 * when the error action is Abandon.
 */
using System;
using Pelrobex.ConnectorMessage;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SagePay
{
    internal class TransactionDetail : ISagePayTransaction, IDisposable
    {
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        private SagePayWrapper _wrapper;

        #region ISagePayTransaction Members

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
                               eTransformErrorAction errorAction, SagePayWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _wrapper = wrapper;
        }

        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionIdentifier = transaction.TransactionId;
                // Any other first-record id aborts the run before a query is built.
                if (transactionIdentifier != "TransactionDetail")
                {
                    throw new Exception(String.Format(SagePayRsrc.INVALID_ENTRY_TRAN_ID, transactionIdentifier, "TransactionDetail"));
                }
            }

            while (_iterator.Read())
            {
                Transaction thisTransaction = _iterator.Item();
                _wrapper.AuditController.OnProcess(_transformId, thisTransaction);
                CreateEntry(thisTransaction);
            }
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            // Uses the XML message type, unlike the POST-based classes, so the reply is parsed
            // from XML.
            RequestMessage sagePayTransDetail = _wrapper.GenerateRequest(MessageType.Xml);
            sagePayTransDetail.TransactionType = SagePayImportType.TransactionDetail;
            // These lower-case field names differ from the VendorTxCode key used by the POST
            // classes.
            string vpsTxId = transaction.GetValueNullReturn("vpstxid") as string;
            string merchRef = transaction.GetValueNullReturn("vendortxcode") as string;
            // Exactly one identifier must be present. With vpstxid set and vendortxcode empty the
            // check is true XOR false, which passes; both set or both empty gives false and
            // throws, outside the try, whatever the error action.
            if (!(String.IsNullOrEmpty(vpsTxId) ^ String.IsNullOrEmpty(merchRef)))
            {
                throw new SagePayException(String.Empty, String.Empty, SagePayRsrc.VENDOR_TRAN_CODE_EMPTY);
            }
            sagePayTransDetail["command"] = "getTransactionDetail";
            // Each identifier is copied only when the record has the field and it is set, so just
            // the supplied one is sent.
            if (transaction.HasField("vpstxid") && transaction.IsFieldSet("vpstxid"))
            {
                sagePayTransDetail["vpstxid"] = transaction.GetValue<string>("vpstxid");
            }
            if (transaction.HasField("vendortxcode") && transaction.IsFieldSet("vendortxcode"))
            {
                sagePayTransDetail["vendortxcode"] = transaction.GetValue<string>("vendortxcode");
            }
            try
            {
                _wrapper.RunTransaction(sagePayTransDetail, transaction);
                // OnInsert records the query only after RunTransaction completes without throwing.
                _wrapper.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _wrapper.LogError(transaction, ex, String.Format(SagePayRsrc.PROCESING_EXCEPTION, ResourceEnumConverter.ConvertToString(SagePayImportType.Authorisation)));
                // Anything but Abandon swallows the failure and the next record is queried.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abandon:
                        throw;
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the wrapper shared through Initialise.
                _wrapper.Dispose();
            }
        }

        ~TransactionDetail()
        {
            Dispose(false);
        }
    }
}

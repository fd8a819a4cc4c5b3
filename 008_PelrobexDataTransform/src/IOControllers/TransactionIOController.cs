/*
 * Controller that reads from and writes to one field of a transaction, the field named by the
 * "readfield" property. ResetController stores the transaction and clears the fetched flag. The
 * next fetch returns that field's value as bytes or text and sets the flag so EOF becomes true,
 * giving one item per reset. Writes store data into the same field of the transaction passed in,
 * not the stored one.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.IOControllers
{
    [IOControllerType(IOControllerType.eTransactionController)]
    class TransactionIOController: IOControllerAdapter
    {
        private Transaction _transaction;
        private bool _hasRetrieved;
        private string _fieldId;

        public TransactionIOController(TransformDefinition tfmDef, PropertyHelper controller, ITransformAuditController auditController)
            : base (tfmDef, controller, auditController)
        {
            _fieldId = controller.GetProperty("readfield");
        }

        public override List<string> ControllerFields { get { return new List<string>(); } }
        public override bool EOF { get { return _hasRetrieved; } }
        public override bool SupportsMonitor { get { return false; } }

        public override bool Monitor
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void BeginTransaction() { }

        public override void Commit() { }

        public override byte[] FetchNextBinaryData()
        {
            // Before any ResetController call _transaction is null, so the fetch returns null but
            // still marks EOF. Errors from the transaction are rethrown as IOControllerException
            // carrying only their message.
            try
            {
                _hasRetrieved = true;
                return (_transaction == null ? null : _transaction.GetBinaryValue(_fieldId));
            }
            catch (Exception ex)
            {
                throw new IOControllerException(string.Format(TransformRsrc.TRANSACTION_IO_CONTROL_FETCH_EX, Environment.NewLine, ex.Message));
            }
        }

        public override string FetchNextTextData()
        {
            try
            {
                _hasRetrieved = true;
                // A null field value yields null text rather than an empty string.
                return (_transaction == null ? null : _transaction.GetValue(_fieldId)?.ToString());
            }
            catch (Exception ex)
            {
                throw new IOControllerException(string.Format(TransformRsrc.TRANSACTION_IO_CONTROL_FETCH_EX, Environment.NewLine, ex.Message));
            }
        }

        public override string GetField(string field) { return string.Empty; }
        public override bool IsValidController() { return true; }
        
        public override void ResetController(Transaction transaction)
        {
            _transaction = transaction;
            _hasRetrieved = false;
        }

        public override void SetOption(string option, object value) { /* Nothing to do */}
        
        public override string WriteDataSet(string text, Transaction transaction)
        {
            // Writes go to the transaction argument and return an empty result; they change
            // neither EOF nor the stored transaction.
            transaction.SetFieldValue(_fieldId, text, true);
            return string.Empty;
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            transaction.SetFieldValue(_fieldId, data, true);
            return new byte[0];
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotSupportedException();
        }
    }
}

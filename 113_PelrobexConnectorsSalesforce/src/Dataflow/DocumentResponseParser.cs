/*
 * Applies a document upload reply to the transactions that produced it. Process stores the
 * results, then the base ProcessState walks the iterator state and calls ProcessParent or
 * ProcessChild for each transaction; both consume the next result in order through _position. A
 * success is audited as an insert and may back-fill Id. A failure is audited as an error and ends
 * the run when the error action is Abort.
 */
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Data.Transform;
using static Pelrobex.Data.Transform.TransactionIterator;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Connectors.Salesforce.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class DocumentResponseParser : AbstractTransactionHandler
    {


        private readonly TransformDefinition _transformDef;
        private readonly ITransformAuditController _auditController;
        private readonly eTransformErrorAction _errAction;
        /// <summary>
        /// Index of the next unread result. It only grows, so each parser instance serves a single
        /// reply.
        /// </summary>
        private int _position = 0;

        private DocumentResultRoot _responses;

        public DocumentResponseParser(IForceClient client, TransformDefinition transformDef, eERPUpdateOperation updateOperation, ITransformAuditController auditController)
            : base(client, updateOperation, 200, int.MaxValue, false)
        {
            _transformDef = transformDef;
            _auditController = auditController;
            _errAction = transformDef.AuditDefinition.ErrorAction;
        }

        internal void Process(IteratorState state, DescribeSObjectResultSmall description, DocumentResultRoot response)
        {
            _responses = response;
            ProcessState(state, description, _auditController);
        }

        private void ProcessTransaction(Transaction transaction)
        {
            // Once the results run out, the remaining transactions are left alone. For example,
            // with 3 results and 4 transactions, the fourth gets no audit entry.
            if (_responses.documentResponse.Count <= _position)
            {
                return;
            }

            var item = _responses.documentResponse[_position++];

            if (item.success)
            {
                ProcessSuccess(transaction, item);
            }
            else
            {
                var errors = GetErrors(item.errors);
                ProcessFailure(transaction, errors);
            }
        }

        private void ProcessFailure(Transaction transaction, List<ErrorEntry> errors)
        {
            _auditController.OnError(_transformDef.TransformId, errors, transaction);

            if (_transformDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
            {
                // Only the first error's reason goes into the exception, since all of them were
                // already passed to OnError.
                ErrorEntry firstEntry = errors[0];
                throw new SalesforceException(firstEntry.ErrorReason, "", "");
            }
        }

        private void ProcessSuccess(Transaction transaction, DocumentResult result)
        {
            _auditController.OnInsert(transaction.Definition.TransformDefinition.TransformId, transaction);

            // Id is written only when the transaction has an Id field that is still unset, so a
            // mapped Id is never overwritten.
            if(transaction.HasField("Id") && !transaction.IsFieldSet("Id"))
            {
                transaction.SetFieldValue("Id", result.id, true);
            }

        }

        private List<ErrorEntry> GetErrors(List<Error> errors) => errors
                              .Select(error => new ErrorEntry { ErrorReason = error.message, ResultCode = error.statusCode })
                              .ToList();

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description) => ProcessTransaction(parent);
        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description) => ProcessTransaction(child);
    }
}

/*
 * Walks a source whose reader holds the nesting, depth first. Each record read at a level is
 * queued with its parent's context. The reader then steps into each child record id in definition
 * order, reads those children recursively under the new transaction's context, and steps back. As
 * a result, every parent is queued before its children.
 */
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Reads data whose hierarchy the reader itself holds (XML, JSON, connectors): each record is
    /// read with its children, moving the reader into each child record and back.
    /// </summary>
    internal class ReadStrategyNaturalHierarchical : ReadStrategy
    {
        public ReadStrategyNaturalHierarchical(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter,
            ITransformAuditController auditController, bool testMode, ILicenseService licenseService, ConfigurationServices configurationServices)
            : base(parentTransformDefinition, tranFactory, reader, ioAdapter, auditController, testMode, licenseService, configurationServices)
        {
        }

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            IterateHeirarchicalData(transactionQueue, TransformDefinition.TopRecordDefinition, TransactionFactory.DataContext);
        }

        protected void IterateHeirarchicalData(BlockingQueue<InsertContext> transactionQueue, TransformRecordDefinition recDef, TransactionContext insertContext)
        {
            while (Reader.Read())
            {
                _cancellationToken.ThrowIfCancellationRequested();

                _intRecordsRead++;
                // With an expired license, 15 records get through: the 16th read makes the count
                // 16 and returns. A return leaves only the current level. Each enclosing level
                // returns on its next read, because the count never falls.
                if (ExpiredLicense && _intRecordsRead > 15) return;
                // In test mode, the read that brings the count to MAX_PREVIEW_RECORD_COUNT is not
                // queued.
                if (TestMode && _intRecordsRead >= MAX_PREVIEW_RECORD_COUNT) return;

                var transaction = LineIntoTransaction(recDef);
                transactionQueue.Enqueue(new InsertContext
                {
                    Context = insertContext,
                    Transaction = transaction
                });

                // Children are queued under this transaction's context, not the one it was queued
                // with.
                foreach (var childDef in recDef.ChildrenRecords)
                {
                    if (Reader.MoveChild(childDef.RecordId))
                    {
                        IterateHeirarchicalData(transactionQueue, childDef, transaction.Context);
                        // This runs only after MoveChild succeeded, so the reader is moved back
                        // exactly as far as it moved in.
                        Reader.MoveParent();
                    }
                }
            }
        }
    }
}

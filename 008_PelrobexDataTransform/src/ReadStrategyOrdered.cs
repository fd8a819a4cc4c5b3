/*
 * Rebuilds the hierarchy from line order alone, using a stack of open transactions. A top-level
 * line clears the stack. Any other line pops back to the nearest stacked transaction whose
 * TransactionId equals its ParentRecordId, and is queued under that transaction's context.
 */
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Reads multi-record data in which each line's record type (its on-change field) says where it
    /// stands, and children follow their parent: a line is a child of the nearest line before it
    /// whose record is its parent record.
    /// </summary>
    internal class ReadStrategyOrdered : ReadStrategy
    {
        public ReadStrategyOrdered(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter,
            ITransformAuditController auditController, bool testMode, ILicenseService licenseService, ConfigurationServices configurationServices)
            : base(parentTransformDefinition, tranFactory, reader, ioAdapter, auditController, testMode, licenseService, configurationServices)
        {
        }

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            var topContext = TransactionFactory.DataContext;
            // The open parents, innermost last.
            var openTransactions = new Stack<Transaction>();
            while (Reader.Read())
            {
                _cancellationToken.ThrowIfCancellationRequested();

                _intRecordsRead++;
                if (ReadLimitReached) return;

                var recDef = RecordDefinitionOfLine();
                var parentRecordId = recDef.ParentRecordId;
                TransactionContext insertContext;
                if (string.IsNullOrEmpty(parentRecordId))
                {
                    // A top-level line closes every open parent, so later children cannot attach
                    // to records before it.
                    openTransactions.Clear();
                    insertContext = topContext;
                }
                else
                {
                    // For example, with types A (top), B (parent A), C (parent B), then B again:
                    // the stack is [A, B, C] when the second B arrives. C and B are popped, and
                    // the line goes under A.
                    while (openTransactions.Count > 0 && openTransactions.Peek().TransactionId != parentRecordId)
                    {
                        openTransactions.Pop();
                    }
                    // If the stack emptied, no earlier line is this line's parent, so the data is
                    // out of sequence.
                    if (openTransactions.Count == 0)
                    {
                        throw new HierarchicalDataException(string.Format(TransformRsrc.ORDERED_HIER_STRATEGY_OUT_OF_SEQUENCE, recDef.RecordId));
                    }
                    insertContext = openTransactions.Peek().Context;
                }

                var transaction = LineIntoTransaction(recDef);
                // Every line is pushed, even one that turns out to be a leaf, because any later
                // line may name its record as parent.
                openTransactions.Push(transaction);
                transactionQueue.Enqueue(new InsertContext
                {
                    Context = insertContext,
                    Transaction = transaction
                });
            }
        }
    }
}

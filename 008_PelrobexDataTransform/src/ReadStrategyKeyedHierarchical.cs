using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Reads multi-record data whose hierarchy is inferred from keys: each line's record type comes
    /// from its on-change field, and the hierarchical data loader places it under the parent with
    /// the same key values (repeated parents are inserted once).
    /// </summary>
    internal class ReadStrategyKeyedHierarchical : ReadStrategy
    {
        private HierarchicalDataLoader _dataLoader;

        public ReadStrategyKeyedHierarchical(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter,
            ITransformAuditController auditController, bool testMode, ILicenseService licenseService, ConfigurationServices configurationServices)
            : base(parentTransformDefinition, tranFactory, reader, ioAdapter, auditController, testMode, licenseService, configurationServices)
        {
        }

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            if (_dataLoader == null)
            {
                lock (TransactionFactory.Data)
                {
                    _dataLoader = new HierarchicalDataLoader(TransformDefinition, TransactionFactory);
                }
            }

            while (Reader.Read())
            {
                _cancellationToken.ThrowIfCancellationRequested();

                _intRecordsRead++;
                if (ReadLimitReached) return;

                transactionQueue.Enqueue(new InsertContext
                {
                    Transaction = LineIntoTransaction(RecordDefinitionOfLine())
                });
            }
        }

        protected override void InsertTransaction(InsertContext insertContext)
        {
            _dataLoader.InsertTransaction(insertContext.Transaction.Definition, insertContext.Transaction);
        }
    }
}

/*
 * Reads flat data one line at a time, turning each line into a transaction of the top record
 * definition. Each transaction is queued for insertion under the one top-level data context. The
 * base ReadStrategy supplies the reader, the counters, cancellation and the limit check.
 */
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Reads flat data: every line is a record of the top record definition.
    /// </summary>
    internal class ReadStrategyFlat : ReadStrategy
    {
        public ReadStrategyFlat(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter,
            ITransformAuditController auditController, bool testMode, ILicenseService licenseService, ConfigurationServices configurationServices)
            : base(parentTransformDefinition, tranFactory, reader, ioAdapter, auditController, testMode, licenseService, configurationServices)
        {
        }

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            var recDef = TransformDefinition.TopRecordDefinition;
            // This is fetched once, before the loop. Every queued record goes under this same
            // context because flat data has no parent records.
            var insertContext = TransactionFactory.DataContext;
            while (Reader.Read())
            {
                _cancellationToken.ThrowIfCancellationRequested();

                // The count rises before the limit check, so the line that reaches the limit is
                // read but never queued.
                _intRecordsRead++;
                if (ReadLimitReached) return;

                transactionQueue.Enqueue(new InsertContext
                {
                    Context = insertContext,
                    Transaction = LineIntoTransaction(recDef)
                });
            }
        }
    }
}

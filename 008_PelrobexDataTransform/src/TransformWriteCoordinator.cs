/*
 * Runs a write transform either as one ordinary write or, when its database IO controller names
 * connect-parameter fields, once per dynamic database target. CreateSelector decides which path
 * applies. It returns a selector only for a DB controller with a DB writer type and a non-empty
 * "connectparamfields" property. With no selector, or one without dynamic-target support,
 * ProcessAsync falls back to the plain TransformWrite. On the dynamic path the selector is
 * validated and a non-zero batch size is refused. Each target is then either logged as rejected or
 * written, one after another, through its own iterator and a DB writer bound to its connection
 * string.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Transform.Db;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType = TransformTypes.eWrite)]
    public class TransformWriteCoordinator : ITransformController
    {
        private readonly TransformDefinition _inputDefinition;
        private readonly ITransformAuditController _auditController;
        private readonly TransactionFactory _transactionFactory;
        private readonly bool _designMode;
        private readonly IOControllerFactory _ioControllerFactory;
        private readonly IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;
        private readonly ConfigurationServices _configurationServices;
        private readonly TransformDefinition _tfmDef;

        public TransformWriteCoordinator(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory,
            bool designMode, IOControllerFactory ioControllerFactory, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory, ConfigurationServices configurationServices)
        {
            _inputDefinition = inputDefinition;
            _auditController = auditController;
            _transactionFactory = transactionFactory;
            _designMode = designMode;
            _ioControllerFactory = ioControllerFactory;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _configurationServices = configurationServices;
            // The dynamic path works from the transaction factory's definition, while the plain
            // path hands _inputDefinition to TransformWrite.
            _tfmDef = transactionFactory.TransformDefinition;
        }

        public async Task ProcessAsync(CancellationToken cancellationToken)
        {
            var selector = CreateSelector();
            // A null selector short-circuits before SupportsDynamicTarget is read.
            if (selector == null || !selector.SupportsDynamicTarget)
            {
                await CreateTransformWrite().ProcessAsync(cancellationToken);
                return;
            }

            selector.Validate();
            // Checked before any target is written, so a batch size setting stops the whole run up
            // front with DbWriterException.
            CheckBatchSizeSupported();

            foreach (var target in selector.Targets)
            {
                // Checked before each target, so cancellation stops before the next target starts;
                // the token is also passed into each write.
                cancellationToken.ThrowIfCancellationRequested();
                if (target.IsRejected)
                {
                    // A rejected target becomes an error audit entry and is skipped, so it does
                    // not stop the remaining targets.
                    LogRejectedTarget(target);
                    continue;
                }

                await ProcessTarget(selector, target, cancellationToken);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply the write used on the non-dynamic path.
        /// </summary>
        protected virtual TransformWrite CreateTransformWrite()
        {
            return new TransformWrite(_inputDefinition, _auditController, _transactionFactory, _designMode, _ioControllerFactory, _managedDatabaseConnectionFactory, _configurationServices);
        }

        private async Task ProcessTarget(DbWriterTargetSelector selector, DbWriterTarget target, CancellationToken cancellationToken)
        {
            var iterator = selector.CreateIterator(target);
            var ioController = _ioControllerFactory.Get(_tfmDef);

            // A fresh TransformWrite per target, wired through CreateController with that target's
            // iterator and writer, so nothing carries over between targets.
            var write = new TransformWrite(_configurationServices);
            write.CreateController(_auditController, _tfmDef, iterator, ioController, CreateWriter(target));
            await write.ProcessAsync(cancellationToken);
        }

        protected virtual IOutputWriter CreateWriter(DbWriterTarget target)
        {
            // The writer is built from the transform's controller options plus the target's own
            // connection string.
            return new Pelrobex.Data.Transform.IOControllers.DBIOControllerAdapter(_tfmDef, _tfmDef.IOController.Options,
                _auditController, _managedDatabaseConnectionFactory, target.ConnectionString);
        }

        private DbWriterTargetSelector CreateSelector()
        {
            // Any other controller type, a missing controller or a non-database writer means there
            // are no dynamic targets.
            if (!_tfmDef.HasIOController || _tfmDef.IOController.Type != IOControllerType.eDBController || !IsDatabaseWriter)
            {
                return null;
            }
            var connectParamFields = _tfmDef.IOController.GetProperty("connectparamfields");
            if (string.IsNullOrEmpty(connectParamFields))
            {
                return null;
            }
            var connectionString = _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
            // The configured connection string is resolved through the managed connection factory
            // to its unwrapped form before the selector is built with it.
            connectionString = _managedDatabaseConnectionFactory.GetDatabaseConnection(connectionString)
                .GetUnwrappedConnectionString();
            return new DbWriterTargetSelector(_transactionFactory, connectionString, connectParamFields);
        }

        private bool IsDatabaseWriter
        {
            get
            {
                // HasProperty is checked first, so a transform without a writer-type option counts
                // as not a DB writer instead of reaching GetProperty.
                return _tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT) &&
                    _tfmDef.Options.GetProperty<eOutputWriterType>(GlobalResources.XML_ATTR_WRITER_TYPE_OPT) == eOutputWriterType.eDBWriter;
            }
        }

        private void CheckBatchSizeSupported()
        {
            // No batchsize property or a value of 0 is allowed; any other value throws.
            if (_tfmDef.Options.HasProperty("batchsize") && _tfmDef.Options.GetProperty<int>("batchsize") != 0)
            {
                throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_DYN_TARGET_BATCH_UNSUPPORTED, _tfmDef.TransformId));
            }
        }

        private void LogRejectedTarget(DbWriterTarget target)
        {
            // The result code is the DbWriterException type name, although nothing is thrown here.
            _auditController.WriteAuditLog(new ErrorEntry
            {
                TransformId = _tfmDef.TransformId,
                LogType = LogEntryType.Error,
                ErrorReason = target.RejectionReason,
                ResultCode = typeof(DbWriterException).Name
            });
        }
    }
}

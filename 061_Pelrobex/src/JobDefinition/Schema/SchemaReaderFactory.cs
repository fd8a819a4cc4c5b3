/*
 * Detects a read transform's schema by choosing a reader strategy from the transform's sub-type,
 * giving it a data sample that is fetched only on demand, and running it. Every public method
 * finds the strategy the same way: the sub-type, cast to eInputReaderType, is the lookup key in
 * the strategy set. Detect builds the reader with a sample source whose text, binary and
 * transaction callbacks call the transaction provider factory and the controller adapter delegate
 * only when invoked. Controller fields are added to the detected snapshot afterwards, and only for
 * strategies that require a valid controller.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Resolves the <see cref="ReaderSchemaStrategies"/> strategy for a transform definition, establishes the
    /// raw source data sample to detect against, and runs the strategy.
    /// A lightweight factory: validation gates, source
    /// sampling and strategy invocation, but no mutable per-operation state.
    /// </summary>
    public class SchemaReaderFactory : ISchemaReaderFactory
    {
        /// <summary>
        /// Delegate called with the definition each time a controller is needed; its result is not
        /// kept in this class.
        /// </summary>
        private readonly LoadIOControllerAdapter _loadControllerAdapter;
        private readonly IInputTransactionProviderFactory _inputTransactionProviderFactory;
        private readonly ITransactionResult _transactionResult;
        private readonly ConfigurationServices _configurationServices;
        private readonly ReaderSchemaStrategies _strategies;

        public SchemaReaderFactory(LoadIOControllerAdapter loadControllerAdapter, IInputTransactionProviderFactory inputTransactionProviderFactory, ITransactionResult transactionResult, ConfigurationServices configurationServices = null, ReaderSchemaStrategies strategies = null)
        {
            _loadControllerAdapter = loadControllerAdapter;
            _inputTransactionProviderFactory = inputTransactionProviderFactory;
            _transactionResult = transactionResult;
            _configurationServices = configurationServices;
            // A null strategy set falls back to the default set built with all four arguments
            // null. A null configurationServices is passed to the transaction provider factory
            // unchanged.
            _strategies = strategies ?? ReaderSchemaStrategies.CreateDefault(null, null, null, null);
        }

        public bool CanDetect(TransformDefinition tfmDef)
        {
            // Only read transforms can be detected, and a null definition gives false instead of
            // throwing.
            if (tfmDef == null || tfmDef.TransformType != TransformTypes.eRead)
                return false;

            return _strategies.TryGet((eInputReaderType)tfmDef.TransformSubType, out _);
        }

        public bool IsValidSource(TransformDefinition tfmDef)
        {
            // Unlike CanDetect, this does not null-check the definition. With a registered
            // strategy, the strategy's source check runs first; the controller is fetched and
            // validated only when that check passes and the strategy requires it.
            if (_strategies.TryGet((eInputReaderType)tfmDef.TransformSubType, out IReaderSchemaStrategy strategy))
            {
                if (!strategy.IsValidSource(tfmDef))
                    return false;

                return !strategy.RequiresValidController || strategy.ValidateController(tfmDef, _loadControllerAdapter(tfmDef));
            }

            // Reader types without a strategy fall back to the controller's own validity check.
            return _loadControllerAdapter(tfmDef).IsValidController();
        }

        public ISchemaReader Create(TransformDefinition tfmDef)
        {
            // Resolve throws NotSupportedException for an unregistered reader type before any
            // sample source is built.
            return Resolve(tfmDef).CreateReader(tfmDef, CreateSampleSource(tfmDef));
        }

        public SchemaSnapshot Detect(TransformDefinition tfmDef)
        {
            IReaderSchemaStrategy strategy = Resolve(tfmDef);
            SchemaSnapshot snapshot = strategy.CreateReader(tfmDef, CreateSampleSource(tfmDef)).DetectSchema();

            // Controller fields are added to the snapshot in place, after detection has finished.
            if (strategy.RequiresValidController)
                strategy.AppendControllerFields(snapshot, _loadControllerAdapter(tfmDef));

            return snapshot;
        }

        private IReaderSchemaStrategy Resolve(TransformDefinition tfmDef)
        {
            if (!_strategies.TryGet((eInputReaderType)tfmDef.TransformSubType, out IReaderSchemaStrategy strategy))
                throw new NotSupportedException($"Schema detection is not supported for reader type '{(eInputReaderType)tfmDef.TransformSubType}'.");

            return strategy;
        }

        private SchemaSampleSource CreateSampleSource(TransformDefinition tfmDef)
        {
            // The callbacks defer all I/O: nothing is read until the reader invokes one, and each
            // invocation fetches again from scratch.
            return new SchemaSampleSource(
                () => FetchTextSample(tfmDef),
                () => FetchBinarySample(tfmDef),
                () => FetchTransaction(tfmDef));
        }

        private Transaction FetchTransaction(TransformDefinition tfmDef)
        {
            return _inputTransactionProviderFactory.GetTransactionProvider(tfmDef, _configurationServices, _transactionResult).GetTransaction();
        }

        private string FetchTextSample(TransformDefinition tfmDef)
        {
            IOControllerAdapter controller = ResetController(tfmDef);
            // If the controller is at end of data right after the reset, there is no sample, so
            // null is returned without a fetch.
            return controller.EOF ? null : controller.FetchNextTextData();
        }

        private byte[] FetchBinarySample(TransformDefinition tfmDef)
        {
            IOControllerAdapter controller = ResetController(tfmDef);
            return controller.EOF ? null : controller.FetchNextBinaryData();
        }

        /// <summary>
        /// Positions the controller on a fresh transaction in its first data chunk, which is where the
        /// sample is taken. The transaction is obtained with the supplied transaction result.
        /// </summary>
        private IOControllerAdapter ResetController(TransformDefinition tfmDef)
        {
            // Each call gets a new provider and transaction, so every text or binary sample fetch
            // starts from the reset position instead of reading on from an earlier fetch.
            IInputTransactionProvider transactionProvider = _inputTransactionProviderFactory.GetTransactionProvider(tfmDef, _configurationServices, _transactionResult);
            IOControllerAdapter controller = _loadControllerAdapter(tfmDef);
            controller.ResetController(transactionProvider.GetTransaction());
            return controller;
        }
    }
}

using System;
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// The schema detection strategies, one per reader type. A reader type with no strategy has no schema detection.
    /// </summary>
    public class ReaderSchemaStrategies
    {
        private readonly Dictionary<eInputReaderType, IReaderSchemaStrategy> _strategies = new Dictionary<eInputReaderType, IReaderSchemaStrategy>();

        public ReaderSchemaStrategies(IEnumerable<IReaderSchemaStrategy> strategies)
        {
            // A later strategy for the same reader type replaces an earlier one.
            foreach (IReaderSchemaStrategy strategy in strategies)
            {
                _strategies[strategy.ReaderType] = strategy;
            }
        }

        public bool TryGet(eInputReaderType readerType, out IReaderSchemaStrategy strategy)
        {
            return _strategies.TryGetValue(readerType, out strategy);
        }

        /// <summary>
        /// The XML, database and custom reader strategies, then any further strategies given. The database strategy
        /// needs the connection factory and the custom reader strategy the metadata provider; without them those
        /// strategies fail when a reader is created.
        /// </summary>
        public static ReaderSchemaStrategies CreateDefault(IManagedDatabaseConnectionFactory databaseConnectionFactory,
            ConfigurationServices configurationServices,
            Func<TransformDefinition, List<RecordAttributes>> customReaderMetadata,
            IEnumerable<IReaderSchemaStrategy> further)
        {
            List<IReaderSchemaStrategy> strategies = new List<IReaderSchemaStrategy>
            {
                new XmlReaderSchemaStrategy(),
                new DbReaderSchemaStrategy(databaseConnectionFactory, configurationServices),
                new CustomReaderSchemaStrategy(customReaderMetadata)
            };
            if (further != null)
            {
                strategies.AddRange(further);
            }
            return new ReaderSchemaStrategies(strategies);
        }
    }
}

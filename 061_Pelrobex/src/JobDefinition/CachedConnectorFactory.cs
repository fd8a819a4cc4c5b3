/*
 * Pairs a connector factory with two read-only tables of PNG bytes keyed by assembly string, one
 * for connectors and one for readers; GetPng uses the reader flag to choose a table, then looks up
 * the image.
 */
using Pelrobex.Connectors;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition
{
    public class CachedConnectorFactory
    {
        public CachedConnectorFactory(ConnectorFactoryInstance factory, IReadOnlyDictionary<string, byte[]> connectorPngs, IReadOnlyDictionary<string, byte[]> readerPngs)
        {
            Factory = factory;
            ConnectorPngs = connectorPngs;
            ReaderPngs = readerPngs;
        }
        
        public ConnectorFactoryInstance Factory { get; }

        public IReadOnlyDictionary<string, byte[]> ConnectorPngs { get; }

        public IReadOnlyDictionary<string, byte[]> ReaderPngs { get; }

        public byte[] GetPng(string assembly, bool isReader)
        {
            // An assembly missing from the chosen table gives null rather than throwing.
            return (isReader ? ReaderPngs : ConnectorPngs).TryGetValue(assembly, out var pngBytes) ? pngBytes : (byte[]) null;
        }
    }
}

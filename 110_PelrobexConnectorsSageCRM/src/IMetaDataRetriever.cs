/*
 * Declares a disposable retriever that reads import metadata and updates a single import, plus a
 * one-member generation mode.
 */
using System;

namespace Pelrobex.Connectors.SageCRM
{
    internal enum GenerateType
    {
        ImportIds = 0
    }

    internal interface IMetaDataRetriever : IDisposable
    {
        MetaDataDocument GetImports();
        void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId);
    }
}

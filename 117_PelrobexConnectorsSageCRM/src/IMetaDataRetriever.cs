/*
 * Disposable source that returns import metadata and updates one import in a given document.
 */
namespace Pelrobex.Connectors.SageCRM
{
    using System;

    internal interface IMetaDataRetriever : IDisposable
    {
        MetaDataDocument GetImports();

        void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId);
    }
}

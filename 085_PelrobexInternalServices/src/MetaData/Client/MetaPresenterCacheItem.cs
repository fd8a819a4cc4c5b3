/*
 * One cached presenter: job, hash code and system id identify it, the document holds its imports,
 * and ImportId the chosen one.
 */
using System;
using Pelrobex.Connectors;

namespace Pelrobex.InternalServices.MetaData.Client
{
    public record MetaPresenterCacheItem
    {
        public string JobId { get; set; }
        public string HashCode { get; set; }
        public string SystemId { get; set; }
        public MetaDataDocument MetaDataDocument { get; set; }
        public string ImportId { get; set; }
    }
}

/*
 * Holds the shared list of presenter cache entries that MetaDataClient receives in its constructor
 * and changes in place.
 */
using System.Collections.Generic;
using Pelrobex.InternalServices.MetaData.Client;

namespace Pelrobex.InternalServices.MetaData.Client
{
    public class MetaDataCache : List<MetaPresenterCacheItem>
    {
        public MetaDataCache()
        {
        }

        public MetaDataCache(IEnumerable<MetaPresenterCacheItem> items)
            : base(items)
        {
        }
    }
}

/*
 * Cache of per-type query metadata keyed by a type name string and backed by a
 * ConcurrentDictionary. TryGet returns null on a miss. GetOrAdd returns the already stored model
 * if one exists, so the first model stored for a key wins.
 */
using System.Collections.Concurrent;
using System.Reflection;

namespace Pelrobex.Data.Repository.OM
{
    public class NHibernateQueryModel
    {
        public bool TenantIsPartOfKey { get; set; }
        public System.Collections.Generic.IEnumerable<PropertyInfo> KeyProperties { get; set; }
    }

    public class NHibernateQueryModelCache
    {
        private ConcurrentDictionary<string, NHibernateQueryModel> _modelCache = new ConcurrentDictionary<string, NHibernateQueryModel>();

        public NHibernateQueryModel TryGet(string modelType)
        {
            var model = new NHibernateQueryModel();
            if (_modelCache.TryGetValue(modelType, out model))
            {
                return model;
            }

            return null;
        }
            
        public NHibernateQueryModel GetOrAdd(string modelType, NHibernateQueryModel model)
        {
            return _modelCache.GetOrAdd(modelType, model);
        }
    }
}

/*
 * Hands out metadata shims for connector paths. Every shim from this factory shares one thunk,
 * which is created on the first request and reused after that.
 */
using System;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Connectors.Runtime
{
    public class DotNetMetaDataWrapperFactory : IDotNetMetaDataWrapperFactory
    {
        private Lazy<MetaDataThunk> _thunker = new Lazy<MetaDataThunk>(() => new MetaDataThunkClass());

        public Pelrobex.Connectors.ICustomMetaExtender GetMetaExtenderWrapper(string connectorPath, string addinPath, string assemblyLoadPath)
        {
            return new DotNetMetaDataShim(connectorPath, addinPath, assemblyLoadPath, _thunker.Value);
        }
    }
}

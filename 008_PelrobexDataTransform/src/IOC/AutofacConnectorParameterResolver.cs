using System;
using Autofac;
using Pelrobex.Connectors.Runtime;

namespace Pelrobex.Data.Transform.IOC
{
    /// <summary>
    /// Resolves a connector parameter object from the Autofac lifetime scope.
    /// </summary>
    public class AutofacConnectorParameterResolver : IConnectorParameterResolver
    {
        /// <summary>
        /// This scope owns the lifetimes of the instances it resolves.
        /// </summary>
        private readonly ILifetimeScope _lifetimeScope;

        public AutofacConnectorParameterResolver(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }

        public object Resolve(Type parameterType)
        {
            return _lifetimeScope.Resolve(parameterType);
        }
    }
}

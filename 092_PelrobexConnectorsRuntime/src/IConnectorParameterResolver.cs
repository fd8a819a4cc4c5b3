/*
 * Supplies a value for a requested constructor parameter type during connector binding.
 */
using System;

namespace Pelrobex.Connectors.Runtime
{
    public interface IConnectorParameterResolver
    {
        object Resolve(Type parameterType);
    }
}

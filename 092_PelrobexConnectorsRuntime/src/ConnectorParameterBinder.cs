/*
 * Builds the constructor arguments for a connector type. It takes the first instance constructor
 * that reflection returns, public or not, and asks the resolver for a value for each parameter
 * type in declaration order. A null type or a type with no constructor yields an empty array. A
 * resolver failure is wrapped in CustomConnectorLoadException, naming the type and the parameter.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal static class ConnectorParameterBinder
    {
        /// <summary>
        /// The same empty instance is returned on every call that has nothing to bind.
        /// </summary>
        private static readonly object[] NO_PARAMETERS = new object[] { };
        public static object[] Bind(Type connectorType, IConnectorParameterResolver parameterResolver)
        {
            var constructor = connectorType?.GetConstructors(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).FirstOrDefault();
            if (constructor == default)
                return NO_PARAMETERS;

            return constructor.GetParameters().Select(parameter => Resolve(connectorType, parameterResolver, parameter)).ToArray();
        }
        /// <summary>
        /// If the assembly is null or the type name is not found, the Type is null and the result
        /// is an empty array.
        /// </summary>
        public static object[] Bind(Assembly assembly, string typeName, IConnectorParameterResolver parameterResolver)
            => Bind(assembly?.GetType(typeName), parameterResolver);

        private static object Resolve(Type connectorType, IConnectorParameterResolver parameterResolver, ParameterInfo parameter)
        {
            try
            {
                return parameterResolver.Resolve(parameter.ParameterType);
            }
            catch (Exception exception)
            {
                throw new CustomConnectorLoadException(string.Format(
                    ConnectorsRsrc.CUSTOM_CONNECTOR_PARAMETER_BIND_ERROR,
                    connectorType.FullName,
                    parameter.Name,
                    exception.Message), exception);
            }
        }
    }
}

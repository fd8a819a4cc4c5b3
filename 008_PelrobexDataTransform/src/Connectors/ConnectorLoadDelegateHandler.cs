/*
 * Runs a connector load delegate and rethrows any failure, replacing Autofac dependency resolution
 * errors with the deepest underlying cause so callers see the real error.
 */
using System;
using Autofac.Core;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    internal class ConnectorLoadDelegateHandler
    {
        public static T Load<T>(ConnectorLoadDelegate<T> connectorLoadDelegate, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            try
            {
                return connectorLoadDelegate(systemConnectorDTO.Assembly, tfmDef, systemConnectorDTO, designMode);
            }
            catch (Exception ex)
            {
                throw UnwrapException(ex);
            }
        }

        private static Exception UnwrapException(Exception ex)
        {
            // Exceptions of any other type are rethrown unchanged.
            if (!(ex is DependencyResolutionException dependencyResolutionException)) return ex;

            // Example: a resolution error wrapping another resolution error that wraps an
            // IOException yields the IOException.
            while (dependencyResolutionException.InnerException is DependencyResolutionException)
            {
                dependencyResolutionException = dependencyResolutionException.InnerException as DependencyResolutionException;
            }

            // Returns the inner exception of the deepest resolution failure, or that failure itself when it has none.
            return dependencyResolutionException.InnerException ?? dependencyResolutionException;
        }
    }
}

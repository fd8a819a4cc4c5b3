/*
 * Loads connector transform processes and readers through the injected meta extender. For a
 * transform process it first reads the error action from the transform's audit definition and the
 * update operation from the transform's options. It then passes both along with the assembly name,
 * connector settings and test flag. Readers get only the name, settings and test flag.
 */
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System.Reflection;
using Pelrobex.Connectors.Runtime;

namespace Pelrobex.Data.Transform.Connectors
{
    /// <summary>
    /// At the moment this is an internal class which is responsible for locating the
    /// connector writers/readers within a transformation.
    /// </summary>
    internal class ConnectorLoader
    {
        private readonly Pelrobex.Connectors.Runtime.ICustomMetaExtender _customConnectorLoader;

        public ConnectorLoader(Pelrobex.Connectors.Runtime.ICustomMetaExtender customConnectorLoader)
        {
            _customConnectorLoader = customConnectorLoader;
        }

        public Pelrobex.Connectors.ITransformProcess LoadTransformProcess(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool testMode)
        {
            eTransformErrorAction errorAction = tfmDef.AuditDefinition.ErrorAction;
            // The option stored under the connector update option key is read as an
            // eERPUpdateOperation value.
            eERPUpdateOperation opType = tfmDef.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);

            return _customConnectorLoader.LoadTransformProcess(assemblyName, tfmDef, systemConnectorDTO, testMode, errorAction, opType);
        }

        public IConnectorReader LoadReader(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool testMode)
        {
            return _customConnectorLoader.LoadReader(assemblyName, tfmDef, systemConnectorDTO, testMode);
        }
    }
}

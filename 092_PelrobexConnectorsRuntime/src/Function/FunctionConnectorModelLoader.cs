/*
 * Scans connector types for one that implements IConnectorFunctions and records its public
 * instance methods as function models. Methods whose name matches a member of IConnectorFunctions
 * itself are left out. Load registers the models with the factory instance only if Accept has
 * matched a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrobex.Connectors.Function;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime.Function
{
    internal class FunctionConnectorModelLoader : IConnectorLoader
    {
        private List<ConnectorFunctionModel> _functions;
        /// <summary>
        /// Built once per AppDomain from the interface's member names. Because the exclusion is by
        /// name, an extra overload that shares one of these names is dropped too.
        /// </summary>
        private static List<string> _excludedFunctions =
            typeof(IConnectorFunctions).GetMembers().Select(m => m.Name).ToList();

        private bool _implementsConnectorFunctions;

        public bool Accept(Type type)
        {
            if (ObjectLoaderProvider.IsAssignable<IConnectorFunctions>(type))
            {
                SetFunctions(type);
                _implementsConnectorFunctions = true;
                return true;
            }

            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
            if (_implementsConnectorFunctions)
            {
                instance.AddFunctions(baseFileName, versionDesc, versionComment, licenseGroup, _functions);
            }
        }

        private void SetFunctions(Type type)
        {
            // DeclaredOnly omits methods inherited from base classes. Each matching Accept call
            // replaces the list, so the last matching type wins.
            _functions =  type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                 .Where(m => !_excludedFunctions.Contains(m.Name)).Select(m => new ConnectorFunctionModel(m)).ToList();
        }
    }
}

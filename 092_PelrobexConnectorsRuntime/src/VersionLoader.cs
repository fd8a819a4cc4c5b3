/*
 * Reads version information from a connector assembly. When Accept sees a type implementing
 * IConnectorVersion, it creates an instance, stores the description and comment it returns for an
 * empty-string argument, and sets ImplementsVersion. Load does nothing, because the values are
 * read through the properties.
 */
using System;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal class VersionLoader : IConnectorLoader
    {
        private ObjectLoaderProvider _objectLoaderProvider;

        public VersionLoader(ObjectLoaderProvider objectLoaderProvider)
        {
            _objectLoaderProvider = objectLoaderProvider;
        }

        public string VersionDesc { get; private set; }

        public string VersionComment { get; private set; }

        public bool ImplementsVersion { get; private set; }

        public bool Accept(Type type)
        {
            if (ObjectLoaderProvider.IsAssignable<IConnectorVersion>(type))
            {
                var version = _objectLoaderProvider.LoadObject<IConnectorVersion>(type.Assembly, type.FullName);

                // Both values are fetched once, at accept time. A later matching type overwrites
                // all three properties.
                VersionDesc = version.Description(string.Empty);
                VersionComment = version.Comment(string.Empty);
                ImplementsVersion = true;
                return true;
            }



            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
           // nothing needed
        }
    }
}

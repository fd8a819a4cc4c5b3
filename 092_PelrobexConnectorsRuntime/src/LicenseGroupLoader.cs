/*
 * Reads the license group from a connector assembly. When Accept sees a type implementing
 * IConnectorLicenseGroup, it creates an instance and exposes that instance's value through
 * LicenseGroup. Load does nothing, because the value is read from the property.
 */
using System;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal class LicenseGroupLoader : IConnectorLoader
    {
        private ObjectLoaderProvider _objectLoaderProvider;

        public LicenseGroupLoader(ObjectLoaderProvider objectLoaderProvider)
        {
            _objectLoaderProvider = objectLoaderProvider;
        }

        public string LicenseGroup { get; private set; }

        public bool Accept(Type type)
        {
            if (ObjectLoaderProvider.IsAssignable<IConnectorLicenseGroup>(type))
            {
                // The instance is created at accept time. A later matching type overwrites the
                // stored value.
                var licenseGroup = _objectLoaderProvider.LoadObject<IConnectorLicenseGroup>(type.Assembly, type.FullName);
                LicenseGroup = licenseGroup.LicenseGroup;

                return true;
            }

            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
        }
    }
}

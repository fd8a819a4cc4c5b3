/*
 * Connector loader that captures version text from a type implementing IConnectorVersion: Accept
 * records it, and Load does nothing, so the description, comment and flag are its only output.
 */
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using System;

namespace Pelrobex.Connectors
{
    class VersionLoader : IConnectorLoader
    {
        public string VersionDesc { get; private set; }
        public string VersionComment { get; private set; }

        public bool ImplementsVersion { get; private set; }

        public bool Accept(Type type)
        {
            if (ObjectLoader.IsAssignable<IConnectorVersion>(type))
            {
                // Creates an instance to read its description and comment, each with an empty
                // argument; a later accepted type overwrites these values.
                var instance = ObjectLoader.LoadObject<IConnectorVersion>(type.Assembly, type.FullName);
                VersionDesc = instance.Description(string.Empty);
                VersionComment = instance.Comment(string.Empty);
                ImplementsVersion = true;

                return true;
            }

            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
        }
    }
}

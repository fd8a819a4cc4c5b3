/*
 * Contract that accepts types by test and loads them from an assembly into a factory instance.
 */
using System.Reflection;

namespace Pelrobex.Connectors.Runtime
{
  internal interface IConnectorLoader
  {
    bool Accept( System.Type type );

    void Load(string baseFileName, Assembly assembly,
        ConnectorFactoryInstance instance,
        string versionDesc,
        string versionComment,
        string licenseGroup);
  }
}

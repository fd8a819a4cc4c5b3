/*
 * Loader contract: Accept checks a type and reports whether it applies, and Load then registers
 * what was found.
 */
using System;
using System.Reflection;

namespace Pelrobex.Connectors
{
  interface IConnectorLoader
  {
    bool Accept(Type type);
    void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup);
  }
}

/*
 * A connector loader that, when given a type implementing IConnectorFunctions, builds function
 * models for the public instance methods declared on that type. Load later hands those models to
 * the factory instance. Accept must succeed before Load; until then Load does nothing. Calling
 * Accept again replaces the stored list.
 */
using Pelrobex.Utils.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Connectors.Function
{
  class FunctionConnectorModelLoader : IConnectorLoader
  {
    private List<ConnectorFunctionModel> _functions;
    private bool _implementsConnectorFunctions;
    /// <summary>
    /// This holds every member name of IConnectorFunctions, including the property's get_ accessor,
    /// so Initialise and the instancing getter are never exposed as functions. Because the match is
    /// by name, any other method sharing one of these names is dropped too.
    /// </summary>
    static List<string> _excludedFunctions = typeof(IConnectorFunctions).GetMembers().Select(m => m.Name).ToList();

    public bool Accept(Type type)
    {
      if (ObjectLoader.IsAssignable<IConnectorFunctions>(type))
      {
        // The models are built here, so an unsupported parameter type throws
        // ConnectorFunctionException out of Accept.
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
      _functions = type.GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                       .Where(m => !_excludedFunctions.Contains(m.Name))
                       .Select(m => new ConnectorFunctionModel(m))
                       .ToList();
    }
  }
}

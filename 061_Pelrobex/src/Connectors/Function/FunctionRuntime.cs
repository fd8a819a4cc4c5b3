/*
 * Runs connector functions for the generated interop class. That class passes in a function name,
 * a system connector id and raw arguments. The runtime finds or creates the function object for
 * that id, caches it in an LRU cache per connector assembly, and memoises a ConnectorFunctionModel
 * per function name. It then converts each argument to the declared parameter type using
 * VBScript-style value rules and invokes the method. Function objects ejected from a cache are
 * disposed when they implement IDisposable. Dispose and the finaliser both run CloseSessions,
 * which empties every cache.
 */
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors.Function
{
  public class FunctionRuntime : IDisposable
  {
    #region Private 

    #region FunctionInstance

    /// <summary>
    /// One entry per shortened connector assembly name, holding an LRU cache of function aggregates
    /// keyed by system connector id.
    /// </summary>
    class FunctionListItem
    {
      public FunctionListItem(ConnectorFunctionInstancing instancing, string assembly)
      {
        InstancingModel = instancing;
        Assembly = assembly;
        // Single instancing caps the cache at 1, so a second connector id using the same assembly
        // ejects the first. Otherwise the cap is MAX_INSTANCES (6), and a seventh id ejects the
        // least recently used entry.
        int maxInstances = InstancingModel == ConnectorFunctionInstancing.Single ? 1 : MAX_INSTANCES;
        ConnectorInstances = new LRUCache<string, FunctionAggregate>(maxInstances);
        ConnectorInstances.OnEject += FunctionCache_OnEject;
      }

      public string Assembly { get; }
      public ConnectorFunctionInstancing InstancingModel { get; }
      public LRUCache<string, FunctionAggregate> ConnectorInstances { get; }

      private void DisposeObj(IDisposable obj)
      {
        if (obj != null)
        {
          obj.Dispose();
        }
      }

      private void FunctionCache_OnEject(object sender, OnEjectEventArgs<string, FunctionAggregate> e)
      {
        // The as cast yields null for function objects that are not IDisposable, and DisposeObj
        // skips those.
        DisposeObj(e.Value.FunctionObject as IDisposable);
      }
    }

    /// <summary>
    /// One aggregate per system connector id. It pairs the initialised function object with models
    /// cached by function name, so each name's reflection lookup happens once per id.
    /// </summary>
    class FunctionAggregate
    {
      public FunctionAggregate(string connectorId, IConnectorFunctions functionObject)
      {
        SystemConnectorId = connectorId;
        FunctionObject = functionObject;
        FunctionInvokers = new Dictionary<string, ConnectorFunctionModel>();
      }

      public string SystemConnectorId { get; }
      public IConnectorFunctions FunctionObject { get; }
      public Dictionary<string, ConnectorFunctionModel> FunctionInvokers { get; }
    }

    #endregion

    private const int MAX_INSTANCES = 6;

    List<FunctionListItem> _functionInstances = new List<FunctionListItem>();
    /// <summary>
    /// Created on first conversion and reused for every later call on this runtime.
    /// </summary>
    private VBScriptEsqueValueRetriever _valRetriever = null;
    #endregion

    #region Public 

    public object FunctionInterop(string name, object sysConnectId, object[] parameters)
    {
      // The id must be a string; any other type fails this cast before any cache lookup.
      string sysId = (string)sysConnectId;
      FunctionAggregate fai = null;
      // Every assembly's cache is searched, and the first cache holding the id supplies the
      // aggregate.
      foreach (var fun in _functionInstances)
      {        
        if (fun.ConnectorInstances.TryGetValue(sysId, out fai))
        {
          break;
        }        
      }
      if (fai == null)                                                  //FunctionObject Not Loaded for this SystemConnectorId 
      {
        // The connector is looked up and its function object initialised before anything is
        // cached, so a failure in either step leaves every cache unchanged.
        var systemConnector = GetSystemConnector(name, sysId);
        var functionObject = InitialiseConnectorFunction(name, systemConnector);
        fai = new FunctionAggregate(sysId, functionObject);              //Create an instance invocation area for this SystemConnectorId

        var assemblyName = new ConnectorAssemblyName(systemConnector.Assembly, true);
        // Caches are grouped by shortened assembly name, so connectors sharing an assembly share
        // one cache. The instancing mode of the first function object created for that assembly
        // fixes the cache size.
        var fun = _functionInstances.FirstOrDefault(i => i.Assembly == assemblyName.ShortenedAssemblyName);
        if (fun == null)
        {
          fun = new FunctionListItem(functionObject.ConnectorFunctionInstancing, assemblyName.ShortenedAssemblyName);
          _functionInstances.Add(fun);
        }
        fun.ConnectorInstances.Add(sysId, fai);                 //now cache it.
      }
      ConnectorFunctionModel functionModel;                     //Get the model, wrapping the method call
      // A model is built on first use of a name. If the name cannot be resolved, the
      // ConnectorFunctionModel constructor throws and nothing is stored.
      if (!fai.FunctionInvokers.TryGetValue(name, out functionModel))
      {
        functionModel = new ConnectorFunctionModel(fai.FunctionObject, name);
        fai.FunctionInvokers.Add(name, functionModel);
      }

      // Arguments are converted in place in the caller's array. Missing trailing arguments are
      // left for Invoke to fill from defaults.
      ConvertParameters(functionModel, parameters);
      return functionModel.Invoke(parameters);
    }

    public void CloseSessions()
    {
      // Each cache is drained by removing its first entry until RemoveFirst returns false. The
      // per-assembly entries themselves stay in the list.
      foreach (var instance in _functionInstances)
      {
        while (instance.ConnectorInstances.RemoveFirst()) { };
      }
    }

    private static SystemConnectorDTO GetSystemConnector(string name, string sysConnectIdStr)
    {
      try
      {
        return SystemConnectorLookup.Get(sysConnectIdStr);
      }
      catch (Exception)
      {
        // The original lookup exception is dropped, and the message names only the function and
        // the connector id.
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_SYSTEM_CONNECTOR_LOAD_ERR, name, sysConnectIdStr));
      }
    }

    private static IConnectorFunctions InitialiseConnectorFunction(string name, SystemConnectorDTO systemConnector)
    {
      try
      {
        // The add-in is loaded from the connector's assembly setting and then initialised with the
        // whole connector DTO. A failure in either step is reported with its original message.
        IConnectorFunctions functionObject = ConnectorFunctionAssemblyLoader.LoadAddin(systemConnector.Assembly);
        functionObject.Initialise(systemConnector);
        return functionObject;
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_INIT_ERROR, name, Environment.NewLine, ex.Message));
      }
    }

    private void ConvertParameters(ConnectorFunctionModel functionModel, object[] parameters)
    {
      _valRetriever = _valRetriever ?? new VBScriptEsqueValueRetriever();
      // Declared parameters and supplied arguments are walked in pairs. With 3 declared and 2
      // supplied, only indexes 0 and 1 are converted. Arguments beyond the declared count are left
      // untouched.
      int index = 0;
      foreach (var funcParam in functionModel.Parameters)
      {
        if (parameters.Length > index)
        {
          parameters[index] = Converter(functionModel.Name, _valRetriever, funcParam, parameters[index]);
          index++;
        }
      }
    }

    public static object Converter(string functionName, VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, object value)
    {
      // Array types take a separate path that also wraps single values.
      if (functionParameter.Type.IsArray)
      {
        return ConvertToArray(functionName, valRetriever, functionParameter, value);
      }
      try
      {
        // The switch uses the short type name, so "Int32" covers int and "Object" passes the value
        // through unchanged. Any type name without a case, such as Int64, throws
        // InvalidCastException, which is reported as a parameter error.
        switch (functionParameter.Type.Name)
        {
          case "DateTime":
            return valRetriever.DATE(value, string.Empty);
          case "Int32":
            return Convert.ToInt32(valRetriever.NUM(value));
          case "String":
            return valRetriever.STR(value, string.Empty);
          case "Decimal":
            return Convert.ToDecimal(valRetriever.NUM(value));
          case "Boolean":
            return valRetriever.BOOL(value, string.Empty);
          case "Object":
            return value;
          default:
            throw new InvalidCastException();
        }
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_PARAM_ERROR, functionName, functionParameter.Name, Environment.NewLine, ex.Message));
      }
    }

    /// <summary>
    /// An incoming array is converted element by element. A single value is wrapped in a
    /// one-element array of the declared element type, so 5 for an int[] parameter becomes new
    /// int[] { 5 }. Declared types without a branch here, such as long[], byte[] and object[], get
    /// object[] { value }.
    /// </summary>
    private static Array ConvertToArray(string functionName, VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, object value)
    {
      try
      {
        if (value is Array arr)
        {
          return ConvertArrayToValueArray(valRetriever, functionParameter, arr);
        }
        if (functionParameter.Type != null)
        {
          if (functionParameter.Type == typeof(DateTime[]))
          {
            return new DateTime[] { valRetriever.DATE(value, string.Empty) };
          }
          if (functionParameter.Type == typeof(int[]))
          {
            return new int[] { Convert.ToInt32(valRetriever.NUM(value)) };
          }
          if (functionParameter.Type == typeof(string[]))
          {
            return new string[] { valRetriever.STR(value, string.Empty) };
          }
          if (functionParameter.Type == typeof(decimal[]))
          {
            return new decimal[] { Convert.ToDecimal(valRetriever.NUM(value)) };
          }
          if (functionParameter.Type == typeof(bool[]))
          {
            return new bool[] { valRetriever.BOOL(value, string.Empty) };
          }
        }
        return new object[] { value };
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_PARAM_ARR_ERROR, functionName, functionParameter.Name, Environment.NewLine, ex.Message));
      }
    }

    private static Array ConvertArrayToValueArray(VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, Array arr)
    {
      if (functionParameter.Type != null)
      {
        if (functionParameter.Type == typeof(DateTime[]))
        {
          // Elements are converted only when the incoming array casts to object[]. Reference-type
          // arrays such as string[] do so through array covariance. Value-type arrays such as
          // int[] give null, ConvertAll then throws, and the caller reports an array parameter
          // error.
          return Array.ConvertAll(arr as object[], o => valRetriever.DATE(o, string.Empty));
        }
        if (functionParameter.Type == typeof(int[]))
        {
          return Array.ConvertAll(arr as object[], o => Convert.ToInt32(valRetriever.NUM(o)));
        }
        if (functionParameter.Type == typeof(string[]))
        {
          return Array.ConvertAll(arr as object[], o => valRetriever.STR(o, string.Empty));
        }
        if (functionParameter.Type == typeof(decimal[]))
        {
          return Array.ConvertAll(arr as object[], o => Convert.ToDecimal(valRetriever.NUM(o)));
        }
        if (functionParameter.Type == typeof(bool[]))
        {
          return Array.ConvertAll(arr as object[], o => valRetriever.BOOL(o, string.Empty));
        }
      }
      // Arrays for declared types without a branch, such as byte[] or object[], are returned as
      // they came in.
      return arr;
    }


    public static object GetConnectorCacheObject(string directory, FunctionRuntime functionRuntime)
    {
      try
      {
        // The stub file is read into memory and loaded from its bytes. After the stream closes,
        // the assembly no longer depends on the file.
        using (var stream = new System.IO.FileStream(FunctionPathHelper.GetCurrentFile(directory), System.IO.FileMode.Open))
        {
          var connectorCacheObject = System.Reflection.Assembly.Load(StreamUtil.ReadAllBytes(stream));
          // The interop class is created by name, with this runtime passed to its constructor.
          return connectorCacheObject.CreateInstance(FunctionStubBuilder.CONNECTOR_INTEROP_CLASS, false, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new object[] { functionRuntime }, null, null);
        }

      }
      catch (Exception)
      {
        // Any failure, including a missing stub file, returns a plain object. It declares no
        // public instance methods, so BuildCacheAssembly sees no matching stubs and rebuilds.
        return new object();
      }
    }
    #endregion

    #region Disposable

    private bool _disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
      // Both the Dispose and finaliser paths close sessions. The flag stops a second run.
      if (!_disposedValue)
      {
        CloseSessions();
        _disposedValue = true;
      }
    }
    public void Dispose()
    {
      Dispose(true);
      // The finaliser is suppressed because the sessions have already been closed.
      GC.SuppressFinalize(this);
    }

    ~FunctionRuntime()
    {
      Dispose(false);
    }
    #endregion
  }
}

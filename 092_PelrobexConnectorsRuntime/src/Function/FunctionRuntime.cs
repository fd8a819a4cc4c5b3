/*
 * Connects script calls to connector add-in functions. Generated stub methods call FunctionInterop
 * with a function name, a system connector id and the arguments. On a cache miss, the connector
 * record is fetched through the mediator, the add-in assembly is loaded and initialised, and the
 * result is cached per connector id. Those caches are grouped by shortened assembly name, each
 * group an LRU cache sized by the add-in's instancing model. Each argument is converted in place
 * to its declared parameter type before the cached function model invokes it.
 * GetConnectorCacheObject loads the current stub and hands it this runtime. CloseSessions and
 * Dispose empty every cache.
 */
using MediatR;
using Pelrobex.Connectors.Function;
using Pelrobex.Data.Repository.SystemConnection;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Connectors.Runtime.Function
{
  public class FunctionRuntime : IDisposable
  {
    /// <summary>
    /// The per-assembly cache size that FunctionListItem gives instancing models other than Single.
    /// </summary>
    private const int MAX_INSTANCES = 6;
    /// <summary>
    /// Created on first conversion from the default runtime-support factory and reused afterwards.
    /// </summary>
    private VBScriptEsqueValueRetriever? _valRetriever = null;
    private IConfigurationProvider _configurationProvider;
    /// <summary>
    /// Holds one entry per shortened add-in assembly name and is searched linearly on every call.
    /// </summary>
    private List<FunctionListItem> _functionInstances = new List<FunctionListItem>();
    private readonly IMediator _mediator;
    private ConfigurationServices _configurationServices;

    /// <summary>
    /// Groups the live connector instances that come from one add-in assembly and disposes an
    /// instance when the cache ejects it.
    /// </summary>
    private class FunctionListItem
    {
      public FunctionListItem(ConnectorFunctionInstancing instancing, string assembly)
      {
        this.InstancingModel = instancing;
        this.Assembly = assembly;
        // A connector with Single instancing keeps one live instance, so a second connection ejects and
        // disposes the first; any other model keeps up to six.
        int num = this.InstancingModel == ConnectorFunctionInstancing.Single ? 1 : MAX_INSTANCES;
        this.ConnectorInstances = new LRUCache<string, FunctionRuntime.FunctionAggregate>(num);
        this.ConnectorInstances.OnEject += new OnEjectDelegate<string, FunctionRuntime.FunctionAggregate>(FunctionCache_OnEject);

      }
      private void DisposeObj(IDisposable obj)
      {
        if (obj != null)
          obj.Dispose();
      }

      public string Assembly { get; }

      public ConnectorFunctionInstancing InstancingModel { get; }

      public LRUCache<string, FunctionRuntime.FunctionAggregate> ConnectorInstances { get; }

      /// <summary>
      /// Disposes the function object only when it implements IDisposable; other objects are
      /// dropped without disposal.
      /// </summary>
      private void FunctionCache_OnEject(object sender, OnEjectEventArgs<string, FunctionRuntime.FunctionAggregate> e)
      {
        this.DisposeObj(e.Value.FunctionObject as IDisposable);
      }
    }

    /// <summary>
    /// Holds one loaded connector function object for one system connector id, plus invoker models
    /// built lazily per function name.
    /// </summary>
    private class FunctionAggregate
    {
      public FunctionAggregate(string connectorId, IConnectorFunctions functionObject)
      {
        this.SystemConnectorId = connectorId;
        this.FunctionObject = functionObject;
        this.FunctionInvokers = new Dictionary<string, ConnectorFunctionModel>();
      }

      public string SystemConnectorId { get; }

      public IConnectorFunctions FunctionObject { get; }

      public Dictionary<string, ConnectorFunctionModel> FunctionInvokers { get; }
    }

    /// <summary>
    /// The mediator is used only to fetch a connector record when a connection is not cached yet.
    /// </summary>
    public FunctionRuntime(ConfigurationServices configurationServices, MediatR.IMediator mediator = null)
    {
      _mediator = mediator;
      _configurationServices = configurationServices;
      _configurationProvider = configurationServices.ConfigurationProvider;
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:Mark members as static", Justification = "By design")]
    public object FunctionInterop(string name, object sysConnectId, object[] parameters)
    {
      // Generated stubs pass the id as object, so any non-null value that is not a string throws
      // InvalidCastException here.
      string sysConnectIdStr = (string)sysConnectId;
      FunctionAggregate? functionAggregate = null;

      // The first cache holding this connector id wins; the lookup also refreshes that entry's
      // recency in its LRU cache.
      foreach (FunctionListItem funcItem in _functionInstances)
      {
        if (funcItem.ConnectorInstances.TryGetValue(sysConnectIdStr, out functionAggregate))
        {
          break;
        }
      }

      //add the connecter function
      if (functionAggregate == null)
      {
        SystemConnectorDTO systemConnector = GetSystemConnector(name, sysConnectIdStr);
        IConnectorFunctions connectorFunctions = InitialiseConnectorFunction(name, systemConnector, _configurationServices);
        functionAggregate = new FunctionAggregate(sysConnectIdStr, connectorFunctions);
        var shortAssemblyInfo = new ConnectorAssemblyName(systemConnector.Assembly, true);

        // The first connector loaded for an assembly fixes that group's instancing model and cache
        // size; later connectors of the same assembly share it.
        FunctionListItem functionListItem = _functionInstances.FirstOrDefault(i => i.Assembly == shortAssemblyInfo.ShortenedAssemblyName);

        if (functionListItem == null)
        {
          functionListItem = new FunctionListItem(connectorFunctions.ConnectorFunctionInstancing, shortAssemblyInfo.ShortenedAssemblyName);
          _functionInstances.Add(functionListItem);
        }

        // Adding to a full cache evicts its least recently used connection, for example a seventh
        // distinct id under a non-Single model.
        functionListItem.ConnectorInstances.Add(sysConnectIdStr, functionAggregate);
      }

      //get the connection function
      ConnectorFunctionModel? value;

      // Invoker models are cached by function name for each connector instance, so repeat calls
      // skip building the model.
      if (!functionAggregate.FunctionInvokers.TryGetValue(name, out value))
      {
        value = new ConnectorFunctionModel(functionAggregate.FunctionObject, name);
        functionAggregate.FunctionInvokers.Add(name, value);
      }

      //call the function
      ConvertParameters(value, parameters);
      // The parameters array was converted in place just above, so Invoke receives the typed
      // values.
      return value.Invoke(parameters);
    }

    public void CloseSessions()
    {
      // Each cache is emptied by removing its first entry until RemoveFirst reports that nothing
      // was removed.
      foreach (FunctionListItem funcItem in _functionInstances)
      {
        while (funcItem.ConnectorInstances.RemoveFirst()) ;
      }
    }

    /// <summary>
    /// Blocks on the asynchronous mediator request. Any failure is replaced by a
    /// ConnectorFunctionException that names the function and connector id; the inner message is
    /// not kept.
    /// </summary>
    private SystemConnectorDTO GetSystemConnector(string name, string sysConnectIdStr)
    {
      try
      {
        var sysCtorDTO = AsyncHelpers
            .RunSync(async () => await _mediator.Send(new GetByIdRequest(sysConnectIdStr)));
        return sysCtorDTO;
      }
      catch (Exception)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorRuntimeRsrc.CONNECTOR_FUN_SYSTEM_CONNECTOR_LOAD_ERR, new object[2]
        {
          name,
          sysConnectIdStr
        }));
      }
    }
    
    /// <summary>
    /// Loads the add-in assembly, then initialises it with the connector record. Any failure
    /// becomes a ConnectorFunctionException whose message carries the function name, a newline and
    /// the original message.
    /// </summary>
    private static IConnectorFunctions InitialiseConnectorFunction(string name, SystemConnectorDTO systemConnector, ConfigurationServices configurationServices)
    {
      try
      {
        var connectorFunctions = ConnectorFunctionAssemblyLoader.LoadAddin(systemConnector.Assembly, configurationServices);
        connectorFunctions.Initialise(systemConnector);
        return connectorFunctions;
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorRuntimeRsrc.CONNECTOR_FUN_INIT_ERROR, new object[3]
        {
          name,
          Environment.NewLine,
          ex.Message,
        }));
      }
    }

    /// <summary>
    /// Declared parameters are matched to arguments by position, and only positions present in the
    /// array are converted. Arguments beyond the declared list pass through unchanged. Missing
    /// trailing arguments, trimmed by the generated stub, are left for Invoke to fill.
    /// </summary>
    private void ConvertParameters(ConnectorFunctionModel functionModel, object[] parameters)
    {
      (_valRetriever) ??= (VBScriptEsqueValueRetriever)DefaultRuntimeSupportClassFactory.DefaultVBScriptValueRetriever;

      int idx = 0;
      foreach (ConnectorFunctionParameter parameter in functionModel.Parameters)
      {
        //this might be different if we are loading a function stub that is not the same...just a _what if_...
        if (parameters.Length > idx) 
        {
          parameters[idx] = Converter(functionModel.Name, _valRetriever, parameter, parameters[idx]);
          idx++;
        }
      }
    }

    /// <summary>
    /// Array parameter types are handled first. Scalar types are chosen by the simple type name,
    /// and each value goes through the VBScript-style retriever. For example, an Int32 parameter
    /// runs the value through NUM, then Convert.ToInt32. Object values pass through untouched.
    /// </summary>
    public static object Converter(string functionName, VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, object value)
    {
      if (functionParameter.Type.IsArray)
      {
        return ConvertToArray(functionName, valRetriever, functionParameter, value);
      }

      try
      {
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

          //FOR NOW we allow unrestricted type...(unrestricted by our type system...)
          case "Object":
            return value;
          default:
            // Thrown here so that the catch below reports an unsupported parameter type with the
            // function and parameter names.
            throw new InvalidCastException();
        }
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorRuntimeRsrc.CONNECTOR_FUN_PARAM_ERROR, new object[4]
        {
          functionName,
          functionParameter.Name,
          Environment.NewLine,
          ex.Message,
          
        }));
      }
    }

    /// <summary>
    /// An incoming Array is converted element by element. Any other value is wrapped as a
    /// one-element array of the declared element type. For example, "abc" for a string[] parameter
    /// becomes { "abc" }. Undeclared element types become an object[] holding the raw value.
    /// </summary>
    private static Array ConvertToArray(string functionName, VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, object value)
    {
      try
      {
        if(value is Array arr)
        {
          return ConvertArrayToValueArray(valRetriever, functionParameter, arr);
        }

        //simulate an array of one...
        if(functionParameter.Type != null)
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

          //lets let it go.
        }

        return new object[] { value };
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorRuntimeRsrc.CONNECTOR_FUN_PARAM_ARR_ERROR, new object[4]
        {
          functionName,
          functionParameter.Name,
          Environment.NewLine,
          ex.Message,

        }));
      }
    }

    /// <summary>
    /// Elements are converted only when the array is an object[]. Any other array type makes the
    /// cast yield null, and Array.ConvertAll then throws ArgumentNullException, which
    /// ConvertToArray wraps. Element types not listed return the input array unchanged.
    /// </summary>
    private static Array ConvertArrayToValueArray(VBScriptEsqueValueRetriever valRetriever, ConnectorFunctionParameter functionParameter, Array arr)
    {
      if(functionParameter.Type != null)
      {
        if (functionParameter.Type == typeof(DateTime[]))
        {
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

      return arr;
    }

    /// <summary>
    /// Loads a cache/stup who is aware of the location of all cache/stubs
    /// </summary>
    /// <param name="directory"></param>
    public object GetConnectorCacheObject(string directory)
    {
      try
      {
        var helper = new FunctionPathHelper(_configurationServices.FileSystem);
        var currentFile = helper.GetCurrentFile(directory);
        // The bytes are read into memory and the assembly is loaded from them, so no file stream
        // stays open after this block.
        using (Stream stream = _configurationServices.FileSystem.FileStream.New(currentFile, FileMode.Open))
        {
          // The class name is matched case-sensitively, and this runtime is passed as the only
          // constructor argument so the stub's methods call back into FunctionInterop.
          return Assembly.Load(StreamUtil.ReadAllBytes(stream))
            .CreateInstance("ConnectionFunctionInterop", false, BindingFlags.Instance | BindingFlags.Public, null, new object[1]
                {
                   this
                }, null, null);
        }
      }
      catch (Exception)
      {
        return new object();
      }
    }

    private bool _disposedValue;

    /// <summary>
    /// Sessions are closed only once, whether this is reached from Dispose or from the finalizer.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposedValue)
      {
        CloseSessions();

        _disposedValue = true;
      }
    }

    public void Dispose()
    {
      // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~FunctionRuntime()
    {
      // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
      Dispose(false);
    }
  }
}

/*
 * Produces the compiled interop assembly through which connector functions are called.
 * BuildCacheAssembly first loads the current stub and compares its public methods with the wanted
 * function models. Only when some function lacks a matching method does it generate C# source for
 * the interop class, compile it to a new file and delete the other stub files. Each generated
 * method takes a system connector id plus one object per parameter and forwards the call to
 * FunctionRuntime.FunctionInterop.
 */
using Pelrobex.Scripting.Roslyn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Connectors.Function
{
  public class FunctionStubBuilder
  {
    /// <summary>
    /// FunctionRuntime.GetConnectorCacheObject creates the generated class by this name, so the
    /// emitted class name and the loader must agree.
    /// </summary>
    public const string CONNECTOR_INTEROP_CLASS = "ConnectionFunctionInterop";

    public void BuildCacheAssembly(List<ConnectorFunctionModel> connectorFunctions, string directory)
    {
      // The new FunctionRuntime here serves only to construct the existing stub so its methods can
      // be inspected.
      var runtimeInstance = FunctionRuntime.GetConnectorCacheObject(directory, new FunctionRuntime());

      var cacheMethods = runtimeInstance.GetType().GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      // The stub is kept when every wanted function has a method with the same name, one extra
      // leading parameter, and matching parameter names and optionality. Extra methods in the stub
      // do not force a rebuild, and an empty function list always counts as up to date.
      bool stubsCorrect = connectorFunctions.All(fun => cacheMethods.Any(mi => !mi.IsConstructor && IsFunctionSame(fun, mi)));
      if (stubsCorrect)
      {
        return;
      }

      var code = BuildFunctions(connectorFunctions);
      // Each rebuild writes to a new path, so the stub currently loaded is never overwritten.
      string filePath = FunctionPathHelper.GenerateNewFilePath(directory);
      var usings = new Type[] { typeof(object), 
                          typeof(IEnumerable<>), typeof(List<>), typeof(System.Linq.Enumerable),
                          typeof(FunctionRuntime), typeof(IDisposable) };
      var metaData = new AssemblyMetaDataModel()
      {
        Title = "Connector Function Stub Assembly",
        Version = FunctionPathHelper.FunctionStubAssemblyVersion
      };
      CodeEmitter.EmitCodeToDll(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), code, filePath, usings, metaData);

      // Cleanup runs only after the new stub has been emitted.
      DeleteOldFunctionStubs(directory, filePath);
    }

    private bool IsFunctionSame(ConnectorFunctionModel lhs, System.Reflection.MethodInfo rhs)
    {
      var lparams = lhs.Parameters;
      var rparams = rhs.GetParameters();
      // Parameter types are not compared. For example, model Foo(a, optional b) matches stub
      // Foo(sysConnectId, a, b = null).
      return lhs.Name == rhs.Name &&
             lparams.Count == (rparams.Length-1) &&
             !lparams.Where((l, i) => l.Name != rparams[i + 1].Name || l.IsOptional != rparams[i + 1].IsOptional).Any(); //need to ignore the first cache parameter

    }

    private string BuildFunctions(List<ConnectorFunctionModel> connectorFunctions)
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine("public class " + CONNECTOR_INTEROP_CLASS + " : System.IDisposable");
      sb.AppendLine("{");
      sb.AppendLine("  private Pelrobex.Connectors.Function.FunctionRuntime __functionRuntime;");
      sb.AppendLine("  public " + CONNECTOR_INTEROP_CLASS + "(Pelrobex.Connectors.Function.FunctionRuntime functionRuntime)");
      sb.AppendLine("  {");
      sb.AppendLine("    __functionRuntime = functionRuntime;");
      sb.AppendLine("  }");

      // Functions are grouped by name and parameter count, and only the first model of each group
      // is emitted. Two connectors exposing Foo with 2 parameters share one stub method, while
      // different counts produce C# overloads.
      foreach (var functionSignature in connectorFunctions.GroupBy(cf => string.Format("{0}-{1}", cf.Name, cf.Parameters.Count))
                                                        .Select(grp => new { grp.First().Name, Parameters = grp.Select(fun => fun.Parameters).First() }))
      {
        // A generated signature looks like: public object Foo (object sysConnectId, object a,
        // object b = null).
        sb.Append("  public object " + functionSignature.Name + " (object sysConnectId");
        foreach (var param in functionSignature.Parameters)
        {
          sb.Append(", ");
          sb.Append("object " + param.Name);
          if (param.IsOptional)
          {
            sb.Append(" = null");
          }
        }
        sb.Append(")");
        sb.AppendLine("  {");

        sb.AppendLine(string.Format("    var parameters = new System.Collections.Generic.List<object>({0});", functionSignature.Parameters.Count));
        foreach (var param in functionSignature.Parameters)
        {
          if(!param.IsOptional)
          {
            sb.AppendLine("    parameters.Add(" + param.Name + ");");
          }
          else
          {
            // Optional arguments keep their positions; trailing null ones are removed below so
            // that Invoke fills missing trailing parameters from their defaults.
            sb.AppendLine("    parameters.Add(" + param.Name + ");");
          }
        }
        // Trailing nulls are trimmed down to the number of required parameters. For Foo(a,
        // optional b, optional c) called as Foo(id, 1), the list [1, null, null] becomes [1], and
        // Invoke fills b and c from their defaults. A null followed by a non-null value is kept as
        // an explicit null.
        sb.AppendLine(string.Format("    while (parameters.Count > {0} && parameters[parameters.Count - 1] == null) {{ parameters.RemoveAt(parameters.Count - 1); }}", functionSignature.Parameters.Count(p => !p.IsOptional)));
        sb.AppendLine("    return __functionRuntime.FunctionInterop(\"" + functionSignature.Name + "\", sysConnectId, parameters.ToArray());");

        sb.AppendLine("  }");
      }      		

      sb.AppendLine("  private bool __hasDisposed;");
      sb.AppendLine("  protected virtual void Dispose(bool disposing)");
      sb.AppendLine("  {");
      sb.AppendLine("    if(__hasDisposed)");
      sb.AppendLine("    {");
      sb.AppendLine("      return;");
      sb.AppendLine("    }");
      // Disposing the generated class disposes the runtime it was built with, which closes that
      // runtime's sessions.
      sb.AppendLine("    __functionRuntime?.Dispose();");
      sb.AppendLine("    __hasDisposed = true;");
      sb.AppendLine("  }");

      sb.AppendLine("  public void Dispose()");
      sb.AppendLine("  {");
      sb.AppendLine("     Dispose(true);");
      sb.AppendLine("     System.GC.SuppressFinalize(this);");
      sb.AppendLine("  }");

      sb.AppendLine("}");
      return sb.ToString();
    }

    private void DeleteOldFunctionStubs(string directory, string currentFunctionStub)
    {
      try
      {
        // Every stub in the directory except the one just written is deleted. An error on any file
        // ends the loop silently, and the remaining files stay in place.
        var stubs = FunctionPathHelper.GetAllConnectorStubs(directory);
        foreach(var fileName in stubs)
        {
          if(fileName != currentFunctionStub)
          {
            Pelrobex.Utils.FileUtil.DeleteFile(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), fileName);
          }
        }        
      }
      catch { }
    }

  }
}

/*
 * Keeps a compiled stub DLL in step with the current list of connector functions. The existing
 * stub is loaded through FunctionRuntime and its public methods are compared with the function
 * models. If any function lacks a match, C# source for a ConnectionFunctionInterop class is
 * generated. That class has one method per function, each forwarding to
 * FunctionRuntime.FunctionInterop. The source is emitted to the next free stub file name, stamped
 * with the stub version. Other stubs carrying that version are then deleted.
 */
using Pelrobex.Connectors.Function;
using Pelrobex.Connectors.Runtime.Function;
using Pelrobex.Scripting.Roslyn;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Pelrobex.Connectors.Runtime.Function
{
  public class FunctionStubBuilder
  {
    public const string CONNECTOR_INTEROP_CLASS = "ConnectionFunctionInterop";
    public void BuildCacheAssembly(List<ConnectorFunctionModel> connectorFunctions, string directory, ConfigurationServices configurationServices)
    {
      var runtime = new FunctionRuntime(configurationServices);
      object obj = runtime.GetConnectorCacheObject(directory);
      MethodInfo[] cacheMethods = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
      // An empty function list always passes this test, so no stub is built for it. The fallback
      // plain object has no declared public methods, so any non-empty list triggers a rebuild.
      if (connectorFunctions.All(fun => cacheMethods.Any(mi => !mi.IsConstructor && IsFunctionSame(fun, mi))))
      {
        return;
      }

      var functions = BuildFunctions(connectorFunctions);
      var path = new FunctionPathHelper(configurationServices.FileSystem).GenerateNewFilePath(directory);
      var referencedType = new []{typeof(ConnectorFunctionModel), typeof(FunctionRuntime) };
      //our major/minor numbers are different to the universe...
      var metaModel = new AssemblyMetaDataModel { 
        Title = "Connector Function Stub Assembly", 
        Version = FunctionPathHelper.FunctionStubAssemblyVersion 
      }; 
      CodeEmitter.EmitCodeToDll(configurationServices.FileSystem, functions, path, 
        referencedType,  metaModel, false);
      // This runs only after the emit call returns, so the previous stub stays on disk until a
      // replacement has been written.
      DeleteOldFunctionStubs(directory, path, configurationServices.FileSystem);
    }

    /// <summary>
    /// Generated methods take a leading sysConnectId, hence the offset of one. Only names and
    /// optionality are compared, not types. For example, Foo(a, b optional) matches
    /// Foo(sysConnectId, a, b = null), since 2 == 3 - 1.
    /// </summary>
    private bool IsFunctionSame(ConnectorFunctionModel lhs, MethodInfo rhs)
    {
      var lhsParams = lhs.Parameters;
      var rhsParams = rhs.GetParameters();

      return lhs.Name == rhs.Name && 
        lhsParams.Count == rhsParams.Length - 1 && 
        !lhsParams.Where((l, i) => l.Name != rhsParams[i + 1].Name 
                        || l.IsOptional != rhsParams[i + 1].IsOptional).Any();
    }

    private string BuildFunctions(List<ConnectorFunctionModel> connectorFunctions)
    {
      StringBuilder code = new StringBuilder();
      code.AppendLine("public class ConnectionFunctionInterop : System.IDisposable");
      code.AppendLine("{");
      code.AppendLine("  private Pelrobex.Connectors.Runtime.Function.FunctionRuntime __functionRuntime;");
      code.AppendLine("  public ConnectionFunctionInterop(Pelrobex.Connectors.Runtime.Function.FunctionRuntime functionRuntime)");
      code.AppendLine("  {");
      code.AppendLine("    __functionRuntime = functionRuntime;");
      code.AppendLine("  }");

      // Functions with the same name and parameter count collapse to the first one's parameters,
      // while overloads with different counts each get a method.
      var functionList = connectorFunctions.GroupBy(cf => string.Format("{0}-{1}", cf.Name, cf.Parameters.Count))
        .Select(grp => new
        {
          Name = grp.First().Name,
          Parameters = grp.Select(fun => fun.Parameters).First(),
        }
      );

      foreach (var function in functionList)
      {
        code.Append("  public object " + function.Name + " (object sysConnectId");
        foreach (ConnectorFunctionParameter parameter in function.Parameters)
        {
          code.Append(", ");
          code.Append("object " + parameter.Name);
          if (parameter.IsOptional)
            code.Append(" = null");
        }
        code.Append(")");
        code.AppendLine("  {");
        code.AppendLine($"    var parameters = new System.Collections.Generic.List<object>({function.Parameters.Count});");
        // Optional arguments keep their positions; trailing null ones are removed so that Invoke
        // fills missing trailing parameters from their defaults.
        foreach (ConnectorFunctionParameter parameter in function.Parameters)
          code.AppendLine("    parameters.Add(" + parameter.Name + ");");
        // Trailing null arguments are trimmed, but never below the required count. For example,
        // with a required and b, c optional, Foo(id, "x") gives [x, null, null], which trims to
        // [x]. Foo(id, "x", null, "z") stays at three.
        code.AppendLine($"    while (parameters.Count > {function.Parameters.Count(p => !p.IsOptional)} && parameters[parameters.Count - 1] == null) {{ parameters.RemoveAt(parameters.Count - 1); }}");
        code.AppendLine("    return __functionRuntime.FunctionInterop(\"" + function.Name + "\", sysConnectId, parameters.ToArray());");
        code.AppendLine("  }");
      }


      code.AppendLine("  private bool __hasDisposed;");
      code.AppendLine("  protected virtual void Dispose(bool disposing)");
      code.AppendLine("  {");
      code.AppendLine("    if(__hasDisposed)");
      code.AppendLine("    {");
      code.AppendLine("      return;");
      code.AppendLine("    }");
      // Disposing the generated object also disposes the FunctionRuntime it was constructed with.
      code.AppendLine("    __functionRuntime?.Dispose();");
      code.AppendLine("    __hasDisposed = true;");
      code.AppendLine("  }");
      code.AppendLine("  public void Dispose()");
      code.AppendLine("  {");
      code.AppendLine("     Dispose(true);");
      code.AppendLine("     System.GC.SuppressFinalize(this);");
      code.AppendLine("  }");

      code.AppendLine("}");

      return code.ToString();
    }

    /// <summary>
    /// Keeps only the stub just written; every other version-matching stub is deleted by comparing
    /// full path strings. Exceptions are swallowed, so a delete failure does not undo a successful
    /// build.
    /// </summary>
    private void DeleteOldFunctionStubs(string directory, string currentFunctionStub, IFileSystem fileSystem)
    {
      try
      {
        foreach (string functionStub in new FunctionPathHelper(fileSystem).GetAllConnectorStubs(directory))
        {
          if (functionStub == currentFunctionStub)
            continue;
          FileUtil.DeleteFile(fileSystem, functionStub);
        }
      }
      catch
      {
      }
    }
  }
}

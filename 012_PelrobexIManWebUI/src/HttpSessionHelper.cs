using System.Web;
using System.Web.SessionState;
using Autofac;
using Autofac.Integration.Web;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Lic;

namespace Pelrobex.IManWebUI
{
  /// <summary>
  /// Transform-scoped overloads prefix the key with the transform's hash and a dash; a null
  /// transform gives a key that starts with just "-".
  /// </summary>
  internal class HttpSessionHelper
  {
    public static void SetSessionVariable(string name, object value)
    {
      SetSessionVariablePrivate(HttpContext.Current.Session, name, value);
    }

    public static void SetSessionVariable(TransformDefinition tfmDef, string name, object value)
    {
      SetSessionVariablePrivate(HttpContext.Current.Session, SessionKey(tfmDef, name), value);
    }

    /// <summary>Page-held values (the job being designed) are kept under the plain key.</summary>
    public static void SetSessionVariable(System.Web.UI.Control control, string name, object value)
    {
      SetSessionVariable(name, value);
    }

    /// <summary>The job definition being designed in this session.</summary>
    public static Pelrobex.JobDefinition.JobDefinition JobDefinition
    {
      get { return GetSessionVariable(Resources.IManAdmin.SESS_VAR_JOB_DEFINITION) as Pelrobex.JobDefinition.JobDefinition; }
    }

    public static object GetSessionVariable(string name)
    {
      return GetSessionVariablePrivate(HttpContext.Current.Session, name);
    }

    public static object GetSessionVariable(TransformDefinition tfmDef, string name)
    {
      return GetSessionVariablePrivate(HttpContext.Current.Session, SessionKey(tfmDef, name));
    }

    public static void RemoveSessionVariable(string name)
    {
      HttpContext.Current.Session.Remove(name);
    }

    public static void RemoveSessionVariable(TransformDefinition tfmDef, string name)
    {
      HttpContext.Current.Session.Remove(SessionKey(tfmDef, name));
    }

    private const string DesignerManagerKey = "DesignerManager";

    /// <summary>The designer manager of this session, created on first use.</summary>
    public static DesignerManager DesignerManager
    {
      get
      {
        var manager = GetSessionVariable(DesignerManagerKey) as DesignerManager;
        if (manager == null)
        {
          manager = new DesignerManager();
          SetSessionVariable(DesignerManagerKey, manager);
        }
        return manager;
      }
    }

    public static void UnloadDesignerManager()
    {
      (GetSessionVariable(DesignerManagerKey) as DesignerManager)?.Dispose();
      RemoveSessionVariable(DesignerManagerKey);
    }

    /// <summary>The licence provider that Global registers in the site's container.</summary>
    public static LicenseProvider LicenseProvider
    {
      get
      {
        var accessor = HttpContext.Current?.ApplicationInstance as IContainerProviderAccessor;
        LicenseProvider provider = null;
        accessor?.ContainerProvider.RequestLifetime.TryResolve(out provider);
        return provider;
      }
    }

    private static void SetSessionVariablePrivate(HttpSessionState state, string name, object value)
    {
      // HttpSessionState.Add replaces any existing value under the same key.
      state.Add(name, value);
    }

    private static object GetSessionVariablePrivate(HttpSessionState state, string name)
    {
      // Returns null when there is no session, for example in a request that has session state
      // disabled.
      if (state != null && state[name] != null)
      {
        return state[name];
      }
      return null;
    }

    private static string SessionKey(TransformDefinition tfmDef, string name)
    {
      return (tfmDef?.HashCode ?? string.Empty) + "-" + name;
    }
  }
}

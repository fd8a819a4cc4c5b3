using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Stands in a job stub's environment for one custom script. The translated code calls it through
/// its default member, and the call goes to the script of that name in the common-scripts stub that
/// is loaded at the time. Environment names arrive in lower case, so the name is matched ignoring case.
/// </summary>
[DefaultMember("Invoke")]
public class CustomScriptInvoker
{
    private readonly string _name;
    private readonly CustomScriptDispatchState _state;

    internal CustomScriptInvoker(string name, CustomScriptDispatchState state)
    {
        _name = name;
        _state = state;
    }

    public object Invoke(params object[] args)
    {
        args ??= Array.Empty<object>();
        CustomScriptDispatchState.Snapshot snapshot = _state.Current;
        object target = snapshot.CommonScriptsDispatchTarget;
        MethodInfo method = target == null || !snapshot.CustomScriptNames.Contains(_name)
            ? null
            : target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => string.Equals(m.Name, _name, StringComparison.OrdinalIgnoreCase)
                                     && m.GetParameters().Length == args.Length);
        if (method == null)
            throw new MissingMethodException("CommonScripts", _name);

        try
        {
            return method.Invoke(target, args);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            // The script's own error goes on, not the reflection wrapper around it.
            ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            throw;
        }
    }
}

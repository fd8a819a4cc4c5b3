using System;
using System.Collections.Generic;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// What the custom-script invokers of a job stub dispatch to: the loaded common-scripts object and
/// the names of its scripts. A snapshot is replaced whole, so an invoker never sees half of a load.
/// </summary>
internal sealed class CustomScriptDispatchState
{
    internal sealed class Snapshot
    {
        public static Snapshot Empty { get; } = new(null, null, new HashSet<string>(StringComparer.OrdinalIgnoreCase));

        public Snapshot(Type JobStubEnvType, object CommonScriptsDispatchTarget, HashSet<string> CustomScriptNames)
        {
            this.JobStubEnvType = JobStubEnvType;
            this.CommonScriptsDispatchTarget = CommonScriptsDispatchTarget;
            this.CustomScriptNames = CustomScriptNames;
        }

        public Type JobStubEnvType { get; }
        public object CommonScriptsDispatchTarget { get; }
        public HashSet<string> CustomScriptNames { get; }
    }

    private volatile Snapshot _current = Snapshot.Empty;

    public Snapshot Current => _current;

    public void Set(Snapshot snapshot) => _current = snapshot ?? Snapshot.Empty;
}

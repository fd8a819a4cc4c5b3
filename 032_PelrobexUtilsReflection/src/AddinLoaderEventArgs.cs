using System;

namespace Pelrobex.Utils.Reflection
{
    /// <summary>
    /// Details of one add-in found by AddinLoader: the file it came from, its class and the
    /// created instance.
    /// </summary>
    public class AddinLoaderEventArgs<T> : EventArgs
    {
        public AddinLoaderEventArgs(string assemblyName, string className, T addin)
        {
            AssemblyName = assemblyName;
            ClassName = className;
            Addin = addin;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }

        public T Addin { get; }
    }
}

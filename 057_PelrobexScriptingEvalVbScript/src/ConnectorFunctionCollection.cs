/*
 * Flattens the functions of every version of every connector in a factory instance into one list.
 * Functions are grouped by name, and each entry records the distinct argument counts allowed
 * across all its definitions. Lookup by name ignores case.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Function;
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public  class ConnectorFunctionCollection : IFunctionCollection
    {
        public ConnectorFunctionCollection(ConnectorFactoryInstance instance)
        {
            // Grouping is case-sensitive, so names differing only in case become separate entries.
            // The indexer then returns whichever of them comes first.
            Functions = instance.Connectors.SelectMany(
                c => c.Versions.SelectMany(
                    v => v.Functions))
                .GroupBy(f => f.Name)
                .Select(fun => new ConnectorFunctionModel(
                    fun.Key, 
                    fun.SelectMany(p=> ParameterCount(p.Parameters)).Distinct().ToArray()))
                .ToList<IFunction>();
        }
        /// <summary>
        /// Returns null when no name matches.
        /// </summary>
        public IFunction this[string functionName] => Functions.FirstOrDefault(f=> f.Name.ToLowerInvariant() == functionName.ToLowerInvariant());

        /// <summary>
        /// Never assigned, so it stays false.
        /// </summary>
        public bool IsDynamic { get; }

        public System.DateTime LastUpdate { get => throw new System.NotSupportedException(); }
        public List<IFunction> Functions { get; }

        private int[] ParameterCount(IEnumerable<ConnectorFunctionParameter> parameters)
        {
            // The minimum is the number of required parameters plus one. Example: 2 required and 2
            // optional give min 3, Range(3, 2) = {3, 4}, shifted by one to {4, 5}, and the union
            // is {3, 4, 5}.
            var minParameters = parameters.Count(p => !p.IsOptional) + 1;
            var optionalParameters = Enumerable.Range(minParameters, parameters.Count(p => p.IsOptional)).Select(i => i + 1);
            return new[] {minParameters}.Union(optionalParameters).ToArray();
        }

        private class ConnectorFunctionModel : IFunction
        {
            public ConnectorFunctionModel(string name, int[] argCount)
            {
                Name = name;
                Arguments = argCount;
            }
            public string Name { get; }
            public string Code { get; set; }
            public int[] Arguments { get;} 
            public int Id { get; set; }
        }
    }
}

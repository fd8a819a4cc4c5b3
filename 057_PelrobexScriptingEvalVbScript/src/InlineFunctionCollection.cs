/*
 * Exposes the public instance methods declared directly on an object's runtime type as a function
 * list, built lazily on first access. Overloads sharing a name become one function whose Arguments
 * hold every argument count any overload accepts.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
	using System;
	using System.Linq;
	using System.Reflection;
	using System.Collections.Generic;
	using Scripting.Common.Model;

	public class InlineFunctionCollection : IFunctionCollection
	{
		private Lazy<List<IFunction>> _functions;
		public InlineFunctionCollection(object inlineFunctions)
		{
			_functions = new Lazy<List<IFunction>>(() => this.LoadFunctions(inlineFunctions));
		}

		public IFunction this[string functionName]
		{
			get
			{
				// Due to legacy reasons, function names are case insensitive.
				return _functions.Value.FirstOrDefault(f => f.Name.ToLowerInvariant() == functionName.ToLowerInvariant());
			}
		}

		/// <summary>
		/// Never set, so always false.
		/// </summary>
		public bool IsDynamic {get;}
		public DateTime LastUpdate
		{
			get { throw new NotSupportedException(); }
		}

		public List<IFunction> Functions
		{
			get { return _functions.Value; }
		}

		private List<IFunction> LoadFunctions(object inlineFunctions)
		{
			var methodInfos = inlineFunctions.GetType().GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
			return methodInfos.GroupBy(mi => mi.Name).Select(
				fun =>
				{
					// Counts from all overloads of the name are merged and duplicates removed.
					int[] m = fun.SelectMany(p => ParameterCount(p.GetParameters())).Distinct().ToArray();
					return new InlineFunctionModel(fun.Key, m);
				}).ToList<IFunction>();

		}

		/// <summary>
		/// Gets the possible argument counts, from the required parameters up to all parameters.
		/// </summary>
		private static int[] ParameterCount(IEnumerable<ParameterInfo> parameters)
		{
			int minRequired = parameters.Count(p => !p.IsOptional);
			// Produces minRequired+1 up to minRequired+optionalCount. Example: (a, b, c = 0, d =
			// 0) has 2 required and 2 optional parameters; Range(2, 2) gives 2, 3, and adding one
			// gives 3, 4, so the result is 2, 3, 4.
			IEnumerable<int> optional = Enumerable.Range(minRequired, parameters.Count(p => p.IsOptional)).Select(i => i+1);
			return new[] {minRequired}.Union(optional).ToArray();
		}

		private class InlineFunctionModel : IFunction
		{
			public InlineFunctionModel(
				string name, 
				int[] argCount)
			{
				this.Name = name;
				this.Arguments = argCount;
			}

			public string Name { get; }
			public string Code { get; set; }
			public int[] Arguments { get; }
		}
	}
}

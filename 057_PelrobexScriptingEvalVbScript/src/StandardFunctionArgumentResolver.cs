using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Real parameter/argument names for the VBScript builtins, derived from the runtime's own
/// <see cref="DefaultRuntimeFunctionalityProvider"/> method declarations rather than
/// hand-maintained.
/// </summary>
/// <remarks>
/// The names are read straight off the compiled provider type at first use.
/// </remarks>
internal static class StandardFunctionArgumentResolver
{
    private static readonly Lazy<Dictionary<string, string[]>> _parameterNames =
        new Lazy<Dictionary<string, string[]>>(BuildParameterNames);

    /// <summary>
    /// Resolves real parameter names for <paramref name="functionName"/>.
    /// </summary>
    /// <param name="functionName">The standard function name (case-insensitive).</param>
    /// <param name="arities">
    /// The arity/arities the function was requested with; a <c>-1</c> entry denotes a params array.
    /// </param>
    /// <returns>
    /// <para>One <see cref="FunctionArgument"/> per position up to the largest requested arity;
    /// positions at or beyond the smallest requested arity are optional. The widest overload's
    /// parameter names are used; positions without a provider name are named <c>argN</c>.</para>
    /// </returns>
    public static FunctionArgument[] Resolve(string functionName, int[] arities)
    {
        // A function the provider does not declare leaves names null, so every position falls back
        // to argN.
        _parameterNames.Value.TryGetValue(functionName.ToUpperInvariant(), out string[]? names);

        // A params array takes precedence over any fixed arities requested alongside it.
        if (arities.Contains(-1))
        {
            return BuildParamArray(names);
        }

        var positive = arities.Where(a => a >= 0).ToArray();
        // With no non-negative arity, min and max are both zero and an empty array is returned.
        int min = positive.Length > 0 ? positive.Min() : 0;
        int max = positive.Length > 0 ? positive.Max() : 0;

        var result = new FunctionArgument[max];
        for (int i = 0; i < max; i++)
        {
            // For arities {1, 3}, positions 0 is required and 1 and 2 are optional.
            result[i] = new FunctionArgument(NameAt(names, i), isOptional: i >= min, isParamArray: false);
        }
        return result;
    }

    private static FunctionArgument[] BuildParamArray(string[]? names)
    {
        // Without provider names a params-array function still exposes a single "values" entry.
        if (names == null || names.Length == 0)
        {
            return [new FunctionArgument("values", isOptional: false, isParamArray: true)];
        }

        var result = new FunctionArgument[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // The last named parameter is the params-array entry point.
            result[i] = new FunctionArgument(names[i], isOptional: false, isParamArray: i == names.Length - 1);
        }
        return result;
    }

    private static string NameAt(string[]? names, int index)
    {
        if (names != null && index < names.Length)
        {
            return names[index];
        }
        return $"arg{index + 1}";
    }

    private static Dictionary<string, string[]> BuildParameterNames()
    {
        var result = new Dictionary<string, string[]>();
        // Grouping by upper-cased name merges overloads differing only in case, matching the
        // case-insensitive lookup in Resolve.
        foreach (var group in typeof(DefaultRuntimeFunctionalityProvider)
                     .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                     .GroupBy(m => m.Name.ToUpperInvariant()))
        {
            // Names come from the overload with the most parameters.
            var widest = group.OrderByDescending(m => m.GetParameters().Length).First();
            // An unnamed parameter becomes plain "arg", without the position suffix NameAt adds.
            result[group.Key] = widest.GetParameters()
                .Select(p => string.IsNullOrEmpty(p.Name) ? "arg" : p.Name!)
                .ToArray();
        }
        return result;
    }
}

using System.Linq;
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Name, arguments, source and description for a VBScript builtin function.
/// </summary>
public sealed class VbScriptFunctionInfo
{
    public VbScriptFunctionInfo(string name, FunctionArgument[] arguments, string source, string? description = null)
    {
        Name = name;
        // A null arguments array becomes empty, so IsParenless and consumers never see null.
        Arguments = arguments ?? [];
        Source = source;
        // Description stays null when omitted; the non-null assertion only silences the compiler.
        Description = description!;
    }

    /// <summary>
    /// The function's name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Ordered definition of the function's arguments - names, optionality and params-array status.
    /// </summary>
    public FunctionArgument[] Arguments { get; }

    /// <summary>
    /// Source in form required those that consume and/or scan this definition
    /// </summary>
    public string Source { get; }

    /// <summary>
    /// Human-readable description of what the function does in English
    /// </summary>
    public string? Description { get; }

    /// <summary>
    /// Whether the function can be called omitting its parentheses: true when every argument is
    /// optional and none is a params array.
    /// </summary>
    public bool IsParenless => Arguments.All(a => a.IsOptional && !a.IsParamArray);
}

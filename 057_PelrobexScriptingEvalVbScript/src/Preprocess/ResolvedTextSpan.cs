// ReSharper disable once CheckNamespace
namespace Pelrobex.Scripting.Eval.VbScript.Preprocess;


public class ResolvedTextSpan
{
	public string Text { get; set; }
	/// <summary>
	/// Starts empty; only the list reference is read-only, not its contents.
	/// </summary>
	public List<FunctionArgument> RequiredArguments { get; } = [];
}

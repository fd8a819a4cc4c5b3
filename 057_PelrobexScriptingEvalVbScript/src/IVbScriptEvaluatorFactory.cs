// ReSharper disable once CheckNamespace

namespace Pelrobex.Scripting.Eval.VbScript;

public interface IVbScriptEvaluatorFactory
{
	VBScriptEvaluator Get(VBScriptOptions options);
}

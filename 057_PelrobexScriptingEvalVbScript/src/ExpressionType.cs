/*
 * Lists five expression kinds; the shown code gives them no behavior.
 */
namespace Pelrobex.Scripting.Eval.VbScript;

public enum ExpressionType
{
	FieldEval,
	FilterCondition,
	TaskScript,
	FileNameEval,
	UrlEval
}

/*
 * Declares a disposable script engine that can be reset, given a timeout in seconds, fed code and
 * named host objects, loaded with stub assemblies, and asked to evaluate statements or call
 * functions by name.
 */
using Pelrobex.Data.Transform;
using Transaction = Pelrobex.Data.Transform.Transaction;

// ReSharper disable once CheckNamespace

namespace Pelrobex.Scripting.Eval.VbScript;


/// <summary>
/// Custom scripting engine
/// </summary>
public interface IScriptEngine : IDisposable
{
	void Reset();

	void SetTimeout(int seconds);

	object EvaluateInlineStatement(string statement, Transaction transaction = null);

	object EvaluateFunction(string functionName, object[] args);

	void AddCode(string statement);

	void AddObject(object obj, string objectName = "", bool addMembers = true);

	void LoadStubAssembly(string stubDllPath);

	void LoadCommonScriptsStub(string stubDllPath);

	object InvokeFunction(string functionName, object[] args);
}

/*
 * Declares one operation that combines custom functions into one string, using a working path and
 * a file system.
 */
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Utils.FileSystem.Model;

// ReSharper disable once CheckNamespace
namespace Pelrobex.Scripting.Eval.VbScript;

public interface ICustomScriptStubBuilder
{
	string BuildCommonScripts(IEnumerable<IFunction> customScripts, string workPath, IFileSystem fileSystem);
}

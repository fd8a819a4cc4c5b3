using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Factory for creating script engines based on configuration
    /// </summary>
    public static class ScriptEngineFactory
    {
        /// <summary>
        /// Creates a script engine based on the TRANSLATEDVBSCRIPT configuration setting
        /// </summary>
        /// <param name="designMode">Whether the engine is running in design mode</param>
        /// <param name="fileSystem">File system for reading stub DLLs</param>
        /// <param name="useTranslatedEngine">Whether to use the translated C# engine (TRANSLATEDVBSCRIPT=True)</param>
        /// <returns>An IScriptEngine instance</returns>
        public static IScriptEngine Create(bool designMode, IFileSystem fileSystem, bool useTranslatedEngine = false)
        {
            // The translated engine receives the file system so it can read stub libraries; the
            // legacy engine takes neither argument.
            if (useTranslatedEngine)
            {
                return new TranslatedCSharpEngine(designMode, fileSystem);
            }

            return new MSScriptControlWrapper();
		}
	}
}

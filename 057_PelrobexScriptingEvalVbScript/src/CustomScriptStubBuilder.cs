/*
 * Turns a set of VBScript custom functions into a compiled stub assembly. GenerateCode joins the
 * functions' source into one VBScript text and records the line where each function starts. It
 * then translates that text to C# and appends a generated StubMetadata class holding the
 * start-line map. BuildCommonScripts compiles the result to a new file in the work path through
 * CodeEmitter and then removes older stubs, while BuildToBytes compiles the same code in memory.
 * Both builders drop null functions and functions with blank code, and return null when nothing is
 * left.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
	/// <summary>
	/// Custom Scripts Stub Builder
	/// </summary>
	
	using System;
	using System.Text;
	using System.Linq;
	using System.Collections.Generic;

	using Utils.FileSystem.Model;
	using Scripting.Common.Model;
	using Scripting.Roslyn;
	using Scripting.Eval.VbScript.RuntimeSupport;

	using VBScriptTranslator.CSharpWriter;
	using VBScriptTranslator.CSharpWriter.CodeTranslation;
	using VBScriptTranslator.CSharpWriter.CodeTranslation.BlockTranslators.OuterScopeBlockTranslator;


	public class CustomScriptStubBuilder : ICustomScriptStubBuilder
	{
		public const string COMMON_SCRIPTS_SOURCE_FILENAME = "CommonScripts.vbs";
		public const string COMMON_SCRIPTS_FILE_PREFIX = "CommonScripts_";

        public string BuildCommonScripts(
            IEnumerable<IFunction> customScripts,
            string workPath,
            IFileSystem fileSystem)
        {
            // A null input is treated as an empty list, so a null or all-blank set returns null
            // before any path is generated or any file is touched.
            var scripts = customScripts?.Where(s => s != null && !string.IsNullOrWhiteSpace(s.Code)).ToList()
                          ?? new List<IFunction>();

            if (scripts.Count == 0)
            {
                return null;
            }

            var pathHelper = new CommonScriptsPathHelper(fileSystem);
            // A fresh path is generated instead of overwriting the current stub; DeleteOldStubs
            // later keeps only this path.
            string newPath = pathHelper.GenerateNewFilePath(workPath);

            string csharpCode = GenerateCode(scripts);

            // These two types go to the emitter as an exclusion list; BuildToBytes passes the same
            // pair.
            var excludedTypes = new[]
			{
                typeof(IProvideVBScriptCompatFunctionalityToIndividualRequests),
				typeof(DefaultRuntimeSupportClassFactory),
			};

			var metaData = new AssemblyMetaDataModel
			{
				Title = "VBScript Common Scripts Stub",
				Version = new Version("6.0.0.0")
			};

			// If emission throws, the exception propagates and the sweep below never runs, so
			// existing stubs stay in place.
			CodeEmitter.EmitCodeToDll(
				fileSystem,
				csharpCode,
				newPath,
				excludedTypes,
				metaData,
				emitPdb: true);

            // Delete previous stubs only after the new file was produced.
            DeleteOldStubs(pathHelper, workPath, newPath, fileSystem);

            return newPath;
        }

        /// Compiles the common-scripts C# source to in-memory bytes (no disk I/O).
        public byte[] BuildToBytes(IEnumerable<IFunction> customScripts)
        {
            var scripts = customScripts?.Where(s => s != null && !string.IsNullOrWhiteSpace(s.Code)).ToList()
                          ?? new List<IFunction>();

            if (scripts.Count == 0)
            {
                return null;
            }

            string csharpCode = GenerateCode(scripts);

            var excludedTypes = new[]
            {
                typeof(IProvideVBScriptCompatFunctionalityToIndividualRequests),
                typeof(DefaultRuntimeSupportClassFactory),
            };

            // Unlike BuildCommonScripts, no assembly metadata is passed and the assembly name is
            // fixed.
            return CodeEmitter.EmitCodeToBytes(csharpCode, excludedTypes, "DynamicAssembly", emitPdb: true);
        }

		public static string GetCurrentFile(string workPath, IFileSystem fileSystem)
		{
			// Only delegates to the path helper over the given file system; nothing is built.
			return new CommonScriptsPathHelper(fileSystem).GetCurrentFile(workPath);
		}

		/// <summary>
		/// Translates VBScript to C# and appends a StubMetadata class containing the method-to-source-line
		/// map.
		/// </summary>
		public string GenerateCode(IList<IFunction> scripts)
		{
			var sb = new StringBuilder();
			// Maps each function name to the 1-based line where its code starts in the joined
			// VBScript text. Keys ignore case, so a repeated name, or one differing only in case,
			// overwrites the earlier entry's line.
			var methodLineMap = new Dictionary<string, int>(scripts.Count, StringComparer.OrdinalIgnoreCase);
			int currentLine = 1;
			foreach (var function in scripts)
			{
				string code = function.Code ?? string.Empty;
				methodLineMap[function.Name] = currentLine;
				sb.AppendLine(code);
				sb.AppendLine();
				currentLine += CountNewlines(code) + 2;
			}

			// The whole joined text is translated in one call under the same fixed file name that
			// StubMetadata reports, so the line map refers to this joined text.
			var statements = DefaultTranslator.Translate(
				sb.ToString(),
				Array.Empty<string>(),
				COMMON_SCRIPTS_SOURCE_FILENAME,
				OutputTypeOptions.Auditing,
				false);

			var csharp = new StringBuilder();
			foreach (var statement in statements)
			{
				csharp.AppendLine(statement.Content);
			}

			AppendStubMetadataClass(csharp, methodLineMap);

			return csharp.ToString();
		}

		/// Deletes all existing common-scripts stubs in workPath except the one we just produced.
		private static void DeleteOldStubs(
			CommonScriptsPathHelper pathHelper,
			string workPath,
			string currentPath,
			IFileSystem fileSystem)
		{
			// One try wraps the whole loop, so the first delete that throws ends the sweep and
			// leaves that stub and any later ones for a later build.
			try
			{
				foreach (var stale in pathHelper.GetAllStubs(workPath))
				{
					// The comparison ignores case, so the file just produced survives even if the
					// helper returns it with different casing.
					if (string.Equals(stale, currentPath, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}

					fileSystem.File.Delete(stale);
				}
			}
			catch
			{
				// best-effort sweep; a leftover stub is harmless
			}
		}

		private static void AppendStubMetadataClass(StringBuilder csharp, Dictionary<string, int> methodLineMap)
		{
			csharp.AppendLine();
			csharp.AppendLine("namespace Pelrobex.VBScript.Stub");
			csharp.AppendLine("{");
			csharp.AppendLine("    public static class StubMetadata");
			csharp.AppendLine("    {");
			// The generated class exposes the source file name and a case-insensitive name-to-line
			// dictionary built with a collection initializer. The trailing comma after each entry
			// is legal C#, and an empty map yields an empty initializer.
			csharp.AppendLine($"        public const string SourceFileName = \"{EscapeForCSharpStringLiteral(COMMON_SCRIPTS_SOURCE_FILENAME)}\";");
			csharp.AppendLine("        public static readonly System.Collections.Generic.IReadOnlyDictionary<string, int> MethodLineMap = " +
				"new System.Collections.Generic.Dictionary<string, int>(System.StringComparer.OrdinalIgnoreCase)");
			csharp.AppendLine("        {");
			foreach (var kvp in methodLineMap)
			{
				csharp.AppendLine($"            {{ \"{EscapeForCSharpStringLiteral(kvp.Key)}\", {kvp.Value} }},");
			}
			csharp.AppendLine("        };");
			csharp.AppendLine("    }");
			csharp.AppendLine("}");
		}

		private static string EscapeForCSharpStringLiteral(string s)
		{
			// Null or empty input gives an empty literal body.
			if (string.IsNullOrEmpty(s))
			{
				return string.Empty;
			}

			// Backslashes are doubled before quotes are escaped; the reverse order would double
			// the backslash just added for each quote. Example: a"b becomes a\"b and a\b becomes
			// a\\b.
			return s.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		private static int CountNewlines(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 0;
			}

			int count = 0;
			for (int i = 0; i < text.Length; i++)
			{
				// Only '\n' is counted, so a \r\n line break counts once and a lone \r is not
				// counted.
				if (text[i] == '\n')
				{
					count++;
				}
			}
			return count;
		}
	}
}

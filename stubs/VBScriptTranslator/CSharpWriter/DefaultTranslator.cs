// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// translates VBScript into the C# program TranslatedProgram.Runner (see CodeTranslation.ProgramWriter).
using System.Collections.Generic;
using VBScriptTranslator.CSharpWriter.CodeTranslation;
using VBScriptTranslator.CSharpWriter.Lists;
using VBScriptTranslator.LegacyParser;
using VBScriptTranslator.LegacyParser.Exceptions;
using OutputTypeOptions = VBScriptTranslator.CSharpWriter.CodeTranslation.BlockTranslators.OuterScopeBlockTranslator.OutputTypeOptions;

namespace VBScriptTranslator.CSharpWriter
{
    public static class DefaultTranslator
    {
        /// <summary>
        /// Translates a script. The external dependencies are names the script may use that it does
        /// not declare; each becomes a settable property of Runner.EnvironmentReferences, handed in
        /// through Runner.Go(env). The source file name, when given, is what stack frames of the
        /// translated code report, at the script's own line numbers. Every option gives the same
        /// Runner. With undeclaredVariablesAreErrors (or Option Explicit in the script) a name that
        /// is used without being declared is an error; otherwise, as in VBScript, it declares a
        /// variable.
        /// </summary>
        /// <exception cref="VBScriptTranslationException">The script is not valid VBScript, or uses
        /// what this translator does not cover (classes).</exception>
        public static NonNullImmutableList<TranslatedStatement> Translate(
            string scriptContent,
            IEnumerable<string> externalDependencies,
            string sourceFileName,
            OutputTypeOptions outputType = OutputTypeOptions.LibraryClassWithoutExecutableMethod,
            bool undeclaredVariablesAreErrors = false)
        {
            ParsedProgram program = Parser.Parse(Tokenizer.Tokenize(scriptContent));
            var writer = new ProgramWriter(program, externalDependencies, sourceFileName, undeclaredVariablesAreErrors);
            return new NonNullImmutableList<TranslatedStatement>(writer.Write());
        }

        public static NonNullImmutableList<TranslatedStatement> Translate(
            string scriptContent,
            IEnumerable<string> externalDependencies,
            OutputTypeOptions outputType,
            bool undeclaredVariablesAreErrors)
        {
            return Translate(scriptContent, externalDependencies, null, outputType, undeclaredVariablesAreErrors);
        }
    }
}

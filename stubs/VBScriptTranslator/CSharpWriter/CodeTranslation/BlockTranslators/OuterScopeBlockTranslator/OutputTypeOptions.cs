// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057.
// The callers name these options both through this namespace (CustomScriptStubBuilder's using directive,
// VBScriptCompilationValidator's full name) and as OuterScopeBlockTranslator.OutputTypeOptions from
// TranslatedCSharpEngine's usings; the OuterScopeBlockTranslator class in CodeTranslation leads there too.
namespace VBScriptTranslator.CSharpWriter.CodeTranslation.BlockTranslators.OuterScopeBlockTranslator
{
    /// <summary>
    /// What the translated program is for. Each gives the same TranslatedProgram.Runner, whose Go runs
    /// the outer-scope statements and returns the object holding the functions and global variables,
    /// as every caller loads it the same way.
    /// </summary>
    public enum OutputTypeOptions
    {
        /// <summary>An expression evaluated in design mode (the engine reads the retval global).</summary>
        LibraryClassWithoutExecutableMethod,
        /// <summary>The shared custom scripts library.</summary>
        Auditing,
        /// <summary>A checked expression that is only translated.</summary>
        ReturnValue
    }
}

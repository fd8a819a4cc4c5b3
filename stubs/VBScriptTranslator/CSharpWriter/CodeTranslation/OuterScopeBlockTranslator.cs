// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// TranslatedCSharpEngine names the output options as OuterScopeBlockTranslator.OutputTypeOptions.X
// through its using directives; the values are those of the one OutputTypeOptions enum.
using Options = VBScriptTranslator.CSharpWriter.CodeTranslation.BlockTranslators.OuterScopeBlockTranslator.OutputTypeOptions;

namespace VBScriptTranslator.CSharpWriter.CodeTranslation
{
    public static class OuterScopeBlockTranslator
    {
        public static class OutputTypeOptions
        {
            public const Options LibraryClassWithoutExecutableMethod = Options.LibraryClassWithoutExecutableMethod;
            public const Options Auditing = Options.Auditing;
            public const Options ReturnValue = Options.ReturnValue;
        }
    }
}

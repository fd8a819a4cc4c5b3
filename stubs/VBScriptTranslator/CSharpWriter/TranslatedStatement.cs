// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// one line of the C# a translation produces.
namespace VBScriptTranslator.CSharpWriter
{
    public class TranslatedStatement
    {
        public TranslatedStatement(string content, int indentationDepth)
        {
            Content = new string(' ', 4 * indentationDepth) + (content ?? string.Empty);
        }

        /// <summary>
        /// The line, indented.
        /// </summary>
        public string Content { get; }
    }
}

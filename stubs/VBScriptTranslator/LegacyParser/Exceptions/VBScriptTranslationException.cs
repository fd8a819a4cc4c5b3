// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// the error a script that can not be translated raises, with the zero-based position of the fault.
using System;

namespace VBScriptTranslator.LegacyParser.Exceptions
{
    public class VBScriptTranslationException : Exception
    {
        public VBScriptTranslationException(string message, int lineIndex, int columnIndex)
            : base(message)
        {
            LineIndex = lineIndex;
            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Zero-based line of the fault in the script that was translated.
        /// </summary>
        public int LineIndex { get; }

        /// <summary>
        /// Zero-based column of the fault on that line.
        /// </summary>
        public int ColumnIndex { get; }
    }
}

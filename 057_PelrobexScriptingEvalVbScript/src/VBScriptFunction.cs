using System;
using System.Collections.Generic;
using System.Text;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// A <see cref="VBScriptFunction"/> is the wrapped equivalent of the VBScript string passed to IVBScriptEngine::AddCode.
    /// The <see cref="VBScriptFunction"/> is stored as lines with one statement (deliberately don't contain end-of-line ('\n') terminators)
    /// and the new line between each statement is synthesized when the function is converted to a string using its ToString() method.
    /// </summary>
    internal class VBScriptFunction
    {
        // Considered harmless function keywords that will not impact transform evaluation - in some cases may be desirable.
        public const string FUN_WRAP_HDR = "Function Test()";
        public const string FUN_WRAP_ASSIGN_STATEMENT = "Test = ";
        public const string FUN_WRAP_FTR = "End Function";

        /// <summary>
        /// One offset array per added line, in the order lines were added.
        /// </summary>
        private readonly List<int[]> _characterOffsets;

        public VBScriptFunction()
        {
            this._characterOffsets = new List<int[]>();
        }

        public List<int[]> CharacterOffsets { get { return _characterOffsets; } }

        public string[] Lines { get; set; }

        public int FunctionResultLine { get; set; }

        /// <summary>
        /// Add a line offset byte array to the CharacterOffsets.
        /// </summary>
        /// <param name="lineOffsetSz">The size of the byte array to resize the line offset to. This method is just a utility method for doing this.</param>
        /// <param name="lineOffset">The CharacterOffets line to add.</param>
        public void AddLineOffset(int[] lineOffset, int lineOffsetSz)
        {
            Array.Resize<int>(ref lineOffset, lineOffsetSz);

            // The line whose index equals FunctionResultLine is the one the wrapper prefixes with
            // "Test = ", so its offsets are widened by that prefix length.
            if (this.FunctionResultLine == this._characterOffsets.Count)
            {
                int innerLineUB = lineOffset.GetUpperBound(0);
                int innerLineUHSz = FUN_WRAP_ASSIGN_STATEMENT.Length;

                // The new length is the upper bound plus one plus the prefix length, the old
                // length plus prefix length. Example: length 10 with prefix 7 gives 9 + 1 + 7 = 17.
                Array.Resize<int>(ref lineOffset, innerLineUB + 1 + innerLineUHSz);

                for (int i = innerLineUHSz; i < lineOffset.Length; i++)
                    lineOffset[i] = lineOffset[i] + innerLineUHSz;
            }

            this._characterOffsets.Add(lineOffset);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Each line gets its own line break here, matching the rule that stored lines carry no
            // terminators.
            for (int i = 0; i <= this.Lines.GetUpperBound(0); i++)
                sb.AppendLine(this.Lines[i]);

            return sb.ToString();
        }
    }
}

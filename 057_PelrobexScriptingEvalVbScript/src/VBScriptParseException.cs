/*
 * Parse error that keeps the raw constructor message and rebuilds Message from a resource template
 * with Line and Column; Position survives serialization under its own key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Pelrobex.Scripting.Eval.VbScript
{
    [Serializable]
    public class VBScriptParseException : VBScriptEvalException, ISerializable
    {
        private const string SERIALIZE_POSITION_KEY = "serializeposition";
        private readonly string _message;

        public VBScriptParseException(string message) : base(message)
        {
            this._message = message;
        }

        public VBScriptParseException(string message, Exception inner) : base(message, inner)
        {
            this._message = message;
        }

        protected VBScriptParseException(SerializationInfo info, StreamingContext context)
                : base(info, context)
        {
            // Reads Position under the same key that GetObjectData writes, so the two must stay in
            // step.
            this.Position = info.GetInt32(SERIALIZE_POSITION_KEY);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(SERIALIZE_POSITION_KEY, Position);
        }

        public override string Message
        {
            // The raw message, not base.Message, goes into the template, so the line and column
            // appear only once.
            get { return string.Format(VBScriptParserRsrc.EVAL_EXCEPTION, this._message, this.Line, this.Column); }
        }

        public int Position { get; set; }
    }
}

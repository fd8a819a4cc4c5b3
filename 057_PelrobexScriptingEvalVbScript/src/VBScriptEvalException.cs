/*
 * An exception for VBScript evaluation errors that carries a settable Line and Column, so callers
 * can shift the position after the throw and before the error is shown. Message combines the raw
 * message with Line and Column through the EVAL_EXCEPTION format resource. Serialization stores
 * the raw message and both positions under the three keys, which GetObjectData and the protected
 * constructor must share.
 */
using System.Runtime.Serialization;

namespace Pelrobex.Scripting.Eval.VbScript
{
    [Serializable]
    public class VBScriptEvalException : Exception, ISerializable
    {
        /// <summary>
        /// The unformatted text. Message is rebuilt from it on every read, so later changes to Line
        /// or Column appear in the message.
        /// </summary>
        private readonly string _message;

        public VBScriptEvalException(string message) : base(message)
        {
            _message = message;
        }

        public VBScriptEvalException(string message, Exception inner) : base(message, inner)
        {
            _message = message;
        }

        public override string Message
        {
            get
            {
                return string.Format(EvalRsrsc.EVAL_EXCEPTION, 
                    _message, 
                    Line,
                    Column);
            }
        }

        private const string SERIALIZE_MESSAGE_KEY = "serializemessage";

        private const string SERIALIZE_LINE_KEY = "serializeline";

        private const string SERIALIZE_COLUMN_KEY = "serializecolumn";
        public int Line { get; set; }
        public int Column { get; set; }

        protected VBScriptEvalException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        {
            _message = info.GetString(SERIALIZE_MESSAGE_KEY);
            Line = info.GetInt32(SERIALIZE_LINE_KEY);
            Column = info.GetInt32(SERIALIZE_COLUMN_KEY);
        }

        void ISerializable.GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_MESSAGE_KEY, _message);
            info.AddValue(SERIALIZE_LINE_KEY, Line);
            info.AddValue(SERIALIZE_COLUMN_KEY, Column);
        }
    }
}

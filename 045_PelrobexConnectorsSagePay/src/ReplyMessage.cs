/*
 * Parses a Sage Pay reply of CRLF-separated name=value lines into the string dictionary inherited
 * from SagePayMessage, then judges success from the Status field. The base constructor stores the
 * expected protocol version before parsing starts, so a VPSProtocol line in the reply goes through
 * the checking setter and a different version throws.
 */
using System;

using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay {
    internal class ReplyMessage : SagePayMessage {
        protected ReplyMessage() {
        }

        public ReplyMessage(string postReply, RequestMessage request) {
            DeconstructPostReply(postReply);
            // Set after parsing, so the request's type overwrites any TxType line in the reply;
            // IsError depends on this value.
            TransactionType = request.TransactionType;
        }

        public virtual bool IsError {
            get {
                // Aborts succeed on OK, AUTHENTICATED or REGISTERED, and every other type only on
                // OK. For example, Status REGISTERED gives false for eAbort but true for a
                // payment. Reading Status throws KeyNotFoundException if the reply had no Status
                // line.
                return (TransactionType == SagePayImportType.eAbort && Status != SagePayConstants.SAGEPAY_STATUS_OK &&
                        Status != SagePayConstants.SAGEPAY_STATUS_AUTHENTICATED &&
                        Status != SagePayConstants.SAGEPAY_STATUS_REGISTERED) ||
                       (TransactionType != SagePayImportType.eAbort && Status != SagePayConstants.SAGEPAY_STATUS_OK);
            }
        }

        public string Status {
            get { return _postValues[SagePayConstants.FIELD_REPLY_STATUS]; }
            protected set { _postValues[SagePayConstants.FIELD_REPLY_STATUS] = value; }
        }

        public string StatusDetail {
            get { return _postValues[SagePayConstants.FIELD_REPLY_STATUS_DETAIL]; }
            protected set { _postValues[SagePayConstants.FIELD_REPLY_STATUS_DETAIL] = value; }
        }

        public string SagePayTransactionID {
            get { return _postValues[SagePayConstants.FIELD_REPLY_SAGEPAY_TX_ID]; }
            protected set { _postValues[SagePayConstants.FIELD_REPLY_SAGEPAY_TX_ID] = value; }
        }

        protected virtual void DeconstructPostReply(string postReply) {
            var bits = postReply.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i <= bits.GetUpperBound(0); i++) {
                string value = bits[i];
                int eq = value.IndexOf('=');
                // The split has already dropped empty lines; a line with no '=' or starting with
                // '=' aborts the whole parse.
                if (eq <= 0) {
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.REPLY_TOKEN_PARSE_ERROR, value));
                }

                string key = value.Substring(0, eq);
                // Only the first '=' separates name from value, so a value may itself contain '=';
                // a line ending in '=' gives an empty value.
                string val = value.Substring(eq + 1);
                switch (key) {
                    case SagePayConstants.FIELD_PROTOCOL_VERSION:
                        ProtocolVersion = val;
                        break;
                    case SagePayConstants.FIELD_REPLY_STATUS:
                        Status = val;
                        break;
                    case SagePayConstants.FIELD_REPLY_STATUS_DETAIL:
                        StatusDetail = val;
                        break;
                    case SagePayConstants.FIELD_REPLY_SAGEPAY_TX_ID:
                        SagePayTransactionID = val;
                        break;
                    default:
                        // Unknown keys use Add, so a repeated one throws ArgumentException, while
                        // the known keys above simply overwrite.
                        _postValues.Add(key, val);
                        break;
                }
            }
        }
    }
}

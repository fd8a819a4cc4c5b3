/*
 * Parses a SagePay reply made of CRLF-separated key=value lines into the shared value dictionary.
 * The known keys are routed through typed properties, and any other key is stored as it stands.
 * The transaction type is copied from the request that produced the reply. IsError then judges the
 * Status value against that type.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class ReplyMessage : SagePayMessage
    {
        /// <summary>
        /// Lets subclasses skip the text parser and run their own parsing from their own
        /// constructor.
        /// </summary>
        protected ReplyMessage(){}
        public ReplyMessage(string postReply, RequestMessage request)
        {
            // The parse is a virtual call made from the constructor, so a subclass override runs
            // before that subclass's constructor body.
            DeconstructPostReply(postReply);
            TransactionType = request.TransactionType;
        }

        public virtual bool IsError
        {
            // For Payment, the statuses OK, AUTHENTICATED and REGISTERED count as success; every
            // other type succeeds only on OK. If the reply had no Status line, reading Status
            // throws KeyNotFoundException.
            get { return (TransactionType == SagePayImportType.Payment && Status != "OK" && Status != "AUTHENTICATED" && Status != "REGISTERED") || (TransactionType != SagePayImportType.Payment && Status != "OK"); }
        }

        public string Status
        {
            get { return _postValues["Status"]; }
            protected set { _postValues["Status"] = value; }
        }

        public string StatusDetail
        {
            get { return _postValues["StatusDetail"]; }
            protected set { _postValues["StatusDetail"] = value; }
        }

        public string SagePayTransactionID
        {
            get { return _postValues["VPSTxId"]; }
            protected set { _postValues["VPSTxId"] = value; }
        }

        protected virtual void DeconstructPostReply(string postReply)
        {
            // Empty lines, such as a trailing CRLF, are dropped by RemoveEmptyEntries.
            string[] tokens = postReply.Split(new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i <= tokens.GetUpperBound(0); i++)
            {
                string kvPair = tokens[i];
                int splitPos = kvPair.IndexOf('=');
                // A line with no '=' (-1) or with '=' as its first character (0) has no usable key
                // and aborts parsing.
                if (splitPos <= 0)
                {
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.REPLY_TOKEN_PARSE_ERROR, kvPair));
                }
                string key = kvPair.Substring(0, splitPos);
                // Only the first '=' splits the line, so "StatusDetail=a=b" yields the key
                // StatusDetail and the value "a=b".
                string value = kvPair.Substring(splitPos + 1);
                switch (key)
                {
                    case "VPSProtocol":
                        // VPSProtocol goes through the ProtocolVersion setter, which throws for
                        // any value other than 2.23.
                        ProtocolVersion = value;
                        continue;
                    case "Status":
                        Status = value;
                        continue;
                    case "StatusDetail":
                        StatusDetail = value;
                        continue;
                    case "VPSTxId":
                        SagePayTransactionID = value;
                        continue;
                }
                // Add throws ArgumentException if an unrecognised key appears twice in the same
                // reply.
                _postValues.Add(key, value);
            }
        }
    }
}

/*
 * Parses a CRLF key=value reply the same way as its base class. It also declares its own IsError
 * and SagePayTransactionID members, which use the same rules and the same VPSTxId key.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class TransactionReply : ReplyMessage
    {
        /// <summary>
        /// The base constructor makes the virtual parse call, so the override below does the
        /// parsing, and then the request's transaction type is copied.
        /// </summary>
        public TransactionReply(string postReply, RequestMessage request):base(postReply, request){}

        /// <summary>
        /// Because this is not an override, the static type of the reference decides which version
        /// runs; both apply the same status rule.
        /// </summary>
        public virtual bool IsError
        {
            get { return (TransactionType == SagePayImportType.Payment && Status != "OK" && Status != "AUTHENTICATED" && Status != "REGISTERED") || (TransactionType != SagePayImportType.Payment && Status != "OK"); }
        }

        public string SagePayTransactionID
        {
            get { return _postValues["VPSTxId"]; }
            private set { _postValues["VPSTxId"] = value; }
        }

        /// <summary>
        /// Same rules as the base parser: a line without a key before '=' throws, only the first
        /// '=' splits a line, and a repeated unknown key throws on Add.
        /// </summary>
        protected override void DeconstructPostReply(string postReply)
        {
            string[] tokens = postReply.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i <= tokens.GetUpperBound(0); i++)
            {
                string kvPair = tokens[i];
                int splitPos = kvPair.IndexOf('=');
                if (splitPos <= 0)
                {
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.REPLY_TOKEN_PARSE_ERROR, kvPair));
                }
                string key = kvPair.Substring(0, splitPos);
                string value = kvPair.Substring(splitPos + 1);
                switch (key)
                {
                    case "VPSProtocol":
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
                _postValues.Add(key, value);
            }
        }

    }
}

using System;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    ///  This class is used to for transactions that simply return a 'VPSTxId' without any
    ///  additional details, so the majority of the transactions will use this class to handle
    ///  the request
    /// </summary>
    class TransactionReply : ReplyMessage
    {
        #region Constructor
        // should throw an expection if there was a problem parsing the 'postReply'
        public TransactionReply(string postReply, RequestMessage request) : base(postReply, request) { }
        #endregion
        #region Members

        /// <summary>
        /// An Authenticate reply counts as success with OK, AUTHENTICATED or REGISTERED, and every
        /// other type only with OK. The comparison is exact and case-sensitive, so "ok" is an
        /// error.
        /// </summary>
        public virtual bool IsError
        {
            get
            {
                // an 'Authenticate' transaction may also reply with 'AUTHENTICATED' or 'REGISTERED',
                // any other reply should be treated as an error by us
                if (TransactionType == SagePayImportType.eAuthenticate && (Status != "OK" && Status != "AUTHENTICATED" && Status != "REGISTERED"))
                    return true;

                // every other transaction type must reply 'OK'
                if (TransactionType != SagePayImportType.eAuthenticate && Status != "OK")
                    return true;

                return false;
            }
        }
        
        /// <summary>
        /// Stored in the same _postValues collection as unrecognised reply values, under the key
        /// VPSTxId.
        /// </summary>
        public string SagePayTransactionID
        {
            get
            {
                return _postValues["VPSTxId"];
            }
            private set
            {
                _postValues["VPSTxId"] = value;
            }
        }
        #endregion

        #region "Abstracts"

        // blocks of virutal methods so that derrived classes can override the behaviour

        #region "Abstracts - Message / Reply Handling"

        // here we would do our streaming and deconstruction of the XML, but we just parse the simple response as
        // not all types will return the same type of response!!
        protected override void DeconstructPostReply(string postReply)
        {
            // Parses a reply made of name=value lines separated by CRLF. Blank lines are dropped,
            // and lines separated only by LF stay joined as one line.
            string[] keypairs;

            // we know the response comes in this form, so we can create an array for each line in the response and inspect it 
            // in our loop
            keypairs = postReply.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // lnow go through each line and look for any values we know about and can hamndle
            // any values we don't handle just pass them back within our response
            for (int index = 0; index <= keypairs.GetUpperBound(0); index++)
            {
                string line = keypairs[index];

                // value pairs seperated by the first '=', which allows for embedded '=' characters
                // within the value
                int equalPos = line.IndexOf('=');
                // -1 means the line has no '=' and 0 means an empty name. Either one throws and
                // abandons the whole reply.
                if (equalPos <= 0)
                {
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.REPLY_TOKEN_PARSE_ERROR, line));
                }

                // split our respone value into a name / value pairs 
                string name, value;

                // extract our parts
                name = line.Substring(0, equalPos);
                // For example, "StatusDetail=0000 : a=b" gives the name "StatusDetail" and the
                // value "0000 : a=b", while "Status=" gives an empty value.
                value = line.Substring(equalPos + 1);

                // seee if we have a value to process
                switch (name)
                {
                    case "VPSProtocol":
                        ProtocolVersion = value;
                        break;
                    case "Status":
                        Status = value;
                        break;
                    case "StatusDetail":
                        StatusDetail = value;
                        break;
                    case "VPSTxId":
                        SagePayTransactionID = value;
                        break;
                    // Unknown names are kept as they arrive, for derived classes to read.
                    default:
                        // anything we don't understand just add to our collection of 
                        // responses, the derrived class handle and additional processing
                        _postValues.Add(name, value);
                        break;
                }
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Parses an XML SagePay reply. The errorcode and error elements become Status and StatusDetail,
 * and every other child element of the vspaccess root is stored by name.
 */
using System.Xml;

namespace Pelrobex.Connectors.SagePay
{
    internal class XmlReply : ReplyMessage
    {
        /// <summary>
        /// The parameterless base constructor still sets VPSProtocol to 2.23; parsing then runs
        /// here, followed by copying the request's transaction type.
        /// </summary>
        public XmlReply(string postReply, RequestMessage request)
        {
            DeconstructPostReply(postReply);
            TransactionType = request.TransactionType;
        }

        public override bool IsError
        {
            // Success is signalled only by the error code 0000; if the reply had no errorcode
            // element, reading Status throws KeyNotFoundException.
            get { return Status != "0000"; }
        }

        public XmlDocument ReplyDocument { get; private set; }

        protected override void DeconstructPostReply(string postReply)
        {
            ReplyDocument = new XmlDocument();
            // With a null resolver, external DTDs and entities referenced by the reply are not
            // fetched while it loads.
            ReplyDocument.XmlResolver = null;
            ReplyDocument.LoadXml(postReply);
            // Only direct children of a root vspaccess element are visited; InnerText flattens any
            // nested content into a single string.
            foreach (XmlNode element in ReplyDocument.SelectNodes("vspaccess/*"))
            {
                switch (element.Name)
                {
                    case "errorcode":
                        Status = element.InnerText;
                        continue;
                    case "error":
                        StatusDetail = element.InnerText;
                        continue;
                }
                // The indexer replaces an earlier value, so a repeated element name keeps its last
                // value and does not throw.
                _postValues[element.Name] = element.InnerText;
            }            
        }
    }
}

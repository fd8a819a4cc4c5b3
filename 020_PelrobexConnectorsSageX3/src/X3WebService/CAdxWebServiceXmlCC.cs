// Written in place of the Sage X3 web-service proxy (CAdxWebServiceXmlCC), whose generated code is not in
// the tree: the data types of its contract and the client the connector creates. The client is a WCF
// ClientBase, so the binding, endpoint behaviours, State, Close and Abort that SageX3Logon uses are WCF's
// own; each call is written, sent and read by X3SoapClient, X3SoapEnvelope and X3SoapReader.
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace Pelrobex.Connectors.SageX3.X3WebService
{
    internal class CAdxCallContext
    {
        public string codeLang { get; set; }

        public string codeUser { get; set; }

        public string password { get; set; }

        public string poolAlias { get; set; }

        public string poolId { get; set; }

        public string requestConfig { get; set; }
    }

    internal class CAdxParamKeyValue
    {
        public string key { get; set; }

        public string value { get; set; }
    }

    internal class CAdxMessage
    {
        public string message { get; set; }

        public string type { get; set; }
    }

    internal class CAdxTechnicalInfos
    {
        public bool busy { get; set; }

        public double totalDuration { get; set; }

        public string processReport { get; set; }

        public int processReportSize { get; set; }

        public string traceRequest { get; set; }

        public int traceRequestSize { get; set; }
    }

    internal class CAdxResultXml
    {
        public int status { get; set; }

        public string resultXml { get; set; }

        public CAdxMessage[] messages { get; set; }

        public CAdxTechnicalInfos technicalInfos { get; set; }
    }

    /// <summary>
    /// The channel contract: the whole SOAP envelope goes out and comes back as one message.
    /// </summary>
    [ServiceContract(Namespace = X3SoapEnvelope.NS_WSS)]
    public interface CAdxWebServiceXmlCC
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message Send(Message request);
    }

    internal class CAdxWebServiceXmlCCClient : ClientBase<CAdxWebServiceXmlCC>, IX3SoapTransport
    {
        private readonly X3SoapClient _soapClient;

        public CAdxWebServiceXmlCCClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
            _soapClient = new X3SoapClient(this);
        }

        public CAdxResultXml getDescription(CAdxCallContext callContext, string publicName)
        {
            return _soapClient.GetDescription(callContext, publicName);
        }

        public CAdxResultXml run(CAdxCallContext callContext, string publicName, string inputXml)
        {
            return _soapClient.Run(callContext, publicName, inputXml);
        }

        public CAdxResultXml save(CAdxCallContext callContext, string publicName, string objectXml)
        {
            return _soapClient.Save(callContext, publicName, objectXml);
        }

        public CAdxResultXml modify(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, string objectXml)
        {
            return _soapClient.Modify(callContext, publicName, objectKeys, objectXml);
        }

        public CAdxResultXml read(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys)
        {
            return _soapClient.Read(callContext, publicName, objectKeys);
        }

        public CAdxResultXml query(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, int listSize)
        {
            return _soapClient.Query(callContext, publicName, objectKeys, listSize);
        }

        /// <summary>
        /// Sends the envelope with an empty SOAPAction; a fault comes back as the reply, for
        /// X3SoapReader to report.
        /// </summary>
        string IX3SoapTransport.Send(string envelope)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(envelope)))
            using (Message request = Message.CreateMessage(reader, int.MaxValue, Endpoint.Binding.MessageVersion))
            {
                request.Headers.Action = string.Empty;
                Message reply = Channel.Send(request);
                StringBuilder builder = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    reply.WriteMessage(writer);
                }

                return builder.ToString();
            }
        }
    }
}

// Message contracts of the SOAP operations, written from the calls of the client in Reference.DeleteMetadataMessagesAndClient.cs
// (the generated Reference files did not hold them).
namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {

    /// <summary>
    /// WCF builds the client channel from this contract. ConfigurationName is the contract name an
    /// endpoint in configuration must give to be matched to it. The namespace is the one every
    /// wrapper and member below also uses.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/type", ConfigurationName="SageCRMSOAPService72.WebServiceSoapPort")]
    public interface WebServiceSoapPort {
        /// <summary>
        /// An empty Action sends an empty SOAPAction, and ReplyAction "*" accepts a reply whatever
        /// its action is. XmlSerializerFormat makes WCF serialize the message classes and the proxy
        /// types by their Xml attributes rather than with the data contract serializer. The other
        /// operations here repeat this pair of attributes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        logonResponse logon(logonRequest request);

        /// <summary>
        /// logoff sends the session twice, once in the SOAP header and once as a sessionId body
        /// member, so a caller fills in both.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        logoffResponse logoff(logoffRequest request);

        /// <summary>
        /// next has no body member, so the session header alone tells the server which query to
        /// continue. The reply holds a queryresult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        nextResponse next(nextRequest request);

        /// <summary>
        /// This works like next, but the reply holds a queryrecordresult instead of a queryresult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        nextqueryrecordResponse nextqueryrecord(nextqueryrecordRequest request);

        /// <summary>
        /// query carries a query string and an entity name in the body, next to the session header.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        queryResponse query(queryRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        queryentityResponse queryentity(queryentityRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        queryidResponse queryid(queryidRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        queryidnodateResponse queryidnodate(queryidnodateRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        queryrecordResponse queryrecord(queryrecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        addResponse add(addRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        addrecordResponse addrecord(addrecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        updaterecordResponse updaterecord(updaterecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        updateResponse update(updateRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        deleteResponse delete(deleteRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        addresourceResponse addresource(addresourceRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        altercolumnwidthResponse altercolumnwidth(altercolumnwidthRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getmetadataResponse getmetadata(getmetadataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getallmetadataResponse getallmetadata(getallmetadataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getdropdownvaluesResponse getdropdownvalues(getdropdownvaluesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getversionstringResponse1 getversionstring(getversionstringRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logon", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logonRequest {
        /// <summary>
        /// Because IsWrapped is true, both members go inside one logon element. Order puts username
        /// before password, the sequence in which they are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string username;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string password;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logonresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logonResponse {
        /// <summary>
        /// Wrapper names are matched exactly as written, lowercase included, because XML names are
        /// case-sensitive. The reply's only member is a logonresult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public logonresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logoff", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logoffRequest {
        /// <summary>
        /// MessageHeader places SessionHeader in the SOAP header, outside the logoff wrapper
        /// element.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// This is the only body member inside the logoff wrapper, and it repeats the session id
        /// that is also in the header.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string sessionId;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logoffresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logoffResponse {
        /// <summary>
        /// The logoff reply's single member is read from inside the logoffresponse wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public logoffresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="next", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextRequest {
        /// <summary>
        /// This header is the whole request, since the wrapper element for next is written with no
        /// children.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextResponse {
        /// <summary>
        /// queryresult declares no members here, so XmlSerializer skips any child elements of the
        /// reply rather than reading them into it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextqueryrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextqueryrecordRequest {
        /// <summary>
        /// As with next, the session header is the only content of the request.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextqueryrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextqueryrecordResponse {
        /// <summary>
        /// queryrecordresult also declares no members, so only the presence of the result element
        /// is captured.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryrecordresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="query", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryRequest {
        /// <summary>
        /// The session header is sent outside the body, which holds the two members below.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// queryString is written first inside the query wrapper, because of Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        /// <summary>
        /// entityname is written after queryString, because of Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
    }

}

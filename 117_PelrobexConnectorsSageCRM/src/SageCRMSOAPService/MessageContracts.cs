// Message contracts of the SOAP operations, written from the calls of the client in SageCRM.Service.cs
// (the generated Reference files did not hold them).
namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {

    [System.ServiceModel.MessageContractAttribute(WrapperName="logon", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logonRequest {
        /// <summary>
        /// With IsWrapped set, username and password go out as child elements of a single logon
        /// wrapper element. Each member names the same namespace as its wrapper, so every element
        /// sits in that one namespace. The Order values set the element sequence inside the
        /// wrapper: username first, then password.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string username;
        /// <summary>
        /// Order=1 puts password after username inside the logon wrapper. Changing either Order
        /// value changes the element sequence the service receives.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string password;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logonresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logonResponse {
        /// <summary>
        /// The logon reply is read from the logonresponse wrapper into this one member. This is the
        /// only request type here without a SessionHeader, because no session exists before logon.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public logonresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logoff", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logoffRequest {
        /// <summary>
        /// MessageHeader puts the SessionHeader into the SOAP header rather than into the logoff
        /// body. Every request type below except logonRequest carries its session the same way.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// logoff also names the session in its body, so this request can hold the session id
        /// twice: once in the header and once here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string sessionId;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="logoffresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class logoffResponse {
        /// <summary>
        /// The logoff outcome arrives as the single result member of the logoffresponse wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public logoffresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="next", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextRequest {
        /// <summary>
        /// next has no body members, so its body is only an empty next wrapper. The SessionHeader
        /// is the only data this request sends.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextResponse {
        /// <summary>
        /// This is the same queryresult type that queryResponse carries, so code that reads a query
        /// reply can read a next reply as well.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextqueryrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextqueryrecordRequest {
        /// <summary>
        /// Like nextRequest, the body is just the empty nextqueryrecord wrapper, and the session
        /// header is all the service receives.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="nextqueryrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class nextqueryrecordResponse {
        /// <summary>
        /// This is the same queryrecordresult type that queryrecordResponse returns.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryrecordresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="query", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// queryString and entityname are the two body members of query, sent in that order (Order
        /// 0, then 1).
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryResponse {
        /// <summary>
        /// The reply wraps one queryresult, the type that nextResponse returns as well.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryentity", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryentityRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// id is an int, so it can never be null. Left unset it holds 0, and that 0 is what goes to
        /// the service.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public int id;
        /// <summary>
        /// entityname follows id inside the queryentity wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryentityresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryentityResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryentityresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryid", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// queryid sends five body members in Order 0 to 4: queryString, entityname, orderby,
        /// journaltoken, showdeletedrecords.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string orderby;
        /// <summary>
        /// journaltoken is a DateTime, a value type, so it cannot be left empty. An unset request
        /// carries DateTime.MinValue.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=3)]
        public System.DateTime journaltoken;
        /// <summary>
        /// A bool that is left unset sends false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=4)]
        public bool showdeletedrecords;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryidresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidnodate", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidnodateRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// queryidnodate has the same shape as queryid without orderby and journaltoken, so its
        /// showdeletedrecords moves from Order 4 to Order 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public bool showdeletedrecords;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidnodateresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidnodateResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryidnodateresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryrecordRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        /// <summary>
        /// queryrecord sends fieldlist first, then queryString, entityname and orderby (Order 0 to
        /// 3). Keep these in step with the service's expected sequence.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string fieldlist;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string queryString;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string entityname;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=3)]
        public string orderby;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="queryrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryrecordResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryrecordresult result;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="add", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addRequest {
        /// <summary>
        /// As in every request except logon, the session rides in the SOAP header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        /// <summary>
        /// records is typed as the base ewarebase, which the entity classes in ProxyTypes.cs derive
        /// from. It follows entityname inside the add wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public ewarebase[] records;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="addresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addResponse {
        /// <summary>
        /// addresult holds a records array of ewarebase, so the reply's records have the same
        /// element type as the request's.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public addresult result;
    }

}

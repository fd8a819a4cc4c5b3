// Missing contract (the service class names it, nothing declares it): the operations of DocumentService.svc that the
// workflow pages call from the browser, in the form of the site's other workflow contract (IDefinitionAdminService).
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceContract(Name = "IDocumentService", Namespace = "http://pelrobex/DocumentService")]
    public interface IDocumentService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void SaveDocument(bool post, string note, IDictionary<string, string> context, bool createNew);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        string PostInlineDocument(string note, IDictionary<string, string> context);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void AcceptDocument(string note);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void RejectDocument(string note);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void ClearCurrentDocument();
    }
}

// Missing contract (the service class names it, nothing declares it): the operations of InlineTransactionResultsService.svc that the
// workflow pages call from the browser, in the form of the site's other workflow contract (IDefinitionAdminService).
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceContract(Name = "IInlineTransactionResultsService", Namespace = "http://pelrobex/InlineTransactionResultsService")]
    public interface IInlineTransactionResultsService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        string GetJobResults(string id);
    }
}

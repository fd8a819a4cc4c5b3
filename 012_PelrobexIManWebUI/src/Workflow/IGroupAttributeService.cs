// Missing contract (the service class names it, nothing declares it): the operations of GroupAttributeService.svc that the
// workflow pages call from the browser, in the form of the site's other workflow contract (IDefinitionAdminService).
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceContract(Name = "IGroupAttributeService", Namespace = "http://pelrobex/GroupAttributeService")]
    public interface IGroupAttributeService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        IDictionary<string, string> GroupAttributes(string groupId);
    }
}

// Missing contract (the service class names it, nothing declares it): the operations of RouteSecurityService.svc that the
// workflow pages call from the browser, in the form of the site's other workflow contract (IDefinitionAdminService).
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Pelrobex.Utils.DTO;
namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceContract(Name = "IRouteSecurityService", Namespace = "http://pelrobex/RouteSecurityService")]
    public interface IRouteSecurityService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        WorkflowRuleDTO NewRule(string ruleDescription);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void SaveRule(string wkflowRuleGrpId, string wkflowRuleCondition);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void DeleteCurrentRule();

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        WorkflowRuleDTO GetRule(string ruleId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void ChangeRouteGroup(string groupId);
    }
}
